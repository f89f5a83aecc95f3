/*
 * Lets the user keep an ordered list of extraction chromatogram definitions for a quant task. A
 * list box shows one description per entry of the current PSetChromDefinitions, and an embedded
 * ExtractChromControl edits a single entry. Sets arrive through IParamControl.ParameterSets, which
 * stores the chromatogram definition and exclude mass pairs and fills the list. Selecting a row
 * loads clones of that entry into the editor, and Add, Change, Delete and the move buttons write
 * the editor's set back while keeping rows and entries aligned by index. Each edit then reruns the
 * change check against the original definitions and then validation.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Provides controls for ChromDefinition view of quant tasks.
    /// </summary>
    public class ChromDefinitionsUIControl : BaseUIParamControl, IParamControl
    {
        #region Data members
        /// <summary>
        /// Baseline definitions from ParameterSets; only compared against, so the change icon shows
        /// when the current list differs from it.
        /// </summary>
        private PSetChromDefinitions m_OriginalChromDef = null;
        /// <summary>
        /// Working definitions that Add, Change, Delete and the move buttons modify in place; each
        /// handler keeps row i of m_ListChroms showing the Description of entry i here.
        /// </summary>
        private PSetChromDefinitions m_CurrentChromDef = null;
        /// <summary>
        /// Editor for one extraction chromatogram entry, placed inside m_GroupBoxChromDefinition by
        /// the constructor.
        /// </summary>
        private ExtractChromControl m_ExtractChromControl = null;
        /// <summary>
        /// Exclude mass pair from ParameterSets; not edited by this control, only passed on to the
        /// editor with each entry it loads.
        /// </summary>
        private PSetExcludeMass m_ExcludeMassOriginalPset = null;
        private PSetExcludeMass m_ExcludeMassCurrentPset = null;
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// The editor seen through IParamControl; every exchange of parameter sets with it goes
        /// through this reference.
        /// </summary>
        private IParamControl m_ExtractParamControl = null;
        /// <summary>
        /// Last row selected, so PopulateUIControl can restore the selection after Reset, Default
        /// or new sets; -1 means no selection.
        /// </summary>
        private int m_PrevSelectedIndex = -1;
        #endregion

        #region Constructor and Destructor methods and events
        public ChromDefinitionsUIControl()
        {
            try
            {
                // Start and Finish lines are written only when the static switch ts is at Info
                // level or above; the finally block writes Finish even if a step throws.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                InitializeComponent();
                m_ExtractChromControl = new ExtractChromControl();
                // The editor is hosted borderless at offset (2, 15) inside the definition group
                // box.
                m_ExtractChromControl.Parent = m_GroupBoxChromDefinition;
                m_ExtractChromControl.BorderStyle = BorderStyle.None;
                Point location = new Point(2, 15);
                m_ExtractChromControl.Location = location;
                m_ExtractParamControl = m_ExtractChromControl;
                // Both the change icon and the error icon sit at the list box's top right corner,
                // where CheckForChangesAndSetIcon and ValidateCurrentParameterSet set them.
                m_ChangeProvider.SetIconAlignment(m_ListChroms, ErrorIconAlignment.TopRight);
                m_ErrorProvider.SetIconAlignment(m_ListChroms, ErrorIconAlignment.TopRight);
                m_BtnMoveDown.Image = Properties.Resources.downarrow;
                m_BtnMoveUp.Image = Properties.Resources.uparrow;
                // Selection changes load the chosen entry into the editor; the move handlers
                // detach this handler for a moment while swapping row texts.
                m_ListChroms.SelectedIndexChanged += new EventHandler(m_ListChroms_SelectedIndexChanged);
                // Mouse presses on both group boxes and on the editor are forwarded so they raise
                // this control's own MouseDown.
                m_GroupBoxChromDefinition.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
                m_GroupBoxDefChroms.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
                m_ExtractChromControl.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
                // Slot 0 holds the chromatogram definitions pair and slot 1 the exclude mass pair;
                // the ParameterSets setter fills these slots.
                this.m_PSets = new PSetReferences[2];

                this.AddChildUIParamControl(m_ExtractChromControl);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region IParamControl Members
        /// <summary>
        /// Forces a validation on the UI control without checking if anything has changed.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                this.DoForcedValidation();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Checks whether the current and original sets are equal.
        /// </summary>
        /// <returns>True if they are equal.</returns>
        bool IParamControl.AreParameterSetsEqual()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return this.AreAllParameterSetsEqual();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// This function will set the current parameter set to its default value
        /// </summary>
        void IParamControl.Default()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // When the defaults are applied (true), the list is rebuilt, the change check
                // runs, ResetErrorState clears both icons, and validation then restores the change
                // icon for a valid set by rerunning the change check.
                if (this.SetParameterSetsToDefault() == true)
                {
                    this.PopulateUIControl(m_CurrentChromDef);
                    this.CheckForChangesAndSetIcon();
                    this.ResetErrorState();
                    this.ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Gets the latest info as to why validation failed, if it did during the
        /// ValidationStatusChangeEvent. This status is not updated during the DataChangedEvent.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get
            {
                return this.m_ErrorInfo;
            }
        }

        /// <summary>
        /// Checks whether the current set is valid.
        /// </summary>
        /// <returns>True if it is.</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return AreCurrentSetsValid();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// This function will reset the current parameter set to its values in the original parameter set.
        /// </summary>
        void IParamControl.Reset()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Same refresh sequence as Default, run only when ResetUIControl reports success.
                if (this.ResetUIControl() == true)
                {
                    this.PopulateUIControl(m_CurrentChromDef);
                    this.CheckForChangesAndSetIcon();
                    this.ResetErrorState();
                    this.ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Not supported by this control; use ParameterSets instead.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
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
        /// Not supported by this control; use ParameterSets instead.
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
        /// Set parameter sets by passing in a PSetReferences reference.
        /// </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get
            {
                return this.m_PSets;
            }
            set
            {
                // A null array is ignored and the previously stored sets stay in place.
                if (value != null)
                {
                    PSetChromDefinitions originalPSet = null;
                    PSetChromDefinitions currentPSet = null;
                    PSetExcludeMass originalPSet2 = null;
                    PSetExcludeMass currentPSet2 = null;

                    // Each reference is tested against both types; a pair is taken only when its
                    // original and current are of the same type, and a later match overwrites an
                    // earlier one.
                    foreach (PSetReferences pset in value)
                    {
                        originalPSet = pset.OriginalPSet as PSetChromDefinitions;
                        if (originalPSet != null)
                        {
                            currentPSet = pset.CurrentPSet as PSetChromDefinitions;
                            if (currentPSet != null)
                            {
                                m_OriginalChromDef = originalPSet;
                                m_CurrentChromDef = currentPSet;
                                // Slot 0 is updated with the fields so the getter returns the pair
                                // that was accepted.
                                this.m_PSets[0].OriginalPSet = m_OriginalChromDef;
                                this.m_PSets[0].CurrentPSet = m_CurrentChromDef;
                            }
                        }
                        originalPSet2 = pset.OriginalPSet as PSetExcludeMass;
                        if (originalPSet2 != null)
                        {
                            currentPSet2 = pset.CurrentPSet as PSetExcludeMass;
                            if (currentPSet2 != null)
                            {
                                m_ExcludeMassOriginalPset = originalPSet2;
                                m_ExcludeMassCurrentPset = currentPSet2;
                                this.m_PSets[1].OriginalPSet = m_ExcludeMassOriginalPset;
                                this.m_PSets[1].CurrentPSet = m_ExcludeMassCurrentPset;
                            }
                        }
                    }

                    // The fields persist between assignments, so the list is filled once both
                    // kinds have been seen, in this or an earlier call; until then nothing is
                    // shown.
                    if ((m_OriginalChromDef != null) && (m_ExcludeMassOriginalPset != null))
                    {
                        // Labels are applied here, each time sets are assigned, rather than in the
                        // constructor.
                        Displaylabels();
                        this.PopulateUIControl((PSetChromDefinitions)m_CurrentChromDef);
                        this.CheckForChangesAndSetIcon();
                        this.ValidateCurrentParameterSet();
                    }
                }
            }
        }

        /// <summary>
        /// Property to show or hide the errorProvider icons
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
        /// Event send when current parameter set changes
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        #endregion

        #region private load methods
        #region UI control updating code
        /// <summary>
        /// Enables/Disables the move buttons based on the selection in the listview
        /// </summary>
        private void EnableMoveBtns()
        {
            // Up is disabled only on the first row and Down only on the last; with 3 rows and row
            // 2 selected Up is on and Down off, and a single row turns both off.
            if (m_ListChroms.SelectedIndex != 0)
                this.m_BtnMoveUp.Enabled = true;
            else
                this.m_BtnMoveUp.Enabled = false;

            if (m_ListChroms.SelectedIndex != (m_ListChroms.Items.Count - 1))
                this.m_BtnMoveDown.Enabled = true;
            else
                this.m_BtnMoveDown.Enabled = false;

            return;
        }

        /// <summary>
        /// puts the changed item's information in the parameterset
        /// </summary>
        /// <param name="sender">List box</param>
        /// <param name="e">Event arguments</param>
        private void m_ListChroms_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The index is recorded before the -1 check, so losing the selection also resets
                // the remembered row to -1.
                int selItemIndex = m_ListChroms.SelectedIndex;
                m_PrevSelectedIndex = selItemIndex;

                if (selItemIndex != -1)
                {
                    PSetReferences[] psets = new PSetReferences[2];
                    // Original and current for the editor are two separate clones of the stored
                    // entry, so editing never touches m_CurrentChromDef until Change or Add copies
                    // the editor's set back.
                    psets[0].OriginalPSet = m_CurrentChromDef.GetPSetExtractChrom(selItemIndex).Clone();
                    psets[0].CurrentPSet = m_CurrentChromDef.GetPSetExtractChrom(selItemIndex).Clone();
                    // The exclude mass pair is passed on without cloning.
                    psets[1].OriginalPSet = m_ExcludeMassOriginalPset;
                    psets[1].CurrentPSet = m_ExcludeMassCurrentPset;
                    m_ExtractParamControl.ParameterSets = psets;
                    EnableMoveBtns();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Adds the defined chromatogram definition to the list and updates the chromatogram definitions list. 
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Event arguments</param>
        private void m_BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The new row's text and the appended entry both come from the editor's current
                // set; the entry is a clone, so later edits in the editor do not alter it.
                String des = (m_ExtractParamControl.ParameterSets[0].CurrentPSet as IPSetExtractChrom).Description;
                int newIndex = m_ListChroms.Items.Count;
                m_ListChroms.Items.Add(des);
                IPSetExtractChrom ec = (m_ExtractParamControl.ParameterSets[0].CurrentPSet as IParameter).Clone() as IPSetExtractChrom;
                m_CurrentChromDef.Append(ec);
                // Selecting the new row raises SelectedIndexChanged, which reloads the editor with
                // clones of the entry just appended.
                m_ListChroms.SelectedIndex = newIndex;
                m_PrevSelectedIndex = newIndex;
                if (m_ListChroms.Items.Count == 0)
                {
                    m_BtnDelete.Enabled = false;
                    m_BtnMoveUp.Enabled = false;
                    m_BtnMoveDown.Enabled = false;
                    m_BtnChange.Enabled = false;
                }
                else
                {
                    // With at least one row, Delete and Change become usable and the move buttons
                    // follow the new last-row position.
                    m_BtnDelete.Enabled = true;
                    m_BtnChange.Enabled = true;
                    EnableMoveBtns();
                }

                // Every edit handler ends with the change check followed by validation, which can
                // replace the change icon with an error icon.
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// removes the selected item from the listview & corresponding object from the chrom def pset 
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Event arguments</param>
        private void m_BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (m_ListChroms.SelectedItem != null)
                {
                    // Before removal the selection moves to the next row, or to the previous one
                    // when the last row is deleted, so the editor is reloaded with a surviving
                    // entry; a sole row gets no new selection.
                    int selItemIndex = m_ListChroms.SelectedIndex;
                    if (selItemIndex < (m_ListChroms.Items.Count - 1))
                    {
                        m_ListChroms.SelectedIndex = (selItemIndex + 1);
                        m_PrevSelectedIndex = (selItemIndex + 1);
                    }
                    else if ((selItemIndex == (m_ListChroms.Items.Count - 1)) && (selItemIndex > 0))
                    {
                        m_ListChroms.SelectedIndex = (selItemIndex - 1);
                        m_PrevSelectedIndex = (selItemIndex - 1);
                    }
                    // Row and entry are removed at the same index, keeping list and definitions
                    // aligned; deleting row 0 of 3 first selects row 1, whose entry sits at index
                    // 0 once row 0 is gone, so the remembered index is read back afterwards.
                    m_ListChroms.Items.RemoveAt(selItemIndex);
                    m_PrevSelectedIndex = m_ListChroms.SelectedIndex;
                    m_CurrentChromDef.RemoveByIndex(selItemIndex);
                    // An emptied list leaves only Add enabled; the editor is not reloaded here.
                    if (m_ListChroms.Items.Count == 0)
                    {
                        m_BtnDelete.Enabled = false;
                        m_BtnMoveDown.Enabled = false;
                        m_BtnMoveUp.Enabled = false;
                        m_BtnChange.Enabled = false;
                    }
                    else
                    {
                        m_BtnDelete.Enabled = true;
                        m_BtnChange.Enabled = true;
                        EnableMoveBtns();
                    }

                    this.CheckForChangesAndSetIcon();
                    this.ValidateCurrentParameterSet();
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void m_BtnChange_Click(object sender, EventArgs e)
        {
            // Expects a selected row; the Change button is disabled whenever the list is empty.
            int indexTobeEdited = m_ListChroms.SelectedIndex;
            IPSetExtractChrom ec = (m_ExtractParamControl.ParameterSets[0].CurrentPSet as IParameter).Clone() as IPSetExtractChrom;
            // This overwrites the selected slot with a copy of the editor's current set. The row text is
            // then read back from what was stored, so the list shows the stored description.
            m_CurrentChromDef.SetPSetExtractChrom(indexTobeEdited, ec);
            IPSetExtractChrom oldEc = m_CurrentChromDef.GetPSetExtractChrom(indexTobeEdited);
            string newDesc = oldEc.Description;
            m_ListChroms.Items[indexTobeEdited] = newDesc;
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Function to move up selection in the listview
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Event arguments</param>
        private void m_BtnMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int selIndex = m_ListChroms.SelectedIndex;
                // The entry moves in the definitions first; Up is disabled on row 0 by
                // EnableMoveBtns, so selIndex - 1 is a valid row.
                m_CurrentChromDef.MoveUp(selIndex);
                string tempStr = m_ListChroms.Items[selIndex - 1] as string;
                // The handler is detached while the two row texts are swapped so rewriting items
                // does not reload the editor midway; removal matches because delegates compare
                // equal by target and method.
                m_ListChroms.SelectedIndexChanged -= new EventHandler(m_ListChroms_SelectedIndexChanged);
                m_ListChroms.Items[selIndex - 1] = m_ListChroms.Items[selIndex] as string;
                m_ListChroms.Items[selIndex] = tempStr;
                m_ListChroms.SelectedIndexChanged += new EventHandler(m_ListChroms_SelectedIndexChanged);
                // Reattached before the selection moves, so selecting the moved row reloads the
                // editor with clones of the stored entry, replacing edits not yet applied with
                // Change.
                m_ListChroms.SelectedIndex = selIndex - 1;
                m_PrevSelectedIndex = selIndex - 1;
                EnableMoveBtns();

                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish); 
            }
        }

        /// <summary>
        /// Function to move down selection in the listview
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">Event arguments</param>
        private void m_BtnMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                int selIndex = m_ListChroms.SelectedIndex;
                // Mirror of MoveUp: Down is disabled on the last row, so selIndex + 1 is valid,
                // and the same detach, swap, reattach and reselect order applies.
                m_CurrentChromDef.MoveDown(selIndex);
                string tempStr = m_ListChroms.Items[selIndex + 1] as string;
                m_ListChroms.SelectedIndexChanged -= new EventHandler(m_ListChroms_SelectedIndexChanged);
                m_ListChroms.Items[selIndex + 1] = m_ListChroms.Items[selIndex] as string;
                m_ListChroms.Items[selIndex] = tempStr;
                m_ListChroms.SelectedIndexChanged += new EventHandler(m_ListChroms_SelectedIndexChanged);
                m_ListChroms.SelectedIndex = selIndex + 1;
                m_PrevSelectedIndex = selIndex + 1;
                EnableMoveBtns();
                                
                this.CheckForChangesAndSetIcon();
                this.ValidateCurrentParameterSet();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion
        #region Helper methods

        /// <summary>
        /// Sets the labels on the UI control localized at runtime.
        /// </summary>
        private void Displaylabels()
        {
            m_BtnAdd.Text = Properties.Resources.ChromDefinitionsUIControl_Add;
            m_BtnChange.Text = Properties.Resources.ChromDefinitionsUIControl_Change;
            m_BtnDelete.Text = Properties.Resources.ChromDefinitionsUIControl_Delete;
            m_GroupBoxDefChroms.Text = Properties.Resources.ChromDefinitionsUIControl_DefChrom;
            m_GroupBoxChromDefinition.Text = Properties.Resources.ChromDefinitionsUIControl_ChromDef;
        }

        /// <summary>
        /// Updates the UI control from the given chromdefinition pset.
        /// </summary>
        /// <param name="chromDefParamSet">the pset from which to update the UI control.</param>
        private void PopulateUIControl(PSetChromDefinitions chromDefParamSet)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start); 
                // The list is rebuilt from scratch; a null set leaves it empty with the buttons as
                // they were.
                m_ListChroms.Items.Clear();
                if (chromDefParamSet != null)
                {
                    // With no entries the editor gets a fresh PSetExtractChrom as original and its
                    // clone as current, so a first definition can be filled in and added; every
                    // button except Add is disabled.
                    if (chromDefParamSet.Count == 0)
                    {
                        IPSetExtractChrom pset = new PSetExtractChrom();
                        PSetReferences[] psets = new PSetReferences[2];
                        psets[0].OriginalPSet = pset;
                        psets[0].CurrentPSet = pset.Clone();
                        psets[1].OriginalPSet = m_ExcludeMassOriginalPset;
                        psets[1].CurrentPSet = m_ExcludeMassCurrentPset;
                        m_ExtractParamControl.ParameterSets = psets;
                        m_BtnMoveUp.Enabled = false;
                        m_BtnMoveDown.Enabled = false;
                        m_BtnDelete.Enabled = false;
                        m_BtnChange.Enabled = false;
                    }
                    else
                    {
                        for (int i = 0; i < chromDefParamSet.Count; i++)
                        {
                            IPSetExtractChrom pse = chromDefParamSet.GetPSetExtractChrom(i);
                            string desc = pse.Description;
                            m_ListChroms.Items.Add(desc);
                        }

                        // Restores the remembered row if it still exists, else row 0; a remembered
                        // 4 with 3 rows selects row 0. Setting the index raises
                        // SelectedIndexChanged, which loads that entry into the editor.
                        if ((m_PrevSelectedIndex >= 0) && (m_PrevSelectedIndex < m_ListChroms.Items.Count))
                        {
                            m_ListChroms.SelectedIndex = m_PrevSelectedIndex;
                        }
                        else
                        {
                            m_ListChroms.SelectedIndex = 0;
                        }

                        m_BtnDelete.Enabled = true;
                        m_BtnChange.Enabled = true;

                        EnableMoveBtns();
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Checks for parameter set changes. If so sets the change icon.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start); 
                // Only the chromatogram definitions are compared; exclude mass sets play no part
                // in the change icon. ClearIcons first removes the other markers so only the
                // change marker remains.
                if (!(m_CurrentChromDef.Equals((IPSetChromDefinitions)(m_OriginalChromDef))))
                {
                    UIControlUtilities.ClearIcons(m_ListChroms, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                    m_ChangeProvider.SetError(m_ListChroms, Properties.Resources.mesg_ValueChange);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ListChroms, Properties.Resources.ValueChanged);
                }
                else
                {
                    // Unchanged clears the change icon and tooltip but leaves any error icon in
                    // place.
                    m_ChangeProvider.SetError(m_ListChroms, String.Empty);
                    UIControlUtilities.SetToolTip(m_ToolTip, m_ListChroms, "");
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Function to validate the current parameter set
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The whole definition set is validated first; per-entry IsValid is consulted only
                // when that fails.
                Boolean cpsetValid = m_CurrentChromDef.Validate();
                if (cpsetValid == true)
                {
                    // ResetErrorState also clears the change icon, so the change check is rerun to
                    // restore it.
                    this.ResetErrorState();
                    this.CheckForChangesAndSetIcon();
                }
                else
                {
                    // Each invalid entry clears the icons and sets its own message, so the last
                    // one wins: with entries 1 and 3 invalid the message names entry 3. If no
                    // entry reports invalid, the icons stay as they were.
                    for (int i = 0; i < m_CurrentChromDef.Count; i++)
                    {
                        if (m_CurrentChromDef.GetPSetExtractChrom(i).IsValid == false)
                        {
                            UIControlUtilities.ClearIcons(m_ListChroms, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                            this.m_ErrorProvider.SetError(m_ListChroms, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ErrorInDef, this.m_CurrentChromDef.GetPSetExtractChrom(i).Description));
                            UIControlUtilities.SetToolTip(m_ToolTip, m_ListChroms, string.Format(CultureInfo.CurrentUICulture, Properties.Resources.ErrorInDef, this.m_CurrentChromDef.GetPSetExtractChrom(i).Description));

                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Clears the error and change icons on the list box; the warning icon and tooltip are left
        /// untouched.
        /// </summary>
        private void ResetErrorState()
        {
            m_ErrorProvider.SetError(m_ListChroms, String.Empty);
            m_ChangeProvider.SetError(m_ListChroms, String.Empty); 
        }

        /// <summary>
        /// The child's event args pass through unchanged, so X and Y stay relative to the group box
        /// or editor that was clicked.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        #endregion

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Shared by all instances; its level decides whether the Start and Finish trace lines are
        /// written.
        /// </summary>
        private static System.Diagnostics.TraceSwitch ts =
                            new System.Diagnostics.TraceSwitch("ChromDefinitionsUIControl", "ChromDefinitionsUIControl debugging");

        private System.ComponentModel.IContainer components = null;
        private GroupBox m_GroupBoxDefChroms;
        private ListBox m_ListChroms;
        private Button m_BtnAdd;
        private Button m_BtnMoveUp;
        private Button m_BtnMoveDown;
        private Button m_BtnDelete;
        private GroupBox m_GroupBoxChromDefinition;
        private Button m_BtnChange;

        /// <summary>
        /// Clean up resources being used
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only the component container is disposed here before the base class disposes the
            // rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChromDefinitionsUIControl));
            this.m_GroupBoxDefChroms = new System.Windows.Forms.GroupBox();
            this.m_BtnChange = new System.Windows.Forms.Button();
            this.m_BtnDelete = new System.Windows.Forms.Button();
            this.m_BtnMoveDown = new System.Windows.Forms.Button();
            this.m_BtnMoveUp = new System.Windows.Forms.Button();
            this.m_BtnAdd = new System.Windows.Forms.Button();
            this.m_ListChroms = new System.Windows.Forms.ListBox();
            this.m_GroupBoxChromDefinition = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.m_GroupBoxDefChroms.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_GroupBoxDefChroms
            // 
            this.m_GroupBoxDefChroms.Controls.Add(this.m_BtnChange);
            this.m_GroupBoxDefChroms.Controls.Add(this.m_BtnDelete);
            this.m_GroupBoxDefChroms.Controls.Add(this.m_BtnMoveDown);
            this.m_GroupBoxDefChroms.Controls.Add(this.m_BtnMoveUp);
            this.m_GroupBoxDefChroms.Controls.Add(this.m_BtnAdd);
            this.m_GroupBoxDefChroms.Controls.Add(this.m_ListChroms);
            resources.ApplyResources(this.m_GroupBoxDefChroms, "m_GroupBoxDefChroms");
            this.m_GroupBoxDefChroms.Name = "m_GroupBoxDefChroms";
            this.m_GroupBoxDefChroms.TabStop = false;
            // 
            // m_BtnChange
            // 
            resources.ApplyResources(this.m_BtnChange, "m_BtnChange");
            this.m_BtnChange.Name = "m_BtnChange";
            this.m_BtnChange.Click += new System.EventHandler(this.m_BtnChange_Click);
            // 
            // m_BtnDelete
            // 
            resources.ApplyResources(this.m_BtnDelete, "m_BtnDelete");
            this.m_BtnDelete.Name = "m_BtnDelete";
            this.m_BtnDelete.Click += new System.EventHandler(this.m_BtnDelete_Click);
            // 
            // m_BtnMoveDown
            // 
            resources.ApplyResources(this.m_BtnMoveDown, "m_BtnMoveDown");
            this.m_BtnMoveDown.Name = "m_BtnMoveDown";
            this.m_BtnMoveDown.Click += new System.EventHandler(this.m_BtnMoveDown_Click);
            // 
            // m_BtnMoveUp
            // 
            resources.ApplyResources(this.m_BtnMoveUp, "m_BtnMoveUp");
            this.m_BtnMoveUp.Name = "m_BtnMoveUp";
            this.m_BtnMoveUp.Click += new System.EventHandler(this.m_BtnMoveUp_Click);
            // 
            // m_BtnAdd
            // 
            resources.ApplyResources(this.m_BtnAdd, "m_BtnAdd");
            this.m_BtnAdd.Name = "m_BtnAdd";
            this.m_BtnAdd.Click += new System.EventHandler(this.m_BtnAdd_Click);
            // 
            // m_ListChroms
            // 
            this.m_ListChroms.FormattingEnabled = true;
            resources.ApplyResources(this.m_ListChroms, "m_ListChroms");
            this.m_ListChroms.Name = "m_ListChroms";
            // 
            // m_GroupBoxChromDefinition
            // 
            resources.ApplyResources(this.m_GroupBoxChromDefinition, "m_GroupBoxChromDefinition");
            this.m_GroupBoxChromDefinition.Name = "m_GroupBoxChromDefinition";
            this.m_GroupBoxChromDefinition.TabStop = false;
            // 
            // ChromDefinitionsUIControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.m_GroupBoxChromDefinition);
            this.Controls.Add(this.m_GroupBoxDefChroms);
            resources.ApplyResources(this, "$this");
            this.Name = "ChromDefinitionsUIControl";
            this.Controls.SetChildIndex(this.m_GroupBoxDefChroms, 0);
            this.Controls.SetChildIndex(this.m_GroupBoxChromDefinition, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.m_GroupBoxDefChroms.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

    }
}
