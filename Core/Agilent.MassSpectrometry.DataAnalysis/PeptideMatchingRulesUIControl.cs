/*
 * Provides a Windows Forms control that edits a sequence-definition parameter set: an ordered,
 * multi-select list of peptide match rules, plus the variable modifications and modification
 * profiles chosen for Protein or ProteinDigest sequences. The host supplies an original and a
 * current set, usually through the ParameterSets setter. PopulateUIControl then fills the rule
 * list box and the two list views from the current set and the chem-data dictionary, with event
 * handlers detached so the fill writes nothing back. User edits flow the other way: rule selection
 * rebuilds the match sets, up/down moves reorder the enum choices, and list-view moves call
 * UpdateSequenceWithSelection to store profile IDs and merged modification names for the active
 * sequence type. Change icons come from comparing current against original, and Default and Reset
 * rewrite the current set before repopulating, rechecking and revalidating.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Diagnostics;

    /// <summary>
    /// Holds one pair of sequence definitions: m_OriginalSeqDef is the baseline for change icons
    /// and Reset, and m_CurrentSeqDef receives every edit made through the controls.
    /// </summary>
    public class PeptideMatchingRulesUIControl : BioBaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Baseline set; ResetMatchSets copies from it and CheckForChangesAndSetIcon compares the
        /// current lists against its lists.
        /// </summary>
        private IPSetSequenceDefinition m_OriginalSeqDef = null;
        /// <summary>
        /// Set under edit; the selection, move and profile handlers write straight into it, so it
        /// must be assigned before the user can interact with the populated controls.
        /// </summary>
        private IPSetSequenceDefinition m_CurrentSeqDef = null;
        /// <summary>
        /// Bold font for profile items, created once by PopulateModificationsAndProfiles from the
        /// available list view's font, so profiles stand apart from plain modification names.
        /// </summary>
        private Font m_profileFont = null;
        private System.ComponentModel.IContainer components = null;

        #region IParamControl Members

        /// <summary>
        /// Validation itself is done by the base class; this member only forwards the call.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            // Force validation
            base.DoForcedValidation();
        }

        /// <summary>
        /// The comparison is left to the base class; this control adds only an entry trace.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreAllParameterSetsEqual();
        }

        /// <summary>
        /// Set the target PSet data to default values.
        /// </summary>
        /// <returns>True if any of the target PSets was modified.</returns>
        private bool SetMatchSetsToDefault()
        {
            bool bSetToDefault = false;

            // With no current set nothing is touched and false is returned, so Default skips
            // repopulating the controls.
            if (m_CurrentSeqDef != null)
            {
                // Each slot is defaulted only when it exists in the set, and the method returns
                // true if at least one slot was reset.
                if (m_CurrentSeqDef.GetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>() != null)
                {
                    m_CurrentSeqDef[PSetSequenceDefinition.KeyMatchSets].SetToDefault();
                    bSetToDefault = true;
                }

                // Both the Protein and the ProteinDigest lists are defaulted whatever the sequence
                // type, unlike ResetMatchSets, which restores only the lists for the current type.
                if (m_CurrentSeqDef.VariableModificationsProtein != null)
                {
                    m_CurrentSeqDef[PSetSequenceDefinition.KeyVariableModificationsProtein].SetToDefault();
                    bSetToDefault = true;
                }

                if (m_CurrentSeqDef.VariableModificationProfilesProtein != null)
                {
                    m_CurrentSeqDef[PSetSequenceDefinition.KeyVariableModificationProfilesProtein].SetToDefault();
                    bSetToDefault = true;
                }

                if (m_CurrentSeqDef.VariableModificationsProteinDigest != null)
                {
                    m_CurrentSeqDef[PSetSequenceDefinition.KeyVariableModificationsProteinDigest].SetToDefault();
                    bSetToDefault = true;
                }

                if (m_CurrentSeqDef.VariableModificationProfilesProteinDigest != null)
                {
                    m_CurrentSeqDef[PSetSequenceDefinition.KeyVariableModificationProfilesProteinDigest].SetToDefault();
                    bSetToDefault = true;
                }
            }

            return bSetToDefault;
        }

        /// <summary>
        /// Repopulating, refreshing change icons, clearing old error icons and revalidating happen
        /// only when something was defaulted; ResetErrorState runs before validation so icons from
        /// the previous values are not left behind.
        /// </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (SetMatchSetsToDefault())
            {
                PopulateUIControl(m_CurrentSeqDef);

                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Returns the error message for items on this control.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            // m_ErrorInfo is updated by reference inside ValidateCurrentParameterSet.
            get { return m_ErrorInfo; }
        }

        /// <summary>
        /// Validity is decided by the base class for the sets it holds.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return base.AreCurrentSetsValid();
        }

        /// <summary>
        /// Set the target PSet data to original values.
        /// </summary>
        /// <returns>True if any of the target PSets was modified.</returns>
        private bool ResetMatchSets()
        {
            bool bResetMatchSets = false;

            // Both sets are needed, since every restore reads from the original and writes into
            // the current one; if either is null the method returns false.
            if (m_OriginalSeqDef != null && m_CurrentSeqDef != null)
            {
                if (m_OriginalSeqDef.GetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>() != null &&
                    m_CurrentSeqDef.GetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>() != null)
                {
                    // The match sets are restored as a whole through CopyFrom on the parameter
                    // stored under KeyMatchSets, so both selection and choice order return to the
                    // original.
                    m_CurrentSeqDef[PSetSequenceDefinition.KeyMatchSets].CopyFrom
                        (m_OriginalSeqDef[PSetSequenceDefinition.KeyMatchSets]);
                    bResetMatchSets = true;
                }

                // Only the lists belonging to the current sequence type are restored; for example,
                // a Protein set leaves its ProteinDigest lists as they are, and Peptide or DNA
                // sets get only the match sets restored.
                if (m_CurrentSeqDef.ProteinSequenceType == SequenceType.Protein)
                {
                    if (m_OriginalSeqDef.VariableModificationsProtein != null && m_CurrentSeqDef.VariableModificationsProtein != null)
                    {
                        // The current list is cleared before the property receives a new CoreList
                        // built from the original's entries.
                        m_CurrentSeqDef.VariableModificationsProtein.Clear();
                        m_CurrentSeqDef.VariableModificationsProtein = new CoreList<string>(m_OriginalSeqDef.VariableModificationsProtein);
                        bResetMatchSets = true;
                    }

                    if (m_OriginalSeqDef.VariableModificationProfilesProtein != null && m_CurrentSeqDef.VariableModificationProfilesProtein != null)
                    {
                        m_CurrentSeqDef.VariableModificationProfilesProtein.Clear();
                        m_CurrentSeqDef.VariableModificationProfilesProtein = new CoreList<string>(m_OriginalSeqDef.VariableModificationProfilesProtein);
                        bResetMatchSets = true;
                    }
                }
                else if (m_CurrentSeqDef.ProteinSequenceType == SequenceType.ProteinDigest)
                {
                    if (m_OriginalSeqDef.VariableModificationsProteinDigest != null && m_CurrentSeqDef.VariableModificationsProteinDigest != null)
                    {
                        m_CurrentSeqDef.VariableModificationsProteinDigest.Clear();
                        m_CurrentSeqDef.VariableModificationsProteinDigest = new CoreList<string>(m_OriginalSeqDef.VariableModificationsProteinDigest);
                        bResetMatchSets = true;
                    }

                    if (m_OriginalSeqDef.VariableModificationProfilesProteinDigest != null && m_CurrentSeqDef.VariableModificationProfilesProteinDigest != null)
                    {
                        m_CurrentSeqDef.VariableModificationProfilesProteinDigest.Clear();
                        m_CurrentSeqDef.VariableModificationProfilesProteinDigest = new CoreList<string>(m_OriginalSeqDef.VariableModificationProfilesProteinDigest);
                        bResetMatchSets = true;
                    }
                }
            }

            return bResetMatchSets;
        }

        /// <summary>
        /// Follows the same repopulate, recheck, clear-errors and validate order as Default, and
        /// only when ResetMatchSets reports a change.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (ResetMatchSets())
            {
                PopulateUIControl(m_CurrentSeqDef);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// The setter casts with as, so a value that is not an IPSetSequenceDefinition leaves the
        /// field null instead of throwing; unlike ParameterSets, setting it does not refresh the
        /// controls.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get { return m_CurrentSeqDef as IParameterSet; }
            set { m_CurrentSeqDef = value as IPSetSequenceDefinition; }
        }

        /// <summary>
        /// Same cast rule as CurrentParameterSet; assigning here does not refresh icons or
        /// controls.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get { return m_OriginalSeqDef as IParameterSet; }
            set { m_OriginalSeqDef = value as IPSetSequenceDefinition; }
        }

        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                // Returns the one-slot array created in the constructor, whose slot 0 mirrors the
                // pair picked by the setter.
                return m_PSets;
            }
            set
            {
                // A null array is ignored, leaving the previous pair and the controls unchanged.
                if (value != null)
                {
                    PSetSequenceDefinition original = null;
                    PSetSequenceDefinition current = null;
                    // Takes the first entry whose original and current sets are both
                    // PSetSequenceDefinition; entries of other types are skipped, later matches
                    // are ignored after the break, and if none match nothing is repopulated.
                    foreach (PSetReferences psets in value)
                    {
                        original = psets.OriginalPSet as PSetSequenceDefinition;
                        if (original != null)
                        {
                            current = psets.CurrentPSet as PSetSequenceDefinition;
                            if (current != null)
                            {
                                m_OriginalSeqDef = original;
                                m_CurrentSeqDef = current;

                                // The pair is copied into the existing m_PSets slot rather than
                                // keeping the incoming array, so the getter keeps returning the
                                // constructor's one-element array.
                                m_PSets[0].OriginalPSet = m_OriginalSeqDef;
                                m_PSets[0].CurrentPSet = m_CurrentSeqDef;

                                // Controls are filled first so the change check and validation see
                                // the lists for the new set; error icons from a previous set are
                                // not cleared here.
                                PopulateUIControl(m_CurrentSeqDef);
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
        /// Returns true when the profile list for the set's type is null or empty; for Peptide, DNA
        /// or any other type it returns false even though no profiles apply.
        /// </summary>
        private bool NoModificationProfiles(IPSetSequenceDefinition sequenceDefinition)
        {
            if ((sequenceDefinition.ProteinSequenceType == SequenceType.Protein) && 
                ((sequenceDefinition.VariableModificationProfilesProtein == null) || (sequenceDefinition.VariableModificationProfilesProtein.Count == 0)) )
            {
                return true;
            }
            else if ((sequenceDefinition.ProteinSequenceType == SequenceType.ProteinDigest) &&
                   ((sequenceDefinition.VariableModificationProfilesProteinDigest == null) || (sequenceDefinition.VariableModificationProfilesProteinDigest.Count == 0)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Backing value for ShowErrorProviderIcons, true until the host changes it; this control
        /// only stores it.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// To turn on/off the error provider icons
        /// </summary>
        bool IParamControl.ShowErrorProviderIcons
        {
            get
            {
                return m_ShowErrorProviderIcons;
            }
            set
            {
                this.m_ShowErrorProviderIcons = value;
            }
        }

        /// <summary>
        /// This method can be listened to by owning windows to propagate parameter set changes to
        /// other forms or user controls or just to update form state as a whole
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion IParamControl Members

        #region Parameter Association
        /// <summary>
        /// List of keys
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();

        /// <summary>
        /// List of controls
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// Runs parallel to the rule list box: row i shows the localized string of element i, the
        /// up/down handlers move both together, and the selection handler maps selected row indices
        /// back to enum values through it.
        /// </summary>
        private List<E_MATCH_MASS_SETS> m_ListofEnum = new List<E_MATCH_MASS_SETS>();

        /// <summary>
        /// Switch whose TraceInfo level gates the entry traces written by the IParamControl
        /// members.
        /// </summary>
        private static System.Diagnostics.TraceSwitch ts = new TraceSwitch("PeptideMatchingRulesUIControl", "PeptideMatchingRulesUIControl debugging");
        #endregion Parameter Association
        #region Construction
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public PeptideMatchingRulesUIControl()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();

            //
            // Load images
            //
            m_btnSelectAll.Image = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.addallarrowDown;
            m_btnDeselectAll.Image = global::Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.removeallarrowUp;

            //
            // Sort the lists
            //
            ProfileModItemComparer listsorter = new ProfileModItemComparer();
            // One comparer serves both list views, putting profiles before plain modifications and
            // ordering each group by name without regard to case.
            m_listviewAvailable.ListViewItemSorter = listsorter;
            m_listviewSelected.ListViewItemSorter = listsorter;

            //associate Parameters from PSet to UI
            AssociateControlsWithParameters();
            // Enable Event Handlers of the controls
            EnableEventHandlers();

            // A single slot is enough because the ParameterSets setter keeps only one
            // sequence-definition pair.
            m_PSets = new PSetReferences[1];
        }
        #endregion Constructor
        #endregion Construction

        #region Private Methods
        /// <summary>
        /// Associate parameters with controls
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // The rule list box carries its parameter key in Tag; m_listviewSelected gets its key
            // later in PopulateModificationsAndProfiles, because that key depends on the sequence
            // type.
            m_listBoxPeptideMatch.Tag = PSetSequenceDefinition.KeyMatchSets;

            // Five keys are registered against two controls, and both lists are passed to
            // SetErrorAndWarningProviderForControls when validation fails.
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyMatchSets);
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyVariableModificationsProtein);
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyVariableModificationProfilesProtein);
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyVariableModificationsProteinDigest);
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyVariableModificationProfilesProteinDigest);

            m_ListOfControls.Add(m_listBoxPeptideMatch);
            m_ListOfControls.Add(m_listviewSelected);
        }
       
        /// <summary>
        /// Enable controls event handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            // Called from the constructor and at the end of PopulateUIControl; each call must be
            // balanced by DisableEventHandlers, since two += in a row would make every handler
            // fire twice.
            m_buttonUp.Click += new System.EventHandler(m_buttonUp_Click);
            m_buttonDown.Click += new System.EventHandler(m_buttonDown_Click);
            m_listBoxPeptideMatch.SelectedIndexChanged += new EventHandler(m_listBoxPeptideMatch_SelectedIndexChanged);

            m_btnSelect.Click += new EventHandler(m_profileButton_ClickHandler);
            m_btnSelectAll.Click += new EventHandler(m_profileButton_ClickHandler);
            m_btnDeselect.Click += new EventHandler(m_profileButton_ClickHandler);
            m_btnDeselectAll.Click += new EventHandler(m_profileButton_ClickHandler);

            m_listviewSelected.SelectedIndexChanged += new EventHandler(m_listviewSelected_SelectedIndexChanged);
            m_listviewAvailable.SelectedIndexChanged += new EventHandler(m_listviewAvailable_SelectedIndexChanged);

            m_listviewSelected.DoubleClick += new EventHandler(m_listviewSelected_DoubleClick);
            m_listviewAvailable.DoubleClick += new EventHandler(m_listviewAvailable_DoubleClick);

            m_listviewSelected.KeyUp += new KeyEventHandler(m_listviewSelected_KeyUp);
        }

        /// <summary>
        /// Disable controls event handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            // Removing with a new delegate works because delegates compare equal on target and
            // method, so each -= detaches the handler added by EnableEventHandlers.
            m_buttonUp.Click -= new System.EventHandler(m_buttonUp_Click);
            m_buttonDown.Click -= new System.EventHandler(m_buttonDown_Click);
            m_listBoxPeptideMatch.SelectedIndexChanged -= new EventHandler(m_listBoxPeptideMatch_SelectedIndexChanged);

            m_btnSelect.Click -= new EventHandler(m_profileButton_ClickHandler);
            m_btnSelectAll.Click -= new EventHandler(m_profileButton_ClickHandler);
            m_btnDeselect.Click -= new EventHandler(m_profileButton_ClickHandler);
            m_btnDeselectAll.Click -= new EventHandler(m_profileButton_ClickHandler);

            m_listviewSelected.SelectedIndexChanged -= new EventHandler(m_listviewSelected_SelectedIndexChanged);
            m_listviewAvailable.SelectedIndexChanged -= new EventHandler(m_listviewAvailable_SelectedIndexChanged);

            m_listviewSelected.DoubleClick -= new EventHandler(m_listviewSelected_DoubleClick);
            m_listviewAvailable.DoubleClick -= new EventHandler(m_listviewAvailable_DoubleClick);

            m_listviewSelected.KeyUp -= new KeyEventHandler(m_listviewSelected_KeyUp);
        }

        /// <summary>
        /// Populates the controls on the winform
        /// </summary>
        /// <param name="paramSet">PSet Sequence Definition instance</param>
        private void PopulateUIControl(IPSetSequenceDefinition paramSet)
        {
            // Disable control data changed event handlers to keep the app from entering editing state
            DisableEventHandlers();

            // With a null set the controls keep their previous contents, and the handlers are
            // still re-attached below.
            if (paramSet != null)
            {
                // Populate the peptide match controls
                InitialisePeptideMatchList(paramSet);
                // When editing is not allowed, entering the rule list box moves focus to its group
                // box, so the user cannot change the rules from the keyboard.
                if (!this.AllowUserToEdit)
                {
                    m_listBoxPeptideMatch.Enter += new EventHandler(m_listBoxPeptideMatch_Enter);
                }
                // Runs after the rule list, because InitialisePeptideMatchList sets
                // m_grpBoxVarModProfiles.Enabled, which decides whether the first available item
                // is preselected.
                PopulateModificationsAndProfiles();
            }

            // Enable the event handlers to pick up data changed on the winform
            EnableEventHandlers();
        }

        /// <summary>
        /// Drives the four transfer buttons from the list views, separate from EnableDisableBtns,
        /// which drives the rule up/down buttons: each move button needs a selection, and each
        /// "all" button needs at least one item.
        /// </summary>
        private void EnableDisableButtons()
        {
            // Enable/disable the profile buttons
            m_btnSelect.Enabled = m_listviewAvailable.SelectedItems.Count > 0;
            m_btnSelectAll.Enabled = m_listviewAvailable.Items.Count > 0;
            m_btnDeselect.Enabled = m_listviewSelected.SelectedItems.Count > 0;
            m_btnDeselectAll.Enabled = m_listviewSelected.Items.Count > 0;
        }

        /// <summary>
        /// Set focus to column group if control is not editable
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The arguments of the event</param>
        void m_listBoxPeptideMatch_Enter(object sender, EventArgs e)
        {
            // Sends focus away from the read-only rule list, as wired by PopulateUIControl.
            m_groupMatchingRules.Focus();
        }

        private void InitialisePeptideMatchList(IPSetSequenceDefinition parmSet)
        {
            // Label text is chosen by sequence type from localized resources; a type not matched
            // by these branches leaves the label text unchanged.
            if (parmSet.ProteinSequenceType == SequenceType.Protein)
            {
                m_labelProteinDigest.Text = BaseUtilities.GetResourceString("PeptideMatchingRulesUICtrl_ProteinTest", true);
            }
            else if (parmSet.ProteinSequenceType == SequenceType.ProteinDigest)
            {
                m_labelProteinDigest.Text = BaseUtilities.GetResourceString("PeptideMatchingRulesUICtrl_ProteinDigestTest", true);
            }
            else if (parmSet.ProteinSequenceType == SequenceType.Peptide)
            {
                m_labelProteinDigest.Text = BaseUtilities.GetResourceString("PeptideMatchingRulesUICtrl_SynPepTest", true);
            }
            else if (parmSet.ProteinSequenceType == SequenceType.DNA)
            {
                m_labelProteinDigest.Text = BaseUtilities.GetResourceString("PeptideMatchingRulesUICtrl_DNATest", true);
            }
            else if (parmSet.ProteinSequenceType == SequenceType.DNA)
            {
                m_labelProteinDigest.Text = BaseUtilities.GetResourceString("PeptideMatchingRulesUICtrl_RNATest", true);
            }

            //Populate the list box values
            //This is non standard handling of Enums
            ICoreList<EnumParameter<E_MATCH_MASS_SETS>> temp = parmSet.GetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>();
            // The list box is rebuilt only when the set has at least one match-set entry and that
            // entry has choices; otherwise the previous rows and m_ListofEnum stay as they were.
            if (temp.Count > 0)
            {
                // The choice order stored on the first entry becomes the row order; the up/down
                // handlers write the user's order back to that same ValueChoices array.
                E_MATCH_MASS_SETS[] choices = temp[0].ValueChoices;
                if (choices != null)
                {
                    // Both collections are cleared and refilled together so row index and enum
                    // index stay aligned.
                    m_listBoxPeptideMatch.Items.Clear();
                    m_ListofEnum.Clear();
                    foreach (E_MATCH_MASS_SETS choice in choices)
                    {
                        // Retrieve the localized enum value to display in listbox
                        var enumString = BaseUtilities.GetEnumString(choice, true);
                        m_listBoxPeptideMatch.Items.Add(enumString);
                        m_ListofEnum.Add(choice);
                    }

                    // Highlight selected items
                    foreach (var param in temp)
                    {
                        // Retrieve the localized enum value to display in listbox
                        var enumString = BaseUtilities.GetEnumString(param.Value, true);

                        // Rows are matched by localized display string, so each value held in the
                        // set selects the row with the same text; for example, a set with two
                        // entries selects two rows, which the extended multi-select mode allows.
                        if (m_listBoxPeptideMatch.Items.Contains(enumString))
                        {
                            // Selecting rows here does not write back to the set, because
                            // PopulateUIControl detached the SelectedIndexChanged handler before
                            // calling this method.
                            m_listBoxPeptideMatch.SetSelected(m_listBoxPeptideMatch.Items.IndexOf(enumString), true);
                        }
                    }
                    // The profiles group starts disabled and is enabled only when editing is
                    // allowed, the type is Protein or ProteinDigest, and the
                    // SearchModifiedPeptideList rule is selected; selections in both list views
                    // are cleared either way.
                    m_grpBoxVarModProfiles.Enabled = false;
                    m_listviewAvailable.SelectedItems.Clear();
                    m_listviewSelected.SelectedItems.Clear();
                    if (AllowUserToEdit == true)
                    {
                        if ((parmSet.ProteinSequenceType == SequenceType.Protein) && m_listBoxPeptideMatch.SelectedItems.Contains(BaseUtilities.GetEnumString(E_MATCH_MASS_SETS.SearchModifiedPeptideList, true)))
                        {
                            m_grpBoxVarModProfiles.Enabled = true;
                        }

                        if ((parmSet.ProteinSequenceType == SequenceType.ProteinDigest) && m_listBoxPeptideMatch.SelectedItems.Contains(BaseUtilities.GetEnumString(E_MATCH_MASS_SETS.SearchModifiedPeptideList, true)))
                        {
                            m_grpBoxVarModProfiles.Enabled = true;
                        }
                    }

                }
            }

            // The up/down buttons are refreshed even when the rule list was not rebuilt.
            EnableDisableBtns();
        }

        /// <summary>
        /// Validates the current parameter set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // Validate
            if (m_CurrentSeqDef.Validate() == false)
            {
                // On failure, the parameter keys and the two controls are handed over together so
                // the error and warning providers can mark the controls concerned.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                // On success, each tagged control goes through ProcessInvalidParameter, which
                // takes m_ErrorInfo by reference and so can change the message returned by
                // ErrorMessage.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentSeqDef, m_listBoxPeptideMatch, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
                UIControlUtilities.ProcessInvalidParameter(m_CurrentSeqDef, m_listviewSelected, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Resets error states from all the controls in the UI
        /// </summary>
        private void ResetErrorState()
        {
            // These are the same two controls listed in m_ListOfControls, the only ones that show
            // error icons.
            Control[] controls = new Control[] { m_listBoxPeptideMatch, m_listviewSelected };
            // Clear error icons for all the required non-editable source parameters
            UIControlUtilities.ResetErrorState(controls, m_ErrorProvider);
        }

        /// <summary>
        /// Checks to see if there is any change in the parameter and set the icon appropriately
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // With no current set it returns before clearing icons, so any earlier change icon
            // stays.
            if (m_CurrentSeqDef == null)
            {
                return;
            }

            // Clear change icons
            this.ClearIcons(m_listviewSelected);

            // Check for data change
            ICoreList<string> currentProfiles = null, currentModifications = null;
            // Each set's own sequence type picks its lists; a Peptide or DNA set leaves them null,
            // and the method then returns with the icons cleared.
            if (m_CurrentSeqDef.ProteinSequenceType == SequenceType.Protein)
            {
                currentProfiles = m_CurrentSeqDef.VariableModificationProfilesProtein;
                currentModifications = m_CurrentSeqDef.VariableModificationsProtein;
            }
            else if (m_CurrentSeqDef.ProteinSequenceType == SequenceType.ProteinDigest)
            {
                currentProfiles = m_CurrentSeqDef.VariableModificationProfilesProteinDigest;
                currentModifications = m_CurrentSeqDef.VariableModificationsProteinDigest;
            }

            ICoreList<string> originalProfiles = null, originalModifications = null;
            if (m_OriginalSeqDef.ProteinSequenceType == SequenceType.Protein)
            {
                originalProfiles = m_OriginalSeqDef.VariableModificationProfilesProtein;
                originalModifications = m_OriginalSeqDef.VariableModificationsProtein;
            }
            else if (m_OriginalSeqDef.ProteinSequenceType == SequenceType.ProteinDigest)
            {
                originalProfiles = m_OriginalSeqDef.VariableModificationProfilesProteinDigest;
                originalModifications = m_OriginalSeqDef.VariableModificationsProteinDigest;
            }

            // If either set lacks a list for its type, no comparison is made and no change icon is
            // shown.
            if (currentProfiles== null || originalProfiles == null || currentModifications == null || originalModifications == null)
            {
                return;
            }

            bool changed = false;
            // A count difference marks a change at once and skips the element-by-element check.
            if (currentModifications.Count != originalModifications.Count)
            {
                m_ChangeProvider.SetError(m_listviewSelected, BaseUtilities.GetResourceString("ValueChange", true));
                changed = true;
            }
            else
            {
                // Both lists are sorted in place, without regard to case, so the pairwise check
                // ignores order; for example, {"b","A"} against {"a","B"} sorts to {"A","b"} and
                // {"a","B"}, which match, so no icon is set. The sort also reorders the lists
                // stored in both sets.
                currentModifications.Sort(StringComparer.InvariantCultureIgnoreCase);
                originalModifications.Sort(StringComparer.InvariantCultureIgnoreCase);
                for (int index = 0; index < currentModifications.Count; index++)
                {
                    if (currentModifications[index].Equals(originalModifications[index], StringComparison.InvariantCultureIgnoreCase) == false)
                    {
                        changed = true;
                        break;
                    }
                }
                if (changed)
                {
                    m_ChangeProvider.SetError(m_listviewSelected, BaseUtilities.GetResourceString("ValueChange", true));
                }
            }

            // Profiles are compared only when the modifications matched, because one change icon
            // on the selected list view covers both.
            if (!changed)
            {
                if (currentProfiles.Count != originalProfiles.Count)
                {
                    m_ChangeProvider.SetError(m_listviewSelected, BaseUtilities.GetResourceString("ValueChange", true));
                    // Different profile counts mark a change, and there is nothing left to check.
                    return;
                }
                else
                {
                    currentProfiles.Sort(StringComparer.InvariantCultureIgnoreCase);
                    originalProfiles.Sort(StringComparer.InvariantCultureIgnoreCase);
                    for (int index = 0; index < currentProfiles.Count; index++)
                    {
                        if (currentProfiles[index].Equals(originalProfiles[index], StringComparison.InvariantCultureIgnoreCase) == false)
                        {
                            changed = true;
                            break;
                        }
                    }
                    if (changed)
                    {
                        m_ChangeProvider.SetError(m_listviewSelected, BaseUtilities.GetResourceString("ValueChange", true));
                    }
                }
            }
        }

        /// <summary>
        /// Clear all the icons in all the error/change/warning providers
        /// </summary>
        /// <param name="control"></param>
        private void ClearIcons(Control control)
        {
            // Clears the error, change and warning icons and the tooltip for one control in a
            // single call.
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Enable or disables move up and down buttons on UI
        /// </summary>
        private void EnableDisableBtns()
        {
            // Up/down need exactly one selected row and at least two rows; for example, with 3
            // rows, row 0 leaves only Down enabled and row 2 leaves only Up enabled.
            if (m_listBoxPeptideMatch.SelectedItems.Count == 1 && m_listBoxPeptideMatch.Items.Count > 1)
            {
                m_buttonDown.Enabled = true;
                m_buttonUp.Enabled = true;
                int index = m_listBoxPeptideMatch.SelectedIndex;
                if (index == 0)
                {
                    m_buttonUp.Enabled = false;
                }
                if (index == (m_listBoxPeptideMatch.Items.Count - 1))
                {
                    m_buttonDown.Enabled = false;
                }
            }
            else
            {
                m_buttonDown.Enabled = false;
                m_buttonUp.Enabled = false;
            }
        }
        #endregion

        #region Match Sets
        /// <summary>
        /// To handle the update event of the list box when the selections change
        /// Delegate for rule list box SelectedIndexChanged event click
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The arguments of the event</param>
        private void m_listBoxPeptideMatch_SelectedIndexChanged(object sender, EventArgs e)
        {
            Trace.WriteLine(ts, Tm.Start);
            try
            {
                // Builds one match-set entry per selected row, in row-index order, and each entry
                // carries the full current choice order.
                ICoreList<EnumParameter<E_MATCH_MASS_SETS>> sets = new CoreList<EnumParameter<E_MATCH_MASS_SETS>>();
                ListBox.SelectedIndexCollection selectedItems = m_listBoxPeptideMatch.SelectedIndices;
                foreach (int index in selectedItems)
                {
                    EnumParameter<E_MATCH_MASS_SETS> temp = new EnumParameter<E_MATCH_MASS_SETS>();
                    temp.Value = m_ListofEnum[index];
                    temp.ValueChoices = m_ListofEnum.ToArray();
                    sets.Add(temp);
                }
                // The new entries replace the stored match sets wholesale, so deselected rules
                // disappear from the set.
                m_CurrentSeqDef.SetMatchSets(sets);
                ICoreList<EnumParameter<E_MATCH_MASS_SETS>> parameter = m_CurrentSeqDef.GetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>();
                // The choice order is set again on the stored first entry after the replacement,
                // so the set keeps the order shown in the list box.
                parameter[0].ValueChoices = m_ListofEnum.ToArray();

                // Same group-enable rule as InitialisePeptideMatchList, except that
                // AllowUserToEdit is not checked here.
                m_grpBoxVarModProfiles.Enabled = false;
                m_listviewAvailable.SelectedItems.Clear();
                m_listviewSelected.SelectedItems.Clear();
                if ((m_CurrentSeqDef.ProteinSequenceType == SequenceType.Protein) && m_listBoxPeptideMatch.SelectedItems.Contains(BaseUtilities.GetEnumString(E_MATCH_MASS_SETS.SearchModifiedPeptideList, true)))
                {
                    m_grpBoxVarModProfiles.Enabled = true;
                }

                if ((m_CurrentSeqDef.ProteinSequenceType == SequenceType.ProteinDigest) && m_listBoxPeptideMatch.SelectedItems.Contains(BaseUtilities.GetEnumString(E_MATCH_MASS_SETS.SearchModifiedPeptideList, true)))
                {
                    m_grpBoxVarModProfiles.Enabled = true;
                }

                this.EnableDisableBtns();
            }
            catch (Exception ex)
            {
                // Exceptions are only traced; the user is not notified.
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                Trace.WriteLine(ts, Tm.Finish);
            }
        }

        /// <summary>
        /// Delegate for Down button click
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The arguments of the event</param>
        private void m_buttonDown_Click(object sender, System.EventArgs e)
        {
            Trace.WriteLine(ts, Tm.Start);
            try
            {
                // Acts only on a single selected row; with several selected rows the click does
                // nothing.
                if (m_listBoxPeptideMatch.Items.Count > 0)
                {
                    if (m_listBoxPeptideMatch.SelectedItems.Count == 1)
                    {
                        int index = m_listBoxPeptideMatch.SelectedIndex;
                        string line = Convert.ToString(m_listBoxPeptideMatch.Items[index]);
                        // The handler is detached while the row is removed and reinserted, so the
                        // temporary selection changes do not rebuild the match sets; the moved row
                        // keeps the same rule, so nothing needs rewriting.
                        m_listBoxPeptideMatch.SelectedIndexChanged -= new EventHandler(m_listBoxPeptideMatch_SelectedIndexChanged);
                        m_listBoxPeptideMatch.Items.RemoveAt(index);
                        // Index + 1 is valid only when the row is not last, the case in which
                        // EnableDisableBtns leaves Down enabled; for example, row 1 of 3 moves to
                        // row 2.
                        m_listBoxPeptideMatch.Items.Insert(index + 1, line);
                        m_listBoxPeptideMatch.SelectedIndex = index + 1;
                        m_listBoxPeptideMatch.Focus();
                        m_listBoxPeptideMatch.SelectedIndexChanged += new EventHandler(m_listBoxPeptideMatch_SelectedIndexChanged);
                        // m_ListofEnum is moved the same way so that row i still maps to enum i.
                        E_MATCH_MASS_SETS temp = m_ListofEnum[index];
                        m_ListofEnum.RemoveAt(index);
                        m_ListofEnum.Insert(index + 1, temp);
                        EnableDisableBtns();
                        // Only the choice order on the first match-set entry is updated; the
                        // selected rules stay the same, and no change icon or validation is run
                        // here.
                        ICoreList<EnumParameter<E_MATCH_MASS_SETS>> parameter = m_CurrentSeqDef.GetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>();
                        parameter[0].ValueChoices = m_ListofEnum.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                Trace.WriteLine(ts, Tm.Finish);
            }
        }

        /// <summary>
        /// Delegate for Up button click
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">The arguments of the event</param>
        private void m_buttonUp_Click(object sender, System.EventArgs e)
        {
            Trace.WriteLine(ts, Tm.Start);
            try
            {
                if (m_listBoxPeptideMatch.Items.Count > 0)
                {
                    if (m_listBoxPeptideMatch.SelectedItems.Count == 1)
                    {
                        // Same single-selection rule as the Down handler, moving the row one place
                        // up.
                        int index = m_listBoxPeptideMatch.SelectedIndex;
                        string line = Convert.ToString(m_listBoxPeptideMatch.Items[index]);
                        m_listBoxPeptideMatch.SelectedIndexChanged -= new System.EventHandler(m_listBoxPeptideMatch_SelectedIndexChanged);
                        m_listBoxPeptideMatch.Items.RemoveAt(index);
                        // Index - 1 is valid only when the row is not first, which is when Up is
                        // enabled; for example, row 2 moves to row 1.
                        m_listBoxPeptideMatch.Items.Insert(index - 1, line);
                        m_listBoxPeptideMatch.SelectedIndex = index - 1;
                        m_listBoxPeptideMatch.Focus();
                        m_listBoxPeptideMatch.SelectedIndexChanged += new EventHandler(m_listBoxPeptideMatch_SelectedIndexChanged);
                        EnableDisableBtns();
                        // m_ListofEnum follows the list box so that selected indices still map to
                        // the right enum values.
                        E_MATCH_MASS_SETS temp = m_ListofEnum[index];
                        m_ListofEnum.RemoveAt(index);
                        m_ListofEnum.Insert(index - 1, temp);
                        ICoreList<EnumParameter<E_MATCH_MASS_SETS>> parameter = m_CurrentSeqDef.GetMatchSets<EnumParameter<E_MATCH_MASS_SETS>>();
                        parameter[0].ValueChoices = m_ListofEnum.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                Trace.WriteLine(ts, Tm.Finish);
            }
        }
        #endregion

        #region Modification / Profiles
        /// <summary>
        /// Moves every selected available item to the selected list; it does not write to the set,
        /// which is left to the caller's UpdateSequenceWithSelection.
        /// </summary>
        private void AddItemInAvailableList()
        {
            if (m_listviewAvailable.SelectedItems.Count == 0)
                return;

            List<ListViewItem> itemsToRemove = new List<ListViewItem>();

            // Remembers the first selected position so the item now at that position can be
            // selected after the move.
            int firstIndex = m_listviewAvailable.SelectedIndices[0];

            //Copy list in list to other list
            foreach (ListViewItem item in m_listviewAvailable.SelectedItems)
            {
                // A clone is added because a ListViewItem can belong to only one ListView at a
                // time; the original is removed afterwards.
                ListViewItem cloneItem = (item.Clone() as ListViewItem);

                m_listviewSelected.Items.Add(cloneItem);

                // avoid changing the collection we're enumerating
                itemsToRemove.Add(item);
            }
            
            //Remove item from the list
            foreach (ListViewItem item in itemsToRemove)
            {
                m_listviewAvailable.Items.Remove(item);
            }

            // select next item in list
            SelectNextInList(firstIndex, m_listviewAvailable);
        }

        /// <summary>
        /// Moves every selected item back from the selected list to the available list, in the
        /// opposite direction to AddItemInAvailableList.
        /// </summary>
        private void AddItemsInSelectedList()
        {
            if (m_listviewSelected.SelectedItems.Count == 0)
                return;

            List<ListViewItem> itemsToRemove = new List<ListViewItem>();

            int firstIndex = m_listviewSelected.SelectedIndices[0];

            //Copy list in list to other list
            foreach (ListViewItem item in m_listviewSelected.SelectedItems)
            {                
                // don't add profile items to the available list
                if (item.Tag != null)
                {
                    // Only items with a Tag, that is a profile or a modification name, are cloned
                    // back; an item with a null Tag leaves the selected list without reappearing
                    // among the available items.
                    ListViewItem cloneItem = (item.Clone() as ListViewItem);
                    m_listviewAvailable.Items.Add(cloneItem);
                }

                // avoid changing the collection we're enumerating
                itemsToRemove.Add(item);
            }

            //Remove item from the list
            foreach (ListViewItem removeItem in itemsToRemove)
            {
                m_listviewSelected.Items.Remove(removeItem);
            }

            // select next item in list
            SelectNextInList(firstIndex, m_listviewSelected);
        }

        /// <summary>
        /// One handler serves the four transfer buttons and tells them apart by reference to the
        /// sender.
        /// </summary>
        private void m_profileButton_ClickHandler(object sender, EventArgs e)
        {

            Button obj = sender as Button;

            bool newListIsEmpty = true;
            int oldSelectionIndex = -1;
            if (obj == m_btnSelect)
            {
                // For a single selection its index is captured and selected again after the move;
                // with several selected items, only the move method's own reselection applies.
                if (m_listviewAvailable.SelectedItems.Count == 1)
                {
                    oldSelectionIndex = m_listviewAvailable.SelectedIndices[0];
                    newListIsEmpty = false;
                }

                AddItemInAvailableList();

                if (newListIsEmpty == false)
                {
                    SelectNextInList(oldSelectionIndex, m_listviewAvailable);
                }
                m_btnSelect.Focus();
            }
            else if (obj == m_btnSelectAll)
            {
                // Select All rebuilds from the dictionary rather than moving items: both lists are
                // cleared, and every profile and modification goes into the selected list, leaving
                // the available list empty.
                m_listviewAvailable.Items.Clear();
                m_listviewSelected.Items.Clear();
                IChemDataDictionary chemdataDictionary = ChemDataDictionaryStore.Dictionary;
                IModificationProfile[] allprofiles = chemdataDictionary.GetAllModificationProfiles();
                if (allprofiles != null)
                {
                    foreach (IModificationProfile profile in allprofiles)
                    {
                        var item = m_listviewSelected.Items.Add(profile.ModificationProfileName);

                        // The Tag type tells items apart: an IModificationProfile for profiles,
                        // shown in bold, and the name string for modifications;
                        // UpdateSequenceWithSelection and the comparer rely on this.
                        item.Tag = profile;
                        item.Font = m_profileFont;
                    }
                }
                IModification[] modifications = chemdataDictionary.GetAllModification();
                if (modifications != null)
                {
                    foreach (IModification mod in modifications)
                    {
                        var item = m_listviewSelected.Items.Add(mod.ModificationName);
                        item.Tag = mod.ModificationName;
                    }
                }

                m_btnSelectAll.Focus();

            }
            else if (obj == m_btnDeselect)
            {
                if (m_listviewSelected.SelectedItems.Count == 1)
                {
                    oldSelectionIndex = m_listviewSelected.SelectedIndices[0];
                    newListIsEmpty = false;
                }

                AddItemsInSelectedList();

                if (newListIsEmpty == false)
                {
                    SelectNextInList(oldSelectionIndex, m_listviewSelected);
                }
                m_btnDeselect.Focus();
            }
            else if (obj == m_btnDeselectAll)
            {
                // Deselect All is the reverse of Select All: everything from the dictionary is
                // loaded into the available list and the selected list is left empty.
                m_listviewAvailable.Items.Clear();
                m_listviewSelected.Items.Clear();
                IChemDataDictionary chemdataDictionary = ChemDataDictionaryStore.Dictionary;


                IModificationProfile[] allprofiles = chemdataDictionary.GetAllModificationProfiles();
                if (allprofiles != null)
                {
                    foreach (IModificationProfile profile in allprofiles)
                    {
                        var item = m_listviewAvailable.Items.Add(profile.ModificationProfileName);
                        item.Tag = profile;
                        item.Font = this.m_profileFont;
                    }
                }

                IModification[] modifications = chemdataDictionary.GetAllModification();
                if (modifications != null)
                {
                    foreach (IModification mod in modifications)
                    {
                        var item = m_listviewAvailable.Items.Add(mod.ModificationName);
                        item.Tag = mod.ModificationName;
                    }
                }
                m_btnDeselectAll.Focus();
            }

            // Every button path ends by writing the selected list back to the current set and
            // refreshing the summary and change icons.
            this.UpdateSequenceWithSelection();

        }

        private void UpdateModificationSummary(IEnumerable<string> modNames)
        {
            // The summary is replaced, not appended to, so it always shows the list it was last
            // given.
            m_summaryListbox.Items.Clear();
            m_summaryListbox.Items.AddRange(modNames.ToArray());
        }


        private void m_listviewAvailable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Enable/disable the profile buttons
            m_btnSelect.Enabled = m_listviewAvailable.SelectedItems.Count > 0;
            m_btnSelectAll.Enabled = m_listviewAvailable.Items.Count > 0;
        }

        private void m_listviewSelected_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Enable/disable the modification buttons
            m_btnDeselect.Enabled = m_listviewSelected.SelectedItems.Count > 0;
            m_btnDeselectAll.Enabled = m_listviewSelected.Items.Count > 0;
        }

        private void PopulateModificationsAndProfiles()
        {

            // Populate modifications list
            m_listviewAvailable.Items.Clear();
            // Both lists are rebuilt from scratch, so items moved by the user but not yet written
            // to the set are discarded.
            m_listviewSelected.Items.Clear();

            //Setup the profile font...
            if (m_profileFont == null)
            {
                // The bold font is built once from the list view's font and size, then reused by
                // every later fill and by the Select All and Deselect All paths.
                Font font = m_listviewAvailable.Font;
                m_profileFont = new Font(font.FontFamily, font.SizeInPoints, FontStyle.Bold);
            }

            // The available list first gets every dictionary profile and modification; entries
            // already held by the set are moved to the selected list further down.
            IChemDataDictionary chemdataDictionary = ChemDataDictionaryStore.Dictionary;
            IModificationProfile[] allprofiles = chemdataDictionary.GetAllModificationProfiles();

            if (allprofiles != null)
            {
                foreach (IModificationProfile profile in allprofiles)
                {
                    var item = m_listviewAvailable.Items.Add(profile.ModificationProfileName);
                    item.Tag = profile;
                    item.Font = m_profileFont;
                }
            }

            IModification[] modifications = chemdataDictionary.GetAllModification();
            if (modifications != null)
            {
                foreach (IModification mod in modifications)
                {
                    var item = m_listviewAvailable.Items.Add(mod.ModificationName);
                    item.Tag = mod.ModificationName;
                }
            }

            if (m_listviewAvailable.Items.Count > 0)
            {
                // The first available item is preselected only when the profiles group is enabled.
                if (m_grpBoxVarModProfiles.Enabled == true)
                {
                    m_listviewAvailable.Items[0].Selected = true;
                }
            }

            // These wrappers point at the current set's lists for the active type; Tag and group
            // text are set only for Protein and ProteinDigest.
            StringCollectionParameter modificationCoreList = new StringCollectionParameter();
            StringCollectionParameter profileCoreList = new StringCollectionParameter();

            if (m_CurrentSeqDef.ProteinSequenceType == SequenceType.Protein)
            {
                m_listviewSelected.Tag = PSetSequenceDefinition.KeyVariableModificationProfilesProtein;
                m_grpBoxVarModProfiles.Text = Properties.Resources.PeptideMatchingRules_ProfilesProtein;
                profileCoreList.Value = m_CurrentSeqDef.VariableModificationProfilesProtein;
                modificationCoreList.Value = m_CurrentSeqDef.VariableModificationsProtein;
            }
            else if (m_CurrentSeqDef.ProteinSequenceType == SequenceType.ProteinDigest)
            {
                m_listviewSelected.Tag = PSetSequenceDefinition.KeyVariableModificationProfilesProteinDigest;
                m_grpBoxVarModProfiles.Text = Properties.Resources.PeptideMatchingRules_ProfilesProteinDigest;
                profileCoreList.Value = m_CurrentSeqDef.VariableModificationProfilesProteinDigest;
                modificationCoreList.Value = m_CurrentSeqDef.VariableModificationsProteinDigest;
            }

            //GetModificationProfile 
            var profiles = new List<IModificationProfile>();

            // Profiles are stored as GUID strings; strings that do not parse, or GUIDs the
            // dictionary does not return, are skipped, so they are not shown and are left out the
            // next time UpdateSequenceWithSelection writes the list.
            foreach (string profileGuid in profileCoreList.Value )
            {
                // The initial value is only a placeholder for TryParse's out parameter.
                Guid guid = new Guid();
                if (Guid.TryParse(profileGuid, out guid))
                {
                    IModificationProfile profile = chemdataDictionary.GetModificationProfile(guid);
                    if (profile != null)
                    {
                        profiles.Add(profile);
                    }
                }
            }

            foreach (IModificationProfile profile in profiles)
            {
                var item = m_listviewSelected.Items.Add(profile.ModificationProfileName);

                item.Tag = profile;
                item.Font = m_profileFont;

                // Removing the profile from the available list keeps each profile in only one
                // list; matching is by ModificationProfileID.
                RemoveProfileFromAvailableList(profile);
            }

            // The stored modification list includes the modifications of the selected profiles, so
            // those names are filtered out and only free modifications are listed; for example,
            // profile P with {"Ox","Phos"} and stored {"Ox","Phos","Acetyl"} shows P and Acetyl.
            var redundantFreeMods = RemoveRedundantModifications(modificationCoreList.Value, profiles);
            foreach (var mod in redundantFreeMods)
            {
                var item = m_listviewSelected.Items.Add(mod);
                item.Tag = mod;

                RemoveModificationFromAvailableList(mod);
            }

            // The first selected item is preselected, and that selection drives
            // EnableDisableButtons just below.
            if (m_listviewSelected.Items.Count > 0)
            {
                m_listviewSelected.Items[0].Selected = true;
            }

            this.EnableDisableButtons();

            // The summary shows the stored modifications plus those of each profile, each name
            // once.
            var mergedMods = MergeModificationsAndProfiles(modificationCoreList.Value, profiles);
            this.UpdateModificationSummary(mergedMods);
        }

        /// <summary>
        /// Keeps, in their original order, the names in mods that no profile lists; the check uses
        /// List&lt;string&gt;.Contains, which is case-sensitive, and duplicates in mods are kept.
        /// </summary>
        static IEnumerable<string> RemoveRedundantModifications(IEnumerable<string> mods, IEnumerable<IModificationProfile> profiles)
        {
            List<string> profileModNames = new List<string>();
           
            foreach (IModificationProfile p in profiles)
            {
                profileModNames.AddRange(p.ModificationNames);
            }

            List<string> itemsToAdd = new List<string>();

            foreach (string s in mods)
            {
                if (!profileModNames.Contains(s))
                {
                    itemsToAdd.Add(s);
                }
            }

            return itemsToAdd;
        }


        /// <summary>
        /// Removes the first available item whose profile has the same ID; items tagged with a
        /// modification name are skipped.
        /// </summary>
        private void RemoveProfileFromAvailableList(IModificationProfile profile)
        {

            ListViewItem foundItem = null;
            foreach (ListViewItem item in m_listviewAvailable.Items)
            {
                IModificationProfile p = item.Tag as IModificationProfile;
                if (p != null)
                {
                    if (p.ModificationProfileID == profile.ModificationProfileID)
                    {
                        foundItem = item;
                        break;
                    }
                }
            }

            if (foundItem != null)
            {
                m_listviewAvailable.Items.Remove(foundItem);
            }
        }

        /// <summary>
        /// Removes the first available item whose Tag string equals the name exactly, with case
        /// counted; profile items fail the string cast and are skipped.
        /// </summary>
        private void RemoveModificationFromAvailableList(string modificationName)
        {
            ListViewItem foundItem = null;
            foreach (ListViewItem item in m_listviewAvailable.Items)
            {
                string tagValue = item.Tag as string;

                if (tagValue != null)
                {
                    if (tagValue == modificationName)
                    {
                        foundItem = item;
                        break;
                    }
                }
            }

            if (foundItem != null)
            {
                m_listviewAvailable.Items.Remove(foundItem);
            }
        }



        /// <summary>
        /// A double-click moves one item only when exactly one is selected, but the set is
        /// rewritten from the selected list in every case.
        /// </summary>
        private void m_listviewAvailable_DoubleClick(object sender, EventArgs e)
        {
            if (m_listviewAvailable.SelectedItems.Count == 1)
            {
                this.AddItemInAvailableList();
            }

            this.UpdateSequenceWithSelection();
        }

        /// <summary>
        /// Same rule as the available list's double-click, in the opposite direction.
        /// </summary>
        private void m_listviewSelected_DoubleClick(object sender, EventArgs e)
        {
            if (m_listviewSelected.SelectedItems.Count == 1)
            {   
                this.AddItemsInSelectedList();
            }

            this.UpdateSequenceWithSelection();
        }

        private void m_listviewSelected_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete removes a single selected item only when its Tag is null; the profile and
            // modification items built by this control carry a Tag and are ignored.
            if (e.KeyCode == Keys.Delete)
            {
                if (m_listviewSelected.SelectedItems.Count == 1)
                {
                    ListViewItem item = m_listviewSelected.SelectedItems[0];

                    if (item.Tag == null)
                    {
                        int selectedIndex = item.Index;
                        m_listviewSelected.Items.Remove(item);
                        e.Handled = true;
                        this.UpdateSequenceWithSelection();

                        SelectNextInList(selectedIndex, m_listviewSelected);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the set's profile and modification lists for the active type from the items now
        /// in the selected list view.
        /// </summary>
        private void UpdateSequenceWithSelection()
        {
            CoreList<string> profileModIDs = new CoreList<string>();
            CoreList<string> freeModifications = new CoreList<string>();

            List<IModificationProfile> profiles = new List<IModificationProfile>();

            foreach (ListViewItem item in m_listviewSelected.Items)
            {

                // The Tag type decides the kind of item: a profile object, a modification name
                // string, or neither, in which case the item is skipped.
                var profile = item.Tag as IModificationProfile;
                var mod = item.Tag as string;

                if (profile != null )
                {
                    // A profile is stored as the string form of its ID, which
                    // PopulateModificationsAndProfiles reads back with Guid.TryParse.
                    profileModIDs.Add(profile.ModificationProfileID.ToString());
                    profiles.Add(profile);
                }
                else if (mod != null)
                {
                    // A free modification is stored from the item's text; the code that creates
                    // these items sets both text and Tag to the modification name.
                    freeModifications.Add(item.Text);
                }
            }

            // The stored modification list is the merge: free modifications first, then each
            // profile's names not already present; for example, free {"Acetyl"} plus a profile
            // with {"Ox","Acetyl"} gives {"Acetyl","Ox"}.
            var sum = this.MergeModificationsAndProfiles(freeModifications, profiles);

            if (m_CurrentSeqDef.ProteinSequenceType == SequenceType.Protein)
            {
                // Only the active type's lists are replaced; for other types the set is left
                // untouched, but buttons, summary and icons are still refreshed.
                m_CurrentSeqDef.VariableModificationProfilesProtein.Clear();
                m_CurrentSeqDef.VariableModificationProfilesProtein = profileModIDs;
                m_CurrentSeqDef.VariableModificationsProtein.Clear();
                m_CurrentSeqDef.VariableModificationsProtein = sum;
            }
            else if (m_CurrentSeqDef.ProteinSequenceType == SequenceType.ProteinDigest)
            {
                m_CurrentSeqDef.VariableModificationProfilesProteinDigest.Clear();
                m_CurrentSeqDef.VariableModificationProfilesProteinDigest = profileModIDs;
                m_CurrentSeqDef.VariableModificationsProteinDigest.Clear();
                m_CurrentSeqDef.VariableModificationsProteinDigest = sum;
            }

            this.EnableDisableButtons();

            UpdateModificationSummary(sum);
            // Change icons compare the freshly written lists against the original set.
            this.CheckForChangesAndSetIcon();

        }

        /// <summary>
        /// Appends the names in order, first from modNames and then from each profile in turn,
        /// adding a name only when the list does not already contain it.
        /// </summary>
        private ICoreList<string> MergeModificationsAndProfiles(IEnumerable<string> modNames, IEnumerable<IModificationProfile> profiles )
        {

            CoreList<string> mods = new CoreList<string>();

            foreach (string  mod in modNames)
            {
                if (false == mods.Contains(mod))
                {
                    mods.Add(mod);
                }
            }

            foreach (IModificationProfile p in profiles)
            {
                foreach (string mod in p.ModificationNames)
                {
                    if (false == mods.Contains(mod))
                    {
                        mods.Add(mod);
                    }
                }
            }

            return mods;
        }

        static void SelectNextInList(int firstIndex, ListView listview)
        {
            // A negative index, used when nothing was captured, leaves the selection as it is.
            if (firstIndex >= 0)
            {
                listview.SelectedItems.Clear();

                // Selects the item now at the old position, or the one before it when the old
                // position is past the end; for example, after removing the last of 5 items at
                // index 4, item 3 is selected, and an empty list selects nothing.
                if (firstIndex < listview.Items.Count)
                {
                    listview.Items[firstIndex].Selected = true;
                }
                else if (firstIndex > 0)
                {
                    listview.Items[firstIndex - 1].Selected = true;
                }
            }
        }

        /// <summary>
        /// Sort rule for both list views, which sort ascending, so item indices used by
        /// SelectNextInList refer to sorted positions.
        /// </summary>
        internal class ProfileModItemComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                ListViewItem left = x as ListViewItem;
                ListViewItem right = y as ListViewItem;

                var mpLeft = left.Tag as IModificationProfile;
                var mpRight = right.Tag as IModificationProfile;
                var modRight = right.Tag as string;
                var modLeft = left.Tag as string;

                // Profiles always sort before everything else, whatever their names.
                if (mpLeft != null && mpRight == null ) { return -1;}
                if (mpLeft == null && mpRight != null ) { return 1; }

                if (mpLeft != null)
                {
                    // Two profiles are ordered by name, using invariant culture and ignoring case.
                    return System.String.Compare(mpLeft.ModificationProfileName, mpRight.ModificationProfileName, StringComparison.InvariantCultureIgnoreCase);
                }

                else if ((modLeft != null) && (modRight != null))
                {
                    // Two modification-name items are ordered the same way as profiles.
                    return System.String.Compare(modLeft, modRight, StringComparison.InvariantCultureIgnoreCase);
                }

                // Any other pair, such as two items without a Tag, counts as equal.
                return 0;
            }
        }
        #endregion //Modification/Profiles

        protected override void Dispose(bool disposing)
        {
            // Only the designer component container is disposed here; the rest is left to the base
            // class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the rule list box allows extended multi-selection, and both list views
        /// use details view, hide no selection and sort ascending.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeptideMatchingRulesUIControl));
            this.m_groupMatchingRules = new System.Windows.Forms.GroupBox();
            this.m_labelProteinDigest = new System.Windows.Forms.Label();
            this.m_buttonDown = new System.Windows.Forms.Button();
            this.m_buttonUp = new System.Windows.Forms.Button();
            this.m_listBoxPeptideMatch = new System.Windows.Forms.ListBox();
            this.m_grpBoxVarModProfiles = new System.Windows.Forms.GroupBox();
            this.m_listviewSelected = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.m_listviewAvailable = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.m_lblProfileSummary = new System.Windows.Forms.Label();
            this.m_summaryListbox = new System.Windows.Forms.ListBox();
            this.m_btnDeselectAll = new System.Windows.Forms.Button();
            this.m_btnSelectAll = new System.Windows.Forms.Button();
            this.m_btnDeselect = new System.Windows.Forms.Button();
            this.m_btnSelect = new System.Windows.Forms.Button();
            this.m_lblSelectedProfiles = new System.Windows.Forms.Label();
            this.m_lblAvailableProfiles = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_groupMatchingRules.SuspendLayout();
            this.m_grpBoxVarModProfiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_groupMatchingRules
            // 
            this.m_groupMatchingRules.Controls.Add(this.m_labelProteinDigest);
            this.m_groupMatchingRules.Controls.Add(this.m_buttonDown);
            this.m_groupMatchingRules.Controls.Add(this.m_buttonUp);
            this.m_groupMatchingRules.Controls.Add(this.m_listBoxPeptideMatch);
            resources.ApplyResources(this.m_groupMatchingRules, "m_groupMatchingRules");
            this.m_groupMatchingRules.Name = "m_groupMatchingRules";
            this.m_groupMatchingRules.TabStop = false;
            // 
            // m_labelProteinDigest
            // 
            resources.ApplyResources(this.m_labelProteinDigest, "m_labelProteinDigest");
            this.m_labelProteinDigest.Name = "m_labelProteinDigest";
            // 
            // m_buttonDown
            // 
            resources.ApplyResources(this.m_buttonDown, "m_buttonDown");
            this.m_buttonDown.Name = "m_buttonDown";
            this.m_buttonDown.UseVisualStyleBackColor = true;
            // 
            // m_buttonUp
            // 
            resources.ApplyResources(this.m_buttonUp, "m_buttonUp");
            this.m_buttonUp.Name = "m_buttonUp";
            this.m_buttonUp.UseVisualStyleBackColor = true;
            // 
            // m_listBoxPeptideMatch
            // 
            resources.ApplyResources(this.m_listBoxPeptideMatch, "m_listBoxPeptideMatch");
            this.m_listBoxPeptideMatch.Name = "m_listBoxPeptideMatch";
            this.m_listBoxPeptideMatch.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // m_grpBoxVarModProfiles
            // 
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_listviewSelected);
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_listviewAvailable);
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_lblProfileSummary);
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_summaryListbox);
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_btnDeselectAll);
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_btnSelectAll);
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_btnDeselect);
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_btnSelect);
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_lblSelectedProfiles);
            this.m_grpBoxVarModProfiles.Controls.Add(this.m_lblAvailableProfiles);
            resources.ApplyResources(this.m_grpBoxVarModProfiles, "m_grpBoxVarModProfiles");
            this.m_grpBoxVarModProfiles.Name = "m_grpBoxVarModProfiles";
            this.m_grpBoxVarModProfiles.TabStop = false;
            // 
            // m_listviewSelected
            // 
            this.m_listviewSelected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.m_listviewSelected.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_listviewSelected.HideSelection = false;
            resources.ApplyResources(this.m_listviewSelected, "m_listviewSelected");
            this.m_listviewSelected.Name = "m_listviewSelected";
            this.m_listviewSelected.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_listviewSelected.UseCompatibleStateImageBehavior = false;
            this.m_listviewSelected.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // m_listviewAvailable
            // 
            this.m_listviewAvailable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.m_listviewAvailable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_listviewAvailable.HideSelection = false;
            resources.ApplyResources(this.m_listviewAvailable, "m_listviewAvailable");
            this.m_listviewAvailable.Name = "m_listviewAvailable";
            this.m_listviewAvailable.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_listviewAvailable.UseCompatibleStateImageBehavior = false;
            this.m_listviewAvailable.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // m_lblProfileSummary
            // 
            resources.ApplyResources(this.m_lblProfileSummary, "m_lblProfileSummary");
            this.m_lblProfileSummary.Name = "m_lblProfileSummary";
            // 
            // m_summaryListbox
            // 
            this.m_summaryListbox.FormattingEnabled = true;
            resources.ApplyResources(this.m_summaryListbox, "m_summaryListbox");
            this.m_summaryListbox.Name = "m_summaryListbox";
            // 
            // m_btnDeselectAll
            // 
            resources.ApplyResources(this.m_btnDeselectAll, "m_btnDeselectAll");
            this.m_btnDeselectAll.Name = "m_btnDeselectAll";
            this.m_btnDeselectAll.UseVisualStyleBackColor = true;
            // 
            // m_btnSelectAll
            // 
            resources.ApplyResources(this.m_btnSelectAll, "m_btnSelectAll");
            this.m_btnSelectAll.Name = "m_btnSelectAll";
            this.m_btnSelectAll.UseVisualStyleBackColor = true;
            // 
            // m_btnDeselect
            // 
            resources.ApplyResources(this.m_btnDeselect, "m_btnDeselect");
            this.m_btnDeselect.Name = "m_btnDeselect";
            this.m_btnDeselect.UseVisualStyleBackColor = true;
            // 
            // m_btnSelect
            // 
            resources.ApplyResources(this.m_btnSelect, "m_btnSelect");
            this.m_btnSelect.Name = "m_btnSelect";
            this.m_btnSelect.UseVisualStyleBackColor = true;
            // 
            // m_lblSelectedProfiles
            // 
            resources.ApplyResources(this.m_lblSelectedProfiles, "m_lblSelectedProfiles");
            this.m_lblSelectedProfiles.Name = "m_lblSelectedProfiles";
            // 
            // m_lblAvailableProfiles
            // 
            resources.ApplyResources(this.m_lblAvailableProfiles, "m_lblAvailableProfiles");
            this.m_lblAvailableProfiles.Name = "m_lblAvailableProfiles";
            // 
            // PeptideMatchingRulesUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_grpBoxVarModProfiles);
            this.Controls.Add(this.m_groupMatchingRules);
            this.Name = "PeptideMatchingRulesUIControl";
            this.Controls.SetChildIndex(this.m_groupMatchingRules, 0);
            this.Controls.SetChildIndex(this.m_grpBoxVarModProfiles, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_groupMatchingRules.ResumeLayout(false);
            this.m_groupMatchingRules.PerformLayout();
            this.m_grpBoxVarModProfiles.ResumeLayout(false);
            this.m_grpBoxVarModProfiles.PerformLayout();
            this.ResumeLayout(false);

        }

        private GroupBox m_groupMatchingRules;
        /// <summary>
        /// Rule rows stay index-aligned with m_ListofEnum, and the row order is the choice order
        /// written back to the set.
        /// </summary>
        private ListBox m_listBoxPeptideMatch;
        private Button m_buttonDown;
        private Button m_buttonUp;
        private Label m_labelProteinDigest;
        /// <summary>
        /// Holds the profile and modification controls; it is enabled only when the
        /// SearchModifiedPeptideList rule is selected for a Protein or ProteinDigest set.
        /// </summary>
        private GroupBox m_grpBoxVarModProfiles;
        private Label m_lblSelectedProfiles;
        private Label m_lblAvailableProfiles;
        private Button m_btnDeselectAll;
        private Button m_btnSelectAll;
        private Button m_btnDeselect;
        private Button m_btnSelect;
        private Label m_lblProfileSummary;
        /// <summary>
        /// Read-only view of the merged modification names that will be stored.
        /// </summary>
        private ListBox m_summaryListbox;
        /// <summary>
        /// Items chosen for the set; its Tag holds the profile key for the active sequence type.
        /// </summary>
        private ListView m_listviewSelected;
        /// <summary>
        /// Dictionary items not yet chosen; items move between this list and m_listviewSelected as
        /// clones.
        /// </summary>
        private ListView m_listviewAvailable;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
    }
}
