/*
 * Edits a sequence definition parameter set inside a Windows Forms control: its name, sequence
 * type, chain names and chain sequences. It also shows the derived mass, formula and per-residue
 * counts, and highlights compound and subsequence matches in the sequence window. The
 * ParameterSets setter stores an original and a current set, and PopulateUIControl copies the
 * current one into the controls with event handlers detached, so programmatic changes do not write
 * back. User edits return through the name, type, chain and sequence handlers, which update the
 * current set, recompute counts and mass, then refresh change icons against the original and rerun
 * validation. Highlighting merges start/end pairs from m_CompoundList with rows picked in the mass
 * subsequence results table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Reporting;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Parameter control bound to one current/original pair of sequence definitions. The base class
    /// supplies the error, warning and change providers, the tool tip, the timer, m_PSets,
    /// SelectedChain and Position, all of which are used throughout.
    /// </summary>
    public class SequenceDefinitionUIControl : BioBaseUIParamControl, IParamControl
    {
        #region private variables
        /// <summary>
        /// Baseline set that the change icons compare against; only the ParameterSets setter
        /// assigns it.
        /// </summary>
        private IPSetSequenceDefinition m_OriginalSeqDef;
        /// <summary>
        /// Set the user edits: the user-edit handlers write into it and PopulateUIControl reads
        /// from it. It stays null until ParameterSets or the sequence-changed handler assigns it.
        /// </summary>
        private IPSetSequenceDefinition m_CurrentSeqDef;
        private IPSetDefineLink m_OriginalDefineLink;
        private IPSetDefineLink m_CurrentDefineLink;
        /// <summary>
        /// Subsequence search settings shared with the results table through SubSequenceSearch.
        /// SetUILayout reads its SearchMass flag to size the splitter, so it must be assigned
        /// before that call.
        /// </summary>
        private IPSetSubSequenceSearch m_CurrentSubSeq;
        /// <summary>
        /// Set after the first PartialDataChangeEvent raised from a plain key press. Later plain
        /// key presses do not raise the event again, while key presses on a control showing an
        /// error or warning still do.
        /// </summary>
        private bool m_EventRaised;
        public bool m_defineLink;
        /// <summary>
        /// Allowed residue symbols for oligonucleotide sequences, also handed to the sequence
        /// window as its valid nucleotides. Null means no filter, so InitAminoAcidList lists every
        /// amino acid.
        /// </summary>
        private ArrayList m_NucleotideList;
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Parallel to m_ListOfControls: the key at index i names the parameter edited by the
        /// control at index i. CheckForChangesAndSetIcon relies on that pairing when it looks up
        /// original values.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// Controls checked for change, error and warning icons, in the same order as m_ListOfKeys.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Flat list of start/end position pairs highlighted in whichever chain the sequence window
        /// shows. HighlightCompoundAndMassSubsequence reads the entries two at a time, so the count
        /// must be even.
        /// </summary>
        public List<int> m_CompoundList = new List<int>();
        /// <summary>
        /// Control the user last changed; PopulateUIControl gives it focus once and then clears it.
        /// It starts as an unparented Control, so the first population also runs that branch.
        /// </summary>
        private Control m_control = new Control();
        /// <summary>
        /// Gates the Tm.Start trace lines written by the IParamControl members; the other trace
        /// lines here are unconditional.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("SequenceDefinitionUIControl",
            "SequenceDefinitionUIControl debugging");
        #endregion

        #region designer variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.SplitContainer m_splitContainer;
        protected internal System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TabControl m_tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        protected internal System.Windows.Forms.ListView listAminoAcids;
        private System.Windows.Forms.ColumnHeader colSngLetter;
        private System.Windows.Forms.ColumnHeader colThreeLetter;
        private System.Windows.Forms.ColumnHeader colCount;
        private System.Windows.Forms.TabPage tabPage2;
        protected internal System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label m_lblCoverage;
        private System.Windows.Forms.Label label7;
        protected internal System.Windows.Forms.ComboBox m_cmbChain;
        protected internal System.Windows.Forms.GroupBox groupBox1;
        protected internal System.Windows.Forms.ComboBox m_cmbType;
        protected internal System.Windows.Forms.TextBox m_txtName;
        protected internal System.Windows.Forms.TextBox m_txtMonoWt;
        protected internal System.Windows.Forms.TextBox m_txtAvgWt;
        protected internal System.Windows.Forms.TextBox m_txtMolFormula;
        protected internal System.Windows.Forms.Label label1;
        protected internal System.Windows.Forms.Label label2;
        protected internal System.Windows.Forms.Label label3;
        protected internal System.Windows.Forms.Label label4;
        protected internal System.Windows.Forms.Label label5;
        protected internal SequenceWindowControl objSequenceBox;
        private MassSubsequenceResultsTable massSubsequenceResultsTable1;
        #endregion

        #region public events
        /// <summary>
        /// Raised when the selected chain changes.
        /// </summary>
        public event EventHandler ChainChanged;

        /// <summary>
        /// Raised after the sequence highlighting has been refreshed.
        /// </summary>
        public event EventHandler ReferenceSampleHighlight;
        #endregion

        #region public constructors
        /// <summary>
        /// Order matters. The type combo must be filled before a parameter set can select an index
        /// in it, and the Tag keys and parallel lists must exist before any validation runs.
        /// Handlers are attached once here; PopulateUIControl later detaches and reattaches them
        /// around each refresh.
        /// </summary>
        public SequenceDefinitionUIControl()
        {
            InitializeComponent();
            m_lblCoverage.Visible = false;
            m_lblCoverage.Text = string.Empty;
            PopulateSequenceType();
            AssociateControlsWithParameters();
            EnableEventHandlers();
            this.m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // Two slots are allocated, but only slot 0 is filled, by the ParameterSets setter.
            this.m_PSets = new PSetReferences[2];
        }

        /// <summary>
        /// Rebuilds the residue list for the current sequence type with every count reset to zero;
        /// UpdateAminoAcidList fills in the real counts afterwards. It requires m_CurrentSeqDef to
        /// be set. For oligonucleotides it uses m_NucleotideList, so
        /// GetValidAminoAcidListForOligonucleotide must run first.
        /// </summary>
        private void InitAminoAcidList()
        {
            Trace.WriteLine("Inside InitAminoAcidList");
            try
            {
                int cnt = 0;
                this.objSequenceBox.ValidNucleotides = this.m_NucleotideList;
                // Columns take fixed fractions of the client width: for a 250-pixel list the
                // letter column gets 40 pixels and the three-letter and count columns 80 each.
                int width = this.listAminoAcids.ClientSize.Width;
                this.colSngLetter.Width = (int)(0.16 * width);
                this.colThreeLetter.Width = (int)(0.32 * width);
                this.colCount.Width = (int)(0.32 * width);
                listAminoAcids.Items.Clear();

                // Oligonucleotides have no three-letter symbols, so that column is collapsed to
                // zero width rather than removed, which keeps the count at sub-item index 2.
                if (this.m_CurrentSeqDef.ProteinSequenceType == SequenceType.LinearOligonucleotide)
                {
                    this.colThreeLetter.Width = 0;
                }
                else
                {
                    this.colThreeLetter.Width = (int)(0.32 * width);
                }

                ListViewItem item;
                if (this.m_CurrentSeqDef.ProteinSequenceType == SequenceType.LinearOligonucleotide)
                {
                    // A null nucleotide list leaves the oligonucleotide view with no rows.
                    if (this.m_NucleotideList != null)
                    {
                        foreach (string nucleotide in this.m_NucleotideList)
                        {
                            item = new ListViewItem(nucleotide);
                            item.SubItems.Add(string.Empty);
                            // Each item gets exactly two sub-items after its text, because
                            // UpdateAminoAcidList writes counts into SubItems[2].
                            item.SubItems.Add(Convert.ToString(cnt));
                            this.listAminoAcids.Items.Add(item);
                        }
                    }
                }
                else
                {
                    IChemDataDictionary dictionary = ChemDataDictionaryStore.Dictionary;
                    IAminoAcid[] aminoAcids = dictionary.GetAllAminoAcid();
                    for (int i = 0; i < aminoAcids.Length; i++)
                    {
                        // With a filter present, only amino acids whose single-letter symbol is in
                        // it are listed; without one, the whole dictionary is shown in dictionary
                        // order.
                        if ((this.m_NucleotideList == null) ||
                            this.m_NucleotideList.Contains(aminoAcids[i].AminoAcidSingleLetterSymbol))
                        {
                            item = new ListViewItem(aminoAcids[i].AminoAcidSingleLetterSymbol);
                            if (this.m_CurrentSeqDef.ProteinSequenceType != SequenceType.LinearOligonucleotide)
                            {
                                item.SubItems.Add(aminoAcids[i].AminoAcidThreeLetterSymbol);
                            }
                            else
                            {
                                item.SubItems.Add(string.Empty);
                            }
                            item.SubItems.Add(Convert.ToString(cnt));
                            this.listAminoAcids.Items.Add(item);
                        }
                    }
                }

                // The first tab's caption follows the sequence type, using a localized resource
                // string.
                if (this.m_CurrentSeqDef.ProteinSequenceType == SequenceType.LinearOligonucleotide)
                {
                    m_tabControl.TabPages[0].Text = BaseUtilities.GetResourceString("AMINO_ACID_TITLE_OLIGO", true);
                }
                else
                {
                    m_tabControl.TabPages[0].Text = BaseUtilities.GetResourceString("AMINO_ACID_TITLE_NORMAL", true);
                }
                this.listAminoAcids.Refresh();
            }
            finally
            {
                Trace.WriteLine("ouside InitAminoAcidList");
            }
        }

        /// <summary>
        /// Refits the letter and three-letter columns when the list is resized. The designer wires
        /// this handler, so it can run before any set is assigned, hence the null check on
        /// m_CurrentSeqDef.
        /// </summary>
        private void listAminoAcids_ClientSizeChanged(object sender, EventArgs e)
        {
            int width = this.listAminoAcids.ClientSize.Width;
            this.colSngLetter.Width = (int)(0.16 * width);
            this.colThreeLetter.Width = (int)(0.32 * width);
            this.colThreeLetter.Width =
                (m_CurrentSeqDef != null && this.m_CurrentSeqDef.ProteinSequenceType == SequenceType.LinearOligonucleotide)
                    ? 0
                    : (int)(0.32*width);
        }
        #endregion

        #region public properties
        /// <summary>
        /// Set whether to allow the user to edit
        /// </summary>
        public override bool AllowUserToEdit
        {
            get
            {
                return base.AllowUserToEdit;
            }
            set
            {
                // Read-only mode uses ReadOnly on the name box instead of disabling it, and paints
                // the name and type backgrounds white; the sequence window gets the same edit
                // flag.
                base.AllowUserToEdit = value;
                if (value == true)
                {
                    this.m_txtName.ReadOnly = false;
                    this.m_cmbType.Enabled = true;
                    this.objSequenceBox.AllowUserToEdit = true;
                }
                else
                {
                    this.m_txtName.ReadOnly = true;
                    this.m_txtName.BackColor = Color.White;
                    this.m_cmbType.Enabled = false;
                    this.m_cmbType.BackColor = Color.White;
                    this.objSequenceBox.AllowUserToEdit = false;
                }
            }
        }
        #endregion

        #region IParamControl Members

        /// <summary>
        /// This API is used to force data model to update the Current PSet with
        /// valid data.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Radio buttons and the sequence window are excluded from the focus round trip. For
            // other controls, focus goes to groupBox1 and back. For the name box, it is the
            // Validating handler, run when focus leaves the box, that writes the typed name into
            // the current set.
            Control ctl = this.ActiveControl;
            if (ctl != null)
            {
                // Don't fire for Radio Buttons
                if ((ctl is RadioButton) == false && (ctl is SequenceWindowControl) == false)
                {
                    groupBox1.Focus();
                    ctl.Focus();
                }
            }
        }


        /// <summary>
        /// This API checks if the Current PSet is identical to its Original PSet.
        /// </summary>
        /// <returns></returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            // Delegates to the base comparison of the registered parameter sets; nothing specific
            // to this control is compared here.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Check if the Parameters set is equal to its default.
            return this.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// This API resets the Current PSet to Default values.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The control is repopulated only when the base class reports that defaults were
            // applied. Icons are refreshed, stale error marks cleared and validation rerun in that
            // order, so fresh errors are not wiped by the reset.
            if (this.SetParameterSetsToDefault() == true)
            {
                PopulateUIControl(this.m_CurrentSeqDef);

                CheckForChangesAndSetIcon();

                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Error Message to be retrieved when IsCurrentSetValid() returns false.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return this.m_ErrorInfo;
            }
        }

        /// <summary>
        /// This method checks if the Current PSet has Valid Data.
        /// </summary>
        /// <returns></returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }

        /// <summary>
        /// This API resets the Current PSet to its Original PSet.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Same refresh sequence as Default, run only after ResetUIControl reports success.
            if (ResetUIControl() == true)
            {
                this.PopulateUIControl(m_CurrentSeqDef);

                CheckForChangesAndSetIcon();

                ResetErrorState();

                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This API is used to get the current Parameter Sets.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // Single-set access is not supported; callers must use ParameterSets, which
                // carries both sets at once.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// This API is used to set the original Parameter Set.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// This API is used to set the parameter sets.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return this.m_PSets;
            }
            set
            {
                // A null array is ignored. The first reference whose original and current sets are
                // both PSetSequenceDefinition is adopted and the loop stops. References of other
                // types are skipped, and if none match, the control keeps its previous sets.
                if (value != null)
                {
                    foreach (PSetReferences psets in value)
                    {
                        PSetSequenceDefinition origSeqDef = psets.OriginalPSet as PSetSequenceDefinition;
                        if (origSeqDef != null)
                        {
                            PSetSequenceDefinition currSeqDef = psets.CurrentPSet as PSetSequenceDefinition;
                            if (currSeqDef != null)
                            {
                                this.m_OriginalSeqDef = origSeqDef;
                                this.m_CurrentSeqDef = currSeqDef;

                                // Slot 0 of m_PSets mirrors the adopted pair, so the ParameterSets
                                // getter returns the same objects.
                                this.m_PSets[0].OriginalPSet = this.m_OriginalSeqDef;
                                this.m_PSets[0].CurrentPSet = this.m_CurrentSeqDef;
                                // The sequence window is given the current set before populating,
                                // since PopulateUIControl moves its chain index and highlights.
                                objSequenceBox.SequenceData = m_CurrentSeqDef;

                                DisplayLabels();

                                PopulateUIControl(this.m_CurrentSeqDef);

                                // In read-only mode the set is shown without change icons or
                                // validation marks.
                                if (this.AllowUserToEdit == false)
                                {
                                    break;
                                }

                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This property indicates whether Error Provider Icons should be shown.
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

        /// <summary>
        /// ParamControlPartialDataEvent
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #region Private Methods

        /// <summary>
        /// Associates controls UI controls with their column names.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // Each control's Tag carries its parameter key, and the two lists are filled in the
            // same order so that index i pairs a key with its control. Adding a control means
            // adding it to both lists at the same position.
            m_txtName.Tag = PSetSequenceDefinition.KeySequenceName;            
            m_cmbType.Tag = PSetSequenceDefinition.KeyType;
            m_cmbChain.Tag = PSetSequenceDefinition.KeyChains;            
            objSequenceBox.Tag = PSetSequenceDefinition.KeyChainSequences;

            m_ListOfKeys.Add(PSetSequenceDefinition.KeySequenceName);
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyType);
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyChains);
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyChainSequences);             

            m_ListOfControls.Add(m_txtName);
            m_ListOfControls.Add(m_cmbType);
            m_ListOfControls.Add(m_cmbChain);            
            m_ListOfControls.Add(objSequenceBox);
        }

        /// <summary>
        /// Enables Event Handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            // Every subscription here is undone by DisableEventHandlers. The two must be called in
            // pairs; otherwise a handler ends up attached twice and runs twice per event.
            this.listAminoAcids.Enter += new EventHandler(listAminoAcids_Enter);
            this.m_txtName.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtName.Validating += new CancelEventHandler(m_txtName_Validating);
            this.m_cmbChain.SelectedIndexChanged += new EventHandler(m_cmbChain_SelectedIndexChanged);
            this.m_cmbType.SelectedIndexChanged += new EventHandler(m_cmbType_SelectedIndexChanged);
            // The sequence window's context-menu request and mouse-downs on the group boxes are
            // all rerouted as this control's MouseDown.
            this.objSequenceBox.ShowContextMenu += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.objSequenceBox.SequenceChanged += new EventHandler(objSequenceBox_SequenceChanged);

            // *****
            // This is done because when the user changes the splitter bar, he should be able
            // to use the Property Page (context menu). So, using groupbox items because the
            // context menu is initialized on the group-box basis.
            // ******

            this.groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.groupBox2.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            this.groupBox3.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
            // Both the results table and the sequence window trigger a full highlight rebuild.
            this.massSubsequenceResultsTable1.HighlightChanged += HighlightMatchedSubSequences;
            this.objSequenceBox.HighlightText += HighlightMatchedSubSequences;            
            this.SystemColorsChanged += SequenceDefinitionUIControl_SystemColorsChanged;
        }

        /// <summary>
        /// Adapter that lets highlight events from different sources share one rebuild routine.
        /// </summary>
        private void HighlightMatchedSubSequences(object sender, EventArgs e)
        {
            HighlightCompoundAndMassSubsequence();
        }

        /// <summary>
        /// Remove Event Handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing with a new delegate works because delegate equality compares target and
            // method, so each line here cancels the matching line in EnableEventHandlers.
            this.listAminoAcids.Enter -= new EventHandler(listAminoAcids_Enter);
            this.m_txtName.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
            this.m_txtName.Validating -= new CancelEventHandler(m_txtName_Validating);
            this.m_cmbChain.SelectedIndexChanged -= new EventHandler(m_cmbChain_SelectedIndexChanged);
            this.m_cmbType.SelectedIndexChanged -= new EventHandler(m_cmbType_SelectedIndexChanged);
            this.objSequenceBox.SequenceChanged -= new EventHandler(objSequenceBox_SequenceChanged);
            this.objSequenceBox.ShowContextMenu -= new MouseEventHandler(OnMouseDownOnGroupBox);

            // *****
            // This is done because when the user changes the splitter bar, he should be able
            // to use the Property Page (context menu). So, using groupbox items because the
            // context menu is initialized on the group-box basis.
            // ******

            this.groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            this.groupBox2.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            this.groupBox3.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
            this.massSubsequenceResultsTable1.HighlightChanged -= HighlightMatchedSubSequences;
            this.objSequenceBox.HighlightText -= HighlightMatchedSubSequences;
            this.SystemColorsChanged -= SequenceDefinitionUIControl_SystemColorsChanged;
        }

        /// <summary>
        /// Repaints and rebuilds the highlights after the system colors change.
        /// </summary>
        private void SequenceDefinitionUIControl_SystemColorsChanged(object sender, EventArgs e)
        {
            Invalidate();
            HighlightCompoundAndMassSubsequence();
        }

        /// <summary>
        /// Label captions come from the display names stored in the current set, so the set must be
        /// assigned first.
        /// </summary>
        private void DisplayLabels()
        {
            this.label1.Text = m_CurrentSeqDef[PSetSequenceDefinition.KeySequenceName].DisplayName;
            this.label2.Text = m_CurrentSeqDef[PSetSequenceDefinition.KeyType].DisplayName;            
        }

        /// <summary>
        /// Populates the UI controls from the object model.
        /// </summary>
        /// <param name="paramSet"></param>
        private void PopulateUIControl(IPSetSequenceDefinition paramSet)
        {
            // Copies the set into the controls. Handlers stay detached for the whole method, so
            // setting SelectedIndex on the combos does not run the user-edit handlers and write
            // back into the set. They are reattached at the end, even when paramSet is null.
            DisableEventHandlers();

            if (paramSet != null)
            {
                //
                // Get the Protein Name
                //
                this.m_txtName.Text = paramSet[PSetSequenceDefinition.KeySequenceName].ValueString;

                //
                // Set the Sequence Type
                //
                SequenceType type = paramSet.ProteinSequenceType;
                // The mapping from type to combo index must match the item order in
                // PopulateSequenceType: Linear 0, Cyclic 1, Branched 2, LinearOligonucleotide 3.
                // Any other type throws.
                switch (type)
                {
                    case SequenceType.Linear:
                        m_cmbType.SelectedIndex = 0;
                        break;

                    case SequenceType.Cyclic:
                        m_cmbType.SelectedIndex = 1;
                        break;

                    case SequenceType.Branched:
                        m_cmbType.SelectedIndex = 2;
                        break;

                    case SequenceType.LinearOligonucleotide:
                        m_cmbType.SelectedIndex = 3;
                        break;

                    default:
                        throw new ArgumentException("Not a Valid Sequence Type");
                }

                //
                // To show this first before populating amino acid list.
                //
                m_tabControl.SelectedIndex = 0;

                //
                // Remove Nucleotide list
                //
                this.m_NucleotideList = null;
                // The nucleotide filter is cleared first so that non-oligo types list all amino
                // acids, then rebuilt for oligonucleotides before InitAminoAcidList reads it.
                if (paramSet.ProteinSequenceType == SequenceType.LinearOligonucleotide)
                {
                    this.GetValidAminoAcidListForOligonucleotide();
                }

                //
                // Initialize Amino acid list based on sequence type.
                //
                InitAminoAcidList();

                //
                // Populate Chain (combo-box)
                //
                PopulateChains(paramSet);
                // Keeps the previously selected chain when it still exists, otherwise falls back
                // to the first. With three chains and SelectedChain 5, 2 < 5, so index 0 is
                // chosen; with SelectedChain 1, index 1 is kept.
                if (m_cmbChain.Items.Count - 1 < this.SelectedChain || this.SelectedChain == -1)
                {
                    m_cmbChain.SelectedIndex = 0;
                    this.SelectedChain = 0;
                }
                else
                {
                    m_cmbChain.SelectedIndex = this.SelectedChain;
                }

                // The active chain index is written through the concrete PSetSequenceDefinition
                // type, so the current set must be that class.
                int currChainIndex = m_cmbChain.SelectedIndex;
                ((PSetSequenceDefinition)m_CurrentSeqDef).ActiveChainIndex = currChainIndex;
                if (currChainIndex > -1)
                {
                    //
                    // Set the SequenceWindow Control
                    //

                    objSequenceBox.CurrentChainIndex = currChainIndex;
                    // Highlighting runs after the chain combo is set, since the highlight method
                    // reads the combo's index into SelectedChain.
                    this.HighlightCompoundAndMassSubsequence();
                    if (paramSet.ProteinSequenceType == SequenceType.LinearOligonucleotide)
                    {
                        ((PSetSequenceDefinition)m_CurrentSeqDef).SetVarModForOligoNTerm();
                    }

                    //
                    // Update Mass
                    //
                    UpdateMassAndFormula();

                    //
                    // Update Amino Acid list
                    //
                    string sequence = paramSet.ChainSequences[currChainIndex];
                    // Counts reflect only the selected chain's sequence.
                    this.UpdateAminoAcidList(sequence);
                }

                //
                // Force validation
                //
                if (this.m_control != null)
                {
                    // Focus returns to the control the user last edited, and a text box is then
                    // left by a queued Tab key. m_control is cleared so that later refreshes do
                    // not move focus again until a handler records a new control.
                    this.m_control.Focus();
                    if (this.m_control is TextBox)
                    {
                        SendKeys.Send("{TAB}");
                    }
                    this.m_control = null;
                }
            }

            this.EnableEventHandlers();
        }

        /// <summary>
        /// Populates Sequence types.
        /// </summary>
        private void PopulateSequenceType()
        {
            // Item order defines the index mapping used by PopulateUIControl and
            // m_cmbType_SelectedIndexChanged; the entries are localized enum names.
            this.m_cmbType.Items.Add(BaseUtilities.GetEnumString(SequenceType.Linear, true));
            this.m_cmbType.Items.Add(BaseUtilities.GetEnumString(SequenceType.Cyclic, true));
            this.m_cmbType.Items.Add(BaseUtilities.GetEnumString(SequenceType.Branched, true));
            this.m_cmbType.Items.Add(BaseUtilities.GetEnumString(SequenceType.LinearOligonucleotide, true));
        }

        /// <summary>
        /// Populate Chain combo box based on number of chains.
        /// </summary>
        /// <param name="paramSet"></param>
        private void PopulateChains(IPSetSequenceDefinition paramSet)
        {
            // One item per chain, in set order, so a combo index doubles as an index into
            // ChainSequences.
            m_cmbChain.Items.Clear();
            foreach (string chain in paramSet.Chains)
            {
                m_cmbChain.Items.Add(chain);
            }
        }

        /// <summary>
        /// Counts the number of occurrence of each amino acid in the sequence and updates
        /// the other column of the ListView control.
        /// </summary>
        /// <param name="szSequence"></param>
        private void UpdateAminoAcidList(string szSequence)
        {
            // Counts each character of the sequence against the list item texts,
            // case-insensitively. The first matching item gets the count, and characters with no
            // item are ignored: for "AaCx" with items A and C, A shows 2 and C shows 1. Only
            // single characters are compared, so a longer item text never matches. Any exception,
            // such as a null sequence, is traced and swallowed, leaving the old counts.
            Trace.WriteLine("UpdateAminoAcidList");
            try
            {
                int Length = szSequence.Length;
                int cnt = listAminoAcids.Items.Count;
                // One counter per list item, aligned by index. Every item's count is rewritten, so
                // items absent from the sequence show 0.
                int[] occurrencecaptn = new int[listAminoAcids.Items.Count];
                for (int i = 0; i < Length; i++)
                {
                    string sngLetterCode = szSequence.Substring(i, 1);

                    for (int j = 0; j < cnt; j++)
                    {
                        if (string.Compare(sngLetterCode, listAminoAcids.Items[j].Text,
                            StringComparison.InvariantCultureIgnoreCase)  == 0)
                        {
                            occurrencecaptn[j]++;
                            break;
                        }
                    }
                }

                for (int i = 0; i < cnt; i++)
                {
                    string strOccurrencenotn = occurrencecaptn[i].ToString();
                    listAminoAcids.Items[i].SubItems[2].Text = strOccurrencenotn;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                Trace.WriteLine("UpdateAminoAcidList");
            }
        }

        /// <summary>
        /// Display Average and Monoisotopic mass values.
        /// </summary>
        private void UpdateMassAndFormula()
        {
            // Computes the formula, monoisotopic mass and average mass for the whole current set.
            // It writes them both into the set and into the read-only text boxes, keeping stored
            // and displayed values equal. The total charge output is not used.
            SequenceInfoCalculator mSequenceInfoCalculator = new SequenceInfoCalculator();

            string szMolFormula = "";
            double fMonoWt = 0;
            double fAvgWt = 0;
            double fTotalCharge = 0;
            mSequenceInfoCalculator.ComputeAllSequenceInfo(m_CurrentSeqDef, out szMolFormula, out fMonoWt,
                out fAvgWt, out fTotalCharge);
            m_CurrentSeqDef.AverageMass = fAvgWt;
            m_CurrentSeqDef.MonoisotopicMass = fMonoWt;
            m_CurrentSeqDef.ProteinFormula = szMolFormula;

            m_txtMolFormula.Text = szMolFormula;
            // Up to six decimals with trailing zeros dropped, in the current culture:
            // 1234.56789012 shows as 1234.56789 and 1500 as 1500.
            m_txtMonoWt.Text = String.Format("{0:0.######}", fMonoWt);
            m_txtAvgWt.Text = String.Format("{0:0.######}", fAvgWt);        
        }

        /// <summary>
        /// Manual layout on resize: the group boxes fill the width less 15 pixels, and the lower
        /// boxes take the height left below groupBox1, minus two 8-pixel gaps.
        /// </summary>
        void SequenceDefinitionUIControl_Resize(object sender, EventArgs e)
        {
            int width = this.Width - 15;
            this.groupBox1.Width = width;

            int newWidth = width - this.groupBox3.Location.X;
            this.groupBox3.Width = newWidth;

            // For a 400-pixel-high control with groupBox1.Location.X 10 and height 120, newHeight
            // is 400 - (10 + 120 + 16) = 254; the list then gets 222 and the sequence window 194.
            int newHeight = this.Height - (this.groupBox1.Location.X + this.groupBox1.Height + 8 + 8);
            this.groupBox2.Height = newHeight;
            this.groupBox3.Height = newHeight;
            
            this.listAminoAcids.Height = newHeight - 32;
            this.objSequenceBox.Width = groupBox3.Width - 35;
            this.objSequenceBox.Height = groupBox3.Height - 60;
        }

        /// <summary>
        /// Get Validate Nucleotide List for the oligonucleotide.
        /// </summary>
        private void GetValidAminoAcidListForOligonucleotide()
        {
            // Fills m_NucleotideList with the symbol of each non-null nucleotide from the
            // chemistry dictionary. When the dictionary returns null or an empty array, the list
            // is left untouched, which in both callers means null, so the oligonucleotide view
            // shows no rows.
            IChemDataDictionary dictionary = ChemDataDictionaryStore.Dictionary;
            IDNANucleotide[] nucleotideList = dictionary.GetAllDNANucleotideNoNCTerm();
            if ((nucleotideList != null) &&
                (nucleotideList.Length > 0))
            {
                this.m_NucleotideList = new System.Collections.ArrayList();
                foreach (IDNANucleotide nucleotide in nucleotideList)
                {
                    if (nucleotide != null)
                    {
                        this.m_NucleotideList.Add(nucleotide.DNANucleotideSymbol);
                    }
                }
            }
        }

        /// <summary>
        /// compound
        /// HighlightAttribute
        /// </summary>
        private void HighlightCompoundAndMassSubsequence()
        {
            // Rebuilds every background highlight in the sequence window from scratch.
            // SelectedChain is first synced from the chain combo. With no chain selected (-1),
            // nothing is cleared or drawn and ReferenceSampleHighlight is not raised.
            this.SelectedChain = this.m_cmbChain.SelectedIndex;

            if (SelectedChain > -1)
            {
                // HighlightChanged is detached while the highlights are rebuilt, so table activity
                // during this pass does not call back into this method; it is reattached at the
                // end.
                this.massSubsequenceResultsTable1.HighlightChanged -= HighlightMatchedSubSequences;
                this.objSequenceBox.ClearAllBackgroundHighlight();
                
                if (this.m_CompoundList.Count > 0)
                {
                    /*for every positive identification of a compound the compound list that is passed as a paramater to this class 
                    will contain two values, start position and end position or begin and end pos of that compound in the sequence box*/

                    for (int i = 0; i < this.m_CompoundList.Count; i++, i++)
                    {
                        // Entries are consumed in pairs with style 0: a list of 3, 7, 12, 15
                        // highlights positions 3 to 7 and 12 to 15 in the chain the window
                        // currently shows.
                        objSequenceBox.HighlightBackground(Convert.ToInt32(this.m_CompoundList[i].ToString()),
                                                           Convert.ToInt32(this.m_CompoundList[i + 1].ToString()), 0);
                    }
                }
                
                /*for every selected row in the intab results, get the sequence start and end position in the selected chain and highlight it*/

                List<SubSequencePositionList> highlightedRows = this.massSubsequenceResultsTable1.CreateListOfHighlightedRows();

                // Rows on the selected chain are highlighted with style 1, and rows on other
                // chains are skipped. The exception is when exactly one row is highlighted: the
                // view then jumps to that row's chain.
                foreach (SubSequencePositionList highlightRow in highlightedRows)
                {
                    if (SelectedChain == highlightRow.ChainId)
                    {
                        this.objSequenceBox.HighlightBackground(highlightRow.SequenceStart, highlightRow.SequenceEnd, 1);
                    }
                    else if (highlightedRows.Count == 1)
                    {
                        // The chain handler is detached during the jump, so the counts, mass,
                        // ChainChanged and grid update in m_cmbChain_SelectedIndexChanged do not
                        // run, and SelectedChain keeps its earlier value.
                        this.m_cmbChain.SelectedIndexChanged -= m_cmbChain_SelectedIndexChanged;
                        this.m_cmbChain.SelectedIndex = highlightRow.ChainId;
                        this.objSequenceBox.CurrentChainIndex = this.m_cmbChain.SelectedIndex;
                        this.objSequenceBox.HighlightBackground(highlightRow.SequenceStart, highlightRow.SequenceEnd, 1);
                        this.m_cmbChain.SelectedIndexChanged += m_cmbChain_SelectedIndexChanged;
                    }
                }

                // Raised with a null sender and null arguments after each rebuild, so subscribers
                // cannot rely on either.
                if (this.ReferenceSampleHighlight != null)
                {
                    this.ReferenceSampleHighlight(null, null);
                }

                massSubsequenceResultsTable1.HighlightChanged += HighlightMatchedSubSequences;
            }
        }

        /// <summary>
        /// Validates all the controls based on the object model.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // First lets UIControlUtilities set error and warning marks for every key/control
            // pair. Only when the set's own Validate fails are the four controls processed one by
            // one, and those calls can update m_ErrorInfo, which ErrorMessage returns.
            UIControlUtilities.SetErrorAndWarningProviderForControls(this.m_ListOfKeys,
                this.m_ListOfControls, base.m_ErrorProvider, base.m_WarningProvider);

            if (m_CurrentSeqDef.Validate() == false)
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentSeqDef, this.m_txtName, base.m_ErrorProvider,
                    base.m_ChangeProvider, base.m_WarningProvider, ref base.m_ErrorInfo, base.m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentSeqDef, this.m_cmbType, base.m_ErrorProvider,
                    base.m_ChangeProvider, base.m_WarningProvider, ref base.m_ErrorInfo, base.m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentSeqDef, this.m_cmbChain, base.m_ErrorProvider,
                    base.m_ChangeProvider, base.m_WarningProvider, ref base.m_ErrorInfo, base.m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentSeqDef, this.objSequenceBox, base.m_ErrorProvider,
                    base.m_ChangeProvider, base.m_WarningProvider, ref base.m_ErrorInfo, base.m_ToolTip);
            }
        }

        /// <summary>
        /// Resets the error state - Error Provider.
        /// </summary>
        private void ResetErrorState()
        {
            // Clears the error marks on every registered control.
            UIControlUtilities.ResetErrorState(this.m_ListOfControls.ToArray(), base.m_ErrorProvider);
        }

        /// <summary>
        /// Marks each control whose parameter (the key in its Tag) differs from the original
        /// sequence definition with the change icon, and clears the mark of the others.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Does nothing when icons are hidden or either set is missing. Otherwise each control
            // is compared through its paired key, passing the original set's value string for that
            // key.
            if (!m_ShowErrorProviderIcons || m_CurrentSeqDef == null || m_OriginalSeqDef == null)
            {
                return;
            }
            for (int i = 0; i < m_ListOfControls.Count; i++)
            {
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentSeqDef, m_OriginalSeqDef, m_ListOfControls[i], base.m_ErrorProvider,
                    base.m_ChangeProvider, base.m_WarningProvider, m_OriginalSeqDef[m_ListOfKeys[i]].ValueString, base.m_ToolTip);
            }
        }

        #endregion

        /// <summary>
        /// HandleTimerEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Timer ticks are handled entirely by UIControlUtilities.
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// ClearIcons
        /// </summary>
        /// <param name="control"></param>
        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, base.m_ErrorProvider, base.m_ChangeProvider, base.m_WarningProvider,
                base.m_ToolTip);
        }

        /// <summary>
        /// listAminoAcids_Enter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listAminoAcids_Enter(object sender, EventArgs e)
        {
            // The residue list never keeps focus: entering it moves focus to the chain combo.
            Trace.WriteLine("listAminoAcids_Enter");
            try
            {
                m_cmbChain.Focus();
            }
            finally
            {
                Trace.WriteLine("listAminoAcids_Enter");
            }
        }

        /// <summary>
        /// Raised asynchronously on name-box key presses. If the box carries an error or warning
        /// mark, the marks are cleared and the event fires on every key press. Otherwise it fires
        /// only on the first press, as latched by m_EventRaised.
        /// </summary>
        private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
        {
            Control control = sender as Control;
            if (m_ErrorProvider.GetError(control) != string.Empty || m_WarningProvider.GetError(control) != string.Empty)
            {
                ClearIcons(control);
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                return;
            }
            if (!m_EventRaised)
            {
                EventHelper.FireEventAsynchronously(PartialDataChangeEvent, this, EventArgs.Empty);
                m_EventRaised = true;
            }
        }

        /// <summary>
        /// m_txtName_Validating
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_txtName_Validating(object sender, CancelEventArgs e)
        {
            // Records the name box for refocusing, writes its text into the current set, then
            // refreshes icons and validation. The event is never cancelled, so focus can always
            // leave the box.
            m_control = null;
            m_control = sender as TextBox;

            if (m_CurrentSeqDef != null)
            {
                //
                // Update name
                //
                m_CurrentSeqDef.Name = m_txtName.Text;

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// m_cmbChain_SelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_cmbChain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Applies a chain switch made by the user. It returns early when the sequence window
            // already shows that index, so selecting the same chain again does no work.
            m_control = null;
            m_control = sender as ComboBox;

            if (m_CurrentSeqDef != null)
            {
                if (m_cmbChain.SelectedIndex == objSequenceBox.CurrentChainIndex)
                {
                    return;
                }

                // The window, SelectedChain and the set's active chain are all updated before
                // ChainChanged fires, so subscribers see the new chain.
                objSequenceBox.CurrentChainIndex = m_cmbChain.SelectedIndex;

                this.SelectedChain = this.m_cmbChain.SelectedIndex;
                ((PSetSequenceDefinition)m_CurrentSeqDef).ActiveChainIndex = SelectedChain;
                if (ChainChanged != null)
                {
                    ChainChanged(sender, e);
                }

                // The sequence is read through the window's index, which equals the combo index
                // after the assignment above.
                string sequence = m_CurrentSeqDef.ChainSequences[objSequenceBox.CurrentChainIndex];

                //
                // Update Amino Acid list
                //
                this.UpdateAminoAcidList(sequence);

                //
                // ActiveChain is changed above - so update Nterm and Cterm
                // controls is enough
                //
                ((PSetSequenceDefinition)m_CurrentSeqDef).SetVarModForOligoNTerm();
                // Grid rows are marked for the new chain first, and the highlight rebuild then
                // reads the grid's highlighted rows.
                this.massSubsequenceResultsTable1.HighlightRowsInGrid(this.SelectedChain);
                this.HighlightMatchedSubSequences(sender, e);

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// m_cmbType_SelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Handles a change of sequence type. Leaving the oligonucleotide type empties all
            // chain sequences, modifications, links and the results table. Entering it from
            // another type empties the sequences, modifications and links too. Switching among the
            // other three types keeps the sequence: Linear to Cyclic keeps "PEPTIDE", while
            // LinearOligonucleotide to Linear leaves every chain empty.
            m_control = null;
            m_control = sender as ComboBox;

            // The chain combo must have a selection here, since its index is used directly into
            // ChainSequences.
            int chainNum = m_cmbChain.SelectedIndex;
            string sequence = m_CurrentSeqDef.ChainSequences[chainNum];

            //
            // If type is not Oligo, then cleanup the sequence control as well as the result table
            //
            bool previousTypeNotOligo = (m_CurrentSeqDef.ProteinSequenceType != SequenceType.LinearOligonucleotide);
            // previousTypeNotOligo is captured before the set's type is overwritten below; combo
            // index 3 is the oligonucleotide entry.
            if ((m_CurrentSeqDef.ProteinSequenceType == SequenceType.LinearOligonucleotide) &&
                (m_cmbType.SelectedIndex != 3))
            {
                this.ClearCurrentSequenceforOligo();
                this.ClearResultsTable();
                sequence = string.Empty;
            }

            if (m_CurrentSeqDef != null)
            {
                // Cleared so that the three non-oligo types list every amino acid; case 3 rebuilds
                // it.
                m_NucleotideList = null;

                switch (m_cmbType.SelectedIndex)
                {
                    case 0:
                        m_CurrentSeqDef.ProteinSequenceType = SequenceType.Linear;
                        break;
                    case 1:
                        m_CurrentSeqDef.ProteinSequenceType = SequenceType.Cyclic;
                        break;
                    case 2:
                        m_CurrentSeqDef.ProteinSequenceType = SequenceType.Branched;
                        break;
                    case 3:
                        m_CurrentSeqDef.ProteinSequenceType = SequenceType.LinearOligonucleotide;
                        this.GetValidAminoAcidListForOligonucleotide();
                        if (previousTypeNotOligo)
                        {
                            ClearCurrentSequenceforOligo();
                            ((PSetSequenceDefinition)m_CurrentSeqDef).SetVarModForOligoNTerm();
                        }
                        break;
                }

                //
                // Update the amino Acid List
                //
                InitAminoAcidList();
                // The list is rebuilt for the new type before counting, because the item set
                // differs between amino acids and nucleotides.
                UpdateAminoAcidList(sequence);

                //
                // Update the mass
                //
                UpdateMassAndFormula();

                objSequenceBox.SetProperNTermCTerm();

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Empties the sequence window and every chain string in the current set, and clears the
        /// set's modifications and links; the number of chains is unchanged.
        /// </summary>
        private void ClearCurrentSequenceforOligo()
        {
            objSequenceBox.SequenceSelectAll();
            objSequenceBox.SequenceDelete();

            for (int i = 0; i < m_CurrentSeqDef.ChainSequences.Count; i++)
            {
                m_CurrentSeqDef.ChainSequences[i] = string.Empty;
            }

            m_CurrentSeqDef.GetSequenceModifications<PSetSequenceModification>().Clear();
            m_CurrentSeqDef.GetSequenceLinks<PSetSequenceLinks>().Clear();
        }

        /// <summary>
        /// objSequenceBox_SequenceChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void objSequenceBox_SequenceChanged(object sender, EventArgs e)
        {
            // Runs after any edit in the sequence window. It records the window for refocusing,
            // recounts the residues of the window's chain and recomputes the mass, then refreshes
            // icons and validation.
            m_control = null;
            m_control = objSequenceBox;

            Trace.WriteLine("In objSequenceBox_SequenceChanged");
            try
            {
                int chainNum = objSequenceBox.CurrentChainIndex;
                // When no set is assigned, the window's own SequenceData is adopted as the current
                // set.
                if (m_CurrentSeqDef == null)
                {
                    m_CurrentSeqDef = objSequenceBox.SequenceData;
                }

                string sequence = m_CurrentSeqDef.ChainSequences[chainNum];

                //
                // Update the Amino Acid List
                //
                UpdateAminoAcidList(sequence);

                //
                // Update the mass
                //
                UpdateMassAndFormula();

                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            catch (Exception ee)
            {
                // Failures are only traced; the control keeps its previous counts and mass
                // display.
                Trace.WriteLine("Error: " + ee.Message);
            }
            finally
            {
                Trace.WriteLine("Out objSequenceBox_SequenceChanged");
            }
        }

        /// <summary>
        /// objSequenceBox_ShowDialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void objSequenceBox_ShowDialog(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// SetSelectedPosition
        /// </summary>
        public void SetSelectedPosition()
        {
            // Copies the sequence window's selected position into the base Position property.
            this.Position = this.objSequenceBox.SelectedPosition();
        }

        /// <summary>
        /// The MouseEventArgs coordinates stay relative to the original sender, not to this
        /// control.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            //
            // The Mouse down event is sent up to the UI control through this mechanism.
            //
            this.OnMouseDown(e);
        }

        public void SequenceCut()
        {
            this.objSequenceBox.SequenceCut();
        }

        /// <summary>
        /// SequenceCopy
        /// </summary>
        public void SequenceCopy()
        {
            this.objSequenceBox.SequenceCopy();
        }

        /// <summary>
        /// SequencePaste
        /// </summary>
        public void SequencePaste()
        {
            this.objSequenceBox.SequencePaste();
        }

        /// <summary>
        /// IsSequenceHighlighted
        /// </summary>
        /// <returns></returns>
        public bool IsSequenceHighlighted()
        {
            return this.objSequenceBox.IsSequenceHighlighted();

        }

        public void ClearResultsTable()
        {
            this.massSubsequenceResultsTable1.UnLoadResultTable(); 
        }

        /// <summary>
        /// Expects the sequence definition at index 0 and the subsequence search at index 1. An
        /// entry of another type reaches the table as null, and an array shorter than two throws.
        /// After loading, rows for the chain selected in the combo are highlighted.
        /// </summary>
        public void ShowResultsTable(object[] arrayOfPsets)
        {
            new MassSubsequenceResultsTable();
            massSubsequenceResultsTable1.CurrentSeqDef = arrayOfPsets[0] as IPSetSequenceDefinition;            
            massSubsequenceResultsTable1.CurrentSubSequence = arrayOfPsets[1] as IPSetSubSequenceSearch;
            massSubsequenceResultsTable1.LoadResultTable();
            massSubsequenceResultsTable1.HighlightRowsInGrid(this.m_cmbChain.SelectedIndex);
        }

        /// <summary>
        /// Only when the first tab is showing does this switch to the results tab and size the
        /// splitter: half the control's width when SearchMass is set, a quarter otherwise, so 800
        /// pixels gives 400 or 200. The highlight rebuild always runs. SubSequenceSearch must be
        /// assigned before the first-tab case.
        /// </summary>
        public void SetUILayout()
        {
            if (this.m_tabControl.SelectedIndex == 0)
            {
                this.m_tabControl.SelectedIndex = 1;
                if (this.m_CurrentSubSeq.SearchMass == true)
                {
                    this.m_splitContainer.SplitterDistance = this.Width / 2;
                }
                else
                {
                    this.m_splitContainer.SplitterDistance = this.Width / 4;
                }
            }
            HighlightMatchedSubSequences(null, null);
        }

        /// <summary>
        /// SetReferenceOrSampleColor
        /// </summary>
        /// <param name="colorToShow"></param>
        public void SetReferenceOrSampleColor(Color colorToShow)
        {
            // Colors only the name box background; a later AllowUserToEdit set to false repaints
            // it white.
            this.m_txtName.BackColor = colorToShow;
        }

        /// <summary>
        /// CoverageLabelVisibility
        /// </summary>
        public bool CoverageLabelVisibility
        {
            get
            {
                return m_lblCoverage.Visible;
            }
            set
            {
                m_lblCoverage.Visible = value;
            }
        }

        #region Public properties for objSequenceBox
        /// <summary>
        /// CoverageString
        /// </summary>
        public string CoverageString
        {
            get
            {
                return m_lblCoverage.Text;
            }
            set
            {
                m_lblCoverage.Text = value;
            }
        }

        /// <summary>
        /// Only unloads the results table; it does not touch the sequence or the counts.
        /// </summary>
        public void SequenceChanged()
        {
            massSubsequenceResultsTable1.UnLoadResultTable();
        }

        public IPSetSubSequenceSearch SubSequenceSearch
        {
            get
            {
                return this.m_CurrentSubSeq;
            }
            // Keeps this control's copy and the results table's copy in step.
            set
            {
                this.m_CurrentSubSeq = value;
                this.massSubsequenceResultsTable1.CurrentSubSequence = value;
            }
        }

        public ISequenceCoverageResults MatchResult
        {
            get
            {
                return this.objSequenceBox.MatchResult;
            }
            set
            {
                this.objSequenceBox.MatchResult = value;
            }
        }

        /// <summary>
        /// Exposes the embedded sequence window; the setter only reassigns the field.
        /// </summary>
        public SequenceWindowControl SequenceBox
        {
            get
            {
                return this.objSequenceBox;
            }
            set
            {
                this.objSequenceBox = value;
            }
        }

        /// <summary>
        /// GenerateEMF
        /// </summary>
        /// <param name="destinationFolder"></param>
        /// <param name="chainNum"></param>
        /// <param name="numOfSequenceLinePerEMF"></param>
        /// <returns></returns>
        public string[] GenerateEMF(string destinationFolder, int chainNum, int numOfSequenceLinePerEMF)
        {
            // Delegates to the sequence window for the given chain and lines per file, and returns
            // its result unchanged.
            return this.objSequenceBox.GenerateEMF(destinationFolder, chainNum, numOfSequenceLinePerEMF);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components before the base class cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer-generated layout; most sizes and texts come from the resource file. The list's
        /// ClientSizeChanged handler and this control's Resize handler are wired here, outside
        /// Enable/DisableEventHandlers, so they stay attached during repopulation.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SequenceDefinitionUIControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_cmbType = new System.Windows.Forms.ComboBox();
            this.m_txtName = new System.Windows.Forms.TextBox();
            this.m_txtMonoWt = new System.Windows.Forms.TextBox();
            this.m_txtAvgWt = new System.Windows.Forms.TextBox();
            this.m_txtMolFormula = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.listAminoAcids = new System.Windows.Forms.ListView();
            this.colSngLetter = new System.Windows.Forms.ColumnHeader();
            this.colThreeLetter = new System.Windows.Forms.ColumnHeader();
            this.colCount = new System.Windows.Forms.ColumnHeader();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.massSubsequenceResultsTable1 = new MassSubsequenceResultsTable();
            this.objSequenceBox = new SequenceWindowControl();
            this.m_lblCoverage = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.m_cmbChain = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.m_tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ChangeProvider
            // 
            resources.ApplyResources(this.m_ChangeProvider, "m_ChangeProvider");
            // 
            // m_ErrorProvider
            // 
            resources.ApplyResources(this.m_ErrorProvider, "m_ErrorProvider");
            // 
            // m_WarningProvider
            // 
            resources.ApplyResources(this.m_WarningProvider, "m_WarningProvider");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_cmbType);
            this.groupBox1.Controls.Add(this.m_txtName);
            this.groupBox1.Controls.Add(this.m_txtMonoWt);
            this.groupBox1.Controls.Add(this.m_txtAvgWt);
            this.groupBox1.Controls.Add(this.m_txtMolFormula);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_cmbType
            // 
            this.m_cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbType.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbType, "m_cmbType");
            this.m_cmbType.Name = "m_cmbType";
            // 
            // m_txtName
            // 
            resources.ApplyResources(this.m_txtName, "m_txtName");
            this.m_txtName.Name = "m_txtName";
            // 
            // m_txtMonoWt
            // 
            resources.ApplyResources(this.m_txtMonoWt, "m_txtMonoWt");
            this.m_txtMonoWt.Name = "m_txtMonoWt";
            this.m_txtMonoWt.ReadOnly = true;
            this.m_txtMonoWt.TabStop = false;
            // 
            // m_txtAvgWt
            // 
            resources.ApplyResources(this.m_txtAvgWt, "m_txtAvgWt");
            this.m_txtAvgWt.Name = "m_txtAvgWt";
            this.m_txtAvgWt.ReadOnly = true;
            this.m_txtAvgWt.TabStop = false;
            // 
            // m_txtMolFormula
            // 
            resources.ApplyResources(this.m_txtMolFormula, "m_txtMolFormula");
            this.m_txtMolFormula.Name = "m_txtMolFormula";
            this.m_txtMolFormula.ReadOnly = true;
            this.m_txtMolFormula.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.m_splitContainer);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_splitContainer
            // 
            resources.ApplyResources(this.m_splitContainer, "m_splitContainer");
            this.m_splitContainer.Name = "m_splitContainer";
            this.m_splitContainer.Panel1.Controls.Add(this.groupBox3);
            this.m_splitContainer.Panel2.Controls.Add(this.groupBox4);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_tabControl);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // m_tabControl
            // 
            this.m_tabControl.Controls.Add(this.tabPage1);
            this.m_tabControl.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.m_tabControl, "m_tabControl");
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.listAminoAcids);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // listAminoAcids
            // 
            this.listAminoAcids.AutoArrange = false;
            this.listAminoAcids.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listAminoAcids.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.colSngLetter,
                this.colThreeLetter,
                this.colCount});
            resources.ApplyResources(this.listAminoAcids, "listAminoAcids");
            this.listAminoAcids.GridLines = true;
            this.listAminoAcids.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listAminoAcids.MultiSelect = false;
            this.listAminoAcids.Name = "listAminoAcids";
            this.listAminoAcids.UseCompatibleStateImageBehavior = false;
            this.listAminoAcids.View = System.Windows.Forms.View.Details;
            this.listAminoAcids.ClientSizeChanged += new System.EventHandler(this.listAminoAcids_ClientSizeChanged);
            // 
            // colSngLetter
            // 
            resources.ApplyResources(this.colSngLetter, "colSngLetter");
            // 
            // colThreeLetter
            // 
            resources.ApplyResources(this.colThreeLetter, "colThreeLetter");
            // 
            // colCount
            // 
            resources.ApplyResources(this.colCount, "colCount");
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.massSubsequenceResultsTable1);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // massSubsequenceResultsTable1
            // 
            this.massSubsequenceResultsTable1.CurrentSeqDef = ((IPSetSequenceDefinition)(resources.GetObject("massSubsequenceResultsTable1.CurrentSeqDef")));
            this.massSubsequenceResultsTable1.CurrentSubSequence = ((IPSetSubSequenceSearch)(resources.GetObject("massSubsequenceResultsTable1.CurrentSubSequence")));
            resources.ApplyResources(this.massSubsequenceResultsTable1, "massSubsequenceResultsTable1");
            this.massSubsequenceResultsTable1.Name = "massSubsequenceResultsTable1";
            this.massSubsequenceResultsTable1.ParameterSets = null;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.m_lblCoverage);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.m_cmbChain);
            this.groupBox4.Controls.Add(this.objSequenceBox);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // objSequenceBox
            // 
            this.objSequenceBox.CurrentChainIndex = 0;
            resources.ApplyResources(this.objSequenceBox, "objSequenceBox");
            this.m_WarningProvider.SetIconAlignment(this.objSequenceBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("objSequenceBox.IconAlignment"))));
            this.m_ErrorProvider.SetIconAlignment(this.objSequenceBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("objSequenceBox.IconAlignment1"))));
            this.m_ChangeProvider.SetIconAlignment(this.objSequenceBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("objSequenceBox.IconAlignment2"))));
            this.objSequenceBox.MatchResult = null;
            this.objSequenceBox.Name = "objSequenceBox";
            this.objSequenceBox.SequenceData = ((IPSetSequenceDefinition)(resources.GetObject("objSequenceBox.SequenceData")));
            this.objSequenceBox.ValidNucleotides = null;
            this.objSequenceBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // m_lblCoverage
            // 
            resources.ApplyResources(this.m_lblCoverage, "m_lblCoverage");
            this.m_lblCoverage.Name = "m_lblCoverage";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // m_cmbChain
            // 
            this.m_cmbChain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbChain.FormattingEnabled = true;
            resources.ApplyResources(this.m_cmbChain, "m_cmbChain");
            this.m_cmbChain.Name = "m_cmbChain";
            // 
            // SequenceDefinitionUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "SequenceDefinitionUIControl";
            this.Resize += new System.EventHandler(this.SequenceDefinitionUIControl_Resize);
            this.Controls.SetChildIndex(this.panel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.Panel2.ResumeLayout(false);
            this.m_splitContainer.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.m_tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
