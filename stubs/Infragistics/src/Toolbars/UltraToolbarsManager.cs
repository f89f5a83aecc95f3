// Stand-in for the third-party toolbars/menus component (namespace Infragistics.Win.UltraWinToolbars): the
// manager, its toolbars and the dock areas that show them. The manager draws each toolbar as a Windows Forms
// tool strip (the main menu bar as a menu strip) in the dock area of its side within DockWithinContainer,
// raises ToolClick with the clicked tool, and keeps Tools[key], Toolbars[key] and option sets.
// Written from the program's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>Where a toolbar stands.</summary>
    public enum DockedPosition { Top = 0, Bottom = 1, Left = 2, Right = 3, Floating = 4 }

    /// <summary>Customizations allowed at run time.</summary>
    [Flags]
    public enum RuntimeCustomizationOptions { None = 0, AllowCustomizeDialog = 1, AllowAltClickToolDragging = 2, AllowImageEditing = 4, AllowToolbarCustomization = 8, Default = 15 }

    /// <summary>Look of the toolbars.</summary>
    public enum ToolbarStyle { Default = 0, Office2000 = 1, OfficeXP = 2, Office2003 = 3, VisualStudio2005 = 4, Office2007 = 5, Office = 6 }

    /// <summary>Settings of a toolbar or of all toolbars.</summary>
    public class ToolbarSettings
    {
        /// <summary>Whether the toolbar may be customized.</summary>
        public DefaultableBoolean AllowCustomize { get; set; }
        /// <summary>Whether the toolbar may be hidden.</summary>
        public DefaultableBoolean AllowHiding { get; set; }
        /// <summary>Whether the toolbar may float.</summary>
        public DefaultableBoolean AllowFloating { get; set; }
        /// <summary>Whether the toolbar may dock at the top.</summary>
        public DefaultableBoolean AllowDockTop { get; set; }
        /// <summary>Whether the toolbar may dock at the bottom.</summary>
        public DefaultableBoolean AllowDockBottom { get; set; }
        /// <summary>Whether the toolbar may dock at the left.</summary>
        public DefaultableBoolean AllowDockLeft { get; set; }
        /// <summary>Whether the toolbar may dock at the right.</summary>
        public DefaultableBoolean AllowDockRight { get; set; }
        /// <summary>Appearance.</summary>
        public Appearance Appearance { get; } = new Appearance();
    }

    /// <summary>A toolbar (or the main menu bar) of a manager: a row of tool instances.</summary>
    public class UltraToolbar
    {
        private readonly string m_key;
        private readonly ToolsCollection m_tools;
        private bool m_visible = true;
        private DockedPosition m_dockedPosition = DockedPosition.Top;
        private string m_text = string.Empty;
        internal UltraToolbarsManager m_manager;
        internal ToolStrip m_strip;

        /// <summary>A toolbar with a key.</summary>
        public UltraToolbar(string key)
        {
            m_key = key ?? string.Empty;
            m_tools = new ToolsCollection(this);
        }

        /// <summary>The key.</summary>
        public string Key { get { return m_key; } }
        /// <summary>The manager (null until added).</summary>
        public UltraToolbarsManager ToolbarsManager { get { return m_manager; } }
        internal UltraToolbarsManager Manager { get { return m_manager; } }
        /// <summary>The tool instances.</summary>
        public ToolsCollection Tools { get { return m_tools; } }
        /// <summary>The tool instances (as the designer adds them).</summary>
        public ToolsCollection NonInheritedTools { get { return m_tools; } }
        /// <summary>Caption.</summary>
        public string Text { get { return m_text; } set { m_text = value ?? string.Empty; Changed(); } }
        /// <summary>Whether the toolbar is shown.</summary>
        public bool Visible { get { return m_visible; } set { if (m_visible != value) { m_visible = value; Changed(); } } }
        /// <summary>Where the toolbar stands.</summary>
        public DockedPosition DockedPosition { get { return m_dockedPosition; } set { if (m_dockedPosition != value) { m_dockedPosition = value; Changed(); } } }
        /// <summary>Row within its dock area.</summary>
        public int DockedRow { get; set; }
        /// <summary>Column within its row.</summary>
        public int DockedColumn { get; set; }
        /// <summary>Location when floating.</summary>
        public Point FloatingLocation { get; set; }
        /// <summary>Size when floating.</summary>
        public Size FloatingSize { get; set; }
        /// <summary>Whether this is the main menu bar.</summary>
        public bool IsMainMenuBar { get; set; }
        /// <summary>Whether the toolbar is listed in the toolbars list.</summary>
        public bool ShowInToolbarList { get; set; } = true;
        /// <summary>Settings.</summary>
        public ToolbarSettings Settings { get; } = new ToolbarSettings();
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>Index in the manager's toolbars.</summary>
        public int Index { get { return m_manager == null ? -1 : m_manager.Toolbars.IndexOf(this); } }

        private void Changed() { if (m_manager != null) m_manager.OnToolsChanged(); }

        /// <summary>The key.</summary>
        public override string ToString() { return m_key; }
    }

    /// <summary>The toolbars of a manager.</summary>
    public class ToolbarsCollection : IEnumerable
    {
        private readonly UltraToolbarsManager m_manager;
        private readonly List<UltraToolbar> m_bars = new List<UltraToolbar>();

        internal ToolbarsCollection(UltraToolbarsManager manager) { m_manager = manager; }

        /// <summary>Number of toolbars.</summary>
        public int Count { get { return m_bars.Count; } }
        /// <summary>The toolbar at an index.</summary>
        public UltraToolbar this[int index] { get { return m_bars[index]; } }
        /// <summary>The toolbar with a key; throws when there is none.</summary>
        public UltraToolbar this[string key]
        {
            get
            {
                UltraToolbar bar = m_bars.Find(b => b.Key == key);
                if (bar == null) throw new KeyNotFoundException("Key not found: " + key);
                return bar;
            }
        }
        /// <summary>Whether a toolbar with the key exists.</summary>
        public bool Exists(string key) { return m_bars.Exists(b => b.Key == key); }
        /// <summary>Index of a toolbar.</summary>
        public int IndexOf(UltraToolbar bar) { return m_bars.IndexOf(bar); }

        /// <summary>Adds a toolbar; throws when its key is taken.</summary>
        public int Add(UltraToolbar bar)
        {
            if (Exists(bar.Key)) throw new ArgumentException("A toolbar with this key already exists: " + bar.Key);
            bar.m_manager = m_manager;
            bar.Tools.Relink(m_manager);
            m_bars.Add(bar);
            m_manager.OnToolsChanged();
            return m_bars.Count - 1;
        }

        /// <summary>Adds a new toolbar with a key and returns it.</summary>
        public UltraToolbar AddToolbar(string key)
        {
            UltraToolbar bar = new UltraToolbar(key);
            Add(bar);
            return bar;
        }

        /// <summary>Adds toolbars.</summary>
        public void AddRange(UltraToolbar[] bars) { foreach (UltraToolbar b in bars) Add(b); }

        /// <summary>Removes a toolbar.</summary>
        public void Remove(UltraToolbar bar)
        {
            if (m_bars.Remove(bar)) { bar.m_manager = null; m_manager.OnToolsChanged(); }
        }

        /// <summary>Removes every toolbar.</summary>
        public void Clear()
        {
            foreach (UltraToolbar b in m_bars) b.m_manager = null;
            m_bars.Clear();
            m_manager.OnToolsChanged();
        }

        /// <summary>Enumerates the toolbars.</summary>
        public IEnumerator GetEnumerator() { return m_bars.ToArray().GetEnumerator(); }
    }

    /// <summary>Switches a component's events on and off.</summary>
    public class EventManagerBase
    {
        /// <summary>Whether the component raises events.</summary>
        public bool AllEventsEnabled { get; set; } = true;
    }

    /// <summary>The events switch of a toolbars manager.</summary>
    public class ToolbarsManagerEventManager : EventManagerBase
    {
    }

    /// <summary>
    /// Keeps the tools and toolbars of a container (a form or a panel) and shows them: each visible toolbar
    /// becomes a tool strip in the dock area of its side.
    /// </summary>
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private readonly RootToolsCollection m_tools;
        private readonly ToolbarsCollection m_toolbars;
        private readonly OptionSetsCollection m_optionSets = new OptionSetsCollection();
        private readonly ToolbarsManagerEventManager m_eventManager = new ToolbarsManagerEventManager();
        private readonly List<UltraToolbarsDockArea> m_dockAreas = new List<UltraToolbarsDockArea>();
        private Control m_container;
        private int m_initializing;
        private bool m_dirty;

        /// <summary>A manager.</summary>
        public UltraToolbarsManager()
        {
            m_tools = new RootToolsCollection(this);
            m_toolbars = new ToolbarsCollection(this);
        }

        /// <summary>A manager in a container of components.</summary>
        public UltraToolbarsManager(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        /// <summary>The root tools.</summary>
        public RootToolsCollection Tools { get { return m_tools; } }
        /// <summary>The toolbars.</summary>
        public ToolbarsCollection Toolbars { get { return m_toolbars; } }
        /// <summary>The option sets.</summary>
        public OptionSetsCollection OptionSets { get { return m_optionSets; } }
        /// <summary>The events switch.</summary>
        public ToolbarsManagerEventManager EventManager { get { return m_eventManager; } }
        /// <summary>Settings of every toolbar.</summary>
        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();

        /// <summary>The container whose edges hold the toolbars.</summary>
        public Control DockWithinContainer
        {
            get { return m_container; }
            set { m_container = value; OnToolsChanged(); }
        }
        /// <summary>The container's base type (designer information).</summary>
        public Type DockWithinContainerBaseType { get; set; }
        /// <summary>Designer information.</summary>
        public int DesignerFlags { get; set; }
        /// <summary>Color drawn transparent in tool images.</summary>
        public Color ImageTransparentColor { get; set; }
        /// <summary>Images of the tools (an image index in an appearance refers to these).</summary>
        public ImageList ImageListSmall { get; set; }
        /// <summary>Customizations allowed.</summary>
        public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }
        /// <summary>Delay before menus show all their tools.</summary>
        public int ShowFullMenusDelay { get; set; }
        /// <summary>Whether toolbars show the quick-customize button.</summary>
        public bool ShowQuickCustomizeButton { get; set; }
        /// <summary>Whether tooltips show shortcuts.</summary>
        public bool ShowShortcutsInToolTips { get; set; }
        /// <summary>Look.</summary>
        public ToolbarStyle Style { get; set; }
        /// <summary>Whether toolbars are locked in place.</summary>
        public bool LockToolbars { get; set; }
        /// <summary>Whether MDI children's toolbars merge into this one.</summary>
        public bool MdiMergeable { get; set; }

        /// <summary>Raised when a tool is clicked (and when a state button changes).</summary>
        public event ToolClickEventHandler ToolClick;
        /// <summary>Raised before a popup menu drops down.</summary>
        public event BeforeToolDropdownEventHandler BeforeToolDropdown;
        /// <summary>Raised on a key press in a tool.</summary>
        public event ToolKeyPressEventHandler ToolKeyPress;
        /// <summary>Raised after a tool leaves edit mode.</summary>
        public event AfterToolExitEditModeEventHandler AfterToolExitEditMode;
        /// <summary>Raised when a combo or text tool's value changes.</summary>
        public event ToolEventHandler ToolValueChanged;

        internal void RaiseToolClick(ToolBase tool)
        {
            if (ToolClick != null && m_eventManager.AllEventsEnabled)
                ToolClick(this, new ToolClickEventArgs(tool, null));
        }

        internal bool RaiseBeforeToolDropdown(ToolBase tool)
        {
            if (BeforeToolDropdown == null || !m_eventManager.AllEventsEnabled) return true;
            BeforeToolDropdownEventArgs e = new BeforeToolDropdownEventArgs(tool);
            BeforeToolDropdown(this, e);
            return !e.Cancel;
        }

        internal void RaiseToolKeyPress(ToolBase tool, KeyPressEventArgs args)
        {
            if (ToolKeyPress != null && m_eventManager.AllEventsEnabled)
                ToolKeyPress(this, new ToolKeyPressEventArgs(tool, args));
        }

        internal void RaiseAfterToolExitEditMode(ToolBase tool)
        {
            if (AfterToolExitEditMode != null && m_eventManager.AllEventsEnabled)
                AfterToolExitEditMode(this, new AfterToolExitEditModeEventArgs(tool));
            if (ToolValueChanged != null && m_eventManager.AllEventsEnabled)
                ToolValueChanged(this, new ToolEventArgs(tool));
        }

        /// <summary>Every tool: root tools, toolbar instances and menu instances.</summary>
        internal IEnumerable<ToolBase> AllToolInstances()
        {
            List<ToolBase> all = new List<ToolBase>();
            HashSet<ToolsCollectionBase> seen = new HashSet<ToolsCollectionBase>();
            Collect(m_tools, all, seen);
            foreach (UltraToolbar bar in m_toolbars) Collect(bar.Tools, all, seen);
            return all;
        }

        private static void Collect(ToolsCollectionBase tools, List<ToolBase> all, HashSet<ToolsCollectionBase> seen)
        {
            if (!seen.Add(tools)) return;
            foreach (ToolBase t in tools.m_tools)
            {
                all.Add(t);
                PopupMenuTool menu = t as PopupMenuTool;
                if (menu != null) Collect(menu.Tools, all, seen);
            }
        }

        /// <summary>The popup menu given to a control as its context menu (null: none).</summary>
        public PopupMenuTool GetContextMenuUltra(Control control)
        {
            ContextMenuStrip strip = control == null ? null : control.ContextMenuStrip;
            return strip == null ? null : strip.Tag as PopupMenuTool;
        }

        /// <summary>Gives a control a popup menu of this manager as its context menu.</summary>
        public void SetContextMenuUltra(Control control, string key)
        {
            if (control == null) return;
            if (string.IsNullOrEmpty(key)) { control.ContextMenuStrip = null; return; }
            PopupMenuTool menu = (PopupMenuTool)m_tools[key];
            ContextMenuStrip strip = new ContextMenuStrip();
            strip.Tag = menu;
            strip.Opening += delegate(object s, CancelEventArgs e)
            {
                if (!RaiseBeforeToolDropdown(menu)) { e.Cancel = true; return; }
                strip.Items.Clear();
                ToolStripBuilder.FillDropDown(menu, strip.Items);
                e.Cancel = strip.Items.Count == 0;
            };
            strip.Items.Add(new ToolStripSeparator());
            control.ContextMenuStrip = strip;
        }

        /// <summary>
        /// Reads a toolbar layout written in this stand-in's format:
        /// <c>&lt;ToolbarsLayout&gt;&lt;Toolbar key="..." visible="true" position="Top" row="0" column="0"/&gt;...&lt;/ToolbarsLayout&gt;</c>.
        /// Toolbars of other keys and a layout it cannot read leave the toolbars as they are.
        /// </summary>
        public void LoadFromXml(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            try { doc.Load(stream); }
            catch (XmlException) { return; }
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "ToolbarsLayout") return;
            foreach (XmlNode node in doc.DocumentElement.SelectNodes("Toolbar"))
            {
                XmlAttribute key = node.Attributes["key"];
                if (key == null || !m_toolbars.Exists(key.Value)) continue;
                UltraToolbar bar = m_toolbars[key.Value];
                XmlAttribute a;
                bool b;
                int i;
                if ((a = node.Attributes["visible"]) != null && bool.TryParse(a.Value, out b)) bar.Visible = b;
                if ((a = node.Attributes["position"]) != null && Enum.IsDefined(typeof(DockedPosition), a.Value)) bar.DockedPosition = (DockedPosition)Enum.Parse(typeof(DockedPosition), a.Value);
                if ((a = node.Attributes["row"]) != null && int.TryParse(a.Value, out i)) bar.DockedRow = i;
                if ((a = node.Attributes["column"]) != null && int.TryParse(a.Value, out i)) bar.DockedColumn = i;
            }
        }

        /// <summary>Reads a toolbar layout from a file.</summary>
        public void LoadFromXml(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName)) LoadFromXml(stream);
        }

        /// <summary>Writes the toolbar layout (see <see cref="LoadFromXml(Stream)"/>).</summary>
        public void SaveAsXml(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ToolbarsLayout");
            doc.AppendChild(root);
            foreach (UltraToolbar bar in m_toolbars)
            {
                XmlElement e = doc.CreateElement("Toolbar");
                e.SetAttribute("key", bar.Key);
                e.SetAttribute("visible", bar.Visible ? "true" : "false");
                e.SetAttribute("position", bar.DockedPosition.ToString());
                e.SetAttribute("row", bar.DockedRow.ToString());
                e.SetAttribute("column", bar.DockedColumn.ToString());
                root.AppendChild(e);
            }
            doc.Save(stream);
        }

        void ISupportInitialize.BeginInit() { m_initializing++; }

        void ISupportInitialize.EndInit()
        {
            if (m_initializing > 0) m_initializing--;
            if (m_initializing == 0) OnToolsChanged();
        }

        internal void RegisterDockArea(UltraToolbarsDockArea area)
        {
            if (!m_dockAreas.Contains(area)) m_dockAreas.Add(area);
            OnToolsChanged();
        }

        internal void UnregisterDockArea(UltraToolbarsDockArea area) { m_dockAreas.Remove(area); }

        internal void OnToolsChanged()
        {
            m_dirty = true;
            if (m_initializing > 0) return;
            Control c = m_container;
            if (c != null && c.IsHandleCreated && !c.IsDisposed)
            {
                try { c.BeginInvoke((MethodInvoker)delegate { if (m_dirty) Refresh(); }); }
                catch (InvalidOperationException) { Refresh(); }
            }
            else if (c != null && !m_waitingForHandle)
            {
                // Tools added before the container is shown are drawn once, when it is created.
                m_waitingForHandle = true;
                c.HandleCreated += OnContainerHandleCreated;
            }
        }

        private bool m_waitingForHandle;

        private void OnContainerHandleCreated(object sender, EventArgs e)
        {
            ((Control)sender).HandleCreated -= OnContainerHandleCreated;
            m_waitingForHandle = false;
            if (m_dirty) Refresh();
        }

        /// <summary>Rebuilds the tool strips of every toolbar.</summary>
        public void Refresh()
        {
            m_dirty = false;
            if (m_initializing > 0 || m_container == null || m_container.IsDisposed) return;
            foreach (DockedPosition side in new[] { DockedPosition.Top, DockedPosition.Bottom, DockedPosition.Left, DockedPosition.Right })
            {
                List<UltraToolbar> bars = new List<UltraToolbar>();
                foreach (UltraToolbar bar in m_toolbars)
                {
                    DockedPosition position = bar.DockedPosition == DockedPosition.Floating ? DockedPosition.Top : bar.DockedPosition;
                    if (bar.Visible && position == side) bars.Add(bar);
                }
                bars.Sort((a, b) => a.DockedRow != b.DockedRow ? a.DockedRow.CompareTo(b.DockedRow) : a.DockedColumn.CompareTo(b.DockedColumn));
                UltraToolbarsDockArea area = m_dockAreas.Find(d => d.DockedPosition == side && !d.IsDisposed);
                if (area == null)
                {
                    if (bars.Count == 0) continue;
                    area = new UltraToolbarsDockArea();
                    area.DockedPosition = side;
                    area.ToolbarsManager = this;
                    m_container.Controls.Add(area);
                }
                area.ShowToolbars(bars);
            }
        }

        /// <summary>Removes the strips.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (UltraToolbarsDockArea area in m_dockAreas.ToArray())
                    area.ShowToolbars(new List<UltraToolbar>());
            base.Dispose(disposing);
        }
    }

    /// <summary>An edge of a container that holds a manager's toolbars.</summary>
    public class UltraToolbarsDockArea : Control
    {
        private UltraToolbarsManager m_manager;
        private DockedPosition m_position = DockedPosition.Top;
        private readonly List<ToolStrip> m_strips = new List<ToolStrip>();

        /// <summary>An empty dock area.</summary>
        public UltraToolbarsDockArea()
        {
            Dock = DockStyle.Top;
            Size = new Size(0, 0);
        }

        /// <summary>The manager whose toolbars stand here.</summary>
        public UltraToolbarsManager ToolbarsManager
        {
            get { return m_manager; }
            set
            {
                if (m_manager == value) return;
                if (m_manager != null) m_manager.UnregisterDockArea(this);
                m_manager = value;
                if (m_manager != null) m_manager.RegisterDockArea(this);
            }
        }

        /// <summary>The side.</summary>
        public DockedPosition DockedPosition
        {
            get { return m_position; }
            set
            {
                m_position = value;
                switch (value)
                {
                    case DockedPosition.Bottom: Dock = DockStyle.Bottom; break;
                    case DockedPosition.Left: Dock = DockStyle.Left; break;
                    case DockedPosition.Right: Dock = DockStyle.Right; break;
                    default: Dock = DockStyle.Top; break;
                }
            }
        }

        private bool Vertical { get { return m_position == DockedPosition.Left || m_position == DockedPosition.Right; } }

        internal void ShowToolbars(List<UltraToolbar> bars)
        {
            SuspendLayout();
            foreach (ToolStrip s in m_strips)
            {
                Controls.Remove(s);
                s.Dispose();
            }
            m_strips.Clear();
            // Added in reverse: the last control docked first stands outermost.
            for (int i = bars.Count - 1; i >= 0; i--)
            {
                ToolStrip strip = ToolStripBuilder.Build(bars[i], Vertical);
                strip.Dock = Vertical ? DockStyle.Left : DockStyle.Top;
                m_strips.Add(strip);
                Controls.Add(strip);
            }
            ResumeLayout(true);
            FitSize();
        }

        private void FitSize()
        {
            int extent = 0;
            foreach (ToolStrip s in m_strips)
                extent += Vertical ? s.PreferredSize.Width : s.PreferredSize.Height;
            if (Vertical) Width = extent; else Height = extent;
        }

        /// <summary>Forgets the manager.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && m_manager != null) m_manager.UnregisterDockArea(this);
            base.Dispose(disposing);
        }
    }

    /// <summary>Makes Windows Forms tool strip items for tools.</summary>
    internal static class ToolStripBuilder
    {
        internal static ToolStrip Build(UltraToolbar bar, bool vertical)
        {
            ToolStrip strip = bar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
            strip.Tag = bar;
            strip.Text = bar.Text;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.LayoutStyle = vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
            bar.m_strip = strip;
            AddItems(bar.Tools, strip.Items, !bar.IsMainMenuBar, bar.IsMainMenuBar);
            return strip;
        }

        internal static void FillDropDown(PopupMenuTool menu, ToolStripItemCollection items)
        {
            AddItems(menu.Tools, items, false, true);
        }

        private static void AddItems(ToolsCollection tools, ToolStripItemCollection items, bool onToolbar, bool inMenu)
        {
            bool any = false;
            foreach (ToolBase tool in tools)
            {
                foreach (ToolStripItem old in tool.m_items.ToArray())
                    if (old.IsDisposed || old.Owner == null) tool.m_items.Remove(old);
                if (tool.IsFirstInGroupResolved && any)
                    items.Add(new ToolStripSeparator());
                ToolStripItem item = Create(tool, onToolbar, inMenu);
                items.Add(item);
                any = true;
            }
        }

        private static ToolStripItem Create(ToolBase tool, bool onToolbar, bool inMenu)
        {
            ToolStripItem item;
            if (tool is PopupMenuTool)
            {
                PopupMenuTool menu = (PopupMenuTool)tool;
                ToolStripDropDownItem dd = onToolbar ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
                dd.DropDownItems.Add(new ToolStripSeparator()); // makes the item a drop-down
                dd.DropDownOpening += delegate
                {
                    dd.DropDownItems.Clear();
                    if (tool.ToolbarsManager != null && !tool.ToolbarsManager.RaiseBeforeToolDropdown(tool)) return;
                    FillDropDown(menu, dd.DropDownItems);
                };
                item = dd;
            }
            else if (onToolbar && tool is PopupControlContainerTool && ((PopupControlContainerTool)tool).DropDownArrowStyle == DropDownArrowStyle.Segmented)
            {
                // Segmented: the button is clicked (ToolClick), the arrow drops the control down.
                ToolStripSplitButton split = new ToolStripSplitButton();
                split.ButtonClick += delegate { if (tool.ToolbarsManager != null) tool.ToolbarsManager.RaiseToolClick(tool); };
                split.DropDownItems.Add(new ToolStripSeparator()); // makes the arrow drop down
                split.DropDown.Opening += delegate(object sender, CancelEventArgs e) { e.Cancel = true; tool.OnItemClick(); };
                item = split;
            }
            else if (tool is ComboBoxTool)
            {
                ComboBoxTool combo = (ComboBoxTool)tool;
                ToolStripComboBox box = new ToolStripComboBox();
                box.DropDownStyle = ComboBoxStyle.DropDownList;
                box.SelectedIndexChanged += delegate
                {
                    if (box.Tag is bool && (bool)box.Tag) return; // being filled
                    if (box.SelectedIndex != combo.SelectedIndex) combo.SelectedIndex = box.SelectedIndex;
                };
                item = box;
            }
            else if (tool is TextBoxTool)
            {
                TextBoxTool text = (TextBoxTool)tool;
                ToolStripTextBox box = new ToolStripTextBox();
                box.KeyPress += delegate(object s, KeyPressEventArgs e)
                {
                    text.RaiseKeyPress(e);
                    if (tool.ToolbarsManager != null) tool.ToolbarsManager.RaiseToolKeyPress(tool, e);
                };
                box.Leave += delegate
                {
                    text.SetTextFromUser(box.Text);
                    text.RaiseExitEditMode();
                    if (tool.ToolbarsManager != null) tool.ToolbarsManager.RaiseAfterToolExitEditMode(tool);
                };
                item = box;
            }
            else if (inMenu)
            {
                item = new ToolStripMenuItem();
                item.Click += delegate { tool.OnItemClick(); };
            }
            else
            {
                item = new ToolStripButton();
                item.Click += delegate { tool.OnItemClick(); };
            }
            item.Tag = tool;
            item.Name = tool.Key;
            tool.m_items.Add(item);
            item.Disposed += delegate { tool.m_items.Remove(item); };
            Update(tool, item);
            return item;
        }

        /// <summary>Brings an item up to date with its tool.</summary>
        internal static void Update(ToolBase tool, ToolStripItem item)
        {
            if (item.IsDisposed) return;
            bool inMenu = item is ToolStripMenuItem && !(item.Owner is MenuStrip);
            string caption = tool.CaptionResolved ?? string.Empty;
            item.Text = caption;
            item.ToolTipText = tool.ToolTipTextResolved;
            item.Enabled = tool.EnabledResolved;
            item.Visible = tool.VisibleResolved;
            Image image = tool.SharedProps.AppearancesSmall.Appearance.GetImage(tool.ToolbarsManager == null ? null : tool.ToolbarsManager.ImageListSmall);
            item.Image = image;
            ToolDisplayStyle style = tool.InstanceProps.DisplayStyle != ToolDisplayStyle.Default ? tool.InstanceProps.DisplayStyle : tool.SharedProps.DisplayStyle;
            if (inMenu || style == ToolDisplayStyle.TextOnlyAlways || image == null)
                item.DisplayStyle = style == ToolDisplayStyle.TextOnlyAlways ? ToolStripItemDisplayStyle.Text : (image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText);
            else
                item.DisplayStyle = style == ToolDisplayStyle.ImageAndText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
            if (item.DisplayStyle == ToolStripItemDisplayStyle.Image && string.IsNullOrEmpty(item.ToolTipText))
                item.ToolTipText = caption.Replace("&", string.Empty);

            StateButtonTool state = tool as StateButtonTool;
            if (state != null)
            {
                ToolStripMenuItem mi = item as ToolStripMenuItem;
                if (mi != null) mi.Checked = state.Checked;
                ToolStripButton b = item as ToolStripButton;
                if (b != null) b.Checked = state.Checked;
            }
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null && tool.ShortcutResolved != Shortcut.None)
            {
                try { menuItem.ShortcutKeys = (Keys)tool.ShortcutResolved; }
                catch (InvalidEnumArgumentException) { }
            }
            ComboBoxTool combo = tool as ComboBoxTool;
            ToolStripComboBox box = item as ToolStripComboBox;
            if (combo != null && box != null)
            {
                box.Tag = true;
                box.Items.Clear();
                foreach (ValueListItem v in combo.ValueList.ValueListItems) box.Items.Add(v.DisplayText);
                box.SelectedIndex = combo.SelectedIndex < box.Items.Count ? combo.SelectedIndex : -1;
                int width = tool.WidthResolved;
                if (width > 0) box.Width = width;
                box.Tag = false;
            }
            TextBoxTool text = tool as TextBoxTool;
            ToolStripTextBox tb = item as ToolStripTextBox;
            if (text != null && tb != null && tb.Text != text.Text) tb.Text = text.Text;
        }
    }
}
