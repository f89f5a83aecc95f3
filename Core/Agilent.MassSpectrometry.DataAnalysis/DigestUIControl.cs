/*
 * Edits two values of a sequence-definition parameter set: a missed-cleavage count typed into a
 * text box, and an ordered reagent list built by moving names between an "available" and a
 * "selected" list box. Setting ParameterSets stores the original and current sets, fills the
 * controls, marks values that differ from the original and validates. Each reagent move, reorder
 * or double-click rebuilds a new list from the selected list box, in display order, and assigns it
 * to the current set's Reagents. The missed-cleavage text is written back only when the text box's
 * Validating event fires. Reset and Default change the current set first, then repopulate, re-mark
 * changes, clear errors and validate again, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class DigestUIControl : BioBaseUIParamControl, IParamControl
    {
        #region private data members

        /// <summary>
        /// The original set is the baseline for change icons and Reset; the current set receives
        /// every edit. Both stay null until ParameterSets is assigned a matching entry.
        /// </summary>
        private PSetSequenceDefinition m_OriginalSeqDef;
        private PSetSequenceDefinition m_CurrentSeqDef;

        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Parallel lists: the key at position i belongs to the control at position i. Only the
        /// missed-cleavage text box is registered, so error handling that walks these lists covers
        /// only that box.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();
        private List<string> m_ListofReagent = new List<string>();

        /// <summary>
        /// Gates the Trace.WriteLineIf calls through its TraceInfo level, configured under the name
        /// "DigestUIControl".
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("DigestUIControl", "DigestUIControl debugging");
        #endregion

        #region Constructor

        public DigestUIControl()
        {
            // Must run first, because every step below uses the controls it creates.
            InitializeComponent();
            
            this.m_btnSelect.Image = Properties.Resources.rightarrow;
            this.m_btnDeselect.Image = Properties.Resources.leftarrow;

            // Tagging the text box with its key lets the validation and change-icon helpers find
            // which parameter a control edits.
            AssociateControlsWithParameters();
            EnableEventHandlers();

            // m_Timer comes from the base class; its ticks go to
            // UIControlUtilities.HandleTimerEvent.
            m_Timer.Tick += new EventHandler(m_Timer_Tick);

            // One slot only: the ParameterSets setter keeps just the first matching entry in
            // element 0.
            m_PSets = new PSetReferences[1];
        }

        #endregion Constructor

        #region IParamControl methods

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return (AreAllParameterSetsEqual());
        }

        /// <summary>
        /// Resets both digestion values to their defaults, but only when a current set is loaded
        /// with a non-negative missed cleavage and a non-null reagent list. Otherwise it returns
        /// false and changes nothing.
        /// </summary>
        private bool SetDigestionToDefault()
        {
            if (m_CurrentSeqDef != null && m_CurrentSeqDef.MissedCleavage >= 0 && m_CurrentSeqDef.Reagents != null)
            {
                m_CurrentSeqDef[PSetSequenceDefinition.KeyMissedCleavage].SetToDefault();
                m_CurrentSeqDef[PSetSequenceDefinition.KeyReagents].SetToDefault();

                return true;
            }
            return false;
        }
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Repopulating comes before ResetErrorState and validation, so the icons reflect the
            // values now on screen. If the default could not be applied, the UI is left as it was.
            if (SetDigestionToDefault())
            {
                PopulateUIControl(m_CurrentSeqDef);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Holds the text written by ProcessInvalidParameter during the last failed validation.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return (AreCurrentSetsValid());
        }

        /// <summary>
        /// Copies the original missed cleavage and reagent values into the current parameter set.
        /// </summary>
        private bool ResetDigestion()
        {
            // Requires both sets to be loaded with a non-negative missed cleavage and a non-null
            // reagent list; if any check fails, nothing is copied and false is returned.
            if (m_OriginalSeqDef != null && m_CurrentSeqDef != null
                && m_OriginalSeqDef.MissedCleavage >= 0 && m_CurrentSeqDef.MissedCleavage >= 0
                && m_OriginalSeqDef.Reagents != null && m_CurrentSeqDef.Reagents != null)
            {
                m_CurrentSeqDef[PSetSequenceDefinition.KeyMissedCleavage].CopyFrom(m_OriginalSeqDef[PSetSequenceDefinition.KeyMissedCleavage]);
                m_CurrentSeqDef[PSetSequenceDefinition.KeyReagents].CopyFrom(m_OriginalSeqDef[PSetSequenceDefinition.KeyReagents]);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same refresh order as Default: populate, mark changes, clear old errors, then validate
        /// the restored values.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (ResetDigestion())
            {
                PopulateUIControl(m_CurrentSeqDef);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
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
                // A null array is ignored and the previous sets stay loaded.
                if (value != null)
                {
                    PSetSequenceDefinition origPSet = null;
                    PSetSequenceDefinition currentPSet = null;

                    // The first entry whose original and current sets are both
                    // PSetSequenceDefinition wins and the loop stops. If none match, no state
                    // changes.
                    foreach (PSetReferences PSetRef in value)
                    {
                        origPSet = PSetRef.OriginalPSet as PSetSequenceDefinition;
                        if (origPSet != null)
                        {
                            currentPSet = PSetRef.CurrentPSet as PSetSequenceDefinition;
                            if (currentPSet != null)
                            {
                                m_OriginalSeqDef = origPSet;
                                m_CurrentSeqDef = currentPSet;
                                m_PSets[0].OriginalPSet = m_OriginalSeqDef;
                                m_PSets[0].CurrentPSet = m_CurrentSeqDef;

                                // Filling the UI comes before the change check and validation, and
                                // it also tags the selected list box with the reagents key, which
                                // CheckForChangesAndSetIcon needs.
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

        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #endregion

        #region private methods

        private void AssociateControlsWithParameters()
        {
            m_textMissedCleavages.Tag = PSetSequenceDefinition.KeyMissedCleavage;
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyMissedCleavage);
            m_ListOfControls.Add(m_textMissedCleavages);
        }

        /// <summary>
        /// Each call adds another subscription, so calls must pair with DisableEventHandlers. Two
        /// Enable calls in a row would make every handler run twice per event.
        /// </summary>
        private void EnableEventHandlers()
        {
            this.m_textMissedCleavages.Validating += new CancelEventHandler(this.m_textMissedCleavages_Validating);
            this.m_buttonUp.Click += new EventHandler(m_buttonUp_Click);
            this.m_buttonDown.Click += new EventHandler(m_buttonDown_Click);

            this.m_btnSelect.Click += new EventHandler(m_btn_ClickHandler);
            this.m_btnDeselect.Click += new EventHandler(m_btn_ClickHandler);

            this.m_listBoxSelected.SelectedIndexChanged += new EventHandler(m_listBoxSelected_SelectedIndexChanged);
            this.m_listBoxAvailable.SelectedIndexChanged += new EventHandler(m_listBoxAvailable_SelectedIndexChanged);

            this.m_listBoxSelected.DoubleClick += new EventHandler(m_listBoxSelected_DoubleClick);
            this.m_listBoxAvailable.DoubleClick += new EventHandler(m_listBoxAvailable_DoubleClick);
        }

        private void DisableEventHandlers()
        {
            // Removing with a fresh delegate works because delegates compare equal when their
            // target and method match.
            this.m_textMissedCleavages.Validating -= new CancelEventHandler(this.m_textMissedCleavages_Validating);
            this.m_buttonUp.Click -= new EventHandler(m_buttonUp_Click);
            this.m_buttonDown.Click -= new EventHandler(m_buttonDown_Click);
            this.m_btnSelect.Click -= new EventHandler(m_btn_ClickHandler);
            this.m_btnDeselect.Click -= new EventHandler(m_btn_ClickHandler);

            this.m_listBoxSelected.SelectedIndexChanged -= new EventHandler(m_listBoxSelected_SelectedIndexChanged);
            this.m_listBoxAvailable.SelectedIndexChanged -= new EventHandler(m_listBoxAvailable_SelectedIndexChanged);

            this.m_listBoxSelected.DoubleClick -= new EventHandler(this.m_listBoxSelected_DoubleClick);
            this.m_listBoxAvailable.DoubleClick -= new EventHandler(this.m_listBoxAvailable_DoubleClick);
        }

        /// <summary>
        /// The up and down buttons are enabled only when exactly one of at least two selected
        /// reagents is highlighted. Up is off at the top and Down at the bottom; for example, with
        /// 3 items and index 2 highlighted, only Up is enabled. Select and Deselect simply follow
        /// AllowUserToEdit.
        /// </summary>
        private void EnableDisableBtns()
        {
            this.m_btnSelect.Enabled = AllowUserToEdit;
            this.m_btnDeselect.Enabled = AllowUserToEdit;

            if (m_listBoxSelected.SelectedItems.Count == 1 && m_listBoxSelected.Items.Count > 1)
            {
                this.m_buttonDown.Enabled = true;
                this.m_buttonUp.Enabled = true;

                int index = m_listBoxSelected.SelectedIndex;

                if (index == 0)
                {
                    this.m_buttonUp.Enabled = false;
                }

                if (index == (m_listBoxSelected.Items.Count - 1))
                {
                    this.m_buttonDown.Enabled = false;
                }

            }
            else
            {
                this.m_buttonDown.Enabled = false;
                this.m_buttonUp.Enabled = false;
            }
        }

        /// <summary>
        /// Moves the one highlighted reagent up one place and writes the new order to the current
        /// set. Any exception is only traced and then swallowed.
        /// </summary>
        private void m_buttonUp_Click(object sender, EventArgs e)
        {
            Trace.WriteLine(ts, Tm.Start);

            try
            {
                if (m_listBoxSelected.Items.Count > 0 && m_listBoxSelected.SelectedItems.Count == 1)
                {
                    int index = m_listBoxSelected.SelectedIndex;
                    string selectedItem = Convert.ToString(m_listBoxSelected.Items[index]);

                    // Detached so that the remove, insert and reselect steps do not call
                    // EnableDisableBtns on an in-between state. Buttons are refreshed explicitly
                    // once the handler is attached again.
                    m_listBoxSelected.SelectedIndexChanged -= new EventHandler(m_listBoxSelected_SelectedIndexChanged);

                    // move selected ^
                    m_listBoxSelected.Items.RemoveAt(index);
                    // EnableDisableBtns keeps Up disabled at index 0, so when it is clicked the
                    // target index is at least 0.
                    m_listBoxSelected.Items.Insert(index - 1, selectedItem);
                    
                    m_listBoxSelected.SelectedIndex = index - 1;
                    m_listBoxSelected.Focus();

                    m_listBoxSelected.SelectedIndexChanged += new EventHandler(m_listBoxSelected_SelectedIndexChanged);


                    EnableDisableBtns();
                    // Reagent order is significant: the list is rebuilt in display order and
                    // replaces the set's previous list.
                    if (m_CurrentSeqDef != null)
                    {
                        ICoreList<string> AList = new CoreList<string>();

                        foreach (string i in m_listBoxSelected.Items)
                        {
                            AList.Add(i.ToString());
                        }

                        m_CurrentSeqDef.Reagents.Clear(); // clear the current values
                        m_CurrentSeqDef.Reagents = AList;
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
        /// Mirror of the up handler. Down is disabled on the last row, so index + 1 stays within
        /// the list after the removal.
        /// </summary>
        private void m_buttonDown_Click(object sender, EventArgs e)
        {
            Trace.WriteLine(ts, Tm.Start);

            try
            {
                if (m_listBoxSelected.Items.Count > 0 && m_listBoxSelected.SelectedItems.Count == 1)
                {
                    int index = m_listBoxSelected.SelectedIndex;
                    string selectedItem = Convert.ToString(m_listBoxSelected.Items[index]);

                    m_listBoxSelected.SelectedIndexChanged -= new EventHandler(m_listBoxSelected_SelectedIndexChanged);

                    m_listBoxSelected.Items.RemoveAt(index);

                    m_listBoxSelected.Items.Insert(index + 1, selectedItem);
                    m_listBoxSelected.SelectedIndex = index + 1;

                    m_listBoxSelected.Focus();

                    m_listBoxSelected.SelectedIndexChanged += new EventHandler(m_listBoxSelected_SelectedIndexChanged);

                    EnableDisableBtns();
                    if (m_CurrentSeqDef != null)
                    {
                        ICoreList<string> AList = new CoreList<string>();

                        foreach (string i in m_listBoxSelected.Items)
                        {
                            AList.Add(i.ToString());
                        }

                        m_CurrentSeqDef.Reagents.Clear(); // clear the current values
                        m_CurrentSeqDef.Reagents = AList;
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
        /// When editing is not allowed, the select button is left as it is.
        /// </summary>
        private void m_listBoxAvailable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (AllowUserToEdit)
            {
                m_btnSelect.Enabled = (m_listBoxAvailable.SelectedItems.Count > 0);
            }
        }
        /// <summary>
        /// EnableDisableBtns runs afterwards and sets the deselect button again from
        /// AllowUserToEdit, so that value is the one that remains.
        /// </summary>
        private void m_listBoxSelected_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_btnDeselect.Enabled = (m_listBoxSelected.SelectedItems.Count > 0);

            // set button states
            EnableDisableBtns();
        }
        private void m_listBoxAvailable_Enter(object sender, EventArgs e)
        {
            label1.Focus();
        }

        private void m_textMissedCleavages_MouseUp(object sender, MouseEventArgs e)
        {
            label1.Focus();
        }

        /// <summary>
        /// Requires m_CurrentSeqDef to be set. Rebuilds both lists from scratch: every reagent name
        /// in the chemistry dictionary goes to "available", which the designer sorts; each name in
        /// the current set then moves to "selected", keeping the set's order.
        /// </summary>
        private void PopulateReagents()
        {
            StringCollectionParameter miscParam = new StringCollectionParameter();
            m_listBoxAvailable.Items.Clear();
            m_listBoxSelected.Items.Clear();
            ICoreList<string> allreagents = m_CurrentSeqDef.Reagents;

            IChemDataDictionary ChemDB = ChemDataDictionaryStore.Dictionary;
            // Names come from the shared chemistry dictionary store, not from the parameter set.
            IReagent[] reagents = ChemDB.GetAllReagent();

            for (int i = 0; i < reagents.Length; i++)
            {
                m_listBoxAvailable.Items.Add(reagents[i].ReagentName);
            }

            if (m_listBoxAvailable.Items.Count > 0)
                m_listBoxAvailable.SelectedIndex = 0;

            // Tagging here means the reagents key becomes visible to CheckForChangesAndSetIcon
            // only after the first populate.
            m_listBoxSelected.Tag = PSetSequenceDefinition.KeyReagents;
            miscParam.Value = m_CurrentSeqDef.Reagents;

            foreach (string i in miscParam.Value)
            {
                m_listBoxSelected.Items.Add(i);
                // A stored name that the dictionary lacks still shows in "selected"; removing a
                // name that is absent from "available" leaves that list unchanged.
                m_listBoxAvailable.Items.Remove(i);
            }

            // set selected state
            if (m_listBoxSelected.Items.Count > 0)
                m_listBoxSelected.SelectedIndex = 0;
        }
        
        /// <summary>
        /// Shows the missed cleavages and the reagents of the parameter set.
        /// </summary>
        private void PopulateUIControl(PSetSequenceDefinition paramSet)
        {
            // Handlers are detached while the controls are filled, so setting the text and
            // selections does not run Validating or the selection handlers as if the user had
            // edited.
            DisableEventHandlers();
            m_textMissedCleavages.Text = paramSet[PSetSequenceDefinition.KeyMissedCleavage].ValueString;
            PopulateReagents();
            EnableDisableBtns();
            EnableEventHandlers();
        }

        /// <summary>
        /// Marks the missed cleavages and the selected reagents with the change icon when they differ
        /// from the original set, showing the original value.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Controls with no string Tag are skipped, and the original set's value for the key is
            // passed as the text shown beside the icon. Both sets must be loaded.
            foreach (Control control in new Control[] { m_textMissedCleavages, m_listBoxSelected })
            {
                string key = control.Tag as string;
                if (key != null)
                {
                    UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentSeqDef, m_OriginalSeqDef, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_OriginalSeqDef[key].ValueString, m_ToolTip);
                }
            }
        }

        /// <summary>
        /// Requires m_CurrentSeqDef. On success, icons for the registered controls are updated. On
        /// failure, the invalid parameter is reported on the missed-cleavage box and m_ErrorInfo is
        /// filled through the ref argument.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentSeqDef.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentSeqDef, m_textMissedCleavages, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Clears error icons only for controls registered in m_ListOfControls.
        /// </summary>
        private void ResetErrorState()
        {
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        private void ClearIcons(Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        /// <summary>
        /// Edits are ignored until a set is loaded. When the helper reports that it assigned the
        /// typed value, change icons and validation are refreshed.
        /// </summary>
        private void m_textMissedCleavages_Validating(object sender, CancelEventArgs e)
        {
            if (m_CurrentSeqDef != null)
            {
                if (UIControlUtilities.AssignValueToParameter(sender, m_CurrentSeqDef, m_WarningProvider, m_Timer, m_ChangeProvider, m_ErrorProvider, m_ErrorInfo, e, m_ToolTip))
                {
                    CheckForChangesAndSetIcon();
                    ValidateCurrentParameterSet();
                }
            }
        }
        #endregion Private Methods

        #region --- reagent selection ---

        /// <summary>
        /// Shared by the select and deselect buttons. It moves the highlighted names, restores a
        /// highlight when exactly one name moved, writes the selected list back to the set, and
        /// refreshes the buttons.
        /// </summary>
        private void m_btn_ClickHandler(object sender, EventArgs e)
        {
            // select/deselect button handling
            Button ctrl = sender as Button;
            ArrayList itemList = new ArrayList();
            bool treatAsMultiselect = true;
            int selectedIndex = -1;
            // Dispatches on the control names set in the designer, so renaming either button stops
            // its branch from running.
            switch (ctrl.Name)
            {
                case "m_btnSelect":
                    // save selection
                    if (m_listBoxAvailable.SelectedItems.Count == 1)
                    {
                        selectedIndex = m_listBoxAvailable.SelectedIndices[0];
                        treatAsMultiselect = false;
                    }

                    // Moves the highlighted available names to the end of the selected list.
                    AddItemInAvailableList();

                    // restore selection
                    if (!treatAsMultiselect)
                        SelectNextInAvailableList(selectedIndex);

                    m_btnSelect.Focus();
                    break;

                case "m_btnDeselect":
                    //save selection
                    if (m_listBoxSelected.SelectedItems.Count == 1)
                    {
                        selectedIndex = m_listBoxSelected.SelectedIndices[0];
                        treatAsMultiselect = false;
                    }

                    // Moves the highlighted selected names back to the available list, which
                    // re-sorts them.
                    AddItemsInSelectedList();

                    // restore selection
                    if (!treatAsMultiselect)
                        SelectNextInSelectedList(selectedIndex);

                    m_btnDeselect.Focus();
                    break;
            }

            // Runs after every click, so the set always mirrors the selected list box, even when
            // nothing moved.
            if (m_CurrentSeqDef != null)
            {
                ICoreList<string> AList = new CoreList<string>();

                foreach (string i in m_listBoxSelected.Items)
                {
                    AList.Add(i.ToString());
                }

                m_CurrentSeqDef.Reagents.Clear(); // clear the current values
                m_CurrentSeqDef.Reagents = AList;
            }

            // EnableDisableBtns runs last, so Select and Deselect end up following AllowUserToEdit
            // rather than the selection counts set just before.
            DisableBtns();
            EnableDisableBtns();
        }

        private void DisableBtns()
        {
            m_btnSelect.Enabled = (m_listBoxAvailable.SelectedItems.Count > 0);
            m_btnDeselect.Enabled = (m_listBoxSelected.SelectedItems.Count > 0);
        }
        /// <summary>
        /// Acts only when exactly one name is highlighted, then updates the set and buttons as the
        /// select button does.
        /// </summary>
        private void m_listBoxAvailable_DoubleClick(object sender, EventArgs e)
        {
            if (m_listBoxAvailable.SelectedItems.Count == 1)
            {
                AddItemInAvailableList();
            }

            if (m_CurrentSeqDef != null)
            {
                ICoreList<string> AList = new CoreList<string>();

                foreach (string i in m_listBoxSelected.Items)
                {
                    AList.Add(i.ToString());
                }

                m_CurrentSeqDef.Reagents.Clear(); // clear the current values
                m_CurrentSeqDef.Reagents = AList;
            }

            DisableBtns();
            EnableDisableBtns();
        }

        /// <summary>
        /// Reverse of the available-list double-click: one highlighted name goes back to
        /// "available".
        /// </summary>
        private void m_listBoxSelected_DoubleClick(object sender, EventArgs e)
        {
            if (m_listBoxSelected.SelectedItems.Count == 1)
            {
                AddItemsInSelectedList();
            }

            if (m_CurrentSeqDef != null)
            {
                ICoreList<string> AList = new CoreList<string>();

                foreach (string i in m_listBoxSelected.Items)
                {
                    AList.Add(i.ToString());
                }

                m_CurrentSeqDef.Reagents.Clear(); // clear the current values
                m_CurrentSeqDef.Reagents = AList;
            }

            DisableBtns();
            EnableDisableBtns();
        }

        /// <summary>
        /// An index of -1 means nothing was remembered, and the highlight is left alone.
        /// </summary>
        private void SelectNextInAvailableList(int firstIndex)
        {
            if (firstIndex != -1)
            {
                // shared logic for selecting next item in list
                m_listBoxAvailable.SelectedIndex = -1; // first clear state

                // theres an item below to select
                if (firstIndex < m_listBoxAvailable.Items.Count)
                {
                    m_listBoxAvailable.SelectedIndex = firstIndex;
                }
                else if (firstIndex >= m_listBoxAvailable.Items.Count) // otherwise an item above to select
                {
                    // The old index is past the end, so the last item is chosen instead. Example:
                    // 5 items, index 4 moved away, 4 remain, so index 3 is highlighted. If the
                    // list is now empty, index 0 becomes -1 and nothing is highlighted.
                    m_listBoxAvailable.SelectedIndex = firstIndex - 1;
                }
                return;
            }
        }

        private void SelectNextInSelectedList(int firstIndex)
        {
            if (firstIndex != -1)
            {
                // shared logic for selecting next item in list
                m_listBoxSelected.SelectedIndex = -1; // first clear state

                // theres an item below to select
                if (firstIndex < m_listBoxSelected.Items.Count)
                {
                    m_listBoxSelected.SelectedIndex = firstIndex;
                }
                else if (firstIndex >= m_listBoxSelected.Items.Count) // otherwise an item above to select
                {
                    m_listBoxSelected.SelectedIndex = firstIndex - 1;
                }
                return;
            }
        }

        /// <summary>
        /// Example: available [A, B, C, D] with B and C highlighted. B and C are appended to
        /// "selected", "available" becomes [A, D], and index 1 highlights D.
        /// </summary>
        private void AddItemInAvailableList()
        {
            ArrayList itemList = new ArrayList();

            if (m_listBoxAvailable.SelectedItems.Count > 0)
            {
                // get first selected item index
                int selectedIndex = m_listBoxAvailable.SelectedIndices[0];

                // transfer selected items from available to selected
                foreach (string property in m_listBoxAvailable.SelectedItems)
                {
                    m_listBoxSelected.Items.Add(property);
                    // Names are copied to itemList so the removals below do not change
                    // SelectedItems while it is being enumerated.
                    itemList.Add(property);
                }

                // remove them from available
                foreach (string property in itemList)
                {
                    // Remove takes the first item equal to the name.
                    m_listBoxAvailable.Items.Remove(property);
                }

                // select next item
                SelectNextInAvailableList(selectedIndex);
            }
        }

        /// <summary>
        /// Same two-pass transfer as AddItemInAvailableList in the reverse direction. The first
        /// highlighted index is kept for choosing the next item in "selected".
        /// </summary>
        private void AddItemsInSelectedList()
        {
            ArrayList itemList = new ArrayList();
            if (m_listBoxSelected.SelectedItems.Count > 0)
            {
                // get first selected item index
                int selectedIndex = m_listBoxSelected.SelectedIndices[0];

                // transfer selected items from selected to available
                foreach (string property in m_listBoxSelected.SelectedItems)
                {
                    itemList.Add(property);
                    // "available" is sorted, so returned names are placed in alphabetical order,
                    // not at the end.
                    m_listBoxAvailable.Items.Add(property);
                }

                // remove them from selected
                foreach (string property in itemList)
                {
                    m_listBoxSelected.Items.Remove(property);
                }

                // select next item
                SelectNextInSelectedList(selectedIndex);
            }
        }

        #endregion
    }
}
