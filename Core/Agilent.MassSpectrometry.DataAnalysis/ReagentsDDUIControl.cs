/*
 * Edits the reagent list of a chemistry data dictionary in a WinForms user control. The control
 * shows a list of reagents, four formula boxes for N- and C-terminal gains and losses, and a grid
 * of amino acids whose two check columns build a two-part cleavage rule such as "[KR][^P]". It
 * holds two dictionaries: accepted edits are written into the current one at once, while the
 * original one is only read, to set change icons and to drive the Restore button.
 * SetDataDictionary must be called before use, because it fills the controls and attaches the
 * event handlers. Handlers are detached around programmatic updates so that writing into controls
 * does not feed back into the dictionary. Preset reagents are shown read-only; only custom ones
 * can be added, renamed, edited or deleted.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.SequenceEngine;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Reagents digestion DD
    /// </summary>
    public class ReagentsDDUIControl : BaseDDUIControl, IDDUIControl
    {
        #region Fields
        /// <summary>
        /// Text colours that tell preset and custom reagents apart in the list; PopulateListView
        /// and m_buttonAdd_Click apply them.
        /// </summary>
        private static readonly Color CustomReagentColor = Color.Green;
        private static readonly Color PresetReagentColor = Color.Black;
        /// <summary>
        /// Snapshot of all reagents in the current dictionary, sorted by name, taken each time
        /// PopulateListView runs; later adds, renames and deletes do not update it.
        /// </summary>
        private IReagent[] m_ArrReagents;
        /// <summary>
        /// One row per amino acid, bound to the rules grid. Its before and after flags are the
        /// editable form of the selected reagent's cleavage rule, and GetRule and SetCleavageRule
        /// convert between these flags and the rule text.
        /// </summary>
        private CleavageRule[] m_ArrCleavageRules;
        /// <summary>
        /// Closes a rule part; SetCleavageRule and ValidateRule split a rule at the first of these.
        /// </summary>
        private static string m_closeBracket = "]";
        /// <summary>
        /// Placed right after '[' to negate a part; SetPrimaryRule and SetSecondaryRule treat it as
        /// negation only in that first position.
        /// </summary>
        private static string m_negation = "^";
        /// <summary>
        /// Rule given to a newly added reagent: both parts cover the whole range from A to Y.
        /// </summary>
        private static string m_emptyRule = "[A-Y][A-Y]";
        /// <summary>
        /// Written in place of the listed letters when every grid row is ticked in one column.
        /// </summary>
        private static string m_allRule = "A-Y";
        /// <summary>
        /// Joins the two ends of a run of consecutive letters, as in "A-E".
        /// </summary>
        private static string m_hypen = "-";
        /// <summary>
        /// Opens a rule part; GetRule wraps each part in this and m_closeBracket.
        /// </summary>
        private static string m_openBracket = "[";

        private IContainer components;
        private GroupBox groupBox1;
        private Button m_buttonDelete;
        private Button m_buttonModify;
        private GroupBox groupBox2;
        private TextBox m_textBoxNGains;
        private TextBox m_textBoxNLoss;
        private Label m_LblNLoss;
        private Label m_LblNGains;
        private GroupBox groupBox3;
        private TextBox m_textBoxCGains;
        private TextBox m_textBoxCLoss;
        private Label m_LblCLoss;
        private Label m_LblCGains;
        private GroupBox groupBox4;
        private TextBox m_textRule;
        private Label label5;
        private Button m_buttonAdd;
        private DataGrid m_dataGridRules;
        private CheckBox m_checkBoxExclude1;
        private CheckBox m_checkBoxExclude2;
        private ListView m_listViewReagents;
        private ColumnHeader m_columnHeader;
        private Button m_buttonRestore;
        private Label lblExclude;
        /// <summary>
        /// Maps a reagent's new name to its previous name after a rename, so that
        /// CheckForChangesAndSetIconControls can still find the matching entry in the original
        /// dictionary.
        /// </summary>
        private Dictionary<string, string> reagentNameMapping = new Dictionary<string, string>();
        #endregion
        #region Constructor
        /// <summary>
        /// Loads the button images. No handler except Load is attached here, so the control does
        /// not react to input until SetDataDictionary fills it and calls EnableEventHandlers.
        /// </summary>
        public ReagentsDDUIControl()
        {
            InitializeComponent();

            Bitmap bmp = Properties.Resources.DELETE;
            bmp.MakeTransparent();
            m_buttonDelete.Image = (Image)bmp;

            Bitmap bmp1 = Properties.Resources.Edit;
            bmp1.MakeTransparent();
            m_buttonModify.Image = (Image)bmp1;

            Bitmap bmp2 = Properties.Resources.Restore;
            bmp2.MakeTransparent();
            m_buttonRestore.Image = (Image)bmp2;

            // Load only focuses the list. It is the one handler attached outside
            // EnableEventHandlers, and DisableEventHandlers never removes it.
            this.Load += new EventHandler(ReagentsDDUIControl_Load);
        }
        /// <summary>
        /// Has an empty body, so calling it changes nothing; restoring from the original dictionary
        /// is done by m_buttonRestore_Click.
        /// </summary>
        public void RestoreDataDictionary()
        {
        }
        #endregion
        #region public methods
        /// <summary>
        /// Set DD objects.
        /// </summary>
        /// <param name="orginialDD"></param>
        /// <param name="currentDD"></param>
        public void SetDataDictionary(IChemDataDictionary orginialDD, IChemDataDictionary currentDD)
        {
            // A null argument keeps the dictionary already held, so either dictionary can be
            // replaced on its own.
            if (orginialDD != null)
                m_orgininalDD = orginialDD;
            if (currentDD != null)
                m_currentDD = currentDD;
            PopulateUIControl();
            // PopulateUIControl has just attached the handlers, so selecting the first item raises
            // SelectedIndexChanged, which fills the text boxes and the grid for it. The list must
            // therefore hold at least one reagent.
            m_listViewReagents.Items[0].Selected = true;
        }
        #endregion

        #region Private methods

        private void ModifyReagent(string oldReagent, IReagent newReagent)
        {
            // modify
            //DD cannot allow two Reagents of same name. Throws Exception. 
            //There was dilemma if the new DD object has to be entered into DD or it has to be never inserted.
            //At times new DD object has to be entered into DD. To handle conditions, delete and add methods
            //are used to remove an entry and insert a new entry.
            m_currentDD.DeleteReagent(oldReagent);
            // The delete must come before the add: while the old name is still stored, AddReagent
            // would meet a duplicate. Callers pass the object they already fetched and edited,
            // together with the name it is stored under.
            m_currentDD.AddReagent(newReagent);
        }

        /// <summary>
        /// Rechecks every field of the selected custom reagent. While any field is invalid it
        /// disables groupBox1, which holds the list and the Restore, Add, Modify and Delete
        /// buttons, so the user cannot move to another reagent with a bad formula or rule in place.
        /// groupBox1 is re-enabled only for a custom reagent; for a preset its state is left as it
        /// was.
        /// </summary>
        private void ValidateReagent()
        {
            if (m_listViewReagents.SelectedIndices.Count > 0)
            {
                if (m_currentDD.GetReagent(m_listViewReagents.SelectedItems[0].Text).ReagentType == E_ITEMTYPE.Custom)
                {
                    bool errorFound = false;

                    ArrayList errorColl = new ArrayList();

                    groupBox1.Enabled = true;

                    // Empty formulas are allowed and are not checked.
                    if (m_textBoxCGains.Text != string.Empty)
                    {
                        // A true result from ValidateSequenceFormula is treated as a valid
                        // formula; only a false result sets the error icon and the lock.
                        errorFound = SequenceFormula.ValidateSequenceFormula(m_textBoxCGains.Text, ref errorColl);
                        if (!errorFound)
                        {
                            ClearIcons(m_textBoxCGains);
                            // Clearing first removes the change and warning icons, so only the
                            // error icon is left on the box.
                            m_ErrorProvider.SetError(m_textBoxCGains, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
                            groupBox1.Enabled = false;
                            m_buttonRestore.Enabled = false;
                        }
                    }
                    if (m_textBoxCLoss.Text != string.Empty)
                    {
                        errorFound = SequenceFormula.ValidateSequenceFormula(m_textBoxCLoss.Text, ref errorColl);
                        if (!errorFound)
                        {
                            ClearIcons(m_textBoxCLoss);
                            m_ErrorProvider.SetError(m_textBoxCLoss, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
                            groupBox1.Enabled = false;
                            m_buttonRestore.Enabled = false;
                        }
                    }
                    if (m_textBoxNGains.Text != string.Empty)
                    {
                        errorFound = SequenceFormula.ValidateSequenceFormula(m_textBoxNGains.Text, ref errorColl);
                        if (!errorFound)
                        {
                            ClearIcons(m_textBoxNGains);
                            m_ErrorProvider.SetError(m_textBoxNGains, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
                            groupBox1.Enabled = false;
                            m_buttonRestore.Enabled = false;
                        }
                    }
                    if (m_textBoxNLoss.Text != string.Empty)
                    {
                        errorFound = SequenceFormula.ValidateSequenceFormula(m_textBoxNLoss.Text, ref errorColl);
                        if (!errorFound)
                        {
                            ClearIcons(m_textBoxNLoss);
                            m_ErrorProvider.SetError(m_textBoxNLoss, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
                            groupBox1.Enabled = false;
                            m_buttonRestore.Enabled = false;
                        }
                    }

                    // The rule is always checked, even when empty, because ValidateRule rejects
                    // anything shorter than six characters.
                    if (!ValidateRule(m_textRule.Text))
                    {
                        ClearIcons(m_textRule);
                        m_ErrorProvider.SetError(m_textRule, BaseUtilities.GetResourceString("Not_Valid_Cleavage_Rule", true));
                        groupBox1.Enabled = false;
                        m_buttonRestore.Enabled = false;
                    }
                }

                // While the reagent is locked, the list's icons are cleared as well.
                if (groupBox1.Enabled == false)
                    ClearIcons(m_listViewReagents);
            }
        }

        private int GetIndexOfReagent(IReagent newReagent)
        {
            // Returns the index in the m_ArrReagents snapshot of the reagent with exactly the same
            // name, using a case-sensitive comparison, or -1 when there is none.
            int indexOfReagent = Array.FindIndex(m_ArrReagents, reagent => reagent.ReagentName == newReagent.ReagentName);
            return indexOfReagent;
        }

        /// <summary>
        /// Enable Event handlers
        /// </summary>
        private void EnableEventHandlers()
        {
            //adding event handler
            // list view event handler
            m_listViewReagents.SelectedIndexChanged += new EventHandler(m_listViewReagents_SelectedIndexChanged);

            //Add button event handler
            m_buttonAdd.Click += new EventHandler(m_buttonAdd_Click);

            //Datagrid mouse up and key up event handlers
            m_dataGridRules.MouseUp += new MouseEventHandler(m_dataGridRules_MouseUp);
            // Each subscription here has a matching removal in DisableEventHandlers. Calls must
            // alternate Disable then Enable: calling this method twice in a row attaches each
            // handler twice, and every event then runs its handler twice.
            m_dataGridRules.KeyUp += new KeyEventHandler(m_dataGridRules_KeyUp);

            //Validate event handler for TextBoxes
            m_textBoxCGains.Validating += new CancelEventHandler(TextBoxFormula_Validating);
            m_textBoxCLoss.Validating += new CancelEventHandler(TextBoxFormula_Validating);
            m_textBoxNGains.Validating += new CancelEventHandler(TextBoxFormula_Validating);
            m_textBoxNLoss.Validating += new CancelEventHandler(TextBoxFormula_Validating);

            //Checkbox event handlers
            m_checkBoxExclude1.Click += new EventHandler(checkBoxExclude_CheckedChanged);
            // Click is handled rather than CheckedChanged, so the Checked values set in
            // SetPrimaryRule and SetSecondaryRule do not rebuild the rule. On a user click the box
            // has already toggled by the time GetCleavageRule reads it.
            m_checkBoxExclude2.Click += new EventHandler(checkBoxExclude_CheckedChanged);

            //Button event handlers
            m_buttonDelete.Click += new EventHandler(m_buttonDelete_Click);
            m_buttonModify.Click += new EventHandler(m_buttonModify_Click);
            m_buttonRestore.Click += new EventHandler(m_buttonRestore_Click);

            //Textbox event handlers
            m_textRule.TextChanged += new EventHandler(m_textRule_TextChanged);

            //Listview events
            m_listViewReagents.ClientSizeChanged += new EventHandler(m_listViewReagents_ClientSizeChanged);
            // AfterLabelEdit commits both new names and renames. Label editing itself is switched
            // on only by Modify, double-click and Add.
            m_listViewReagents.AfterLabelEdit += new LabelEditEventHandler(m_listViewReagents_AfterLabelEdit);
            m_listViewReagents.DoubleClick += new EventHandler(m_listViewReagents_DoubleClick);
        }

        /// <summary>
        /// Listview Double click event. To allow reagent name editing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_listViewReagents_DoubleClick(object sender, EventArgs e)
        {
            // Label editing is turned on only for a custom reagent, so preset names cannot be
            // renamed by double-clicking.
            if (m_listViewReagents.SelectedItems.Count > 0)
            {
                ListViewItem selectedItem = m_listViewReagents.SelectedItems[0];
                if (selectedItem != null)
                {
                    IReagent reagent = m_currentDD.GetReagent(selectedItem.Text);
                    if (reagent != null && reagent.ReagentType == E_ITEMTYPE.Custom)
                    {
                        // Handlers are detached while focusing and starting the edit, so Focus and
                        // BeginEdit do not re-enter them. AfterLabelEdit runs later, after they
                        // have been reattached.
                        DisableEventHandlers();
                        m_listViewReagents.Focus();
                        m_listViewReagents.LabelEdit = true;
                        m_listViewReagents.SelectedItems[0].BeginEdit();
                        EnableEventHandlers();
                    }
                }
            }
        }

        /// <summary>
        /// If the chars of the newly entered reagent name are alphabets or digits returns true 
        /// otherwise returns false;
        /// </summary>
        /// <param name="reagentName"></param>
        /// <returns></returns>
        private bool IsReagentValid(string reagentName)
        {
            // Only the first character is checked, and only against the ASCII digit and letter
            // ranges; the name must be non-empty.
            int asciiCode = Convert.ToInt32(reagentName[0]);
            // 48 - 57 - digits
            // 65 - 90 - A to Z
            // 97 - 122 - a to z
            if ((asciiCode >= 48 && asciiCode <= 57) ||
                (asciiCode >= 65 && asciiCode <= 90) ||
                (asciiCode >= 97 && asciiCode <= 122))
                return true;
            return false;
        }

        /// <summary>
        /// After edit of the reagent name perform validations
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_listViewReagents_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // A label equal to the current text means nothing changed. e.Label is null when the
            // user cancels the edit, and the next check handles that case.
            if (m_listViewReagents.SelectedItems.Count > 0 && e.Label == m_listViewReagents.SelectedItems[0].Text)
            {
                return;
            }

            // An empty or cancelled label on the blank row inserted by m_buttonAdd_Click drops
            // that row and selects the first item. On an existing reagent the edit is cancelled,
            // so the old name stays.
            if (e.Label == string.Empty || e.Label == null)
            {
                if (m_listViewReagents.Items[e.Item].Text == "")
                {
                    e.CancelEdit = true;
                    m_listViewReagents.Items.RemoveAt(e.Item);
                    m_listViewReagents.Focus();
                    m_listViewReagents.Items[0].Selected = true;
                    return;
                }
                else
                {
                    e.CancelEdit = true;
                }
                return;
            }

            bool isReagentAlreadyExist = false;
            int count = m_listViewReagents.Items.Count;
            // A name is accepted only if it starts with an ASCII letter or digit and has at most
            // 256 characters. Otherwise the edit is cancelled and a blank new row is removed.
            if (!IsAlphaNumeric(e.Label.Substring(0, 1)) || (e.Label.Length > 256))
            {
                //invalid reagent
                e.CancelEdit = true;
                if (m_listViewReagents.Items[e.Item].Text == "")
                {
                    m_listViewReagents.Items.RemoveAt(e.Item);
                    m_listViewReagents.Focus();
                    m_listViewReagents.Items[0].Selected = true;
                    return;
                }
            }
            else
            {
                //check for duplicates
                for (int ii = 0; ii < count; ii++)
                {
                    // The label is compared trimmed and case-insensitively with every item in the
                    // list, so "abc" clashes with an existing "ABC".
                    string newReagent = e.Label.Trim();
                    if (string.Compare(newReagent, m_listViewReagents.Items[ii].Text, true) == 0)
                    {
                        isReagentAlreadyExist = true;
                        break;
                    }
                }

                if (isReagentAlreadyExist) // Duplicate Found
                {
                    // The message is built from two resource strings placed around the label.
                    // Editing then restarts on the same row so the user can type another name.
                    MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, "{0}{1}{2}",
                                                      BaseUtilities.GetResourceString("Reagent", true),
                                                      e.Label,
                                                      BaseUtilities.GetResourceString("AlreadyExist_Give_Different_Name", true)));
                    e.CancelEdit = true;
                    m_listViewReagents.Focus();
                    m_listViewReagents.Items[e.Item].Selected = true;
                    m_listViewReagents.Items[e.Item].BeginEdit();
                    return;
                }
                else // no duplicates found
                {
                    // if the user edits it then chage the modified flag for the corresponding dictionary entries.
                    m_listViewReagents.LabelEdit = false;
                    // A blank item text marks the row inserted by m_buttonAdd_Click, so this
                    // branch creates the reagent; any other text means an existing custom reagent
                    // is being renamed.
                    if (m_listViewReagents.Items[e.Item].Text == "")
                    {
                        // new reagent
                        IReagent newReagent = new Reagent();
                        // The new custom reagent gets the untrimmed label and m_emptyRule, and it
                        // is added to the current dictionary before the UI is refreshed from it.
                        newReagent.ReagentName = e.Label;
                        newReagent.ReagentCleavageRule = m_emptyRule;
                        newReagent.ReagentType = E_ITEMTYPE.Custom;
                        m_currentDD.AddReagent(newReagent);
                        DisableEventHandlers();
                        PopulateTextBoxes(newReagent);

                        SetCleavageRule(newReagent.ReagentCleavageRule);
                        // The item text is written directly and the edit is cancelled, so the
                        // control does not apply e.Label itself after this handler returns. Sort
                        // then moves the row into name order.
                        m_listViewReagents.SelectedItems[0].Text = e.Label;
                        e.CancelEdit = true;
                        m_listViewReagents.Sort();
                        m_listViewReagents.Refresh();
                        m_listViewReagents.SelectedItems[0].EnsureVisible();
                        // based on the user provided values icons will be set 
                        // irrespective of modification.
                        CheckForChangesAndSetIconList();
                        EnableEventHandlers();
                        return;
                    }
                    // if the user edits it then chage the modified flag for the corresponding dictionary entries.
                    IReagent newReagent2 = m_currentDD.GetReagent(m_listViewReagents.SelectedItems[0].Text);
                    if (newReagent2 != null && newReagent2.ReagentType == E_ITEMTYPE.Custom)
                    {
                        // The object is renamed before m_currentDD.ModifyReagent, which receives
                        // the old name from the list item. The mapping records new name to old
                        // name; if the new name is already a key, that entry is removed instead.
                        newReagent2.ReagentName = e.Label;
                        if(reagentNameMapping.ContainsKey(newReagent2.ReagentName))
                            reagentNameMapping.Remove(newReagent2.ReagentName);
                        else
                            reagentNameMapping.Add(newReagent2.ReagentName, m_listViewReagents.SelectedItems[0].Text);
                        m_currentDD.ModifyReagent(m_listViewReagents.SelectedItems[0].Text, newReagent2);
                        DisableEventHandlers();
                        m_listViewReagents.SelectedItems[0].Text = e.Label;
                        e.CancelEdit = true;
                        m_listViewReagents.Sort();
                        m_listViewReagents.Refresh();
                        m_listViewReagents.SelectedItems[0].EnsureVisible();
                        // based on the user provided values icons will be set 
                        // irrespective of modification.
                        CheckForChangesAndSetIconList();
                        EnableEventHandlers();
                    }
                }
            }
        }

        /// <summary>
        /// Listview resize event - to resize the listview column width
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_listViewReagents_ClientSizeChanged(object sender, EventArgs e)
        {
            // Keeps the single, header-less column as wide as the list's client area.
            m_columnHeader.Width = m_listViewReagents.ClientSize.Width;
        }
        /// <summary>
        /// To clear all icons on the control
        /// </summary>
        /// <param name="control"></param>
        private void ClearIcons(Control control)
        {
            // Clears the error, change and warning icons that the inherited providers show on the
            // given control.
            m_ErrorProvider.SetError(control, string.Empty);
            m_ChangeProvider.SetError(control, string.Empty);
            m_WarningProvider.SetError(control, string.Empty);
        }
        /// <summary>
        /// To set change icon for the list view
        /// </summary>
        private void CheckForChangesAndSetIconList()
        {
            // check to avoid 'Object reference not set to an instance of an object.'
            // when trying to show UI via SEUtilityObject.ShowReagentsDDUIAsDialog(). 
            // Just to display UI from other parts of the application without loading mh file
            if (m_currentDD != null)
            {
                // Only custom reagents are compared, so presets never cause a change icon.
                // m_orgininalDD must be set whenever m_currentDD is.
                IReagent[] arrCurrentDDReagents = Array.FindAll(m_currentDD.GetAllReagent(), reagent => reagent.ReagentType == E_ITEMTYPE.Custom);
                IReagent[] arrOrgDDReagents = Array.FindAll(m_orgininalDD.GetAllReagent(), reagent => reagent.ReagentType == E_ITEMTYPE.Custom);
                ClearIcons(m_listViewReagents);
                IIndicatorIcon indicatorIcon = this as IIndicatorIcon;
                // A different count means reagents were added or deleted since the original.
                if (arrCurrentDDReagents.Length != arrOrgDDReagents.Length)
                {
                    m_ChangeProvider.SetError(m_listViewReagents, BaseUtilities.GetResourceString("ValueChange", true));
                    m_buttonRestore.Enabled = true;
                }
                else
                {
                    bool isDifferent = false;
                    // Both arrays are sorted by name so that lists of equal length can be compared
                    // position by position. Example: original {A, B} and current {A, C} differ at
                    // position 1, so a rename shows up as a change.
                    ReagentNameComparer comparer = new ReagentNameComparer();
                    Array.Sort(arrOrgDDReagents, comparer);
                    Array.Sort(arrCurrentDDReagents, comparer);
                    for (int iCount = 0; iCount < arrOrgDDReagents.Length; iCount++)
                    {
                        if (arrOrgDDReagents[iCount].ReagentType == E_ITEMTYPE.Custom)
                        {
                            if (arrOrgDDReagents[iCount].ReagentName != arrCurrentDDReagents[iCount].ReagentName ||
                                    arrOrgDDReagents[iCount].ReagentCGainFormula != arrCurrentDDReagents[iCount].ReagentCGainFormula ||
                                        arrOrgDDReagents[iCount].ReagentCleavageRule != arrCurrentDDReagents[iCount].ReagentCleavageRule ||
                                            arrOrgDDReagents[iCount].ReagentCLossFormula != arrCurrentDDReagents[iCount].ReagentCLossFormula ||
                                                arrOrgDDReagents[iCount].ReagentNGainFormula != arrCurrentDDReagents[iCount].ReagentNGainFormula ||
                                                    arrOrgDDReagents[iCount].ReagentNLossFormula != arrCurrentDDReagents[iCount].ReagentNLossFormula)
                            {
                                isDifferent = true;
                                break;
                            }
                        }
                    }
                    if (isDifferent)
                        m_ChangeProvider.SetError(m_listViewReagents, BaseUtilities.GetResourceString("ValueChange", true));
                }
                // When the control implements IIndicatorIcon, a non-empty ChangeMessage decides
                // the final state of the Restore button and overrides the value set above.
                if (indicatorIcon != null)
                {
                    if (indicatorIcon.ChangeMessage != string.Empty)
                    {
                        m_buttonRestore.Enabled = true;
                    }
                    else
                    {
                        m_buttonRestore.Enabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// To set change icons for dialog
        /// </summary>
        /// <param name="reagentName"></param>
        private void CheckForChangesAndSetIconControls(string reagentName)
        {
            // check to avoid 'Object reference not set to an instance of an object.'
            // when trying to show UI via SEUtilityObject.ShowReagentsDDUIAsDialog(). 
            // Just to display UI from other parts of the application without loading mh file
            if (m_currentDD != null)
            {
                // Gives each formula box and the rule box a change icon when its value differs
                // from the original reagent. The icon text shows the original value, or uses a
                // separate message when the original was empty.
                ClearIcons(m_textRule);
                ClearIcons(m_textBoxNGains);
                ClearIcons(m_textBoxCGains);
                ClearIcons(m_textBoxCLoss);
                ClearIcons(m_textBoxNLoss);
                IReagent tempStoreVal;
                // After a rename, the original entry is found under the old name stored in
                // reagentNameMapping.
                if (reagentNameMapping.ContainsKey(reagentName))
                {
                    tempStoreVal = m_orgininalDD.GetReagent(reagentNameMapping[reagentName]);
                }
                else
                {
                    tempStoreVal = m_orgininalDD.GetReagent(reagentName);
                }
                // reagentName must exist in the current dictionary. A reagent absent from the
                // original dictionary, such as a newly added one, gets no field icons.
                IReagent currentVal = m_currentDD.GetReagent(reagentName);
                if (tempStoreVal != null)
                {
                    if (tempStoreVal.ReagentNGainFormula != currentVal.ReagentNGainFormula)
                    {
                        if (tempStoreVal.ReagentNGainFormula == string.Empty)
                            m_ChangeProvider.SetError(m_textBoxNGains, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty", true));
                        else
                            m_ChangeProvider.SetError(m_textBoxNGains, BaseUtilities.GetResourceString("ValueChange_OrigWas", true) + tempStoreVal.ReagentNGainFormula.ToString());
                    }
                    else
                    {
                        m_ChangeProvider.SetError(m_textBoxNGains, string.Empty);
                    }

                    if (tempStoreVal.ReagentNLossFormula != currentVal.ReagentNLossFormula)
                    {
                        if (tempStoreVal.ReagentNLossFormula == string.Empty)
                            m_ChangeProvider.SetError(m_textBoxNLoss, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty", true));
                        else
                            m_ChangeProvider.SetError(m_textBoxNLoss, BaseUtilities.GetResourceString("ValueChange_OrigWas", true) + tempStoreVal.ReagentNLossFormula.ToString());
                    }
                    else
                    {
                        m_ChangeProvider.SetError(m_textBoxNLoss, string.Empty);
                    }

                    if (tempStoreVal.ReagentCGainFormula != currentVal.ReagentCGainFormula)
                    {
                        if (tempStoreVal.ReagentCGainFormula == string.Empty)
                            m_ChangeProvider.SetError(m_textBoxCGains, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty", true));
                        else
                            m_ChangeProvider.SetError(m_textBoxCGains, BaseUtilities.GetResourceString("ValueChange_OrigWas", true) + tempStoreVal.ReagentCGainFormula.ToString());
                    }
                    else
                    {
                        m_ChangeProvider.SetError(m_textBoxCGains, string.Empty);
                    }

                    if (tempStoreVal.ReagentCLossFormula != currentVal.ReagentCLossFormula)
                    {
                        if (tempStoreVal.ReagentCLossFormula == string.Empty)
                            m_ChangeProvider.SetError(m_textBoxCLoss, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty", true));
                        else
                            m_ChangeProvider.SetError(m_textBoxCLoss, BaseUtilities.GetResourceString("ValueChange_OrigWas", true) + tempStoreVal.ReagentCLossFormula.ToString());
                    }
                    else
                    {
                        m_ChangeProvider.SetError(m_textBoxCLoss, string.Empty);
                    }

                    if (tempStoreVal.ReagentCleavageRule != currentVal.ReagentCleavageRule)
                    {
                        m_ChangeProvider.SetError(m_textRule, BaseUtilities.GetResourceString("ValueChange_OrigWas", true) + tempStoreVal.ReagentCleavageRule.ToString());
                    }
                    else
                    {
                        m_ChangeProvider.SetError(m_textRule, string.Empty);
                    }
                }
                // The list icon is then recomputed: a non-empty ChangeMessage sets it directly;
                // otherwise CheckForChangesAndSetIconList compares the custom reagents of both
                // dictionaries.
                m_ChangeProvider.SetError(m_listViewReagents, string.Empty);
                IIndicatorIcon indicatorIcon = this as IIndicatorIcon;
                if (indicatorIcon != null)
                {
                    if (indicatorIcon.ChangeMessage != string.Empty)
                    {
                        m_ChangeProvider.SetError(m_listViewReagents, BaseUtilities.GetResourceString("ValueChange", true));
                        m_buttonRestore.Enabled = true;
                    }
                    else
                    {
                        CheckForChangesAndSetIconList();
                    }
                }
            }

        }

        /// <summary>
        /// Disable event handlers
        /// </summary>
        private void DisableEventHandlers()
        {
            //removing event handler
            // list view event handler
            m_listViewReagents.SelectedIndexChanged -= new EventHandler(m_listViewReagents_SelectedIndexChanged);

            //Add button event handler
            m_dataGridRules.MouseUp -= new MouseEventHandler(m_dataGridRules_MouseUp);

            //Datagrid mouse and up key up event handlers
            m_dataGridRules.KeyUp -= new KeyEventHandler(m_dataGridRules_KeyUp);
            // A newly created delegate removes the attached one because delegates with the same
            // target and method compare equal. Removing a handler that is not attached does
            // nothing, so calling this method twice is harmless.
            m_buttonAdd.Click -= new EventHandler(m_buttonAdd_Click);

            //TextBoxes validating event
            m_textBoxCGains.Validating -= new CancelEventHandler(TextBoxFormula_Validating);
            m_textBoxCLoss.Validating -= new CancelEventHandler(TextBoxFormula_Validating);
            m_textBoxNGains.Validating -= new CancelEventHandler(TextBoxFormula_Validating);
            m_textBoxNLoss.Validating -= new CancelEventHandler(TextBoxFormula_Validating);

            //Checkboxes event handlers
            m_checkBoxExclude1.Click -= new EventHandler(checkBoxExclude_CheckedChanged);
            m_checkBoxExclude2.Click -= new EventHandler(checkBoxExclude_CheckedChanged);

            //Buttons event handlers
            m_buttonDelete.Click -= new EventHandler(m_buttonDelete_Click);
            m_buttonModify.Click -= new EventHandler(m_buttonModify_Click);
            m_buttonRestore.Click -= new EventHandler(m_buttonRestore_Click);

            //Textbox event handlers
            m_textRule.TextChanged -= new EventHandler(m_textRule_TextChanged);

            //Listview events handlers
            m_listViewReagents.ClientSizeChanged -= new EventHandler(m_listViewReagents_ClientSizeChanged);
            m_listViewReagents.AfterLabelEdit -= new LabelEditEventHandler(m_listViewReagents_AfterLabelEdit);
            m_listViewReagents.DoubleClick -= new EventHandler(m_listViewReagents_DoubleClick);

        }
        /// <summary>
        /// Sets the listview based on the DD values 
        /// </summary>
        private void PopulateListView()
        {
            // The snapshot is sorted with ReagentNameComparer; the list view also sorts ascending,
            // as set in InitializeComponent.
            m_ArrReagents = m_currentDD.GetAllReagent();
            ReagentNameComparer comparer = new ReagentNameComparer();
            Array.Sort(m_ArrReagents, comparer);
            m_listViewReagents.Items.Clear();
            for (int i = 0; i < m_ArrReagents.Length; i++)
            {
                ListViewItem item = new ListViewItem();
                item.Text = m_ArrReagents[i].ReagentName;
                // Colour marks the reagent type: preset black, custom green.
                if (m_ArrReagents[i].ReagentType == E_ITEMTYPE.Preset)
                    item.ForeColor = PresetReagentColor;
                else
                    item.ForeColor = CustomReagentColor;
                m_listViewReagents.Items.Add(item);
            }
        }
        /// <summary>
        /// Populates the listview and the datagrid
        /// </summary>
        private void PopulateUIControl()
        {
            // Handlers are detached while the list and grid are rebuilt and are reattached at the
            // end. After construction, this is where they are attached for the first time.
            DisableEventHandlers();
            PopulateListView();
            InitDataGrid();
            EnableEventHandlers();
        }
        /// <summary>
        /// Sets the datagrid based on the list of amino acid values
        /// </summary>
        private void InitDataGrid()
        {
            // Rebuilds the grid rows from the current dictionary's amino acids, which drops any
            // flags set before.
            InitCleavageRuleObj();
            // set style for amino acid -  table
            m_dataGridRules.TableStyles.Clear();

            int clientWidth = m_dataGridRules.ClientSize.Width;

            DataGridTableStyle aminotTableStyle = new DataGridTableStyle();
            // For an array data source the DataGrid matches a table style by the array's type
            // name, so this string has to equal the bound type, "CleavageRule[]".
            aminotTableStyle.MappingName = "CleavageRule[]";
            aminotTableStyle.ColumnHeadersVisible = false;
            aminotTableStyle.RowHeadersVisible = false;

            //highlight color is dark blue
            aminotTableStyle.SelectionBackColor = Color.DarkBlue;

            //define acid column
            DataGridColumnStyle textCol = new DataGridTextBoxColumn();
            // UpdateRule depends on this column order: 0 is the amino acid text, 1 the before flag
            // and 2 the after flag.
            textCol.MappingName = "AminoAcid";
            textCol.HeaderText = "AminoAcid";
            textCol.Width = clientWidth - 55;
            textCol.ReadOnly = true;
            aminotTableStyle.GridColumnStyles.Add(textCol);

            // The two exclude check boxes are placed from the same client width as the columns.
            // This runs only when the grid is rebuilt, not when it is resized.
            m_checkBoxExclude1.Left = m_dataGridRules.Left + clientWidth - 55 + 2;
            m_checkBoxExclude2.Left = m_dataGridRules.Left + clientWidth - 40 + 2;

            //define before column
            DataGridBoolColumn boolCol = new DataGridBoolColumn();
            boolCol.MappingName = "IsPresentBeforeRule";
            boolCol.AllowNull = false;
            boolCol.Alignment = HorizontalAlignment.Center;
            boolCol.HeaderText = "IsPresentBeforeRule";
            boolCol.Width = 15;
            boolCol.ReadOnly = true;
            aminotTableStyle.GridColumnStyles.Add(boolCol);

            // define after column
            DataGridBoolColumn boolCol1 = new DataGridBoolColumn();
            boolCol1.Alignment = HorizontalAlignment.Center;
            boolCol1.AllowNull = false;
            boolCol1.MappingName = "IsPresentAfterRule";
            boolCol1.HeaderText = "IsPresentAfterRule";
            boolCol1.Width = 15;
            boolCol1.ReadOnly = true;
            aminotTableStyle.GridColumnStyles.Add(boolCol1);
            m_dataGridRules.TableStyles.Add(aminotTableStyle);
            // The grid binds directly to the array, so UpdateRule and SetCleavageRule change its
            // elements and then call Refresh to show the change.
            m_dataGridRules.DataSource = m_ArrCleavageRules;
        }
        /// <summary>
        /// Sets the textboxes based on the reagent object
        /// </summary>
        /// <param name="reagent"></param>
        private void PopulateTextBoxes(IReagent reagent)
        {
            // Assigning these texts raises TextChanged or Validating once handlers are attached,
            // which would write the values back into the dictionary, so callers detach handlers
            // first.
            m_textBoxCGains.Text = reagent.ReagentCGainFormula;
            m_textBoxCLoss.Text = reagent.ReagentCLossFormula;
            m_textBoxNGains.Text = reagent.ReagentNGainFormula;
            m_textBoxNLoss.Text = reagent.ReagentNLossFormula;
            m_textRule.Text = reagent.ReagentCleavageRule;

            // Presets get read-only boxes and a disabled grid, buttons and exclude boxes. The rule
            // text box is read-only for every reagent, as set in InitializeComponent.
            if (reagent.ReagentType == E_ITEMTYPE.Preset)
            {
                m_textBoxCGains.ReadOnly = true;
                m_textBoxCLoss.ReadOnly = true;
                m_textBoxNGains.ReadOnly = true;
                m_textBoxNLoss.ReadOnly = true;
                m_dataGridRules.Enabled = false;
                m_buttonDelete.Enabled = false;
                m_buttonModify.Enabled = false;
                m_checkBoxExclude1.Enabled = false;
                m_checkBoxExclude2.Enabled = false;
            }
            else
            {
                m_textBoxCGains.ReadOnly = false;
                m_textBoxCLoss.ReadOnly = false;
                m_textBoxNGains.ReadOnly = false;
                m_textBoxNLoss.ReadOnly = false;
                m_dataGridRules.Enabled = true;
                m_dataGridRules.Show();
                m_dataGridRules.Refresh();
                m_buttonDelete.Enabled = true;
                m_buttonModify.Enabled = true;
                m_checkBoxExclude1.Enabled = true;
                m_checkBoxExclude2.Enabled = true;
            }
        }
        /// <summary>
        /// Initializes the list of amino acid objects
        /// </summary>
        private void InitCleavageRuleObj()
        {
            // Each row's AminoAcid text is the single-letter symbol, then ": ", then the name.
            // GetRule and GetAcidPosition read back only that first character.
            IAminoAcid[] aminos = m_currentDD.GetAllAminoAcid();
            m_ArrCleavageRules = new CleavageRule[aminos.Length];
            int iCount = 0;
            foreach (IAminoAcid amino in aminos)
            {
                m_ArrCleavageRules[iCount] = new CleavageRule();
                m_ArrCleavageRules[iCount].AminoAcid = amino.AminoAcidSingleLetterSymbol + ": " + amino.AminoAcidName;
                iCount++;
            }
        }
        /// <summary>
        /// Checks if the given string contains alphanumeric or not
        /// </summary>
        /// <param name="strToCheck"></param>
        /// <returns></returns>
        public bool IsAlphaNumeric(string strToCheck)
        {
            // The pattern matches any character outside ASCII letters and digits, so the result is
            // true only when there is none; an empty string also returns true.
            Regex objAlphaNumericPattern = new Regex("[^a-zA-Z0-9]");
            return !objAlphaNumericPattern.IsMatch(strToCheck);
        }

        /// <summary>
        /// Loaded Event handler. To set Focus to list view control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReagentsDDUIControl_Load(object sender, EventArgs e)
        {
            // Focuses the list when the control loads.
            m_listViewReagents.Focus();
        }

        /// <summary>
        /// Keyup event for datagridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_dataGridRules_KeyUp(object sender, KeyEventArgs e)
        {
            // Shift+Space toggles the current cell from the keyboard, the same as a mouse click.
            if (e.KeyCode == Keys.Space && e.Shift)
                UpdateRule();
        }

        /// <summary>
        /// Mouseup event for datagridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_dataGridRules_MouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse-up in the grid toggles the current cell if it lies in a flag column, then
            // rechecks the reagent.
            UpdateRule();
            ValidateReagent();
        }

        /// <summary>
        /// For single selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_listViewReagents_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler can run with no item selected, as when the selection moves between
            // items; that case is ignored.
            if (m_listViewReagents.SelectedItems.Count > 0)
            {
                // Handlers are detached so that filling the boxes and the grid neither writes back
                // into the dictionary nor reruns validation.
                DisableEventHandlers();
                IReagent reagent = m_currentDD.GetReagent(m_listViewReagents.SelectedItems[0].Text);
                PopulateTextBoxes(reagent);
                SetCleavageRule(reagent.ReagentCleavageRule);
                CheckForChangesAndSetIconControls(reagent.ReagentName);
                EnableEventHandlers();
            }
        }

        /// <summary>
        /// Textbox text changed event - to get the new rule from the datagrid
        /// and to validate.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_textRule_TextChanged(object sender, EventArgs e)
        {
            // The rule box is read-only, so this runs when code sets its text, mainly
            // GetCleavageRule after a grid or exclude change. Only a custom reagent stores the new
            // rule, and its dictionary entry is then replaced.
            if (m_listViewReagents.SelectedIndices.Count > 0)
            {
                IReagent reagent = m_currentDD.GetReagent(m_listViewReagents.SelectedItems[0].Text);
                if (reagent.ReagentType == E_ITEMTYPE.Custom)
                {
                    reagent.ReagentCleavageRule = m_textRule.Text;
                    ModifyReagent(reagent.ReagentName, reagent);
                    // SetCleavageRule reloads the grid flags and exclude boxes from the stored
                    // rule, keeping them consistent with the text.
                    SetCleavageRule(reagent.ReagentCleavageRule);
                    CheckForChangesAndSetIconControls(reagent.ReagentName);
                    ValidateReagent();
                }
            }
        }

        /// <summary>
        /// Restore button event. Copies all the values from the original DD to the current DD.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonRestore_Click(object sender, EventArgs e)
        {
            // Deletes every custom reagent from the current dictionary, then adds every custom
            // reagent of the original. Presets are not touched.
            IReagent[] arrCurrentDDReagents = m_currentDD.GetAllReagent();
            IReagent[] arrOrgDDReagents = m_orgininalDD.GetAllReagent();

            foreach (IReagent currentDDReagent in arrCurrentDDReagents)
            {
                if (currentDDReagent.ReagentType == E_ITEMTYPE.Custom)
                {
                    m_currentDD.DeleteReagent(currentDDReagent.ReagentName);
                }
            }
            foreach (IReagent orgDDReagent in arrOrgDDReagents)
            {
                if (orgDDReagent.ReagentType == E_ITEMTYPE.Custom)
                {
                    m_currentDD.AddReagent(orgDDReagent);
                }
            }
            // The UI is rebuilt and the first item selected, which refreshes the boxes, grid and
            // icons for it.
            PopulateUIControl();
            m_listViewReagents.Items[0].Selected = true;
            CheckForChangesAndSetIconList();
        }

        /// <summary>
        /// To allow editing of user defined Reagent names
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonModify_Click(object sender, EventArgs e)
        {
            // Works like a double-click: label editing starts only for a custom reagent, and
            // AfterLabelEdit commits the new name.
            DisableEventHandlers();
            if (m_listViewReagents.SelectedItems.Count > 0)  // process this only if there are items selected
            {
                ListViewItem selectedItem = m_listViewReagents.SelectedItems[0];
                if (selectedItem != null)
                {
                    IReagent reagent = m_currentDD.GetReagent(selectedItem.Text);
                    if (reagent != null && reagent.ReagentType == E_ITEMTYPE.Custom)
                    {
                        m_listViewReagents.Focus();
                        m_listViewReagents.LabelEdit = true;
                        m_listViewReagents.SelectedItems[0].BeginEdit();
                    }
                }
            }
            EnableEventHandlers();
        }

        /// <summary>
        /// Checkbox event handler for exclusion.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxExclude_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds the rule from the grid and the new exclude state; writing it to m_textRule
            // stores it.
            GetCleavageRule();
        }

        /// <summary>
        /// textbox entry validation. Also allows saving of new values with out this one won't be
        /// able to save the reagent to mh file later
        /// The new ddobj is used by the action for undo and redo operation 
        /// (using the cleavage rule, formulaes, rulereagent name).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxFormula_Validating(object sender, CancelEventArgs e)
        {
            // Runs when a formula box loses focus. e.Cancel is never set, so focus moves on even
            // with an invalid formula; only the error icon and the groupBox1 lock from
            // ValidateReagent hold the user back.
            TextBox textBoxSender = sender as TextBox;
            string reagentName = string.Empty;
            IReagent reagent = null;
            try
            {
                if (m_listViewReagents.SelectedItems.Count > 0)
                {
                    reagentName = m_listViewReagents.SelectedItems[0].Text;
                    reagent = m_currentDD.GetReagent(reagentName);
                    // isError ends up true for a valid formula and for a blank one, and a blank
                    // text clears the stored formula.
                    bool isError = false;
                    if (textBoxSender.Text.Trim() != string.Empty)
                    {
                        ArrayList errorsColl = new ArrayList();
                        isError = SequenceFormula.ValidateSequenceFormula(textBoxSender.Text, ref errorsColl);
                    }
                    else
                        isError = true;
                    if (isError) // valid data
                    {
                        m_ErrorProvider.SetError(textBoxSender, string.Empty);
                        // The sender decides which of the four formulas receives the text.
                        if (textBoxSender == m_textBoxCGains)
                            reagent.ReagentCGainFormula = textBoxSender.Text;
                        else if (textBoxSender == m_textBoxCLoss)
                            reagent.ReagentCLossFormula = textBoxSender.Text;
                        else if (textBoxSender == m_textBoxNGains)
                            reagent.ReagentNGainFormula = textBoxSender.Text;
                        else if (textBoxSender == m_textBoxNLoss)
                            reagent.ReagentNLossFormula = textBoxSender.Text;

                        groupBox1.Enabled = true;
                        // Based on textbox click set the value in the UI.
                        ModifyReagent(reagentName, reagent);
                        m_ErrorProvider.SetError(textBoxSender, string.Empty);
                        CheckForChangesAndSetIconControls(reagentName);
                        ValidateReagent();
                    }
                    else
                    {
                        // An invalid formula is not stored, so the dictionary keeps its previous
                        // value.
                        m_ChangeProvider.SetError(textBoxSender, string.Empty);
                        m_ErrorProvider.SetError(textBoxSender, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
                        CheckForChangesAndSetIconControls(reagentName);
                        ValidateReagent();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while validating or storing is shown on the box as an invalid
                // formula.
                m_ChangeProvider.SetError(textBoxSender, string.Empty);
                m_ErrorProvider.SetError(textBoxSender, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
            }
        }

        /// <summary>
        /// To remove the selected item from the list view and the data dictionary
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonDelete_Click(object sender, EventArgs e)
        {
            // Only custom reagents are removed; a preset selection is ignored, and the Delete
            // button is already disabled for presets.
            if (m_listViewReagents.SelectedIndices.Count > 0)
            {
                int iIndex = m_listViewReagents.SelectedIndices[0];
                int count = m_listViewReagents.Items.Count;
                // this is to be done to get the Dd object.
                string reagentName = m_listViewReagents.SelectedItems[0].Text;
                if (m_currentDD.GetReagent(reagentName).ReagentType == E_ITEMTYPE.Custom)
                {
                    m_currentDD.DeleteReagent(reagentName);
                    m_listViewReagents.Items.RemoveAt(iIndex);
                    // When the last row is removed, the row before it is selected; otherwise the
                    // row that moved into the freed index is selected. Example: with 5 items,
                    // removing index 4 selects index 3, while removing index 2 selects the former
                    // item 3, now at index 2.
                    if (iIndex == (count - 1))
                        iIndex--;
                    m_listViewReagents.Items[iIndex].Selected = true;
                    m_listViewReagents.Items[iIndex].EnsureVisible();
                    CheckForChangesAndSetIconList();
                    m_listViewReagents.Focus();
                }
            }
        }

        /// <summary>
        /// Puts an empty line in the list view for the given user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonAdd_Click(object sender, EventArgs e)
        {
            // Inserts a blank row at the top and starts editing it. The reagent is created only in
            // AfterLabelEdit, once a valid name is entered, so the empty formulas and blank rule
            // shown here are not yet stored.
            DisableEventHandlers();
            m_listViewReagents.Focus();
            ListViewItem item = new ListViewItem("");
            item.ForeColor = CustomReagentColor;
            item.Text = "";
            m_textBoxCGains.Text = "";
            m_textBoxCLoss.Text = "";
            m_textBoxNGains.Text = "";
            m_textBoxNLoss.Text = "";
            // Handlers are detached, so setting these texts does not change the dictionary entry
            // of the reagent still selected.
            m_textRule.Text = m_emptyRule;
            m_listViewReagents.Items.Insert(0, item);
            m_listViewReagents.LabelEdit = true;
            m_listViewReagents.Items[0].BeginEdit();
            EnableEventHandlers();
        }

        /// <summary>
        /// Updates rule based on the click or selection
        /// </summary>
        private void UpdateRule()
        {
            int iColumn, iRow;
            bool bColumnBefore, bColumnAfter;

            // Toggles the before or after flag of the current grid row; a click in column 0
            // changes nothing.
            DataGridCell oCell = m_dataGridRules.CurrentCell;
            iColumn = oCell.ColumnNumber;
            iRow = m_dataGridRules.CurrentCell.RowNumber;

            object cellValue = m_dataGridRules[iRow, iColumn];

            if (iColumn == 1 || iColumn == 2)
            {
                if (iColumn == 1)
                {
                    bColumnBefore = m_ArrCleavageRules[iRow].IsPresentBeforeRule;
                    if (bColumnBefore)
                        m_ArrCleavageRules[iRow].IsPresentBeforeRule = false;
                    else
                        m_ArrCleavageRules[iRow].IsPresentBeforeRule = true;
                }
                else
                {
                    bColumnAfter = m_ArrCleavageRules[iRow].IsPresentAfterRule;
                    if (bColumnAfter)
                        m_ArrCleavageRules[iRow].IsPresentAfterRule = false;
                    else
                        m_ArrCleavageRules[iRow].IsPresentAfterRule = true;
                }
                m_dataGridRules.Refresh();
                // GetCleavageRule turns the flags into rule text and writes it to m_textRule,
                // whose TextChanged handler stores it.
                GetCleavageRule();
            }
        }
        /// <summary>
        /// Gets the rule based on the datagrid values selected.
        /// </summary>
        /// <returns></returns>
        private string GetRule()
        {
            // Builds the rule from the grid. Each ticked row adds its first letter, in sorted
            // order, to the before or after part. A part with every row ticked becomes m_allRule;
            // otherwise FormatRule shortens runs of consecutive letters. Example: before K and R
            // ticked, after P ticked and exclude 2 checked gives "[KR][^P]". With nothing ticked a
            // part becomes "[]", which ValidateRule rejects.
            int length = m_ArrCleavageRules.Length;
            string strOSingleRule = string.Empty;
            string strPSingleRule = string.Empty;

            string singleRule;

            for (int iCount = 0; iCount < length; iCount++)
            {
                CleavageRule rule = m_ArrCleavageRules[iCount];
                singleRule = rule.AminoAcid.Substring(0, 1);
                if (rule.IsPresentBeforeRule)
                    strOSingleRule = InsertSort(strOSingleRule, singleRule);
                if (rule.IsPresentAfterRule)
                    strPSingleRule = InsertSort(strPSingleRule, singleRule);
            }

            // A length equal to the row count means every row was ticked in that column.
            if (strOSingleRule.Length == length)
                strOSingleRule = m_allRule;
            else
                strOSingleRule = FormatRule(strOSingleRule); // "A-D-F"
            if (strPSingleRule.Length == length)
                strPSingleRule = m_allRule;
            else
                strPSingleRule = FormatRule(strPSingleRule); // "L-P-Z"
            if (m_checkBoxExclude1.Checked)
                strOSingleRule = m_negation + strOSingleRule;
            if (m_checkBoxExclude2.Checked)
                strPSingleRule = m_negation + strPSingleRule;
            strOSingleRule = m_openBracket + strOSingleRule + m_closeBracket;// [A-A-D]
            strPSingleRule = m_openBracket + strPSingleRule + m_closeBracket; //[L-P-Z]
            string strFinalRules = strOSingleRule + strPSingleRule; // "[A-A-D]+[L-P-Z]"
            return strFinalRules; //"[A-A-D][L-P-Z]"
        }
        /// <summary>
        /// Inserts the items in a sorted manner
        /// </summary>
        /// <param name="strRule"></param>
        /// <param name="strToInset"></param>
        /// <returns></returns>
        private string InsertSort(string strRule, string strToInset)
        {
            // Inserts the letter before the first character that compares greater, which keeps the
            // string sorted; an equal letter goes after the existing ones. Example: "AKR" with "D"
            // stops at index 1, because 'K' is greater, and returns "ADKR"; "Z" finds no greater
            // character and is appended.
            int length = strRule.Length;
            int iCount = 0;
            for (; iCount < length; iCount++)
            {
                string strChar = strRule.Substring(iCount, 1);
                if (string.Compare(strChar, strToInset) > 0)
                    break;
            }
            string strFinalRule = strRule.Insert(iCount, strToInset);
            return strFinalRule;
        }
        /// <summary>
        /// Formats the rule if any continuous alphabets are present.
        /// Eg. ABCDE -> A-E
        /// </summary>
        /// <param name="strRule"></param>
        /// <returns></returns>
        private string FormatRule(string strRule)
        {
            // Walks the sorted letters with a window from iTempFirst to iTempLast. A letter that
            // continues a run begun at the window's first letter adds '-' instead of itself; the
            // last letter of a run, or a letter that breaks the run, is written and starts a new
            // window. Example: "ABC" gives "A-C", "AB" stays "AB", and "ABCDEGK" gives "A---EGK"
            // before the second loop.
            int length = strRule.Length;
            char[] arrChars = strRule.ToCharArray();
            int iTempFirst = 0;
            int iTempLast = 0;
            int iCount = 0;
            string strFinalRule = string.Empty;
            char cNextElement, chItemOne, chItemSecond;
            for (int ii = 0; ii < length; ii++)
            {
                int iDiff = iTempLast - iTempFirst;  //iTempLast is always equal and greater than iTempFirst
                int valDiff;
                chItemOne = arrChars[iTempFirst];
                chItemSecond = arrChars[iTempLast];
                if ((iTempLast + 1) < length)
                    cNextElement = arrChars[iTempLast + 1];
                else
                    cNextElement = chItemSecond;
                switch (iDiff)
                {
                    case 0:
                        //Insert the last item as is.
                        strFinalRule = strFinalRule.Insert(iCount, Convert.ToString(chItemSecond));
                        iCount += 1;
                        iTempLast += 1;
                        break;
                    case 1:
                        // With the window one apart, a gap of 1 means the two letters are
                        // consecutive; the next letter then decides whether a run of three or more
                        // begins.
                        valDiff = chItemSecond - chItemOne;
                        if (iDiff == valDiff)
                        {
                            valDiff = cNextElement - chItemOne;
                            if ((iDiff + 1) == valDiff)
                            {
                                strFinalRule = strFinalRule.Insert(iCount, m_hypen);
                                iCount += 1;
                                iTempLast += 1;
                            }
                            else
                            {
                                strFinalRule = strFinalRule.Insert(iCount, Convert.ToString(chItemSecond));
                                iCount += 1;
                                iTempFirst = iTempLast;
                                iTempLast += 1;
                            }
                        }
                        else
                        {
                            strFinalRule = strFinalRule.Insert(iCount, Convert.ToString(chItemSecond));
                            iCount += 1;
                            iTempFirst = iTempLast;
                            iTempLast += 1;
                        }
                        break;
                    default:
                        // A hyphen just written means a run is in progress, so it continues only
                        // while the next letter is exactly iDiff + 1 after the run's first letter.
                        if (strFinalRule.Substring(iCount - 1, 1) == m_hypen)
                        {
                            valDiff = cNextElement - chItemOne;
                            if ((iDiff + 1) == valDiff)
                            {
                                strFinalRule = strFinalRule.Insert(iCount, m_hypen);
                                iCount += 1;
                                iTempLast += 1;
                            }
                            else
                            {
                                strFinalRule = strFinalRule.Insert(iCount, Convert.ToString(chItemSecond));
                                iCount += 1;
                                iTempFirst = iTempLast;
                                iTempLast += 1;
                            }
                        }
                        else
                        {
                            strFinalRule = strFinalRule.Insert(iCount, Convert.ToString(chItemSecond));
                            iCount += 1;
                            iTempFirst = iTempLast;
                            iTempLast += 1;
                        }
                        break;
                }
            }
            // The first loop writes exactly one character per input letter, so its result is as
            // long as the input. This loop removes each hyphen that is followed by another and
            // updates length as the string shrinks, which turns "A---EGK" into "A-EGK".
            arrChars = strFinalRule.ToCharArray();
            iCount = 0;
            while (iCount < length)
            {
                if (arrChars[iCount] == '-')
                {
                    while (arrChars[iCount + 1] == '-')
                    {
                        strFinalRule = strFinalRule.Remove(iCount, 1);
                        arrChars = strFinalRule.ToCharArray();
                    }
                    length = strFinalRule.Length;
                }
                iCount += 1;
            }
            return strFinalRule;
        }

        /// <summary>
        /// Sets the rule based on the rule parsing
        /// </summary>
        /// <param name="rule"></param>
        private void SetCleavageRule(string rule)
        {
            // Loads a rule into the grid flags and exclude boxes and shows it in m_textRule. Every
            // flag and both boxes are cleared first, so nothing from the previously shown reagent
            // remains; an empty rule leaves them all cleared.
            Trace.WriteLine("In ControlDigest: SetCleavageRule");
            try
            {
                m_textRule.Text = rule;
                // setting the initial values to false
                for (int i = 0, length = m_ArrCleavageRules.Length; i < length; i++)
                {
                    m_ArrCleavageRules[i].IsPresentAfterRule = false;
                    m_ArrCleavageRules[i].IsPresentBeforeRule = false;
                }
                m_checkBoxExclude1.Checked = false;
                m_checkBoxExclude2.Checked = false;

                if (rule == string.Empty)
                {
                    m_dataGridRules.Refresh();
                    return;
                }

                char[] seps = new char[1];
                seps[0] = ']';
                // Splitting "[A-Y][A-Y]" at the first ']' gives "[A-Y" and "[A-Y]", and the
                // bracket is added back so both parts have the same "[...]" shape. A non-empty
                // rule must contain ']', or strRules[1] does not exist.
                string[] strRules = rule.Split(seps, 2);
                strRules[0] = strRules[0] + m_closeBracket;
                SetPrimaryRule(strRules[0]);
                SetSecondaryRule(strRules[1]);
                m_dataGridRules.Refresh();
            }
            finally
            {
                Trace.WriteLine("Exit ControlDigest: SetCleavageRule");
            }
        }
        /// <summary>
        /// set the secondary rule based on the given secondary rule
        /// </summary>
        /// <param name="secondaryRule"></param>
        private void SetSecondaryRule(string secondaryRule)
        {
            // Reads every character after '[', including the closing ']', which matches no row and
            // is skipped. A leading '^' checks exclude box 2, a letter sets its row's after flag,
            // and a '-' sets the letters strictly between its neighbours, which are set as letters
            // in their own turn. Example: "[^A-D]" checks the box and sets A, then B and C for the
            // hyphen, then D.
            int length = secondaryRule.Length - 1;
            char[] charArr = secondaryRule.ToCharArray(1, length);
            for (int iCount = 0; iCount < length; iCount++)
            {
                if (iCount == 0 && (Convert.ToString(charArr[iCount]) == m_negation))
                {
                    m_checkBoxExclude2.Checked = true;
                }
                else if (Convert.ToString(charArr[iCount]) == m_hypen)
                {
                    char first = charArr[iCount - 1];
                    first++;
                    char lastOne = charArr[iCount + 1];

                    for (char ii = first; ii < lastOne; ii++)
                    {
                        int pos = GetAcidPosition(ii);
                        if (pos > -1)
                            m_ArrCleavageRules[pos].IsPresentAfterRule = true;
                    }
                }
                else
                {
                    int pos = GetAcidPosition(charArr[iCount]);
                    if (pos > -1)
                        m_ArrCleavageRules[pos].IsPresentAfterRule = true;
                }
            }
        }
        /// <summary>
        /// set the primary rule based on the given primary rule
        /// </summary>
        /// <param name="primaryRule"></param>
        private void SetPrimaryRule(string primaryRule)
        {
            // Parses like SetSecondaryRule, but for the before flags and exclude box 1. Here a '-'
            // range starts at the letter before it, already set, and stops before the letter after
            // it. Example: "[KR]" sets the before flags of K and R.
            int length = primaryRule.Length - 1;
            char[] charArr = primaryRule.ToCharArray(1, length);
            for (int iCount = 0; iCount < length; iCount++)
            {
                if (iCount == 0 && (Convert.ToString(charArr[iCount]) == m_negation))
                {
                    m_checkBoxExclude1.Checked = true;
                }
                else if (Convert.ToString(charArr[iCount]) == m_hypen)
                {
                    char first = charArr[iCount - 1];
                    char lastOne = charArr[iCount + 1];

                    for (char ii = first; ii < lastOne; ii++)
                    {
                        int pos = GetAcidPosition(ii);
                        if (pos > -1)
                            m_ArrCleavageRules[pos].IsPresentBeforeRule = true;
                    }
                }
                else
                {
                    int pos = GetAcidPosition(charArr[iCount]);
                    if (pos > -1)
                        m_ArrCleavageRules[pos].IsPresentBeforeRule = true;
                }
            }
        }
        /// <summary>
        /// Gets the position of the given amino acid in a sorted single alphabet manner
        /// </summary>
        /// <param name="chSingleLetter"></param>
        /// <returns></returns>
        private int GetAcidPosition(char chSingleLetter)
        {
            // Linear search for the first row whose AminoAcid text starts with the given letter;
            // returns -1 when no row does, for example for ']'.
            int length = m_ArrCleavageRules.Length;
            int loc = -1;
            for (int i = 0; i < length; i++)
            {
                string single = m_ArrCleavageRules[i].AminoAcid.Substring(0, 1);
                if (string.Compare(single, Convert.ToString(chSingleLetter)) == 0)
                {
                    loc = i;
                    break;
                }
            }
            return loc;
        }
        /// <summary>
        /// Gets the rule and updates the UI
        /// </summary>
        private void GetCleavageRule()
        {
            // Requires a selected list item. Setting m_textRule.Text raises TextChanged while
            // handlers are attached, and that is how the new rule reaches the reagent and the
            // dictionary.
            string rule = GetRule();
            m_textRule.Text = rule;
            int iCount = m_listViewReagents.SelectedIndices[0];
            m_textRule.Text = rule;
        }

        /// <summary>
        /// Check to see if the rule contains "[]".
        /// </summary>
        /// <param name="strRule"></param>
        /// <returns></returns>
        private bool ValidateRule(string strRule)
        {
            // 6 is the minimum value for the rule else there is something wrong
            if (strRule.Length < 6)
                return false;
            // Example: "[A-Y][A-Y]" splits into "[A-Y" and "[A-Y]", leaving "A-Y" as both parts,
            // so it passes. The second piece loses its first and last characters. A part that is
            // empty, only '^', or '^' followed by the whole range A-Y fails, so "[^A-Y][K]" is
            // rejected.
            char[] seps = new char[1];
            seps[0] = ']';
            string[] strArr = strRule.Split(seps, 2);
            string strPrimary = strArr[0].Substring(1);
            string strSecondary = strArr[1].Substring(1, (strArr[1].Length - 2));
            if (strPrimary == string.Empty || strSecondary == string.Empty ||
                (strPrimary == m_negation) || (strSecondary == m_negation) ||
                    (strPrimary == (m_negation + m_allRule)) || (strSecondary == (m_negation + m_allRule)))
                return false;
            return true;
        }

        /// <summary>
        /// Disposes the component container created for the designer, then lets the base class
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. groupBox1 holds the reagent list and the Restore, Add, Modify and
        /// Delete buttons, which ValidateReagent locks together; groupBox4 holds the rule grid, the
        /// exclude boxes and the read-only rule text. The list allows one selection and sorts
        /// ascending. The inherited icon providers are initialised alongside the controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReagentsDDUIControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_buttonRestore = new System.Windows.Forms.Button();
            this.m_listViewReagents = new System.Windows.Forms.ListView();
            this.m_columnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.m_buttonAdd = new System.Windows.Forms.Button();
            this.m_buttonModify = new System.Windows.Forms.Button();
            this.m_buttonDelete = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_textBoxNGains = new System.Windows.Forms.TextBox();
            this.m_textBoxNLoss = new System.Windows.Forms.TextBox();
            this.m_LblNLoss = new System.Windows.Forms.Label();
            this.m_LblNGains = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_textBoxCGains = new System.Windows.Forms.TextBox();
            this.m_textBoxCLoss = new System.Windows.Forms.TextBox();
            this.m_LblCLoss = new System.Windows.Forms.Label();
            this.m_LblCGains = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lblExclude = new System.Windows.Forms.Label();
            this.m_checkBoxExclude2 = new System.Windows.Forms.CheckBox();
            this.m_checkBoxExclude1 = new System.Windows.Forms.CheckBox();
            this.m_dataGridRules = new System.Windows.Forms.DataGrid();
            this.m_textRule = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridRules)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_buttonRestore);
            this.groupBox1.Controls.Add(this.m_listViewReagents);
            this.groupBox1.Controls.Add(this.m_buttonAdd);
            this.groupBox1.Controls.Add(this.m_buttonModify);
            this.groupBox1.Controls.Add(this.m_buttonDelete);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_buttonRestore
            // 
            resources.ApplyResources(this.m_buttonRestore, "m_buttonRestore");
            this.m_buttonRestore.Name = "m_buttonRestore";
            this.m_buttonRestore.UseVisualStyleBackColor = true;
            // 
            // m_listViewReagents
            // 
            this.m_listViewReagents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnHeader});
            this.m_listViewReagents.FullRowSelect = true;
            this.m_listViewReagents.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_listViewReagents.HideSelection = false;
            this.m_ChangeProvider.SetIconAlignment(this.m_listViewReagents, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_listViewReagents.IconAlignment"))));
            resources.ApplyResources(this.m_listViewReagents, "m_listViewReagents");
            this.m_listViewReagents.MultiSelect = false;
            this.m_listViewReagents.Name = "m_listViewReagents";
            this.m_listViewReagents.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_listViewReagents.UseCompatibleStateImageBehavior = false;
            this.m_listViewReagents.View = System.Windows.Forms.View.Details;
            // 
            // m_columnHeader
            // 
            resources.ApplyResources(this.m_columnHeader, "m_columnHeader");
            // 
            // m_buttonAdd
            // 
            resources.ApplyResources(this.m_buttonAdd, "m_buttonAdd");
            this.m_buttonAdd.Name = "m_buttonAdd";
            this.m_buttonAdd.UseVisualStyleBackColor = true;
            // 
            // m_buttonModify
            // 
            resources.ApplyResources(this.m_buttonModify, "m_buttonModify");
            this.m_buttonModify.Name = "m_buttonModify";
            this.m_buttonModify.UseVisualStyleBackColor = true;
            // 
            // m_buttonDelete
            // 
            resources.ApplyResources(this.m_buttonDelete, "m_buttonDelete");
            this.m_buttonDelete.Name = "m_buttonDelete";
            this.m_buttonDelete.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_textBoxNGains);
            this.groupBox2.Controls.Add(this.m_textBoxNLoss);
            this.groupBox2.Controls.Add(this.m_LblNLoss);
            this.groupBox2.Controls.Add(this.m_LblNGains);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_textBoxNGains
            // 
            this.m_WarningProvider.SetIconAlignment(this.m_textBoxNGains, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxNGains.IconAlignment"))));
            this.m_ErrorProvider.SetIconAlignment(this.m_textBoxNGains, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxNGains.IconAlignment1"))));
            resources.ApplyResources(this.m_textBoxNGains, "m_textBoxNGains");
            this.m_textBoxNGains.Name = "m_textBoxNGains";
            // 
            // m_textBoxNLoss
            // 
            this.m_ChangeProvider.SetIconAlignment(this.m_textBoxNLoss, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxNLoss.IconAlignment"))));
            this.m_WarningProvider.SetIconAlignment(this.m_textBoxNLoss, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxNLoss.IconAlignment1"))));
            this.m_ErrorProvider.SetIconAlignment(this.m_textBoxNLoss, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxNLoss.IconAlignment2"))));
            resources.ApplyResources(this.m_textBoxNLoss, "m_textBoxNLoss");
            this.m_textBoxNLoss.Name = "m_textBoxNLoss";
            // 
            // m_LblNLoss
            // 
            resources.ApplyResources(this.m_LblNLoss, "m_LblNLoss");
            this.m_LblNLoss.Name = "m_LblNLoss";
            // 
            // m_LblNGains
            // 
            resources.ApplyResources(this.m_LblNGains, "m_LblNGains");
            this.m_LblNGains.Name = "m_LblNGains";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_textBoxCGains);
            this.groupBox3.Controls.Add(this.m_textBoxCLoss);
            this.groupBox3.Controls.Add(this.m_LblCLoss);
            this.groupBox3.Controls.Add(this.m_LblCGains);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // m_textBoxCGains
            // 
            this.m_WarningProvider.SetIconAlignment(this.m_textBoxCGains, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxCGains.IconAlignment"))));
            this.m_ErrorProvider.SetIconAlignment(this.m_textBoxCGains, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxCGains.IconAlignment1"))));
            resources.ApplyResources(this.m_textBoxCGains, "m_textBoxCGains");
            this.m_textBoxCGains.Name = "m_textBoxCGains";
            // 
            // m_textBoxCLoss
            // 
            this.m_ChangeProvider.SetIconAlignment(this.m_textBoxCLoss, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxCLoss.IconAlignment"))));
            this.m_WarningProvider.SetIconAlignment(this.m_textBoxCLoss, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxCLoss.IconAlignment1"))));
            this.m_ErrorProvider.SetIconAlignment(this.m_textBoxCLoss, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textBoxCLoss.IconAlignment2"))));
            resources.ApplyResources(this.m_textBoxCLoss, "m_textBoxCLoss");
            this.m_textBoxCLoss.Name = "m_textBoxCLoss";
            // 
            // m_LblCLoss
            // 
            resources.ApplyResources(this.m_LblCLoss, "m_LblCLoss");
            this.m_LblCLoss.Name = "m_LblCLoss";
            // 
            // m_LblCGains
            // 
            resources.ApplyResources(this.m_LblCGains, "m_LblCGains");
            this.m_LblCGains.Name = "m_LblCGains";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lblExclude);
            this.groupBox4.Controls.Add(this.m_checkBoxExclude2);
            this.groupBox4.Controls.Add(this.m_checkBoxExclude1);
            this.groupBox4.Controls.Add(this.m_dataGridRules);
            this.groupBox4.Controls.Add(this.m_textRule);
            this.groupBox4.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // lblExclude
            // 
            resources.ApplyResources(this.lblExclude, "lblExclude");
            this.lblExclude.Name = "lblExclude";
            // 
            // m_checkBoxExclude2
            // 
            resources.ApplyResources(this.m_checkBoxExclude2, "m_checkBoxExclude2");
            this.m_checkBoxExclude2.Name = "m_checkBoxExclude2";
            this.m_checkBoxExclude2.UseVisualStyleBackColor = true;
            // 
            // m_checkBoxExclude1
            // 
            resources.ApplyResources(this.m_checkBoxExclude1, "m_checkBoxExclude1");
            this.m_checkBoxExclude1.Name = "m_checkBoxExclude1";
            this.m_checkBoxExclude1.UseVisualStyleBackColor = true;
            // 
            // m_dataGridRules
            // 
            this.m_dataGridRules.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_dataGridRules.CaptionBackColor = System.Drawing.SystemColors.Control;
            this.m_dataGridRules.CaptionVisible = false;
            this.m_dataGridRules.ColumnHeadersVisible = false;
            this.m_dataGridRules.DataMember = "";
            this.m_dataGridRules.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.m_dataGridRules, "m_dataGridRules");
            this.m_dataGridRules.Name = "m_dataGridRules";
            this.m_dataGridRules.RowHeadersVisible = false;
            // 
            // m_textRule
            // 
            this.m_WarningProvider.SetIconAlignment(this.m_textRule, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textRule.IconAlignment"))));
            this.m_ChangeProvider.SetIconAlignment(this.m_textRule, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textRule.IconAlignment1"))));
            this.m_ErrorProvider.SetIconAlignment(this.m_textRule, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_textRule.IconAlignment2"))));
            resources.ApplyResources(this.m_textRule, "m_textRule");
            this.m_textRule.Name = "m_textRule";
            this.m_textRule.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "ReagentsDDUIControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.groupBox4, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridRules)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
