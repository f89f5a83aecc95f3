/*
 * A Windows Forms dialog for editing the shared chemistry data dictionary through a working copy.
 * The constructor takes the dictionary held by ChemDataDictionaryStore as the original and copies
 * it into a current copy. It then hands both to the modification, links, reagents and summary
 * controls. Each control raises indicator events, which the dialog turns into tab icons and
 * tooltips and uses to enable OK. On closing, it compares the user-defined items in the two
 * dictionaries and asks for confirmation. On save it copies the working copy back and strips
 * changed names from the optional sequence list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Principal;
using Agilent.MassSpectrometry.DataAnalysis;

namespace  Agilent.MassSpectrometry.DataAnalysis
{
	public class EditChemDataDictionaryDialog : System.Windows.Forms.Form
	{
		#region Class Member Declarations
		private System.Windows.Forms.HelpProvider m_helpProvider;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button m_buttoncancel;
		private System.Windows.Forms.Button m_buttonok;

		private System.Windows.Forms.TabControl m_tabControl;
		private System.Windows.Forms.TabPage m_tabPageModification;
		private System.Windows.Forms.TabPage m_tabPageLinks;
		private System.Windows.Forms.TabPage m_tabPageReagent;
		private System.Windows.Forms.TabPage m_tabPageSummary;

		private ModificationDDUIControl m_modificationDDUIControl;
		private LinksDDUIControl m_linksDDUIControl;
		private ReagentsDDUIControl m_reagentsDDUIControl;

		/// <summary>
		/// The dictionary object held by the store; it is only written to on a confirmed save,
		/// through CopyFrom in the closing handler.
		/// </summary>
		private IChemDataDictionary m_OrgDataDictionary;
		/// <summary>
		/// Working copy filled by CopyTo; every tab control edits this object, and the change lists
		/// are computed by comparing it against the original.
		/// </summary>
		private IChemDataDictionary m_CurrentDataDictionary;
		/// <summary>
		/// Optional sequence list; when it is null, a save still updates the dictionary but skips
		/// removing changed names from sequence definitions.
		/// </summary>
		private IPSetSequenceList m_PSetSequenceList;
		private SummaryDialog m_summaryDDUIControl;
		private ImageList m_imageList;
		/// <summary>
		/// Set once the modification control has actually received focus, so the focus attempt on
		/// activation happens until it succeeds and never after.
		/// </summary>
		private bool m_initiated;
		#endregion

		#region Constructor and Destructor Implementation
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="helpNamespace">Namespace for help window</param>
		/// <param name="helpStrings">Help strings for controls in the dialog</param>
		public EditChemDataDictionaryDialog(string helpNamespace, string[] helpStrings)
		{
			m_helpProvider = new HelpProvider();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.m_helpProvider.HelpNamespace = helpNamespace;

            // helpStrings is indexed in step with this array, so it needs at least five entries;
            // entry 0 serves both the form and the tab control.
            Control[] helpControlArray = new Control[] { this.m_tabControl, m_modificationDDUIControl, m_linksDDUIControl, m_reagentsDDUIControl, m_summaryDDUIControl  };

            for (int i = 0; i < helpControlArray.Length; i++)
            {
                if (i == 0)
                {
                    // Runs only on the first pass, giving the form itself the same help keyword as
                    // the tab control.
                    this.InitializeOurHelp(this, helpStrings[i]);
                }

                this.InitializeOurHelp(helpControlArray[i], helpStrings[i]);
            }

            this.Activated += new EventHandler(EditChemDataDictionaryDialog_Activated);
            m_imageList = new ImageList();
            // The image keys are resource strings, and the icon handler compares tab ImageKey
            // values against these same strings to decide the OK button state.
            m_imageList.Images.Add(Properties.Resources.String_erroricon, Properties.Resources.erroricon);
            m_imageList.Images.Add(Properties.Resources.String_warningicon, Properties.Resources.warningicon);
            m_imageList.Images.Add(Properties.Resources.String_changeicon, Properties.Resources.changeicon);
            m_tabControl.ImageList = m_imageList;
            ((IIndicatorIcon)m_modificationDDUIControl).IndicatorIconChangeEvent += new EventHandler(EditChemDataDictionaryDailog_IndicatorIconChangeEvent);
            ((IIndicatorIcon)m_linksDDUIControl).IndicatorIconChangeEvent += new EventHandler(EditChemDataDictionaryDailog_IndicatorIconChangeEvent);
            ((IIndicatorIcon)m_reagentsDDUIControl).IndicatorIconChangeEvent += new EventHandler(EditChemDataDictionaryDailog_IndicatorIconChangeEvent);
            ((IIndicatorIcon)m_summaryDDUIControl).IndicatorIconChangeEvent += new EventHandler(EditChemDataDictionaryDailog_IndicatorIconChangeEvent);
            // The copy must exist before PopulateUIControls runs, because every tab control
            // receives both the original and the working dictionary.
            m_OrgDataDictionary = ChemDataDictionaryStore.Dictionary;
            m_OrgDataDictionary.CopyTo(ref m_CurrentDataDictionary);
            // OK stays disabled until some tab reports a change through the indicator event.
            m_buttonok.Enabled = false;
            this.PopulateUIControls();
		}

        /// <summary>
        /// Shared handler for all four tab controls; it sets the sender's tab icon, recomputes OK,
        /// and refreshes the summary after each indicator change.
        /// </summary>
        private void EditChemDataDictionaryDailog_IndicatorIconChangeEvent(object sender, EventArgs e)
        {
            IIndicatorIcon iicon = sender as IIndicatorIcon;

            if(iicon != null)
            {
                // Relies on each indicator control sitting directly on its TabPage, as
                // InitializeComponent arranges.
                TabPage panel = ((Control)iicon).Parent as TabPage;
                // Error outranks warning, which outranks change; a tab with both an error and a
                // change shows only the error icon and text.
                if (iicon.ErrorMessage != string.Empty)
                {
                    panel.ImageKey = Properties.Resources.String_erroricon;
                    panel.ToolTipText = iicon.ErrorMessage;

                }
                else if (iicon.WarningMessage != string.Empty)
                {
                    panel.ImageKey = Properties.Resources.String_warningicon;
                    panel.ToolTipText = iicon.WarningMessage;
                }
                else if (iicon.ChangeMessage != string.Empty)
                {
                    panel.ImageKey = Properties.Resources.String_changeicon;
                    panel.ToolTipText = iicon.ChangeMessage;
                }
                else
                {
                    panel.ImageKey = string.Empty;
                    panel.ToolTipText = string.Empty;
                }
            }

            // Only the three editing tabs are checked, not the summary tab. Any one tab showing
            // the change icon enables OK, even if another tab shows an error; for example, an
            // error on Modification with a change on Links leaves OK enabled.
            if (m_tabPageModification.ImageKey == Properties.Resources.String_changeicon || m_tabPageLinks.ImageKey == Properties.Resources.String_changeicon
                || m_tabPageReagent.ImageKey == Properties.Resources.String_changeicon)
            {
                m_buttonok.Enabled = true;
            }
            else if (m_tabPageModification.ImageKey == Properties.Resources.String_erroricon || m_tabPageLinks.ImageKey == Properties.Resources.String_erroricon
                || m_tabPageReagent.ImageKey == Properties.Resources.String_erroricon)
            {
                m_buttonok.Enabled = false;
            }
            else
            {
                m_buttonok.Enabled = false;
            }

            // The summary is rebuilt from both dictionaries on every indicator change, so it
            // tracks edits on the other tabs.
            m_summaryDDUIControl.SetDataDictionary(m_OrgDataDictionary, m_CurrentDataDictionary);
        }

        #endregion

        #region Class Methods
        /// <summary>
        /// Runs for every close, whatever its cause; ShowDialogChanges decides whether the close
        /// proceeds and whether the working copy is saved.
        /// </summary>
        private void EditChemDataDictionaryDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			bool cancelButton;
			string linkChanges, modChanges, reagentChanges; 
			if (this.ShowDialogChanges(out cancelButton, out linkChanges, out modChanges, out reagentChanges))
			{
				// Cancel button: close the form without saving changes.
				if (cancelButton)
					return;

				// User selected "yes", "save"
				// in this case we want to close form and save changes.
				this.m_OrgDataDictionary.CopyFrom(m_CurrentDataDictionary);

				if (this.m_PSetSequenceList != null)
				{
					// The change lists hold names that were added, edited or deleted; every
					// sequence reference to any such name is removed.
					ICoreList<PSetSequenceDefinition> psetList = this.m_PSetSequenceList.GetSequenceDefinitions<PSetSequenceDefinition>();

					if (linkChanges != string.Empty)
						UpdateLinksInPSetSequenceList(linkChanges, psetList);
					if (modChanges != string.Empty)
						UpdateModsInPSetSequenceList(modChanges, psetList);
					if (reagentChanges != string.Empty)
						UpdateReagentsInPSetSequenceList(reagentChanges, psetList);
				}

			}
			else
			{
				// Keep the edit dictionary dialog open.
				e.Cancel = true;
			}

		}
		/// <summary>
		/// Returns true to let the form close. cancelButton comes back true for a Cancel result and
		/// also on the error path, so confirming while errors exist closes without saving.
		/// </summary>
		private bool ShowDialogChanges(out bool cancelButton, out string linkChanges, out string modChanges, out string reagentChanges)
		{
			cancelButton = ((this.DialogResult == DialogResult.Cancel) ? true : false);

			linkChanges = string.Empty;
			modChanges = string.Empty;
			reagentChanges = string.Empty;

			DialogResult result = DialogResult.None;

			bool containErrors = false;
			// The summary control is not checked here, so only errors on the three editing tabs
			// block saving.
			IIndicatorIcon[] tempIconArray = new IIndicatorIcon[] { m_modificationDDUIControl, m_linksDDUIControl, m_reagentsDDUIControl };
			foreach (IIndicatorIcon temp in tempIconArray)
			{
				if (temp != null && !string.IsNullOrEmpty(temp.ErrorMessage))
				{
					containErrors = true;
					break;
				}
			}


			if (containErrors)
			{
				// The default button is No, so pressing Enter keeps the dialog open to fix the
				// errors.
				result = MessageBox.Show(this, Properties.Resources.DD_Error, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
				cancelButton = true;
				return (result == DialogResult.Yes);
			}

			StringBuilder changes = new StringBuilder();
			changes.Append(Properties.Resources.DD_Warning);
			changes.AppendLine();

			// Category and profile changes only feed the message; only the modification, link and
			// reagent lists are returned for the sequence cleanup.
			string cateChanges = GetChangedCategories();
			if (cateChanges != string.Empty)
			{
				changes.AppendFormat(Properties.Resources.DD_WarningCat, cateChanges);
				changes.AppendLine();
			}

			modChanges = GetChangedModifications();
			if (modChanges != string.Empty)
			{
				changes.AppendFormat(Properties.Resources.DD_WarningMod, modChanges);
				changes.AppendLine();
			}
			string profileChanges = GetChangedProfiles();
			if (profileChanges != string.Empty)
			{
				changes.AppendFormat(Properties.Resources.DD_WarningProfile, profileChanges);
				changes.AppendLine();
			}

			linkChanges = GetChangedLinks();;
			if (linkChanges != string.Empty)
			{
				changes.AppendFormat(Properties.Resources.DD_WarningLink, linkChanges);
				changes.AppendLine();
			}

			reagentChanges = GetChangedReagents();
			if (reagentChanges != string.Empty)
			{
				changes.AppendFormat(Properties.Resources.DD_WarningReagent, reagentChanges);
				changes.AppendLine();
			}


			changes.AppendLine();
			// The closing sentence depends on which button closed the dialog, because the same
			// list of changes is shown for both saving and discarding.
			if (cancelButton)
				changes.Append(Properties.Resources.DD_CancelWarning);
			else
				changes.Append(Properties.Resources.DD_SaveWarning);

			if (cateChanges != string.Empty || modChanges != string.Empty || linkChanges != string.Empty || reagentChanges != string.Empty
				|| profileChanges!= string.Empty)
			{
				// Default is No when cancelling and Yes when saving, so Enter confirms the action
				// the user already chose.
				result = MessageBox.Show(this, changes.ToString(), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, ((cancelButton) ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1));
				//
				// "Yes" lets the form close; "No" keeps it open.
				//
				return (result == DialogResult.Yes);
			}


			// With no detected changes the form closes without a prompt; when OK was pressed, the
			// closing handler still copies the working dictionary back.
			return true;
		}

		/// <summary>
		/// When the link is changed, we need to remove the sequence list item which has this link.
		/// </summary>
		/// <param name="strLink"></param>
		/// <param name="psetSeqDefList"></param>
		private void UpdateLinksInPSetSequenceList(string strLink, ICoreList<PSetSequenceDefinition> psetSeqDefList)
		{
			// The input is the comma-joined list built by GetChangedLinks; for example "L1,L2"
			// removes every link named L1 or L2 from each sequence definition, using
			// case-sensitive Equals.
			string[] strlist = strLink.Split(',');
			for (int i = 0; i < strlist.Length; i++)
			{
				foreach (PSetSequenceDefinition psetSeqDef in psetSeqDefList)
				{
					ICoreList<PSetSequenceLinks> psetLinkList = psetSeqDef.GetSequenceLinks<PSetSequenceLinks>();
					// Walks backwards so that removing an entry does not shift entries still to be
					// checked.
					for (int j = psetLinkList.Count - 1; j >= 0; j--)
					{
						if (psetLinkList[j].LinkName.Equals(strlist[i]))
							psetLinkList.Remove(psetLinkList[j]);
					}

				}
			}
		}
		/// <summary>
		/// Same removal as for links, applied to each definition's modifications by
		/// ModificationName, using the list from GetChangedModifications.
		/// </summary>
		private void UpdateModsInPSetSequenceList(string strMod, ICoreList<PSetSequenceDefinition> psetSeqDefList)
		{
			string[] strlist = strMod.Split(',');
			for (int i = 0; i < strlist.Length; i++)
			{
				foreach (PSetSequenceDefinition psetSeqDef in psetSeqDefList)
				{
					ICoreList<PSetSequenceModification> psetModList = psetSeqDef.GetSequenceModifications<PSetSequenceModification>();
					for (int j = psetModList.Count - 1; j >= 0; j--)
					{
						if (psetModList[j].ModificationName.Equals(strlist[i]))
							psetModList.Remove(psetModList[j]);
					}

				}
			}
		}
		/// <summary>
		/// Same removal again, applied to the plain reagent name strings in each definition's
		/// Reagents list.
		/// </summary>
		private void UpdateReagentsInPSetSequenceList(string strReag, ICoreList<PSetSequenceDefinition> psetSeqDefList)
		{
			string[] strlist = strReag.Split(',');
			for (int i = 0; i < strlist.Length; i++)
			{
				foreach (PSetSequenceDefinition psetSeqDef in psetSeqDefList)
				{
					ICoreList<string> psetReagList = psetSeqDef.Reagents;

					for (int j = psetReagList.Count - 1; j >= 0; j--)
					{
						if (psetReagList[j].Equals(strlist[i]))
						{
							psetReagList.Remove(psetReagList[j]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Passes the data dictionaries to the Modification, Links, Reagents and Summary controls.
		/// </summary>
		private void PopulateUIControls()
		{
			// The type test is false only when the field is null, in which case the original is
			// fetched again and a new working copy is made.
			if (false == (this.m_OrgDataDictionary is IChemDataDictionary))
			{
				m_OrgDataDictionary = ChemDataDictionaryStore.Dictionary;
				m_OrgDataDictionary.CopyTo(ref m_CurrentDataDictionary);
			}
			this.m_modificationDDUIControl.SetDataDictionary(this.m_OrgDataDictionary, this.m_CurrentDataDictionary);
			this.m_linksDDUIControl.SetDataDictionary(this.m_OrgDataDictionary, this.m_CurrentDataDictionary);
			this.m_reagentsDDUIControl.SetDataDictionary(this.m_OrgDataDictionary, this.m_CurrentDataDictionary);
			this.m_summaryDDUIControl.SetDataDictionary(this.m_OrgDataDictionary, this.m_CurrentDataDictionary);
		}

		#endregion

		/// <summary>
		/// Moves focus into the modification control on the first activation; if CanFocus is false
		/// or Focus fails, the attempt repeats at the next activation.
		/// </summary>
		private void EditChemDataDictionaryDialog_Activated(object sender, EventArgs e)
		{
			if (!this.m_initiated)
			{
				if (this.m_modificationDDUIControl.CanFocus)
				{
					this.m_modificationDDUIControl.Focus();
					if (this.m_modificationDDUIControl.Focused)
						this.m_initiated = true;
				}
			}
		}
		/// <summary>
		/// Covers every category in the working copy, not just user ones, in name order. A category
		/// counts as changed when it is new or its modification name list differs. SequenceEqual is
		/// order-sensitive, so a reorder counts, while a category that exists only in the original
		/// is not reported.
		/// </summary>
		private string GetChangedCategories()
		{
			string modChanges = string.Empty;
			IOrderedEnumerable<IModificationCategory> newModCat = this.m_CurrentDataDictionary.GetAllModificationCategories().OrderBy(category => category.ModificationCategoryName);
			foreach (IModificationCategory newCat in newModCat)
			{
				IModificationCategory orgCat = this.m_OrgDataDictionary.GetModificationCategory(newCat.ModificationCategoryName);
				if (orgCat == null || false == newCat.ModificationNames.SequenceEqual<string>(orgCat.ModificationNames))
				{
					// Adding the separator before each name after the first gives a list with no
					// trailing comma.
					if (modChanges.Length > 0)
						modChanges += ",";
					modChanges += newCat.ModificationCategoryName;
				}
			}
			return (modChanges);
		}
		/// <summary>
		/// Only uncategorized USER modifications are compared. A name is listed when it is new,
		/// when its gain formula, loss formula or specificity differs, or when it was deleted. For
		/// example, working {A edited, B} against original {A, C} gives "A,B,C".
		/// </summary>
		private string GetChangedModifications()
		{
			string modChanges = string.Empty;
			IEnumerable<IModification> newMods = this.m_CurrentDataDictionary.GetAllUncategorizedModifications().Where(modification => modification.ModificationType == E_ITEMTYPE.USER);
			IEnumerable<IModification> orgMods = this.m_OrgDataDictionary.GetAllUncategorizedModifications().Where(modification => modification.ModificationType == E_ITEMTYPE.USER);
			IEnumerable<IModification> match;
			IModification orgMod;
			foreach (IModification newMod in newMods)
			{
				string name = newMod.ModificationName;
				// The name is copied into a local inside the loop so that each deferred query
				// filters on that iteration's name.
				match = orgMods.Where(mod => mod.ModificationName == name);
				if (match.Any())
				{
					orgMod = match.First();
					if (newMod.ModificationGainFormula != orgMod.ModificationGainFormula
						|| newMod.ModificationLossFormula != orgMod.ModificationLossFormula
						|| newMod.ModificationSpecificity != orgMod.ModificationSpecificity)
						modChanges += (newMod.ModificationName + ",");
				}
				else
				{
					modChanges += (newMod.ModificationName + ",");
				}
			}
			// Second pass finds deletions: USER modifications in the original with no same-named
			// USER modification in the working copy.
			foreach (IModification deletedMod in orgMods)
			{
				string name = deletedMod.ModificationName;
				match = newMods.Where(mod => mod.ModificationName == name);
				if (match.Any() == false)//search the deleted mod
				{
					modChanges += (deletedMod.ModificationName + ",");
				}
			}

			// Every name was appended with a trailing comma, so the last character is cut off; an
			// empty result is left as is.
			if (modChanges != string.Empty)
				modChanges = modChanges.Substring(0, modChanges.Length - 1);
			return (modChanges);

		}

		/// <summary>
		/// Lists USER profiles that are new or whose modification name list differs by content or
		/// order, then USER profiles removed from the working copy, joined by commas.
		/// </summary>
		private string GetChangedProfiles()
		{
			string profileChanges = string.Empty;
			IEnumerable<IModificationProfile> newProfiles = this.m_CurrentDataDictionary.GetAllModificationProfiles().Where
				(profile => profile.ModificationProfileType == E_ITEMTYPE.USER);

			IModificationProfile orgMod;
			foreach (IModificationProfile newProfile in newProfiles)
			{
				// The lookup is by name alone, so a new profile that matches an original of
				// another type is compared against that profile rather than treated as new.
				orgMod = this.m_OrgDataDictionary.GetModificationProfile(newProfile.ModificationProfileName);
				if (orgMod != null)
				{
					if(newProfile.ModificationNames.SequenceEqual<string>(orgMod.ModificationNames) == false)
					{
						if (profileChanges.Length > 0)
							profileChanges += ",";
						profileChanges += newProfile.ModificationProfileName;
					}
				}
				else
				{
					if (profileChanges.Length > 0)
						profileChanges += ",";
					profileChanges += newProfile.ModificationProfileName;
				}
			}

			IModificationProfile newprofile;
			IEnumerable<IModificationProfile> orgProfiles = this.m_OrgDataDictionary.GetAllModificationProfiles().Where
				(profile => profile.ModificationProfileType == E_ITEMTYPE.USER);
			foreach (IModificationProfile profile in orgProfiles)
			{
				newprofile = this.m_CurrentDataDictionary.GetModificationProfile(profile.ModificationProfileName);
				if (newprofile == null)
				{
					if (profileChanges.Length > 0)
						profileChanges += ",";
					profileChanges += profile.ModificationProfileName;
				}
			}
			return (profileChanges);
		}

		/// <summary>
		/// Mirrors the modification comparison for USER links: new ones, ones whose gain formula,
		/// loss formula or specificity changed, then deleted ones. The trailing comma is trimmed at
		/// the end.
		/// </summary>
		private string GetChangedLinks()
		{
			string linkChanges = string.Empty;
			ILink[] newLinks = Array.FindAll(this.m_CurrentDataDictionary.GetAllLink(), link => link.LinkType == E_ITEMTYPE.USER);
			foreach (ILink newLink in newLinks)
			{
				ILink orgLink = this.m_OrgDataDictionary.GetLink(newLink.LinkName);
				if (orgLink != null)
				{
					if (newLink.LinkGainFormula != orgLink.LinkGainFormula
						|| newLink.LinkLossFormula != orgLink.LinkLossFormula
						|| newLink.LinkSpecificity != orgLink.LinkSpecificity)
						linkChanges += (newLink.LinkName + ",");
				}
				else
				{
					linkChanges += (newLink.LinkName + ",");
				}
			}

			// Deletion is detected by a name lookup in the working copy, so a link that still
			// exists there under any type is not reported.
			ILink[] orgLinks = Array.FindAll(this.m_OrgDataDictionary.GetAllLink(), link => link.LinkType == E_ITEMTYPE.USER);
			foreach (ILink orgLink in orgLinks)
			{
				ILink newLink = this.m_CurrentDataDictionary.GetLink(orgLink.LinkName);
				if (newLink == null)
				{
					linkChanges += (orgLink.LinkName + ",");
				}
			}

			if (linkChanges != string.Empty)
				linkChanges = linkChanges.Substring(0, linkChanges.Length - 1);

			return (linkChanges);
		}

		/// <summary>
		/// Same pattern for USER reagents; a reagent counts as edited when any of its C gain, C
		/// loss, N gain, N loss formulas or its cleavage rule differ.
		/// </summary>
		private string GetChangedReagents()
		{
			string reagentChanges = string.Empty;
			IReagent[] newReagents = Array.FindAll(this.m_CurrentDataDictionary.GetAllReagent(), reagent => (reagent.ReagentType == E_ITEMTYPE.USER));
			foreach (IReagent newReagent in newReagents)
			{
				IReagent orgReagent = this.m_OrgDataDictionary.GetReagent(newReagent.ReagentName);
				if (orgReagent != null)
				{
					if (newReagent.ReagentCGainFormula != orgReagent.ReagentCGainFormula || newReagent.ReagentCleavageRule != orgReagent.ReagentCleavageRule
						|| newReagent.ReagentCLossFormula != orgReagent.ReagentCLossFormula || newReagent.ReagentNGainFormula != orgReagent.ReagentNGainFormula
						|| newReagent.ReagentNLossFormula != orgReagent.ReagentNLossFormula)

						reagentChanges += (newReagent.ReagentName + ",");
				}
				else
				{
					reagentChanges += (newReagent.ReagentName + ",");
				}
			}

			IReagent[] orgReagents = Array.FindAll(this.m_OrgDataDictionary.GetAllReagent(), reagent => (reagent.ReagentType == E_ITEMTYPE.USER));
			foreach (IReagent orgReagent in orgReagents)
			{
				IReagent newReagent = this.m_CurrentDataDictionary.GetReagent(orgReagent.ReagentName);
				if (newReagent == null)
				{
					reagentChanges += (orgReagent.ReagentName + ",");
				}
			}

			if (reagentChanges != string.Empty)
				reagentChanges = reagentChanges.Substring(0, reagentChanges.Length - 1);

			return (reagentChanges);
		}

		/// <summary>
		/// Empty strings leave the control without help, and a null entry would throw on Length;
		/// the keyword is treated as a topic id.
		/// </summary>
		private void InitializeOurHelp(Control control, string helpString)
		{
			if (helpString.Length > 0)
			{
				this.m_helpProvider.SetHelpKeyword(control, helpString);
				this.m_helpProvider.SetShowHelp(control, true);
				this.m_helpProvider.SetHelpNavigator(control, HelpNavigator.TopicId);
			}//if
		}//initializeOurHelp
		

		#region Overrided Methods

		#region Class Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only on explicit disposal; the base class then
			// releases the form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		/// <summary>
		/// Must be assigned before the dialog closes for a save to prune changed names from the
		/// sequence definitions.
		/// </summary>
		public IPSetSequenceList PSetSequenceList
		{
			get
			{
				return this.m_PSetSequenceList;
			}
			set
			{
				this.m_PSetSequenceList = value;
			}
		}
		#endregion
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditChemDataDictionaryDialog));
            this.m_buttoncancel = new System.Windows.Forms.Button();
            this.m_buttonok = new System.Windows.Forms.Button();
            this.m_tabControl = new System.Windows.Forms.TabControl();
            this.m_tabPageModification = new System.Windows.Forms.TabPage();
            this.m_modificationDDUIControl = new Agilent.MassSpectrometry.DataAnalysis.ModificationDDUIControl();
            this.m_tabPageLinks = new System.Windows.Forms.TabPage();
            this.m_linksDDUIControl = new Agilent.MassSpectrometry.DataAnalysis.LinksDDUIControl();
            this.m_tabPageReagent = new System.Windows.Forms.TabPage();
            this.m_reagentsDDUIControl = new Agilent.MassSpectrometry.DataAnalysis.ReagentsDDUIControl();
            this.m_tabPageSummary = new System.Windows.Forms.TabPage();
            this.m_summaryDDUIControl = new Agilent.MassSpectrometry.DataAnalysis.SummaryDialog();
            this.m_tabControl.SuspendLayout();
            this.m_tabPageModification.SuspendLayout();
            this.m_tabPageLinks.SuspendLayout();
            this.m_tabPageReagent.SuspendLayout();
            this.m_tabPageSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttoncancel
            // 
            resources.ApplyResources(this.m_buttoncancel, "m_buttoncancel");
            this.m_buttoncancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttoncancel.Name = "m_buttoncancel";
            this.m_buttoncancel.UseVisualStyleBackColor = true;
            // 
            // m_buttonok
            // 
            resources.ApplyResources(this.m_buttonok, "m_buttonok");
            this.m_buttonok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_buttonok.Name = "m_buttonok";
            this.m_buttonok.UseVisualStyleBackColor = true;
            // 
            // m_tabControl
            // 
            resources.ApplyResources(this.m_tabControl, "m_tabControl");
            this.m_tabControl.Controls.Add(this.m_tabPageModification);
            this.m_tabControl.Controls.Add(this.m_tabPageLinks);
            this.m_tabControl.Controls.Add(this.m_tabPageReagent);
            this.m_tabControl.Controls.Add(this.m_tabPageSummary);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            // 
            // m_tabPageModification
            // 
            this.m_tabPageModification.Controls.Add(this.m_modificationDDUIControl);
            resources.ApplyResources(this.m_tabPageModification, "m_tabPageModification");
            this.m_tabPageModification.Name = "m_tabPageModification";
            this.m_tabPageModification.UseVisualStyleBackColor = true;
            // 
            // m_modificationDDUIControl
            // 
            resources.ApplyResources(this.m_modificationDDUIControl, "m_modificationDDUIControl");
            this.m_modificationDDUIControl.Name = "m_modificationDDUIControl";
            // 
            // m_tabPageLinks
            // 
            this.m_tabPageLinks.Controls.Add(this.m_linksDDUIControl);
            resources.ApplyResources(this.m_tabPageLinks, "m_tabPageLinks");
            this.m_tabPageLinks.Name = "m_tabPageLinks";
            this.m_tabPageLinks.UseVisualStyleBackColor = true;
            // 
            // m_linksDDUIControl
            // 
            resources.ApplyResources(this.m_linksDDUIControl, "m_linksDDUIControl");
            this.m_linksDDUIControl.Name = "m_linksDDUIControl";
            // 
            // m_tabPageReagent
            // 
            this.m_tabPageReagent.Controls.Add(this.m_reagentsDDUIControl);
            resources.ApplyResources(this.m_tabPageReagent, "m_tabPageReagent");
            this.m_tabPageReagent.Name = "m_tabPageReagent";
            this.m_tabPageReagent.UseVisualStyleBackColor = true;
            // 
            // m_reagentsDDUIControl
            // 
            resources.ApplyResources(this.m_reagentsDDUIControl, "m_reagentsDDUIControl");
            this.m_reagentsDDUIControl.Name = "m_reagentsDDUIControl";
            // 
            // m_tabPageSummary
            // 
            this.m_tabPageSummary.Controls.Add(this.m_summaryDDUIControl);
            resources.ApplyResources(this.m_tabPageSummary, "m_tabPageSummary");
            this.m_tabPageSummary.Name = "m_tabPageSummary";
            this.m_tabPageSummary.UseVisualStyleBackColor = true;
            // 
            // m_summaryDDUIControl
            // 
            resources.ApplyResources(this.m_summaryDDUIControl, "m_summaryDDUIControl");
            this.m_summaryDDUIControl.Name = "m_summaryDDUIControl";
            // 
            // EditChemDataDictionaryDialog
            // 
            this.AcceptButton = this.m_buttonok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_buttoncancel;
            this.Controls.Add(this.m_tabControl);
            this.Controls.Add(this.m_buttonok);
            this.Controls.Add(this.m_buttoncancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditChemDataDictionaryDialog";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditChemDataDictionaryDialog_FormClosing);
            this.m_tabControl.ResumeLayout(false);
            this.m_tabPageModification.ResumeLayout(false);
            this.m_tabPageLinks.ResumeLayout(false);
            this.m_tabPageReagent.ResumeLayout(false);
            this.m_tabPageSummary.ResumeLayout(false);
            this.m_tabPageSummary.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
