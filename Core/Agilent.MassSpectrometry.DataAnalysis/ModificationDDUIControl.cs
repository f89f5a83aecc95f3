/*
 * Edits the modifications, modification categories and modification profiles of a current data
 * dictionary, and compares them against an original dictionary to show change icons.
 * SetDataDictionary fills two trees (category folders of modifications, and profiles that list
 * modification names), a specificity checkbox panel and the formula and mass fields. Selection
 * handlers then show the chosen modification, and user edits go back through ModifyModification.
 * Node Tag values carry the structure: category folders hold their display order (-1 for the
 * custom folder), profile folders hold the profile Guid, and modification children hold null.
 * Modifications reach profiles by drag and drop, glycan categories are refilled from a compound
 * database file, and every programmatic change is wrapped in
 * DisableEventHandlers/EnableEventHandlers so the handlers do not re-enter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;

using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinListView;
using DefaultableBoolean = Infragistics.Win.DefaultableBoolean;

using Agilent.MassSpectrometry.PcdlAccess;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	public partial class ModificationDDUIControl : BaseDDUIControl, IDDUIControl
	{
		/// <summary>
		/// Indexes into m_imageList, whose keys InitializeComponent sets in this order. A node's
		/// LeftImages holds one of them to show a document, a closed folder, an open folder or a
		/// database.
		/// </summary>
		private const int DocumentImage = 0;
		private const int FolderClosedImage = 1;
		private const int FolderOpenImage = 2;
        private const int DatabaseImage = 3;

		/// <summary>
		/// Amino-acid symbols for the peptide termini. FillSpecificityAcid moves them to the end of
		/// the checkbox panel, and their tags go into specificity strings like any residue letter.
		/// </summary>
		private const string NTerminusSymbol = "^";
		private const string CTerminusSymbol = "$";

        /// <summary>
        /// Profile names draw black for preset profiles and green for user profiles.
        /// </summary>
        private static readonly Color PresetProfileColor = Color.Black;
        private static readonly Color CustomProfileColor = Color.Green;

        /// <summary>
        /// Modification colors are black for presets and glycan-category members, and green for
        /// user-defined modifications. Red marks a failed validation.
        /// </summary>
        internal static readonly Color PresetModificationColor = Color.Black;
        internal static readonly Color CustomModificationColor = Color.Green;
        private static readonly Color ErrorModificationColor = Color.Red;

        private static readonly Color CategoryColor = Color.Black;
        
        /// <summary>
        /// Prefixed to category names to form folder keys, so a folder key differs from the
        /// bare-name keys of modification nodes.
        /// </summary>
        private const string CategoryPrefix = "__";
        /// <summary>
        /// Display orders that mark the N-linked and O-linked glycan categories. These folders get
        /// database icons, read-only members and the database import box.
        /// </summary>
        internal const int NLinkedGlycoDisplayOrder = 1;
        internal const int OLinkedGlycoDisplayOrder = 2;

        /// <summary>
        /// Tree class used for both the modification tree and the profile tree. It repaints the
        /// whole control whenever a node becomes active.
        /// </summary>
        public class ModUltraTree : UltraTree
        {
            protected override void OnAfterActivate(NodeEventArgs args)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Sort comparer for the modification tree. Child nodes are ordered by text, and any pair
        /// that involves a top-level folder compares as equal, so folders get no name order. A
        /// non-node x sorts first (-1) even when y is also a non-node.
        /// </summary>
        public class ModTreeNodeComparer : IComparer
        {
            public int Compare(Object x, Object y)
            {
                var xNode = x as UltraTreeNode;
                if (xNode == null)
                {
                    return -1;
                }

                var yNode = y as UltraTreeNode;
                if (yNode == null)
                {
                    return 1;
                }

                if (xNode.Parent == null || yNode.Parent == null)
                {
                    return 0;
                }

                // string.CompareTo compares using the current culture, not by character code. So
                // "acetyl" sorts before "Amidated", where an ordinal comparison would put the
                // capital first.
                return xNode.Text.CompareTo(yNode.Text);
            }
        }

        /// <summary>
        /// The modification shown in the detail fields. The formula boxes and checkboxes write into
        /// it and then call ModifyModification. It is null when no single modification is selected.
        /// </summary>
        private IModification m_currentModification;
        /// <summary>
        /// Display order of the last single top-level folder that was selected. ImportDatabase
        /// picks the N-linked category when it equals 1 and the O-linked one for any other value.
        /// </summary>
        private int m_currentCategoryDisplayOrder;
        /// <summary>
        /// Glycan category names that SaveCategoryName records during FillModifications. They stay
        /// null until a category with display order 1 or 2 has been seen.
        /// </summary>
        private string m_NLinkedGlycoCategoryName;
        private string m_OLinkedGlycoCategoryName;
        /// <summary>
        /// Point where the left button went down on a list item, in list-view coordinates. It is
        /// null when the press missed every item, and then no drag can start.
        /// </summary>
        private Point? m_lastMouseDownLocation;
        
		public ModificationDDUIControl()
		{
			// The designer setup must run first, because every statement below uses the controls
			// it creates.
			InitializeComponent();

			// The resource cues replace the literal cue texts assigned in InitializeComponent.
			m_cueTextBoxProfileName.Cue = Properties.Resources.ProfileName_Cue;
			m_cueTextBoxSearch.Cue = Properties.Resources.ModificationSearch_Cue;
			m_cueTextBoxModName.Cue = Properties.Resources.ModificationAdd_Cue;

			// One bitmap instance is shared by both delete buttons.
			Bitmap deleteImage = Properties.Resources.DELETE;
			deleteImage.MakeTransparent();
			m_buttonDelete.Image = deleteImage;
			m_buttonRemoveProfile.Image = deleteImage;

			// Delays are in milliseconds: tips appear after 1 s and stay for 5 s. ShowAlways lets
			// them show when the control is not active.
			ToolTip toolTip = new ToolTip
			{
				AutoPopDelay = 5000,
				InitialDelay = 1000,
				ReshowDelay  = 500,
                ShowAlways   = true
			};
			toolTip.SetToolTip(m_buttonAdd, BaseUtilities.GetResourceString("Modification_AddMod"));
			toolTip.SetToolTip(m_buttonDelete, BaseUtilities.GetResourceString("Modification_DeleteMod"));
			toolTip.SetToolTip(m_buttonAddProfile, BaseUtilities.GetResourceString("Profile_AddMod"));
			toolTip.SetToolTip(m_buttonRemoveProfile, BaseUtilities.GetResourceString("Profile_DeleteMod"));
			toolTip.SetToolTip(m_buttonBrowse, BaseUtilities.GetResourceString("ModificationDatabase_Browse"));

			// Folder order in the modification tree comes from ModTreeNodeComparer rather than
			// from plain text order.
			m_ultraTreeMods.Override.SortComparer = new ModTreeNodeComparer();

			// Subscribed while the specificity panel is still empty. Enable and Disable calls must
			// alternate, because C# events accept duplicate subscriptions and a second Enable
			// would make each handler run twice.
			EnableEventHandlers();
		}

		public void RestoreDataDictionary()
		{
		}

		/// <summary>
		/// Null arguments keep the dictionaries already held, so SetDataDictionary(null, null) just
		/// rebuilds the UI from the current dictionary.
		/// </summary>
		public void SetDataDictionary(IChemDataDictionary orginialDD, IChemDataDictionary currentDD)
		{
			if (orginialDD != null)
			{
				m_orgininalDD = orginialDD;
			}

			if (currentDD != null)
			{
				m_currentDD = currentDD;
			}
			// Repopulates even when both arguments were null.
			PopulateUIControl();
		}

		/// <summary>
		/// Rebuilds every control from m_currentDD with the handlers detached, so clearing and
		/// refilling the trees runs no selection, validation or import handlers.
		/// </summary>
		private void PopulateUIControl()
		{
			DisableEventHandlers();

			if (m_currentDD != null)
			{
				FillProfiles();
				FillModifications();
				// Runs between Disable and Enable. The new checkboxes therefore receive
				// checkbox_Click when EnableEventHandlers walks the panel, and the discarded ones
				// were unsubscribed first.
				FillSpecificityAcid();
				FillOtherControls();
			}

			EnableEventHandlers();
		}

		private void FillProfiles()
		{
			// Profiles are added in name order. A null profile array leaves the tree empty.
			m_ultraTreeProfiles.Nodes.Clear();

			IModificationProfile[] profiles = m_currentDD.GetAllModificationProfiles();
			if (profiles == null)
				return;

            var orderedProfiles = profiles.OrderBy(profile => profile.ModificationProfileName);

			foreach (var profile in orderedProfiles)
            {
				UltraTreeNode node = new UltraTreeNode();
				node.LeftImages.Add(FolderClosedImage);
				// The Key is the profile name, which the duplicate checks in the add and rename
				// handlers depend on.
				node.Key = profile.ModificationProfileName;
				// The text carries a count, e.g. "Labels (3)". The count is the length of
				// ModificationNames, so names missing from the dictionary still count even though
				// PopulateProfileMods skips them.
				node.Text = ProfileNodeName(profile);
				node.Override.NodeAppearance.ForeColor = profile.ModificationProfileType == E_ITEMTYPE.ItemType_PresetMod ?
                    PresetProfileColor : CustomProfileColor;
                // Only user profiles allow label editing; preset profiles keep fixed names.
                node.Override.LabelEdit = profile.ModificationProfileType == E_ITEMTYPE.ItemType_UserMod ?
					DefaultableBoolean.True : DefaultableBoolean.False;
				// A Guid Tag marks a profile folder. Its modification children have a null Tag,
				// and every profile handler tells the two apart this way.
				node.Tag = profile.ModificationProfileID;
				m_ultraTreeProfiles.Nodes.Add(node);

				PopulateProfileMods(node, profile);
			}

			m_ultraTreeProfiles.CollapseAll();
		}

		/// <summary>
		/// Adds one child per profile modification name that resolves in the current dictionary.
		/// showAsPresets paints every child black; DropCategory uses it for profiles built from
		/// glycan folders.
		/// </summary>
		private void PopulateProfileMods(UltraTreeNode node, IModificationProfile profile, bool showAsPresets = false)
		{
            foreach (var modificationName in profile.ModificationNames)
            {
				var mod = m_currentDD.GetModification(modificationName);
                if (mod != null)
                {
					UltraTreeNode profileNode = new UltraTreeNode();
					profileNode.AllowCellEdit = AllowCellEdit.Disabled;
					profileNode.LeftImages.Add(DocumentImage);
					profileNode.Text = modificationName;
                    profileNode.Override.NodeAppearance.ForeColor = showAsPresets || mod.ModificationType == E_ITEMTYPE.ItemType_PresetMod ?
						PresetModificationColor : CustomModificationColor;
					// A null Tag marks a modification child. CanDeleteNode, GetDropProfile and the
					// removal handlers use it to step up to the profile folder.
					profileNode.Tag = null;
					node.Nodes.Add(profileNode);
				}
			}
		}

		/// <summary>
		/// Looks the profile up by Guid and returns its display text, or an empty string when the
		/// dictionary no longer has it.
		/// </summary>
		private string ProfileNodeName(Guid profileId)
		{
			IModificationProfile profile = m_currentDD.GetModificationProfile(profileId);
			if (profile == null)
				return string.Empty;

			return ProfileNodeName(profile);
		}

		/// <summary>
		/// Formats "name (count)": a profile "Labels" that holds three names gives "Labels (3)".
		/// </summary>
		private static string ProfileNodeName(IModificationProfile profile)
		{
			var names =	profile.ModificationNames;
			return string.Format("{0} ({1})", profile.ModificationProfileName, names.Length);
		}

		/// <summary>
		/// Rebuilds the modification tree: one folder per category in display order, then a folder
		/// of uncategorized user modifications with display order -1, added last.
		/// </summary>
		private void FillModifications()
		{
			m_ultraTreeMods.Nodes.Clear();

			// In display order, not abc order
			var categories = m_currentDD.GetAllModificationCategories().OrderBy(cat => cat.DisplayOrder);

			foreach (var category in categories)
			{
				string[] names = category.ModificationNames;
				var mods = names.Select(modName => m_currentDD.GetModification(modName));

                // Glycan categories show a resource title instead of their stored name. The key
                // still uses the stored name, so DropCategory can strip the prefix and find the
                // category again.
                string folderName = CategoryBaseName(category);
                string key        = CategoryKey(category.ModificationCategoryName);

                // Records the glycan category names that ImportDatabase needs.
                SaveCategoryName(category);

                var modCategoryNode = CreateCategoryFolder(
                    folderName: folderName, 
                    key: key,
                    displayOrder: category.DisplayOrder,
                    folderColor: CategoryColor, 
                    mods: mods);

                m_ultraTreeMods.Nodes.Add(modCategoryNode);
			}

			{
				// Only user modifications that belong to no category go into the custom folder.
				// Uncategorized presets do not appear in the tree.
				var uncategorizedModifications = m_currentDD.GetAllUncategorizedModifications().Where(modification => modification.ModificationType == E_ITEMTYPE.ItemType_UserMod)
					// Order alphabetically.
					.OrderBy(modification => modification.ModificationName);

				// Display order -1 marks the custom folder. Its members are the only nodes that
				// CanDeleteModNode and label editing accept.
				var customNode = CreateCategoryFolder(
                    folderName: Properties.Resources.Modification_CustomMod, 
                    key: CategoryKey(Properties.Resources.Modification_CustomMod),
                    displayOrder: -1,
                    folderColor: CategoryColor, 
                    mods: uncategorizedModifications);

				m_ultraTreeMods.Nodes.Add(customNode);

				m_ultraTreeMods.CollapseAll();

				// Update UI state "as if" selection changed.
				m_groupBoxGlycan.Enabled = false;
				m_buttonDelete.Enabled = false;
			}
		}

        /// <summary>
        /// Keyed only by display order, so when several categories share order 1 or 2, the last one
        /// seen wins.
        /// </summary>
        private void SaveCategoryName(IModificationCategory category)
        {
            switch (category.DisplayOrder)
            {
                case NLinkedGlycoDisplayOrder:
                    m_NLinkedGlycoCategoryName = category.ModificationCategoryName;
                    break;
                case OLinkedGlycoDisplayOrder:
                    m_OLinkedGlycoCategoryName = category.ModificationCategoryName;
                    break;
            }
        }

        /// <summary>
        /// e.g. category "Common" gets the key "__Common", and CategoryName("__Common") gives back
        /// "Common".
        /// </summary>
        private static string CategoryKey(string categoryName) 
        {
            return CategoryPrefix + categoryName;
        }

        private static string CategoryName(string categoryKey) 
        {
            // Cuts the first CategoryPrefix.Length characters whatever they are, so it expects a
            // key built by CategoryKey.
            return categoryKey.Substring(CategoryPrefix.Length);
        }

        /// <summary>
        /// Builds a folder whose Tag is the display order, with one child per modification keyed by
        /// its name. The folder text is set last, from the finished child count.
        /// </summary>
        private static UltraTreeNode CreateCategoryFolder(string folderName, string key, int displayOrder, Color folderColor, IEnumerable<IModification> mods)
        {
            var node = new UltraTreeNode
                {
                    Key = key,
                    Override = { NodeAppearance = { ForeColor = folderColor } },
                    LeftImages = { CategoryImageIndex(displayOrder) },
                    AllowCellEdit = AllowCellEdit.Disabled,
                    Tag = displayOrder,
                };

            // Members of glycan categories always draw black, even user modifications, matching
            // how FillOtherControls locks them.
            bool showAsPresets = displayOrder == NLinkedGlycoDisplayOrder || displayOrder == OLinkedGlycoDisplayOrder;

            foreach (var mod in mods)
            {
                // Label editing is allowed only for user modifications in the custom folder
                // (negative display order). Categorized members keep their names, since categories
                // list their members by name.
                var modNode = new UltraTreeNode
                    {
                        Text = mod.ModificationName,
                        LeftImages = { DocumentImage },
                        Key = mod.ModificationName,
                        Override =
                            {
                                NodeAppearance = { ForeColor = showAsPresets || mod.ModificationType == E_ITEMTYPE.ItemType_PresetMod ? PresetModificationColor : CustomModificationColor },
                                LabelEdit = mod.ModificationType == E_ITEMTYPE.ItemType_UserMod && displayOrder < 0 ? DefaultableBoolean.True : DefaultableBoolean.False,
                            }
                    };

                node.Nodes.Add(modNode);
            }

            // Set after the loop because CategoryName reads the child count from the node.
            node.Text = CategoryName(node, folderName, displayOrder);

            return node;
        }

        /// <summary>
        /// Glycan categories show resource titles; any other category shows its stored name.
        /// </summary>
        private static string CategoryBaseName(IModificationCategory category)
        {
            switch (category.DisplayOrder)
            {
                case NLinkedGlycoDisplayOrder:
                    return Properties.Resources.Modification_NLinkedGlyco;
                case OLinkedGlycoDisplayOrder:
                    return Properties.Resources.Modification_OLinkedGlyco;
                default:
                    return category.ModificationCategoryName;
            }
        }

        private static int CategoryImageIndex(int displayOrder)
        {
            switch (displayOrder)
            {
                case NLinkedGlycoDisplayOrder:
                case OLinkedGlycoDisplayOrder:
                    return DatabaseImage;
                default:
                    return FolderClosedImage;
            }
        }

        /// <summary>
        /// Builds "name (count)" with the count in the current UI culture, e.g. "Common (12)". A
        /// glycan folder with no members shows the no-database text instead of 0.
        /// </summary>
        private static string CategoryName(UltraTreeNode parentNode, string name, int displayOrder)
        {
            var count = parentNode.Nodes.Count;

            var countText = ((displayOrder == NLinkedGlycoDisplayOrder || displayOrder == OLinkedGlycoDisplayOrder) && count == 0) ? 
                Properties.Resources.Modification_NoDBSelected : count.ToString(CultureInfo.CurrentUICulture);

            return string.Format("{0} ({1})", name, countText);
        }

		/// <summary>
		/// Rebuilds one checkbox per amino acid, with residues sorted by symbol and N-term and
		/// C-term last. Each box's Name ends with the symbol, and its Tag holds the symbol that
		/// goes into specificity strings.
		/// </summary>
		private void FillSpecificityAcid()
		{
			IAminoAcid[] AminoAcids = m_currentDD.GetAllAminoAcidNCTerm();

			// The terminus symbols are filtered out and added back explicitly, so they always sit
			// at the end of the panel whatever their sort position.
			var symbols = AminoAcids
                .OrderBy(term => term.AminoAcidSingleLetterSymbol)
                .Where(term => term.AminoAcidSingleLetterSymbol != CTerminusSymbol && term.AminoAcidSingleLetterSymbol != NTerminusSymbol)
                .ToList();

			symbols.Add(m_currentDD.GetAminoAcid(NTerminusSymbol));	// N-term
			symbols.Add(m_currentDD.GetAminoAcid(CTerminusSymbol));	// C-term

			m_flowLayoutPanelSpecificity.Controls.Clear();

			foreach (IAminoAcid acid in symbols)
			{
				CheckBox checkbox = new CheckBox();
				// FillOtherControls finds the N box by this name, "m_checkboxSpecificityN".
				checkbox.Name = "m_checkboxSpecificity" + acid.AminoAcidSingleLetterSymbol;
				checkbox.AutoSize = true;
				checkbox.MinimumSize = new Size(60, 10);
				checkbox.Margin = new Padding(1, 0, 0, 0);
				checkbox.Tag = acid.AminoAcidSingleLetterSymbol;
				// With AutoCheck off, a click does not toggle the box. checkbox_Click toggles it
				// only for a user modification, so preset specificities cannot change from the
				// panel.
				checkbox.AutoCheck = false;

				switch (acid.AminoAcidSingleLetterSymbol)
				{
					case NTerminusSymbol:
						checkbox.Text = Properties.Resources.Modification_NTerm;
						break;
					case CTerminusSymbol:
						checkbox.Text = Properties.Resources.Modification_CTerm;
						break;
					default:
						checkbox.Text = acid.AminoAcidSingleLetterSymbol;
						break;
				}

				m_flowLayoutPanelSpecificity.Controls.Add(checkbox);
			}
		}

		/// <summary>
		/// Decides what the detail fields show. The first choice is a single search result while
		/// the list is visible, then a single tree node. A single folder records its display order
		/// and clears the fields; zero or several selections also clear them.
		/// </summary>
		private void FillOtherControls()
		{
            // While the search list is visible it takes precedence, and a tree selection behind it
            // is ignored.
            if (m_ultraListViewMods.Visible && m_ultraListViewMods.SelectedItems.Count == 1)
            {
				FillOtherControls(m_ultraListViewMods.SelectedItems[0].Key);
			}
			else if (m_ultraTreeMods.SelectedNodes.Count == 1)
			{
				var node = m_ultraTreeMods.SelectedNodes[0];

                if (node.Parent == null)
                {
                    // A folder's Tag is its display order; ImportDatabase reads the value stored
                    // here.
                    m_currentCategoryDisplayOrder = (int)node.Tag;
                    OtherControlsEmpty();
                    return;
                }

				FillOtherControls(node.Key);
			}
            else
            {
                OtherControlsEmpty();
            }
        }

		/// <summary>
		/// Shows one modification's formulas, masses and specificity and makes it the current one.
		/// Empty or unknown names return early and leave the previous modification and fields in
		/// place.
		/// </summary>
		private void FillOtherControls(string modificationName)
		{
			if (String.IsNullOrEmpty(modificationName)) return;

			var modification = m_currentDD.GetModification(modificationName);
			if (modification == null) return;

            // Glycan-category members are shown read-only, like presets.
            bool isInConsensusGlycanCategory = TreatModAsPreset(modificationName); 

			m_currentModification = modification;

			// In the read-only case the groups are disabled and the text boxes read-only, so the
			// Validating handlers receive no new text to store.
			if (isInConsensusGlycanCategory || modification.ModificationType == E_ITEMTYPE.ItemType_PresetMod)
			{
				m_groupBoxFormula.Enabled = false;
				m_groupBoxMass.Enabled = false;
				m_groupBoxSpecificity.Enabled = false;

				m_textBoxLosses.ReadOnly = true;
				m_textBoxGains.ReadOnly = true;

				m_flowLayoutPanelSpecificity.Enabled = false;

			}
			else
			{
				m_groupBoxFormula.Enabled = true;
				m_groupBoxMass.Enabled = true;
				m_groupBoxSpecificity.Enabled = true;

				m_textBoxLosses.ReadOnly = false;
				m_textBoxGains.ReadOnly = false;

				m_flowLayoutPanelSpecificity.Enabled = true;
			}

			m_textBoxLosses.Text = modification.ModificationLossFormula;
			m_textBoxGains.Text = modification.ModificationGainFormula;
			// Masses are printed with six decimals, e.g. 15.9949 shows as "15.994900".
			m_labelMonoMass.Text = string.Format("{0:F6}", modification.ModificationDeltaMass);
			m_labelAverageMass.Text = string.Format("{0:F6}", modification.ModificationDeltaAvgMass);

			// Special case: if NGlycoConsensus mod, check only "N".
            if (modification.ModificationNGlycoConsensus)
            {
				// Un-check everything
				foreach (Control control in m_flowLayoutPanelSpecificity.Controls)
				{
					(control as CheckBox).Checked = false;
				}

				// Check "N"
				(m_flowLayoutPanelSpecificity.Controls["m_checkboxSpecificityN"] as CheckBox).Checked = true;
				// Consensus modifications always show only N checked with the panel locked,
				// whatever specificity they have stored and even when they are user modifications.
				m_flowLayoutPanelSpecificity.Enabled = false;
			}
			else
			{
				// A box is checked when its one-character tag occurs in the stored string;
				// specificity "STY" checks S, T and Y.
				foreach (Control control in m_flowLayoutPanelSpecificity.Controls)
				{
					(control as CheckBox).Checked = modification.ModificationSpecificity.Contains(
						(control as CheckBox).Tag.ToString());
				}
			}
		}

		/// <summary>
		/// Clears the detail fields, drops the current modification and removes all icons from the
		/// editable fields. The checkboxes are unchecked, but the panel's own Enabled state is left
		/// as it is.
		/// </summary>
		private void OtherControlsEmpty()
		{
			m_currentModification = null;

			m_groupBoxFormula.Enabled = false;
			m_groupBoxMass.Enabled = false;
			m_groupBoxSpecificity.Enabled = false;

			m_textBoxGains.Text = string.Empty;
			m_textBoxLosses.Text = string.Empty;
			m_labelAverageMass.Text = string.Empty;
			m_labelMonoMass.Text = string.Empty;

			foreach (Control control in m_flowLayoutPanelSpecificity.Controls)
			{
				(control as CheckBox).Checked = false;
			}

			ClearIcons(m_textBoxGains);
			ClearIcons(m_textBoxLosses);
			ClearIcons(m_flowLayoutPanelSpecificity);
		}

		/// <summary>
		/// Refreshes the change icons. It first sets field icons for the current modification
		/// against its original, then list icons for modifications and profiles, then the
		/// control-wide error icon. It returns at once when there is no current dictionary.
		/// </summary>
		private void CheckForChangesAndSetIcon()
		{
		    if (m_currentDD == null) return;

			if (m_currentModification != null)
			{
                // Reads afresh from the current dictionary by name. A modification that was added,
                // renamed or deleted has no original under that name, and then no field icons are
                // set.
                var mod = m_currentDD.GetModification(m_currentModification.ModificationName);
                // May have been deleted
                var origMod = mod == null ? null : m_orgininalDD.GetModification(mod.ModificationName);
                if (origMod != null)
                {
					// Old icons are removed first so that only fields that still differ show a
					// change.
					ClearIcons(m_textBoxLosses);
					ClearIcons(m_textBoxGains);
					ClearIcons(m_flowLayoutPanelSpecificity);

					// A differing field gets an icon that quotes the original value, or the
					// empty-value text when the original was empty. The tree and the list also get
					// a generic change icon.
					if (!mod.ModificationLossFormula.Equals(origMod.ModificationLossFormula))
					{
                        if (origMod.ModificationLossFormula == string.Empty)
                        {
							m_ChangeProvider.SetError(m_textBoxLosses, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty"));
                        }
                        else
                        {
							m_ChangeProvider.SetError(m_textBoxLosses, BaseUtilities.GetResourceString("ValueChange_OrigWas") + origMod.ModificationLossFormula);
						}

						m_ChangeProvider.SetError(m_ultraTreeMods, BaseUtilities.GetResourceString("ValueChange"));
						m_ChangeProvider.SetError(m_ultraListViewMods, BaseUtilities.GetResourceString("ValueChange"));
					}

					if (!mod.ModificationGainFormula.Equals(origMod.ModificationGainFormula))
					{
                        if (origMod.ModificationGainFormula == string.Empty)
                        {
							m_ChangeProvider.SetError(m_textBoxGains, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty"));
                        }
                        else
                        {
							m_ChangeProvider.SetError(m_textBoxGains, BaseUtilities.GetResourceString("ValueChange_OrigWas") + origMod.ModificationGainFormula);
						}

						m_ChangeProvider.SetError(m_ultraTreeMods, BaseUtilities.GetResourceString("ValueChange"));
						m_ChangeProvider.SetError(m_ultraListViewMods, BaseUtilities.GetResourceString("ValueChange"));
					}

					if (!mod.ModificationSpecificity.Equals(origMod.ModificationSpecificity))
					{
                        if (origMod.ModificationSpecificity == string.Empty)
                        {
							m_ChangeProvider.SetError(m_flowLayoutPanelSpecificity, BaseUtilities.GetResourceString("ValueChange_OrigValEmpty"));
                        }
                        else
                        {
							m_ChangeProvider.SetError(m_flowLayoutPanelSpecificity, BaseUtilities.GetResourceString("ValueChange_OrigWas") + origMod.ModificationSpecificity);
						}

						m_ChangeProvider.SetError(m_ultraTreeMods, BaseUtilities.GetResourceString("ValueChange"));
						m_ChangeProvider.SetError(m_ultraListViewMods, BaseUtilities.GetResourceString("ValueChange"));
					}
				}
			}

			CheckForChangesInModificationList();
			CheckForChangesInProfileList();

			// Only uncategorized modifications are validated here. A failure leaves the
			// control-wide error that ValidateModification(IModification) set, and that error is
			// cleared only when all of them pass.
			var allValid = true;
            foreach (var modification in m_currentDD.GetAllUncategorizedModifications())
            {
				// Every modification is checked, not just up to the first failure, and each
				// failure sets the same control-wide message again.
				if (!ValidateModification(modification))
				{
					allValid = false;
				}
            }

			if (allValid)
			{
				m_ErrorProvider.SetError(this, string.Empty);
			}
		}

		/// <summary>
		/// Compares the user modifications of both dictionaries, then category membership. A count
		/// or field difference flags both the tree and the list, a membership difference flags only
		/// the tree, and otherwise both are cleared.
		/// </summary>
		private void CheckForChangesInModificationList()
		{
            var categories = m_currentDD.GetAllModificationCategories().OrderBy(category => category.ModificationCategoryName).ToArray();
            var originalCategories = m_orgininalDD.GetAllModificationCategories().OrderBy(category => category.ModificationCategoryName).ToArray();

            var mods = m_currentDD.GetAllModification()
                .Where(modification => modification.ModificationType == E_ITEMTYPE.ItemType_UserMod)
                .OrderBy(modification => modification.ModificationName)
                .ToArray();
            var originalMods = m_orgininalDD.GetAllModification()
                .Where(modification => modification.ModificationType == E_ITEMTYPE.ItemType_UserMod)
                .OrderBy(modification => modification.ModificationName)
                .ToArray();

			// e.g. one newly added user modification makes the lengths differ, and the
			// element-wise comparison is skipped.
			if (mods.Length != originalMods.Length)
			{
				m_ChangeProvider.SetError(m_ultraTreeMods, BaseUtilities.GetResourceString("ValueChange"));
				m_ChangeProvider.SetError(m_ultraListViewMods, BaseUtilities.GetResourceString("ValueChange"));
				return;
			}

		    bool different = false;
            // Both arrays are sorted by name, so index i pairs modifications. A rename shifts that
            // pairing and shows up as a difference.
            for (int i = 0; i < mods.Length; i++)
			{
				IModification mod = mods[i];
				IModification origMod = originalMods[i];
                if (mod.ModificationName != origMod.ModificationName ||
                    mod.ModificationGainFormula != origMod.ModificationGainFormula ||
                    mod.ModificationLossFormula != origMod.ModificationLossFormula ||
                    mod.ModificationSpecificity != origMod.ModificationSpecificity)

                {
					different = true;
					break;
				}
			}

			if (different)
			{
				m_ChangeProvider.SetError(m_ultraTreeMods, BaseUtilities.GetResourceString("ValueChange"));
				m_ChangeProvider.SetError(m_ultraListViewMods, BaseUtilities.GetResourceString("ValueChange"));
				return;
			}

            // Compare categories
            for (int i = 0; i < categories.Length; i++)
            {
                // Categories are paired by position in name order. SequenceEqual is
                // order-sensitive, so the same members in another order count as a change.
                var category = categories[i];
                var originalCategory = originalCategories[i];
                if (!category.ModificationNames.SequenceEqual(originalCategory.ModificationNames))
                {
					different = true;
					break;
				}
			}

			if (different)
			{
				m_ChangeProvider.SetError(m_ultraTreeMods, BaseUtilities.GetResourceString("ValueChange"));
				return;
			}

			// ClearIcons also removes the error and warning icons from these two controls.
			ClearIcons(m_ultraTreeMods);
			ClearIcons(m_ultraListViewMods);
		}

		/// <summary>
		/// Same approach for profiles: count first, then names and member lists compared pairwise
		/// in name order. Only the profile tree gets an icon.
		/// </summary>
		private void CheckForChangesInProfileList()
		{
            // Preset profiles are excluded on both sides, so only user profiles can show as
            // changed.
            var profiles        = m_currentDD.GetAllModificationProfiles().Where(profile => profile.ModificationProfileType == E_ITEMTYPE.ItemType_UserMod).OrderBy(profile => profile.ModificationProfileName);
            var originalProfiles = m_orgininalDD.GetAllModificationProfiles().Where(profile => profile.ModificationProfileType == E_ITEMTYPE.ItemType_UserMod).OrderBy(profile => profile.ModificationProfileName);

			IModificationProfile[] profilesArray = profiles.ToArray();
			IModificationProfile[] originalProfilesArray = originalProfiles.ToArray();

			if (profilesArray.Length != originalProfilesArray.Length)
			{
				m_ChangeProvider.SetError(m_ultraTreeProfiles, BaseUtilities.GetResourceString("ValueChange"));
				return;
			}

			bool different = false;
			for (int i = 0; i < profilesArray.Length; i++)
			{
				IModificationProfile profile = profilesArray[i];
				IModificationProfile origProfile = originalProfilesArray[i];
				if (profile.ModificationProfileName != origProfile.ModificationProfileName ||
                    !profile.ModificationNames.SequenceEqual(origProfile.ModificationNames))                     
                {
					different = true;
					break;
				}
			}

			if (different)
			{
				m_ChangeProvider.SetError(m_ultraTreeProfiles, BaseUtilities.GetResourceString("ValueChange"));
				return;
			}

			ClearIcons(m_ultraTreeProfiles);
		}

		/// <summary>
		/// Subscribes every handler that reacts to user input. It must alternate with
		/// DisableEventHandlers; otherwise duplicate subscriptions make the handlers run more than
		/// once.
		/// </summary>
		private void EnableEventHandlers()
		{
			m_ultraListViewMods.ItemSelectionChanged += m_ultraListViewMods_ItemSelectionChanged;
			m_ultraListViewMods.Enter += m_ultraListViewMods_Enter;

			m_ultraTreeMods.BeforeSelect += m_ultraTreeMods_BeforeSelect;
			m_ultraTreeMods.AfterSelect += m_ultraTreeMods_AfterSelect;
			m_ultraTreeMods.Enter += m_ultraTreeModsOnEnter;

			m_ultraTreeMods.BeforeExpand += m_ultraTreeMods_BeforeExpand;
			m_ultraTreeMods.BeforeCollapse += m_ultraTreeMods_BeforeCollapse;
			m_ultraTreeMods.BeforeLabelEdit += m_ultraTreeMods_BeforeLabelEdit;
            m_ultraTreeMods.ValidateLabelEdit += m_ultraTreeMods_ValidateLabelEdit;
			m_ultraTreeMods.BeforeDelete += m_ultraTreeMods_BeforeDelete;

			m_contextMenuStripMods.Opening += m_contextMenuStripMods_Opening;
			m_deleteModToolStripMenuItem.Click += m_deleteModToolStripMenuItem_Click;

			m_textBoxLosses.Validating += m_textBoxLosses_Validating;
			m_textBoxGains.Validating += m_textBoxGains_Validating;
            
            // Only the checkboxes present in the panel at this moment are subscribed.
            foreach (Control control in m_flowLayoutPanelSpecificity.Controls)
            {
                control.Click += checkbox_Click;
            }

			m_buttonAdd.Click += m_buttonAdd_Click;
			m_buttonDelete.Click += m_buttonDelete_Click;

			m_buttonAddProfile.Click += m_buttonAddProfile_Click;
			m_buttonRemoveProfile.Click += m_buttonRemoveProfile_Click;

			m_buttonBrowse.Click += m_buttonBrowse_Click;

			m_cueTextBoxSearch.TextChanged += m_cueTextBoxSearch_TextChanged;
			m_textBoxDatabasePath.TextChanged += m_textBoxDatabasePath_TextChanged;


            m_ultraTreeProfiles.BeforeSelect += m_ultraTreeProfiles_BeforeSelect;
            m_ultraTreeProfiles.AfterSelect += m_ultraTreeProfiles_AfterSelect;

			m_ultraTreeProfiles.BeforeExpand += m_ultraTreeProfiles_BeforeExpand;
			m_ultraTreeProfiles.BeforeCollapse += m_ultraTreeProfiles_BeforeCollapse;
			m_ultraTreeProfiles.BeforeLabelEdit += m_ultraTreeProfiles_BeforeLabelEdit;
            m_ultraTreeProfiles.ValidateLabelEdit += m_ultraTreeProfiles_ValidateLabelEdit;
            m_ultraTreeProfiles.AfterLabelEdit += m_ultraTreeProfiles_AfterLabelEdit;

			m_ultraTreeProfiles.BeforeDelete += m_ultraTreeProfiles_BeforeDelete;

			m_contextMenuStripProfiles.Opening += m_contextMenuStripProfiles_Opening;
			m_deleteProfileToolStripMenuItem.Click += m_deleteToolStripMenuItem_Click;
            
			m_ultraListViewMods.MouseDown += m_ultraListViewMods_MouseDown;
			m_ultraListViewMods.MouseMove += m_ultraListViewMods_MouseMove;

			m_ultraTreeMods.SelectionDragStart += m_ultraTreeMods_SelectionDragStart;
			m_ultraTreeProfiles.DragOver += m_ultraTreeProfiles_DragOver;
			m_ultraTreeProfiles.DragDrop += m_ultraTreeProfiles_DragDrop;
		}

		/// <summary>
		/// Mirror of EnableEventHandlers. Programmatic node, text and selection changes are wrapped
		/// in this pair, so they do not trigger selection, validation or import handlers again.
		/// </summary>
		private void DisableEventHandlers()
		{
			m_ultraListViewMods.ItemSelectionChanged -= m_ultraListViewMods_ItemSelectionChanged;
			m_ultraListViewMods.Enter -= m_ultraListViewMods_Enter;

			m_ultraTreeMods.BeforeSelect -= m_ultraTreeMods_BeforeSelect;
			m_ultraTreeMods.AfterSelect -= m_ultraTreeMods_AfterSelect;
			m_ultraTreeMods.Enter -= m_ultraTreeModsOnEnter;

			m_ultraTreeMods.BeforeExpand -= m_ultraTreeMods_BeforeExpand;
			m_ultraTreeMods.BeforeCollapse -= m_ultraTreeMods_BeforeCollapse;
			m_ultraTreeMods.BeforeLabelEdit -= m_ultraTreeMods_BeforeLabelEdit;
            m_ultraTreeMods.ValidateLabelEdit -= m_ultraTreeMods_ValidateLabelEdit;
			m_ultraTreeMods.BeforeDelete -= m_ultraTreeMods_BeforeDelete;

			m_contextMenuStripMods.Opening -= m_contextMenuStripMods_Opening;
			m_deleteModToolStripMenuItem.Click -= m_deleteModToolStripMenuItem_Click;

			m_textBoxLosses.Validating -= m_textBoxLosses_Validating;
			m_textBoxGains.Validating -= m_textBoxGains_Validating;

            // Unsubscribes the current checkboxes, which has to happen before FillSpecificityAcid
            // discards them.
            foreach (Control control in m_flowLayoutPanelSpecificity.Controls)
            {
                control.Click -= checkbox_Click;
            }

			m_buttonAdd.Click -= m_buttonAdd_Click;
			m_buttonDelete.Click -= m_buttonDelete_Click;

			m_buttonAddProfile.Click -= m_buttonAddProfile_Click;
			m_buttonRemoveProfile.Click -= m_buttonRemoveProfile_Click;

			m_buttonBrowse.Click -= m_buttonBrowse_Click;

			m_cueTextBoxSearch.TextChanged -= m_cueTextBoxSearch_TextChanged;
			m_textBoxDatabasePath.TextChanged -= m_textBoxDatabasePath_TextChanged;


            m_ultraTreeProfiles.BeforeSelect -= m_ultraTreeProfiles_BeforeSelect;
            m_ultraTreeProfiles.AfterSelect -= m_ultraTreeProfiles_AfterSelect;

			m_ultraTreeProfiles.BeforeExpand -= m_ultraTreeProfiles_BeforeExpand;
			m_ultraTreeProfiles.BeforeCollapse -= m_ultraTreeProfiles_BeforeCollapse;
			m_ultraTreeProfiles.BeforeLabelEdit -= m_ultraTreeProfiles_BeforeLabelEdit;
            m_ultraTreeProfiles.ValidateLabelEdit -= m_ultraTreeProfiles_ValidateLabelEdit;
            m_ultraTreeProfiles.AfterLabelEdit -= m_ultraTreeProfiles_AfterLabelEdit;

			m_ultraTreeProfiles.BeforeDelete -= m_ultraTreeProfiles_BeforeDelete;

			m_contextMenuStripProfiles.Opening -= m_contextMenuStripProfiles_Opening;
			m_deleteProfileToolStripMenuItem.Click -= m_deleteToolStripMenuItem_Click;
            
			m_ultraListViewMods.MouseDown -= m_ultraListViewMods_MouseDown;
			m_ultraListViewMods.MouseMove -= m_ultraListViewMods_MouseMove;

			m_ultraTreeMods.SelectionDragStart -= m_ultraTreeMods_SelectionDragStart;
			m_ultraTreeProfiles.DragOver -= m_ultraTreeProfiles_DragOver;
			m_ultraTreeProfiles.DragDrop -= m_ultraTreeProfiles_DragDrop;
		}

		/// <summary>
		/// Validates the current user modification from what the controls show: the gain and loss
		/// text and the checkbox states. It sets field error icons, then colors the modification's
		/// custom-folder node and search item red or green. Glycan-category members stop before the
		/// coloring step.
		/// </summary>
		private void ValidateModification()
		{
			var errors = false;

			// Modification Form & Masses and Specificity only appliable to User defined mods
            if (m_currentModification == null)
            {
                return;
            }

            if (m_currentModification.ModificationType != E_ITEMTYPE.ItemType_UserMod)
            {
                return;
            }

			// Empty formulas are allowed; only non-empty text goes through SequenceFormula
			// validation.
			if (m_textBoxGains.Text != string.Empty)
			{
				ArrayList errStringList = new ArrayList();
                if (!SequenceFormula.ValidateSequenceFormula(m_textBoxGains.Text, ref errStringList))
				{
					ClearIcons(m_textBoxGains);
					m_ErrorProvider.SetError(m_textBoxGains, BaseUtilities.GetResourceString("Not_A_Valid_Formula"));
					errors = true;
				}
			}

			if (m_textBoxLosses.Text != string.Empty)
			{
				ArrayList errStringList = new ArrayList();
                if (!SequenceFormula.ValidateSequenceFormula(m_textBoxLosses.Text, ref errStringList))
				{
					ClearIcons(m_textBoxLosses);
					m_ErrorProvider.SetError(m_textBoxLosses, BaseUtilities.GetResourceString("Not_A_Valid_Formula"));
					errors = true;
				}
			}

			// At least one checked box is required; with none, the panel gets the
			// non-empty-specificity error.
			var specificityChecked = false;
			foreach (Control control in m_flowLayoutPanelSpecificity.Controls)
			{
                var checkbox = control as CheckBox;
				if (checkbox.Checked)
				{
					specificityChecked = true;
				}
			}

            // On success only the error icon is cleared, and a change icon on the panel stays.
            if (specificityChecked)
            {
				m_ErrorProvider.SetError(m_flowLayoutPanelSpecificity, string.Empty);
			}
            else
            {
				ClearIcons(m_flowLayoutPanelSpecificity);
				m_ErrorProvider.SetError(m_flowLayoutPanelSpecificity, BaseUtilities.GetResourceString("Modification_NonEmptySpecificity"));
				errors = true;
			}

			// Modifications within categorized in preset profile do not have error state
			if (TreatModAsPreset(m_currentModification.ModificationName))
			{
				return;
			}

			// The lookup covers only the custom folder. A user modification shown inside another
			// category folder is not recolored here.
			var customNode = m_ultraTreeMods.Nodes[CategoryKey(Properties.Resources.Modification_CustomMod)];
			{
				// Color the existing mod in the Modifications Tree and List
				if (customNode.Nodes.Exists(m_currentModification.ModificationName))
				{
					var node = customNode.Nodes[m_currentModification.ModificationName];
					node.Override.NodeAppearance.ForeColor = errors ? ErrorModificationColor : CustomModificationColor;
				}

				// Color the existing mod in the Modifications Tree and List
				if (m_ultraListViewMods.Items.Exists(m_currentModification.ModificationName))
				{
					var item = m_ultraListViewMods.Items[m_currentModification.ModificationName];
					item.Appearance.ForeColor = errors ? ErrorModificationColor : CustomModificationColor;
				}
			}
		}

		/// <summary>
		/// Validates a stored modification without touching the field icons. Null and preset
		/// modifications count as valid. The checks run in the order gain, loss, specificity, and
		/// the first failure sets the control-wide error and returns false.
		/// </summary>
		private bool ValidateModification(IModification modification)
		{
			// Modification Form & Masses and Specificity only appliable to User defined mods
			if (modification == null) return true;

			if (modification.ModificationType != E_ITEMTYPE.ItemType_UserMod)
			{
				return true;
			}

			if (modification.ModificationGainFormula != string.Empty)
			{
				ArrayList errStringList = new ArrayList();
                if (!SequenceFormula.ValidateSequenceFormula(modification.ModificationGainFormula, ref errStringList))
				{
					m_ErrorProvider.SetError(this, BaseUtilities.GetResourceString("Not_A_Valid_Formula"));
					return false;
				}
			}

			if (modification.ModificationLossFormula != string.Empty)
			{
				ArrayList errStringList = new ArrayList();
                if (!SequenceFormula.ValidateSequenceFormula(modification.ModificationLossFormula, ref errStringList))
				{
					m_ErrorProvider.SetError(this, BaseUtilities.GetResourceString("Not_A_Valid_Formula"));
					return false;
				}
			}

			if (String.IsNullOrEmpty(modification.ModificationSpecificity))
			{
				m_ErrorProvider.SetError(this, BaseUtilities.GetResourceString("Modification_NonEmptySpecificity"));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Removes the error, change and warning icons from one control.
		/// </summary>
		private void ClearIcons(Control control)
		{
			m_ErrorProvider.SetError(control, string.Empty);
			m_ChangeProvider.SetError(control, string.Empty);
			m_WarningProvider.SetError(control, string.Empty);
		}

		/// <summary>
		/// True when no character falls outside ASCII letters and digits; the empty string also
		/// gives true. Callers pass only the first character of a name.
		/// </summary>
		public static bool IsAlphaNumeric(string strToCheck)
		{
			Regex objAlphaNumericPattern = new Regex("[^a-zA-Z0-9]");
			return !objAlphaNumericPattern.IsMatch(strToCheck);
		}

		private void m_ultraListViewMods_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			// A change to an empty selection is ignored, so deselecting keeps the last details on
			// screen.
			if (m_ultraListViewMods.SelectedItems.Count == 0) return;

			DisableEventHandlers();
			FillOtherControls();
			CheckForChangesAndSetIcon();
			ValidateModification();
			EnableEventHandlers();
		}

		/// <summary>
		/// Refreshes the buttons and details when focus returns to the tree with a selection.
		/// Unlike AfterSelect, it does not rerun field validation.
		/// </summary>
		private void m_ultraTreeModsOnEnter(object sender, EventArgs eventArgs)
		{
			var nodes = m_ultraTreeMods.SelectedNodes;
			if (nodes.Count == 0) return;

			DisableEventHandlers();

			// Delete stays enabled only when every selected node is a user modification in the
			// custom folder.
			m_buttonDelete.Enabled = CanDeleteModNodes(nodes);
			// The database box applies to exactly one glycan category folder.
			m_groupBoxGlycan.Enabled = nodes.Count == 1 && CanImportDatabase(nodes[0]);

			FillOtherControls();
			CheckForChangesAndSetIcon();
			EnableEventHandlers();
		}

		/// <summary>
		/// Cancels selections that mix folders with modifications or that hold more than one
		/// folder. e.g. two modifications pass, while {folder, folder} and {modification, folder}
		/// are cancelled.
		/// </summary>
		private void m_ultraTreeMods_BeforeSelect(object sender, BeforeSelectEventArgs e)
		{
			var hasFolder = false;
			var hasMods = false;
			foreach (var node in e.NewSelections)
			{
				if (node.Parent == null)
				{
					if (hasFolder || hasMods)
					{
						e.Cancel = true;
						break;
					}

					hasFolder = true;
				}
				else
				{
					if (hasFolder)
					{
						e.Cancel = true;
						break;
					}

					hasMods = true;
				}
			}
		}

		private void m_ultraTreeMods_AfterSelect(object sender, SelectEventArgs e)
		{
			var nodes = m_ultraTreeMods.SelectedNodes;
			if (nodes.Count == 0) return;

			DisableEventHandlers();

			// Recomputed on every selection, since a multi-selection can contain nodes that cannot
			// be deleted.
			m_buttonDelete.Enabled = CanDeleteModNodes(nodes);
			m_groupBoxGlycan.Enabled = nodes.Count == 1 && CanImportDatabase(nodes[0]);

			FillOtherControls();
			CheckForChangesAndSetIcon();
			ValidateModification();
			EnableEventHandlers();
		}

		/// <summary>
		/// Search results cannot be deleted or imported into, so both controls are disabled when
		/// the list gets focus.
		/// </summary>
		private void m_ultraListViewMods_Enter(object sender, EventArgs e)
		{
			DisableEventHandlers();
			m_buttonDelete.Enabled = false;
			m_groupBoxGlycan.Enabled = false;
			FillOtherControls();
			CheckForChangesAndSetIcon();
			EnableEventHandlers();
		}

		/// <summary>
		/// Commits the loss formula when the text box loses focus. Unchanged text does nothing, and
		/// an invalid formula gets an error icon and is not stored. Empty or valid text is saved
		/// and the masses are refreshed. e.Cancel is never set, so focus may leave either way.
		/// </summary>
		private void m_textBoxLosses_Validating(object sender, CancelEventArgs e)
		{
			if (m_currentModification == null) return;

			string lossFormula = m_textBoxLosses.Text;

			if (lossFormula == m_currentModification.ModificationLossFormula) return; // May have reset to previous value...

			ClearIcons(m_textBoxLosses);

			string modName = m_currentModification.ModificationName;
			if (lossFormula.Length > 0)
			{
				var errorMessages = new ArrayList();
				bool valid = SequenceFormula.ValidateSequenceFormula(lossFormula, ref errorMessages);

				if (!valid)
				{
					m_ErrorProvider.SetError(m_textBoxLosses, BaseUtilities.GetResourceString("Not_A_Valid_Formula"));
					ClearIcons(m_ultraTreeMods);
					ClearIcons(m_ultraListViewMods);
					return;
				}
			}

			m_currentModification.ModificationLossFormula = lossFormula;
			// The update is stored under the current name. The mass labels then show the values
			// m_currentModification holds after ModifyModification.
			m_currentDD.ModifyModification(modName, m_currentModification);
			m_labelMonoMass.Text = string.Format("{0:F6}", m_currentModification.ModificationDeltaMass);
			m_labelAverageMass.Text = string.Format("{0:F6}", m_currentModification.ModificationDeltaAvgMass);
			CheckForChangesAndSetIcon();
			ValidateModification();
		}

		/// <summary>
		/// Same flow as the loss handler, applied to the gain formula.
		/// </summary>
		private void m_textBoxGains_Validating(object sender, CancelEventArgs e)
		{
			if (m_currentModification == null) return;

			string gainFormula = m_textBoxGains.Text;

			if (gainFormula == m_currentModification.ModificationGainFormula) return; // May have reset to previous value...

			ClearIcons(m_textBoxGains);

			string modName = m_currentModification.ModificationName;
			if (gainFormula.Length > 0)
			{
				var errorMessages = new ArrayList();
                bool valid = SequenceFormula.ValidateSequenceFormula(gainFormula, ref errorMessages);

				if (!valid)
				{
					m_ErrorProvider.SetError(m_textBoxGains, BaseUtilities.GetResourceString("Not_A_Valid_Formula"));
					ClearIcons(m_ultraTreeMods);
					ClearIcons(m_ultraListViewMods);
					return;
				}
			}

			m_currentModification.ModificationGainFormula = gainFormula;
			m_currentDD.ModifyModification(modName, m_currentModification);
			m_labelMonoMass.Text = string.Format("{0:F6}", m_currentModification.ModificationDeltaMass);
			m_labelAverageMass.Text = string.Format("{0:F6}", m_currentModification.ModificationDeltaAvgMass);
			CheckForChangesAndSetIcon();
			ValidateModification();
		}
		
		/// <summary>
		/// Toggles the clicked box by hand, since AutoCheck is off. It then rebuilds the
		/// specificity from all checked tags in panel order, so C and M plus N-term give "CM^". The
		/// click is ignored for presets and when no modification is current.
		/// </summary>
		private void checkbox_Click(object sender, EventArgs e)
		{
			if (m_currentModification == null || m_currentModification.ModificationType != E_ITEMTYPE.ItemType_UserMod)
				return;

            var checkbox = sender as CheckBox;
			checkbox.Checked = !checkbox.Checked;
			StringBuilder specificity = new StringBuilder();
			foreach (Control control in m_flowLayoutPanelSpecificity.Controls)
			{
				var cbox = control as CheckBox;
				if (cbox.Checked)
				{
                    specificity.Append(cbox.Tag);
				}
			}

			string newValue = specificity.ToString();

            // Unchecking the last box only shows the error: the stored specificity keeps its old
            // value while the box stays unchecked. The handler returns before detaching the
            // handlers, so nothing needs re-enabling.
            if (!checkbox.Checked && newValue.Length == 0)
            {
				ClearIcons(m_flowLayoutPanelSpecificity);
				m_ErrorProvider.SetError(m_flowLayoutPanelSpecificity, BaseUtilities.GetResourceString("Modification_NonEmptySpecificity"));
				return;
			}

			DisableEventHandlers();

            // The dictionary is written only when the string actually changed.
            if (newValue.Length > 0 && newValue != m_currentModification.ModificationSpecificity)
            {
				m_currentModification.ModificationSpecificity = newValue;
				m_currentDD.ModifyModification(m_currentModification.ModificationName, m_currentModification);
			}

			CheckForChangesAndSetIcon();
			CheckForChangesInModificationList();
			ValidateModification();
			EnableEventHandlers();
		}

		/// <summary>
		/// Deletion goes through RemoveCustomMods, which filters the nodes, asks for confirmation
		/// and updates the tree itself.
		/// </summary>
		private void m_buttonDelete_Click(object sender, EventArgs e)
		{
			var nodes = m_ultraTreeMods.SelectedNodes;
			if (nodes.Count > 0)
			{
				RemoveCustomMods(nodes.Cast<UltraTreeNode>());
			}
		}

		private void m_ultraTreeMods_BeforeDelete(object sender, BeforeNodesDeletedEventArgs e)
		{
			// The tree's own deletion and prompt are cancelled, and RemoveCustomMods handles both
			// instead.
			e.Cancel = true;
            e.DisplayPromptMsg = false;
            if (e.Nodes.Length > 0)
            {
                RemoveCustomMods(e.Nodes);
            }
		}

		/// <summary>
		/// Works from the node under the mouse. With a selection, the menu opens only when that
		/// node is part of it, and delete is judged for the whole selection. With no selection, the
		/// node is judged alone. A click on empty space leaves the item state unchanged.
		/// </summary>
		private void m_contextMenuStripMods_Opening(object sender, CancelEventArgs e)
		{
			Point ptClickLocation = m_ultraTreeMods.PointToClient(Control.MousePosition);
			UltraTreeNode selectedNode = (UltraTreeNode)m_ultraTreeMods.GetNodeFromPoint(ptClickLocation);

			if (selectedNode == null) return;

			SelectedNodesCollection nodes = m_ultraTreeMods.SelectedNodes;

			if (nodes.Count > 0)
			{
				if (nodes.Contains(selectedNode))
				{
					m_deleteModToolStripMenuItem.Enabled = CanDeleteModNodes(nodes);
					return;
				}

				e.Cancel = true;
				return;
			}

			m_deleteModToolStripMenuItem.Enabled = CanDeleteModNode(selectedNode);
		}

		private void m_deleteModToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The node is looked up at the menu's screen location rather than at the mouse, which
			// by now is over the menu item.
			Point ptClickLocation = m_ultraTreeMods.PointToClient(m_contextMenuStripMods.Location);
			UltraTreeNode selectedNode = (UltraTreeNode)m_ultraTreeMods.GetNodeFromPoint(ptClickLocation);

			if (selectedNode == null) return;

			SelectedNodesCollection nodes = m_ultraTreeMods.SelectedNodes;
			// Without a selection, the node under the menu is deleted on its own.
			var orderedNodes = nodes.Cast<UltraTreeNode>().ToList(); 
            if (orderedNodes.Count == 0)
            {
                orderedNodes.Add(selectedNode);
            }

			RemoveCustomMods(orderedNodes);
		}

		private void m_cueTextBoxSearch_TextChanged(object sender, EventArgs e)
		{
			var searchText = m_cueTextBoxSearch.Text;
			FilterModifications(searchText);
		}

		/// <summary>
		/// Every text change tries an import. Until the text names an existing file, ImportDatabase
		/// returns immediately.
		/// </summary>
		private void m_textBoxDatabasePath_TextChanged(object sender, EventArgs e)
		{
			var path = m_textBoxDatabasePath.Text;
			ImportDatabase(path);
		}

		private void m_buttonBrowse_Click(object sender, EventArgs e)
		{
			var fileDialog = new OpenFileDialog
			{
				Title = Properties.Resources.Modification_CDBImportTitle,
				InitialDirectory = CoreUtilities.AMRTDatabasePath(),
				Filter = Properties.Resources.Modification_CDBImportFilter,
				Multiselect = false,
				CheckFileExists = true,
				CheckPathExists = true,
			};

			// Picking the same file again raises no TextChanged, so the import is called directly
			// to re-read it.
			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
                if (m_textBoxDatabasePath.Text != fileDialog.FileName)
                {
					m_textBoxDatabasePath.Text = fileDialog.FileName;
				}
				else
				{
					// Force import again
					ImportDatabase(fileDialog.FileName);
				}
			}
		}

		/// <summary>
		/// Adds an empty user profile named from the text box, after checking the name rules and
		/// that no top-level node already has that key.
		/// </summary>
		private void m_buttonAddProfile_Click(object sender, EventArgs e)
		{
			string profileName = m_cueTextBoxProfileName.Text;

			if (!ProfileNameValid(profileName))
			{
				MessageBox.Show(this,
					Properties.Resources.ProfileName_Invalid,
					Properties.Resources.ModificationProfilesCaption);
				return;
			}
			
			// Nodes.Exists checks top-level keys, which are the profile names set when the nodes
			// were created.
			if (m_ultraTreeProfiles.Nodes.Exists(profileName))
			{
				MessageBox.Show(this,
					String.Format(CultureInfo.CurrentUICulture, "{0} '{1}'{2}",
					              Properties.Resources.ModificationProfile, profileName,
					              Properties.Resources.AlreadyExist_Give_Different_Name
						),
					Properties.Resources.ModificationProfilesCaption
					);
				return;
			}

			// The profile enters the dictionary before its node exists. The ternaries below always
			// take the user branch, since the type is set to user here.
			ModificationProfile newProfile = new ModificationProfile();
			newProfile.ModificationProfileID = Guid.NewGuid();
			newProfile.ModificationProfileName = profileName;
			newProfile.ModificationProfileType = E_ITEMTYPE.ItemType_UserMod;
			m_currentDD.AddModificationProfile(newProfile);

			DisableEventHandlers();

			var node = new UltraTreeNode();
			node.LeftImages.Add(FolderClosedImage);
			node.Key = newProfile.ModificationProfileName;
			node.Text = ProfileNodeName(newProfile);
            node.Override.NodeAppearance.ForeColor = newProfile.ModificationProfileType == E_ITEMTYPE.ItemType_PresetMod ?
                PresetProfileColor : CustomProfileColor;
            node.Override.LabelEdit = newProfile.ModificationProfileType == E_ITEMTYPE.ItemType_UserMod ?
				DefaultableBoolean.True : DefaultableBoolean.False;
			node.Tag = newProfile.ModificationProfileID;
			m_ultraTreeProfiles.Nodes.Add(node);
			m_ultraTreeProfiles.RefreshSort(0);

			CheckForChangesInProfileList();
			EnableEventHandlers();
		}

		/// <summary>
		/// The first selected node decides the action. A null Tag means modifications inside a
		/// profile; otherwise the nodes are profile folders. The profile BeforeSelect handler keeps
		/// the two kinds from mixing.
		/// </summary>
		private void m_buttonRemoveProfile_Click(object sender, EventArgs e)
		{
			var nodes = m_ultraTreeProfiles.SelectedNodes;
			if (nodes.Count > 0)
			{
				var firstNode = nodes[0];
				var orderedNodes = nodes.Cast<UltraTreeNode>();
				if (firstNode.Tag == null)
				{
					RemoveModsFromProfile(orderedNodes);
				}
				else
				{
					RemoveProfiles(orderedNodes);
				}
			}
		}

		/// <summary>
		/// Cancels the tree's own delete and prompt and routes to the same two removals as the
		/// remove button.
		/// </summary>
		private void m_ultraTreeProfiles_BeforeDelete(object sender, BeforeNodesDeletedEventArgs e)
		{
			e.Cancel = true;
            e.DisplayPromptMsg = false;
            if (e.Nodes.Length > 0)
            {
				var firstNode = e.Nodes[0];
				if (firstNode.Tag == null)
				{
					RemoveModsFromProfile(e.Nodes);
				}
				else
				{
					RemoveProfiles(e.Nodes);
				}
			}
		}

		/// <summary>
		/// Same rules as the modification menu, using CanDeleteNodes for profiles.
		/// </summary>
		private void m_contextMenuStripProfiles_Opening(object sender, CancelEventArgs e)
		{
			Point ptClickLocation = m_ultraTreeProfiles.PointToClient(Control.MousePosition);
			UltraTreeNode selectedNode = (UltraTreeNode)m_ultraTreeProfiles.GetNodeFromPoint(ptClickLocation);

			if (selectedNode == null) return;

			SelectedNodesCollection nodes = m_ultraTreeProfiles.SelectedNodes;

			if (nodes.Count > 0)
			{
				if (nodes.Contains(selectedNode))
				{
					m_deleteProfileToolStripMenuItem.Enabled = CanDeleteNodes(nodes);
					return;
				}

				e.Cancel = true;
				return;
			}

			m_deleteProfileToolStripMenuItem.Enabled = CanDeleteNode(selectedNode);
		}

		/// <summary>
		/// Finds the node at the menu location and falls back to it when nothing is selected. It
		/// then branches on the first node's Tag, as the remove button does.
		/// </summary>
		private void m_deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Point ptClickLocation = m_ultraTreeProfiles.PointToClient(m_contextMenuStripProfiles.Location);
			UltraTreeNode selectedNode = (UltraTreeNode)m_ultraTreeProfiles.GetNodeFromPoint(ptClickLocation);

			if (selectedNode == null) return;

			SelectedNodesCollection nodes = m_ultraTreeProfiles.SelectedNodes;
			var orderedNodes = nodes.Cast<UltraTreeNode>().ToList();
            if (orderedNodes.Count == 0)
            {
                orderedNodes.Add(selectedNode);
            }

			if (orderedNodes[0].Tag == null)
			{
				RemoveModsFromProfile(orderedNodes);
			}
			else
			{
				RemoveProfiles(orderedNodes);
			}
		}

		/// <summary>
		/// Creates a user modification with the name from the text box and places it in the custom
		/// folder, ready for editing.
		/// </summary>
		private void m_buttonAdd_Click(object sender, EventArgs e)
		{
			var name = m_cueTextBoxModName.Text;

			if (!ModificationNameValid(name))
			{
				MessageBox.Show(this,
					Properties.Resources.ModificationName_Invalid,
					Properties.Resources.ModificationsCaption);
				return;
			}

			// Names must be unique across the whole dictionary, presets included.
			if (m_currentDD.GetModification(name) != null)
			{
				MessageBox.Show(this,
					String.Format(CultureInfo.CurrentUICulture, "{0} '{1}'{2}",
								  Properties.Resources.Modification, name,
								  Properties.Resources.AlreadyExist_Give_Different_Name
						),
					Properties.Resources.ModificationsCaption
					);
				return;
			}

			DisableEventHandlers();

			Modification newMod = new Modification();
			newMod.ModificationName = name;
			newMod.ModificationType = E_ITEMTYPE.ItemType_UserMod;
			m_currentDD.AddModification(newMod);
            
            // Makes the new modification current and fills the fields before its node exists.
            FillOtherControls(name);

			var node = new UltraTreeNode();
            node.Key = name;
            node.Text = name;
			// The node starts red, and ValidateModification below turns it green only if the
			// formulas and specificity pass.
			node.Override.NodeAppearance.ForeColor = ErrorModificationColor;
			node.LeftImages.Add(DocumentImage);
            node.Override.LabelEdit = DefaultableBoolean.True;
			var customNode = m_ultraTreeMods.Nodes[CategoryKey(Properties.Resources.Modification_CustomMod)];
			customNode.Nodes.Add(node);
            // Refreshes the count in the folder text, e.g. "(4)" becomes "(5)".
            customNode.Text = CategoryName(customNode, Properties.Resources.Modification_CustomMod, -1);

			node.BringIntoView();
			CheckForChangesInModificationList();

			ValidateModification();

			EnableEventHandlers();
		}

		/// <summary>
		/// Renaming is allowed only for custom-folder members (parent Tag negative) that no profile
		/// lists, because profiles refer to modifications by name.
		/// </summary>
		private void m_ultraTreeMods_BeforeLabelEdit(object sender, CancelableNodeEventArgs e)
		{
			var node = e.TreeNode;

            if ((int)node.Parent.Tag >= 0)
			{
				e.Cancel = true;
				return;
			}

            if (ModInUse(node.Key))
            {
				e.Cancel = true;
				return;
			}
		}

        /// <summary>
        /// Applies a modification rename itself. Unchanged text leaves edit mode, and an invalid or
        /// duplicate name shows a message and keeps the editor open. A modification that has
        /// vanished ends editing.
        /// </summary>
        private void m_ultraTreeMods_ValidateLabelEdit(object sender, ValidateLabelEditEventArgs e)
        {
			var node = e.Node;
            var text = e.LabelEditText;

            if (text == node.Text)
            {
                e.Cancel = true;
                e.StayInEditMode = false;
                return;
            }

            if (!ModificationNameValid(text))
            {
				MessageBox.Show(this, Properties.Resources.ModificationName_Invalid, Properties.Resources.ModificationsCaption);
				e.Cancel = true;
				e.StayInEditMode = true;
				return;
			}

			// Checked against the whole dictionary, so a name held by a preset is also rejected.
			if (m_currentDD.GetModification(text) != null)
			{
				MessageBox.Show(this,
					String.Format(CultureInfo.CurrentUICulture, "{0} '{1}'{2}",
								  Properties.Resources.Modification, text,
								  Properties.Resources.AlreadyExist_Give_Different_Name
						),
					Properties.Resources.ModificationsCaption
					);
				e.Cancel = true;
				e.StayInEditMode = true;
				return;
			}

			IModification mod = m_currentDD.GetModification(node.Key);
			if (mod == null)
			{
				e.Cancel = true;
				e.StayInEditMode = false;
				return;
			}

			DisableEventHandlers();

			// The dictionary entry is replaced under the old key. The node's Text and Key then
			// follow, so later lookups by name find it.
			mod.ModificationName = text;
			m_currentDD.ModifyModification(node.Key, mod);

			node.Text = text;
			node.Key = text;

			// The edit is cancelled after the node text has already been set, so the tree does not
			// apply it a second time.
			e.Cancel = true;
			e.StayInEditMode = false;

			CheckForChangesInModificationList();

			EnableEventHandlers();
        }

		/// <summary>
		/// Collapsing a folder clears the details, since a selected child is about to be hidden.
		/// Glycan folders keep their database icon; other folders switch to the closed icon.
		/// </summary>
		private void m_ultraTreeMods_BeforeCollapse(object sender, CancelableNodeEventArgs e)
		{
			var node = e.TreeNode;

            if (node.Parent != null) return;

			DisableEventHandlers();

            OtherControlsEmpty();

			EnableEventHandlers();

            int displayOrder = (int)node.Tag;
            if (displayOrder == NLinkedGlycoDisplayOrder || displayOrder == OLinkedGlycoDisplayOrder)
            {
                return;
            }

			node.LeftImages.Clear();
            node.LeftImages.Add(FolderClosedImage);
		}

		/// <summary>
		/// Only non-empty, non-glycan top-level folders switch to the open icon.
		/// </summary>
		private void m_ultraTreeMods_BeforeExpand(object sender, CancelableNodeEventArgs e)
		{
			var node = e.TreeNode;

			if (node.Parent != null || node.Nodes.Count == 0) return;

            int displayOrder = (int)node.Tag;
            if (displayOrder == NLinkedGlycoDisplayOrder || displayOrder == OLinkedGlycoDisplayOrder)
            {
                return;
            }

			node.LeftImages.Clear();
            node.LeftImages.Add(FolderOpenImage);
		}
        
        /// <summary>
        /// Allows editing only of user profile folders. It swaps the "name (count)" text for the
        /// bare name, so the editor starts with the name alone.
        /// </summary>
        private void m_ultraTreeProfiles_BeforeLabelEdit(object sender, CancelableNodeEventArgs e)
        {
			var node = e.TreeNode;

            if (!(node.Tag is Guid))
            {
				e.Cancel = true;
				return;
			}

            Guid profileID = (Guid)node.Tag;
			IModificationProfile profile = m_currentDD.GetModificationProfile(profileID);
			if (profile == null || profile.ModificationProfileType == E_ITEMTYPE.ItemType_PresetMod)
			{
				e.Cancel = true;
				return;
			}

            node.Text = profile.ModificationProfileName;
        }

        /// <summary>
        /// Validates and applies a profile rename. The name rules come first, an unchanged name
        /// ends editing, and an existing top-level key keeps the editor open with a message.
        /// </summary>
        private void m_ultraTreeProfiles_ValidateLabelEdit(object sender, ValidateLabelEditEventArgs e)
        {
            var node = e.Node;

            if (!(node.Tag is Guid))
            {
                e.Cancel = true;
                e.StayInEditMode = false;
                return;
            }

            Guid profileID = (Guid)node.Tag;
            IModificationProfile profile = m_currentDD.GetModificationProfile(profileID);
            if (profile == null || profile.ModificationProfileType == E_ITEMTYPE.ItemType_PresetMod)
            {
                e.Cancel = true;
                e.StayInEditMode = false;
                return;
            }

            if (!ProfileNameValid(e.LabelEditText))
            {
                MessageBox.Show(this, Properties.Resources.ProfileName_Invalid, Properties.Resources.ModificationProfilesCaption);
                e.Cancel = true;
                e.StayInEditMode = true;
                return;
            } 

            if (e.LabelEditText.Equals(profile.ModificationProfileName)) 
            {
				e.Cancel = true;
				e.StayInEditMode = false;
				return;
			}

			// Compared against node keys, which are the current profile names.
			if (m_ultraTreeProfiles.Nodes.Exists(e.LabelEditText))
			{
				MessageBox.Show(this,
					String.Format(CultureInfo.CurrentUICulture, "{0} '{1}'{2}",
					              Properties.Resources.ModificationProfile, e.LabelEditText,
					              Properties.Resources.AlreadyExist_Give_Different_Name
						),
					Properties.Resources.ModificationProfilesCaption
					);

				e.Cancel = true;
				e.StayInEditMode = true;
				return;
			}

			// The profile is updated before the handlers are detached. The node Key becomes the
			// new name so later duplicate checks see it.
			profile.ModificationProfileName = e.LabelEditText;
            m_currentDD.ModifyModificationProfile(profile);

			DisableEventHandlers();

			// The edit is cancelled because the text is set here with the count appended.
			e.Cancel = true;
			e.StayInEditMode = false;

			node.Text = ProfileNodeName(profile);
            node.Key = profile.ModificationProfileName;

			CheckForChangesInProfileList();

			EnableEventHandlers();
        }

        /// <summary>
        /// Restores the "name (count)" text after an edit. It reads the profile again by Guid, so
        /// the text reflects the stored name.
        /// </summary>
        private void m_ultraTreeProfiles_AfterLabelEdit(object sender, NodeEventArgs e)
        {
			var node = e.TreeNode;

            if (node.Tag is Guid)
            {
                node.Text = ProfileNodeName((Guid)node.Tag);
            }
        }

		private void m_ultraTreeProfiles_BeforeCollapse(object sender, CancelableNodeEventArgs e)
		{
			var node = e.TreeNode;

            // Only profile folders (Guid tag) switch icons; modification children keep the
            // document icon.
            if (node.Tag is Guid)
            {
				node.LeftImages.Clear();
				node.LeftImages.Add(FolderClosedImage);
			}
		}

		private void m_ultraTreeProfiles_BeforeExpand(object sender, CancelableNodeEventArgs e)
		{
			var node = e.TreeNode;

            // A profile folder needs at least one child before it shows the open icon.
            if (node.Nodes.Count > 0 && node.Tag is Guid)
            {
				node.LeftImages.Clear();
				node.LeftImages.Add(FolderOpenImage);
			}
		}

		/// <summary>
		/// Unlike in the modification tree, several profile folders may be selected together. Only
		/// a mix of folders and modifications is cancelled.
		/// </summary>
		private void m_ultraTreeProfiles_BeforeSelect(object sender, BeforeSelectEventArgs e)
		{
			var hasFolder = false;
			var hasMods = false;
            // Reads the selection that is about to take effect.
            foreach (var node in e.NewSelections)
			{
				if (node.Parent == null)
				{
					if (hasMods)
					{
						e.Cancel = true;
						break;
					}

					hasFolder = true;
				}
				else
				{
					if (hasFolder)
					{
						e.Cancel = true;
						break;
					}

					hasMods = true;
				}
			}
		}

		private void m_ultraTreeProfiles_AfterSelect(object sender, SelectEventArgs e)
		{
            // Remove stays enabled only when every newly selected node belongs to a user profile.
            m_buttonRemoveProfile.Enabled = CanDeleteNodes(e.NewSelections);
		}

		private void m_ultraListViewMods_MouseDown(object sender, MouseEventArgs e)
		{
			var ultraListView = sender as UltraListView;
			var item = ultraListView.ItemFromPoint(e.X, e.Y, true);

			// The press point is kept only when it lands on an item.
			m_lastMouseDownLocation = item == null ? null : (Point?)new Point(e.X, e.Y);
		}

		/// <summary>
		/// Starts a drag of the selected item keys once the left-button mouse leaves the system
		/// drag rectangle centred on the press point.
		/// </summary>
		private void m_ultraListViewMods_MouseMove(object sender, MouseEventArgs e)
		{
			var ultraListView = sender as UltraListView;

            // Nothing happens without a left-button move that started on an item while a selection
            // exists.
            if (e.Button != MouseButtons.Left || 
                !m_lastMouseDownLocation.HasValue || ultraListView.SelectedItems.Count == 0)
            {
				return;
			}

			var mousePosition = new Point(e.X, e.Y);
			var location = m_lastMouseDownLocation.Value;
			var rectangle = new Rectangle(location, SystemInformation.DragSize);
			// Centres the rectangle: with a 4x4 drag size and a press at (100, 50), it spans x
			// 98–101 and y 48–51, so a move to (102, 50) starts the drag.
			rectangle.X -= SystemInformation.DragSize.Width / 2;
			rectangle.Y -= SystemInformation.DragSize.Height / 2;

            if (!rectangle.Contains(mousePosition))
            {
				// Releases mouse capture before DoDragDrop takes over the pointer.
				ultraListView.Capture = false;
                var modificationNames = ultraListView.SelectedItems.Select(item => item.Key).ToList();
                // The payload is a List<string> of names, the format the profile tree accepts over
                // a profile.
                ultraListView.DoDragDrop(modificationNames, DragDropEffects.Copy);
            }
		}

		/// <summary>
		/// A non-empty top-level folder is dragged as the node itself, to be dropped on empty
		/// profile space. Anything else is dragged as a name list, so an empty folder goes as a
		/// list holding its "__" key, which DropModification ignores because no modification has
		/// that name.
		/// </summary>
		private void m_ultraTreeMods_SelectionDragStart(object sender, EventArgs e)
		{
			var firstNode = m_ultraTreeMods.SelectedNodes[0];

            if (firstNode.Parent == null && CanDragCategory(firstNode))
            {
				m_ultraTreeMods.DoDragDrop(firstNode, DragDropEffects.Copy);
                return;
			}

            var modificationNames = m_ultraTreeMods.SelectedNodes.Cast<UltraTreeNode>()
                .Select(modNode => modNode.Key)
                .ToList();

			m_ultraTreeMods.DoDragDrop(modificationNames, DragDropEffects.Copy);
		}

		/// <summary>
		/// Over a user profile or one of its children, a name list may be copied; over empty space,
		/// a folder node may be copied. Anywhere else the effect is left as it was.
		/// </summary>
		private void m_ultraTreeProfiles_DragOver(object sender, DragEventArgs e)
		{
			UltraTreeNode profileNode;
		    bool noNodeHit;
			IModificationProfile profile = GetDropProfile(e, out profileNode, out noNodeHit);
            if (profile != null)
            {
                e.Effect = e.Data.GetDataPresent(typeof(List<string>)) ? DragDropEffects.Copy : DragDropEffects.None;
            }
            else if (noNodeHit)
            {
                e.Effect = e.Data.GetDataPresent(typeof(UltraTreeNode)) ? DragDropEffects.Copy : DragDropEffects.None;
            }
		}

		/// <summary>
		/// Mirrors DragOver. A name list dropped on a profile adds those modifications, and a
		/// folder node dropped on empty space becomes a new profile.
		/// </summary>
		private void m_ultraTreeProfiles_DragDrop(object sender, DragEventArgs e)
		{
			UltraTreeNode profileNode;
            bool noNodeHit;
			IModificationProfile profile = GetDropProfile(e, out profileNode, out noNodeHit);
            if (profile != null)
            {
                var modificationNames = e.Data.GetData(typeof(List<string>)) as List<string>;
                DropModifications(modificationNames, profile, profileNode);
            }
            else if (noNodeHit)
            {
                var modificationNode = e.Data.GetData(typeof(UltraTreeNode)) as UltraTreeNode;
                DropCategory(modificationNode);
            }
        }

        /// <summary>
        /// Adds the names one at a time, and each call detaches and reattaches the handlers around
        /// its own tree update.
        /// </summary>
        private void DropModifications(IEnumerable<string> modNames, IModificationProfile profile, UltraTreeNode profileNode)
        {
            foreach (var modName in modNames)
            {
                DropModification(modName, profile, profileNode);
            }
        }

        /// <summary>
        /// Skips names missing from the dictionary and names already in the profile, so dropping
        /// the same set twice adds nothing. Otherwise the name is appended to the profile and a
        /// child node is added.
        /// </summary>
        private void DropModification(string modName, IModificationProfile profile, UltraTreeNode profileNode)
        {
            // Add modification to profile.
            var modificationToAdd = m_currentDD.GetModification(modName);
            if (modificationToAdd == null)
            {
				return;
			}

            var profileMods = profile.ModificationNames.ToList();
            if (profileMods.Contains(modName))
            {
                return;
            }

            profileMods.Add(modName);
            // The profile gets a new array, which is then written back through
            // ModifyModificationProfile.
            profile.ModificationNames = profileMods.ToArray();

            var treatModAsPreset = TreatModAsPreset(modName);

            DisableEventHandlers();

            m_currentDD.ModifyModificationProfile(profile);

            var modNode = new UltraTreeNode();
            modNode.AllowCellEdit = AllowCellEdit.Disabled;
            modNode.LeftImages.Add(DocumentImage);
            modNode.Text = modName;
            modNode.Tag = null;
            modNode.Override.NodeAppearance.ForeColor = treatModAsPreset || modificationToAdd.ModificationType == E_ITEMTYPE.ItemType_PresetMod ? PresetModificationColor : CustomModificationColor;
            profileNode.Nodes.Add(modNode);

            profileNode.Text = ProfileNodeName(profile);

            modNode.BringIntoView();
            // The first child switches the folder to the open icon.
            if (profileNode.Nodes.Count == 1)
            {
                profileNode.LeftImages.Clear();
                profileNode.LeftImages.Add(FolderOpenImage);
            }

            CheckForChangesInProfileList();

            EnableEventHandlers();
        }

        /// <summary>
        /// Turns a dropped folder into a new user profile with the same modification names.
        /// Category folders supply the category's members; the custom folder supplies every
        /// uncategorized user modification.
        /// </summary>
        private void DropCategory(UltraTreeNode categoryNode) 
		{
            string name;
			string[] modNames;

			// A folder's Tag is its display order: zero or more for categories, -1 for the custom
			// folder.
			var displayOrder = (int)categoryNode.Tag;
            if (displayOrder >= 0)
            {
				// Create a custom profile from the mods associated with this category
				var categoryType = CategoryName(categoryNode.Key);
				// Rebuilds the category name from the folder key, so "__Common" is looked up as
				// "Common".
				var category = m_currentDD.GetModificationCategory(categoryType);
				if (category == null)
				{
					return;
				}

                name = CategoryBaseName(category);
                modNames = category.ModificationNames;
            }
            else
            {
                name = Properties.Resources.Modification_CustomMod;
                modNames = m_currentDD.GetAllUncategorizedModifications()
                    .Where(mod => mod.ModificationType == E_ITEMTYPE.ItemType_UserMod)
                    .Select(mod => mod.ModificationName)
                    .ToArray();
            }

			// Finds a free profile name by appending 1, 2, …: if "Common" and "Common1" exist, the
			// new profile becomes "Common2".
			var suffix = string.Empty;
			while (m_ultraTreeProfiles.Nodes.Exists(name + suffix))
			{
				if (suffix.Length == 0)
				{
					suffix = "1";
				}
                else
                {
					suffix = (int.Parse(suffix) + 1).ToString();
				}
			}

			var profileName = name + suffix;

			var profile = new ModificationProfile
				{
					ModificationProfileID = Guid.NewGuid(),
					ModificationProfileName = profileName,
                    ModificationProfileType = E_ITEMTYPE.ItemType_UserMod,
                    ModificationNames = modNames
				};

            // Added to the dictionary before its node, so ProfileNodeName and PopulateProfileMods
            // read the stored profile.
            m_currentDD.AddModificationProfile(profile);

			DisableEventHandlers();

			var node = new UltraTreeNode();
			node.LeftImages.Add(FolderClosedImage);
			node.Key = profileName;
			node.Text = ProfileNodeName(profile);
            node.Override.NodeAppearance.ForeColor = CustomProfileColor;
            node.Override.LabelEdit = DefaultableBoolean.True;
			node.Tag = profile.ModificationProfileID;
			m_ultraTreeProfiles.Nodes.Add(node);

		    // Profiles built from glycan folders draw their children black.
		    bool showAsPresets = (displayOrder == NLinkedGlycoDisplayOrder || displayOrder == OLinkedGlycoDisplayOrder);
			PopulateProfileMods(node, profile, showAsPresets);

			node.ExpandAll();
			// Selected while the handlers are detached, so the profile AfterSelect handler does
			// not run for this selection.
			node.Selected = true;
			node.BringIntoView();

			CheckForChangesInProfileList();

			EnableEventHandlers();
		}

		/// <summary>
		/// Replaces the members of the chosen glycan category with the compounds of a glycan
		/// library file, each turned into a user modification. Name clashes are resolved by
		/// keeping, replacing or renaming. Former members missing from the file are uncategorized
		/// or deleted. The tree is then rebuilt, with a summary shown when anything was renamed or
		/// uncategorized.
		/// </summary>
		private void ImportDatabase(string path)
		{
            if (!File.Exists(path))
            {
				return;
			}

            // The category comes from the display order of the last selected folder.
            string categoryName = (m_currentCategoryDisplayOrder == NLinkedGlycoDisplayOrder) ? m_NLinkedGlycoCategoryName : m_OLinkedGlycoCategoryName;
            var category = m_currentDD.GetModificationCategory(categoryName);

			ICpdDbAccessor dbAccessor;
			try
			{
				// The accessor is disposed when the block ends, including after an early return or
				// an exception.
				using (PcdlDbAccessor pcdlDbAccessor = new PcdlDbAccessor())
				{
					dbAccessor = pcdlDbAccessor;
					dbAccessor.OpenDatabase(path);

					string type = pcdlDbAccessor.LibraryType;
					// Only libraries whose type string is "Glycans" are accepted. Anything else
					// shows an error and clears the path box.
					if (type != "Glycans")
					{
						MessageBox.Show(this,
							string.Format(Properties.Resources.Modification_GlycansExpected_0, type),
							Properties.Resources.ModificationsCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

						// Clearing the path with the handlers detached keeps TextChanged from
						// calling ImportDatabase again.
						DisableEventHandlers();
						m_textBoxDatabasePath.Text = string.Empty;
						EnableEventHandlers();
						return;
					}

					var ds = dbAccessor.GetAllDBEntries();

					// The "Compounds" table supplies CompoundName and Formula for each row.
					var compounds = ds.Tables["Compounds"];
                    var modsUncategorized = new List<string>();
                    var newModsRenamed = new Dictionary<string, string>();
                    var modsImported = new List<string>();

                    // Starts as the category's current members. Every name found in the file is
                    // removed, so what remains afterwards are the members the file no longer
                    // contains.
                    var modNames = category.ModificationNames.ToList();

                    double monoMass = 0, avgMass = 0, nominal = 0;

					foreach (DataRow modRow in compounds.AsEnumerable())
					{
						// Name
						var modName = modRow["CompoundName"].ToString();
                        
						// Composition
						var formula = modRow["Formula"].ToString();
                        // The masses are written into shared locals, so each row's values must
                        // be read before the next row overwrites them.
                        m_currentDD.ComputeDeltaMass(string.Empty, formula, out monoMass, out avgMass, out nominal);

						// Specificity
						var specificity = (m_currentCategoryDisplayOrder == NLinkedGlycoDisplayOrder) ? "N" : "ST";

						// Imported entries share fixed traits: a gain formula only, the consensus
						// flag set, and the pattern N, then a letter A–Y, then S or T. Specificity
						// is "N" for the N-linked category and "ST" otherwise.
						var newModification = new Modification
                            {
								ModificationName = modName,
								ModificationGainFormula = formula,
								ModificationType = E_ITEMTYPE.ItemType_UserMod,
								ModificationSpecificity = specificity,
								ModificationNGlycoConsensus = true,
								ConsensusSequenceRegularExpression = "N[A-Y][ST]",
								ModificationDeltaAvgMass = avgMass,
								ModificationDeltaMass = monoMass,
							};

                        var originalModification = m_currentDD.GetModification(modName);
                        if (originalModification != null)
						{
                            // Either way, this name is no longer a leftover member.
                            modNames.Remove(modName);

                            bool notInAnyCategory = !m_currentDD.GetAllCategoriesForModification(modName).Any();
                            bool alreadyInGlycanCategory = category.ModificationNames.Contains(modName);
                            // An identical entry keeps the existing modification. It counts as
                            // imported when it is uncategorized or already in this category;
                            // otherwise it stays in its other category and is not added here.
                            if (ModsIdentical(originalModification, newModification))
							{
                                // We need to update it if it wasn't in any category already, or we need to add it to this category if it wasn't in this category already.
                                if (notInAnyCategory || alreadyInGlycanCategory)
                                {
									modsImported.Add(modName);
								}
								continue;
							}

                            // A differing member of this category is taken out of it. If a profile
                            // uses it or it is marked Migrate, it survives and the import gets a
                            // new name; otherwise it is deleted and the import takes its name.
                            if (alreadyInGlycanCategory)
                            {
								m_currentDD.UncategorizeModification(modName);  
                                if (ModInUse(modName) || originalModification.Migrate)
                                {
					                modsUncategorized.Add(modName);

					                RenameModification(newModification);
					                newModsRenamed.Add(modName, newModification.ModificationName);
                                }
                                else
                                {
					                m_currentDD.DeleteModification(modName);
                                }
                            }
				            else
				            {
					            // A differing modification outside this category keeps its name
					            // and the import is renamed, so "Hex" arrives as "Hex-1".
					            RenameModification(newModification);
					            newModsRenamed.Add(modName, newModification.ModificationName);
				            }
						}

						m_currentDD.AddModification(newModification);

						modsImported.Add(newModification.ModificationName);
					}

                    // Leftover former members that a profile uses or that are marked Migrate are
                    // kept as uncategorized modifications. All others are queued for deletion.
                    var modsDeleted = new List<string>();

                    foreach (var modName in modNames)
                    {
                        // Mods removed from category
                        var originalModification = m_currentDD.GetModification(modName);
                        if (ModInUse(modName) || originalModification.Migrate)
                        {
                            m_currentDD.UncategorizeModification(modName);
                        }
                        else
                        {
                            modsDeleted.Add(modName);
                        }
                    }

					// The category's member list becomes exactly the imported names, replacing its
					// old contents.
					category.ModificationNames = modsImported.ToArray();
					m_currentDD.ModifyModificationCategory(category);

                    // Deletion happens only after the category has stopped listing these names.
                    foreach (var modName in modsDeleted)
                    {
                        m_currentDD.DeleteModification(modName);
                    }

                    if (modsUncategorized.Count > 0 || newModsRenamed.Count > 0)
                    {
						// The summary counts renames against the number of rows in the file.
						ShowImportSummary(category, compounds.Rows.Count, modsUncategorized, newModsRenamed);
                    }

					DisableEventHandlers();
					// The whole modification tree is rebuilt, which also refreshes the glycan
					// folder counts.
					FillModifications();
					CheckForChangesInModificationList();
					EnableEventHandlers();
				}
			}
			catch (Exception exception)
			{
				// Any failure while opening or reading shows the path and the exception message.
				// Changes already made to the dictionary before the failure are not undone here.
				MessageBox.Show(this,
					string.Format(Properties.Resources.Modification_CantOpenGlycans_0_1, path, exception.Message),
					Properties.Resources.Modification,
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}
		}

        /// <summary>
        /// Builds one message: the rename count against the total rows, then the uncategorized
        /// names one per line, then each rename through the from/to resource. Blocks are separated
        /// by a blank line.
        /// </summary>
        private void ShowImportSummary(
            IModificationCategory category, 
            int totalImported, 
            List<string> modsUncategorized, 
            Dictionary<string, string> newModsRenamed)
        {
            var sb = new StringBuilder();

            int newModsRenamedCount = newModsRenamed.Count;
            var nameConflicts = string.Format(Properties.Resources.Modification_ImportNameConflicts_0_1,
                newModsRenamedCount,
                totalImported);

            sb.Append(nameConflicts);

            if (modsUncategorized.Count > 0)
            {
                if (sb.Length > 0)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                }

                var removedFromCategory = string.Format(Properties.Resources.Modification_OtherUncategorizedMods_0_1,
                    Environment.NewLine,
                    string.Join(Environment.NewLine, modsUncategorized));

                sb.Append(removedFromCategory);

            }

            if (newModsRenamed.Count > 0)
            {
                if (sb.Length > 0)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                }

                var renamedNewMods = string.Format(Properties.Resources.Modification_RenamedNewMods_0_1_2,
                    CategoryBaseName(category),
                    Environment.NewLine,
                    string.Join(Environment.NewLine, newModsRenamed.Select(pair =>
                        string.Format(Properties.Resources.Modification_RenamedFromTo_0_1, pair.Key, pair.Value))));

                sb.Append(renamedNewMods);
            }

            MessageBox.Show(this,
                sb.ToString(),
                Properties.Resources.DatabaseImportCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Compares only the settings an import sets. Name, masses and type are ignored, so two
        /// entries that differ only in mass count as identical.
        /// </summary>
        private static bool ModsIdentical(IModification modX, IModification modY)
        {
            return 
                modX.ModificationNGlycoConsensus == modY.ModificationNGlycoConsensus &&
                modX.ModificationSpecificity == modY.ModificationSpecificity &&
                modX.ModificationGainFormula == modY.ModificationGainFormula &&
                modX.ModificationLossFormula == modY.ModificationLossFormula &&
                modX.ConsensusSequenceRegularExpression == modY.ConsensusSequenceRegularExpression;
        }

        /// <summary>
        /// Picks the first free name among Name, Name-1, Name-2, …; if "Hex" and "Hex-1" are taken,
        /// the modification becomes "Hex-2". The name is changed on the object passed in.
        /// </summary>
        private void RenameModification(IModification mod)
        {
            string suffix = string.Empty;
            int nextSuffix = 1; // First only call it 'Name'. Additional conflicts are named 'Name-1'
            while (m_currentDD.GetModification(mod.ModificationName + suffix) != null)
            {
                suffix = string.Format("-{0}", nextSuffix);
                ++nextSuffix;
            }

            mod.ModificationName = mod.ModificationName + suffix;
        }

		/// <summary>
		/// True only for a top-level folder whose Tag marks a glycan category.
		/// </summary>
		private static bool CanImportDatabase(UltraTreeNode node)
		{
            // Only top level glycan category folders have browse database button
			if (node.Parent != null) return false;

			var displayOrder = (int)node.Tag;
            return (displayOrder == NLinkedGlycoDisplayOrder || displayOrder == OLinkedGlycoDisplayOrder);
		}

        /// <summary>
        /// True when any category that contains the modification has display order 1 or 2. Such
        /// modifications are shown and locked like presets.
        /// </summary>
        private bool TreatModAsPreset(string modificationName)
        {
            var glycoCategoryNames = m_currentDD.GetAllCategoriesForModification(modificationName)
                .Select(catName => new { catName, category = m_currentDD.GetModificationCategory(catName) })
                .Where(e => e.category.DisplayOrder == NLinkedGlycoDisplayOrder || e.category.DisplayOrder == OLinkedGlycoDisplayOrder)
                .Select(e => e.category.DisplayOrder);

            return glycoCategoryNames.Any();
        }

		/// <summary>
		/// Only top-level folders with at least one member are dragged as a folder.
		/// </summary>
		private static bool CanDragCategory(UltraTreeNode node)
		{
			if (node.Parent != null) return false;
			if (node.Nodes.Count == 0) return false;
			return true;
		}

		/// <summary>
		/// Checks every profile, preset or user, for the name; a null profile array means the name
		/// is not in use.
		/// </summary>
		private bool ModInUse(string name)
		{
			IModificationProfile[] allProfiles = m_currentDD.GetAllModificationProfiles();
			if (allProfiles == null) return false;

            // Contains on a string array is an exact, case-sensitive match.
            var profilesWithMod = allProfiles.Where(profile => profile.ModificationNames.Contains(name));

            return profilesWithMod.Any();
		}
        
		/// <summary>
		/// Resolves the drop target. A point on no node returns null with noNodeHit set.
		/// Non-profile nodes, missing profiles and presets return null with it clear.
		/// </summary>
		private IModificationProfile GetDropProfile(DragEventArgs e, out UltraTreeNode profileNode, out bool noNodeHit)
		{
			profileNode = null;
			noNodeHit = false;

			// Drag coordinates arrive in screen space and are converted to the tree's client
			// space.
			var ptClickLocation = m_ultraTreeProfiles.PointToClient(new Point(e.X, e.Y));
			var selectedNode = m_ultraTreeProfiles.GetNodeFromPoint(ptClickLocation);

			if (selectedNode == null)
			{
				noNodeHit = true;
				return null;
			}

			// A null Tag marks a modification child, so the target is its parent profile.
			profileNode = selectedNode.Tag == null ? selectedNode.Parent : selectedNode;
			if (!(profileNode.Tag is Guid)) return null;

			Guid profileID = (Guid)profileNode.Tag;
            var profile = m_currentDD.GetModificationProfile(profileID);

            if (profile == null || profile.ModificationProfileType == E_ITEMTYPE.ItemType_PresetMod)
            {
				return null;
			}

			return profile;
		}

		/// <summary>
		/// True for an empty collection, and one undeletable node makes the whole selection
		/// undeletable.
		/// </summary>
		private bool CanDeleteNodes(SelectedNodesCollection nodes)
		{
			foreach (var node in nodes)
			{
				if (!CanDeleteNode(node)) return false;
			}

			return true;
		}

		/// <summary>
		/// A modification child is judged by its parent profile; only user profiles can be changed.
		/// </summary>
		private bool CanDeleteNode(UltraTreeNode node)
		{
            if (node.Tag == null) node = node.Parent;

            if (!(node.Tag is Guid)) return false;

            Guid profileID = (Guid)node.Tag;
            var profile = m_currentDD.GetModificationProfile(profileID);
            return (profile != null && profile.ModificationProfileType == E_ITEMTYPE.ItemType_UserMod);
		}

		/// <summary>
		/// Deletes the user profiles among the given folder nodes after a Yes/No prompt that
		/// defaults to No.
		/// </summary>
		private void RemoveProfiles(IEnumerable<UltraTreeNode> nodes)
		{
		    // A deferred query, run again by Any, by Join and by the delete loop, each time
		    // looking the profiles up anew.
		    var modsToDelete = nodes
				.Select(node => new {node, profileID = (Guid) node.Tag})
                .Select(e => new {e.node, e.profileID, profile = m_currentDD.GetModificationProfile(e.profileID)})
				.Where(e => e.profile.ModificationProfileType == E_ITEMTYPE.ItemType_UserMod)
				.Select(e => e.profile);

            if (!modsToDelete.Any())
            {
                return;
            }

            string modsNames = string.Join(", ", modsToDelete.Select(profile => profile.ModificationProfileName));

			DialogResult answer = MessageBox.Show(this,
				string.Format(Properties.Resources.Profile_DeleteOK_0, modsNames),
				Properties.Resources.ModificationProfilesCaption,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (answer != DialogResult.Yes)
            {
				return;
			}

			DisableEventHandlers();

            foreach (var profile in modsToDelete)
            {
                m_currentDD.DeleteModificationProfile(profile.ModificationProfileID);
            }

            // Children are removed one at a time from index 0 before the folder itself leaves the
            // tree.
            foreach (var node in nodes)
			{
                while (node.Nodes.Count > 0)
                {
					node.Nodes.RemoveAt(0);
				}
			    m_ultraTreeProfiles.Nodes.Remove(node);
			}

			CheckForChangesInProfileList();
			EnableEventHandlers();
		}

		/// <summary>
		/// Same all-or-nothing rule as CanDeleteNodes, applied to the modification tree.
		/// </summary>
		private bool CanDeleteModNodes(SelectedNodesCollection nodes)
		{
			foreach (var node in nodes)
			{
				if (!CanDeleteModNode(node)) return false;
			}

			return true;
		}

		/// <summary>
		/// Deletable only when it is a child node under a folder with a negative Tag (the custom
		/// folder) and names a user modification.
		/// </summary>
		private bool CanDeleteModNode(UltraTreeNode node)
		{
            if (node.Parent == null) return false;
            if ((int)node.Parent.Tag >= 0) return false;   // Only user defined mods with negative tag value can be deleted
            var modification = m_currentDD.GetModification(node.Key);
			return (modification != null && modification.ModificationType == E_ITEMTYPE.ItemType_UserMod);
		}

		/// <summary>
		/// Deletes custom-folder user modifications that no profile uses. Names still in use are
		/// listed in a message, and the rest are confirmed with a prompt that defaults to No, then
		/// removed from the dictionary and the tree.
		/// </summary>
		private void RemoveCustomMods(IEnumerable<UltraTreeNode> nodes)
		{
            if (!nodes.Any()) return;

		    var inUseNames = new List<string>();
            var deletableNodes = new Dictionary<string, UltraTreeNode>();

			foreach (var node in nodes)
			{
				var parent = node.Parent;
                // Nodes outside the custom folder are skipped without a message.
                if (parent != null && (int)node.Parent.Tag < 0)
                {
					var name = node.Key;
					if (m_currentDD.GetModification(name).ModificationType == E_ITEMTYPE.ItemType_UserMod) // Only custom modifications
					{
						if (ModInUse(name))
						{
							inUseNames.Add(name);
						}
						else
						{
							// Keyed by modification name, which is also the node key.
							deletableNodes.Add(name, node);
						}
					}
				}
			}

            if (inUseNames.Count > 0)
            {
                var message = string.Join(", ", inUseNames);

                MessageBox.Show(this, string.Format(Properties.Resources.Modification_InUse_0, message), Properties.Resources.ModificationsCaption);
            }

            if (deletableNodes.Count == 0)
            {
                return;
            }

            var answer = MessageBox.Show(this,
                string.Format(Properties.Resources.Modification_DeleteOK_0, string.Join(", ", deletableNodes.Keys)),
                Properties.Resources.ModificationsCaption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            // Any answer but Yes leaves everything unchanged.
            if (answer != DialogResult.Yes) return;

            DisableEventHandlers();

            foreach (var nodeName in deletableNodes.Keys)
			{
                m_currentDD.DeleteModification(nodeName);

				var node = deletableNodes[nodeName];
				var parentNode = node.Parent;

				parentNode.Nodes.Remove(node);
			    // The folder count is refreshed after each removal, e.g. "(5)" becomes "(4)".
			    parentNode.Text = CategoryName(parentNode, Properties.Resources.Modification_CustomMod, -1);
			    CheckForChangesInModificationList();
			}

			EnableEventHandlers();
		}

		/// <summary>
		/// Removes modification children from their profile. The profile is taken from the first
		/// node's parent, and only user profiles can change.
		/// </summary>
		private void RemoveModsFromProfile(IEnumerable<UltraTreeNode> nodes)
		{
			var node = nodes.First();
            var modificationProfileParent = node.Parent;

			// Returns when the parent is not a profile folder.
			if (!(modificationProfileParent.Tag is Guid)) return;

            Guid profileID = (Guid)modificationProfileParent.Tag;
			IModificationProfile profile = m_currentDD.GetModificationProfile(profileID);
			if (profile == null || profile.ModificationProfileType != E_ITEMTYPE.ItemType_UserMod) return;

			var modNamesForProfile = profile.ModificationNames.ToList();

		    // A deferred query: its filter reads modNamesForProfile each time it is enumerated,
		    // including while names are removed below.
		    var modsFromProfileToDelete = nodes
                .Where(mod => modNamesForProfile.Contains(mod.Text))
                .Select(mod => mod.Text);
            
            if (!modsFromProfileToDelete.Any())
            {
                return;
            }

            string modNames = string.Join(", ", modsFromProfileToDelete);

			var answer = MessageBox.Show(this, string.Format(Properties.Resources.Modification_DeleteOK_0, modNames),
				Properties.Resources.ModificationProfilesCaption,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (answer != DialogResult.Yes)
            {
				return;
			}

            foreach (var modName in modsFromProfileToDelete)
			{
                modNamesForProfile.Remove(modName);
			}

			profile.ModificationNames = modNamesForProfile.ToArray();

			DisableEventHandlers();

			m_currentDD.ModifyModificationProfile(profile);

            // Every given node leaves the folder, and then the folder's text and icon are
            // refreshed; an emptied folder shows the closed icon.
            foreach (var mod in nodes)
            {
                modificationProfileParent.Nodes.Remove(mod);
            }

            modificationProfileParent.Text = ProfileNodeName(profile);
            if (modificationProfileParent.Nodes.Count == 0)
            {
                modificationProfileParent.LeftImages.Clear();
                modificationProfileParent.LeftImages.Add(FolderClosedImage);                
            }

			CheckForChangesInProfileList();
			EnableEventHandlers();
		}

		/// <summary>
		/// Switches between the tree and the search list. Empty text brings back the tree and
		/// re-enables add, delete and the detail groups. Other text lists every modification whose
		/// name contains it, ignoring case, with editing disabled.
		/// </summary>
		private void FilterModifications(string searchText)
		{
			var showSearchResults = searchText.Length > 0;

			m_ultraTreeMods.Visible = !showSearchResults;
			m_ultraListViewMods.Visible = showSearchResults;

			m_buttonAdd.Enabled = !showSearchResults;
			m_buttonDelete.Enabled = !showSearchResults;
			m_groupBoxFormula.Enabled = !showSearchResults;
			m_groupBoxMass.Enabled = !showSearchResults;
			m_groupBoxSpecificity.Enabled = !showSearchResults;
			m_groupBoxGlycan.Enabled = !showSearchResults;

			if (!showSearchResults)
			{
                // Focus goes back to the tree, whose Enter handler refreshes the details.
                m_ultraTreeMods.Focus();
				return;
			}

            // e.g. "phos" matches "Phospho" and "Dephosphorylation", presets included.
            var modifications = m_currentDD.GetAllModification()
                .Where(modification => modification.ModificationName.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                .OrderBy(modification => modification.ModificationName);

			m_ultraListViewMods.Items.Clear();

			foreach (var modification in modifications)
			{
				var preset = TreatModAsPreset(modification.ModificationName);
				// The Key is the name, so a selection can look the modification up. Colors are
				// black for presets and glycan members and green for other user modifications.
				var listViewItem = new UltraListViewItem
				{
					Value = modification.ModificationName,
					Key = modification.ModificationName,
                    Appearance = { ForeColor = preset || modification.ModificationType == E_ITEMTYPE.ItemType_PresetMod ? PresetModificationColor : CustomModificationColor }
				};
				// Failing items turn red; a failure here also sets the control-wide error icon.
				if (!ValidateModification(modification))
				{
                    listViewItem.Appearance.ForeColor = ErrorModificationColor;
				}

				m_ultraListViewMods.Items.Add(listViewItem);
			}
		}

		/// <summary>
		/// Valid names are non-blank, at most 256 characters long, and start with an ASCII letter
		/// or digit. " X" fails on its first character, while "1-Hex" passes.
		/// </summary>
		internal static bool ModificationNameValid(string name)
		{
			if (String.IsNullOrWhiteSpace(name)) return false;
			if (!IsAlphaNumeric(name.Substring(0, 1))) return false;
			if (name.Length > 256) return false;
			return true;
		}

		/// <summary>
		/// Same rules as ModificationNameValid, applied to profile names.
		/// </summary>
		internal static bool ProfileNameValid(string profileName)
		{
			if (String.IsNullOrWhiteSpace(profileName)) return false;
			if (!IsAlphaNumeric(profileName.Substring(0, 1))) return false;
			if (profileName.Length > 256) return false;
			return true;
		}
	}
}
