// Stand-in for the third-party docking manager (namespace Infragistics.Win.UltraWinDock). It keeps the panes
// the designer or the code describes (dock areas at the host's edges holding control panes, or groups of
// them), and shows them with Windows Forms panels: each dock area is a panel docked at its edge with a
// splitter, each pane a captioned window around its control (tabs for a tab group). Panes can be closed and
// shown again, floated in a tool window and docked back; the layout is saved and loaded in this stand-in's
// own XML format (a layout it cannot read leaves the layout as it is). Written from the program's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>Where a dock area stands.</summary>
    public enum DockedLocation { DockedLeft = 0, DockedRight = 1, DockedTop = 2, DockedBottom = 3, Floating = 4 }
    /// <summary>How a group's panes share its room.</summary>
    public enum ChildPaneStyle { HorizontalSplit = 0, VerticalSplit = 1, TabGroup = 2, SlidingGroup = 3 }
    /// <summary>How dock areas fill the host.</summary>
    public enum DockAreaLayoutStyle { Default = 0, FillContainer = 1 }
    /// <summary>What double-clicking a caption does.</summary>
    public enum PaneDoubleClickAction { Default = 0, None = 1, ToggleDockedState = 2, ToggleMaximize = 3 }
    /// <summary>Look of the drag window.</summary>
    public enum DragWindowStyle { Standard = 0, Layered = 1, LayeredWithIndicators = 2, OutlineWithIndicators = 3 }
    /// <summary>Look of the panes.</summary>
    public enum WindowStyle { Standard = 0, VisualStudio = 1, Office2003 = 2, VisualStudio2005 = 3, Office2007 = 4 }
    /// <summary>Look of the captions.</summary>
    public enum CaptionStyle { Default = 0, VisualStudio2005 = 1, Office2007 = 2 }
    /// <summary>Whether a pane is docked or floating.</summary>
    public enum DockedState { Docked = 0, Floating = 1 }
    /// <summary>Buttons of a pane's caption.</summary>
    public enum PaneButton { Close = 0, Pin = 1, Maximize = 2, Menu = 3, Minimize = 4 }
    /// <summary>Ids of the properties whose changes the manager reports.</summary>
    public enum PropertyIds { ActivePane = 0, Closed = 1, IsClosed = 2, PaneVisibility = 3, DockedState = 4, Pinned = 5, Text = 6 }

    /// <summary>Settings of a pane (Default: the manager's default settings apply).</summary>
    public class PaneSettings
    {
        /// <summary>Whether the pane may be closed.</summary>
        public DefaultableBoolean AllowClose { get; set; }
        /// <summary>Whether the pane may join a tab group.</summary>
        public DefaultableBoolean AllowDockAsTab { get; set; }
        /// <summary>Whether the pane may dock at the bottom.</summary>
        public DefaultableBoolean AllowDockBottom { get; set; }
        /// <summary>Whether the pane may dock at the left.</summary>
        public DefaultableBoolean AllowDockLeft { get; set; }
        /// <summary>Whether the pane may dock at the right.</summary>
        public DefaultableBoolean AllowDockRight { get; set; }
        /// <summary>Whether the pane may dock at the top.</summary>
        public DefaultableBoolean AllowDockTop { get; set; }
        /// <summary>Whether the pane may be dragged.</summary>
        public DefaultableBoolean AllowDragging { get; set; }
        /// <summary>Whether the pane may float.</summary>
        public DefaultableBoolean AllowFloating { get; set; }
        /// <summary>Whether the pane may be maximized.</summary>
        public DefaultableBoolean AllowMaximize { get; set; }
        /// <summary>Whether the pane may be minimized.</summary>
        public DefaultableBoolean AllowMinimize { get; set; }
        /// <summary>Whether the pane may be pinned.</summary>
        public DefaultableBoolean AllowPin { get; set; }
        /// <summary>Whether the pane may be resized.</summary>
        public DefaultableBoolean AllowResize { get; set; }
        /// <summary>What double-clicking the caption does.</summary>
        public PaneDoubleClickAction DoubleClickAction { get; set; }
        /// <summary>Appearance of the pane.</summary>
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>Appearance of the caption.</summary>
        public Appearance CaptionAppearance { get; set; } = new Appearance();
        /// <summary>Appearance of the tab.</summary>
        public Appearance TabAppearance { get; set; } = new Appearance();
    }

    /// <summary>Base of the panes: control panes, groups and dock areas.</summary>
    public abstract class DockablePaneBase
    {
        private readonly Guid m_id;
        internal UltraDockManager m_manager;
        internal DockableGroupPane m_parent;
        private bool m_closed;
        private string m_text = string.Empty;

        /// <summary>A pane with an id.</summary>
        protected DockablePaneBase(Guid id) { m_id = id == Guid.Empty ? Guid.NewGuid() : id; }

        /// <summary>The id.</summary>
        public Guid Id { get { return m_id; } }
        /// <summary>The key.</summary>
        public string Key { get; set; }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>Settings.</summary>
        public PaneSettings Settings { get; } = new PaneSettings();
        /// <summary>Size.</summary>
        public Size Size { get; set; }
        /// <summary>The manager.</summary>
        public UltraDockManager Manager { get { return m_manager; } }
        /// <summary>The group (or dock area) holding the pane.</summary>
        public DockableGroupPane Parent { get { return m_parent; } }

        /// <summary>Caption.</summary>
        public string Text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; if (m_manager != null) m_manager.OnPaneTextChanged(this); }
        }
        /// <summary>Tab caption.</summary>
        public string TextTab { get; set; }
        /// <summary>Caption tooltip.</summary>
        public string ToolTipCaption { get; set; }
        /// <summary>Tab tooltip.</summary>
        public string ToolTipTab { get; set; }

        /// <summary>Whether the pane is closed (hidden).</summary>
        public bool Closed
        {
            get { return m_closed; }
            set
            {
                if (m_closed == value) return;
                m_closed = value;
                if (m_manager != null) m_manager.OnClosedChanged(this);
            }
        }

        /// <summary>Whether the pane shows: it and every group above it are open.</summary>
        public bool IsVisible
        {
            get
            {
                for (DockablePaneBase p = this; p != null; p = p.m_parent)
                    if (p.m_closed) return false;
                return true;
            }
        }

        /// <summary>Whether the pane is floating.</summary>
        public bool IsFloating { get { DockAreaPane area = DockAreaPane; return area != null && area.DockedLocation == DockedLocation.Floating; } }

        /// <summary>Docked or floating.</summary>
        public DockedState DockedState { get { return IsFloating ? DockedState.Floating : DockedState.Docked; } }

        /// <summary>The dock area holding the pane.</summary>
        public DockAreaPane DockAreaPane
        {
            get
            {
                for (DockablePaneBase p = this; p != null; p = p.m_parent)
                {
                    DockAreaPane area = p as DockAreaPane;
                    if (area != null) return area;
                }
                return null;
            }
        }

        /// <summary>Closes the pane.</summary>
        public void Close() { Closed = true; }

        /// <summary>Shows the pane (and the groups above it).</summary>
        public void Show()
        {
            for (DockablePaneBase p = this; p != null; p = p.m_parent) p.Closed = false;
        }

        /// <summary>Shows and activates the pane.</summary>
        public void Activate()
        {
            Show();
            if (m_manager != null) m_manager.ActivatePane(this as DockableControlPane);
        }

        /// <summary>Floats the pane in a window of its own (or docks it back).</summary>
        public void Float(bool floating)
        {
            if (m_manager != null) m_manager.SetFloating(this, floating);
        }

        /// <summary>Docks the pane back where it was docked.</summary>
        public void Dock(bool dockToParent) { Float(false); }

        /// <summary>Pins (true) the pane; this stand-in shows pinned panes only.</summary>
        public bool Pinned { get; set; } = true;

        /// <summary>The caption.</summary>
        public override string ToString() { return m_text; }
    }

    /// <summary>A pane around a control.</summary>
    public class DockableControlPane : DockablePaneBase
    {
        private Control m_control;

        /// <summary>A pane (designer form: ids of the pane, its floating parent and its docked parent).</summary>
        public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex) : base(id) { }
        /// <summary>A pane around a control.</summary>
        public DockableControlPane(Control control) : base(Guid.NewGuid()) { Control = control; }
        /// <summary>A pane with a key and caption around a control.</summary>
        public DockableControlPane(string key, string text, Control control) : base(Guid.NewGuid()) { Key = key; Text = text; Control = control; }

        /// <summary>The control.</summary>
        public Control Control
        {
            get { return m_control; }
            set
            {
                m_control = value;
                if (m_control != null && string.IsNullOrEmpty(Key)) Key = m_control.Name;
                if (m_manager != null) m_manager.Relayout();
            }
        }
        /// <summary>Bounds of the control before it was docked.</summary>
        public Rectangle OriginalControlBounds { get; set; }
        /// <summary>Whether the pane is the active pane.</summary>
        public bool IsActive { get { return m_manager != null && m_manager.ActivePane == this; } }
    }

    /// <summary>A group of panes.</summary>
    public class DockableGroupPane : DockablePaneBase
    {
        private readonly DockablePanesCollection m_panes;

        /// <summary>A group (designer form).</summary>
        public DockableGroupPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex) : base(id) { m_panes = new DockablePanesCollection(this); }
        /// <summary>A group.</summary>
        public DockableGroupPane() : this(Guid.NewGuid(), Guid.Empty, -1, Guid.Empty, -1) { }
        internal DockableGroupPane(Guid id) : base(id) { m_panes = new DockablePanesCollection(this); }

        /// <summary>The panes of the group.</summary>
        public DockablePanesCollection Panes { get { return m_panes; } }
        /// <summary>How the panes share the group's room.</summary>
        public ChildPaneStyle ChildPaneStyle { get; set; }
        /// <summary>The tab shown (tab groups).</summary>
        public int SelectedTabIndex { get; set; }
        /// <summary>Size of a dock area while another area fills the container (empty: its Size).</summary>
        public Size UnfilledSize { get; set; }
    }

    /// <summary>An area at an edge of the host (or floating) holding panes.</summary>
    public class DockAreaPane : DockableGroupPane
    {
        private DockedLocation m_location;

        /// <summary>An area at a location.</summary>
        public DockAreaPane(DockedLocation location) : this(location, Guid.NewGuid()) { }
        /// <summary>An area at a location with an id.</summary>
        public DockAreaPane(DockedLocation location, Guid id) : base(id) { m_location = location; DockedLocationOriginal = location == DockedLocation.Floating ? DockedLocation.DockedLeft : location; }

        /// <summary>Where the area stands.</summary>
        public DockedLocation DockedLocation
        {
            get { return m_location; }
            set { m_location = value; if (value != DockedLocation.Floating) DockedLocationOriginal = value; if (m_manager != null) m_manager.Relayout(); }
        }
        internal DockedLocation DockedLocationOriginal { get; set; }
        /// <summary>The area docked after this one.</summary>
        public Guid DockedBefore { get; set; }
        /// <summary>Location when floating.</summary>
        public Point FloatingLocation { get; set; }
        /// <summary>Settings of the panes of the area.</summary>
        public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();
    }

    /// <summary>The panes of a group.</summary>
    public class DockablePanesCollection : IEnumerable
    {
        private readonly DockableGroupPane m_owner;
        private readonly List<DockablePaneBase> m_panes = new List<DockablePaneBase>();

        internal DockablePanesCollection(DockableGroupPane owner) { m_owner = owner; }

        /// <summary>Number of panes.</summary>
        public int Count { get { return m_panes.Count; } }
        /// <summary>The pane at an index.</summary>
        public DockablePaneBase this[int index] { get { return m_panes[index]; } }
        /// <summary>The pane with a key.</summary>
        public DockablePaneBase this[string key] { get { return m_panes.Find(p => p.Key == key); } }
        /// <summary>Adds a pane.</summary>
        public void Add(DockablePaneBase pane)
        {
            if (pane.m_parent != null) pane.m_parent.Panes.m_panes.Remove(pane);
            pane.m_parent = m_owner;
            m_panes.Add(pane);
            if (m_owner.m_manager != null) { m_owner.m_manager.Adopt(pane); m_owner.m_manager.Relayout(); }
        }
        /// <summary>Adds panes.</summary>
        public void AddRange(DockablePaneBase[] panes) { foreach (DockablePaneBase p in panes) Add(p); }
        /// <summary>Removes a pane.</summary>
        public void Remove(DockablePaneBase pane)
        {
            if (m_panes.Remove(pane)) { pane.m_parent = null; if (m_owner.m_manager != null) m_owner.m_manager.Relayout(); }
        }
        internal List<DockablePaneBase> List { get { return m_panes; } }
        /// <summary>Enumerates the panes.</summary>
        public IEnumerator GetEnumerator() { return m_panes.ToArray().GetEnumerator(); }
    }

    /// <summary>The dock areas of a manager.</summary>
    public class DockAreasCollection : IEnumerable
    {
        private readonly UltraDockManager m_manager;
        private readonly List<DockAreaPane> m_areas = new List<DockAreaPane>();
        internal DockAreasCollection(UltraDockManager manager) { m_manager = manager; }
        /// <summary>Number of areas.</summary>
        public int Count { get { return m_areas.Count; } }
        /// <summary>The area at an index.</summary>
        public DockAreaPane this[int index] { get { return m_areas[index]; } }
        /// <summary>Adds an area.</summary>
        public void Add(DockAreaPane area)
        {
            m_areas.Add(area);
            m_manager.Adopt(area);
            m_manager.Relayout();
        }
        /// <summary>Adds areas.</summary>
        public void AddRange(DockAreaPane[] areas) { foreach (DockAreaPane a in areas) Add(a); }
        /// <summary>Adds a new area at a location holding a control and returns the control's pane.</summary>
        public DockableControlPane DockControl(Control control, DockedLocation location)
        {
            DockAreaPane area = new DockAreaPane(location);
            DockableControlPane pane = new DockableControlPane(control);
            area.Panes.Add(pane);
            Add(area);
            return pane;
        }
        /// <summary>Removes an area.</summary>
        public void Remove(DockAreaPane area) { if (m_areas.Remove(area)) m_manager.Relayout(); }
        internal List<DockAreaPane> List { get { return m_areas; } }
        /// <summary>Enumerates the areas.</summary>
        public IEnumerator GetEnumerator() { return m_areas.ToArray().GetEnumerator(); }
    }

    /// <summary>Every control pane of a manager.</summary>
    public class DockableControlPanesCollection : IEnumerable
    {
        private readonly UltraDockManager m_manager;
        internal DockableControlPanesCollection(UltraDockManager manager) { m_manager = manager; }
        /// <summary>Number of control panes.</summary>
        public int Count { get { return m_manager.AllControlPanes().Count; } }
        /// <summary>The control pane at an index.</summary>
        public DockableControlPane this[int index] { get { return m_manager.AllControlPanes()[index]; } }
        /// <summary>The control pane with a key.</summary>
        public DockableControlPane this[string key] { get { return m_manager.AllControlPanes().Find(p => p.Key == key); } }
        /// <summary>Whether a control pane with the key exists.</summary>
        public bool Exists(string key) { return this[key] != null; }
        /// <summary>Enumerates the control panes.</summary>
        public IEnumerator GetEnumerator() { return m_manager.AllControlPanes().GetEnumerator(); }
    }

    /// <summary>Arguments about a pane that the handler may cancel.</summary>
    public class CancelablePaneEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for a pane.</summary>
        public CancelablePaneEventArgs(DockablePaneBase pane) { Pane = pane; }
        /// <summary>The pane.</summary>
        public DockablePaneBase Pane { get; private set; }
    }
    /// <summary>Handler about a pane that may cancel.</summary>
    public delegate void CancelablePaneEventHandler(object sender, CancelablePaneEventArgs e);

    /// <summary>Arguments about a pane.</summary>
    public class PaneEventArgs : EventArgs
    {
        /// <summary>Arguments for a pane.</summary>
        public PaneEventArgs(DockablePaneBase pane) { Pane = pane; }
        /// <summary>The pane.</summary>
        public DockablePaneBase Pane { get; private set; }
    }
    /// <summary>Handler about a pane.</summary>
    public delegate void PaneEventHandler(object sender, PaneEventArgs e);

    /// <summary>Arguments of a click on a pane's caption button.</summary>
    public class PaneButtonEventArgs : PaneEventArgs
    {
        /// <summary>Arguments for a pane and a button.</summary>
        public PaneButtonEventArgs(DockablePaneBase pane, PaneButton button) : base(pane) { Button = button; }
        /// <summary>The button.</summary>
        public PaneButton Button { get; private set; }
    }
    /// <summary>Handler of a click on a pane's caption button.</summary>
    public delegate void PaneButtonEventHandler(object sender, PaneButtonEventArgs e);

    /// <summary>
    /// Keeps a host's dock areas and panes and shows them at the host's edges (see the top of this file).
    /// </summary>
    public class UltraDockManager : Component, ISupportInitialize
    {
        private readonly DockAreasCollection m_dockAreas;
        private readonly DockableControlPanesCollection m_controlPanes;
        private readonly List<Control> m_designerControls = new List<Control>();
        private readonly Dictionary<DockAreaPane, Control> m_areaControls = new Dictionary<DockAreaPane, Control>();
        private readonly Dictionary<DockablePaneBase, Label> m_captions = new Dictionary<DockablePaneBase, Label>();
        private readonly List<Control> m_created = new List<Control>();
        private Control m_host;
        private int m_initializing;
        private DockableControlPane m_activePane;
        private bool m_laidOut;

        /// <summary>A manager.</summary>
        public UltraDockManager()
        {
            m_dockAreas = new DockAreasCollection(this);
            m_controlPanes = new DockableControlPanesCollection(this);
        }

        /// <summary>A manager in a container of components.</summary>
        public UltraDockManager(IContainer container) : this() { if (container != null) container.Add(this); }

        /// <summary>The dock areas.</summary>
        public DockAreasCollection DockAreas { get { return m_dockAreas; } }
        /// <summary>Every control pane.</summary>
        public DockableControlPanesCollection ControlPanes { get { return m_controlPanes; } }
        /// <summary>Settings of every pane.</summary>
        public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();
        /// <summary>Whether panes may be dropped on the host.</summary>
        public bool AllowDrop { get; set; } = true;
        /// <summary>Caption look.</summary>
        public CaptionStyle CaptionStyle { get; set; }
        /// <summary>Whether unpinned tabs are compressed.</summary>
        public bool CompressUnpinnedTabs { get; set; }
        /// <summary>Drag window look.</summary>
        public DragWindowStyle DragWindowStyle { get; set; }
        /// <summary>Color drawn transparent in images.</summary>
        public Color ImageTransparentColor { get; set; }
        /// <summary>How the areas fill the host.</summary>
        public DockAreaLayoutStyle LayoutStyle { get; set; }
        /// <summary>Whether captions show a close button.</summary>
        public bool ShowCloseButton { get; set; } = true;
        /// <summary>Whether disabled buttons show.</summary>
        public bool ShowDisabledButtons { get; set; } = true;
        /// <summary>Whether captions show a menu button.</summary>
        public DefaultableBoolean ShowMenuButton { get; set; }
        /// <summary>Whether captions show a pin button.</summary>
        public bool ShowPinButton { get; set; } = true;
        /// <summary>Whether unpinned tab areas show.</summary>
        public DefaultableBoolean ShowUnpinnedTabAreas { get; set; }
        /// <summary>Whether the default context menus are used.</summary>
        public bool UseDefaultContextMenus { get; set; } = true;
        /// <summary>Pane look.</summary>
        public WindowStyle WindowStyle { get; set; }
        /// <summary>Images of panes.</summary>
        public ImageList ImageList { get; set; }

        /// <summary>The control whose edges hold the dock areas.</summary>
        public Control HostControl
        {
            get { return m_host; }
            set { m_host = value; Relayout(); }
        }

        /// <summary>Raised when a property of the manager or a pane changes.</summary>
        public event Infragistics.Win.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Raised before a pane floats or docks.</summary>
        public event CancelablePaneEventHandler BeforeToggleDockState;
        /// <summary>Raised after a caption button was clicked.</summary>
        public event PaneButtonEventHandler AfterPaneButtonClick;
        /// <summary>Raised before a pane is closed.</summary>
        public event CancelablePaneEventHandler BeforePaneButtonClick;
        /// <summary>Raised after a pane was hidden.</summary>
        public event PaneEventHandler AfterHideFlyout;

        /// <summary>The active pane (the one whose control last had the focus).</summary>
        public DockableControlPane ActivePane { get { return m_activePane; } }

        /// <summary>The pane around a control (null: none).</summary>
        public DockableControlPane PaneFromControl(Control control)
        {
            if (control == null) return null;
            return AllControlPanes().Find(p => p.Control == control);
        }

        internal List<DockableControlPane> AllControlPanes()
        {
            List<DockableControlPane> all = new List<DockableControlPane>();
            foreach (DockAreaPane area in m_dockAreas.List) Collect(area, all);
            return all;
        }

        private static void Collect(DockableGroupPane group, List<DockableControlPane> all)
        {
            foreach (DockablePaneBase p in group.Panes.List)
            {
                DockableControlPane cp = p as DockableControlPane;
                if (cp != null) all.Add(cp);
                DockableGroupPane gp = p as DockableGroupPane;
                if (gp != null) Collect(gp, all);
            }
        }

        internal void Adopt(DockablePaneBase pane)
        {
            pane.m_manager = this;
            DockableGroupPane group = pane as DockableGroupPane;
            if (group != null)
                foreach (DockablePaneBase p in group.Panes.List) Adopt(p);
        }

        internal void RegisterDesignerControl(Control control)
        {
            if (!m_designerControls.Contains(control)) m_designerControls.Add(control);
        }

        private void RaisePropertyChanged(PropChangeInfo info)
        {
            if (PropertyChanged != null) PropertyChanged(this, new Infragistics.Win.PropertyChangedEventArgs(info));
        }

        internal void OnClosedChanged(DockablePaneBase pane)
        {
            Relayout();
            PropChangeInfo closed = new PropChangeInfo(pane, PropertyIds.Closed, null);
            RaisePropertyChanged(new PropChangeInfo(this, PropertyIds.PaneVisibility, closed));
            if (pane.Closed && m_activePane != null && !m_activePane.IsVisible)
            {
                PropChangeInfo isClosed = new PropChangeInfo(pane, PropertyIds.IsClosed, null);
                m_activePane = AllControlPanes().Find(p => p.IsVisible);
                RaisePropertyChanged(new PropChangeInfo(this, PropertyIds.ActivePane, isClosed));
            }
        }

        internal void OnPaneTextChanged(DockablePaneBase pane)
        {
            // A new caption is set on the pane's label in place: a rebuild would take the pane's
            // control out from under a mouse press that is under way.
            Label caption;
            if (m_captions.TryGetValue(pane, out caption) && !caption.IsDisposed)
            {
                caption.Text = pane.Text;
                TabPage page = caption.Parent.Parent.Parent as TabPage;
                if (page != null && string.IsNullOrEmpty(pane.TextTab)) page.Text = pane.Text;
            }
            else if (m_laidOut) Relayout();
        }

        internal void ActivatePane(DockableControlPane pane)
        {
            if (pane == null) return;
            // A pane of a tab group comes to the front.
            for (Control c = pane.Control; c != null; c = c.Parent)
                if (c is TabPage && c.Parent is TabControl) ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            if (pane == m_activePane) return;
            m_activePane = pane;
            RaisePropertyChanged(new PropChangeInfo(this, PropertyIds.ActivePane, null));
        }

        internal void SetFloating(DockablePaneBase pane, bool floating)
        {
            DockAreaPane area = pane.DockAreaPane;
            if (area == null || area.IsFloating == floating) return;
            if (BeforeToggleDockState != null)
            {
                CancelablePaneEventArgs e = new CancelablePaneEventArgs(pane);
                BeforeToggleDockState(this, e);
                if (e.Cancel) return;
            }
            area.DockedLocation = floating ? DockedLocation.Floating : area.DockedLocationOriginal;
            RaisePropertyChanged(new PropChangeInfo(this, PropertyIds.DockedState, new PropChangeInfo(pane, PropertyIds.DockedState, null)));
        }

        private void OnCaptionButton(DockablePaneBase pane, PaneButton button)
        {
            if (BeforePaneButtonClick != null)
            {
                CancelablePaneEventArgs e = new CancelablePaneEventArgs(pane);
                BeforePaneButtonClick(this, e);
                if (e.Cancel) return;
            }
            if (button == PaneButton.Close) pane.Close();
            if (AfterPaneButtonClick != null) AfterPaneButtonClick(this, new PaneButtonEventArgs(pane, button));
        }

        private void OnCaptionDoubleClick(DockablePaneBase pane)
        {
            PaneDoubleClickAction action = pane.Settings.DoubleClickAction;
            DockAreaPane area = pane.DockAreaPane;
            if (action == PaneDoubleClickAction.Default && area != null) action = area.Settings.DoubleClickAction;
            if (action == PaneDoubleClickAction.Default) action = DefaultPaneSettings.DoubleClickAction;
            if (action == PaneDoubleClickAction.ToggleDockedState && Allowed(pane, s => s.AllowFloating))
                pane.Float(!pane.IsFloating);
        }

        private bool Allowed(DockablePaneBase pane, Func<PaneSettings, DefaultableBoolean> get)
        {
            for (DockablePaneBase p = pane; p != null; p = p.Parent)
            {
                DefaultableBoolean v = get(p.Settings);
                if (v != DefaultableBoolean.Default) return v == DefaultableBoolean.True;
            }
            return get(DefaultPaneSettings) != DefaultableBoolean.False;
        }

        // ---- layout ---------------------------------------------------------------------------------------

        void ISupportInitialize.BeginInit() { m_initializing++; }

        void ISupportInitialize.EndInit()
        {
            if (m_initializing > 0) m_initializing--;
            Relayout();
        }

        /// <summary>Rebuilds the panels that show the panes.</summary>
        internal void Relayout()
        {
            if (m_initializing > 0 || m_host == null || m_host.IsDisposed || m_building) return;
            m_building = true;
            try { Build(); }
            finally { m_building = false; }
        }

        private bool m_building;

        private void Build()
        {
            m_host.SuspendLayout();
            try
            {
                // Take every pane's control out of the old panels before they go.
                foreach (DockableControlPane pane in AllControlPanes())
                    if (pane.Control != null && pane.Control.Parent != null)
                        pane.Control.Parent.Controls.Remove(pane.Control);
                foreach (Control c in m_created)
                {
                    Form f = c as Form;
                    if (f != null) { f.Tag = null; f.Close(); }
                    else if (c.Parent != null) c.Parent.Controls.Remove(c);
                    c.Dispose();
                }
                m_created.Clear();
                m_areaControls.Clear();
                m_captions.Clear();
                foreach (Control c in m_designerControls)
                    if (!c.IsDisposed) { c.Visible = false; c.Size = Size.Empty; }

                List<DockAreaPane> docked = m_dockAreas.List.FindAll(a => a.DockedLocation != DockedLocation.Floating && a.IsVisible && HasVisiblePanes(a));
                DockAreaPane fill = LayoutStyle == DockAreaLayoutStyle.FillContainer && !HostHasFill() && docked.Count > 0 ? docked[docked.Count - 1] : null;
                foreach (DockAreaPane area in docked)
                {
                    WindowDockingArea panel = new WindowDockingArea();
                    panel.Owner = null;
                    panel.Tag = area;
                    bool unfilled = area != fill && !area.UnfilledSize.IsEmpty;
                    Size size = unfilled ? area.UnfilledSize : area.Size.IsEmpty ? new Size(200, 200) : area.Size;
                    panel.Size = size;
                    panel.Dock = area == fill ? DockStyle.Fill : ToDockStyle(area.DockedLocation);
                    FillGroup(panel, area);
                    m_host.Controls.Add(panel);
                    m_host.Controls.SetChildIndex(panel, 0);
                    m_created.Add(panel);
                    m_areaControls[area] = panel;
                    if (area != fill && Allowed(area, s => s.AllowResize))
                    {
                        Splitter splitter = new Splitter();
                        splitter.Dock = panel.Dock;
                        splitter.SplitterMoved += delegate
                        {
                            if (unfilled) area.UnfilledSize = panel.Size;
                            else area.Size = panel.Size;
                        };
                        m_host.Controls.Add(splitter);
                        m_host.Controls.SetChildIndex(splitter, 0);
                        m_created.Add(splitter);
                    }
                }
                // A control of the host's own that fills it stays innermost.
                foreach (Control c in m_host.Controls)
                    if (c.Dock == DockStyle.Fill && !m_created.Contains(c) && c.Visible) { m_host.Controls.SetChildIndex(c, 0); break; }

                foreach (DockAreaPane area in m_dockAreas.List)
                {
                    if (area.DockedLocation != DockedLocation.Floating || !area.IsVisible || !HasVisiblePanes(area)) continue;
                    Form window = new Form();
                    window.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                    window.ShowInTaskbar = false;
                    window.StartPosition = FormStartPosition.Manual;
                    window.Location = area.FloatingLocation;
                    window.Size = area.Size.IsEmpty ? new Size(300, 250) : area.Size;
                    window.Text = FirstVisibleText(area);
                    window.Tag = area;
                    FillGroup(window, area);
                    DockAreaPane floating = area;
                    window.FormClosing += delegate(object s, FormClosingEventArgs e)
                    {
                        // Closing the window by the user closes its panes.
                        if (window.Tag == null) return;
                        floating.Size = window.Size;
                        floating.FloatingLocation = window.Location;
                        window.Tag = null;
                        foreach (DockablePaneBase p in floating.Panes) p.Close();
                    };
                    m_created.Add(window);
                    m_areaControls[area] = window;
                    Form owner = m_host.FindForm();
                    if (owner != null && owner.Visible) window.Show(owner);
                    else if (owner != null) owner.Shown += delegate { if (!window.IsDisposed) window.Show(owner); };
                }
                m_laidOut = true;
            }
            finally { m_host.ResumeLayout(true); }
        }

        private bool HostHasFill()
        {
            foreach (Control c in m_host.Controls)
                if (c.Dock == DockStyle.Fill && !m_created.Contains(c) && !m_designerControls.Contains(c) && !(c is WindowDockingArea) && c.Visible) return true;
            return false;
        }

        private static string FirstVisibleText(DockableGroupPane group)
        {
            foreach (DockablePaneBase p in group.Panes.List)
                if (p.IsVisible) return p is DockableGroupPane ? FirstVisibleText((DockableGroupPane)p) : p.Text;
            return string.Empty;
        }

        private static bool HasVisiblePanes(DockableGroupPane group)
        {
            foreach (DockablePaneBase p in group.Panes.List)
            {
                if (!p.IsVisible) continue;
                DockableGroupPane g = p as DockableGroupPane;
                if (g == null || HasVisiblePanes(g)) return true;
            }
            return false;
        }

        private static DockStyle ToDockStyle(DockedLocation location)
        {
            switch (location)
            {
                case DockedLocation.DockedRight: return DockStyle.Right;
                case DockedLocation.DockedTop: return DockStyle.Top;
                case DockedLocation.DockedBottom: return DockStyle.Bottom;
                default: return DockStyle.Left;
            }
        }

        /// <summary>Fills a container with a group's visible panes: split, or as tabs.</summary>
        private void FillGroup(Control container, DockableGroupPane group)
        {
            List<DockablePaneBase> visible = group.Panes.List.FindAll(p => p.IsVisible && (!(p is DockableGroupPane) || HasVisiblePanes((DockableGroupPane)p)));
            if (visible.Count == 0) return;
            if (group.ChildPaneStyle == ChildPaneStyle.TabGroup && visible.Count > 1)
            {
                TabControl tabs = new TabControl();
                tabs.Dock = DockStyle.Fill;
                foreach (DockablePaneBase p in visible)
                {
                    TabPage page = new TabPage(string.IsNullOrEmpty(p.TextTab) ? p.Text : p.TextTab);
                    page.ToolTipText = p.ToolTipTab ?? string.Empty;
                    AddPane(page, p);
                    tabs.TabPages.Add(page);
                }
                int selected = Math.Max(0, Math.Min(group.SelectedTabIndex, tabs.TabPages.Count - 1));
                tabs.SelectedIndex = selected;
                tabs.SelectedIndexChanged += delegate { group.SelectedTabIndex = tabs.SelectedIndex; };
                container.Controls.Add(tabs);
                return;
            }
            bool vertical = group.ChildPaneStyle == ChildPaneStyle.VerticalSplit;
            int extent = vertical ? container.Width : container.Height;
            int share = Math.Max(40, extent / visible.Count);
            // Added in reverse: the first pane is docked first (topmost or leftmost).
            for (int i = visible.Count - 1; i >= 0; i--)
            {
                Panel holder = new Panel();
                if (i == visible.Count - 1) holder.Dock = DockStyle.Fill;
                else
                {
                    holder.Dock = vertical ? DockStyle.Left : DockStyle.Top;
                    Size s = visible[i].Size;
                    int own = vertical ? s.Width : s.Height;
                    if (vertical) holder.Width = own > 40 && own < extent ? own : share; else holder.Height = own > 40 && own < extent ? own : share;
                    Splitter splitter = new Splitter();
                    splitter.Dock = holder.Dock;
                    container.Controls.Add(splitter);
                }
                AddPane(holder, visible[i]);
                container.Controls.Add(holder);
            }
            // The split keeps its proportions when the container is resized (an area that fills
            // the host gets its size only when the host lays it out).
            int last = extent;
            container.Resize += delegate
            {
                int now = vertical ? container.Width : container.Height;
                if (now <= 0 || last <= 0 || now == last) return;
                foreach (Control c in container.Controls)
                    if (c is Panel && c.Dock != DockStyle.Fill)
                    {
                        if (vertical) c.Width = Math.Max(40, c.Width * now / last); else c.Height = Math.Max(40, c.Height * now / last);
                    }
                last = now;
            };
        }

        private void AddPane(Control container, DockablePaneBase pane)
        {
            DockableGroupPane group = pane as DockableGroupPane;
            if (group != null) { FillGroup(container, group); return; }
            DockableControlPane cp = (DockableControlPane)pane;
            DockableWindow window = new DockableWindow();
            window.Dock = DockStyle.Fill;
            window.Tag = pane;
            if (cp.Control != null)
            {
                cp.Control.Dock = DockStyle.Fill;
                cp.Control.Visible = true;
                window.Controls.Add(cp.Control);
                cp.Control.Enter -= OnPaneControlEnter;
                cp.Control.Enter += OnPaneControlEnter;
            }
            Panel caption = new Panel();
            caption.Dock = DockStyle.Top;
            caption.Height = 20;
            caption.BackColor = SystemColors.ActiveCaption;
            Label text = new Label();
            text.Text = pane.Text;
            text.Dock = DockStyle.Fill;
            text.ForeColor = SystemColors.ActiveCaptionText;
            text.TextAlign = ContentAlignment.MiddleLeft;
            text.DoubleClick += delegate { OnCaptionDoubleClick(pane); };
            text.MouseDown += delegate { ActivatePane(cp); };
            if (!string.IsNullOrEmpty(pane.ToolTipCaption))
            {
                ToolTip tip = new ToolTip();
                tip.SetToolTip(text, pane.ToolTipCaption);
            }
            caption.Controls.Add(text);
            m_captions[pane] = text;
            if (ShowCloseButton && Allowed(pane, s => s.AllowClose))
            {
                Button close = new Button();
                close.Text = "x";
                close.FlatStyle = FlatStyle.Flat;
                close.FlatAppearance.BorderSize = 0;
                close.ForeColor = SystemColors.ActiveCaptionText;
                close.Width = 20;
                close.Dock = DockStyle.Right;
                close.Click += delegate { OnCaptionButton(pane, PaneButton.Close); };
                caption.Controls.Add(close);
            }
            window.Controls.Add(caption);
            container.Controls.Add(window);
        }

        private void OnPaneControlEnter(object sender, EventArgs e)
        {
            DockableControlPane pane = PaneFromControl(sender as Control);
            if (pane != null) ActivatePane(pane);
        }

        // ---- layout files -----------------------------------------------------------------------------

        /// <summary>
        /// Writes this stand-in's layout XML: each dock area's id, location, size and closed state, and each
        /// control pane's key (its control's name), area, closed state and size.
        /// </summary>
        public void SaveAsXML(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("DockLayout");
            doc.AppendChild(root);
            foreach (DockAreaPane area in m_dockAreas.List)
            {
                Control shown;
                if (m_areaControls.TryGetValue(area, out shown) && !shown.IsDisposed)
                {
                    area.Size = shown.Size;
                    Form f = shown as Form;
                    if (f != null) area.FloatingLocation = f.Location;
                }
                XmlElement a = doc.CreateElement("Area");
                a.SetAttribute("id", area.Id.ToString());
                a.SetAttribute("location", area.DockedLocation.ToString());
                a.SetAttribute("docked", area.DockedLocationOriginal.ToString());
                a.SetAttribute("size", string.Format(CultureInfo.InvariantCulture, "{0},{1}", area.Size.Width, area.Size.Height));
                a.SetAttribute("floating", string.Format(CultureInfo.InvariantCulture, "{0},{1}", area.FloatingLocation.X, area.FloatingLocation.Y));
                a.SetAttribute("closed", area.Closed ? "true" : "false");
                root.AppendChild(a);
            }
            foreach (DockableControlPane pane in AllControlPanes())
            {
                XmlElement p = doc.CreateElement("Pane");
                p.SetAttribute("key", PaneKey(pane));
                p.SetAttribute("area", pane.DockAreaPane == null ? string.Empty : pane.DockAreaPane.Id.ToString());
                p.SetAttribute("closed", pane.Closed ? "true" : "false");
                root.AppendChild(p);
            }
            doc.Save(stream);
        }

        /// <summary>Writes the layout XML to a file.</summary>
        public void SaveAsXML(string fileName)
        {
            using (FileStream s = File.Create(fileName)) SaveAsXML(s);
        }

        /// <summary>
        /// Reads layout XML written by <see cref="SaveAsXML(Stream)"/>: areas of the same ids take their
        /// location, size and state; panes of the same keys their state and area. A layout it cannot read
        /// leaves the layout as it is.
        /// </summary>
        public void LoadFromXML(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            try { doc.Load(stream); }
            catch (XmlException) { return; }
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "DockLayout") return;
            m_initializing++;
            try
            {
                Dictionary<string, DockAreaPane> areas = new Dictionary<string, DockAreaPane>();
                foreach (DockAreaPane area in m_dockAreas.List) areas[area.Id.ToString()] = area;
                foreach (XmlElement a in doc.DocumentElement.SelectNodes("Area"))
                {
                    DockAreaPane area;
                    if (!areas.TryGetValue(a.GetAttribute("id"), out area)) continue;
                    DockedLocation location;
                    if (TryParse(a.GetAttribute("docked"), out location)) area.DockedLocationOriginal = location;
                    if (TryParse(a.GetAttribute("location"), out location)) area.DockedLocation = location;
                    int[] size = ParsePair(a.GetAttribute("size"));
                    if (size != null) area.Size = new Size(size[0], size[1]);
                    int[] at = ParsePair(a.GetAttribute("floating"));
                    if (at != null) area.FloatingLocation = new Point(at[0], at[1]);
                    area.Closed = a.GetAttribute("closed") == "true";
                }
                List<DockableControlPane> panes = AllControlPanes();
                foreach (XmlElement p in doc.DocumentElement.SelectNodes("Pane"))
                {
                    DockableControlPane pane = panes.Find(x => PaneKey(x) == p.GetAttribute("key"));
                    if (pane == null) continue;
                    DockAreaPane area;
                    if (areas.TryGetValue(p.GetAttribute("area"), out area) && pane.DockAreaPane != area && pane.Parent != null)
                        area.Panes.Add(pane);
                    pane.Closed = p.GetAttribute("closed") == "true";
                }
            }
            finally { m_initializing--; }
            Relayout();
        }

        /// <summary>Reads layout XML from a file.</summary>
        public void LoadFromXML(string fileName)
        {
            using (FileStream s = File.OpenRead(fileName)) LoadFromXML(s);
        }

        private static string PaneKey(DockableControlPane pane)
        {
            if (!string.IsNullOrEmpty(pane.Key)) return pane.Key;
            if (pane.Control != null && !string.IsNullOrEmpty(pane.Control.Name)) return pane.Control.Name;
            return pane.Text;
        }

        private static bool TryParse(string text, out DockedLocation location)
        {
            location = DockedLocation.DockedLeft;
            if (string.IsNullOrEmpty(text) || !Enum.IsDefined(typeof(DockedLocation), text)) return false;
            location = (DockedLocation)Enum.Parse(typeof(DockedLocation), text);
            return true;
        }

        private static int[] ParsePair(string text)
        {
            string[] parts = (text ?? string.Empty).Split(',');
            int a, b;
            if (parts.Length == 2 && int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out a) && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out b))
                return new[] { a, b };
            return null;
        }

        /// <summary>Closes floating windows.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (Control c in m_created)
                    if (c is Form && !c.IsDisposed) { c.Tag = null; c.Dispose(); }
            base.Dispose(disposing);
        }
    }

    /// <summary>Base of the panels a manager's designer code creates.</summary>
    public class DockControlBase : Panel
    {
        private UltraDockManager m_owner;
        /// <summary>The manager.</summary>
        public UltraDockManager Owner
        {
            get { return m_owner; }
            set { m_owner = value; if (value != null) value.RegisterDesignerControl(this); }
        }
    }

    /// <summary>A panel around one pane's control.</summary>
    public class DockableWindow : DockControlBase { }
    /// <summary>A panel at an edge holding pane windows.</summary>
    public class WindowDockingArea : DockControlBase { }
    /// <summary>The edge strip of unpinned panes' tabs (not shown by this stand-in).</summary>
    public class UnpinnedTabArea : DockControlBase { }
    /// <summary>The fly-out of unpinned panes (not shown by this stand-in).</summary>
    public class AutoHideControl : DockControlBase { }
}
