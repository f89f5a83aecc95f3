using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.ParamMetaData;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using DFM = Agilent.MassSpectrometry.DataAnalysis.DataFileManagement;
using System.Collections;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This Control class is used to populate the chemdatadictionary item individual items(Modifications, Link etc.,)
    /// </summary>
    public partial class LocalModificationUIControl : BioBaseUIParamControl, IParamControl
    {
        IPSetSequenceDefinition m_OriginalSeqDef = null;
        IPSetSequenceDefinition m_CurrentSeqDef = null;
        
        private bool m_ShowErrorProviderIcons = true;

        private List<string> m_ListOfKeys = new List<string>();

        private List<Control> m_ListOfControls = new List<Control>();
        
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalModificationUIControl"/> class.
        /// </summary>
        public LocalModificationUIControl()
		{
			InitializeComponent();
			// The single column spans the whole list width; the ClientSizeChanged handler keeps it
			// that way on resize.
			m_columnLMModifications.Width = m_lstModifications.ClientSize.Width;
			EnableEventHandlers();
			
			m_PSets = new PSetReferences[1];
		}
        #endregion

		#region Dirty Engine Methods

		/// <summary>
		///  Cause the data for this UIControl to be validated.  Turns a V symbol into an X symbol if necessary.
		///  Externally called when the user clicks, say, OpenView or Apply and the data on screen needs to be
		///  reviewed prior to the action (see also VerifyParameterSettings()).
		///  Abstract method.  Each user control will have its own way of handling this request.
		/// </summary>
		void IParamControl.ForceValidation()
		{
			DoForcedValidation();
		}

		/// <summary>
		///  Return true if the current parameter set contents match those of the original parameter set.
		///  (users need to be aware that, for some controls, the original parameter set may be the "default"
		///  set (in other words, we don't know nor do we need to know whether values are "the default", we just
		///  use a parameter set full of them as the original)
		///  Abstract method.  Parameter Set base class provides the means for making the comparison.
		/// </summary>
		/// <returns>true if the original and current parameter sets are equal</returns>
		bool IParamControl.AreParameterSetsEqual()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			return AreAllParameterSetsEqual();
		}

        /// <summary>
        /// Returns false when there is no current set or it has no modification list, so the caller
        /// skips repopulating the view.
        /// </summary>
        private bool SetModificationToDefault()
        {
            if (m_CurrentSeqDef != null && m_CurrentSeqDef.GetSequenceModifications<PSetSequenceModification>() != null)
            {
                ((IParameterSet)m_CurrentSeqDef)[PSetSequenceDefinition.KeyModification].SetToDefault();
                return true;
            }
            return false;
        }
#pragma warning disable 1591
		/// <summary>
		///  Reset the current parameter set to its defaults, populate the visual as appropriate;
		///  Call Reset in order to pull values from the original parameter set if changes need to be discarded.
		/// </summary>
		void IParamControl.Default()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (SetModificationToDefault())
            {
                PopulateUIControl(m_CurrentSeqDef);
            }
		}
#pragma warning restore 1591
        /// <summary>
        /// Where to retrieve the current error message(s) string.
        /// </summary>
        /// <returns>A string of error messages built up during calculation that need
        /// to be presented to the user if results are not trustworthy</returns>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

		/// <summary>
		///  Return true if the current view does not have validation problems.
		/// </summary>
		/// <returns>true if the user interface has no elements adjudged to be in "error" </returns>
		bool IParamControl.IsCurrentSetValid()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

			return AreCurrentSetsValid();
		}

        /// <summary>
        ///  Reset modification from the original to the current by copying from one parameter set to another (instead of using Reset Action)
        /// </summary>
        private bool ResetModification()
        {
            // Copies only the modification entry from the original to the current set; both sets
            // and both modification lists must exist, or nothing is reset.
            if (m_OriginalSeqDef != null && m_CurrentSeqDef != null && m_OriginalSeqDef.GetSequenceModifications<PSetSequenceModification>() != null && m_CurrentSeqDef.GetSequenceModifications<PSetSequenceModification>() != null)
            {
                ((IParameterSet)m_CurrentSeqDef)[PSetSequenceDefinition.KeyModification].CopyFrom(((IParameterSet)m_OriginalSeqDef)[PSetSequenceDefinition.KeyModification]);
                return true;
            }
            return false;
        }

        /// <summary>
		///  Reinitialize the current parameter set by copying the contents of the original set to it, populate the visual as appropriate.
		/// </summary>
		void IParamControl.Reset()
		{
			Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (ResetModification())
            {
                PopulateUIControl(m_CurrentSeqDef);
                // Position errors shown before the reset would otherwise stay on the restored
                // value.
                ClearIcons(m_txtPosition);
            }
		}

		#endregion

		#region IParameterSet Methods

		/// <summary>
		///  Get properties for backwards-compatibility with the UI code.
		/// </summary>
		IParameterSet IParamControl.CurrentParameterSet
		{
			// This control exposes its sets only through ParameterSets; both accessors always
			// throw.
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		///  Get properties for backwards-compatibility with the UI code
		/// </summary>
		IParameterSet IParamControl.OriginalParameterSet
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		///  Exposed to allow the UI system to find out what parameter sets we are relying on.
		/// </summary>
		PSetReferences[] IParamControl.ParameterSets
		{
			get
			{
				return m_PSets;
			}

			set
			{
                // The first reference whose original and current sets are both
                // PSetSequenceDefinition is taken, and the rest are ignored. If none match, the
                // previous sets stay in place and the view is not refreshed.
                if (value == null)
                    return;
                // iterate over the items in PSetReferences
                foreach (PSetReferences item in value)
                {
                    // find out OriginalPSet stored in PSetReferences collection is of type PSetSequenceDefinition
                    PSetSequenceDefinition originalParameterSet = item.OriginalPSet as PSetSequenceDefinition;

                    if (originalParameterSet != null)
                    {
                        // find out CurrentPSet is of type PSetSequenceDefinition
                        PSetSequenceDefinition currentParameterSet = item.CurrentPSet as PSetSequenceDefinition;

                        if (currentParameterSet != null)
                        {
                            // Asign them to Original and Current Sequence Definitions
                            m_OriginalSeqDef = originalParameterSet;
                            m_CurrentSeqDef = currentParameterSet;

                            // set the original and Current PsetDefinitions
                            m_PSets[0].OriginalPSet = m_OriginalSeqDef;
                            m_PSets[0].CurrentPSet = m_CurrentSeqDef;

                            // Populate Sequence Definitions in UIControl
                            PopulateUIControl(m_CurrentSeqDef);
                            break;
                        }
                    }
                }
			}
		}

		/// <summary>
		///  This tells us whether we are displaying the error provider icons.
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
		#endregion

        /// <summary>
        /// Provided to allow this control to pass a string to its parent control for further analysis, on an event-driven basis
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        private void EnableEventHandlers()
        {
            m_comboElement.SelectedIndexChanged +=new EventHandler(m_comboElement_SelectedIndexChanged);
            m_txtPosition.TextChanged += new EventHandler(m_txtPosition_TextChanged);
            m_btnApply.Click += new EventHandler(m_btnApply_Click);
            m_checkBxVarModification.Click += new EventHandler(m_checkBxVarModification_Click);
            m_lstModifications.ClientSizeChanged += new EventHandler(m_lstModifications_ClientSizeChanged);   
        }

        private void DisableEventHandlers()
        {
            m_comboElement.SelectedIndexChanged -= new EventHandler(m_comboElement_SelectedIndexChanged);
            m_txtPosition.TextChanged -= new EventHandler(m_txtPosition_TextChanged);
            m_btnApply.Click -= new EventHandler(m_btnApply_Click);
            m_checkBxVarModification.Click -= new EventHandler(m_checkBxVarModification_Click);
            // Detaching works with a new delegate instance because delegates that target the same
            // method on the same object compare equal.
            m_lstModifications.ClientSizeChanged -= new EventHandler(m_lstModifications_ClientSizeChanged);   
        }

        //Methods
        /// <summary>
        /// Populates IU control with the parameter set provided
        /// </summary>
        private void PopulateUIControl(IPSetSequenceDefinition paramSet)
        {
            // Handlers are detached while the combo and text are set in code, so their change
            // events do not each rebuild the list; UpdateLocalModifications is called once
            // explicitly below.
            DisableEventHandlers();
            // Position "-1" stands for the N-terminus and "-2" for the C-terminus, matching combo
            // indexes 1 and 2; any other value is shown as a residue number at index 0.
            if (Position.Equals("-1"))
            {
                m_comboElement.SelectedIndex = 1;
                m_txtPosition.Text = string.Empty;
            }
            else if (Position.Equals("-2"))
            {
                m_comboElement.SelectedIndex = 2;
                m_txtPosition.Text = string.Empty;
            }
            else
            {
                m_comboElement.SelectedIndex = 0;
                m_txtPosition.Text = Position.ToString();
            }

            // populate local modification list
            UpdateLocalModifications();
            
            m_btnApply.Enabled = this.AllowUserToEdit;

            m_checkBxVarModification.Enabled = this.AllowUserToEdit;

            m_checkBxVarModification.Text = BaseUtilities.GetResourceString("Variable_modification", true);

            // In residue mode with no position entered there is nothing to apply to, so Apply and
            // the variable checkbox stay off even for editable panels.
            if (this.AllowUserToEdit && ((m_txtPosition.Text == "" && m_comboElement.SelectedIndex == 0)))
            {
                m_btnApply.Enabled = false;
                m_checkBxVarModification.Enabled = false;
            }
            // A disabled checkbox is also cleared, so a hidden checked state never reaches a later
            // apply.
            if (!m_checkBxVarModification.Enabled)
            {
                m_checkBxVarModification.Checked = false;
            }
            EnableEventHandlers();
        }

        /// <summary>
        /// Apply modification to either a residue or the sequence termini or c-termini.
        /// </summary>
        /// <param name="strModification">modification name.</param>
        /// <param name="strAcids">acid name or terminal information.</param>
        /// <param name="nPosition">position of at application.</param>
        /// <param name="isParMod">whether variable modification check box checked or not</param>
        private void ApplyLocalModification(string strModification, string strAcids, int nPosition, bool isParMod)
        {
            Trace.WriteLine("In ApplyLocalModification");
            try
            {
                // Position keys are the first character of the chain name plus either the 1-based
                // residue number or the terminus marker; e.g. chain "A", residue 12 gives "A12",
                // and the N-terminus gives "A^".
                string chain = m_CurrentSeqDef.Chains[this.SelectedChain].Substring(0, 1);
                string position = String.Empty;

                if (strAcids == "^" || strAcids == "$")
                    position = chain + strAcids;
                else
                    position = chain + Convert.ToString(nPosition);
                

                IChemDataDictionary chemDictionary = Agilent.MassSpectrometry.DataAnalysis.ChemDataDictionaryStore.Dictionary;

                IModification mod = chemDictionary.GetModification(strModification);

                bool success = true;

                if (mod.ModificationNGlycoConsensus)
                {
                    int currentChain = Convert.ToInt32(this.SelectedChain);
                    string sequence = m_CurrentSeqDef.ChainSequences[currentChain];
                    // N-glyco consensus needs the residue two after the modified one to be S or T.
                    // nPosition is 1-based, so sequence[nPosition + 1] is that residue; e.g.
                    // nPosition 5 checks 0-based index 6, the seventh residue. The length test
                    // runs first so the index never goes past the end.
                    if (nPosition + 2 > sequence.Length || ((sequence[nPosition + 1] != 'S') && (sequence[nPosition + 1] != 'T')))
                    {
                        success = false;
                        MessageBox.Show(Properties.Resources.Modification_NGlycanNotApplicable, "", MessageBoxButtons.OK);
                    }
                }

                if (success)
                {
                    bool allRemoved = true;

                    ICoreList<PSetSequenceModification> modificationList = m_CurrentSeqDef.GetSequenceModifications<PSetSequenceModification>();

                    // An existing modification at the same position with a different name is
                    // renamed in place only after the user confirms; declining aborts the whole
                    // apply with nothing changed. The same name at the same position also aborts,
                    // so no duplicate entry is added.
                    foreach (PSetSequenceModification modification in modificationList)
                    {
                        if (modification.Position.Equals(position))
                        {
                            if (!modification.ModificationName.Equals(strModification))
                            {
                                //GNTrace the fasta protein item does not seem to have a keyed instance
                                if( m_CurrentSeqDef.ProteinSequenceType != SequenceType.GNTrace )
                                {
                                    StringBuilder sb = new StringBuilder();
                                    sb.AppendFormat(Properties.Resources.Warning_OverwriteModification, modification.ModificationName, position);
                                    DialogResult dialogResult = MessageBox.Show(sb.ToString(), "", MessageBoxButtons.YesNo);
                                    
                                    if (dialogResult == DialogResult.Yes)
                                    {
                                        modification.ModificationName = strModification;
                                        modification.IsVariableModification = isParMod;
                                        allRemoved = false;
                                        // allRemoved becomes false here, so the later link check
                                        // and the insertion of a new entry are both skipped; the
                                        // renamed entry takes the place of a new one.
                                        continue;
                                    }
                                    else
                                        return;
                                }
                                else 
                                {
                                    // For GNTrace sequences the clash is not offered for
                                    // overwrite; the loop stops and the code falls through to the
                                    // link check and then adds a second entry at the same
                                    // position.
                                    allRemoved = true;
                                    break;
                                }
                            }
                            else
                                return;
                        }
                    }

                    if (allRemoved)
                    {
                        ICoreList<PSetSequenceLinks> linkList = m_CurrentSeqDef.GetSequenceLinks<PSetSequenceLinks>();

                        // A link touching this position at either end must be removed before a
                        // modification can be placed there. Only the first such link is handled,
                        // and declining aborts the apply.
                        foreach (PSetSequenceLinks link in linkList)
                        {
                            if (link.StartPosition.Equals(position) || link.EndPosition.Equals(position))
                            {
                                StringBuilder sb = new StringBuilder();

                                sb.AppendFormat(Properties.Resources.Warning_OverwriteLink, link.LinkName, position);
                                
                                DialogResult dialogResult = MessageBox.Show(sb.ToString(), "", MessageBoxButtons.YesNo);

                                if (dialogResult == DialogResult.Yes)
                                {
                                    // The link is found again by name and both ends rather than by
                                    // reference, so the first entry whose name and ends match is
                                    // the one removed.
                                    PSetSequenceLinks linkToBeRemoved = linkList.Find(pset2 =>
                                    {
                                        return pset2.LinkName == link.LinkName && 
                                        pset2.StartPosition == link.StartPosition && 
                                        pset2.EndPosition == link.EndPosition;
                                    });

                                    linkList.Remove(linkToBeRemoved);
                                    // Breaking right after Remove keeps the foreach from going on
                                    // over a list that was just changed.
                                    break;
                                }
                                else
                                    return;
                            }
                        }

                    }
                    if (allRemoved)
                    {
                        PSetSequenceModification newModification = new PSetSequenceModification();
                        newModification.ModificationName = strModification;
                        newModification.Position = position;
                        // The new entry reads the checkbox directly rather than isParMod; the two
                        // match because the only caller passes the checkbox value.
                        newModification.IsVariableModification = m_checkBxVarModification.Checked;
                        modificationList.Add(newModification);
                    }
                    // The list is written back even when only an existing entry was renamed, so
                    // the parameter set holds the edited entries.
                    m_CurrentSeqDef.SetSequenceModifications<PSetSequenceModification>(modificationList);
                }
            }
            finally
            {
                Trace.WriteLine("Out ApplyLocalModification");
            }
        }

        //Event Implementations
        /// <summary>
        /// Applies the selected modification at the chosen position
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void m_btnApply_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("buttonApplyLocal_Click");
            Cursor StoreCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                string modName = string.Empty;

                if (m_lstModifications.SelectedItems.Count > 0)
                {
                    modName = m_lstModifications.SelectedItems[0].Text;
                }

                if (m_comboElement.SelectedIndex == 0)
                {
                    // Only the first character of the acid box is used, i.e. the one-letter code
                    // that UpdateLocalModifications writes before ": ". An empty box throws here,
                    // and the catch below only traces it.
                    string aAcid = m_txtAcid.Text.Substring(0, 1);
                    // A non-numeric position throws FormatException; the handler below traces it
                    // and the apply is skipped.
                    int nPosition = Convert.ToInt32(m_txtPosition.Text);
                    if (modName != string.Empty && aAcid != string.Empty)
                    {
                        ApplyLocalModification(modName, aAcid, nPosition, m_checkBxVarModification.Checked);
                    }
                }

                else
                {
                    string tInfo = string.Empty;

                    if (m_comboElement.SelectedIndex == 1)
                    {
                        tInfo = "^";
                    }
                    else
                        tInfo = "$";

                    if (modName != string.Empty)
                    {
                        ApplyLocalModification(modName, tInfo, 0, m_checkBxVarModification.Checked);
                    }
                }
                // The cursor is also restored in finally, so it is reset on every path, including
                // exceptions.
                this.Cursor = StoreCursor;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                this.Cursor = StoreCursor;
                Trace.WriteLine("buttonApplyLocal_Click");
            }
        }

        private void m_comboElement_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_comboElement.SelectedIndex == 0)
            {
                m_txtPosition.Enabled = true;
            }
            else
            {
                m_txtPosition.Enabled = false;
            }

            UpdateLocalModifications();
        }

        private void m_txtPosition_TextChanged(object sender, EventArgs e)
        {
            UpdateLocalModifications();
        }

        /// <summary>
        /// Rebuilds the modification list for the current selection: "^" or "$" for a terminus, or
        /// the one-letter residue at the 1-based position in the selected chain. An empty position
        /// clears icons and disables Apply; a position outside 1..length, or text that is not a
        /// number, shows the invalid-position error and leaves the list empty.
        /// </summary>
        private void UpdateLocalModifications()
        {
            try
            {
                m_lstModifications.Items.Clear();
                string acid = "";

                if (m_comboElement.SelectedIndex == 1)
                {
                    acid = "^";
                    m_txtPosition.Enabled = false;
                }

                else if (m_comboElement.SelectedIndex == 2)
                {
                    acid = "$";
                    m_txtPosition.Enabled = false;
                }

                else if (m_comboElement.SelectedIndex == 0)
                {
                    m_txtPosition.Enabled = true;

                    if (m_txtPosition.Text == "")
                    {
                        m_btnApply.Enabled = false;
                        m_checkBxVarModification.Enabled = false;
                        m_checkBxVarModification.Checked = false;
                        ClearIcons(m_txtPosition);
                        return;
                    }
                    else
                    {
                        int pos = Convert.ToInt32(m_txtPosition.Text);

                        int currentChain = Convert.ToInt32(this.SelectedChain);

                        string sequence = m_CurrentSeqDef.ChainSequences[currentChain];

                        int length = sequence.Length;

                        // Valid positions run from 1 to the chain length; e.g. for length 120, 0
                        // and 121 are both rejected.
                        if ((pos > 0) && (pos <= length))
                        {
                            acid = sequence.Substring(pos - 1, 1);

                            IChemDataDictionary chemDictionary = Agilent.MassSpectrometry.DataAnalysis.ChemDataDictionaryStore.Dictionary;

                            string aminoAcid = chemDictionary.GetAminoAcid(acid).AminoAcidName;

                            m_txtAcid.Text = acid + ": " + aminoAcid;
                        }

                        else
                        {
                            SetErrorIcon();
                            return;
                        }
                    }
                }
                
                ClearIcons(m_txtPosition);
                PopulateModificationList(acid);
            }

            catch (FormatException ex)
            {
                SetErrorIcon();
                
                Trace.WriteLine(ex.Message);
            }
            catch (OverflowException ex)
            {
                SetErrorIcon();
                Trace.WriteLine(ex.Message);
            }
         }

        private void SetErrorIcon()
        {
            m_ErrorProvider.SetError(m_txtPosition, Properties.Resources.Error_InvalidPosition);
            m_btnApply.Enabled = false;
            m_checkBxVarModification.Enabled = false;
            m_checkBxVarModification.Checked = false;
        }

        /// <summary>
        /// Fills the list with the modifications allowed on the given residue or terminus.
        /// Preset-user and glycan-database modifications get the preset color and all others the
        /// custom color. The glycan name match ignores case.
        /// </summary>
        private void PopulateModificationList(string strElement)
        {
            IChemDataDictionary chemDictionary = Agilent.MassSpectrometry.DataAnalysis.ChemDataDictionaryStore.Dictionary;

            IEnumerable<string> modificationsNames = AppliedModificationUIControl.GlycanDatabaseModificationNames(chemDictionary);

            string[] modificationList = chemDictionary.GetModsOfAA(strElement);

            foreach (string modificationName in modificationList)
            {
                ListViewItem lvItem = new ListViewItem(modificationName);
                IModification modificationInstance = chemDictionary.GetModification(modificationName);
                bool isGlycanModification = modificationsNames.Contains(modificationInstance.ModificationName, StringComparer.InvariantCultureIgnoreCase);
                lvItem.ForeColor = (modificationInstance.ModificationType == E_ITEMTYPE.E_ITEMTYPE_PRESETUSER) || isGlycanModification ? ModificationDDUIControl.PresetModificationColor : ModificationDDUIControl.CustomModificationColor;
                m_lstModifications.Items.Add(lvItem);
            }

            // The first item is preselected so that Apply always has a name when it is enabled;
            // with an empty list, Apply and the checkbox are turned off.
            if (m_lstModifications.Items.Count > 0)
            {
                m_lstModifications.Items[0].Selected = true;

                if (this.AllowUserToEdit)
                {
                    m_btnApply.Enabled = true;
                    m_checkBxVarModification.Enabled = true;
                }

                else
                {
                    m_btnApply.Enabled = false;
                    m_checkBxVarModification.Enabled = false;
                    m_checkBxVarModification.Checked = false;
                }
            }

            else
            {
                m_checkBxVarModification.Enabled = false;
                m_checkBxVarModification.Checked = false;
                m_btnApply.Enabled = false;
            }

        }

        private void m_checkBxVarModification_Click(object sender, EventArgs e)
        {
        }

        private void m_lstModifications_ClientSizeChanged(object sender, EventArgs e)
        {
            m_columnLMModifications.Width = m_lstModifications.ClientSize.Width;
        }

        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

    }
}
