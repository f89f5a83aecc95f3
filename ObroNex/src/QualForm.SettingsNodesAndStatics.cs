/*
 * Builds and refreshes popup-menu buttons for method settings editor items, marking each button
 * with an error icon, a changed icon or no icon according to its parameter sets, and tracks which
 * settings node is highlighted. FormatUniqueName_SettingsEditorItem builds the key that ties these
 * together: tools are registered under it, popups look up by it, SaveCurrentMethodSetttingNode
 * stores the highlighted node's key in m_PLState.MethodNodeName, and
 * ChangeHighlightedMethodSettingsNode matches against a stored key. Caught exceptions are traced
 * and rethrown.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core.Spectrometry;
using Infragistics.Win.UltraWinToolbars;

internal partial class QualForm : Form {
	/// <summary>
	/// Gates the error traces written in the catch blocks below; nothing is written unless the
	/// switch level includes errors.
	/// </summary>
	private static TraceSwitch traceSwitch = new TraceSwitch("PresentationLayer", "Presentation Layer debugging");
	private static int m_countAsserts_OnIdleEvent = 1;
	private static int m_countAssertsMax_OnIdleEvent = 3;
	private static DateTime m_lastMemoryCheckTime_OnIdleEvent = DateTime.Now;

	private enum ColumnsGroup : int {
		MFG = 0,
		DB = 1,
		Library = 2,
		Sequence = 3,
	}

	/// <summary>
	/// Sets the flags for the Copy Column to Clipboard menu item.
	/// </summary>
	/// <param name="enabled">
	/// Whether or not the menu item is to be controlled by the calling component or by the feature consortium.
	///		true  = Determined by the calling component.
	///		false = Determined by the feature consortium.
	/// </param>
	/// <param name="column">
	/// The column to be copied to the clipboard.  This is in the form of a tag.
	///		Text = The column name.
	///		Tag  = A tag to identify the column.
	/// </param>
	private void SetMenuTag_CopyColumnToClipboard(bool enabled, string column) {
		// Both clipboard entries get the same column text and enabled flag, and each is expected
		// to already carry an IUIMenuTag in SharedProps.Tag.
		ButtonTool menuItem = ultraToolbarsManager1.Tools["With Comma Separators"] as ButtonTool;
		(menuItem.SharedProps.Tag as IUIMenuTag).Text = column;
		menuItem.SharedProps.Enabled = enabled;
		menuItem = ultraToolbarsManager1.Tools["With Newline Separators"] as ButtonTool;
		(menuItem.SharedProps.Tag as IUIMenuTag).Text = column;
		menuItem.SharedProps.Enabled = enabled;
	}

	/// <summary>
	/// Update the popup menu MethodSettingsNodes
	/// </summary>
	private void AddOrUpdateChildSettingsNodesOnMenuPopup(UltraToolbarsManager toolbarMgr, PopupMenuTool popup, IDataItem[] items, bool ellipsis, int minimumMenuCount, string showOnlyInThisMenu) {
		try {
			Bitmap errorBitmap = Properties.Resources.error;
			Bitmap changedBitmap = Properties.Resources.change;
			// A null filter is compared as an empty string, so it matches only items whose
			// ShowOnlyInThisMenu equals the empty string.
			if (showOnlyInThisMenu == null) { showOnlyInThisMenu = string.Empty; }
			// If the popup already holds more than minimumMenuCount tools, the buttons are taken
			// as built and only their icons are refreshed; otherwise they are created. For
			// example, with minimumMenuCount 2, a popup of 2 tools is rebuilt and one of 5 is
			// refreshed.
			if (popup.Tools.Count > minimumMenuCount) {
				//just update the existing nodes
				ButtonTool idataItemButton = null;
				foreach (IDataItem item in items) {
					ISettingsEditorItem editorItem = item.DataObj as ISettingsEditorItem;
					string uniqueItemName = FormatUniqueName_SettingsEditorItem(editorItem);
					if (editorItem.ShowInMenus && editorItem.IsChild && showOnlyInThisMenu.Equals(editorItem.ShowOnlyInThisMenu)) {
						try {
							// The Tools indexer throws for an unknown key, so a missing button
							// leaves idataItemButton null and the item is skipped.
							idataItemButton = toolbarMgr.Tools[uniqueItemName] as ButtonTool;
						}
						catch {
							idataItemButton = null;
						}
						if (idataItemButton != null) {
							bool currentPsetsHasError = false;
							bool currentPsetsHasBeenModified = false;

							// The first invalid current PSet stops the scan and decides the error
							// icon. Otherwise any current PSet differing from its original marks
							// the item modified. For example, PSets [modified, invalid] give the
							// error icon.
							foreach (PSetReferences psetRef in editorItem.PSets) {
								if (psetRef.CurrentPSet.IsValid == false) {
									currentPsetsHasError = true;
									break;
								}
								else if (psetRef.CurrentPSet.Equals(psetRef.OriginalPSet) == false) {
									currentPsetsHasBeenModified = true;
								}
							}
							if (currentPsetsHasError) {
								idataItemButton.SharedProps.AppearancesSmall.Appearance.Image = errorBitmap;
							}
							else if (currentPsetsHasBeenModified) {
								idataItemButton.SharedProps.AppearancesSmall.Appearance.Image = changedBitmap;
							}
							else {
								idataItemButton.SharedProps.AppearancesSmall.Appearance.Image = null;
							}
						}
					}
				}
			}
			else {
				bool isFirstParentStart = true;
				bool isFirstChildAddition = true;
				string lastParent = string.Empty;
				ResourceManager rm = new ResourceManager("Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties.Resources", Assembly.GetExecutingAssembly());
				foreach (IDataItem item in items) {
					ISettingsEditorItem editorItem = item.DataObj as ISettingsEditorItem;
					if (editorItem.ShowInMenus && editorItem.IsChild && showOnlyInThisMenu.Equals(editorItem.ShowOnlyInThisMenu)) {
						string uniqueItemName = FormatUniqueName_SettingsEditorItem(editorItem);
						ButtonTool idataItemButton = new ButtonTool(uniqueItemName);
						try {
							// The new ButtonTool above is used only when this lookup throws. It is
							// then added to the manager and fetched again, so the manager copy is
							// the one that gets configured.
							idataItemButton = toolbarMgr.Tools[uniqueItemName] as ButtonTool;
						}
						catch (Exception ) {
							toolbarMgr.Tools.Add(idataItemButton);
							idataItemButton = toolbarMgr.Tools[uniqueItemName] as ButtonTool;
						}
                        string menuTitle = string.Empty;
						try {
							// The menu-specific key is DisplayNameResourceKey plus
							// QualUtilities.MenuNameSufixFlag; failures are swallowed, and a
							// missing or empty string falls back to DisplayName in the finally
							// block.
							menuTitle = rm.GetString(editorItem.DisplayNameResourceKey + QualUtilities.MenuNameSufixFlag, System.Globalization.CultureInfo.CurrentUICulture);
						}
						catch (Exception ) {
						}
						finally {
							if (string.IsNullOrEmpty(menuTitle)) {
								menuTitle = editorItem.DisplayName;
							}
						}
						if (ellipsis) {
							// String_Ellipsis is a format string whose placeholder receives the
							// title.
							idataItemButton.SharedProps.Caption = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.String_Ellipsis, menuTitle);
						}
						else {
							idataItemButton.SharedProps.Caption = menuTitle;
						}
						// The tag is built after the caption is set, so it holds the resolved
						// display text.
						IUIMenuTag tag = new UIMenuTag(idataItemButton.CaptionResolved);

						tag.IDataItem = item;
						tag.DeleteOnFeatureConfigChange = true;
						tag.IncludeInDumpToXML = false;
						idataItemButton.SharedProps.Tag = tag;
						// Adjacent matching items with the same ParentSettingsEditorKey form one
						// group, and a change of parent starts a new one. For example, parents A,
						// A, B make the first and third items start groups.
						if (isFirstParentStart) {
							isFirstParentStart = false;
							isFirstChildAddition = true;
							lastParent = editorItem.ParentSettingsEditorKey;
						}
						else if (lastParent == editorItem.ParentSettingsEditorKey) {
							isFirstChildAddition = false;
						}
						else {
							isFirstChildAddition = true;
							lastParent = editorItem.ParentSettingsEditorKey;
						}
						ToolBase mi = null;
						try {
							// The popup lookup throws when the tool is absent, and AddTool then
							// adds an instance of the manager tool with that key. This is why the
							// manager registration above must come first.
							mi = popup.Tools[uniqueItemName];
						}
						catch (Exception ) {
							mi = popup.Tools.AddTool(uniqueItemName);
						}
						if (isFirstChildAddition) {
							mi.InstanceProps.IsFirstInGroup = true;
						}
						bool currentPsetsHasError = false;
						bool currentPsetsHasBeenModified = false;

						foreach (PSetReferences psetRef in editorItem.PSets) {
							if (psetRef.CurrentPSet.IsValid == false) {
								currentPsetsHasError = true;
								break;
							}
							else if (psetRef.CurrentPSet.Equals(psetRef.OriginalPSet) == false) {
								currentPsetsHasBeenModified = true;
							}
						}
						if (currentPsetsHasError) {
							idataItemButton.SharedProps.AppearancesSmall.Appearance.Image = errorBitmap;
						}
						else if (currentPsetsHasBeenModified) {
							idataItemButton.SharedProps.AppearancesSmall.Appearance.Image = changedBitmap;
						}
						else {
							idataItemButton.SharedProps.AppearancesSmall.Appearance.Image = null;
						}
					}
				}
			}
		}
		catch (Exception e) {
			// Traced and rethrown, so the caller still receives the original exception.
			Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
			throw;
		}
	}

	private static string FormatUniqueName_SettingsEditorItem (ISettingsEditorItem editorItem) {
		if ((null == editorItem) == false) {
			// For example, TitleName "Peak" and parent "Integr" give "Peak:Integr". A null item
			// gives an empty string.
			return string.Format(CultureInfo.CurrentUICulture, "{0}:{1}", editorItem.TitleName, editorItem.ParentSettingsEditorKey);
		} else {
			return string.Empty;
		}
	}


	private void ChangeHighlightedMethodSettingsNode (string lastMethodNodeName) {
		try {
			string idataItemFullPath = string.Empty;
			IDataItem newNodeToHighlight = null;
			IDataItem[] methodSettingsNodes = m_PLState.MethodSettingsNodes;
			// An exact key match wins and ends the loop. Until then, the first item that is shown
			// in menus and is a child is kept as the fallback. For example, if no key matches, the
			// first visible child is highlighted.
			foreach (IDataItem item in methodSettingsNodes) {
				idataItemFullPath = FormatUniqueName_SettingsEditorItem(item.DataObj as ISettingsEditorItem);
				if (idataItemFullPath == lastMethodNodeName) {
					newNodeToHighlight = item;
					break;
				} else if (newNodeToHighlight == null) {
                    ISettingsEditorItem editorItem = item.DataObj as ISettingsEditorItem;
                    if (editorItem.ShowInMenus && editorItem.IsChild) {
                        newNodeToHighlight = item;
                    }
				}
			}
			if (null != newNodeToHighlight) {
				// The highlight command targets the method editor wrapper's id and is sent
				// synchronously, so it is handled before this method returns.
				CmdHighlightDataItem command = new CmdHighlightDataItem(m_AppManager, newNodeToHighlight.ItemID, m_methodEditorWrapper.Id);
				command.Description = Properties.Resources.Cmd_ChangeHighlight;
				SendSynchronouslyToAppLayer(command);
			}
		}
		catch (Exception e) {
			Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
			throw;
		}
	}

	
	private void SaveCurrentMethodSetttingNode () {

		try {
			IDataItem[] methodSettingsNodes = m_PLState.MethodSettingsNodes;
			foreach (IDataItem item in methodSettingsNodes) {
				// Only the first highlighted node's key is stored. If no node is highlighted,
				// MethodNodeName keeps its previous value.
				if (item.DisplayPreferences.Highlighted) {
					m_PLState.MethodNodeName = FormatUniqueName_SettingsEditorItem(item.DataObj as ISettingsEditorItem);
					break;
				}
			}
		}
		catch (Exception e) {
			Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, e.Message);
			throw;
		}


	}

}
}
