// Stand-in for the third-party explorer bar (namespace Infragistics.Win.UltraWinExplorerBar): groups with
// headers that expand and collapse, each holding a list of items. The control draws the headers and the
// items of expanded groups itself, reports the item or group under the mouse, and raises the group and
// item events the program's subclass overrides. Written from the program's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinExplorerBar
{
    /// <summary>Look of the bar.</summary>
    public enum UltraExplorerBarStyle { ExplorerBar = 0, Listbar = 1, OutlookNavigationPane = 2, Toolbox = 3, VisualStudio2005Toolbox = 4 }
    /// <summary>Drawing style of the bar.</summary>
    public enum UltraExplorerBarViewStyle { Default = 0, Standard = 1, XP = 2, Office2003 = 3, VisualStudio2005 = 4, Office2007 = 5 }
    /// <summary>Whether items may be dragged.</summary>
    public enum ItemDragStyle { Default = 0, None = 1, WithinGroup = 2, WithinGroupAndGroups = 3 }

    /// <summary>Images and appearances of a group.</summary>
    public class GroupAppearancesHolder
    {
        /// <summary>The header.</summary>
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        /// <summary>The items area.</summary>
        public Appearance ItemAreaAppearance { get; set; } = new Appearance();
    }

    /// <summary>Settings of groups.</summary>
    public class GroupSettings
    {
        /// <summary>Small appearances.</summary>
        public GroupAppearancesHolder AppearancesSmall { get; } = new GroupAppearancesHolder();
        /// <summary>Whether groups may be dragged.</summary>
        public DefaultableBoolean AllowDrag { get; set; }
    }

    /// <summary>Settings of items.</summary>
    public class ItemSettings
    {
        /// <summary>Whether items may be moved by dragging.</summary>
        public ItemDragStyle AllowDragMove { get; set; }
        /// <summary>Whether items may be copied by dragging.</summary>
        public ItemDragStyle AllowDragCopy { get; set; }
        /// <summary>Hot tracking.</summary>
        public DefaultableBoolean HotTracking { get; set; }
        /// <summary>Appearance of items.</summary>
        public Appearance Appearance { get; set; } = new Appearance();
    }

    /// <summary>An item of a group.</summary>
    public class UltraExplorerBarItem
    {
        internal UltraExplorerBarGroup m_group;
        private string m_text;
        private CheckState m_checked;
        /// <summary>An item.</summary>
        public UltraExplorerBarItem(string key, string text) { Key = key; m_text = text; }
        /// <summary>The key.</summary>
        public string Key { get; set; }
        /// <summary>The text.</summary>
        public string Text { get { return m_text; } set { m_text = value; Invalidate(); } }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>The group.</summary>
        public UltraExplorerBarGroup Group { get { return m_group; } }
        /// <summary>Index in the group.</summary>
        public int Index { get { return m_group == null ? -1 : m_group.Items.IndexOf(this); } }
        /// <summary>Appearance.</summary>
        public ItemSettings Settings { get; } = new ItemSettings();
        /// <summary>Whether the item is checked (highlighted).</summary>
        public bool Checked { get { return m_checked == CheckState.Checked; } set { CheckedState = value ? CheckState.Checked : CheckState.Unchecked; } }
        /// <summary>The check state; a change raises OnItemCheckStateChanging, which may cancel it.</summary>
        public CheckState CheckedState
        {
            get { return m_checked; }
            set
            {
                if (m_checked == value) return;
                UltraExplorerBar bar = m_group == null ? null : m_group.Bar;
                if (bar != null && !bar.RaiseItemCheckStateChanging(this)) return;
                m_checked = value;
                Invalidate();
            }
        }
        internal void Invalidate() { UltraExplorerBar bar = m_group == null ? null : m_group.Bar; if (bar != null) bar.Invalidate(); }
        /// <summary>The text.</summary>
        public override string ToString() { return m_text; }
    }

    /// <summary>The items of a group.</summary>
    public class UltraExplorerBarItemsCollection : IEnumerable
    {
        private readonly UltraExplorerBarGroup m_group;
        private readonly List<UltraExplorerBarItem> m_items = new List<UltraExplorerBarItem>();
        internal UltraExplorerBarItemsCollection(UltraExplorerBarGroup group) { m_group = group; }
        /// <summary>Number of items.</summary>
        public int Count { get { return m_items.Count; } }
        /// <summary>The item at an index.</summary>
        public UltraExplorerBarItem this[int index] { get { return m_items[index]; } }
        /// <summary>The item with a key.</summary>
        public UltraExplorerBarItem this[string key] { get { return m_items.Find(i => i.Key == key); } }
        /// <summary>Whether an item with the key exists.</summary>
        public bool Exists(string key) { return m_items.Exists(i => i.Key == key); }
        /// <summary>Index of an item.</summary>
        public int IndexOf(UltraExplorerBarItem item) { return m_items.IndexOf(item); }
        /// <summary>Adds an item.</summary>
        public UltraExplorerBarItem Add(string key, string text) { return Insert(m_items.Count, key, text); }
        /// <summary>Inserts an item.</summary>
        public UltraExplorerBarItem Insert(int index, string key, string text)
        {
            UltraExplorerBarItem item = new UltraExplorerBarItem(key, text);
            item.m_group = m_group;
            m_items.Insert(Math.Max(0, Math.Min(index, m_items.Count)), item);
            item.Invalidate();
            return item;
        }
        /// <summary>Removes an item.</summary>
        public void Remove(UltraExplorerBarItem item) { if (m_items.Remove(item)) { item.Invalidate(); item.m_group = null; } }
        /// <summary>Removes every item.</summary>
        public void Clear() { foreach (UltraExplorerBarItem i in m_items.ToArray()) Remove(i); }
        /// <summary>Enumerates the items.</summary>
        public IEnumerator GetEnumerator() { return m_items.ToArray().GetEnumerator(); }
    }

    /// <summary>A group of items with a header.</summary>
    public class UltraExplorerBarGroup
    {
        internal UltraExplorerBar m_bar;
        private readonly UltraExplorerBarItemsCollection m_items;
        private bool m_expanded = true;
        private string m_text;
        /// <summary>A group.</summary>
        public UltraExplorerBarGroup(string key, string text) { Key = key; m_text = text; m_items = new UltraExplorerBarItemsCollection(this); }
        /// <summary>The key.</summary>
        public string Key { get; set; }
        /// <summary>The header text.</summary>
        public string Text { get { return m_text; } set { m_text = value; if (m_bar != null) m_bar.Invalidate(); } }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>The items.</summary>
        public UltraExplorerBarItemsCollection Items { get { return m_items; } }
        /// <summary>Settings.</summary>
        public GroupSettings Settings { get; } = new GroupSettings();
        /// <summary>The bar.</summary>
        public UltraExplorerBar Bar { get { return m_bar; } }
        /// <summary>Index in the bar.</summary>
        public int Index { get { return m_bar == null ? -1 : m_bar.Groups.IndexOf(this); } }
        /// <summary>Whether the items show (a change raises OnGroupExpanded/OnGroupCollapsed).</summary>
        public bool Expanded
        {
            get { return m_expanded; }
            set
            {
                if (m_expanded == value) return;
                m_expanded = value;
                if (m_bar != null) m_bar.OnExpandedChanged(this);
            }
        }
        /// <summary>Scrolls the group into view.</summary>
        public void EnsureGroupInView() { if (m_bar != null) m_bar.EnsureVisible(this); }
        /// <summary>The text.</summary>
        public override string ToString() { return m_text; }
    }

    /// <summary>The groups of a bar.</summary>
    public class UltraExplorerBarGroupsCollection : IEnumerable
    {
        private readonly UltraExplorerBar m_bar;
        private readonly List<UltraExplorerBarGroup> m_groups = new List<UltraExplorerBarGroup>();
        internal UltraExplorerBarGroupsCollection(UltraExplorerBar bar) { m_bar = bar; }
        /// <summary>Number of groups.</summary>
        public int Count { get { return m_groups.Count; } }
        /// <summary>The group at an index.</summary>
        public UltraExplorerBarGroup this[int index] { get { return m_groups[index]; } }
        /// <summary>The group with a key.</summary>
        public UltraExplorerBarGroup this[string key] { get { return m_groups.Find(g => g.Key == key); } }
        /// <summary>Whether a group with the key exists.</summary>
        public bool Exists(string key) { return m_groups.Exists(g => g.Key == key); }
        /// <summary>Index of a group.</summary>
        public int IndexOf(UltraExplorerBarGroup group) { return m_groups.IndexOf(group); }
        /// <summary>Adds a group.</summary>
        public UltraExplorerBarGroup Add(string key, string text) { return Insert(m_groups.Count, key, text); }
        /// <summary>Inserts a group.</summary>
        public UltraExplorerBarGroup Insert(int index, string key, string text)
        {
            UltraExplorerBarGroup group = new UltraExplorerBarGroup(key, text);
            group.m_bar = m_bar;
            m_groups.Insert(Math.Max(0, Math.Min(index, m_groups.Count)), group);
            m_bar.Relayout();
            return group;
        }
        /// <summary>Removes a group.</summary>
        public void Remove(UltraExplorerBarGroup group) { if (m_groups.Remove(group)) { group.m_bar = null; m_bar.Relayout(); } }
        /// <summary>Removes every group.</summary>
        public void Clear() { foreach (UltraExplorerBarGroup g in m_groups.ToArray()) Remove(g); }
        /// <summary>Enumerates the groups.</summary>
        public IEnumerator GetEnumerator() { return m_groups.ToArray().GetEnumerator(); }
    }

    /// <summary>The element of an item, for hit tests.</summary>
    public class ItemUIElement : UIElement
    {
        internal ItemUIElement(Rectangle rect, UltraExplorerBarItem item) : base(null, rect, item) { Item = item; }
        /// <summary>The item.</summary>
        public UltraExplorerBarItem Item { get; private set; }
    }

    /// <summary>The element of a group header, for hit tests.</summary>
    public class GroupUIElement : UIElement
    {
        internal GroupUIElement(Rectangle rect, UltraExplorerBarGroup group) : base(null, rect, group) { Group = group; }
        /// <summary>The group.</summary>
        public UltraExplorerBarGroup Group { get; private set; }
    }

    /// <summary>Arguments about a group.</summary>
    public class GroupEventArgs : EventArgs
    {
        /// <summary>Arguments for a group.</summary>
        public GroupEventArgs(UltraExplorerBarGroup group) { Group = group; }
        /// <summary>The group.</summary>
        public UltraExplorerBarGroup Group { get; private set; }
    }
    /// <summary>Handler about a group.</summary>
    public delegate void GroupEventHandler(object sender, GroupEventArgs e);

    /// <summary>Arguments about an item that the handler may cancel.</summary>
    public class CancelableItemEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for an item.</summary>
        public CancelableItemEventArgs(UltraExplorerBarItem item) { Item = item; }
        /// <summary>The item.</summary>
        public UltraExplorerBarItem Item { get; private set; }
    }
    /// <summary>Handler about an item that may cancel.</summary>
    public delegate void CancelableItemEventHandler(object sender, CancelableItemEventArgs e);

    /// <summary>The explorer bar.</summary>
    public class UltraExplorerBar : UltraControlBase, ISupportInitialize
    {
        private const int HeaderHeight = 22;
        private const int ItemHeight = 18;
        private readonly UltraExplorerBarGroupsCollection m_groups;
        private readonly List<KeyValuePair<Rectangle, object>> m_areas = new List<KeyValuePair<Rectangle, object>>();
        private readonly VScrollBar m_scroll = new VScrollBar();
        private object m_hover;

        /// <summary>An empty bar.</summary>
        public UltraExplorerBar()
        {
            m_groups = new UltraExplorerBarGroupsCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = SystemColors.Window;
            m_scroll.Dock = DockStyle.Right;
            m_scroll.Visible = false;
            m_scroll.ValueChanged += delegate { Invalidate(); };
            Controls.Add(m_scroll);
        }

        /// <summary>The groups.</summary>
        public UltraExplorerBarGroupsCollection Groups { get { return m_groups; } }
        /// <summary>Settings of every group.</summary>
        public GroupSettings GroupSettings { get; } = new GroupSettings();
        /// <summary>Settings of every item.</summary>
        public ItemSettings ItemSettings { get; } = new ItemSettings();
        /// <summary>Look.</summary>
        public UltraExplorerBarStyle Style { get; set; }
        /// <summary>Drawing style.</summary>
        public UltraExplorerBarViewStyle ViewStyle { get; set; }
        /// <summary>Whether the default context menu shows.</summary>
        public bool ShowDefaultContextMenu { get; set; } = true;
        /// <summary>Color drawn transparent in images.</summary>
        public Color ImageTransparentColor { get; set; }

        /// <summary>Raised after a group expanded.</summary>
        public event GroupEventHandler GroupExpanded;
        /// <summary>Raised after a group collapsed.</summary>
        public event GroupEventHandler GroupCollapsed;
        /// <summary>Raised before an item's check state changes.</summary>
        public event CancelableItemEventHandler ItemCheckStateChanging;

        /// <summary>Raises GroupExpanded.</summary>
        protected virtual void OnGroupExpanded(GroupEventArgs e) { if (GroupExpanded != null) GroupExpanded(this, e); }
        /// <summary>Raises GroupCollapsed.</summary>
        protected virtual void OnGroupCollapsed(GroupEventArgs e) { if (GroupCollapsed != null) GroupCollapsed(this, e); }
        /// <summary>Raises ItemCheckStateChanging.</summary>
        protected virtual void OnItemCheckStateChanging(CancelableItemEventArgs e) { if (ItemCheckStateChanging != null) ItemCheckStateChanging(this, e); }

        internal bool RaiseItemCheckStateChanging(UltraExplorerBarItem item)
        {
            CancelableItemEventArgs e = new CancelableItemEventArgs(item);
            OnItemCheckStateChanging(e);
            return !e.Cancel;
        }

        internal void OnExpandedChanged(UltraExplorerBarGroup group)
        {
            Relayout();
            if (group.Expanded) OnGroupExpanded(new GroupEventArgs(group));
            else OnGroupCollapsed(new GroupEventArgs(group));
        }

        /// <summary>The item with a key in any group (null: none).</summary>
        public UltraExplorerBarItem GetItemByKey(string key)
        {
            foreach (UltraExplorerBarGroup g in m_groups)
            {
                UltraExplorerBarItem item = g.Items[key];
                if (item != null) return item;
            }
            return null;
        }

        /// <summary>The item at a point (null: none).</summary>
        public UltraExplorerBarItem ItemFromPoint(Point point) { return HitTest(point) as UltraExplorerBarItem; }
        /// <summary>The group whose header is at a point (null: none).</summary>
        public UltraExplorerBarGroup GroupFromPoint(Point point) { return HitTest(point) as UltraExplorerBarGroup; }

        internal void Relayout()
        {
            int height = 0;
            foreach (UltraExplorerBarGroup g in m_groups) height += HeaderHeight + (g.Expanded ? g.Items.Count * ItemHeight : 0);
            m_scroll.Maximum = Math.Max(0, height);
            m_scroll.LargeChange = Math.Max(1, ClientSize.Height);
            m_scroll.Visible = height > ClientSize.Height;
            if (!m_scroll.Visible) m_scroll.Value = 0;
            Invalidate();
        }

        internal void EnsureVisible(UltraExplorerBarGroup group)
        {
            int y = 0;
            foreach (UltraExplorerBarGroup g in m_groups)
            {
                if (g == group) break;
                y += HeaderHeight + (g.Expanded ? g.Items.Count * ItemHeight : 0);
            }
            if (m_scroll.Visible) m_scroll.Value = Math.Max(0, Math.Min(y, m_scroll.Maximum - m_scroll.LargeChange + 1));
        }

        private object HitTest(Point p)
        {
            foreach (KeyValuePair<Rectangle, object> a in m_areas)
                if (a.Key.Contains(p)) return a.Value;
            return null;
        }

        /// <summary>Draws the groups and items.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            m_areas.Clear();
            Graphics g = e.Graphics;
            int width = ClientSize.Width - (m_scroll.Visible ? m_scroll.Width : 0);
            int y = -m_scroll.Value;
            foreach (UltraExplorerBarGroup group in m_groups)
            {
                Rectangle header = new Rectangle(0, y, width, HeaderHeight);
                g.FillRectangle(SystemBrushes.Control, header);
                g.DrawRectangle(SystemPens.ControlDark, header.X, header.Y, header.Width - 1, header.Height - 1);
                int x = 4;
                Image image = group.Settings.AppearancesSmall.HeaderAppearance.Image as Image;
                if (image != null) { g.DrawImage(image, new Rectangle(x, y + 3, 16, 16)); x += 20; }
                TextRenderer.DrawText(g, (group.Expanded ? "- " : "+ ") + group.Text, Font, new Rectangle(x, y, width - x, HeaderHeight), SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                m_areas.Add(new KeyValuePair<Rectangle, object>(header, group));
                y += HeaderHeight;
                if (!group.Expanded) continue;
                foreach (UltraExplorerBarItem item in group.Items)
                {
                    Rectangle r = new Rectangle(0, y, width, ItemHeight);
                    if (item.Checked) g.FillRectangle(SystemBrushes.Highlight, r);
                    TextRenderer.DrawText(g, item.Text, Font, new Rectangle(16, y, width - 16, ItemHeight), item.Checked ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    m_areas.Add(new KeyValuePair<Rectangle, object>(r, item));
                    y += ItemHeight;
                }
            }
        }

        /// <summary>Toggles a group when its header is clicked.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            UltraExplorerBarGroup group = GroupFromPoint(e.Location);
            if (group != null && e.Button == MouseButtons.Left) group.Expanded = !group.Expanded;
        }

        /// <summary>Reports the element under the mouse.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            object hit = HitTest(e.Location);
            if (hit == m_hover) return;
            if (m_hover != null) RaiseMouseLeaveElement(ElementOf(m_hover));
            m_hover = hit;
            if (hit != null) RaiseMouseEnterElement(ElementOf(hit));
        }

        /// <summary>Reports that the mouse left the element.</summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (m_hover != null) { RaiseMouseLeaveElement(ElementOf(m_hover)); m_hover = null; }
        }

        private UIElement ElementOf(object o)
        {
            Rectangle rect = m_areas.Find(a => a.Value == o).Key;
            UltraExplorerBarItem item = o as UltraExplorerBarItem;
            if (item != null) return new ItemUIElement(rect, item);
            return new GroupUIElement(rect, (UltraExplorerBarGroup)o);
        }

        /// <summary>Scrolls with the wheel.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!m_scroll.Visible) return;
            int v = m_scroll.Value - e.Delta / 120 * ItemHeight * 3;
            m_scroll.Value = Math.Max(0, Math.Min(v, m_scroll.Maximum - m_scroll.LargeChange + 1));
        }

        /// <summary>Lays out again when sized.</summary>
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); Relayout(); }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { Relayout(); }
    }
}
