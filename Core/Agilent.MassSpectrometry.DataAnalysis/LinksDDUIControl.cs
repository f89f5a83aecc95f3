/*
 * Provides a WinForms editor for the links of a chemistry data dictionary: a sorted list of link
 * names, plus the selected link's loss and gain formulas, delta and average masses, and
 * specificity. SetDataDictionary supplies an original and a current dictionary. Edits are written
 * only to the current one; the original is read to flag changed fields with change icons and to
 * restore custom links. Preset links appear black and read-only, while custom links appear green
 * and can be added, renamed, edited and deleted. Programmatic control updates are wrapped in
 * DisableEventHandlers/EnableEventHandlers so that selections and text they set do not re-enter
 * the handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Resources;
using System.Globalization;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win.UltraWinTree;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class LinksDDUIControl : BaseDDUIControl, IDDUIControl
    {
        /// <summary>
        /// Colours distinguish editable custom links from read-only preset links in the list. New
        /// placeholder items also get the custom colour.
        /// </summary>
        internal static readonly Color CustomLinkColor = Color.Green;
        internal static readonly Color PresetLinkColor = Color.Black;

        /// <summary>
        /// Maps a link's new name to its name before the last rename. CheckForChangesAndSetIcon
        /// uses it to look up the matching link in the original dictionary under its old name.
        /// </summary>
        private Dictionary<string, string> linkNameMapping;
        private System.ComponentModel.IContainer components;
        private GroupBox m_grpboxLinks;
        private ListView m_listViewLinks;
        private ColumnHeader m_columnHeaderLinks;
        private Button m_buttonRestore;
        private Button m_buttonEdit;
        private Button m_buttonDelete;
        private Button m_buttonAdd;
        private GroupBox m_grpBoxChemistry;
        private TextBox m_textBoxDeltaMass;
        private TextBox m_textBoxGains;
        private TextBox m_textBoxLosses;
        private Label m_lblLosses;
        private Label m_lblGains;
        private Label m_lblDeltaMass;
        private GroupBox m_grpBoxSpecificity;
        private ComboBox m_comboBoxSpecificity;
        private TextBox m_textBoxAvgMass;
        private Label m_lblAvgMass;

        public LinksDDUIControl()
        {
            this.InitializeComponent();
            // Makes the single header-less column as wide as the list. The ClientSizeChanged
            // handler keeps the width matched afterwards.
            this.m_columnHeaderLinks.Width = this.m_listViewLinks.ClientSize.Width;
            Bitmap deleteImage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.DELETE;
            deleteImage.MakeTransparent();
            this.m_buttonDelete.Image = deleteImage;
            Bitmap editImage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Edit;
            editImage.MakeTransparent();
            this.m_buttonEdit.Image = editImage;
            Bitmap restoreImage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Restore;
            restoreImage.MakeTransparent();
            this.m_buttonRestore.Image = restoreImage;
            this.linkNameMapping = new Dictionary<string, string>();
            ToolTip toolTip = new ToolTip();
            // Tooltips stay 5000 ms and appear after 1000 ms.
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.ShowAlways = true;
            toolTip.SetToolTip(this.m_buttonAdd, BaseUtilities.GetResourceString("LinkDDUI_AddNewLink", true));
            toolTip.SetToolTip(this.m_buttonDelete, BaseUtilities.GetResourceString("LinkDDUI_DelSelLink", true));
            toolTip.SetToolTip(this.m_buttonEdit, BaseUtilities.GetResourceString("LinkDDUI_RenameLink", true));
            toolTip.SetToolTip(this.m_buttonRestore, BaseUtilities.GetResourceString("LinkDDUI_RestoreCurrToOrigVal", true));
            // Handlers are attached only after all setup, so none of the initial assignments fire
            // them.
            this.EnableEventHandlers();
            this.Load += new EventHandler(this.LinksDDUIControl_Load);
            this.m_listViewLinks.Focus();
        }

        public void RestoreDataDictionary()
        {
        }

        /// <summary>
        /// A null argument keeps the dictionary already held, so either one can be replaced alone.
        /// The UI is always rebuilt from whatever current dictionary results.
        /// </summary>
        public void SetDataDictionary(IChemDataDictionary orginialDD, IChemDataDictionary currentDD)
        {
            if (orginialDD != null)
            {
                this.m_orgininalDD = orginialDD;
            }
            if (currentDD != null)
            {
                this.m_currentDD = currentDD;
            }
            this.PopulateUIControl();
        }

        /// <summary>
        /// Rebuilds the list, specificity choices and detail fields from the current dictionary,
        /// with handlers detached so that selecting the first item does not run the edit and
        /// validation path. It indexes Items[0] directly, so it expects the current dictionary to
        /// hold at least one link. Restore starts disabled, because a fresh load counts as
        /// unchanged.
        /// </summary>
        private void PopulateUIControl()
        {
            this.DisableEventHandlers();
            if (this.m_currentDD != null)
            {
                ILink[] allLink = this.m_currentDD.GetAllLink();
                this.FillLinks(ref allLink);
                this.m_listViewLinks.Items[0].Selected = true;
                this.m_listViewLinks.Items[0].EnsureVisible();
                this.FillSpecificityAcid();
                this.FillOtherControls();
                this.m_buttonRestore.Enabled = false;
                this.m_listViewLinks.Focus();
                this.m_buttonAdd.Enabled = true;
            }
            this.EnableEventHandlers();
        }

        /// <summary>
        /// Sorts the array in place with LInksNameComparer, then recreates one list item per link.
        /// Each item is coloured by whether the link is preset or custom.
        /// </summary>
        private void FillLinks(ref ILink[] arrLinks)
        {
            LInksNameComparer comparer = new LInksNameComparer();
            Array.Sort<ILink>(arrLinks, comparer);
            this.m_listViewLinks.Items.Clear();
            for (int i = 0; i < arrLinks.Length; i++)
            {
                ListViewItem item = new ListViewItem();
                item.Text = arrLinks[i].LinkName;
                if (arrLinks[i].LinkType == E_ITEMTYPE.ePreset)
                {
                    item.ForeColor = PresetLinkColor;
                }
                else
                {
                    item.ForeColor = CustomLinkColor;
                }
                this.m_listViewLinks.Items.Add(item);
            }
        }

        /// <summary>
        /// Builds the specificity entries as "symbol:name", for example "K:" followed by the name.
        /// Entries whose symbol is "$" or "^" show only the name. FillOtherControls later finds the
        /// entry for a link by prefix match against this text.
        /// </summary>
        private void FillSpecificityAcid()
        {
            IAminoAcid[] allAminoAcid = this.m_currentDD.GetAllAminoAcid();
            this.m_comboBoxSpecificity.Items.Clear();
            for (int i = 0; i < allAminoAcid.Length; i++)
            {
                if ((allAminoAcid[i].AminoAcidSingleLetterSymbol == "$") || (allAminoAcid[i].AminoAcidSingleLetterSymbol == "^"))
                {
                    this.m_comboBoxSpecificity.Items.Add(allAminoAcid[i].AminoAcidName);
                }
                else
                {
                    this.m_comboBoxSpecificity.Items.Add(allAminoAcid[i].AminoAcidSingleLetterSymbol + ":" + allAminoAcid[i].AminoAcidName);
                }
            }
        }

        /// <summary>
        /// Shows the details of the selected item, if any; with nothing selected the detail fields
        /// keep their previous contents.
        /// </summary>
        private void FillOtherControls()
        {
            if (this.m_listViewLinks.SelectedItems.Count > 0)
            {
                ListViewItem item = this.m_listViewLinks.SelectedItems[0];
                if (item != null)
                {
                    this.FillOtherControls(item.Text);
                }
            }
        }

        /// <summary>
        /// Loads one link's details by name, and does nothing for an empty or unknown name. Preset
        /// links lock the formula boxes, Delete, Edit and the specificity combo; custom links
        /// unlock them.
        /// </summary>
        private void FillOtherControls(string linkName)
        {
            if ((linkName != null) && (linkName != string.Empty))
            {
                ILink link = this.m_currentDD.GetLink(linkName);
                if (link != null)
                {
                    if (link.LinkType == E_ITEMTYPE.ePreset)
                    {
                        this.m_textBoxLosses.ReadOnly = true;
                        this.m_textBoxGains.ReadOnly = true;
                        this.m_buttonDelete.Enabled = false;
                        this.m_comboBoxSpecificity.Enabled = false;
                        this.m_buttonEdit.Enabled = false;
                    }
                    else
                    {
                        this.m_textBoxLosses.ReadOnly = false;
                        this.m_textBoxGains.ReadOnly = false;
                        this.m_buttonDelete.Enabled = true;
                        this.m_comboBoxSpecificity.Enabled = true;
                        this.m_buttonEdit.Enabled = true;
                    }
                    this.m_textBoxLosses.Text = link.LinkLossFormula;
                    this.m_textBoxGains.Text = link.LinkGainFormula;
                    // Masses are shown with six decimals, so 1.5 appears as "1.500000".
                    this.m_textBoxDeltaMass.Text = string.Format("{0:F6}", link.LinkDeltaMass);
                    this.m_textBoxAvgMass.Text = string.Format("{0:F6}", link.LinkDeltaAvgMass);
                    string linkSpecificity = link.LinkSpecificity;
                    // Selects the first combo entry whose text starts with the stored specificity.
                    // If no entry matches, the previous selection stays.
                    for (int i = 0; i < this.m_comboBoxSpecificity.Items.Count; i++)
                    {
                        if (this.m_comboBoxSpecificity.Items[i].ToString().StartsWith(linkSpecificity))
                        {
                            this.m_comboBoxSpecificity.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must stay the mirror of DisableEventHandlers. Each Enable call after a Disable restores
        /// exactly one subscription per event.
        /// </summary>
        private void EnableEventHandlers()
        {
            this.m_listViewLinks.SelectedIndexChanged += new EventHandler(this.m_listViewLinks_SelectedIndexChanged);
            this.m_listViewLinks.ClientSizeChanged += new EventHandler(this.m_listViewLinks_ClientSizeChanged);
            this.m_textBoxLosses.Validating += new CancelEventHandler(this.m_textBoxLosses_Validating);
            this.m_textBoxGains.Validating += new CancelEventHandler(this.m_textBoxGains_Validating);
            this.m_listViewLinks.AfterLabelEdit += new LabelEditEventHandler(this.m_listViewLinks_AfterLabelEdit);
            this.m_listViewLinks.DoubleClick += new EventHandler(this.m_listViewLinks_DoubleClick);
            this.m_comboBoxSpecificity.SelectedIndexChanged += new EventHandler(this.m_comboBoxSpecificity_SelectedIndexChanged);
            this.m_buttonAdd.Click += new EventHandler(this.m_buttonAdd_Click);
            this.m_buttonEdit.Click += new EventHandler(this.m_buttonEdit_Click);
            this.m_buttonDelete.Click += new EventHandler(this.m_buttonDelete_Click);
            this.m_buttonRestore.Click += new EventHandler(this.m_buttonRestore_Click);
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegate equality compares target and
        /// method, so it detaches the matching handler added by EnableEventHandlers.
        /// </summary>
        private void DisableEventHandlers()
        {
            this.m_listViewLinks.SelectedIndexChanged -= new EventHandler(this.m_listViewLinks_SelectedIndexChanged);
            this.m_listViewLinks.ClientSizeChanged -= new EventHandler(this.m_listViewLinks_ClientSizeChanged);
            this.m_textBoxLosses.Validating -= new CancelEventHandler(this.m_textBoxLosses_Validating);
            this.m_textBoxGains.Validating -= new CancelEventHandler(this.m_textBoxGains_Validating);
            this.m_listViewLinks.AfterLabelEdit -= new LabelEditEventHandler(this.m_listViewLinks_AfterLabelEdit);
            this.m_listViewLinks.DoubleClick -= new EventHandler(this.m_listViewLinks_DoubleClick);
            this.m_comboBoxSpecificity.SelectedIndexChanged -= new EventHandler(this.m_comboBoxSpecificity_SelectedIndexChanged);
            this.m_buttonAdd.Click -= new EventHandler(this.m_buttonAdd_Click);
            this.m_buttonEdit.Click -= new EventHandler(this.m_buttonEdit_Click);
            this.m_buttonDelete.Click -= new EventHandler(this.m_buttonDelete_Click);
            this.m_buttonRestore.Click -= new EventHandler(this.m_buttonRestore_Click);
        }

        /// <summary>
        /// Clears the icons on the three editable fields, then compares the selected link with its
        /// original counterpart. Each differing field gets a change icon whose text gives the
        /// original value, or says the original was empty. A link with no original counterpart,
        /// such as a newly added one, gets no field icons.
        /// </summary>
        private void CheckForChangesAndSetIcon()
        {
            if (this.m_currentDD != null)
            {
                this.ClearIcons(this.m_textBoxLosses);
                this.ClearIcons(this.m_textBoxGains);
                this.ClearIcons(this.m_comboBoxSpecificity);
                // Requires a selected item. Callers invoke this only after checking
                // SelectedItems.Count.
                ILink link = this.m_currentDD.GetLink(this.m_listViewLinks.SelectedItems[0].Text);
                // If the link was renamed, the original dictionary knows it by its old name. The
                // name is replaced with the mapped old name before the lookup.
                if (this.linkNameMapping.ContainsKey(link.LinkName))
                {
                    link.LinkName = this.linkNameMapping[link.LinkName];
                }
                ILink originalLink = this.m_orgininalDD.GetLink(link.LinkName);
                if (originalLink != null)
                {
                    if (!link.LinkLossFormula.Equals(originalLink.LinkLossFormula))
                    {
                        if (originalLink.LinkLossFormula == string.Empty)
                        {
                            this.m_ChangeProvider.SetError(this.m_textBoxLosses, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty", true));
                        }
                        else
                        {
                            this.m_ChangeProvider.SetError(this.m_textBoxLosses, BaseUtilities.GetResourceString("ValueChange_OrigWas", true) + originalLink.LinkLossFormula);
                        }
                        this.m_ChangeProvider.SetError(this.m_listViewLinks, BaseUtilities.GetResourceString("ValueChange", true));
                    }
                    if (!link.LinkGainFormula.Equals(originalLink.LinkGainFormula))
                    {
                        if (originalLink.LinkGainFormula == string.Empty)
                        {
                            this.m_ChangeProvider.SetError(this.m_textBoxGains, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty", true));
                        }
                        else
                        {
                            this.m_ChangeProvider.SetError(this.m_textBoxGains, BaseUtilities.GetResourceString("ValueChange_OrigWas", true) + originalLink.LinkGainFormula);
                        }
                        this.m_ChangeProvider.SetError(this.m_listViewLinks, BaseUtilities.GetResourceString("ValueChange", true));
                    }
                    if (!link.LinkSpecificity.Equals(originalLink.LinkSpecificity))
                    {
                        if (originalLink.LinkSpecificity == string.Empty)
                        {
                            this.m_ChangeProvider.SetError(this.m_comboBoxSpecificity, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty", true));
                        }
                        else
                        {
                            this.m_ChangeProvider.SetError(this.m_comboBoxSpecificity, BaseUtilities.GetResourceString("ValueChange_OrigWas", true) + originalLink.LinkSpecificity);
                        }
                        this.m_ChangeProvider.SetError(this.m_listViewLinks, BaseUtilities.GetResourceString("ValueChange", true));
                    }
                }
                // Drops the list-level marks set above. The list icon is then restored either from
                // the overall change message, or from the list-wide comparison when that message
                // is empty.
                this.ClearIcons(this.m_listViewLinks);
                IIndicatorIcon indicator = this;
                if (indicator != null)
                {
                    if (indicator.ChangeMessage != string.Empty)
                    {
                        this.m_ChangeProvider.SetError(this.m_listViewLinks, BaseUtilities.GetResourceString("ValueChange", true));
                        this.m_buttonRestore.Enabled = true;
                    }
                    else
                    {
                        this.CheckForChangesInLinkList();
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the set of custom links differs from the original. Any difference in
        /// count marks a change. Otherwise both sets are sorted the same way and compared pairwise
        /// by name, gain, loss and specificity. Example: current {B, C} against original {A, B}
        /// compares B with A first, so it is marked changed. Restore is enabled exactly when a
        /// change message exists.
        /// </summary>
        private void CheckForChangesInLinkList()
        {
            this.ClearIcons(this.m_listViewLinks);
            ILink[] currentLinks = Array.FindAll<ILink>(this.m_currentDD.GetAllLink(), lnk => lnk.LinkType == E_ITEMTYPE.eCustom);
            ILink[] originalLinks = Array.FindAll<ILink>(this.m_orgininalDD.GetAllLink(), lnk => lnk.LinkType == E_ITEMTYPE.eCustom);
            if (currentLinks.Length != originalLinks.Length)
            {
                this.m_ChangeProvider.SetError(this.m_listViewLinks, BaseUtilities.GetResourceString("ValueChange", true));
            }
            else
            {
                bool linksChanged = false;
                LInksNameComparer comparer = new LInksNameComparer();
                Array.Sort<ILink>(currentLinks, comparer);
                Array.Sort<ILink>(originalLinks, comparer);
                for (int i = 0; i < currentLinks.Length; i++)
                {
                    if ((currentLinks[i].LinkType == E_ITEMTYPE.eCustom) && (((currentLinks[i].LinkName != originalLinks[i].LinkName) || (currentLinks[i].LinkGainFormula != originalLinks[i].LinkGainFormula)) || ((currentLinks[i].LinkLossFormula != originalLinks[i].LinkLossFormula) || (currentLinks[i].LinkSpecificity != originalLinks[i].LinkSpecificity))))
                    {
                        linksChanged = true;
                        break;
                    }
                }
                if (linksChanged)
                {
                    this.m_ChangeProvider.SetError(this.m_listViewLinks, BaseUtilities.GetResourceString("ValueChange", true));
                }
            }
            IIndicatorIcon indicator = this;
            if (indicator != null)
            {
                if (indicator.ChangeMessage != string.Empty)
                {
                    this.m_buttonRestore.Enabled = true;
                }
                else
                {
                    this.m_buttonRestore.Enabled = false;
                }
            }
            // When the links group box is disabled by an invalid formula, the list reports Enabled
            // as false through its parent. Its change icon is then removed so that only the error
            // icon shows.
            if (!this.m_listViewLinks.Enabled)
            {
                this.ClearIcons(this.m_listViewLinks);
            }
        }

        /// <summary>
        /// Re-checks both formula boxes for a selected custom link. Each invalid, non-empty formula
        /// gets an error icon, disables the links group box and disables Restore. This keeps the
        /// user on the current link until the formula is corrected. Empty formulas are accepted.
        /// </summary>
        private void ValidateLinks()
        {
            if ((this.m_listViewLinks.SelectedItems.Count > 0) && (this.m_currentDD.GetLink(this.m_listViewLinks.SelectedItems[0].Text).LinkType == E_ITEMTYPE.eCustom))
            {
                ArrayList invalidElements = new ArrayList();
                bool isValid = false;
                if (this.m_textBoxGains.Text != string.Empty)
                {
                    isValid = SequenceFormula.ValidateSequenceFormula(this.m_textBoxGains.Text, ref invalidElements);
                    if (!isValid)
                    {
                        this.ClearIcons(this.m_textBoxGains);
                        this.ClearIcons(this.m_listViewLinks);
                        this.m_ErrorProvider.SetError(this.m_textBoxGains, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
                        this.m_grpboxLinks.Enabled = false;
                        this.m_buttonRestore.Enabled = false;
                    }
                }
                if (this.m_textBoxLosses.Text != string.Empty)
                {
                    isValid = SequenceFormula.ValidateSequenceFormula(this.m_textBoxLosses.Text, ref invalidElements);
                    if (!isValid)
                    {
                        this.ClearIcons(this.m_textBoxLosses);
                        this.ClearIcons(this.m_listViewLinks);
                        this.m_ErrorProvider.SetError(this.m_textBoxLosses, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
                        this.m_grpboxLinks.Enabled = false;
                        this.m_buttonRestore.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// An empty message removes the icon from a provider, so this clears the error, change and
        /// warning marks on the control.
        /// </summary>
        private void ClearIcons(Control control)
        {
            this.m_ErrorProvider.SetError(control, string.Empty);
            this.m_ChangeProvider.SetError(control, string.Empty);
            this.m_WarningProvider.SetError(control, string.Empty);
        }

        /// <summary>
        /// Returns true when no character falls outside ASCII letters and digits. "a1" gives true,
        /// "a_b" gives false, and an empty string gives true because nothing matches.
        /// </summary>
        public bool IsAlphaNumeric(string strToCheck)
        {
            Regex regex = new Regex("[^a-zA-Z0-9]");
            return !regex.IsMatch(strToCheck);
        }

        /// <summary>
        /// On a new selection, the detail fields are loaded, change icons recomputed and formulas
        /// re-validated, with handlers detached so that loading the combo does not write
        /// specificity back.
        /// </summary>
        private void m_listViewLinks_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.m_listViewLinks.SelectedItems.Count > 0)
            {
                this.m_listViewLinks.SelectedItems[0].EnsureVisible();
                this.DisableEventHandlers();
                this.FillOtherControls();
                this.CheckForChangesAndSetIcon();
                this.ValidateLinks();
                this.EnableEventHandlers();
            }
        }

        private void m_listViewLinks_ClientSizeChanged(object sender, EventArgs e)
        {
            this.m_columnHeaderLinks.Width = this.m_listViewLinks.ClientSize.Width;
        }

        /// <summary>
        /// Runs when the losses box loses focus. It first re-enables the links group box and clears
        /// this box's icons. A valid non-empty formula is written to the link. The link is then
        /// re-read so the masses shown are the ones the dictionary recomputes. e.Cancel is never
        /// set, so focus may still leave the box after an invalid entry; the disabled group box is
        /// what holds the selection in place.
        /// </summary>
        private void m_textBoxLosses_Validating(object sender, CancelEventArgs e)
        {
            string linkName = string.Empty;
            if (this.m_listViewLinks.SelectedItems.Count > 0)
            {
                linkName = this.m_listViewLinks.SelectedItems[0].Text;
            }
            if ((linkName != null) && (linkName != string.Empty))
            {
                this.ClearIcons(this.m_textBoxLosses);
                this.m_grpboxLinks.Enabled = true;
                if (this.m_textBoxLosses.Text.Length != 0)
                {
                    ArrayList invalidElements = new ArrayList();
                    bool isValid = false;
                    isValid = SequenceFormula.ValidateSequenceFormula(this.m_textBoxLosses.Text, ref invalidElements);
                    if (isValid)
                    {
                        ILink link = this.m_currentDD.GetLink(linkName);
                        if (link != null)
                        {
                            link.LinkLossFormula = this.m_textBoxLosses.Text;
                            // ModifyLink is keyed by the current name. The link is fetched again
                            // afterwards, so the mass values shown come from the stored link.
                            this.m_currentDD.ModifyLink(link.LinkName, link);
                            link = this.m_currentDD.GetLink(linkName);
                            this.m_textBoxDeltaMass.Text = string.Format("{0:F6}", link.LinkDeltaMass);
                            this.m_textBoxAvgMass.Text = string.Format("{0:F6}", link.LinkDeltaAvgMass);
                        }
                    }
                    else
                    {
                        this.m_ErrorProvider.SetError(this.m_textBoxLosses, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
                        this.m_grpboxLinks.Enabled = false;
                        this.ClearIcons(this.m_listViewLinks);
                        return;
                    }
                }
                else
                {
                    ILink link = this.m_currentDD.GetLink(this.m_listViewLinks.SelectedItems[0].Text);
                    link.LinkLossFormula = string.Empty;
                    this.m_currentDD.ModifyLink(link.LinkName, link);
                    link = this.m_currentDD.GetLink(linkName);
                    this.m_textBoxDeltaMass.Text = string.Format("{0:F6}", link.LinkDeltaMass);
                    this.m_textBoxAvgMass.Text = string.Format("{0:F6}", link.LinkDeltaAvgMass);
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateLinks();
            }
        }

        /// <summary>
        /// Mirrors the losses handler for the gain formula: validate, write, re-read the masses,
        /// then refresh change and error icons.
        /// </summary>
        private void m_textBoxGains_Validating(object sender, CancelEventArgs e)
        {
            string linkName = string.Empty;
            if (this.m_listViewLinks.SelectedItems.Count > 0)
            {
                linkName = this.m_listViewLinks.SelectedItems[0].Text;
            }
            if ((linkName != null) && (linkName != string.Empty))
            {
                this.ClearIcons(this.m_textBoxGains);
                this.m_grpboxLinks.Enabled = true;
                if (this.m_textBoxGains.Text.Length != 0)
                {
                    ArrayList invalidElements = new ArrayList();
                    bool isValid = false;
                    isValid = SequenceFormula.ValidateSequenceFormula(this.m_textBoxGains.Text, ref invalidElements);
                    if (isValid)
                    {
                        ILink link = this.m_currentDD.GetLink(this.m_listViewLinks.SelectedItems[0].Text);
                        if (link != null)
                        {
                            link.LinkGainFormula = this.m_textBoxGains.Text;
                            this.m_currentDD.ModifyLink(link.LinkName, link);
                            link = this.m_currentDD.GetLink(linkName);
                            this.m_textBoxDeltaMass.Text = string.Format("{0:F6}", link.LinkDeltaMass);
                            this.m_textBoxAvgMass.Text = string.Format("{0:F6}", link.LinkDeltaAvgMass);
                        }
                    }
                    else
                    {
                        this.m_ErrorProvider.SetError(this.m_textBoxGains, BaseUtilities.GetResourceString("Not_A_Valid_Formula", true));
                        this.m_grpboxLinks.Enabled = false;
                        this.ClearIcons(this.m_listViewLinks);
                        return;
                    }
                }
                else
                {
                    ILink link = this.m_currentDD.GetLink(this.m_listViewLinks.SelectedItems[0].Text);
                    link.LinkGainFormula = string.Empty;
                    this.m_currentDD.ModifyLink(link.LinkName, link);
                    link = this.m_currentDD.GetLink(linkName);
                    this.m_textBoxDeltaMass.Text = string.Format("{0:F6}", link.LinkDeltaMass);
                    this.m_textBoxAvgMass.Text = string.Format("{0:F6}", link.LinkDeltaAvgMass);
                }
                this.CheckForChangesAndSetIcon();
                this.ValidateLinks();
            }
        }

        /// <summary>
        /// Stores the first character of the chosen entry's text as the specificity. For "K:"
        /// followed by a name, that is "K". Only custom links are changed. The list must have a
        /// selection, and the current dictionary must be set.
        /// </summary>
        private void m_comboBoxSpecificity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((this.m_currentDD != null) && (this.m_listViewLinks.SelectedItems.Count > 0)) && (this.m_listViewLinks.SelectedItems[0].Text != string.Empty))
            {
                ILink link = this.m_currentDD.GetLink(this.m_listViewLinks.SelectedItems[0].Text);
                if (link.LinkType == E_ITEMTYPE.eCustom)
                {
                    link.LinkSpecificity = this.m_comboBoxSpecificity.Text.Substring(0, 1);
                    this.m_currentDD.ModifyLink(link.LinkName, link);
                    this.CheckForChangesAndSetIcon();
                    this.ValidateLinks();
                }
            }
        }

        /// <summary>
        /// Replaces every custom link in the current dictionary with the original's custom links;
        /// preset links are left as they are. The UI is then rebuilt and all icons on the edited
        /// controls cleared.
        /// </summary>
        private void m_buttonRestore_Click(object sender, EventArgs e)
        {
            ILink[] allLink = this.m_currentDD.GetAllLink();
            for (int i = 0; i < allLink.Length; i++)
            {
                if (allLink[i].LinkType == E_ITEMTYPE.eCustom)
                {
                    this.m_currentDD.DeleteLink(allLink[i].LinkName);
                }
            }
            ILink[] originalLinks = this.m_orgininalDD.GetAllLink();
            for (int j = 0; j < originalLinks.Length; j++)
            {
                if (originalLinks[j].LinkType == E_ITEMTYPE.eCustom)
                {
                    this.m_currentDD.AddLink(originalLinks[j]);
                }
            }
            this.PopulateUIControl();
            this.ClearIcons(this.m_listViewLinks);
            this.ClearIcons(this.m_textBoxLosses);
            this.ClearIcons(this.m_textBoxGains);
            this.ClearIcons(this.m_comboBoxSpecificity);
        }

        /// <summary>
        /// Deletes only custom links. Afterwards it selects the item that moved into the deleted
        /// slot, or the previous item when the last one was removed. Example: with 5 items,
        /// deleting index 4 selects index 3, while deleting index 2 selects the new index 2.
        /// Handlers stay attached, so the new selection fires SelectedIndexChanged and reloads the
        /// details.
        /// </summary>
        private void m_buttonDelete_Click(object sender, EventArgs e)
        {
            if (this.m_listViewLinks.SelectedItems.Count > 0)
            {
                int index = this.m_listViewLinks.SelectedIndices[0];
                int itemCount = this.m_listViewLinks.Items.Count;
                string linkName = this.m_listViewLinks.SelectedItems[0].Text;
                if (this.m_currentDD.GetLink(linkName).LinkType == E_ITEMTYPE.eCustom)
                {
                    this.m_currentDD.DeleteLink(linkName);
                    this.m_listViewLinks.Items.RemoveAt(index);
                    if (index == (itemCount - 1))
                    {
                        index--;
                    }
                    this.m_listViewLinks.Items[index].Selected = true;
                    this.m_listViewLinks.Items[index].EnsureVisible();
                    this.CheckForChangesInLinkList();
                    this.m_listViewLinks.Focus();
                }
            }
        }

        /// <summary>
        /// Starts in-place renaming of the selected custom link. The name is checked and applied in
        /// AfterLabelEdit.
        /// </summary>
        private void m_buttonEdit_Click(object sender, EventArgs e)
        {
            this.DisableEventHandlers();
            if (this.m_listViewLinks.SelectedItems.Count > 0)
            {
                ListViewItem item = this.m_listViewLinks.SelectedItems[0];
                if (item != null)
                {
                    ILink link = this.m_currentDD.GetLink(item.Text);
                    if ((link != null) && (link.LinkType == E_ITEMTYPE.eCustom))
                    {
                        this.m_listViewLinks.Focus();
                        this.m_listViewLinks.LabelEdit = true;
                        this.m_listViewLinks.SelectedItems[0].BeginEdit();
                    }
                }
            }
            this.EnableEventHandlers();
        }

        /// <summary>
        /// Adds a placeholder item with empty text and starts editing it. Because the list sorts
        /// ascending, the empty text sorts to the top, so the placeholder is Items[0].
        /// AfterLabelEdit recognises the placeholder by its empty text.
        /// </summary>
        private void m_buttonAdd_Click(object sender, EventArgs e)
        {
            this.DisableEventHandlers();
            this.m_listViewLinks.Focus();
            ListViewItem item = new ListViewItem("");
            item.ForeColor = CustomLinkColor;
            this.m_listViewLinks.Items.Add(item);
            this.m_listViewLinks.LabelEdit = true;
            this.m_listViewLinks.Items[0].BeginEdit();
            this.EnableEventHandlers();
        }

        /// <summary>
        /// Handles the end of both add and rename edits. An unchanged label cancels the edit. An
        /// empty or cancelled label removes the placeholder, or keeps the old name when renaming.
        /// Otherwise the name is checked for validity and uniqueness, then used either to create a
        /// new link or to rename an existing one.
        /// </summary>
        private void m_listViewLinks_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Also covers a rename committed without changes, which needs no dictionary update.
            if (e.Label == this.m_listViewLinks.Items[e.Item].Text)
            {
                e.CancelEdit = true;
                this.m_listViewLinks.Focus();
            }
            else if ((e.Label == string.Empty) || (e.Label == null))
            {
                if (this.m_listViewLinks.Items[e.Item].Text == "")
                {
                    e.CancelEdit = true;
                    this.m_listViewLinks.Items.RemoveAt(e.Item);
                    this.m_listViewLinks.Focus();
                    this.m_listViewLinks.Items[0].Selected = true;
                }
                else
                {
                    e.CancelEdit = true;
                }
            }
            else
            {
                bool nameExists = false;
                int count = this.m_listViewLinks.Items.Count;
                // A name must start with a letter or digit and be at most 256 characters
                // long. A rejected name on the placeholder removes it, as an empty name does.
                if (!this.IsAlphaNumeric(e.Label.Substring(0, 1)) || (e.Label.Length > 256))
                {
                    e.CancelEdit = true;
                    if (this.m_listViewLinks.Items[e.Item].Text == "")
                    {
                        this.m_listViewLinks.Items.RemoveAt(e.Item);
                        this.m_listViewLinks.Focus();
                        this.m_listViewLinks.Items[0].Selected = true;
                    }
                }
                else
                {
                    // The trimmed new name is compared case-insensitively with every item's text,
                    // including the item being edited.
                    for (int i = 0; i < count; i++)
                    {
                        string newName = e.Label.Trim();
                        if (string.Compare(newName, this.m_listViewLinks.Items[i].Text, true) == 0)
                        {
                            nameExists = true;
                            break;
                        }
                    }
                    // A duplicate name shows a message, cancels the edit and reopens editing on
                    // the same item so the user can try another name.
                    if (nameExists)
                    {
                        MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, "{0}{1}{2}", BaseUtilities.GetResourceString("Link", true), e.Label, BaseUtilities.GetResourceString("AlreadyExist_Give_Different_Name", true)));
                        e.CancelEdit = true;
                        this.m_listViewLinks.Focus();
                        this.m_listViewLinks.Items[e.Item].Selected = true;
                        this.m_listViewLinks.Items[e.Item].BeginEdit();
                    }
                    else
                    {
                        this.m_listViewLinks.LabelEdit = false;
                        // Empty text means the item is the placeholder from Add, so a new custom
                        // link is created. Any other text means an existing link is being renamed.
                        if (this.m_listViewLinks.Items[e.Item].Text == "")
                        {
                            // A new link starts with empty formulas, zero masses and the
                            // specificity from the "A" resource string. The detail boxes are set
                            // to match before the values are copied into the link.
                            ILink link = new Link();
                            link.LinkName = e.Label;
                            this.m_textBoxLosses.Text = string.Empty;
                            this.m_textBoxGains.Text = string.Empty;
                            this.m_textBoxDeltaMass.Text = "0.0";
                            this.m_textBoxAvgMass.Text = "0.0";
                            link.LinkDeltaMass = Convert.ToDouble(this.m_textBoxDeltaMass.Text);
                            link.LinkDeltaAvgMass = Convert.ToDouble(this.m_textBoxAvgMass.Text);
                            link.LinkGainFormula = this.m_textBoxGains.Text;
                            link.LinkLossFormula = this.m_textBoxLosses.Text;
                            link.LinkSpecificity = BaseUtilities.GetResourceString("A", true);
                            link.LinkType = E_ITEMTYPE.eCustom;
                            this.m_currentDD.AddLink(link);
                            this.DisableEventHandlers();
                            this.FillOtherControls(e.Label);
                            this.m_listViewLinks.Items[e.Item].Text = e.Label;
                            this.m_listViewLinks.Items[e.Item].Selected = true;
                            // The item's text is set directly, so the edit is cancelled to stop
                            // the ListView from applying the label a second time. Sort then moves
                            // the item out of the placeholder's top position into its name order.
                            e.CancelEdit = true;
                            this.m_listViewLinks.Sort();
                            this.m_listViewLinks.Refresh();
                            this.m_listViewLinks.SelectedItems[0].EnsureVisible();
                            this.CheckForChangesInLinkList();
                            this.EnableEventHandlers();
                            this.CheckForChangesInLinkList();
                        }
                        else
                        {
                            // The selected item still carries the old name here, which is why it
                            // is used both to fetch the link and as the key for ModifyLink.
                            ILink renamedLink = this.m_currentDD.GetLink(this.m_listViewLinks.SelectedItems[0].Text);
                            if ((renamedLink != null) && (renamedLink.LinkType == E_ITEMTYPE.eCustom))
                            {
                                renamedLink.LinkName = e.Label;
                                // If the new name is already a key in the mapping, that entry is
                                // removed; otherwise new name → old name is recorded. Example:
                                // renaming A to B records B→A.
                                if (this.linkNameMapping.ContainsKey(renamedLink.LinkName))
                                {
                                    this.linkNameMapping.Remove(renamedLink.LinkName);
                                }
                                else
                                {
                                    this.linkNameMapping.Add(renamedLink.LinkName, this.m_listViewLinks.SelectedItems[0].Text);
                                }
                                this.m_currentDD.ModifyLink(this.m_listViewLinks.SelectedItems[0].Text, renamedLink);
                                this.DisableEventHandlers();
                                this.m_listViewLinks.SelectedItems[0].Text = e.Label;
                                e.CancelEdit = true;
                                this.m_listViewLinks.Sort();
                                this.m_listViewLinks.Refresh();
                                this.m_listViewLinks.SelectedItems[0].EnsureVisible();
                                this.CheckForChangesInLinkList();
                                this.CheckForChangesInLinkList();
                                this.EnableEventHandlers();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Double-clicking a custom link starts renaming it, the same as the Edit button. Preset
        /// links are ignored.
        /// </summary>
        private void m_listViewLinks_DoubleClick(object sender, EventArgs e)
        {
            if (this.m_listViewLinks.SelectedItems.Count > 0)
            {
                ListViewItem item = this.m_listViewLinks.SelectedItems[0];
                if (item != null)
                {
                    ILink link = this.m_currentDD.GetLink(item.Text);
                    if ((link != null) && (link.LinkType == E_ITEMTYPE.eCustom))
                    {
                        this.DisableEventHandlers();
                        this.m_listViewLinks.Focus();
                        this.m_listViewLinks.LabelEdit = true;
                        this.m_listViewLinks.SelectedItems[0].BeginEdit();
                        this.EnableEventHandlers();
                    }
                }
            }
        }

        private void LinksDDUIControl_Load(object sender, EventArgs e)
        {
            this.m_listViewLinks.Focus();
        }

        /// <summary>
        /// Disposes the designer component container when disposing managed resources, then lets
        /// the base class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the child controls from the resource file. Among its settings, it
        /// turns on ascending sorting in the list, which Add and AfterLabelEdit rely on to place
        /// items. It also sets single selection, so SelectedItems[0] is the only selected item. The
        /// change, error and warning providers are initialised here as well.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LinksDDUIControl));
            this.m_grpboxLinks = new GroupBox();
            this.m_listViewLinks = new ListView();
            this.m_columnHeaderLinks = new ColumnHeader();
            this.m_buttonRestore = new Button();
            this.m_buttonEdit = new Button();
            this.m_buttonDelete = new Button();
            this.m_buttonAdd = new Button();
            this.m_grpBoxChemistry = new GroupBox();
            this.m_textBoxAvgMass = new TextBox();
            this.m_lblAvgMass = new Label();
            this.m_textBoxDeltaMass = new TextBox();
            this.m_textBoxGains = new TextBox();
            this.m_textBoxLosses = new TextBox();
            this.m_lblLosses = new Label();
            this.m_lblGains = new Label();
            this.m_lblDeltaMass = new Label();
            this.m_grpBoxSpecificity = new GroupBox();
            this.m_comboBoxSpecificity = new ComboBox();
            ((ISupportInitialize) this.m_ChangeProvider).BeginInit();
            ((ISupportInitialize) this.m_ErrorProvider).BeginInit();
            ((ISupportInitialize) this.m_WarningProvider).BeginInit();
            this.m_grpboxLinks.SuspendLayout();
            this.m_grpBoxChemistry.SuspendLayout();
            this.m_grpBoxSpecificity.SuspendLayout();
            base.SuspendLayout();
            this.m_grpboxLinks.Controls.Add(this.m_listViewLinks);
            this.m_grpboxLinks.Controls.Add(this.m_buttonRestore);
            this.m_grpboxLinks.Controls.Add(this.m_buttonEdit);
            this.m_grpboxLinks.Controls.Add(this.m_buttonDelete);
            this.m_grpboxLinks.Controls.Add(this.m_buttonAdd);
            resources.ApplyResources(this.m_grpboxLinks, "m_grpboxLinks");
            this.m_grpboxLinks.Name = "m_grpboxLinks";
            this.m_grpboxLinks.TabStop = false;
            this.m_listViewLinks.Columns.AddRange(new ColumnHeader[] { this.m_columnHeaderLinks });
            this.m_listViewLinks.FullRowSelect = true;
            this.m_listViewLinks.HeaderStyle = ColumnHeaderStyle.None;
            this.m_listViewLinks.HideSelection = false;
            this.m_ChangeProvider.SetIconAlignment(this.m_listViewLinks, (ErrorIconAlignment) resources.GetObject("m_listViewLinks.IconAlignment"));
            this.m_WarningProvider.SetIconAlignment(this.m_listViewLinks, (ErrorIconAlignment) resources.GetObject("m_listViewLinks.IconAlignment1"));
            this.m_ErrorProvider.SetIconAlignment(this.m_listViewLinks, (ErrorIconAlignment) resources.GetObject("m_listViewLinks.IconAlignment2"));
            resources.ApplyResources(this.m_listViewLinks, "m_listViewLinks");
            this.m_listViewLinks.MultiSelect = false;
            this.m_listViewLinks.Name = "m_listViewLinks";
            this.m_listViewLinks.Sorting = SortOrder.Ascending;
            this.m_listViewLinks.UseCompatibleStateImageBehavior = false;
            this.m_listViewLinks.View = View.Details;
            resources.ApplyResources(this.m_columnHeaderLinks, "m_columnHeaderLinks");
            resources.ApplyResources(this.m_buttonRestore, "m_buttonRestore");
            this.m_buttonRestore.Name = "m_buttonRestore";
            this.m_buttonRestore.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.m_buttonEdit, "m_buttonEdit");
            this.m_buttonEdit.Name = "m_buttonEdit";
            this.m_buttonEdit.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.m_buttonDelete, "m_buttonDelete");
            this.m_buttonDelete.Name = "m_buttonDelete";
            this.m_buttonDelete.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.m_buttonAdd, "m_buttonAdd");
            this.m_buttonAdd.Name = "m_buttonAdd";
            this.m_buttonAdd.UseVisualStyleBackColor = true;
            this.m_grpBoxChemistry.Controls.Add(this.m_textBoxAvgMass);
            this.m_grpBoxChemistry.Controls.Add(this.m_lblAvgMass);
            this.m_grpBoxChemistry.Controls.Add(this.m_textBoxDeltaMass);
            this.m_grpBoxChemistry.Controls.Add(this.m_textBoxGains);
            this.m_grpBoxChemistry.Controls.Add(this.m_textBoxLosses);
            this.m_grpBoxChemistry.Controls.Add(this.m_lblLosses);
            this.m_grpBoxChemistry.Controls.Add(this.m_lblGains);
            this.m_grpBoxChemistry.Controls.Add(this.m_lblDeltaMass);
            resources.ApplyResources(this.m_grpBoxChemistry, "m_grpBoxChemistry");
            this.m_grpBoxChemistry.Name = "m_grpBoxChemistry";
            this.m_grpBoxChemistry.TabStop = false;
            resources.ApplyResources(this.m_textBoxAvgMass, "m_textBoxAvgMass");
            this.m_textBoxAvgMass.Name = "m_textBoxAvgMass";
            this.m_textBoxAvgMass.ReadOnly = true;
            resources.ApplyResources(this.m_lblAvgMass, "m_lblAvgMass");
            this.m_lblAvgMass.Name = "m_lblAvgMass";
            resources.ApplyResources(this.m_textBoxDeltaMass, "m_textBoxDeltaMass");
            this.m_textBoxDeltaMass.Name = "m_textBoxDeltaMass";
            this.m_textBoxDeltaMass.ReadOnly = true;
            this.m_WarningProvider.SetIconAlignment(this.m_textBoxGains, (ErrorIconAlignment) resources.GetObject("m_textBoxGains.IconAlignment"));
            this.m_ErrorProvider.SetIconAlignment(this.m_textBoxGains, (ErrorIconAlignment) resources.GetObject("m_textBoxGains.IconAlignment1"));
            resources.ApplyResources(this.m_textBoxGains, "m_textBoxGains");
            this.m_textBoxGains.Name = "m_textBoxGains";
            this.m_WarningProvider.SetIconAlignment(this.m_textBoxLosses, (ErrorIconAlignment) resources.GetObject("m_textBoxLosses.IconAlignment"));
            this.m_ErrorProvider.SetIconAlignment(this.m_textBoxLosses, (ErrorIconAlignment) resources.GetObject("m_textBoxLosses.IconAlignment1"));
            this.m_ChangeProvider.SetIconAlignment(this.m_textBoxLosses, (ErrorIconAlignment) resources.GetObject("m_textBoxLosses.IconAlignment2"));
            resources.ApplyResources(this.m_textBoxLosses, "m_textBoxLosses");
            this.m_textBoxLosses.Name = "m_textBoxLosses";
            resources.ApplyResources(this.m_lblLosses, "m_lblLosses");
            this.m_lblLosses.Name = "m_lblLosses";
            resources.ApplyResources(this.m_lblGains, "m_lblGains");
            this.m_lblGains.Name = "m_lblGains";
            resources.ApplyResources(this.m_lblDeltaMass, "m_lblDeltaMass");
            this.m_lblDeltaMass.Name = "m_lblDeltaMass";
            this.m_grpBoxSpecificity.Controls.Add(this.m_comboBoxSpecificity);
            resources.ApplyResources(this.m_grpBoxSpecificity, "m_grpBoxSpecificity");
            this.m_grpBoxSpecificity.Name = "m_grpBoxSpecificity";
            this.m_grpBoxSpecificity.TabStop = false;
            this.m_comboBoxSpecificity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_comboBoxSpecificity.FormattingEnabled = true;
            resources.ApplyResources(this.m_comboBoxSpecificity, "m_comboBoxSpecificity");
            this.m_comboBoxSpecificity.Name = "m_comboBoxSpecificity";
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.m_grpBoxSpecificity);
            base.Controls.Add(this.m_grpBoxChemistry);
            base.Controls.Add(this.m_grpboxLinks);
            base.Name = "LinksDDUIControl";
            this.Load += new EventHandler(this.LinksDDUIControl_Load);
            base.Controls.SetChildIndex(this.m_grpboxLinks, 0);
            base.Controls.SetChildIndex(this.m_grpBoxChemistry, 0);
            base.Controls.SetChildIndex(this.m_grpBoxSpecificity, 0);
            ((ISupportInitialize) this.m_ChangeProvider).EndInit();
            ((ISupportInitialize) this.m_ErrorProvider).EndInit();
            ((ISupportInitialize) this.m_WarningProvider).EndInit();
            this.m_grpboxLinks.ResumeLayout(false);
            this.m_grpBoxChemistry.ResumeLayout(false);
            this.m_grpBoxChemistry.PerformLayout();
            this.m_grpBoxSpecificity.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
