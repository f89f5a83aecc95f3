/*
 * Hosts the parameter-editing controls for one highlighted settings data item and tracks the state
 * of the Default, Reset, Save and Run buttons that a surrounding host queries. The display
 * controller calls AddItem, UpdateItem and DeleteItem, which route to DisplayDataItem.
 * DisplayDataItem creates or reuses IParamControl instances from a keyed cache, shows a single
 * control directly or several as tab pages, passes them their parameter sets, and recomputes
 * button flags and tab icons. Events raised by the parameter controls are marshaled onto the UI
 * thread and either refresh buttons and icons or are re-raised as ButtonPressedEvent. m_DataItem,
 * m_SettingsItem, m_CurrentParamControls, m_CurrentUserControls and m_TabControl describe one
 * shown item together, and ClearDisplay resets all of them at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// IUIUpdateDisplay supplies the add, update and delete notifications that drive what is shown.
    /// IUISettingsDisplay supplies the button-state, title and highlight queries that a host reads
    /// back.
    /// </summary>
    public class SettingsEditor : UserControl, IUIUpdateDisplay, IUISettingsDisplay
    {
        //This class serves as a host for the different settings editors.
        //It will find and then host in a window a UIParamControl object stored in m_dataitem.  
        private static TraceSwitch ts =
            new TraceSwitch("SettingsEditor",
                            "Settings editor host window");

        #region Member Variables

        /// <summary>
        /// The item currently shown, or null after ClearDisplay. DisplayDataItem compares its
        /// ItemID with the incoming item's ID to decide whether to reuse the built display or
        /// rebuild it.
        /// </summary>
        private IDataItem m_DataItem;
        /// <summary>
        /// DataObj of m_DataItem cast to ISettingsEditorItem. It supplies the control class names,
        /// tab display names, help strings, parameter sets and run-button settings for the shown
        /// item.
        /// </summary>
        private ISettingsEditorItem m_SettingsItem;
        /// <summary>
        /// AddItem and UpdateItem ignore any data item whose ItemType differs from this value.
        /// </summary>
        private ItemType m_myItemType = ItemType.Settings;
        /// <summary>
        /// Same length and index order as m_CurrentUserControls, and as the tab pages when tabs are
        /// shown. It is an empty array when nothing is shown, and HasData tests exactly that.
        /// </summary>
        private IParamControl[] m_CurrentParamControls = new IParamControl[0];
        /// <summary>
        /// The same objects as m_CurrentParamControls, held as UserControl for placement and
        /// parenting.
        /// </summary>
        private UserControl[] m_CurrentUserControls = new UserControl[0];
        /// <summary>
        /// Caches every parameter control created so far, keyed by GenerateUniqueKeyName. Switching
        /// back to an item reuses its instances instead of constructing new ones. Entries are
        /// removed only by DeleteItem and Reset.
        /// </summary>
        private Dictionary<string, IParamControl> m_AllIParamControls = new Dictionary<string, IParamControl>();
        /// <summary>
        /// Last selected tab index per settings item. The key is built from TitleName,
        /// ParentSettingsEditorKey, ItemID and 0, both here and in TabControl_SelectedIndexChanged.
        /// </summary>
        private Dictionary<string, int> m_SettingsItemLastTabIndex = new Dictionary<string, int>();
        /// <summary>
        /// Non-null only while more than one parameter control is shown. With one control, that
        /// control is placed straight onto this host.
        /// </summary>
        private TabControl m_TabControl = null;
        /// <summary>
        /// Run tooltip text built by UpdateButtonStates. It is either "Disabled" or the run
        /// operation names, one per line.
        /// </summary>
        private string m_runButton_Text = string.Empty;

        /// <summary>
        /// These four flags are written only by UpdateButtonStates and read by ButtonEnabled. Any
        /// other button is answered by the current parameter control.
        /// </summary>
        private bool m_defaultButton_Enabled;
        private bool m_resetButton_Enabled;
        private bool m_saveButton_Enabled;
        private bool m_runButton_Enabled;

        /// <summary>
        /// Created in the constructor. HelpNamespace points it at a help file, and
        /// InitializeOurHelp attaches topic IDs to controls.
        /// </summary>
        private HelpProvider m_helpProvider = null;
        /// <summary>
        /// Holds the error, warning and change icons under resource-string keys. It is given to
        /// each new tab control so tab pages can select an icon by ImageKey.
        /// </summary>
        private ImageList m_imageList = null;

        /// <summary>
        /// Maintain a context menu for right click capability
        /// </summary>
        private ContextMenu m_rightClickMenu = new ContextMenu();

        /// <summary>
        /// Designer container that owns toolTip1 and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ToolTip toolTip1;

        #endregion

        #region Public Method

        /// <summary>
        /// ClearDisplay runs before the help provider and image list exist. It touches neither, so
        /// starting from an empty display with all buttons disabled works here.
        /// </summary>
        public SettingsEditor()
        {
            InitializeComponent();
            ClearDisplay();
            m_helpProvider = new HelpProvider();
            m_imageList = new ImageList();
            // These keys must match the ImageKey values UpdateTabIconDisplay assigns, or tab pages
            // show no icon.
            m_imageList.Images.Add(Properties.Resources.String_erroricon, Properties.Resources.erroricon);
            m_imageList.Images.Add(Properties.Resources.String_warningicon, Properties.Resources.warningicon);
            m_imageList.Images.Add(Properties.Resources.String_changeicon, Properties.Resources.changeicon);
        }

        /// <summary>
        /// Set the help namespace associated with a settings editor display.
        /// </summary>
        public string HelpNamespace { set { m_helpProvider.HelpNamespace = value; } }

        #endregion

        #region Privates

        /// <summary>
        /// Clear all data in the display contorls.  No data item will be found.
        /// </summary>
        private void ClearDisplay()
        {
            // Returns the host to the empty state. Cached controls stay in m_AllIParamControls
            // with their event subscriptions, so they can be shown again later.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Removes either the single hosted control or the whole tab control with its
                // pages.
                this.Controls.Clear();
                m_TabControl = null;
                m_SettingsItem = null;
                m_DataItem = null;
                m_CurrentParamControls = new IParamControl[0];
                m_CurrentUserControls = new UserControl[0];
                // With m_DataItem null and no controls, HasData is false and the null-item branch
                // runs, so Default, Reset, Save and Run all become disabled.
                UpdateButtonStates(false);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Display the data item selected.
        /// </summary>
        /// <param name="dataItem">The data item that was selected in the explorer bar.</param>
        /// <param name="dataAction">The action that occurred on the data item.</param>
        private void DisplayDataItem(IDataItem dataItem, DataAction dataAction)
        {
            // Rebuilds or refreshes the display for one data item according to the action. Every
            // exit, including the early returns, passes through the finally block that resumes
            // layout.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start, string.Format("SettingsEditor.DisplayDataItem() {0} {1}", dataItem.DisplayPreferences.Description, dataAction.ToString()));

                // Paired with ResumeLayout(true) in the finally block, so all controls added below
                // are laid out once.
                this.SuspendLayout();

                TabPage currTab = null;
                bool updatePsetStates = false;
                // None, Delete and ParameterSetChange mark the parameter sets for re-sending and
                // then behave like Highlight. Expand proceeds only for a highlighted item. Any
                // other action returns with nothing changed.
                switch (dataAction)
                {
                    case DataAction.None:
                    case DataAction.Delete:
                    case DataAction.ParameterSetChange:
                            updatePsetStates = true;
                            // C# has no implicit fall-through, so goto case joins these actions to
                            // the Highlight handling.
                            goto case DataAction.Highlight;
                    case DataAction.Expand:
                        // Expanding an item that is not highlighted must not replace what is
                        // shown.
                        if (!dataItem.DisplayPreferences.Highlighted)
                        {
                            return;
                        }
                        goto case DataAction.Highlight;
                    case DataAction.Highlight:
                        {
                            bool newDataItem = false;

                            // Same item as before: nothing is rebuilt. The selected tab is
                            // captured so it can be reselected below.
                            if (m_DataItem != null && m_DataItem.ItemID == dataItem.ItemID)
                            {
                                if (m_TabControl != null)
                                {
                                    currTab = m_TabControl.SelectedTab;
                                }
                            }
                            else
                            {
                                // Each control of the outgoing item is told to validate before
                                // ClearDisplay removes it from view.
                                foreach (IParamControl ipc in m_CurrentParamControls)
                                {
                                    ipc.ForceValidation();
                                }
                                ClearDisplay();
                                newDataItem = true;
                                m_DataItem = dataItem;
                                // The next line dereferences this cast, so DataObj must implement
                                // ISettingsEditorItem.
                                m_SettingsItem = dataItem.DataObj as ISettingsEditorItem;

                                Text = m_SettingsItem.DisplayName;
                                // One parameter control per class name. This count sizes both
                                // parallel arrays.
                                int uiParamControlCount = m_SettingsItem.UIParamControlClassNames.Length;
                                m_CurrentParamControls = new IParamControl[uiParamControlCount];
                                m_CurrentUserControls = new UserControl[uiParamControlCount];

                                // idx is both the array slot and part of the cache key, so the
                                // same class listed twice for one item gets two separate
                                // instances.
                                int idx = 0;
                                foreach (string className in m_SettingsItem.UIParamControlClassNames)
                                {
                                    // Create a unique key based on the parameter control class name, the settings editor item name,
                                    // and the data item ID. We need to use data item ID to differentiate multiple instances of the
                                    // same settings editor.
                                    string keyName = GenerateUniqueKeyName(className, m_SettingsItem.DisplayName, m_DataItem.ItemID, idx);
                                    // A cached instance is reused as is. Its events were
                                    // subscribed when it was created, so it is not subscribed
                                    // again.
                                    if (m_AllIParamControls.ContainsKey(keyName))
                                    {
                                        // We really want to maintain only one instance of each UIParamControl. Only create a new instance
                                        // if it doesn't exist in our dictionary.            
                                        IParamControl ipc = m_AllIParamControls[keyName];
                                        UserControl userControl = ipc as UserControl;
                                        m_CurrentParamControls[idx] = ipc;
                                        m_CurrentUserControls[idx] = userControl;
                                        // Placed 4 pixels in from the top-left of whichever parent
                                        // receives it: this host or a tab page.
                                        userControl.Location = new System.Drawing.Point(4, 4);
                                    }
                                    else
                                    {
                                        Type paramControlType = null;

                                        // Type lookup can fail by throwing or by returning null.
                                        // Both cases end at the same clear-and-throw below.
                                        try
                                        {
                                            paramControlType = CoreUtilities.GetTypeInfo(className);
                                        }
                                        catch
                                        {
                                            ClearDisplay();
                                            paramControlType = null;
                                        }
                                        if (paramControlType == null)
                                        {
                                            ClearDisplay();
                                            // The exception leaves DisplayDataItem after being
                                            // traced. Controls created earlier in this loop remain
                                            // in the cache.
                                            throw new MissingAttributeException("SettingsEditor", className);
                                        }

                                        IParamControl ipc = null;
                                        try
                                        {
                                            // Activator needs a public parameterless constructor.
                                            // The as-cast gives null when the type does not
                                            // implement IParamControl.
                                            ipc = Activator.CreateInstance(paramControlType) as IParamControl;
                                        }
                                        catch
                                        {
                                            ipc = null;
                                        }
                                        if (ipc == null)
                                        {
                                            ClearDisplay();
                                            throw new MissingAttributeException("SettingsEditor", className);
                                        }
                                        // Cached before events are hooked. From here on the
                                        // instance is reused for this key and not recreated.
                                        m_AllIParamControls.Add(keyName, ipc);
                                        ipc.PartialDataChangeEvent += OnParamControl_PartialDataChangeEvent;
                                        m_CurrentParamControls[idx] = ipc;
                                        UserControl userControl = ipc as UserControl;
                                        m_CurrentUserControls[idx] = userControl;
                                        userControl.Location = new System.Drawing.Point(4, 4);
                                        // Hook the button event
                                        ICommonBaseParamControl commonBaseParamControl = ipc as ICommonBaseParamControl;
                                        commonBaseParamControl.ButtonPressEvent += OnParamControl_ButtonPressEvent;
                                        // Lets a right-click or the Enter key inside the parameter
                                        // control reach OnMouseDown and OnKeyDown on this host.
                                        userControl.MouseDown += OnMouseDown;
                                        userControl.KeyDown += OnKeyDown;
                                        // Make it so that the parameter controls don't show the line border.
                                        userControl.BorderStyle = BorderStyle.None;
                                        // Register for the changed indicator icon event
                                        IIndicatorIcon indicatorControl = ipc as IIndicatorIcon;
                                        // The indicator icon interface is optional here, but
                                        // UpdateTabIconDisplay casts every control to it when tabs
                                        // are shown.
                                        if (indicatorControl != null)
                                        {
                                            indicatorControl.IndicatorIconChangeEvent += OnParamControl_IndicatorIconChangeEvent;
                                        }
                                        //handle right clicking
                                        SetRightClickMenu(userControl);
                                    }
                                    idx++;
                                }
                                // There are four outcomes: no controls, a count mismatch, exactly
                                // one control, or several controls shown as tabs.
                                if (uiParamControlCount == 0)
                                {
                                    // With no controls, nothing is added to the host and HasData
                                    // stays false.
                                    m_CurrentParamControls = new IParamControl[0];
                                }
                                else if (uiParamControlCount != idx)
                                {
                                    // Reports the failure with the item's display name, then
                                    // clears the display.
                                    MessageBox.Show(
                                        string.Format(CultureInfo.CurrentUICulture, Properties.Resources.String_UIParamControlFailed, m_SettingsItem.DisplayName),
                                        string.Empty,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.None,
                                        MessageBoxDefaultButton.Button1,
                                        0);
                                    ClearDisplay();
                                }
                                else if (idx == 1)
                                {
                                    // A single control sits directly on the host, which scrolls
                                    // it. Help comes from HelpStrings[0] when any help strings
                                    // exist.
                                    AutoScroll = true;
                                    // Add the control to our container.
                                    m_CurrentUserControls[0].Parent = this;
                                    Controls.Add(m_CurrentUserControls[0]);
                                    m_CurrentUserControls[0].Focus();
                                    InitializeOurHelp(m_CurrentUserControls[0], m_SettingsItem.HelpStrings.Length > 0 ? m_SettingsItem.HelpStrings[0] : string.Empty);
                                }
                                else
                                {
                                    // Host scrolling is turned off because each tab page created
                                    // by AddPageToTabControl scrolls its own content.
                                    AutoScroll = false;
                                    CreateTabbedDisplay();
                                }
                            }
                            // Tab selection is restored either from the tab captured for the same
                            // item or from m_SettingsItemLastTabIndex for a freshly built tab
                            // control.
                            if (m_TabControl != null)
                            {
                                if (currTab != null)
                                {
                                    m_TabControl.SelectedTab = currTab;
                                    // Controls[0] is the parameter control that
                                    // AddPageToTabControl put on the page.
                                    currTab.Controls[0].Focus();
                                }
                                else
                                {
                                    // Uses the same key recipe as TabControl_SelectedIndexChanged,
                                    // so both read and write the same entry.
                                    string lookupKey = GenerateUniqueKeyName(m_SettingsItem.TitleName, m_SettingsItem.ParentSettingsEditorKey, m_DataItem.ItemID, 0);
                                    if (m_SettingsItemLastTabIndex.ContainsKey(lookupKey))
                                    {
                                        // A saved index is reused only if that tab still exists.
                                        // For example, a saved 3 with TabCount 2 is overwritten by
                                        // the current selection, which is 0 on a new tab control.
                                        if (m_SettingsItemLastTabIndex[lookupKey] < m_TabControl.TabCount)
                                        {
                                            // Changing SelectedIndex raises
                                            // TabControl_SelectedIndexChanged, which stores the
                                            // index again and refreshes every control.
                                            m_TabControl.SelectedIndex = m_SettingsItemLastTabIndex[lookupKey];
                                        }
                                        else
                                        {
                                            m_SettingsItemLastTabIndex[lookupKey] = m_TabControl.SelectedIndex;
                                        }
                                    }
                                    else
                                    {
                                        // The first visit records the initial selection.
                                        m_SettingsItemLastTabIndex.Add(lookupKey, m_TabControl.SelectedIndex);
                                    }
                                    currTab = m_TabControl.SelectedTab;
                                    currTab.Controls[0].Focus();
                                }
                            }

                            // Parameter sets are pushed when a new item is built, or when None,
                            // Delete or ParameterSetChange arrives for the shown item. A plain
                            // Highlight or Expand of the shown item skips this step.
                            if (newDataItem || updatePsetStates)
                            {
                                PassPSetsToUIControls();
                            }
                            // Button flags are recomputed without the validity override, so Reset
                            // and Save follow HasChanges.
                            UpdateButtonStates(false);
                            UpdateTabIconDisplay();
                        }
                        break;
                    default:
                        return;
                }
            }
            catch (MissingAttributeException oMaEx)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, oMaEx.Message);
                throw;
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                // Balances the SuspendLayout above on every path, including the early returns
                // inside the switch.
                this.ResumeLayout(true);
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish, string.Format("SettingsEditor.DisplayDataItem() finished"));
            }
        }

        /// <summary>
        /// Build the appropriate tabbed display of user controls.  Expect that the m_currentUserControls has
        /// something built.
        /// </summary>
        private void CreateTabbedDisplay()
        {
            // Requires m_CurrentUserControls and m_SettingsItem to be filled in. Adds one tab page
            // per control in array order, so tab index equals array index.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // A new tab control is built each time. The previous one was discarded by
                // ClearDisplay before this call.
                m_TabControl = new TabControl();
                // Layout of this tab control and its pages is resumed in Resume, not in this
                // method.
                m_TabControl.SuspendLayout();
                m_TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
                m_TabControl.Name = "m_TabControl";
                m_TabControl.SelectedIndex = 0;
                // Supplies the icons that UpdateTabIconDisplay selects by key.
                m_TabControl.ImageList = m_imageList;
                m_TabControl.Multiline = true;
                m_TabControl.SizeMode = TabSizeMode.FillToRight;
                m_TabControl.MouseDown += OnMouseDown;
                m_TabControl.KeyDown += OnKeyDown;
                // Keeps help strings and the remembered tab index in step with the user's tab
                // selection.
                m_TabControl.SelectedIndexChanged += TabControl_SelectedIndexChanged;
                Controls.Add(m_TabControl);
                int idx = 0;
                // Display names must have exactly one entry per control. Help strings may be
                // empty, but otherwise also need one per control.
                if (m_SettingsItem.UIParamControlClassDisplayNames.Length != m_CurrentUserControls.Length)
                {
                    throw new MissingAttributeException("SettingsEditor", "UIParamControlClassDisplayNames mismatch");
                }
                if (m_SettingsItem.HelpStrings.Length > 0 && m_SettingsItem.HelpStrings.Length != m_CurrentUserControls.Length)
                {
                    throw new MissingAttributeException("SettingsEditor", "HelpIdStrings mismatch");
                }
                foreach (UserControl aUserControl in m_CurrentUserControls)
                {
                    string tab_text = m_SettingsItem.UIParamControlClassDisplayNames[idx];
                    // An empty display name falls back to the control's Name for the tab caption.
                    if (tab_text.Length == 0)
                    {
                        tab_text = aUserControl.Name;
                    }
                    string helpID = string.Empty;
                    if (m_SettingsItem.HelpStrings.Length > 0)
                    {
                        helpID = m_SettingsItem.HelpStrings[idx];
                    }
                    // The array index becomes the page's TabIndex, keeping page order aligned with
                    // m_CurrentParamControls.
                    AddPageToTabControl(idx, aUserControl.Name, tab_text, aUserControl, helpID);
                    idx++;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Add a new tab page to the tabbed control
        /// </summary>
        /// <param name="index">The tab index.</param>
        /// <param name="name">The tab name.</param>
        /// <param name="text">The display text.</param>
        /// <param name="userControl">The display control.</param>
        /// <param name="helpIdString">The HID string in the chm file.</param>
        private void AddPageToTabControl(int index, string name, string text, UserControl userControl, string helpIdString)
        {
            // The page's layout stays suspended until Resume.
            TabPage tabPage = new System.Windows.Forms.TabPage();
            tabPage.SuspendLayout();
            // A parameter control larger than the page can be scrolled within the page.
            tabPage.AutoScroll = true;
            tabPage.TabIndex = index;
            tabPage.Name = name;
            tabPage.Text = text;
            tabPage.Padding = new Padding(3);
            // A right-click on the page's empty area also reaches OnMouseDown.
            tabPage.MouseDown += OnMouseDown;

            tabPage.Controls.Add(userControl);
            m_TabControl.Controls.Add(tabPage);
            
            // The same help topic is set on the page and on its control, so help is available from
            // either of them.
            InitializeOurHelp(tabPage, helpIdString);
            InitializeOurHelp(userControl, helpIdString);
        }

        /// <summary>
        /// Sets the tab icon according to the different icon object in the user param control.
        /// Expects m_currentParamControl to already be set.
        /// </summary>
        private void UpdateTabIconDisplay()
        {
            // Icons exist only in tabbed mode, so a single hosted control is skipped.
            if (m_TabControl == null) return;
            // Each tab page must correspond to one parameter control. A mismatch clears the
            // display and throws ArgumentException.
            if (m_CurrentParamControls.Length != m_TabControl.TabCount)
            {
                ClearDisplay();
                throw new ArgumentException("Tab display count not match UIControl display count.");
            }
            int idx = 0;
            foreach (IParamControl ipc in m_CurrentParamControls)
            {
                // Cast without a null check, so in tabbed mode every control must implement
                // IIndicatorIcon and return non-null message strings.
                IIndicatorIcon indicatorControl = ipc as IIndicatorIcon;
                TabPage tabPage = m_TabControl.TabPages[idx];
                // Error takes precedence over warning, and warning over change. For example, an
                // empty error and a warning of "Low" give the warning icon with the tooltip "Low".
                if (indicatorControl.ErrorMessage.Length > 0)
                {
                    tabPage.ImageKey = Properties.Resources.String_erroricon;
                    tabPage.ToolTipText = indicatorControl.ErrorMessage;
                }
                else if (indicatorControl.WarningMessage.Length > 0)
                {
                    tabPage.ImageKey = Properties.Resources.String_warningicon;
                    tabPage.ToolTipText = indicatorControl.WarningMessage;
                }
                else if (indicatorControl.ChangeMessage.Length > 0)
                {
                    tabPage.ImageKey = Properties.Resources.String_changeicon;
                    tabPage.ToolTipText = indicatorControl.ChangeMessage;
                }
                else
                {
                    // With no messages, the icon and tooltip are removed.
                    tabPage.ImageKey = string.Empty;
                    tabPage.ToolTipText = string.Empty;
                }
                idx++;
            }
        }

        /// <summary>
        /// Helper function that consolidates the settings need to display the Help System content
        /// </summary>
        private void InitializeOurHelp(Control control, string helpString)
        {
            // An empty help string leaves the control untouched, so any keyword set on it earlier
            // stays in place.
            if (helpString.Length > 0)
            {
                m_helpProvider.SetHelpKeyword(control, helpString);
                m_helpProvider.SetShowHelp(control, true);
                // TopicId makes the HelpProvider treat the keyword as a topic ID in the help
                // namespace.
                m_helpProvider.SetHelpNavigator(control, HelpNavigator.TopicId);
            }
        }

        /// <summary>
        /// Infragistics 2011 has proven difficult to add right click behavior to all settings editor controls.
        /// Defer to nested integration.
        /// </summary>
        private void SetRightClickMenu(Control parentControl)
        {
        }


        #endregion

        #region Events

        /// <summary>
        /// Event handler for the PartialDataChangeEvent.
        /// </summary>
        /// <param name="sender">IParamControl object.</param>
        /// <param name="e">EventsArg object.</param>
        private void OnParamControl_PartialDataChangeEvent(object sender, EventArgs e)
        {
            // Raised by a parameter control while its data is being edited. Buttons and icons are
            // refreshed only when every other shown control reports a valid set.
            try
            {
                // Nothing is shown, so there are no buttons to update.
                if (m_CurrentUserControls.Length == 0) return;
                // The first hosted control decides whether the call arrived off the UI thread.
                if (!m_CurrentUserControls[0].InvokeRequired)
                {
                    // Verify that all internal paramcontrols are valid.  Only then update the buttons
                    bool bValid = true;
                    foreach (IParamControl ipc in m_CurrentParamControls)
                    {
                        // The sender's own validity is not checked here. Only the other controls
                        // are queried.
                        if (ipc != (sender as IParamControl))
                        {
                            bValid &= ipc.IsCurrentSetValid();
                        }
                    }
                    if (bValid)
                    {
                        // overrideValid true forces isValid and hasChanges to true. With data
                        // shown, this enables Default, Reset and Save, and enables Run when a run
                        // operation is defined and the item is not in the Outputs group.
                        UpdateButtonStates(true);
                        UpdateTabIconDisplay();
                    }
                }
                else
                {
                    Trace.WriteLineIf(ts.TraceInfo, "InvokeRequired = true", "OnParamControl_PartialDataChangeEvent");

                    EventHandler callback = OnParamControl_PartialDataChangeEvent;
                    try
                    {
                        // Re-posts this same handler with the original arguments to the UI thread,
                        // then returns without waiting.
                        BeginInvoke(callback, new object[] { sender, e });
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Event handler for the IndicatorIconChangeEvent
        /// </summary>
        /// <param name="sender">IParamControl object.</param>
        /// <param name="e">EventsArg object.</param>
        private void OnParamControl_IndicatorIconChangeEvent(object sender, EventArgs e)
        {
            // Refreshes tab icons when a control's error, warning or change state moves. It does
            // nothing without a tab control.
            try
            {
                // Without tabs there is nowhere to show an icon.
                if (m_TabControl == null) return;
                if (!m_TabControl.InvokeRequired)
                {
                    UpdateTabIconDisplay();
                }
                else
                {
                    Trace.WriteLineIf(ts.TraceInfo, "InvokeRequired = true", "OnParamControl_IndicatorIconChangeEvent");

                    EventHandler callback = OnParamControl_IndicatorIconChangeEvent;
                    try
                    {
                        // Queued to the UI thread so UpdateTabIconDisplay touches tab pages only
                        // there.
                        BeginInvoke(callback, new object[] { sender, e });
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Event handler for the ButtonPressEvent
        /// </summary>
        /// <param name="sender">IParamControl object.</param>
        /// <param name="e">BottonPressEventArgs object.</param>
        private void OnParamControl_ButtonPressEvent(object sender, ParamControlButtonPressEventArgs e)
        {
            // Turns a button press inside a parameter control into ButtonPressedEvent carrying the
            // shown settings item. The sender itself is not passed on.
            try
            {
                if (m_CurrentUserControls.Length == 0) return;
                if (!m_CurrentUserControls[0].InvokeRequired)
                {
                    // Subscribers receive m_SettingsItem and the pressed button, not the control
                    // that raised it.
                    UISettingsButtonPressEventArgs args = new UISettingsButtonPressEventArgs(m_SettingsItem, e.button);
                    OnButtonPressedEvent(args);
                }
                else
                {
                    Trace.WriteLineIf(ts.TraceInfo, "InvokeRequired = true", "OnParamControl_ButtonPressEvent");

                    ParamControlButtonPressEventHandler callback = OnParamControl_ButtonPressEvent;
                    try
                    {
                        // Marshals the press onto the UI thread before the event is raised.
                        BeginInvoke(callback, new object[] { sender, e });
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Each On... method raises its event synchronously through EventHelper with this control
        /// as sender.
        /// </summary>
        public event UIUpdateHighlightEventHandler ChangeHighlightEvent;
        protected void OnChangeHighlightEvent(UIUpdateHighlightEventArgs e) 
        { 
            EventHelper.FireEventSynchronously(ChangeHighlightEvent, new object[] {this, e}); 
        }
        
        public event UIUpdateHighlightManyEventHandler ChangeHighlightManyEvent;
        protected void OnChangeHighlightManyEvent(UIUpdateHighlightManyEventArgs e) 
        {
            EventHelper.FireEventSynchronously(ChangeHighlightManyEvent, new object[] { this, e }); 
        }

        public event UIUpdateMarkEventHandler ChangeMarkEvent;
        protected void OnChangeMarkEvent(UIUpdateMarkEventArgs e) 
        {
            EventHelper.FireEventSynchronously(ChangeMarkEvent, new object[] { this, e }); 
        }

        public event UIUpdateDeleteEventHandler DeleteEvent; 
        protected void OnDeleteEvent(EventArgs e) 
        {
            EventHelper.FireEventSynchronously(DeleteEvent, new object[] { this, e }); 
        }

        public event UIUpdateContextMenuEventHandler ShowContextMenuEvent; 
        protected void OnShowContextMenuEvent(UIDisplayContextMenuEventArgs e) 
        {
            EventHelper.FireEventSynchronously(ShowContextMenuEvent, new object[] { this, e }); 
        }

        public event UIUpdateHighlightPeaksEventHandler HighlightPeaksEvent;
        protected void OnHighlightPeaksEvent(UIDisplayHighlightPeaksEventArgs e)
        {
            EventHelper.FireEventSynchronously(HighlightPeaksEvent, new object[] { this, e }); 
        }

        #endregion

        #region IUIUpdateDisplay Members

        /// <summary>
        /// Used only by the Display controller.  Adds the data item to the display.
        /// Goes through list to find entry.  If it's highlighted already, update the config wrapper.
        /// </summary>
        /// <param name="dataItem">Data item to be added.</param>
        /// <param name="initiatedHere">Obsolete.</param>
        public void AddItem(IDataItem dataItem, bool initiatedHere)
        {
            // Only items of this editor's type are considered, and only highlighted ones are
            // shown. DataAction.None makes DisplayDataItem also push the parameter sets.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (dataItem.ItemType != m_myItemType)
                {
                    return;
                }

                if (dataItem.DisplayPreferences.Highlighted)
                {
                    DisplayDataItem(dataItem, DataAction.None);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Both members throw NotSupportedException, so callers must not use them on this display.
        /// </summary>
        public void ChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            throw new NotSupportedException();
        }

        public void ChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Update the item.  Check to see if it's no longer highlighted.  Old id should be the same as new id.
        /// </summary>
        /// <param name="dataActionItem">The new data action item.</param>
        /// <param name="initiatedHere">Obsolete.</param>
        public void UpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {

            // An item is processed if it is highlighted or is the one shown now. This lets a
            // change to the shown item, such as losing its highlight, still reach DisplayDataItem.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (dataActionItem.DataItem.ItemType != m_myItemType)
                {
                    return;
                }
                //need to take into account if it's selected or if its the current displayed item
                if (dataActionItem.DataItem.DisplayPreferences.Highlighted || (m_DataItem != null && dataActionItem.DataItem.ItemID == m_DataItem.ItemID))
                {
                    // The action picks the branch. For example, Expand on the shown item that is
                    // no longer highlighted returns without changes.
                    DisplayDataItem(dataActionItem.DataItem, dataActionItem.Action);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Delete an item.  Need to check the IDs and see if it is the one that is no longer highlighted.
        /// </summary>
        public void DeleteItem(IDataItem dataItem)
        {
            // Clears the display if the deleted item is shown, then drops its cached controls.
            // ItemType is not checked here.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_DataItem != null && dataItem.ItemID == m_DataItem.ItemID)
                {
                    ClearDisplay();
                }
                
                ISettingsEditorItem settingsEditorItem = dataItem.DataObj as ISettingsEditorItem;
                if (settingsEditorItem != null)
                {
                    int idx = 0;
                    // Rebuilds the same keys DisplayDataItem used, from class name, DisplayName,
                    // ItemID and position. The keys match only if DisplayName is unchanged since
                    // the controls were created.
                    foreach (string className in settingsEditorItem.UIParamControlClassNames)
                    {
                        // Remove key value pairs in m_AllIParamControls dictionary for the item being deleted.
                        string keyName = GenerateUniqueKeyName(className, settingsEditorItem.DisplayName, dataItem.ItemID, idx);
                        if (m_AllIParamControls.ContainsKey(keyName))
                        {
                            m_AllIParamControls.Remove(keyName);
                        }
                        idx++;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #endregion

        #region IUISettingsDisplay Members

        /// <summary>
        /// The item currently shown, or null when the display is empty.
        /// </summary>
        public IDataItem DataItem
        {
            get
            {
                return m_DataItem;
            }
        }

        /// <summary>
        /// Lists the run operations one per line, or reads "Disabled" when no run operation was
        /// defined at the last update.
        /// </summary>
        public string RunButtonTooltip
        {
            get
            {
                return m_runButton_Text;
            }
        }

        /// <summary>
        /// Gets the title associated with the current display information.
        /// </summary>
        /// <returns>The Title String.</returns>
        public string GetTitle()
        {
            // An empty title when no item is shown.
            if (m_SettingsItem == null) return string.Empty;
            return m_SettingsItem.TitleName;
        }

        /// <summary>
        /// Need to see if there is a UIParamControl object to present to user.
        /// </summary>
        /// <returns>Returns true if there is data contained in this window.</returns>
        public bool HasData()
        {
            // True once at least one parameter control is shown, including when several are shown
            // as tabs.
            return !(m_CurrentParamControls.Length == 0);
        }

        /// <summary>
        /// Need to see if there is any highlighted data in the display.  If so, returns true.
        /// Could be more than one.  Just need to know if there is at least one.
        /// </summary>
        public bool HasHighlightedData()
        {
            // Asks only the current control: the single hosted one or the one on the selected tab.
            // It is false when there is none.
            bool bFlag = false;
            ICommonBaseParamControl ipc = FindCurrentUIParamControl();
            if (ipc != null)
            {
                bFlag = ipc.HasHighlightedData();
            }
            return bFlag;
        }

        /// <summary>
        /// Suspends host layout. Resume resumes it together with the tab control and pages.
        /// </summary>
        public void Pause()
        {
            SuspendLayout();
        }

        public void Reorder(IDataItem[] items)
        {
            //doesn't apply for this one, no reordering.
        }

        /// <summary>
        /// Drops every cached control and remembered tab index before clearing, so the next display
        /// constructs new instances.
        /// </summary>
        public void Reset()
        {
            m_AllIParamControls.Clear();
            m_SettingsItemLastTabIndex.Clear();
            ClearDisplay();
        }

        /// <summary>
        /// Resumes the layouts suspended by Pause, CreateTabbedDisplay and AddPageToTabControl,
        /// pages first, then the tab control, then the host.
        /// </summary>
        public void Resume()
        {
            if (m_TabControl != null)
            {
                foreach (TabPage tabPage in m_TabControl.TabPages)
                {
                    tabPage.ResumeLayout(true);
                }
                m_TabControl.ResumeLayout(true);
            }
            ResumeLayout(true);
        }

        /// <summary>
        /// Raised for button presses forwarded from parameter controls and for Save and Run handled
        /// in OnButton_Click.
        /// </summary>
        public event UISettingsButtonPressEventHandler ButtonPressedEvent;

        protected void OnButtonPressedEvent(UISettingsButtonPressEventArgs e)
        {
            EventHelper.FireEventSynchronously(ButtonPressedEvent, new object[] {this,  e});
        }


        /// <summary>
        /// Runs frequently.  Naturally, don't have perf traces here.
        /// </summary>
        /// <returns>returns an array of ints for the highlighted data.</returns>
        public int[] HighlightedData()
        {
            // An empty array when no current parameter control exists. Otherwise it is whatever
            // the current control reports.
            int[] highlightedArray = new int[0];
            ICommonBaseParamControl ipc = FindCurrentUIParamControl();
            if (ipc != null)
            {
                highlightedArray = ipc.HighlightedData();
            }
            return highlightedArray;
        }

        /// <summary>
        /// Finds if the passed in button state is enabled.
        /// </summary>
        /// <param name="button">The button state.</param>
        public bool ButtonEnabled(ParamControlButtons button)
        {
            // Run, Save, Reset and Defaults come from the flags set by UpdateButtonStates. Any
            // other button is answered by the current control, and the result is false when none
            // is shown.
            bool bEnabled = false;

            if (button == ParamControlButtons.Run) bEnabled = m_runButton_Enabled; 
            else if (button == ParamControlButtons.Save) bEnabled = m_saveButton_Enabled;
            else if (button == ParamControlButtons.Reset) bEnabled = m_resetButton_Enabled;
            else if (button == ParamControlButtons.Defaults) bEnabled = m_defaultButton_Enabled;
            else
            {
                ICommonBaseParamControl ipc = FindCurrentUIParamControl();
                if (ipc != null)
                {
                    bEnabled = ipc.ButtonEnabled(button);
                }
            }
            return bEnabled;
        }

        #endregion

        /// <summary>
        /// Flushes the all paramcontrols that are shown as tabs.
        /// </summary>
        public void FlushUserData()
        {
            // Tells each shown control to validate so its current input is reflected in its
            // parameter sets. Empty slots are skipped.
            foreach (IParamControl ipc in m_CurrentParamControls)
            {
                if (ipc != null)
                {
                    // We need to create the "dummy" paramset to the current type
                    // before returning so the items can get their data.
                    ipc.ForceValidation();
                }
            }
        }

        public void OnButton_Click(object sender, UISettingsButtonPressEventArgs e)
        {
            // Handles a button clicked outside the parameter controls. It does nothing when no
            // settings item is shown, and buttons not listed in the switch are ignored.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (m_SettingsItem != null)
                {
                    switch (e.Button)
                    {
                        case ParamControlButtons.Save:
                            // Called to make every control validate before the event is raised.
                            // The returned error flag is not used to stop the event.
                            HasAnyErrors(true);
                            UISettingsButtonPressEventArgs args1 = new UISettingsButtonPressEventArgs(m_SettingsItem, ParamControlButtons.Save);
                            OnButtonPressedEvent(args1);
                            break;
                        case ParamControlButtons.Run:
                            HasAnyErrors(true);
                            UISettingsButtonPressEventArgs args = new UISettingsButtonPressEventArgs(m_SettingsItem, ParamControlButtons.Run);
                            OnButtonPressedEvent(args);
                            break;
                        // Each control is reset or defaulted, the parameter sets are passed again,
                        // and then buttons and tab icons are recomputed.
                        case ParamControlButtons.Reset:
                        case ParamControlButtons.Defaults:
                            if (m_DataItem != null && m_SettingsItem != null && m_CurrentParamControls.Length > 0)
                            {
                                foreach (IParamControl ipc in m_CurrentParamControls)
                                {
                                    // We first need to create the "dummy" paramset to the current type
                                    // before resetting or defaulting so the items can get their data.
                                    if (ipc != null)
                                    {
                                        if (e.Button == ParamControlButtons.Reset)
                                        {
                                            ipc.Reset();
                                        }
                                        else if (e.Button == ParamControlButtons.Defaults)
                                        {
                                            ipc.Default();
                                        }
                                    }
                                }
                                PassPSetsToUIControls();
                            }
                            UpdateButtonStates(false);
                            UpdateTabIconDisplay();
                            break;
                        // Next is handled by the current control alone, and is ignored when there
                        // is none.
                        case ParamControlButtons.Next:
                            {
                                ICommonBaseParamControl indicatorIcon = FindCurrentUIParamControl();
                                if (indicatorIcon == null) return;
                                indicatorIcon.ProcessExternalButtonPress(e.Button);
                            }
                            break;
                        case ParamControlButtons.Select:
                            {
                                // Select, Copy and Paste are handled by ClipboardTextBoxHelper
                                // starting from this host control.
                                ClipboardTextBoxHelper.ProcessKeyStroke(this, e.Button);

                            }
                            break;
                        case ParamControlButtons.Copy:
                            {
                                ClipboardTextBoxHelper.ProcessKeyStroke(this, e.Button);

                            }
                            break;

                        case ParamControlButtons.Paste:
                            {
                                ClipboardTextBoxHelper.ProcessKeyStroke(this, e.Button);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        
        #region parameter set related code
        /// <summary>
        /// Pass the pset collection to the paramcontrols
        /// </summary>
        private void PassPSetsToUIControls()
        {
            // Control i receives list i of PSetSortedLists when that list exists, otherwise the
            // whole PSets array. For example, with 3 controls and 2 sorted lists, controls 0 and 1
            // get their lists and control 2 gets every set.
            List<List<PSetReferences>> psetSortedLists = m_SettingsItem.PSetSortedLists;
            PSetReferences[] psetCollection = m_SettingsItem.PSets;
            for (int i = 0; i < m_CurrentParamControls.Length; i++)
            {
                IParamControl ipc = m_CurrentParamControls[i];
                IIndicatorIcon modifiedIcon = ipc as IIndicatorIcon;
                if (modifiedIcon != null)
                {
                    // The icon handler is detached while ParameterSets is assigned, so tab icons
                    // are not refreshed partway through the loop.
                    modifiedIcon.IndicatorIconChangeEvent -= OnParamControl_IndicatorIconChangeEvent;
                }
                try
                {
                    if (i < psetSortedLists.Count)
                    {
                        ipc.ParameterSets = psetSortedLists[i].ToArray();
                    }
                    else
                    {
                        ipc.ParameterSets = psetCollection;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // Runs even when the assignment throws, so the control keeps its icon
                    // subscription.
                    if (modifiedIcon != null)
                    {
                        modifiedIcon.IndicatorIconChangeEvent += OnParamControl_IndicatorIconChangeEvent;
                    }
                }
            }
        }

        /// <summary>
        /// Helper to generate a unique key for our m_AllIParamControls dictionary.
        /// </summary>
        /// <param name="className">The settings editor param control class name.</param>
        /// <param name="itemName">Our SettingsEditorItem DisplayName.</param>
        /// <param name="itemId">The DataItem ID.</param>
        /// <param name="itemIndex">The index to our m_SettingsItem.UIParamControlClassNames string array.</param>
        private string GenerateUniqueKeyName(string className, string itemName, int itemId, int itemIndex)
        {
            // Joins the four parts with ", " using invariant formatting. For example, ("A", "B",
            // 7, 1) gives "A, B, 7, 1".
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", className, itemName, itemId.ToString(CultureInfo.InvariantCulture), itemIndex.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Determines if any of the UI controls have different contents than the contents initially presented.
        /// </summary>
        /// <param name="forceValidation">Forces all UI controls to validate.</param>
        /// <returns>True if there are differences.</returns>
        private bool HasChanges(bool forceValidation)
        {
            // Optionally forces validation first. It returns true if any control's parameter sets
            // differ from those it was given, and false for an empty array.
            if (forceValidation)
            {
                foreach (IParamControl ipc in m_CurrentParamControls)
                {
                    ipc.ForceValidation();
                }
            }
            bool bChanged = false;
            // |= keeps querying every control after the first difference is found.
            foreach (IParamControl ipc in m_CurrentParamControls)
            {
                // We want to set it to true if any have a difference.
                bChanged |= !(ipc.AreParameterSetsEqual());
            }
            return bChanged;
        }

        /// <summary>
        /// Determines if any of the UI control contain invalid data.
        /// </summary>
        /// <param name="forceValidation">Forces all UI controls to validate.</param>
        /// <returns>True if there are invalid entries.</returns>
        private bool HasAnyErrors(bool forceValidation)
        {
            // Optionally forces validation first. It returns true if any control reports an
            // invalid current set, and false when nothing is shown.
            if (forceValidation)
            {
                foreach (IParamControl ipc in m_CurrentParamControls)
                {
                    ipc.ForceValidation();
                }
            }
            bool bHasErrors = false;
            foreach (IParamControl ipc in m_CurrentParamControls)
            {
                // We want to set it to true if any control has errors
                bHasErrors |= !(ipc.IsCurrentSetValid());
            }
            return bHasErrors;
        }

        /// <summary>
        /// Sets the various button states base on the criteria.
        /// </summary>
        private void UpdateButtonStates(bool overrideValid)
        {
            // Computes the four button flags and the run tooltip from the shown data, the change
            // state and the run settings.
            StringBuilder runButtonOps = new StringBuilder("Disabled");
            bool runOperationDefined = false;
            bool sett_e_itemHasData = HasData();
            bool isValid = true;
            bool hasChanges = true;
            // Without the override, isValid holds HasChanges(false) and hasChanges stays true. For
            // example, with data shown, no edits, a run operation defined and an Inputs item,
            // Default and Run are enabled while Reset and Save are disabled.
            if (!overrideValid)
            {
                isValid = HasChanges(false);
                hasChanges = true;
            }
            if (m_SettingsItem != null)
            {
                runOperationDefined = m_SettingsItem.RunButtonOperationDefined;
                // The tooltip lists each run operation name on its own line. Without a run
                // operation it stays "Disabled".
                if (runOperationDefined)
                {
                    // Default to more than one. Show what operations are done by this run.
                    runButtonOps = new StringBuilder();
                    foreach (string operation in m_SettingsItem.RunButtonNames)
                    {
                        runButtonOps.AppendLine(operation);
                    }
                }
            }
            // Can always Default
            m_defaultButton_Enabled = sett_e_itemHasData;
            // Reset requires shown data and a true isValid. Save additionally requires hasChanges.
            m_resetButton_Enabled = (!sett_e_itemHasData) ? false : isValid;
            m_saveButton_Enabled = (!sett_e_itemHasData || !isValid) ? false : hasChanges;
            if (m_DataItem != null)
            {
                // Items in the Outputs group can never Run. The early return also leaves
                // m_runButton_Text as it was.
                if (m_DataItem.ItemGroup == ItemGroup.Outputs)
                {
                    m_runButton_Enabled = false;
                    return;
                }
                m_runButton_Enabled = (!sett_e_itemHasData || !hasChanges) ? false : runOperationDefined;
                m_runButton_Text = runButtonOps.ToString();
            }
            else
            {
                // With no item shown, Run and Save are disabled regardless of the values computed
                // above.
                m_runButton_Enabled = false;
                m_saveButton_Enabled = false;
            }
        }

        /// <summary>
        /// Finds the current UIParamControl in our UIControl collection.
        /// </summary>
        private ICommonBaseParamControl FindCurrentUIParamControl()
        {
            // Returns the single hosted control, or in tabbed mode the control at the selected
            // tab's index. This relies on tab order matching array order. It returns null when
            // nothing is shown.
            ICommonBaseParamControl ipc = null;
            if (m_DataItem != null && m_SettingsItem != null && m_CurrentParamControls.Length != 0)
            {
                if (m_CurrentParamControls.Length == 1)
                {
                    ipc = m_CurrentParamControls[0] as ICommonBaseParamControl;
                }
                else if (m_TabControl != null)
                {
                    ipc = m_CurrentParamControls[m_TabControl.SelectedIndex] as ICommonBaseParamControl;
                }
            }
            return ipc;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Mouse down handler. Create a context menu when right clicked.
        /// </summary>
        /// <param name="sender">Object that sent it.</param>
        /// <param name="e">The mouse event argument param.</param>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Takes focus first. A right-click then raises ShowContextMenuEvent for the settings
            // panel with the shown item and no index array. The handler is attached to the host,
            // the tab control, the pages and each created parameter control.
            this.Focus();
            if (e.Button == MouseButtons.Right)
            {
                OnShowContextMenuEvent(new UIDisplayContextMenuEventArgs(ContextMenuLocation.SettingsEditorPanel, m_DataItem, (int[])null));
            }
        }

        /// <summary>
        /// Keydown handler.
        /// </summary>
        /// <param name="sender">Object that sent it.</param>
        /// <param name="keyEventArgs">The key event arguments.</param>
        private void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            // Enter acts as a Run click when a run operation is defined. It goes through
            // OnButton_Click, which does not consult m_runButton_Enabled.
            if (keyEventArgs.KeyCode == Keys.Return && m_SettingsItem != null && m_SettingsItem.RunButtonOperationDefined)
            {
                UISettingsButtonPressEventArgs args = new UISettingsButtonPressEventArgs(m_SettingsItem, ParamControlButtons.Run);
                OnButton_Click(this, args);
            }
        }

        /// <summary>
        /// Handler when the tab control index has changed. Need to update the help strings.
        /// </summary>
        /// <param name="sender">Object that sent this message.</param>
        /// <param name="e">Event args.</param>
        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moves the tab control's help topic to the selected tab's help string when one exists
            // for that index.
            if (m_SettingsItem.HelpStrings != null && m_SettingsItem.HelpStrings.Length > m_TabControl.SelectedIndex)
            {
                InitializeOurHelp(m_TabControl, m_SettingsItem.HelpStrings[m_TabControl.SelectedIndex]);
            }
            if (m_TabControl != null)
            {
                // Same key recipe as DisplayDataItem, so the next display of this item reselects
                // this tab.
                string lookupKey = GenerateUniqueKeyName(m_SettingsItem.TitleName, m_SettingsItem.ParentSettingsEditorKey, m_DataItem.ItemID, 0);
                if (m_SettingsItemLastTabIndex.ContainsKey(lookupKey))
                {
                    m_SettingsItemLastTabIndex[lookupKey] = m_TabControl.SelectedIndex;
                }
                else
                {
                    m_SettingsItemLastTabIndex.Add(lookupKey, m_TabControl.SelectedIndex);
                }
            }
            // Every shown control is refreshed, not only the one on the newly selected tab. The
            // hard cast requires each to implement ICommonBaseParamControl.
            foreach (IParamControl currentParamControl in m_CurrentParamControls)
            {
                ICommonBaseParamControl ipc = (ICommonBaseParamControl)currentParamControl;
                ipc.RefreshUI();
            }
            
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer components, including the tooltip, and then lets the base class
        /// dispose itself and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The host's own MouseDown is hooked so a right-click on an empty area
        /// also raises the context-menu event.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            this.SuspendLayout();
            this.Name = "SettingsEditor";
            this.Size = new System.Drawing.Size(509, 354);
            this.MouseDown += OnMouseDown;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
