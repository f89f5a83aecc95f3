/*
 * Shows the modifications applied to a sequence definition in a list and lets the user delete the
 * selected ones. The ParameterSets setter takes the first entry whose original and current sets
 * are both PSetSequenceDefinition, keeps both, and subscribes to the current set's value-change
 * event. Every path that changes the current set (Reset, Default, delete, or an outside value
 * change) then runs the same steps: rebuild the list from the current set, compare it with the
 * original to set the change icon, and validate it to set error or warning icons. Each row's delta
 * mass and color are looked up by modification name in the shared chemistry dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Hosts a details-view list of the applied modifications plus a delete button. The original
    /// and current parameter sets are supplied only through the ParameterSets property.
    /// </summary>
    public class AppliedModificationUIControl : BioBaseUIParamControl, IParamControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView m_lstViewMod;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnPos;
        private System.Windows.Forms.ColumnHeader columnDeltaMass;
        private Button m_btnDelete;
        private Label label1;
        private ColumnHeader columnVarMod;


        /// <summary>
        /// Baseline that CheckForChangesAndSetIcon compares against and that Reset copies the
        /// modifications back from.
        /// </summary>
        private PSetSequenceDefinition m_OriginalSeqDef;
        /// <summary>
        /// The set the list displays and that the delete button edits in place. It is null until
        /// ParameterSets is assigned, so the validation and change-detection helpers expect it to
        /// be set first.
        /// </summary>
        private PSetSequenceDefinition m_CurrentSeqDef;

        /// <summary>
        /// Kept in step with m_ListOfControls: the key at index i belongs to the control at index
        /// i. Each holds one entry, for the modification list.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        private List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Start traces are written only when this switch is configured at Info level or above.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("AppliedModificationUIControl", "AppliedModificationUIControl debugging");


        #region Constructor
        /// <summary>
        /// Constructs the control object.
        /// </summary>
        public AppliedModificationUIControl()
        {
            InitializeComponent();

            //The following function associates the controls with their respective parameters.
            AssociateControlsWithParameters();

            //Enable event handlers
            EnableEventHandlers();

            // One-slot array that the ParameterSets setter fills with the chosen original/current
            // pair and the getter hands back.
            m_PSets = new PSetReferences[1];
        }
        #endregion Constructor

        #region IParamControl Members

        #region Methods
        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        /// <summary>
        /// Compares the current set with the original set to determine whether they are equal
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreAllParameterSetsEqual();
        }
        /// <summary> Sets the Parameterset to its default values.</summary>
        /// <returns>True if successful.</returns>
        private bool SetModificationToDefault()
        {
            // Both the set and its modification list must exist before the modification entry is
            // reset. Returning false lets Default skip the UI refresh.
            if (m_CurrentSeqDef != null &&
                m_CurrentSeqDef.GetSequenceModifications<PSetSequenceModification>() != null)
            {
                m_CurrentSeqDef[PSetSequenceDefinition.KeyModification].SetToDefault();
                return true;
            }
            return false;
        }
        /// <summary> Resets the UI to its default values. </summary>
        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Order matters: the set is changed first, then the list is rebuilt from it, then the
            // change icon and error state are refreshed, and validation runs last so it can set
            // fresh icons.
            if (SetModificationToDefault())
            {
                PopulateUIControl(m_CurrentSeqDef);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// This function validates the error and ensures it is present in its correct format.
        /// </summary>
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }


        /// <summary>
        ///  This function evaluates whether the current parameterset is valid.
        /// </summary> 
        /// <returns>True if current parameterset is valid</returns>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }


        /// <summary> Resets the parameter set to its original value. </summary>
        /// <returns>True if successful.</returns>
        private bool ResetModification()
        {
            // Requires modification lists on both sets. The current entry is overwritten from the
            // original one rather than being replaced.
            if (m_OriginalSeqDef != null && m_CurrentSeqDef != null &&
                m_OriginalSeqDef.GetSequenceModifications<PSetSequenceModification>() != null &&
                m_CurrentSeqDef.GetSequenceModifications<PSetSequenceModification>() != null)
            {
                m_CurrentSeqDef[PSetSequenceDefinition.KeyModification].CopyFrom(m_OriginalSeqDef[PSetSequenceDefinition.KeyModification]);
                return true;
            }
            return false;
        }
        /// <summary>
        /// This function resets the UI to its original value.
        /// </summary>
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            if (ResetModification())
            {
                PopulateUIControl(m_CurrentSeqDef);
                CheckForChangesAndSetIcon();
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }
        #endregion Methods

        #region Properties

        /// <summary>  Gets and Sets the current parameter set value. </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // This control works only through ParameterSets. Callers that use the single-set
                // accessors get NotSupportedException.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>  Gets and Sets the original parameter set value. </summary>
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


        /// <summary>  Gets and Sets the parameter set values </summary>
        PSetReferences[] IParamControl.ParameterSets
        {
            get 
            {
                return m_PSets;
            }
            set 
            {
                // A null array is ignored. Entries are scanned in order, and entries whose
                // original or current set is not a PSetSequenceDefinition are skipped.
                if (value != null)
                {
                    PSetSequenceDefinition orgSeqDef = null;
                    PSetSequenceDefinition currSeqDef = null;
                    foreach (PSetReferences psetr in value)
                    {
                        orgSeqDef = psetr.OriginalPSet as PSetSequenceDefinition;
                        if (orgSeqDef != null)
                        {
                            currSeqDef = psetr.CurrentPSet as PSetSequenceDefinition;
                            if (currSeqDef != null)
                            {
                                m_OriginalSeqDef = orgSeqDef;
                                m_CurrentSeqDef = currSeqDef;
                                m_PSets[0].OriginalPSet = m_OriginalSeqDef;
                                m_PSets[0].CurrentPSet = m_CurrentSeqDef;
                                PopulateUIControl(m_CurrentSeqDef);
                                CheckForChangesAndSetIcon();
                                ValidateCurrentParameterSet();

                                //Subscribe to the ValueChanged event of the parameterset
                                m_CurrentSeqDef.ValueChangedEvent += new ValueChangeEventHandler(m_CurrentSeqDef_ValueChangedEvent);

                                // Only the first matching pair is used; any later entries are
                                // ignored.
                                break;
                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Keeps the list, change icon and validation state in line when the current set changes
        /// through code outside this control.
        /// </summary>
        void m_CurrentSeqDef_ValueChangedEvent(object sender, ValueChangeEventArgs args)
        {
            PopulateUIControl(m_CurrentSeqDef);
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        /// <summary>  Gets wand sets the error provider values. </summary>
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
        /// Defaults to true; the value is only stored and returned by the property.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        #endregion Properties

        #region Events
        /// <summary>
        /// Occurs when a single data point has changed.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
        #endregion Events

        #endregion IParamControl

        #region Private Members
        #region Methods
        #region Constructor
        /// <summary> This function associates the controls with their parameters.</summary>
        private void AssociateControlsWithParameters()
        {
            // Tagging the list with the modification key, and registering the key and list as a
            // pair, is what lets the shared validation utilities place icons on the list for that
            // parameter.
            m_lstViewMod.Tag = PSetSequenceDefinition.KeyModification;
            m_ListOfKeys.Add(PSetSequenceDefinition.KeyModification);
            m_ListOfControls.Add(m_lstViewMod);

        }

        /// <summary>
        /// Enable event handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            // Must stay balanced with DisableEventHandlers. An extra Enable would attach the
            // delete handler twice, so one click would run the deletion twice.
            m_btnDelete.Click += new System.EventHandler(m_btnDelete_Click);
        }
	    #endregion
        #region Event Handlers

        /// <summary>
        /// Disables the event handling when the user is modifying the main fields.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_btnDelete.Click -= new System.EventHandler(m_btnDelete_Click);
        }

        #endregion

        #region Private Functions

        /// <summary> This function populates the UIControl with the required values.
        /// </summary>
        /// <param name="paramSet">The PSetSequenceDefinition values that are to be populated
        /// on the current UIControl.</param>
        private void PopulateUIControl(PSetSequenceDefinition paramSet)
        {
            // The delete handler is detached while the list is rebuilt and attached again at the
            // end. The button is enabled only when the user may edit.
            DisableEventHandlers();
            m_btnDelete.Enabled = AllowUserToEdit;
            if (paramSet != null)
            {
                ICoreList<PSetSequenceModification> seqMods = paramSet.GetSequenceModifications<PSetSequenceModification>();
                // The list is cleared and refilled from the parameter set each time, so rows
                // always mirror the current set rather than being edited incrementally.
                m_lstViewMod.Items.Clear();

                IChemDataDictionary chemDataDict = ChemDataDictionaryStore.Dictionary;
                // Computed once per rebuild and then checked for each row.
                IEnumerable<string> GlycanDatabaseModNames = GlycanDatabaseModificationNames(chemDataDict);

                for (int ii = 0; ii < seqMods.Count; ii++)
                {
                    PSetSequenceModification seqMod = seqMods[ii];
                    ListViewItem item = new ListViewItem(seqMod.ModificationName);

                    // A position is a residue character followed by either a number or a terminus
                    // marker. For "M^" the remainder is "^", so the row shows "M^: N-terminus".
                    // For "K12" the remainder is "12" and the raw position is shown.
                    string temp = seqMod.Position.Substring(1);

                    if (string.Compare(temp, "^") == 0  || string.Compare(temp, "$") == 0) //tellsusN-C-TerminalPostions
                    {
                        // Substring(0) is the whole position string, so the marker character stays
                        // in the displayed text. The delete handler depends on this to rebuild the
                        // stored position.
                        string fullpos = seqMod.Position.Substring(0);
                        if (temp == "^")
                        {
                            temp = fullpos + ": N-terminus";
                        }
                        else
                        {
                            temp = fullpos +  ": C-terminus";
                        }
                        item.SubItems.Add(temp);//tellsus the actaul N-C-term
                    }
                    else
                    {
                        item.SubItems.Add(seqMod.Position);
                    }
                    
                    // The name must resolve in the dictionary; the returned modification supplies
                    // both the delta mass and the type used for coloring.
                    IModification modification = chemDataDict.GetModification(seqMod.ModificationName);

                    double val = modification.ModificationDeltaMass;
                    // Rounded to four decimals before display, so 15.994915 shows as 15.9949. The
                    // text uses the current culture's number format.
                    item.SubItems.Add(Convert.ToString(Math.Round(val,4)));

                    // Non-variable modifications get no fourth sub-item, which leaves that column
                    // blank.
                    if (seqMod.IsVariableModification)
                        item.SubItems.Add("Yes");

                    // The name match ignores case. Preset modifications and those found in the
                    // collected category names share the preset color; all others get the custom
                    // color.
                    bool isGlycanDB = GlycanDatabaseModNames.Contains(modification.ModificationName, StringComparer.InvariantCultureIgnoreCase);
                    item.ForeColor = (modification.ModificationType == E_ITEMTYPE.Preset || isGlycanDB ) ?
                        ModificationDDUIControl.PresetModificationColor :
                        ModificationDDUIControl.CustomModificationColor;

                    m_lstViewMod.Items.Add(item);
                }
            }

            //If the listview doesn't contain any items, then disable delete button.
            if (AllowUserToEdit && m_lstViewMod.Items.Count == 0)
            {
                m_btnDelete.Enabled = false;
            }

            // Reattaches the single handler removed at the start of this method.
            EnableEventHandlers();
        }

        /// <summary>
        /// Gathers the modification names of every category whose DisplayOrder is 1 or 2. Duplicate
        /// names are kept. An empty list results when no category matches.
        /// </summary>
        internal static IEnumerable<string> GlycanDatabaseModificationNames(IChemDataDictionary dd)
        {
            IEnumerable<IModificationCategory> cats = dd.GetAllModificationCategories();

            IEnumerable<IModificationCategory> glycanDatabaseCats = cats.Where(category => category.DisplayOrder == 1 || category.DisplayOrder == 2);

            List<string> glycanDatabaseModNames = new List<string>();
            foreach (IModificationCategory tempCat in glycanDatabaseCats)
            {
                glycanDatabaseModNames.AddRange(tempCat.ModificationNames);
            }

            return glycanDatabaseModNames;
        }
   
        #endregion

        #region ValidationLogic

        /// <summary>
        /// This function validates all the parameters in the current parameter set as we go onto a new screen or finish processing.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            // On success, the icons of each registered key/control pair are set from the set's
            // state. On failure, ProcessInvalidParameter places icons on the list and writes the
            // message into m_ErrorInfo, which ErrorMessage returns.
            if (m_CurrentSeqDef.Validate())
            {
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, this.m_ErrorProvider, this.m_WarningProvider);
            }
            else
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentSeqDef,
                                                           m_lstViewMod,
                                                           m_ErrorProvider,
                                                           m_ChangeProvider,
                                                           m_WarningProvider,
                                                           ref m_ErrorInfo,
                                                           this.m_ToolTip);
            }
        }

        /// <summary>
        /// This function resets the controls when the parameterset has no error/warning.
        /// </summary>
        private void ResetErrorState()
        {
            // Clears only the error provider on the registered controls. Validation runs after
            // this in Reset and Default to restore any icon that still applies.
            UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
        }


		#endregion

        #region Change Detection

        /// <summary>
        /// This function checks the current and original ParameterSet and if there are any changes, sets the
        /// icons appropriately to indicate that a change has indeed occurred.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            // Only the modification counts are compared. For example, an original of 3 and a
            // current of 2 shows the change icon with text formatted from 3. Two lists of equal
            // length clear the icon even when their entries differ.
            ICoreList<PSetSequenceModification> origSeqMods = m_OriginalSeqDef.GetSequenceModifications<PSetSequenceModification>();
            ICoreList<PSetSequenceModification> currSeqMods = m_CurrentSeqDef.GetSequenceModifications<PSetSequenceModification>();
            if (!(origSeqMods.Count.Equals(currSeqMods.Count)))
            {
                // All icons on the list are cleared before the change icon is set, so an earlier
                // error icon is removed until validation runs again.
                UIControlUtilities.ClearIcons(m_lstViewMod, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                StringBuilder changeText = new StringBuilder();
                changeText.AppendFormat(Properties.Resources.Change_Count, origSeqMods.Count);
                m_ChangeProvider.SetError(m_lstViewMod, changeText.ToString());
                UIControlUtilities.SetToolTip(m_ToolTip, m_lstViewMod, changeText.ToString());
            }
            else
            {
                // An empty string removes the change icon and tooltip.
                m_ChangeProvider.SetError(m_lstViewMod, "");
                UIControlUtilities.SetToolTip(m_ToolTip, m_lstViewMod, "");

            }

        }


        /// <summary>  This function clears the error, warning and change provider icons </summary>
        private void ClearIcons(System.Windows.Forms.Control control)
        {
            UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// This function deletes all the highlighted modifications and associtated icons from the listview.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">Event arguments for the control.</param>
        private void m_btnDelete_Click(object sender, EventArgs e)
        {
            // Indices and items are copied into lists before anything is removed, because removing
            // rows changes the ListView's selection collections.
            int selectedItemCount = m_lstViewMod.SelectedItems.Count;
            List<int> selectedIndexList = new List<int>(selectedItemCount);
            List<ListViewItem> selectedItemList = new List<ListViewItem>(selectedItemCount);
            for (int ii = 0; ii < selectedItemCount; ii++)
            {
                selectedIndexList.Add(m_lstViewMod.SelectedIndices[ii]);
                selectedItemList.Add(m_lstViewMod.SelectedItems[ii]);
            }

            if (selectedItemCount > 0)
            {
                ICoreList<PSetSequenceModification> seqMods = m_CurrentSeqDef.GetSequenceModifications<PSetSequenceModification>();

                // Walks the selection from last to first, so removing a row at a higher index does
                // not shift the lower indices still to be removed. This relies on the selected
                // indices being in ascending order.
                for (int jj = selectedItemCount - 1; jj >= 0; jj--)
                {
                    // Recovers the stored position from the displayed text: "M^: N-terminus" is
                    // cut back to its first character plus "^", giving "M^". Numeric positions
                    // such as "K12" are used as displayed.
                    string pos = selectedItemList[jj].SubItems[1].Text;
                    string modName = selectedItemList[jj].SubItems[0].Text;
                    StringBuilder type = new StringBuilder(pos.Substring(0, 1));

                    if (pos.Substring(1, 1).Equals("^"))
                    {
                        pos = type.Append("^").ToString();
                    }
                    else if (pos.Substring(1, 1).Equals("$"))
                    {
                        pos = type.Append("$").ToString();
                    }

                    foreach (PSetSequenceModification seqMod in seqMods)
                    {
                        // The first modification with the same position and name is removed, and
                        // its row goes with it. Breaking straight away stops the foreach from
                        // continuing over a collection that has just changed. If nothing matches,
                        // the row stays in the list.
                        if (seqMod.Position.Equals(pos) && seqMod.ModificationName.Equals(modName))
                        {
                            seqMods.Remove(seqMod);
                            m_lstViewMod.Items.RemoveAt(selectedIndexList[jj]);
                            break;
                        }
                    }
                }
                // Runs once after all removals, before the change icon and validation are
                // refreshed against the edited set.
                m_CurrentSeqDef.ClearDigestList();
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            else
            {
                // Nothing is removed when no row is selected; the user only sees the resource
                // message.
                System.Windows.Forms.MessageBox.Show(BaseUtilities.GetResourceString("Select_Item_To_Delete", true));
            }

            //If the listvew doesn't contain any items, then disable delete button.
            if (m_lstViewMod.Items.Count == 0)
            {
                // Once the last row is deleted, the button is disabled until PopulateUIControl
                // enables it again.
                m_btnDelete.Enabled = false;
            }
        }
        #endregion Event Handlers
        #endregion
        #endregion Private Members

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer-created components container; the base class then
            // releases the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppliedModificationUIControl));
            this.m_lstViewMod = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnPos = new System.Windows.Forms.ColumnHeader();
            this.columnDeltaMass = new System.Windows.Forms.ColumnHeader();
            this.columnVarMod = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_btnDelete = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lstViewMod
            // 
            this.m_lstViewMod.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnPos,
            this.columnDeltaMass,
            this.columnVarMod});
            this.m_lstViewMod.FullRowSelect = true;
            this.m_lstViewMod.GridLines = true;
            this.m_lstViewMod.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_WarningProvider.SetIconAlignment(this.m_lstViewMod, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lstViewMod.IconAlignment"))));
            this.m_ChangeProvider.SetIconAlignment(this.m_lstViewMod, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lstViewMod.IconAlignment1"))));
            this.m_ErrorProvider.SetIconAlignment(this.m_lstViewMod, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_lstViewMod.IconAlignment2"))));
            resources.ApplyResources(this.m_lstViewMod, "m_lstViewMod");
            this.m_lstViewMod.Name = "m_lstViewMod";
            this.m_lstViewMod.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_lstViewMod.UseCompatibleStateImageBehavior = false;
            this.m_lstViewMod.View = System.Windows.Forms.View.Details;
            // 
            // columnName
            // 
            resources.ApplyResources(this.columnName, "columnName");
            // 
            // columnPos
            // 
            resources.ApplyResources(this.columnPos, "columnPos");
            // 
            // columnDeltaMass
            // 
            resources.ApplyResources(this.columnDeltaMass, "columnDeltaMass");
            // 
            // columnVarMod
            // 
            resources.ApplyResources(this.columnVarMod, "columnVarMod");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_btnDelete);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_lstViewMod);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_btnDelete
            // 
            resources.ApplyResources(this.m_btnDelete, "m_btnDelete");
            this.m_btnDelete.Name = "m_btnDelete";
            this.m_btnDelete.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AppliedModificationUIControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "AppliedModificationUIControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

}
