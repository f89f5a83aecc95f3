// Stand-in for the smaller controls of the third-party suite: the status bar (Infragistics.Win.UltraWinStatusBar),
// the check and combo editors (.UltraWinEditors), the tooltip manager (.UltraWinToolTip) and the list view
// (.UltraWinListView), each on its Windows Forms counterpart. Written from the program's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinStatusBar
{
    /// <summary>How a panel sizes itself.</summary>
    public enum PanelSizing { Fixed = 0, Automatic = 1, Spring = 2 }

    /// <summary>A panel of the status bar.</summary>
    public class UltraStatusPanel
    {
        internal readonly ToolStripStatusLabel m_label = new ToolStripStatusLabel();
        private readonly Appearance m_appearance = new Appearance();
        /// <summary>A panel.</summary>
        public UltraStatusPanel() { m_appearance.Changed += delegate { Apply(); }; }
        /// <summary>The key.</summary>
        public string Key { get; set; }
        /// <summary>The text.</summary>
        public string Text { get { return m_label.Text; } set { m_label.Text = value; } }
        /// <summary>Whether the panel shows.</summary>
        public bool Visible { get { return m_label.Available; } set { m_label.Available = value; } }
        /// <summary>Tooltip.</summary>
        public string ToolTipText { get { return m_label.ToolTipText; } set { m_label.ToolTipText = value; } }
        /// <summary>Width.</summary>
        public int Width { get { return m_label.Width; } set { m_label.AutoSize = false; m_label.Width = value; } }
        /// <summary>How the panel sizes itself.</summary>
        public PanelSizing SizingMode { get { return m_label.Spring ? PanelSizing.Spring : PanelSizing.Automatic; } set { m_label.Spring = value == PanelSizing.Spring; } }
        /// <summary>Appearance.</summary>
        public Appearance Appearance { get { return m_appearance; } }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        internal void Apply()
        {
            m_label.BackColor = m_appearance.BackColor.IsEmpty ? SystemColors.Control : m_appearance.BackColor;
            if (!m_appearance.ForeColor.IsEmpty) m_label.ForeColor = m_appearance.ForeColor;
        }
    }

    /// <summary>The panels of a status bar.</summary>
    public class StatusPanelsCollection : IEnumerable
    {
        private readonly UltraStatusBar m_bar;
        private readonly List<UltraStatusPanel> m_panels = new List<UltraStatusPanel>();
        internal StatusPanelsCollection(UltraStatusBar bar) { m_bar = bar; }
        /// <summary>Number of panels.</summary>
        public int Count { get { return m_panels.Count; } }
        /// <summary>The panel at an index.</summary>
        public UltraStatusPanel this[int index] { get { return m_panels[index]; } }
        /// <summary>The panel with a key; throws when there is none.</summary>
        public UltraStatusPanel this[string key]
        {
            get
            {
                UltraStatusPanel p = m_panels.Find(x => x.Key == key);
                if (p == null) throw new KeyNotFoundException("Key not found: " + key);
                return p;
            }
        }
        /// <summary>Whether a panel with the key exists.</summary>
        public bool Exists(string key) { return m_panels.Exists(x => x.Key == key); }
        /// <summary>Adds a panel.</summary>
        public UltraStatusPanel Add(UltraStatusPanel panel) { m_panels.Add(panel); m_bar.AddLabel(panel); return panel; }
        /// <summary>Adds a new panel with a key.</summary>
        public UltraStatusPanel Add(string key) { return Add(new UltraStatusPanel { Key = key }); }
        /// <summary>Adds panels.</summary>
        public void AddRange(UltraStatusPanel[] panels) { foreach (UltraStatusPanel p in panels) Add(p); }
        /// <summary>Enumerates the panels.</summary>
        public IEnumerator GetEnumerator() { return m_panels.GetEnumerator(); }
    }

    /// <summary>A status bar of keyed panels.</summary>
    public class UltraStatusBar : StatusStrip
    {
        private readonly StatusPanelsCollection m_panels;
        /// <summary>An empty status bar.</summary>
        public UltraStatusBar() { m_panels = new StatusPanelsCollection(this); }
        /// <summary>The panels.</summary>
        public StatusPanelsCollection Panels { get { return m_panels; } }
        /// <summary>Look.</summary>
        public object ViewStyle { get; set; }
        /// <summary>Whether the OS theme is used.</summary>
        public DefaultableBoolean UseOsThemes { get; set; }
        /// <summary>Whether application styling is used.</summary>
        public bool UseAppStyling { get; set; }
        internal void AddLabel(UltraStatusPanel panel) { Items.Add(panel.m_label); }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>A check box editor (also a grid column's editor).</summary>
    public class UltraCheckEditor : CheckBox
    {
        private Appearance m_appearance = new Appearance();
        /// <summary>Appearance.</summary>
        public new Appearance Appearance { get { return m_appearance; } set { m_appearance = value ?? new Appearance(); if (!m_appearance.BackColor.IsEmpty) BackColor = m_appearance.BackColor; } }
        /// <summary>Which glyph is drawn (a radio glyph draws a round button).</summary>
        public GlyphInfoBase GlyphInfo { get; set; }
        /// <summary>Whether the OS theme is used.</summary>
        public DefaultableBoolean UseOsThemes { get; set; }
    }

    /// <summary>A drop-down list editor (also a grid column's editor).</summary>
    public class UltraComboEditor : ComboBox
    {
        private readonly ValueListItemsCollection m_items = new ValueListItemsCollection();
        private Appearance m_appearance = new Appearance();
        /// <summary>An empty editor.</summary>
        public UltraComboEditor()
        {
            m_items.Changed += delegate
            {
                base.Items.Clear();
                foreach (ValueListItem item in m_items) base.Items.Add(item);
            };
        }
        /// <summary>The values offered.</summary>
        public new ValueListItemsCollection Items { get { return m_items; } }
        /// <summary>Appearance.</summary>
        public Appearance Appearance { get { return m_appearance; } set { m_appearance = value ?? new Appearance(); } }
        /// <summary>Whether text may be typed.</summary>
        public new Infragistics.Win.DropDownStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? Infragistics.Win.DropDownStyle.DropDownList : Infragistics.Win.DropDownStyle.DropDown; }
            set { base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }
        /// <summary>The selected item's value.</summary>
        public object Value
        {
            get { ValueListItem item = SelectedItem as ValueListItem; return item != null ? item.DataValue : (object)Text; }
            set
            {
                for (int i = 0; i < m_items.Count; i++)
                    if (Equals(m_items[i].DataValue, value)) { SelectedIndex = i; return; }
                SelectedIndex = -1;
            }
        }
    }
}

namespace Infragistics.Win
{
    /// <summary>Whether a drop-down accepts typed text.</summary>
    public enum DropDownStyle { Default = 0, DropDown = 1, DropDownList = 2 }
}

namespace Infragistics.Win.UltraWinToolTip
{
    /// <summary>The tooltip of a control.</summary>
    public class UltraToolTipInfo
    {
        /// <summary>An empty tooltip.</summary>
        public UltraToolTipInfo() { }
        /// <summary>A tooltip with a text and title.</summary>
        public UltraToolTipInfo(string toolTipText, ToolTipImage image, string title, DefaultableBoolean enabled) { ToolTipText = toolTipText; ToolTipTitle = title; Enabled = enabled; }
        /// <summary>The text.</summary>
        public string ToolTipText { get; set; }
        /// <summary>The title.</summary>
        public string ToolTipTitle { get; set; }
        /// <summary>Whether the tooltip shows.</summary>
        public DefaultableBoolean Enabled { get; set; }
        /// <summary>Separator of list entries.</summary>
        public string ListSeparator { get; set; }
    }

    /// <summary>Image of a tooltip.</summary>
    public enum ToolTipImage { Default = 0, None = 1, Info = 2, Warning = 3, Error = 4 }

    /// <summary>Gives controls tooltips (on a Windows Forms ToolTip).</summary>
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip m_toolTip = new ToolTip();
        private readonly Dictionary<Control, UltraToolTipInfo> m_infos = new Dictionary<Control, UltraToolTipInfo>();
        /// <summary>A manager.</summary>
        public UltraToolTipManager() { }
        /// <summary>A manager in a container of components.</summary>
        public UltraToolTipManager(IContainer container) : this() { if (container != null) container.Add(this); }
        /// <summary>Look of the tooltips.</summary>
        public ToolTipDisplayStyle DisplayStyle { get { return m_toolTip.IsBalloon ? ToolTipDisplayStyle.BalloonTip : ToolTipDisplayStyle.Standard; } set { m_toolTip.IsBalloon = value == ToolTipDisplayStyle.BalloonTip; } }
        /// <summary>Delay before showing.</summary>
        public int InitialDelay { get { return m_toolTip.InitialDelay; } set { m_toolTip.InitialDelay = value; } }
        /// <summary>Time shown.</summary>
        public int AutoPopDelay { get { return m_toolTip.AutoPopDelay; } set { m_toolTip.AutoPopDelay = value; } }
        /// <summary>Whether tooltips show.</summary>
        public bool Enabled { get { return m_toolTip.Active; } set { m_toolTip.Active = value; } }
        /// <summary>Gives a control its tooltip.</summary>
        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            m_infos[control] = info;
            string text = info == null || info.Enabled == DefaultableBoolean.False ? null : info.ToolTipText;
            m_toolTip.ToolTipTitle = info == null ? string.Empty : info.ToolTipTitle ?? string.Empty;
            m_toolTip.SetToolTip(control, text);
        }
        /// <summary>The tooltip of a control (a new one when it has none).</summary>
        public UltraToolTipInfo GetUltraToolTip(Control control)
        {
            UltraToolTipInfo info;
            if (!m_infos.TryGetValue(control, out info)) { info = new UltraToolTipInfo(); m_infos[control] = info; }
            return info;
        }
        /// <summary>Shows a control's tooltip now.</summary>
        public void ShowToolTip(Control control)
        {
            UltraToolTipInfo info;
            if (m_infos.TryGetValue(control, out info) && info != null && !string.IsNullOrEmpty(info.ToolTipText))
                m_toolTip.Show(info.ToolTipText, control, control.PointToClient(Control.MousePosition + new Size(0, 20)), m_toolTip.AutoPopDelay);
        }
        /// <summary>Hides the tooltip shown.</summary>
        public void HideToolTip() { foreach (Control c in m_infos.Keys) m_toolTip.Hide(c); }
        /// <summary>Releases the tooltip.</summary>
        protected override void Dispose(bool disposing) { if (disposing) m_toolTip.Dispose(); base.Dispose(disposing); }
    }
}

namespace Infragistics.Win.UltraWinListView
{
    /// <summary>How the list shows its items.</summary>
    public enum UltraListViewStyle { Details = 0, List = 1, Icons = 2, Tiles = 3, Thumbnails = 4 }
    /// <summary>Sort order of a column.</summary>
    public enum Sorting { None = 0, Ascending = 1, Descending = 2 }

    /// <summary>An item of the list.</summary>
    public class UltraListViewItem
    {
        internal ListViewItem m_view;
        private object m_value;
        private Appearance m_appearance;
        /// <summary>An empty item.</summary>
        public UltraListViewItem() { Appearance = new Appearance(); }
        /// <summary>An item with a value.</summary>
        public UltraListViewItem(object value) : this() { m_value = value; }
        /// <summary>The key.</summary>
        public string Key { get; set; }
        /// <summary>The value shown.</summary>
        public object Value { get { return m_value; } set { m_value = value; if (m_view != null) m_view.Text = Text; } }
        /// <summary>The text shown.</summary>
        public string Text { get { return m_value == null ? string.Empty : m_value.ToString(); } }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>Appearance.</summary>
        public Appearance Appearance
        {
            get { return m_appearance; }
            set
            {
                m_appearance = value ?? new Appearance();
                m_appearance.Changed += delegate { Apply(); };
                Apply();
            }
        }

        internal void Apply()
        {
            if (m_view == null) return;
            m_view.ForeColor = m_appearance.ForeColor.IsEmpty ? SystemColors.WindowText : m_appearance.ForeColor;
            m_view.BackColor = m_appearance.BackColor.IsEmpty ? SystemColors.Window : m_appearance.BackColor;
        }
        /// <summary>Whether the item is selected.</summary>
        public bool IsSelected { get { return m_view != null && m_view.Selected; } }
        /// <summary>The text.</summary>
        public override string ToString() { return Text; }
    }

    /// <summary>The items of a list.</summary>
    public class UltraListViewItemsCollection : IEnumerable
    {
        private readonly UltraListView m_list;
        internal readonly List<UltraListViewItem> m_items = new List<UltraListViewItem>();
        internal UltraListViewItemsCollection(UltraListView list) { m_list = list; }
        /// <summary>Number of items.</summary>
        public int Count { get { return m_items.Count; } }
        /// <summary>The item at an index.</summary>
        public UltraListViewItem this[int index] { get { return m_items[index]; } }
        /// <summary>The item with a key.</summary>
        public UltraListViewItem this[string key] { get { return m_items.Find(i => i.Key == key); } }
        /// <summary>Whether an item with the key exists.</summary>
        public bool Exists(string key) { return m_items.Exists(i => i.Key == key); }
        /// <summary>Adds an item.</summary>
        public UltraListViewItem Add(UltraListViewItem item) { m_items.Add(item); m_list.OnItemsChanged(); return item; }
        /// <summary>Adds an item with a key and value.</summary>
        public UltraListViewItem Add(string key, object value) { return Add(new UltraListViewItem(value) { Key = key }); }
        /// <summary>Removes an item.</summary>
        public void Remove(UltraListViewItem item) { if (m_items.Remove(item)) m_list.OnItemsChanged(); }
        /// <summary>Removes every item.</summary>
        public void Clear() { m_items.Clear(); m_list.OnItemsChanged(); }
        /// <summary>Enumerates the items.</summary>
        public IEnumerator GetEnumerator() { return m_items.ToArray().GetEnumerator(); }
    }

    /// <summary>The selected items.</summary>
    public class UltraListViewSelectedItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView m_list;
        internal UltraListViewSelectedItemsCollection(UltraListView list) { m_list = list; }
        private List<UltraListViewItem> Items()
        {
            List<UltraListViewItem> items = new List<UltraListViewItem>();
            foreach (ListViewItem v in m_list.View_.SelectedItems) if (v.Tag is UltraListViewItem) items.Add((UltraListViewItem)v.Tag);
            return items;
        }
        /// <summary>Number of selected items.</summary>
        public int Count { get { return m_list.View_.SelectedItems.Count; } }
        /// <summary>The selected item at an index.</summary>
        public UltraListViewItem this[int index] { get { return Items()[index]; } }
        /// <summary>Selects an item.</summary>
        public void Add(UltraListViewItem item) { if (item.m_view != null) item.m_view.Selected = true; }
        /// <summary>Unselects every item.</summary>
        public void Clear() { m_list.View_.SelectedItems.Clear(); }
        /// <summary>Enumerates the selected items.</summary>
        public IEnumerator<UltraListViewItem> GetEnumerator() { return Items().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Settings of items.</summary>
    public class UltraListViewItemSettings
    {
        /// <summary>Whether items may be edited.</summary>
        public DefaultableBoolean AllowEdit { get; set; }
        /// <summary>Whether the selection shows when the list has no focus.</summary>
        public bool HideSelection { get; set; } = true;
    }

    /// <summary>The main column.</summary>
    public class UltraListViewMainColumn
    {
        /// <summary>Whether sort indicators show.</summary>
        public DefaultableBoolean ShowSortIndicators { get; set; }
        /// <summary>Sort order.</summary>
        public Sorting Sorting { get; set; }
        /// <summary>Caption.</summary>
        public string Text { get; set; }
    }

    /// <summary>Settings of a view.</summary>
    public class UltraListViewViewSettings
    {
        /// <summary>Image size.</summary>
        public Size ImageSize { get; set; }
        /// <summary>Whether items wrap into columns.</summary>
        public bool MultiColumn { get; set; } = true;
    }

    /// <summary>Arguments after the selected items changed.</summary>
    public class ItemSelectionChangedEventArgs : EventArgs
    {
        /// <summary>Arguments for the selection.</summary>
        public ItemSelectionChangedEventArgs(UltraListViewSelectedItemsCollection selectedItems) { SelectedItems = selectedItems; }
        /// <summary>The selected items.</summary>
        public UltraListViewSelectedItemsCollection SelectedItems { get; private set; }
    }
    /// <summary>Handler after the selected items changed.</summary>
    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    /// <summary>A list of items (on a Windows Forms ListView), sorted by the main column's order.</summary>
    public class UltraListView : UltraControlBase, ISupportInitialize
    {
        private readonly ListView m_view = new ListView();
        private readonly UltraListViewItemsCollection m_items;
        private readonly UltraListViewSelectedItemsCollection m_selected;

        /// <summary>An empty list.</summary>
        public UltraListView()
        {
            m_items = new UltraListViewItemsCollection(this);
            m_selected = new UltraListViewSelectedItemsCollection(this);
            m_view.Dock = DockStyle.Fill;
            m_view.View = System.Windows.Forms.View.List;
            m_view.HideSelection = false;
            m_view.MultiSelect = false;
            m_view.SelectedIndexChanged += delegate { if (ItemSelectionChanged != null) ItemSelectionChanged(this, new ItemSelectionChangedEventArgs(m_selected)); };
            m_view.MouseDown += (s, e) => OnMouseDown(e);
            m_view.MouseMove += (s, e) => OnMouseMove(e);
            m_view.MouseUp += (s, e) => OnMouseUp(e);
            m_view.Enter += (s, e) => OnEnter(e);
            Controls.Add(m_view);
        }

        internal ListView View_ { get { return m_view; } }
        /// <summary>The items.</summary>
        public UltraListViewItemsCollection Items { get { return m_items; } }
        /// <summary>The selected items.</summary>
        public UltraListViewSelectedItemsCollection SelectedItems { get { return m_selected; } }
        /// <summary>Item settings.</summary>
        public UltraListViewItemSettings ItemSettings { get; } = new UltraListViewItemSettings();
        /// <summary>The main column.</summary>
        public UltraListViewMainColumn MainColumn { get; } = new UltraListViewMainColumn();
        /// <summary>Settings of the details view.</summary>
        public UltraListViewViewSettings ViewSettingsDetails { get; } = new UltraListViewViewSettings();
        /// <summary>Settings of the list view.</summary>
        public UltraListViewViewSettings ViewSettingsList { get; } = new UltraListViewViewSettings();
        /// <summary>Border.</summary>
        public UIElementBorderStyle BorderStyle { get; set; }
        /// <summary>Whether group headers show.</summary>
        public DefaultableBoolean GroupHeadersVisible { get; set; }
        /// <summary>Whether flat mode is used.</summary>
        public new DefaultableBoolean UseFlatMode { get; set; }
        /// <summary>How items show.</summary>
        public UltraListViewStyle View
        {
            get { return m_view.View == System.Windows.Forms.View.Details ? UltraListViewStyle.Details : UltraListViewStyle.List; }
            set { m_view.View = value == UltraListViewStyle.Details ? System.Windows.Forms.View.Details : value == UltraListViewStyle.Icons ? System.Windows.Forms.View.LargeIcon : System.Windows.Forms.View.List; }
        }
        /// <summary>Raised after the selected items changed.</summary>
        public event ItemSelectionChangedEventHandler ItemSelectionChanged;

        /// <summary>The item at a point (null: none).</summary>
        public UltraListViewItem ItemFromPoint(int x, int y, bool selectableAreaOnly)
        {
            Point p = m_view.PointToClient(PointToScreen(new Point(x, y)));
            ListViewItem v = m_view.GetItemAt(p.X, p.Y);
            return v == null ? null : v.Tag as UltraListViewItem;
        }

        /// <summary>The item at a point.</summary>
        public UltraListViewItem ItemFromPoint(Point point) { return ItemFromPoint(point.X, point.Y, false); }

        internal void OnItemsChanged()
        {
            List<UltraListViewItem> items = new List<UltraListViewItem>(m_items.m_items);
            if (MainColumn.Sorting != Sorting.None)
            {
                items.Sort((a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase));
                if (MainColumn.Sorting == Sorting.Descending) items.Reverse();
            }
            m_view.BeginUpdate();
            try
            {
                m_view.Items.Clear();
                foreach (UltraListViewItem item in items)
                {
                    ListViewItem v = new ListViewItem(item.Text);
                    v.Tag = item;
                    item.m_view = v;
                    item.Apply();
                    m_view.Items.Add(v);
                }
            }
            finally { m_view.EndUpdate(); }
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { m_view.HideSelection = ItemSettings.HideSelection; OnItemsChanged(); }
    }
}
