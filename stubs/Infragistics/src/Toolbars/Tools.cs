// Stand-in for the third-party toolbars/menus component (namespace Infragistics.Win.UltraWinToolbars): the
// tools (buttons, state buttons, popup menus, combo and text boxes) and their collections. A tool has
// properties shared by every instance of its key (SharedProps) and properties of one instance
// (InstanceProps); the manager's Tools hold the root tools, toolbars and popup menus hold instances.
// Written from the program's callers only; UltraToolbarsManager.cs draws them with Windows Forms tool strips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>How a tool shows its image and text.</summary>
    public enum ToolDisplayStyle { Default = 0, ImageOnlyOnToolbars = 1, TextOnlyInMenus = 2, DefaultForToolType = 3, ImageAndText = 4, TextOnlyAlways = 5 }

    /// <summary>How a popup tool's arrow stands by its button (Segmented: the button is clicked, the arrow drops down).</summary>
    public enum DropDownArrowStyle { Default = 0, Segmented = 2 }

    /// <summary>How a state button shows its state in a menu.</summary>
    public enum StateButtonMenuDisplayStyle { DisplayCheckmark = 0, DisplayToolImage = 1 }

    /// <summary>Small or large images of a tool.</summary>
    public class AppearancesHolder
    {
        /// <summary>The tool's appearance.</summary>
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>The tool's appearance in menus.</summary>
        public Appearance AppearanceOnMenu { get; set; } = new Appearance();
        /// <summary>The tool's appearance on toolbars.</summary>
        public Appearance AppearanceOnToolbar { get; set; } = new Appearance();
    }

    /// <summary>Base of a tool's properties.</summary>
    public abstract class ToolPropsBase
    {
        internal event EventHandler Changed;
        internal void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
        private readonly AppearancesHolder m_small = new AppearancesHolder();
        private readonly AppearancesHolder m_large = new AppearancesHolder();

        /// <summary>Small images.</summary>
        public AppearancesHolder AppearancesSmall { get { return m_small; } }
        /// <summary>Large images.</summary>
        public AppearancesHolder AppearancesLarge { get { return m_large; } }
    }

    /// <summary>Properties shared by every instance of a tool key.</summary>
    public class SharedProps : ToolPropsBase
    {
        private string m_caption = string.Empty;
        private bool m_enabled = true;
        private bool m_visible = true;
        private string m_toolTipText = string.Empty;
        private Shortcut m_shortcut;
        private ToolDisplayStyle m_displayStyle;

        /// <summary>Caption (an ampersand marks the mnemonic).</summary>
        public string Caption { get { return m_caption; } set { m_caption = value ?? string.Empty; OnChanged(); } }
        /// <summary>Caption in the customizer.</summary>
        public string CustomizerCaption { get; set; }
        /// <summary>Category in the customizer.</summary>
        public string Category { get; set; }
        /// <summary>Whether the tool can be used.</summary>
        public bool Enabled { get { return m_enabled; } set { m_enabled = value; OnChanged(); } }
        /// <summary>Whether the tool is shown.</summary>
        public bool Visible { get { return m_visible; } set { m_visible = value; OnChanged(); } }
        /// <summary>Tooltip text.</summary>
        public string ToolTipText { get { return m_toolTipText; } set { m_toolTipText = value ?? string.Empty; OnChanged(); } }
        /// <summary>Keyboard shortcut.</summary>
        public Shortcut Shortcut { get { return m_shortcut; } set { m_shortcut = value; OnChanged(); } }
        /// <summary>Display style.</summary>
        public ToolDisplayStyle DisplayStyle { get { return m_displayStyle; } set { m_displayStyle = value; OnChanged(); } }
        /// <summary>Free data, shared by the instances.</summary>
        public object Tag { get; set; }
        /// <summary>Width on a toolbar (0: automatic).</summary>
        public int Width { get; set; }
        /// <summary>Smallest width.</summary>
        public int MinWidth { get; set; }
        /// <summary>Largest width.</summary>
        public int MaxWidth { get; set; }
    }

    /// <summary>Properties of one instance of a tool.</summary>
    public class InstanceProps : ToolPropsBase
    {
        private DefaultableBoolean m_visible;
        private bool m_isFirstInGroup;
        private string m_caption;

        /// <summary>Whether this instance is shown (Default: shown).</summary>
        public DefaultableBoolean Visible { get { return m_visible; } set { m_visible = value; OnChanged(); } }
        /// <summary>Whether a separator stands before this instance.</summary>
        public bool IsFirstInGroup { get { return m_isFirstInGroup; } set { m_isFirstInGroup = value; OnChanged(); } }
        /// <summary>Caption of this instance (null: the shared one).</summary>
        public string Caption { get { return m_caption; } set { m_caption = value; OnChanged(); } }
        /// <summary>Width of this instance (0: the shared one).</summary>
        public int Width { get; set; }
        /// <summary>Display style of this instance.</summary>
        public ToolDisplayStyle DisplayStyle { get; set; }
        /// <summary>Whether the instance counts as recently used.</summary>
        public bool RecentlyUsed { get; set; } = true;
    }

    /// <summary>
    /// A tool. The manager's <see cref="UltraToolbarsManager.Tools"/> hold its root instance; toolbars and
    /// popup menus hold further instances made from the root by key, which share its
    /// <see cref="SharedProps"/>.
    /// </summary>
    public abstract class ToolBase : ICloneable
    {
        private readonly string m_key;
        private SharedProps m_sharedProps = new SharedProps();
        private readonly InstanceProps m_instanceProps = new InstanceProps();
        internal UltraToolbarsManager m_manager;
        internal object m_owner;  // UltraToolbarsManager (root), UltraToolbar or PopupMenuTool
        internal ToolsCollectionBase m_ownerCollection;
        internal readonly List<ToolStripItem> m_items = new List<ToolStripItem>();

        /// <summary>A tool with a key.</summary>
        protected ToolBase(string key)
        {
            m_key = key ?? string.Empty;
            m_sharedProps.Changed += delegate { OnPropsChanged(); };
            m_instanceProps.Changed += delegate { OnPropsChanged(); };
        }

        /// <summary>The key (unique among the manager's root tools).</summary>
        public string Key { get { return m_key; } }
        /// <summary>Properties shared by all instances of the key.</summary>
        public SharedProps SharedProps { get { return m_sharedProps; } }
        /// <summary>The shared properties (as the designer sets them).</summary>
        public SharedProps SharedPropsInternal { get { return m_sharedProps; } }
        /// <summary>Properties of this instance.</summary>
        public InstanceProps InstanceProps { get { return m_instanceProps; } }
        /// <summary>Free data of this instance.</summary>
        public object Tag { get; set; }

        /// <summary>Whether this is the manager's root tool of its key.</summary>
        public bool IsRootTool { get { return m_owner == null || m_owner is UltraToolbarsManager; } }
        /// <summary>The manager.</summary>
        public UltraToolbarsManager ToolbarsManager { get { return m_manager; } }
        /// <summary>The toolbar this instance stands on (null: none).</summary>
        public UltraToolbar OwningToolbar { get { return m_owner as UltraToolbar; } }
        /// <summary>The popup menu this instance stands in (null: none).</summary>
        public PopupMenuTool OwningMenu { get { return m_owner as PopupMenuTool; } }
        /// <summary>Whether the instance stands in a menu.</summary>
        public bool OwnerIsMenu { get { return m_owner is PopupMenuTool; } }
        /// <summary>Whether the instance stands on a toolbar.</summary>
        public bool OwnerIsToolbar { get { return m_owner is UltraToolbar; } }
        /// <summary>Index of this instance in its collection.</summary>
        public int Index { get { return m_ownerCollection == null ? -1 : m_ownerCollection.IndexOf(this); } }

        /// <summary>The caption shown: the instance's, else the shared one.</summary>
        public string CaptionResolved { get { return m_instanceProps.Caption ?? m_sharedProps.Caption; } }
        /// <summary>The tooltip shown.</summary>
        public string ToolTipTextResolved { get { return m_sharedProps.ToolTipText; } }
        /// <summary>The shortcut.</summary>
        public Shortcut ShortcutResolved { get { return m_sharedProps.Shortcut; } }
        /// <summary>Whether a separator stands before this instance.</summary>
        public bool IsFirstInGroupResolved { get { return m_instanceProps.IsFirstInGroup; } }
        /// <summary>Whether the tool is enabled.</summary>
        public bool EnabledResolved { get { return m_sharedProps.Enabled; } }
        /// <summary>Whether the instance is shown.</summary>
        public bool VisibleResolved { get { return m_sharedProps.Visible && m_instanceProps.Visible != DefaultableBoolean.False; } }
        /// <summary>The width.</summary>
        public int WidthResolved { get { return m_instanceProps.Width > 0 ? m_instanceProps.Width : m_sharedProps.Width; } }
        /// <summary>The smallest width.</summary>
        public int MinWidthResolved { get { return m_sharedProps.MinWidth; } }
        /// <summary>The largest width.</summary>
        public int MaxWidthResolved { get { return m_sharedProps.MaxWidth; } }

        /// <summary>A new tool of this type and key with the same settings (shared properties not shared).</summary>
        public object Clone()
        {
            ToolBase copy = CreateInstance();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>Makes a tool of this type with this key.</summary>
        protected abstract ToolBase CreateInstance();

        /// <summary>Copies the type-specific settings of another tool.</summary>
        protected virtual void CopyFrom(ToolBase source)
        {
            copyProps(source.m_sharedProps, m_sharedProps);
        }

        private static void copyProps(SharedProps from, SharedProps to)
        {
            to.Caption = from.Caption;
            to.CustomizerCaption = from.CustomizerCaption;
            to.Category = from.Category;
            to.Enabled = from.Enabled;
            to.Visible = from.Visible;
            to.ToolTipText = from.ToolTipText;
            to.Shortcut = from.Shortcut;
            to.DisplayStyle = from.DisplayStyle;
            to.Tag = from.Tag;
            to.AppearancesSmall.Appearance = from.AppearancesSmall.Appearance;
            to.AppearancesLarge.Appearance = from.AppearancesLarge.Appearance;
        }

        /// <summary>Makes this tool an instance of a root tool: it shares the root's properties.</summary>
        internal void ShareWith(ToolBase root)
        {
            if (root == null || root == this || m_sharedProps == root.m_sharedProps) return;
            SharedProps mine = m_sharedProps;
            // A tool made by the designer sets its own shared properties before it is linked: those set win.
            if (!string.IsNullOrEmpty(mine.Caption) && string.IsNullOrEmpty(root.m_sharedProps.Caption))
                root.m_sharedProps.Caption = mine.Caption;
            if (!string.IsNullOrEmpty(mine.ToolTipText) && string.IsNullOrEmpty(root.m_sharedProps.ToolTipText))
                root.m_sharedProps.ToolTipText = mine.ToolTipText;
            m_sharedProps = root.m_sharedProps;
            m_sharedProps.Changed += delegate { OnPropsChanged(); };
            OnShared(root);
        }

        /// <summary>Links type-specific state to the root tool.</summary>
        internal virtual void OnShared(ToolBase root) { }

        /// <summary>Every instance of this tool's key in the manager (root included).</summary>
        internal IEnumerable<ToolBase> AllInstances()
        {
            if (m_manager == null) { yield return this; yield break; }
            foreach (ToolBase t in m_manager.AllToolInstances())
                if (t.m_key == m_key) yield return t;
        }

        internal void OnPropsChanged()
        {
            foreach (ToolStripItem item in m_items)
                ToolStripBuilder.Update(this, item);
        }

        /// <summary>Called when the tool's UI item is clicked.</summary>
        internal virtual void OnItemClick()
        {
            if (m_manager != null) m_manager.RaiseToolClick(this);
        }

        /// <summary>The key.</summary>
        public override string ToString() { return m_key; }
    }

    /// <summary>Base of the button tools.</summary>
    public abstract class ButtonToolBase : ToolBase
    {
        /// <summary>A button with a key.</summary>
        protected ButtonToolBase(string key) : base(key) { }
    }

    /// <summary>A push button.</summary>
    public class ButtonTool : ButtonToolBase
    {
        /// <summary>A button with a key.</summary>
        public ButtonTool(string key) : base(key) { }
        /// <summary>Makes a button.</summary>
        protected override ToolBase CreateInstance() { return new ButtonTool(Key); }
    }

    /// <summary>A button that stays down or up (a push button to the code that reads any button's tag); buttons of one option set are down one at a time.</summary>
    public class StateButtonTool : ButtonTool
    {
        private bool m_checked;
        private string m_optionSetKey = string.Empty;

        /// <summary>A state button.</summary>
        public StateButtonTool(string key) : base(key) { }
        /// <summary>A state button in an option set.</summary>
        public StateButtonTool(string key, string optionSetKey) : base(key) { m_optionSetKey = optionSetKey ?? string.Empty; }

        /// <summary>Key of the option set (empty: none), shared by every instance of the tool.</summary>
        public string OptionSetKey
        {
            get { return m_optionSetKey; }
            set
            {
                foreach (ToolBase t in AllInstances())
                {
                    StateButtonTool sb = t as StateButtonTool;
                    if (sb != null) sb.m_optionSetKey = value ?? string.Empty;
                }
                m_optionSetKey = value ?? string.Empty;
            }
        }
        /// <summary>How the state shows in a menu.</summary>
        public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }

        /// <summary>
        /// Whether the button is down. The state is the same for every instance of the key; a change raises
        /// the manager's ToolClick, and a button going down lets the other buttons of its option set up.
        /// </summary>
        public bool Checked
        {
            get { return m_checked; }
            set
            {
                if (m_checked == value) return;
                if (!value && m_manager != null && !string.IsNullOrEmpty(m_optionSetKey))
                {
                    OptionSet set = m_manager.OptionSets.Find(m_optionSetKey);
                    if (set != null && !set.AllowAllUp) return;
                }
                SetChecked(value);
                if (value && m_manager != null && !string.IsNullOrEmpty(m_optionSetKey))
                {
                    foreach (ToolBase other in m_manager.Tools)
                    {
                        StateButtonTool sb = other as StateButtonTool;
                        if (sb != null && sb.Key != Key && sb.OptionSetKey == m_optionSetKey && sb.m_checked)
                            sb.SetChecked(false);
                    }
                }
                if (m_manager != null) m_manager.RaiseToolClick(this);
            }
        }

        private void SetChecked(bool value)
        {
            foreach (ToolBase t in AllInstances())
            {
                StateButtonTool sb = t as StateButtonTool;
                if (sb == null) continue;
                sb.m_checked = value;
                sb.OnPropsChanged();
            }
            m_checked = value;
            OnPropsChanged();
        }

        internal override void OnShared(ToolBase root)
        {
            StateButtonTool r = root as StateButtonTool;
            if (r == null) return;
            m_checked = r.m_checked;
            if (string.IsNullOrEmpty(m_optionSetKey)) m_optionSetKey = r.m_optionSetKey;
        }

        internal override void OnItemClick()
        {
            bool value = !m_checked;
            if (!value && m_manager != null && !string.IsNullOrEmpty(m_optionSetKey))
            {
                OptionSet set = m_manager.OptionSets.Find(m_optionSetKey);
                if (set != null && !set.AllowAllUp) return;
            }
            Checked = value;
        }

        /// <summary>Makes a state button.</summary>
        protected override ToolBase CreateInstance() { return new StateButtonTool(Key, m_optionSetKey); }

        /// <summary>Copies the option set and state.</summary>
        protected override void CopyFrom(ToolBase source)
        {
            base.CopyFrom(source);
            StateButtonTool s = (StateButtonTool)source;
            m_optionSetKey = s.m_optionSetKey;
            m_checked = s.m_checked;
            MenuDisplayStyle = s.MenuDisplayStyle;
        }
    }

    /// <summary>A menu of tools that drops down from a menu bar, a toolbar or on demand.</summary>
    public class PopupMenuTool : ToolBase
    {
        private readonly ToolsCollection m_tools;

        /// <summary>A popup menu.</summary>
        public PopupMenuTool(string key) : base(key) { m_tools = new ToolsCollection(this); }

        /// <summary>The menu's tools (instances).</summary>
        public ToolsCollection Tools
        {
            get
            {
                // Instances share one list of items: an instance shows the root menu's tools.
                if (!IsRootTool && m_manager != null && m_tools.Count == 0)
                {
                    PopupMenuTool root = m_manager.Tools.Find(Key) as PopupMenuTool;
                    if (root != null && root != this) return root.Tools;
                }
                return m_tools;
            }
        }

        /// <summary>Settings of the menu.</summary>
        public PopupMenuSettings Settings { get; } = new PopupMenuSettings();

        private ContextMenuStrip m_shownMenu;

        /// <summary>Shows the menu at the mouse position.</summary>
        public void ShowPopup() { ShowPopup(Control.MousePosition); }

        /// <summary>Shows the menu at a point in screen coordinates.</summary>
        public void ShowPopup(Point location)
        {
            ClosePopup();
            if (m_manager != null && !m_manager.RaiseBeforeToolDropdown(this)) return;
            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripBuilder.FillDropDown(this, menu.Items);
            m_shownMenu = menu;
            menu.Closed += delegate { if (m_shownMenu == menu) m_shownMenu = null; };
            menu.Show(location);
        }

        /// <summary>Shows the menu at a point of a control.</summary>
        public void ShowPopup(Point location, Control control) { ShowPopup(control == null ? location : control.PointToScreen(location)); }

        /// <summary>Closes the menu when it is shown.</summary>
        public void ClosePopup()
        {
            if (m_shownMenu != null)
            {
                ContextMenuStrip menu = m_shownMenu;
                m_shownMenu = null;
                menu.Close();
            }
        }

        internal override void OnItemClick() { }

        /// <summary>Makes a popup menu.</summary>
        protected override ToolBase CreateInstance() { return new PopupMenuTool(Key); }
    }

    /// <summary>Settings of a popup menu.</summary>
    public class PopupMenuSettings
    {
        /// <summary>Whether the menu's tools show side by side.</summary>
        public DefaultableBoolean AllowToolTips { get; set; }
    }

    /// <summary>A drop-down list of values.</summary>
    public class ComboBoxTool : ToolBase
    {
        private ValueList m_valueList = new ValueList();
        private int m_selectedIndex = -1;
        private object m_value;

        /// <summary>A combo box.</summary>
        public ComboBoxTool(string key) : base(key) { Hook(); }

        /// <summary>The values offered.</summary>
        public ValueList ValueList
        {
            get { return m_valueList; }
            set { m_valueList = value ?? new ValueList(); Hook(); OnPropsChanged(); }
        }

        private void Hook() { m_valueList.ValueListItems.Changed += delegate { OnPropsChanged(); }; }

        /// <summary>Raised when the value changes.</summary>
        public event ToolEventHandler ToolValueChanged;

        /// <summary>Index of the selected value (-1: none).</summary>
        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set
            {
                int index = value < -1 || value >= m_valueList.ValueListItems.Count ? -1 : value;
                object newValue = index < 0 ? null : m_valueList.ValueListItems[index].DataValue;
                SetSelection(index, newValue);
            }
        }

        /// <summary>The selected item.</summary>
        public ValueListItem SelectedItem
        {
            get { return m_selectedIndex >= 0 && m_selectedIndex < m_valueList.ValueListItems.Count ? m_valueList.ValueListItems[m_selectedIndex] : null; }
            set { SelectedIndex = value == null ? -1 : m_valueList.ValueListItems.IndexOf(value); }
        }

        /// <summary>The value: the selected item's value.</summary>
        public object Value
        {
            get { return m_value; }
            set
            {
                int index = -1;
                for (int i = 0; i < m_valueList.ValueListItems.Count; i++)
                {
                    ValueListItem item = m_valueList.ValueListItems[i];
                    if (Equals(item.DataValue, value) || (value is string && item.DisplayText == (string)value)) { index = i; break; }
                }
                SetSelection(index, value);
            }
        }

        /// <summary>The text shown.</summary>
        public string Text
        {
            get { ValueListItem item = SelectedItem; return item != null ? item.DisplayText : (m_value == null ? string.Empty : m_value.ToString()); }
            set { Value = value; }
        }

        internal void SetSelection(int index, object value)
        {
            if (index == m_selectedIndex && Equals(value, m_value)) return;
            foreach (ToolBase t in AllInstances())
            {
                ComboBoxTool c = t as ComboBoxTool;
                if (c == null) continue;
                c.m_selectedIndex = index;
                c.m_value = value;
                c.OnPropsChanged();
            }
            m_selectedIndex = index;
            m_value = value;
            OnPropsChanged();
            if (m_manager != null && !m_manager.EventManager.AllEventsEnabled) return;
            // A change made in any instance (a toolbar's, a menu's) reaches the handlers of every
            // instance, the root tool's (the one of the Tools collection) among them; each is
            // handed its own tool (which holds the new value).
            foreach (ToolBase t in AllInstances())
            {
                ComboBoxTool c = t as ComboBoxTool;
                if (c != null && c != this && c.ToolValueChanged != null)
                    c.ToolValueChanged(c, new ToolEventArgs(c));
            }
            if (ToolValueChanged != null)
                ToolValueChanged(this, new ToolEventArgs(this));
        }

        internal override void OnShared(ToolBase root)
        {
            ComboBoxTool r = root as ComboBoxTool;
            if (r == null) return;
            if (m_valueList.ValueListItems.Count == 0) { m_valueList = r.m_valueList; Hook(); }
            m_selectedIndex = r.m_selectedIndex;
            m_value = r.m_value;
        }

        internal override void OnItemClick() { }

        /// <summary>Makes a combo box.</summary>
        protected override ToolBase CreateInstance() { return new ComboBoxTool(Key); }

        /// <summary>Copies the value list.</summary>
        protected override void CopyFrom(ToolBase source)
        {
            base.CopyFrom(source);
            m_valueList = ((ComboBoxTool)source).m_valueList;
            Hook();
        }
    }

    /// <summary>A text box.</summary>
    public class TextBoxTool : ToolBase
    {
        private string m_text = string.Empty;

        /// <summary>A text box.</summary>
        public TextBoxTool(string key) : base(key) { }

        /// <summary>The text.</summary>
        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value ?? string.Empty;
                OnPropsChanged();
                if (ToolValueChanged != null && (m_manager == null || m_manager.EventManager.AllEventsEnabled))
                    ToolValueChanged(this, new ToolEventArgs(this));
            }
        }

        internal void SetTextFromUser(string text)
        {
            if (text == m_text) return;
            Text = text;
        }

        /// <summary>Raised when the text changes.</summary>
        public event ToolEventHandler ToolValueChanged;
        /// <summary>Raised on a key press in the box.</summary>
        public event ToolKeyPressEventHandler ToolKeyPress;
        /// <summary>Raised when the box loses the focus.</summary>
        public event AfterToolExitEditModeEventHandler AfterToolExitEditMode;

        internal void RaiseKeyPress(KeyPressEventArgs args)
        {
            if (ToolKeyPress != null && (m_manager == null || m_manager.EventManager.AllEventsEnabled))
                ToolKeyPress(this, new ToolKeyPressEventArgs(this, args));
        }

        internal void RaiseExitEditMode()
        {
            if (AfterToolExitEditMode != null && (m_manager == null || m_manager.EventManager.AllEventsEnabled))
                AfterToolExitEditMode(this, new AfterToolExitEditModeEventArgs(this));
        }

        internal override void OnItemClick() { }

        /// <summary>Makes a text box.</summary>
        protected override ToolBase CreateInstance() { return new TextBoxTool(Key); }
    }

    /// <summary>A button that drops down a control.</summary>
    public class PopupControlContainerTool : ToolBase
    {
        /// <summary>A container tool.</summary>
        public PopupControlContainerTool(string key) : base(key) { }
        /// <summary>The control dropped down (an instance without one drops down its root tool's).</summary>
        public Control Control
        {
            get { PopupControlContainerTool root = Root; return m_control == null && root != null ? root.Control : m_control; }
            set { m_control = value; }
        }
        /// <summary>How the arrow stands by the button (as the root tool of the key has it).</summary>
        public DropDownArrowStyle DropDownArrowStyle
        {
            get { PopupControlContainerTool root = Root; return root != null ? root.DropDownArrowStyle : m_dropDownArrowStyle; }
            set { m_dropDownArrowStyle = value; }
        }

        private Control m_control;
        private DropDownArrowStyle m_dropDownArrowStyle;

        private PopupControlContainerTool Root
        {
            get { return IsRootTool || m_manager == null ? null : m_manager.Tools.Find(Key) as PopupControlContainerTool; }
        }

        private ToolStripDropDown m_dropDown;

        /// <summary>Shows the control dropped down at the mouse position.</summary>
        public void ShowPopup()
        {
            if (Control == null) return;
            ClosePopup();
            ToolStripDropDown dropDown = new ToolStripDropDown();
            dropDown.Items.Add(new ToolStripControlHost(Control));
            m_dropDown = dropDown;
            dropDown.Closed += delegate
            {
                if (m_dropDown == dropDown) m_dropDown = null;
            };
            dropDown.Show(Control.MousePosition);
        }

        /// <summary>Closes the dropped-down control.</summary>
        public void ClosePopup()
        {
            if (m_dropDown == null) return;
            ToolStripDropDown dropDown = m_dropDown;
            m_dropDown = null;
            dropDown.Close();
            // The control stays the tool's: take it back from the closed drop-down.
            foreach (ToolStripItem item in dropDown.Items)
            {
                ToolStripControlHost host = item as ToolStripControlHost;
                if (host != null && host.Control == Control) host.Control.Parent = null;
            }
        }

        internal override void OnItemClick()
        {
            if (m_manager != null && !m_manager.RaiseBeforeToolDropdown(this)) return;
            ShowPopup();
        }
        internal override void OnShared(ToolBase root)
        {
            PopupControlContainerTool r = root as PopupControlContainerTool;
            if (r != null && Control == null) Control = r.Control;
        }
        /// <summary>Makes a container tool.</summary>
        protected override ToolBase CreateInstance() { return new PopupControlContainerTool(Key); }
        /// <summary>Copies the control.</summary>
        protected override void CopyFrom(ToolBase source) { base.CopyFrom(source); Control = ((PopupControlContainerTool)source).Control; }
    }

    /// <summary>Base of the tool collections.</summary>
    public abstract class ToolsCollectionBase : IEnumerable
    {
        internal readonly List<ToolBase> m_tools = new List<ToolBase>();

        /// <summary>Number of tools.</summary>
        public int Count { get { return m_tools.Count; } }

        /// <summary>The tool at an index.</summary>
        public ToolBase this[int index] { get { return m_tools[index]; } }

        /// <summary>The tool with a key; throws when there is none.</summary>
        public ToolBase this[string key]
        {
            get
            {
                ToolBase t = Find(key);
                if (t == null) throw new KeyNotFoundException("Key not found: " + key);
                return t;
            }
        }

        /// <summary>Whether a tool with the key is in the collection.</summary>
        public bool Exists(string key) { return Find(key) != null; }

        /// <summary>Index of a tool.</summary>
        public int IndexOf(ToolBase tool) { return m_tools.IndexOf(tool); }

        /// <summary>Index of the tool with a key (-1: none).</summary>
        public int IndexOf(string key) { ToolBase t = Find(key); return t == null ? -1 : m_tools.IndexOf(t); }

        /// <summary>Whether a tool is in the collection.</summary>
        public bool Contains(ToolBase tool) { return m_tools.Contains(tool); }

        internal ToolBase Find(string key)
        {
            foreach (ToolBase t in m_tools)
                if (string.Equals(t.Key, key, StringComparison.Ordinal)) return t;
            return null;
        }

        /// <summary>Enumerates the tools.</summary>
        public IEnumerator GetEnumerator() { return m_tools.ToArray().GetEnumerator(); }
    }

    /// <summary>The root tools of a manager.</summary>
    public class RootToolsCollection : ToolsCollectionBase
    {
        private readonly UltraToolbarsManager m_manager;

        internal RootToolsCollection(UltraToolbarsManager manager) { m_manager = manager; }

        /// <summary>Adds a root tool; throws when its key is taken.</summary>
        public void Add(ToolBase tool)
        {
            if (tool == null) throw new ArgumentNullException("tool");
            if (Find(tool.Key) != null) throw new ArgumentException("A tool with this key already exists: " + tool.Key);
            tool.m_manager = m_manager;
            tool.m_owner = m_manager;
            tool.m_ownerCollection = this;
            m_tools.Add(tool);
            // A menu's instances added before it joined the manager (designer order) belong to it now.
            PopupMenuTool menu = tool as PopupMenuTool;
            if (menu != null) menu.Tools.Relink(m_manager);
            // Instances added before their root (designer order) now share its properties.
            bool shown = false;
            foreach (ToolBase instance in m_manager.AllToolInstances())
                if (instance != tool && instance.Key == tool.Key && !instance.IsRootTool)
                {
                    instance.m_manager = m_manager;
                    instance.ShareWith(tool);
                    shown = true;
                }
            // A root tool shows only through its instances: a new one changes no strip (rebuilding
            // them would close a menu that adds its items as it opens).
            if (shown) m_manager.OnToolsChanged();
        }

        /// <summary>Adds root tools.</summary>
        public void AddRange(ToolBase[] tools)
        {
            foreach (ToolBase t in tools)
                if (Find(t.Key) == null) Add(t);
        }

        /// <summary>Removes a root tool and its instances.</summary>
        public void Remove(ToolBase tool)
        {
            if (tool == null || !m_tools.Remove(tool)) return;
            foreach (UltraToolbar bar in m_manager.Toolbars)
            {
                ToolBase instance = bar.Tools.Find(tool.Key);
                if (instance != null) bar.Tools.Remove(instance);
            }
            m_manager.OnToolsChanged();
        }

        /// <summary>Removes every root tool.</summary>
        public void Clear()
        {
            m_tools.Clear();
            m_manager.OnToolsChanged();
        }
    }

    /// <summary>The tool instances of a toolbar or a popup menu.</summary>
    public class ToolsCollection : ToolsCollectionBase
    {
        private readonly object m_owner;

        internal ToolsCollection(object owner) { m_owner = owner; }

        private UltraToolbarsManager Manager
        {
            get
            {
                UltraToolbar bar = m_owner as UltraToolbar;
                if (bar != null) return bar.Manager;
                PopupMenuTool menu = m_owner as PopupMenuTool;
                return menu == null ? null : menu.ToolbarsManager;
            }
        }

        /// <summary>Adds an instance of the manager's root tool of a key and returns it.</summary>
        public ToolBase AddTool(string key)
        {
            UltraToolbarsManager manager = Manager;
            if (manager == null) throw new InvalidOperationException("The collection does not belong to a toolbars manager.");
            ToolBase root = manager.Tools[key];
            ToolBase instance = (ToolBase)root.Clone();
            Attach(instance, manager);
            instance.ShareWith(root);
            m_tools.Add(instance);
            Changed(manager);
            return instance;
        }

        /// <summary>Adds instances of the root tools of keys.</summary>
        public void AddToolRange(string[] keys)
        {
            foreach (string key in keys) AddTool(key);
        }

        /// <summary>Adds a tool instance (linked to its root when the manager has it).</summary>
        public void Add(ToolBase tool)
        {
            UltraToolbarsManager manager = Manager;
            Attach(tool, manager);
            if (manager != null)
            {
                ToolBase root = manager.Tools.Find(tool.Key);
                if (root != null) tool.ShareWith(root);
            }
            m_tools.Add(tool);
            Changed(manager);
        }

        /// <summary>Adds tool instances.</summary>
        public void AddRange(ToolBase[] tools)
        {
            foreach (ToolBase t in tools) Add(t);
        }

        /// <summary>Inserts an instance of the root tool of a key.</summary>
        public ToolBase InsertTool(int index, string key)
        {
            ToolBase t = AddTool(key);
            m_tools.Remove(t);
            m_tools.Insert(Math.Min(index, m_tools.Count), t);
            return t;
        }

        /// <summary>Removes an instance.</summary>
        public void Remove(ToolBase tool)
        {
            if (m_tools.Remove(tool))
            {
                Changed(Manager);
            }
        }

        /// <summary>Removes the instance at an index.</summary>
        public void RemoveAt(int index) { Remove(m_tools[index]); }

        /// <summary>Removes every instance.</summary>
        public void Clear()
        {
            m_tools.Clear();
            Changed(Manager);
        }

        /// <summary>
        /// Redraws the strips when a toolbar's tools change; a menu's items are made each time it opens.
        /// </summary>
        private void Changed(UltraToolbarsManager manager)
        {
            if (manager != null && m_owner is UltraToolbar) manager.OnToolsChanged();
        }

        private void Attach(ToolBase tool, UltraToolbarsManager manager)
        {
            tool.m_manager = manager;
            tool.m_owner = m_owner;
            tool.m_ownerCollection = this;
        }

        /// <summary>Links instances added before the collection's owner joined a manager.</summary>
        internal void Relink(UltraToolbarsManager manager)
        {
            foreach (ToolBase t in m_tools)
            {
                t.m_manager = manager;
                ToolBase root = manager.Tools.Find(t.Key);
                if (root != null && root != t) t.ShareWith(root);
                PopupMenuTool menu = t as PopupMenuTool;
                if (menu != null) menu.Tools.Relink(manager);
            }
        }
    }

    /// <summary>A set of state buttons of which one is down at a time.</summary>
    public class OptionSet
    {
        /// <summary>A set with a key.</summary>
        public OptionSet(string key) { Key = key; }
        /// <summary>The key.</summary>
        public string Key { get; private set; }
        /// <summary>Whether every button of the set may be up.</summary>
        public bool AllowAllUp { get; set; } = true;
    }

    /// <summary>The option sets of a manager.</summary>
    public class OptionSetsCollection : IEnumerable
    {
        private readonly List<OptionSet> m_sets = new List<OptionSet>();
        /// <summary>Adds a set.</summary>
        public OptionSet Add(OptionSet set) { m_sets.Add(set); return set; }
        /// <summary>Adds a set with a key.</summary>
        public OptionSet Add(string key) { return Add(new OptionSet(key)); }
        /// <summary>Number of sets.</summary>
        public int Count { get { return m_sets.Count; } }
        /// <summary>The set with a key.</summary>
        public OptionSet this[string key] { get { OptionSet s = Find(key); if (s == null) throw new KeyNotFoundException(key); return s; } }
        /// <summary>Whether a set with the key exists.</summary>
        public bool Exists(string key) { return Find(key) != null; }
        internal OptionSet Find(string key) { return m_sets.Find(s => s.Key == key); }
        /// <summary>Enumerates the sets.</summary>
        public IEnumerator GetEnumerator() { return m_sets.GetEnumerator(); }
    }

    /// <summary>Arguments of events about a tool.</summary>
    public class ToolEventArgs : EventArgs
    {
        /// <summary>Arguments for a tool.</summary>
        public ToolEventArgs(ToolBase tool) { Tool = tool; }
        /// <summary>The tool.</summary>
        public ToolBase Tool { get; private set; }
    }

    /// <summary>Handler of tool events.</summary>
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);

    /// <summary>Arguments of a click on a tool.</summary>
    public class ToolClickEventArgs : ToolEventArgs
    {
        /// <summary>Arguments for a tool.</summary>
        public ToolClickEventArgs(ToolBase tool, ListToolItem listToolItem) : base(tool) { ListToolItem = listToolItem; }
        /// <summary>The list item clicked (null: none).</summary>
        public ListToolItem ListToolItem { get; private set; }
    }

    /// <summary>An item of a list tool.</summary>
    public class ListToolItem
    {
        /// <summary>The key.</summary>
        public string Key { get; set; }
    }

    /// <summary>Handler of tool clicks.</summary>
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    /// <summary>Arguments before a tool drops down; setting Cancel keeps it closed.</summary>
    public class BeforeToolDropdownEventArgs : ToolEventArgs
    {
        /// <summary>Arguments for a tool.</summary>
        public BeforeToolDropdownEventArgs(ToolBase tool) : base(tool) { }
        /// <summary>Whether to keep it closed.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>Handler before a tool drops down.</summary>
    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

    /// <summary>Arguments of a key press in a tool.</summary>
    public class ToolKeyPressEventArgs : ToolEventArgs
    {
        private readonly KeyPressEventArgs m_args;
        /// <summary>Arguments for a tool and a key.</summary>
        public ToolKeyPressEventArgs(ToolBase tool, KeyPressEventArgs args) : base(tool) { m_args = args; }
        /// <summary>The character.</summary>
        public char KeyChar { get { return m_args.KeyChar; } set { m_args.KeyChar = value; } }
        /// <summary>Whether the press is handled.</summary>
        public bool Handled { get { return m_args.Handled; } set { m_args.Handled = value; } }
    }

    /// <summary>Handler of key presses in tools.</summary>
    public delegate void ToolKeyPressEventHandler(object sender, ToolKeyPressEventArgs e);

    /// <summary>Arguments after a tool leaves edit mode.</summary>
    public class AfterToolExitEditModeEventArgs : ToolEventArgs
    {
        /// <summary>Arguments for a tool.</summary>
        public AfterToolExitEditModeEventArgs(ToolBase tool) : base(tool) { }
    }

    /// <summary>Handler after a tool leaves edit mode.</summary>
    public delegate void AfterToolExitEditModeEventHandler(object sender, AfterToolExitEditModeEventArgs e);
}
