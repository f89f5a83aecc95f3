// Stand-in for the third-party tree control (namespace Infragistics.Win.UltraWinTree). The tree keeps its
// nodes (key, text, tag, check state, images, appearance) and shows them in a Windows Forms TreeView: check
// boxes for check-box node styles, the first left image as the node's image, selected nodes highlighted
// (several may be selected), label editing with validation, expand/collapse/select/check events and the
// overridable On... methods the program's subclasses use. Written from the program's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win
{
    /// <summary>Base of the controls that report the elements under the mouse.</summary>
    public class UltraControlBase : Control
    {
        /// <summary>Raised when the mouse enters an element.</summary>
        public event UIElementEventHandler MouseEnterElement;
        /// <summary>Raised when the mouse leaves an element.</summary>
        public event UIElementEventHandler MouseLeaveElement;
        /// <summary>Raises MouseEnterElement.</summary>
        protected virtual void OnMouseEnterElement(UIElementEventArgs e) { if (MouseEnterElement != null) MouseEnterElement(this, e); }
        /// <summary>Raises MouseLeaveElement.</summary>
        protected virtual void OnMouseLeaveElement(UIElementEventArgs e) { if (MouseLeaveElement != null) MouseLeaveElement(this, e); }
        internal void RaiseMouseEnterElement(UIElement element) { OnMouseEnterElement(new UIElementEventArgs(element)); }
        internal void RaiseMouseLeaveElement(UIElement element) { OnMouseLeaveElement(new UIElementEventArgs(element)); }
        /// <summary>Whether the OS theme is used.</summary>
        public DefaultableBoolean UseOsThemes { get; set; }
        /// <summary>Whether application styling is used.</summary>
        public bool UseAppStyling { get; set; }
        /// <summary>Whether flat mode is used.</summary>
        public bool UseFlatMode { get; set; }
    }
}

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>How a node is drawn.</summary>
    public enum NodeStyle { Default = 0, Standard = 1, CheckBox = 2, CheckBoxTriState = 3, OptionButton = 4, Synchronized = 5 }
    /// <summary>How far the tree scrolls.</summary>
    public enum ScrollBounds { ScrollToLastItem = 0, ScrollToFill = 1, None = 2 }
    /// <summary>How many nodes may be selected.</summary>
    public enum SelectType { Default = 0, None = 1, Single = 2, Extended = 3, SingleAutoDrag = 4, ExtendedAutoDrag = 5 }
    /// <summary>When a click selects.</summary>
    public enum SelectionBehavior { Default = 0, SelectOnMouseDown = 1, SelectOnMouseUp = 2 }
    /// <summary>How nodes are sorted.</summary>
    public enum SortType { Default = 0, None = 1, Ascending = 2, Descending = 3 }
    /// <summary>Whether cells of a node can be edited.</summary>
    public enum AllowCellEdit { Default = 0, Disabled = 1, ReadOnly = 2, Full = 3 }
    /// <summary>How the tree is drawn.</summary>
    public enum ViewStyle { Default = 0, Standard = 1, OutlookExpress = 2, Grid = 3, FreeForm = 4 }

    /// <summary>Settings of nodes (a node's own override the tree's where set).</summary>
    public class Override
    {
        internal UltraTree m_tree;
        private NodeStyle m_nodeStyle;
        private Appearance m_nodeAppearance = new Appearance();
        /// <summary>Node look.</summary>
        public NodeStyle NodeStyle { get { return m_nodeStyle; } set { m_nodeStyle = value; if (m_tree != null) m_tree.OnOverrideChanged(); } }
        /// <summary>Appearance of nodes.</summary>
        public Appearance NodeAppearance { get { return m_nodeAppearance; } set { m_nodeAppearance = value ?? new Appearance(); if (m_tree != null) m_tree.OnOverrideChanged(); } }
        /// <summary>Appearance of selected nodes.</summary>
        public Appearance SelectedNodeAppearance { get; set; } = new Appearance();
        /// <summary>Appearance of the active node.</summary>
        public Appearance ActiveNodeAppearance { get; set; } = new Appearance();
        /// <summary>Whether labels may be edited.</summary>
        public DefaultableBoolean LabelEdit { get; set; }
        /// <summary>Whether nodes may be deleted.</summary>
        public DefaultableBoolean AllowDelete { get; set; }
        /// <summary>How many nodes may be selected.</summary>
        public SelectType SelectionType { get; set; }
        /// <summary>How child nodes are sorted.</summary>
        public SortType Sort { get; set; }
        /// <summary>Comparer of nodes used to sort (null: by text).</summary>
        public IComparer SortComparer { get; set; }
        /// <summary>Whether expansion indicators show.</summary>
        public ShowExpansionIndicator ShowExpansionIndicator { get; set; }
        /// <summary>Tooltip text of nodes.</summary>
        public string TipStyleNode { get; set; }
        /// <summary>Border of nodes.</summary>
        public UIElementBorderStyle BorderStyleNode { get; set; }
        /// <summary>Node spacing.</summary>
        public int NodeSpacingAfter { get; set; } = -1;
        /// <summary>Node spacing.</summary>
        public int NodeSpacingBefore { get; set; } = -1;
        /// <summary>Hot tracking.</summary>
        public DefaultableBoolean HotTracking { get; set; }
    }

    /// <summary>Column settings of the tree (grid view style).</summary>
    public class UltraTreeColumnSettings
    {
        /// <summary>The columns of the root nodes.</summary>
        public UltraTreeColumnSet RootColumnSet { get; set; }
        /// <summary>Whether columns size automatically.</summary>
        public DefaultableBoolean AutoFitColumns { get; set; }
        /// <summary>Whether column headers show.</summary>
        public DefaultableBoolean ShowColumnHeaders { get; set; }
    }

    /// <summary>A set of columns of nodes.</summary>
    public class UltraTreeColumnSet
    {
        /// <summary>The key.</summary>
        public string Key { get; set; }
    }

    /// <summary>The images of a node.</summary>
    public class ImagesCollection : IEnumerable
    {
        private readonly UltraTreeNode m_node;
        private readonly List<object> m_images = new List<object>();
        internal ImagesCollection(UltraTreeNode node) { m_node = node; }
        /// <summary>Number of images.</summary>
        public int Count { get { return m_images.Count; } }
        /// <summary>The image at an index (an Image or an index into the tree's image list).</summary>
        public object this[int index] { get { return m_images[index]; } }
        /// <summary>Adds an image.</summary>
        public int Add(object image) { m_images.Add(image); m_node.UpdateView(); return m_images.Count - 1; }
        /// <summary>Removes every image.</summary>
        public void Clear() { m_images.Clear(); m_node.UpdateView(); }
        /// <summary>Removes the image at an index.</summary>
        public void RemoveAt(int index) { m_images.RemoveAt(index); m_node.UpdateView(); }
        /// <summary>Enumerates the images.</summary>
        public IEnumerator GetEnumerator() { return m_images.GetEnumerator(); }
    }

    /// <summary>A node of the tree.</summary>
    public class UltraTreeNode
    {
        private string m_key;
        private string m_text = string.Empty;
        private readonly TreeNodesCollection m_nodes;
        internal TreeNodesCollection m_owner;
        private CheckState m_checkedState;
        private readonly Override m_override = new Override();
        private readonly ImagesCollection m_leftImages;
        private readonly ImagesCollection m_rightImages;
        internal TreeNode m_view;
        private bool m_expanded;
        private bool m_visible = true;
        private bool m_enabled = true;

        /// <summary>A node.</summary>
        public UltraTreeNode() : this(null, string.Empty) { }
        /// <summary>A node with a key.</summary>
        public UltraTreeNode(string key) : this(key, string.Empty) { }
        /// <summary>A node with a key and text.</summary>
        public UltraTreeNode(string key, string text)
        {
            m_key = key;
            m_text = text ?? string.Empty;
            m_nodes = new TreeNodesCollection(this);
            m_leftImages = new ImagesCollection(this);
            m_rightImages = new ImagesCollection(this);
            m_override.NodeAppearance = new Appearance();
            // A change of the node's own colors shows at once (a control marks nodes that way).
            m_override.NodeAppearance.Changed += delegate { UpdateView(); };
        }

        /// <summary>The key (unique in the tree).</summary>
        public string Key { get { return m_key; } set { m_key = value; } }
        /// <summary>The text.</summary>
        public string Text { get { return m_text; } set { m_text = value ?? string.Empty; UpdateView(); } }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>The child nodes.</summary>
        public TreeNodesCollection Nodes { get { return m_nodes; } }
        /// <summary>The parent node (null: a root node).</summary>
        public UltraTreeNode Parent { get { return m_owner == null ? null : m_owner.ParentNode; } }
        /// <summary>The tree.</summary>
        public UltraTree Control { get { return m_owner == null ? null : m_owner.Tree; } }
        /// <summary>Settings of this node.</summary>
        public Override Override { get { return m_override; } }
        /// <summary>Images left of the text.</summary>
        public ImagesCollection LeftImages { get { return m_leftImages; } }
        /// <summary>Images right of the text.</summary>
        public ImagesCollection RightImages { get { return m_rightImages; } }
        /// <summary>Whether cells can be edited.</summary>
        public AllowCellEdit AllowCellEdit { get; set; }
        /// <summary>Index among its siblings.</summary>
        public int Index { get { return m_owner == null ? -1 : m_owner.IndexOf(this); } }
        /// <summary>Level (0: root).</summary>
        public int Level { get { int l = 0; for (UltraTreeNode p = Parent; p != null; p = p.Parent) l++; return l; } }
        /// <summary>Whether the node is enabled.</summary>
        public bool Enabled { get { return m_enabled; } set { m_enabled = value; UpdateView(); } }
        /// <summary>Whether the node shows.</summary>
        public bool Visible { get { return m_visible; } set { m_visible = value; UltraTree t = Control; if (t != null) t.RebuildView(); } }

        /// <summary>The texts of the node and its ancestors joined by the tree's path separator.</summary>
        public string FullPath
        {
            get
            {
                UltraTree tree = Control;
                string separator = tree == null ? "\\" : tree.PathSeparator;
                return Parent == null ? m_text : Parent.FullPath + separator + m_text;
            }
        }

        /// <summary>The check state.</summary>
        public CheckState CheckedState
        {
            get { return m_checkedState; }
            set
            {
                if (m_checkedState == value) return;
                UltraTree tree = Control;
                if (tree != null && !tree.RaiseBeforeCheck(this, value)) return;
                m_checkedState = value;
                UpdateView();
                if (tree != null) tree.RaiseAfterCheck(this);
            }
        }

        /// <summary>Whether the node is checked.</summary>
        public bool Checked { get { return m_checkedState == CheckState.Checked; } set { CheckedState = value ? CheckState.Checked : CheckState.Unchecked; } }

        /// <summary>Whether the children show.</summary>
        public bool Expanded
        {
            get { return m_expanded; }
            set
            {
                if (m_expanded == value) return;
                UltraTree tree = Control;
                if (tree == null || m_view == null) { m_expanded = value; return; }
                if (value) m_view.Expand(); else m_view.Collapse();
            }
        }

        internal void SetExpanded(bool value) { m_expanded = value; }

        /// <summary>Whether the node is selected.</summary>
        public bool Selected
        {
            get { UltraTree t = Control; return t != null && t.SelectedNodes.Contains(this); }
            set { UltraTree t = Control; if (t != null) t.SetSelected(this, value, false); }
        }

        /// <summary>Whether the node is the active node.</summary>
        public bool IsActive { get { UltraTree t = Control; return t != null && t.ActiveNode == this; } }

        /// <summary>Whether the node is in the visible part of the tree.</summary>
        public bool IsInView { get { return m_view != null && m_view.IsVisible; } }

        /// <summary>Whether every ancestor is expanded.</summary>
        public bool IsExpandedAncestors { get { for (UltraTreeNode p = Parent; p != null; p = p.Parent) if (!p.Expanded) return false; return true; } }

        /// <summary>The next node shown (below this one, expanded nodes' children included).</summary>
        public UltraTreeNode NextVisibleNode { get { return m_view == null ? null : UltraTree.NodeOf(m_view.NextVisibleNode); } }
        /// <summary>The node shown above this one.</summary>
        public UltraTreeNode PrevVisibleNode { get { return m_view == null ? null : UltraTree.NodeOf(m_view.PrevVisibleNode); } }
        /// <summary>The next sibling.</summary>
        public UltraTreeNode NextSibling { get { return m_owner == null || Index + 1 >= m_owner.Count ? null : m_owner[Index + 1]; } }
        /// <summary>The previous sibling.</summary>
        public UltraTreeNode PrevSibling { get { return m_owner == null || Index <= 0 ? null : m_owner[Index - 1]; } }
        /// <summary>Whether the node has children.</summary>
        public bool HasNodes { get { return m_nodes.Count > 0; } }

        /// <summary>Scrolls the node into view (expanding its ancestors).</summary>
        public void BringIntoView() { if (m_view != null) m_view.EnsureVisible(); }
        /// <summary>Scrolls the node into view.</summary>
        public void BringIntoView(bool scrollToTop) { BringIntoView(); }

        /// <summary>Expands the node and its descendants.</summary>
        public void ExpandAll()
        {
            Expanded = true;
            foreach (UltraTreeNode n in m_nodes) n.ExpandAll();
        }

        /// <summary>Expands the node and its descendants.</summary>
        public void ExpandAll(ExpandAllType type) { ExpandAll(); }

        /// <summary>Collapses the node and its descendants.</summary>
        public void CollapseAll()
        {
            foreach (UltraTreeNode n in m_nodes) n.CollapseAll();
            Expanded = false;
        }

        /// <summary>Starts editing the label.</summary>
        public void BeginEdit() { if (m_view != null && Control != null) { Control.AllowEditOnce(); m_view.BeginEdit(); } }

        /// <summary>Removes the node from its parent.</summary>
        public void Remove() { if (m_owner != null) m_owner.Remove(this); }

        /// <summary>Whether this node is a descendant of another.</summary>
        public bool IsAncestorOf(UltraTreeNode node) { for (UltraTreeNode p = node == null ? null : node.Parent; p != null; p = p.Parent) if (p == this) return true; return false; }

        internal NodeStyle NodeStyleResolved
        {
            get
            {
                if (m_override.NodeStyle != NodeStyle.Default) return m_override.NodeStyle;
                for (UltraTreeNode p = Parent; p != null; p = p.Parent)
                    if (p.m_override.NodeStyle != NodeStyle.Default && p.m_override.NodeStyle != NodeStyle.Synchronized) return p.m_override.NodeStyle;
                UltraTree t = Control;
                return t == null ? NodeStyle.Standard : t.Override.NodeStyle;
            }
        }

        internal DefaultableBoolean Resolve(Func<Override, DefaultableBoolean> get)
        {
            for (UltraTreeNode n = this; n != null; n = n.Parent)
            {
                DefaultableBoolean v = get(n.m_override);
                if (v != DefaultableBoolean.Default) return v;
            }
            UltraTree t = Control;
            return t == null ? DefaultableBoolean.Default : get(t.Override);
        }

        /// <summary>Brings the view node up to date.</summary>
        internal void UpdateView()
        {
            UltraTree tree = Control;
            if (m_view == null || tree == null) return;
            tree.UpdateViewNode(this);
        }

        /// <summary>The text.</summary>
        public override string ToString() { return m_text; }
    }

    /// <summary>How far ExpandAll goes.</summary>
    public enum ExpandAllType { Always = 0, OnlyNodesWithChildren = 1 }

    /// <summary>The child nodes of a node (or the root nodes of a tree).</summary>
    public class TreeNodesCollection : IEnumerable
    {
        private readonly UltraTreeNode m_parent;
        private UltraTree m_tree;
        private readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();

        internal TreeNodesCollection(UltraTreeNode parent) { m_parent = parent; }
        internal TreeNodesCollection(UltraTree tree) { m_tree = tree; }

        internal UltraTreeNode ParentNode { get { return m_parent; } }
        internal UltraTree Tree { get { return m_tree ?? (m_parent == null ? null : m_parent.Control); } }

        /// <summary>Number of nodes.</summary>
        public int Count { get { return m_nodes.Count; } }
        /// <summary>The node at an index.</summary>
        public UltraTreeNode this[int index] { get { return m_nodes[index]; } }
        /// <summary>The node with a key (null: none).</summary>
        public UltraTreeNode this[string key] { get { return m_nodes.Find(n => n.Key == key); } }
        /// <summary>Whether a node with the key is in the collection.</summary>
        public bool Exists(string key) { return m_nodes.Exists(n => n.Key == key); }
        /// <summary>Index of a node.</summary>
        public int IndexOf(UltraTreeNode node) { return m_nodes.IndexOf(node); }
        /// <summary>Index of the node with a key.</summary>
        public int IndexOf(string key) { return m_nodes.FindIndex(n => n.Key == key); }
        /// <summary>Whether a node is in the collection.</summary>
        public bool Contains(UltraTreeNode node) { return m_nodes.Contains(node); }

        /// <summary>Adds a new node and returns it.</summary>
        public UltraTreeNode Add() { return Add(new UltraTreeNode()); }
        /// <summary>Adds a new node with a key.</summary>
        public UltraTreeNode Add(string key) { return Add(new UltraTreeNode(key)); }
        /// <summary>Adds a new node with a key and text.</summary>
        public UltraTreeNode Add(string key, string text) { return Add(new UltraTreeNode(key, text)); }
        /// <summary>Adds a node (sorted in when the tree sorts).</summary>
        public UltraTreeNode Add(UltraTreeNode node) { return Insert(SortedIndex(node), node); }
        /// <summary>Adds nodes.</summary>
        public void AddRange(UltraTreeNode[] nodes) { foreach (UltraTreeNode n in nodes) Add(n); }

        /// <summary>Inserts a node at an index.</summary>
        public UltraTreeNode Insert(int index, UltraTreeNode node)
        {
            UltraTree tree = Tree;
            if (tree != null && !string.IsNullOrEmpty(node.Key) && tree.GetNodeByKey(node.Key) != null)
                throw new ArgumentException("A node with this key already exists: " + node.Key);
            if (node.m_owner != null) node.m_owner.Remove(node);
            index = Math.Max(0, Math.Min(index, m_nodes.Count));
            node.m_owner = this;
            m_nodes.Insert(index, node);
            if (tree != null) tree.OnNodeInserted(this, node, index);
            return node;
        }

        /// <summary>Inserts a new node with a key and text.</summary>
        public UltraTreeNode Insert(int index, string key, string text) { return Insert(index, new UltraTreeNode(key, text)); }

        /// <summary>Removes a node.</summary>
        public void Remove(UltraTreeNode node)
        {
            if (!m_nodes.Remove(node)) return;
            UltraTree tree = Tree;
            if (tree != null) tree.OnNodeRemoved(node);
            node.m_owner = null;
        }

        /// <summary>Removes the node at an index.</summary>
        public void RemoveAt(int index) { Remove(m_nodes[index]); }

        /// <summary>Removes every node.</summary>
        public void Clear()
        {
            foreach (UltraTreeNode n in m_nodes.ToArray()) Remove(n);
        }

        internal List<UltraTreeNode> List { get { return m_nodes; } }

        /// <summary>Puts the nodes at a depth below this collection (0: its own) back in sort order.</summary>
        internal void RefreshSort(int level)
        {
            UltraTreeNode[] nodes = m_nodes.ToArray();
            if (level > 0)
            {
                foreach (UltraTreeNode n in nodes) n.Nodes.RefreshSort(level - 1);
                return;
            }
            foreach (UltraTreeNode n in nodes) Remove(n);
            foreach (UltraTreeNode n in nodes) Add(n);
        }

        private int SortedIndex(UltraTreeNode node)
        {
            UltraTree tree = Tree;
            Override o = m_parent != null && m_parent.Override.Sort != SortType.Default ? m_parent.Override : (tree == null ? null : tree.Override);
            if (o == null || (o.Sort != SortType.Ascending && o.Sort != SortType.Descending && o.SortComparer == null)) return m_nodes.Count;
            for (int i = 0; i < m_nodes.Count; i++)
            {
                int c = o.SortComparer != null ? o.SortComparer.Compare(node, m_nodes[i]) : string.Compare(node.Text, m_nodes[i].Text, StringComparison.CurrentCultureIgnoreCase);
                if (o.Sort == SortType.Descending) c = -c;
                if (c < 0) return i;
            }
            return m_nodes.Count;
        }

        /// <summary>Enumerates the nodes.</summary>
        public IEnumerator GetEnumerator() { return m_nodes.ToArray().GetEnumerator(); }
    }

    /// <summary>The selected nodes.</summary>
    public class SelectedNodesCollection : IEnumerable<UltraTreeNode>
    {
        internal readonly List<UltraTreeNode> m_nodes = new List<UltraTreeNode>();
        /// <summary>Number of selected nodes.</summary>
        public int Count { get { return m_nodes.Count; } }
        /// <summary>The selected node at an index.</summary>
        public UltraTreeNode this[int index] { get { return m_nodes[index]; } }
        /// <summary>Whether a node is selected.</summary>
        public bool Contains(UltraTreeNode node) { return m_nodes.Contains(node); }
        /// <summary>Adds a node to this collection (a proposed selection).</summary>
        public void Add(UltraTreeNode node) { if (!m_nodes.Contains(node)) m_nodes.Add(node); }
        /// <summary>Removes a node from this collection.</summary>
        public void Remove(UltraTreeNode node) { m_nodes.Remove(node); }
        /// <summary>Empties this collection.</summary>
        public void Clear() { m_nodes.Clear(); }
        /// <summary>The nodes as an array.</summary>
        public UltraTreeNode[] All { get { return m_nodes.ToArray(); } }
        /// <summary>Sorts the nodes in the order shown.</summary>
        public void SortByPosition() { m_nodes.Sort((a, b) => UltraTree.ComparePosition(a, b)); }
        /// <summary>Enumerates the selected nodes.</summary>
        public IEnumerator<UltraTreeNode> GetEnumerator() { return ((IEnumerable<UltraTreeNode>)m_nodes.ToArray()).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The element of a node's text, for hit tests.</summary>
    public class NodeSelectableAreaUIElement : UIElement
    {
        internal NodeSelectableAreaUIElement(UIElement parent, Rectangle rect, UltraTreeNode node) : base(parent, rect, node) { Node = node; }
        /// <summary>The node.</summary>
        public UltraTreeNode Node { get; private set; }
    }

    /// <summary>Arguments about a node.</summary>
    public class NodeEventArgs : EventArgs
    {
        /// <summary>Arguments for a node.</summary>
        public NodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        /// <summary>The node.</summary>
        public UltraTreeNode TreeNode { get; private set; }
    }
    /// <summary>Handler about a node.</summary>
    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
    /// <summary>Handler about a node.</summary>
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    /// <summary>Arguments about a node that the handler may cancel.</summary>
    public class CancelableNodeEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for a node.</summary>
        public CancelableNodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        /// <summary>The node.</summary>
        public UltraTreeNode TreeNode { get; private set; }
    }
    /// <summary>Handler about a node that may cancel.</summary>
    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);

    /// <summary>Arguments before the selection changes.</summary>
    public class BeforeSelectEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for a proposed selection.</summary>
        public BeforeSelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        /// <summary>The proposed selection.</summary>
        public SelectedNodesCollection NewSelections { get; private set; }
    }
    /// <summary>Handler before the selection changes.</summary>
    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);

    /// <summary>Arguments after the selection changed.</summary>
    public class SelectEventArgs : EventArgs
    {
        /// <summary>Arguments for the selection.</summary>
        public SelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        /// <summary>The selection.</summary>
        public SelectedNodesCollection NewSelections { get; private set; }
    }
    /// <summary>Handler after the selection changed.</summary>
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    /// <summary>Arguments before a node's check state changes.</summary>
    public class BeforeCheckEventArgs : CancelableNodeEventArgs
    {
        /// <summary>Arguments for a node and its new state.</summary>
        public BeforeCheckEventArgs(UltraTreeNode node, CheckState newValue) : base(node) { NewValue = newValue; }
        /// <summary>The new state.</summary>
        public CheckState NewValue { get; private set; }
    }
    /// <summary>Handler before a node's check state changes.</summary>
    public delegate void BeforeCheckEventHandler(object sender, BeforeCheckEventArgs e);

    /// <summary>Arguments validating an edited label.</summary>
    public class ValidateLabelEditEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for a node and the edited text.</summary>
        public ValidateLabelEditEventArgs(UltraTreeNode node, string labelEditText) { Node = node; LabelEditText = labelEditText; }
        /// <summary>The node.</summary>
        public UltraTreeNode Node { get; private set; }
        /// <summary>The edited text (the handler may change it).</summary>
        public string LabelEditText { get; set; }
        /// <summary>Whether the label stays in edit mode.</summary>
        public bool StayInEditMode { get; set; }
    }
    /// <summary>Handler validating an edited label.</summary>
    public delegate void ValidateLabelEditEventHandler(object sender, ValidateLabelEditEventArgs e);

    /// <summary>Arguments before nodes are deleted.</summary>
    public class BeforeNodesDeletedEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for nodes.</summary>
        public BeforeNodesDeletedEventArgs(UltraTreeNode[] nodes) { Nodes = nodes; }
        /// <summary>The nodes.</summary>
        public UltraTreeNode[] Nodes { get; private set; }
        /// <summary>Whether the tree asks the user.</summary>
        public bool DisplayPromptMsg { get; set; } = true;
    }
    /// <summary>Handler before nodes are deleted.</summary>
    public delegate void BeforeNodesDeletedEventHandler(object sender, BeforeNodesDeletedEventArgs e);

    /// <summary>The TreeView that draws a tree; it counts the user's mouse and key input in progress.</summary>
    internal sealed class InnerTreeView : TreeView
    {
        internal int UserInput;
        protected override void WndProc(ref Message m)
        {
            bool input = m.Msg >= 0x0100 && m.Msg <= 0x0109 || m.Msg >= 0x0201 && m.Msg <= 0x020E;
            if (input) UserInput++;
            try { base.WndProc(ref m); }
            finally { if (input) UserInput--; }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            UserInput++;
            try { base.OnMouseDown(e); }
            finally { UserInput--; }
        }
        /// <summary>
        /// Whether the view is taking the focus or a right button goes up: where no node is selected, Mono's TreeView
        /// then selects one on its own (the top node, the node clicked).
        /// </summary>
        internal int SelectingOnItsOwn;
        protected override void OnGotFocus(EventArgs e)
        {
            SelectingOnItsOwn++;
            try { base.OnGotFocus(e); }
            finally { SelectingOnItsOwn--; }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) SelectingOnItsOwn++;
            try { base.OnMouseUp(e); }
            finally { if (e.Button == MouseButtons.Right) SelectingOnItsOwn--; }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            UserInput++;
            try { base.OnKeyDown(e); }
            finally { UserInput--; }
        }
    }

    /// <summary>Switches the tree's events on and off.</summary>
    public class TreeEventManager
    {
        /// <summary>Whether the tree raises its before/after events.</summary>
        public bool AllEventsEnabled { get; set; } = true;
    }

    /// <summary>The tree control.</summary>
    public class UltraTree : UltraControlBase, ISupportInitialize
    {
        private readonly InnerTreeView m_view;
        private readonly TreeEventManager m_eventManager = new TreeEventManager();
        private readonly TreeNodesCollection m_nodes;
        private Override m_override = new Override();
        private readonly SelectedNodesCollection m_selected = new SelectedNodesCollection();
        private readonly ImageList m_images = new ImageList();
        private readonly Dictionary<Image, int> m_imageIndex = new Dictionary<Image, int>();
        private UltraTreeNode m_activeNode;
        private UltraTreeNode m_hoverNode;
        private bool m_syncing;
        private bool m_editOnce;
        private int m_updating;

        /// <summary>An empty tree.</summary>
        public UltraTree()
        {
            m_nodes = new TreeNodesCollection(this);
            m_override.m_tree = this;
            m_images.ColorDepth = ColorDepth.Depth32Bit;
            m_images.ImageSize = new Size(16, 16);
            m_view = new InnerTreeView();
            m_view.Dock = DockStyle.Fill;
            m_view.HideSelection = false;
            m_view.ImageList = m_images;
            m_view.ShowNodeToolTips = true;
            m_view.BeforeExpand += (s, e) => { if (!m_syncing) { CancelableNodeEventArgs a = new CancelableNodeEventArgs(NodeOf(e.Node)); OnBeforeExpand(a); e.Cancel = a.Cancel; } };
            m_view.AfterExpand += (s, e) => { UltraTreeNode n = NodeOf(e.Node); if (n == null) return; n.SetExpanded(true); if (!m_syncing) OnAfterExpand(new NodeEventArgs(n)); };
            m_view.BeforeCollapse += (s, e) => { if (!m_syncing) { CancelableNodeEventArgs a = new CancelableNodeEventArgs(NodeOf(e.Node)); OnBeforeCollapse(a); e.Cancel = a.Cancel; } };
            m_view.AfterCollapse += (s, e) => { UltraTreeNode n = NodeOf(e.Node); if (n == null) return; n.SetExpanded(false); if (!m_syncing) OnAfterCollapse(new NodeEventArgs(n)); };
            m_view.BeforeCheck += (s, e) => { if (m_syncing) return; UltraTreeNode n = NodeOf(e.Node); if (n == null) return; e.Cancel = true; n.CheckedState = e.Node.Checked ? CheckState.Unchecked : CheckState.Checked; };
            m_view.BeforeSelect += (s, e) =>
            {
                if (m_syncing) return;
                // The view selects a node on its own when first shown, when it takes the focus and on a right click;
                // only the user's selections count.
                if (m_view.UserInput == 0 || m_view.SelectingOnItsOwn > 0) { e.Cancel = true; return; }
                UltraTreeNode n = NodeOf(e.Node);
                if (n != null && !SetSelected(n, true, (ModifierKeys & Keys.Control) != 0)) e.Cancel = true;
            };
            m_view.AfterSelect += (s, e) => { if (!m_syncing) SetActive(NodeOf(e.Node)); };
            m_view.BeforeLabelEdit += View_BeforeLabelEdit;
            m_view.AfterLabelEdit += View_AfterLabelEdit;
            m_view.NodeMouseHover += (s, e) =>
            {
                UltraTreeNode n = NodeOf(e.Node);
                if (n == m_hoverNode) return;
                if (m_hoverNode != null) RaiseMouseLeaveElement(new NodeSelectableAreaUIElement(null, Rectangle.Empty, m_hoverNode));
                m_hoverNode = n;
                if (n != null) RaiseMouseEnterElement(new NodeSelectableAreaUIElement(null, e.Node.Bounds, n));
            };
            m_view.MouseLeave += (s, e) => { if (m_hoverNode != null) { RaiseMouseLeaveElement(new NodeSelectableAreaUIElement(null, Rectangle.Empty, m_hoverNode)); m_hoverNode = null; } };
            m_view.MouseDown += (s, e) => OnMouseDown(Translate(e));
            // A right click is a click wherever the button goes up, raised before the mouse up (Mono's
            // TreeView raises it on a node only, as the button goes down).
            m_view.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) OnMouseClick(Translate(e)); OnMouseUp(Translate(e)); };
            m_view.MouseMove += (s, e) => OnMouseMove(Translate(e));
            m_view.MouseClick += (s, e) => { if (e.Button != MouseButtons.Right) OnMouseClick(Translate(e)); };
            m_view.MouseDoubleClick += (s, e) => OnMouseDoubleClick(Translate(e));
            m_view.DoubleClick += (s, e) => OnDoubleClick(e);
            m_view.Click += (s, e) => OnClick(e);
            m_view.KeyDown += View_KeyDown;
            m_view.KeyUp += (s, e) => OnKeyUp(e);
            m_view.KeyPress += (s, e) => OnKeyPress(e);
            m_view.ItemDrag += (s, e) => OnItemDrag(e);
            m_view.DragEnter += (s, e) => OnDragEnter(e);
            m_view.DragOver += (s, e) => OnDragOver(e);
            m_view.DragDrop += (s, e) => OnDragDrop(e);
            Controls.Add(m_view);
            Size = new Size(150, 200);
        }

        private MouseEventArgs Translate(MouseEventArgs e)
        {
            Point p = PointToClient(m_view.PointToScreen(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }

        /// <summary>The root nodes.</summary>
        public TreeNodesCollection Nodes { get { return m_nodes; } }

        /// <summary>Puts the nodes at a depth (0: the root nodes) back in sort order.</summary>
        public void RefreshSort(int level) { m_nodes.RefreshSort(level); }
        /// <summary>Settings of every node.</summary>
        public Override Override
        {
            get { return m_override; }
            set { m_override = value ?? new Override(); m_override.m_tree = this; OnOverrideChanged(); }
        }
        /// <summary>The selected nodes.</summary>
        public SelectedNodesCollection SelectedNodes { get { return m_selected; } }
        /// <summary>Column settings.</summary>
        public UltraTreeColumnSettings ColumnSettings { get; } = new UltraTreeColumnSettings();
        /// <summary>How the tree is drawn.</summary>
        public ViewStyle ViewStyle { get; set; }
        /// <summary>How far the tree scrolls.</summary>
        public ScrollBounds ScrollBounds { get; set; }
        /// <summary>Color drawn transparent in images.</summary>
        public Color ImageTransparentColor { get; set; }
        /// <summary>Switches the tree's before/after events on and off.</summary>
        public TreeEventManager EventManager { get { return m_eventManager; } }
        /// <summary>Colour of the expansion indicators.</summary>
        public Color ExpansionIndicatorColor { get; set; }
        /// <summary>When a click selects.</summary>
        public SelectionBehavior SelectionBehavior { get; set; }
        /// <summary>Images an index in a node's images refers to.</summary>
        public ImageList ImageList { get; set; }
        /// <summary>Border.</summary>
        public UIElementBorderStyle BorderStyle { get; set; }
        /// <summary>Appearance.</summary>
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>Separator of FullPath.</summary>
        public string PathSeparator { get { return m_view.PathSeparator; } set { m_view.PathSeparator = value; } }
        /// <summary>Whether the selection shows when the tree has no focus.</summary>
        public bool HideSelection { get { return m_view.HideSelection; } set { m_view.HideSelection = value; } }
        /// <summary>Whether lines connect nodes.</summary>
        public bool ShowLines { get { return m_view.ShowLines; } set { m_view.ShowLines = value; } }
        /// <summary>Whether root nodes show expansion indicators.</summary>
        public bool ShowRootLines { get { return m_view.ShowRootLines; } set { m_view.ShowRootLines = value; } }
        /// <summary>Indentation.</summary>
        public int Indent { get { return m_view.Indent; } set { m_view.Indent = value; } }
        /// <summary>Whether drops are allowed.</summary>
        public override bool AllowDrop { get { return base.AllowDrop; } set { base.AllowDrop = value; m_view.AllowDrop = value; } }

        /// <summary>Raised before a node expands.</summary>
        public event BeforeNodeChangedEventHandler BeforeExpand;
        /// <summary>Raised after a node expanded.</summary>
        public event AfterNodeChangedEventHandler AfterExpand;
        /// <summary>Raised before a node collapses.</summary>
        public event BeforeNodeChangedEventHandler BeforeCollapse;
        /// <summary>Raised after a node collapsed.</summary>
        public event AfterNodeChangedEventHandler AfterCollapse;
        /// <summary>Raised before the selection changes.</summary>
        public event BeforeNodeSelectEventHandler BeforeSelect;
        /// <summary>Raised after the selection changed.</summary>
        public event AfterNodeSelectEventHandler AfterSelect;
        /// <summary>Raised before a check state changes.</summary>
        public event BeforeCheckEventHandler BeforeCheck;
        /// <summary>Raised after a check state changed.</summary>
        public event AfterNodeChangedEventHandler AfterCheck;
        /// <summary>Raised after the active node changed.</summary>
        public event AfterNodeChangedEventHandler AfterActivate;
        /// <summary>Raised before a label is edited.</summary>
        public event BeforeNodeChangedEventHandler BeforeLabelEdit;
        /// <summary>Raised to validate an edited label.</summary>
        public event ValidateLabelEditEventHandler ValidateLabelEdit;
        /// <summary>Raised after a label was edited.</summary>
        public event AfterNodeChangedEventHandler AfterLabelEdit;
        /// <summary>Raised before nodes are deleted.</summary>
        public event BeforeNodesDeletedEventHandler BeforeDelete;
        /// <summary>Raised when a node is dragged.</summary>
        public event ItemDragEventHandler SelectionDragStart;

        /// <summary>Raises BeforeExpand.</summary>
        protected virtual void OnBeforeExpand(CancelableNodeEventArgs e) { if (BeforeExpand != null && m_eventManager.AllEventsEnabled) BeforeExpand(this, e); }
        /// <summary>Raises AfterExpand.</summary>
        protected virtual void OnAfterExpand(NodeEventArgs e) { if (AfterExpand != null && m_eventManager.AllEventsEnabled) AfterExpand(this, e); }
        /// <summary>Raises BeforeCollapse.</summary>
        protected virtual void OnBeforeCollapse(CancelableNodeEventArgs e) { if (BeforeCollapse != null && m_eventManager.AllEventsEnabled) BeforeCollapse(this, e); }
        /// <summary>Raises AfterCollapse.</summary>
        protected virtual void OnAfterCollapse(NodeEventArgs e) { if (AfterCollapse != null && m_eventManager.AllEventsEnabled) AfterCollapse(this, e); }
        /// <summary>Raises BeforeSelect.</summary>
        protected virtual void OnBeforeSelect(BeforeSelectEventArgs e) { if (BeforeSelect != null && m_eventManager.AllEventsEnabled) BeforeSelect(this, e); }
        /// <summary>Raises AfterSelect.</summary>
        protected virtual void OnAfterSelect(SelectEventArgs e) { if (AfterSelect != null && m_eventManager.AllEventsEnabled) AfterSelect(this, e); }
        /// <summary>Raises BeforeCheck.</summary>
        protected virtual void OnBeforeCheck(BeforeCheckEventArgs e) { if (BeforeCheck != null && m_eventManager.AllEventsEnabled) BeforeCheck(this, e); }
        /// <summary>Raises AfterCheck.</summary>
        protected virtual void OnAfterCheck(NodeEventArgs e) { if (AfterCheck != null && m_eventManager.AllEventsEnabled) AfterCheck(this, e); }
        /// <summary>Raises AfterActivate.</summary>
        protected virtual void OnAfterActivate(NodeEventArgs e) { if (AfterActivate != null && m_eventManager.AllEventsEnabled) AfterActivate(this, e); }
        /// <summary>Raised when a node is dragged.</summary>
        protected virtual void OnItemDrag(ItemDragEventArgs e)
        {
            if (SelectionDragStart != null) SelectionDragStart(this, new ItemDragEventArgs(e.Button, NodeOf(e.Item as TreeNode)));
        }

        internal bool RaiseBeforeCheck(UltraTreeNode node, CheckState value)
        {
            BeforeCheckEventArgs e = new BeforeCheckEventArgs(node, value);
            OnBeforeCheck(e);
            return !e.Cancel;
        }

        internal void RaiseAfterCheck(UltraTreeNode node) { OnAfterCheck(new NodeEventArgs(node)); }

        /// <summary>The active node (the one with the focus).</summary>
        public UltraTreeNode ActiveNode
        {
            get { return m_activeNode; }
            set
            {
                if (value != null && value.m_view != null)
                {
                    m_syncing = true;
                    try { m_view.SelectedNode = value.m_view; }
                    finally { m_syncing = false; }
                }
                SetActive(value);
            }
        }

        private void SetActive(UltraTreeNode node)
        {
            if (node == m_activeNode) return;
            m_activeNode = node;
            if (node != null) OnAfterActivate(new NodeEventArgs(node));
        }

        /// <summary>The first node in view.</summary>
        public UltraTreeNode TopNode
        {
            get { return NodeOf(m_view.TopNode); }
            set { if (value != null && value.m_view != null) m_view.TopNode = value.m_view; }
        }

        /// <summary>The node with a key anywhere in the tree (null: none).</summary>
        public UltraTreeNode GetNodeByKey(string key)
        {
            if (key == null) return null;
            return Find(m_nodes, key);
        }

        private static UltraTreeNode Find(TreeNodesCollection nodes, string key)
        {
            foreach (UltraTreeNode n in nodes.List)
            {
                if (n.Key == key) return n;
                UltraTreeNode found = Find(n.Nodes, key);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Number of root nodes, or of all nodes.</summary>
        public int GetNodeCount(bool includeSubTrees)
        {
            return includeSubTrees ? Count(m_nodes) : m_nodes.Count;
        }

        private static int Count(TreeNodesCollection nodes)
        {
            int n = nodes.Count;
            foreach (UltraTreeNode c in nodes.List) n += Count(c.Nodes);
            return n;
        }

        /// <summary>The node at a point (null: none).</summary>
        public UltraTreeNode GetNodeFromPoint(Point point)
        {
            Point p = m_view.PointToClient(PointToScreen(point));
            return NodeOf(m_view.GetNodeAt(p));
        }

        /// <summary>The node at a point.</summary>
        public UltraTreeNode GetNodeFromPoint(int x, int y) { return GetNodeFromPoint(new Point(x, y)); }

        /// <summary>The tree's element, for hit tests.</summary>
        public UIElement UIElement
        {
            get
            {
                UIElement root = null;
                root = new UIElement(new Rectangle(Point.Empty, Size), p =>
                {
                    UltraTreeNode n = GetNodeFromPoint(p);
                    return n == null ? null : new NodeSelectableAreaUIElement(root, n.m_view.Bounds, n);
                }, this);
                return root;
            }
        }

        /// <summary>Expands every node.</summary>
        public void ExpandAll() { foreach (UltraTreeNode n in m_nodes) n.ExpandAll(); }
        /// <summary>Expands every node.</summary>
        public void ExpandAll(ExpandAllType type) { ExpandAll(); }
        /// <summary>Collapses every node.</summary>
        public void CollapseAll() { foreach (UltraTreeNode n in m_nodes) n.CollapseAll(); }

        /// <summary>Stops drawing until EndUpdate.</summary>
        public void BeginUpdate() { m_updating++; m_view.BeginUpdate(); }
        /// <summary>Draws again.</summary>
        public void EndUpdate() { if (m_updating > 0) m_updating--; m_view.EndUpdate(); }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { RebuildView(); }

        // ---- selection ---------------------------------------------------------------------------------

        /// <summary>Selects or unselects a node (raising BeforeSelect/AfterSelect); false when cancelled.</summary>
        internal bool SetSelected(UltraTreeNode node, bool selected, bool extend)
        {
            SelectType type = m_override.SelectionType;
            SelectedNodesCollection proposed = new SelectedNodesCollection();
            bool multi = type == SelectType.Extended || type == SelectType.ExtendedAutoDrag;
            if (multi && (extend || !selected)) foreach (UltraTreeNode n in m_selected) proposed.Add(n);
            if (selected) proposed.Add(node); else proposed.Remove(node);
            if (SameSelection(proposed)) return true;
            if (type == SelectType.None) return false;
            BeforeSelectEventArgs before = new BeforeSelectEventArgs(proposed);
            OnBeforeSelect(before);
            if (before.Cancel) return false;
            foreach (UltraTreeNode n in m_selected.m_nodes.ToArray()) { m_selected.m_nodes.Remove(n); n.UpdateView(); }
            foreach (UltraTreeNode n in proposed) { m_selected.m_nodes.Add(n); n.UpdateView(); }
            OnAfterSelect(new SelectEventArgs(m_selected));
            return true;
        }

        private bool SameSelection(SelectedNodesCollection proposed)
        {
            if (proposed.Count != m_selected.Count) return false;
            foreach (UltraTreeNode n in proposed) if (!m_selected.Contains(n)) return false;
            return true;
        }

        internal static int ComparePosition(UltraTreeNode a, UltraTreeNode b)
        {
            List<int> pa = Path(a), pb = Path(b);
            for (int i = 0; i < Math.Min(pa.Count, pb.Count); i++)
                if (pa[i] != pb[i]) return pa[i].CompareTo(pb[i]);
            return pa.Count.CompareTo(pb.Count);
        }

        private static List<int> Path(UltraTreeNode n)
        {
            List<int> path = new List<int>();
            for (; n != null; n = n.Parent) path.Insert(0, n.Index);
            return path;
        }

        // ---- view ---------------------------------------------------------------------------------------

        internal static UltraTreeNode NodeOf(TreeNode view) { return view == null ? null : view.Tag as UltraTreeNode; }

        internal void OnOverrideChanged() { m_view.CheckBoxes = UsesCheckBoxes(m_nodes); RefreshAll(m_nodes); }

        private bool UsesCheckBoxes(TreeNodesCollection nodes)
        {
            if (m_override.NodeStyle == NodeStyle.CheckBox || m_override.NodeStyle == NodeStyle.CheckBoxTriState) return true;
            foreach (UltraTreeNode n in nodes.List)
            {
                NodeStyle s = n.Override.NodeStyle;
                if (s == NodeStyle.CheckBox || s == NodeStyle.CheckBoxTriState || UsesCheckBoxes(n.Nodes)) return true;
            }
            return false;
        }

        private void RefreshAll(TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode n in nodes.List) { n.UpdateView(); RefreshAll(n.Nodes); }
        }

        internal void OnNodeInserted(TreeNodesCollection owner, UltraTreeNode node, int index)
        {
            TreeNodeCollection target = owner.ParentNode == null ? m_view.Nodes : (owner.ParentNode.m_view == null ? null : owner.ParentNode.m_view.Nodes);
            if (target == null) return;
            m_syncing = true;
            try
            {
                TreeNode view = CreateView(node);
                target.Insert(Math.Min(index, target.Count), view);
                RestoreExpansion(node);
                if (!m_view.CheckBoxes && UsesCheckBoxes(m_nodes)) m_view.CheckBoxes = true;
            }
            finally { m_syncing = false; }
        }

        private TreeNode CreateView(UltraTreeNode node)
        {
            TreeNode view = new TreeNode(node.Text);
            view.Tag = node;
            node.m_view = view;
            UpdateViewNode(node);
            foreach (UltraTreeNode child in node.Nodes.List)
                if (child.Visible) view.Nodes.Add(CreateView(child));
            return view;
        }

        private void RestoreExpansion(UltraTreeNode node)
        {
            if (node.m_view == null) return;
            foreach (UltraTreeNode child in node.Nodes.List) RestoreExpansion(child);
            if (node.Expanded) node.m_view.Expand();
        }

        internal void OnNodeRemoved(UltraTreeNode node)
        {
            m_syncing = true;
            try
            {
                if (node.m_view != null) node.m_view.Remove();
                Detach(node);
            }
            finally { m_syncing = false; }
            if (m_activeNode != null && (m_activeNode == node || node.IsAncestorOf(m_activeNode))) m_activeNode = null;
        }

        private void Detach(UltraTreeNode node)
        {
            node.m_view = null;
            m_selected.m_nodes.Remove(node);
            if (m_hoverNode == node) m_hoverNode = null;
            foreach (UltraTreeNode child in node.Nodes.List) Detach(child);
        }

        internal void RebuildView()
        {
            m_syncing = true;
            m_view.BeginUpdate();
            try
            {
                m_view.Nodes.Clear();
                m_view.CheckBoxes = UsesCheckBoxes(m_nodes);
                foreach (UltraTreeNode n in m_nodes.List)
                    if (n.Visible) { m_view.Nodes.Add(CreateView(n)); RestoreExpansion(n); }
            }
            finally { m_view.EndUpdate(); m_syncing = false; }
        }

        internal void UpdateViewNode(UltraTreeNode node)
        {
            TreeNode view = node.m_view;
            if (view == null) return;
            bool was = m_syncing;
            m_syncing = true;
            try
            {
                if (view.Text != node.Text) view.Text = node.Text;
                if (view.Checked != (node.CheckedState == CheckState.Checked)) view.Checked = node.CheckedState == CheckState.Checked;
                int image = ImageIndexOf(node.LeftImages.Count > 0 ? node.LeftImages[0] : null);
                view.ImageIndex = image;
                view.SelectedImageIndex = image;
                Appearance a = new Appearance();
                m_override.NodeAppearance.MergeOnto(a);
                node.Override.NodeAppearance.MergeOnto(a);
                bool selected = m_selected.Contains(node);
                view.BackColor = selected ? SystemColors.Highlight : a.BackColor;
                view.ForeColor = selected ? SystemColors.HighlightText : (!node.Enabled ? SystemColors.GrayText : a.ForeColor);
                view.NodeFont = a.FontData.IsDefault ? null : a.FontData.Apply(Font);
            }
            finally { m_syncing = was; }
        }

        private int ImageIndexOf(object image)
        {
            if (image is int)
            {
                int i = (int)image;
                if (ImageList == null || i < 0 || i >= ImageList.Images.Count) return -1;
                image = ImageList.Images[i];
            }
            Image img = image as Image;
            if (img == null)
            {
                Icon icon = image as Icon;
                if (icon == null) return m_images.Images.Count > 0 ? BlankIndex() : -1;
                img = icon.ToBitmap();
            }
            int index;
            if (!m_imageIndex.TryGetValue(img, out index))
            {
                m_images.Images.Add(img);
                index = m_images.Images.Count - 1;
                m_imageIndex[img] = index;
            }
            return index;
        }

        private int m_blank = -1;
        private int BlankIndex()
        {
            if (m_blank < 0)
            {
                m_images.Images.Add(new Bitmap(16, 16));
                m_blank = m_images.Images.Count - 1;
            }
            return m_blank;
        }

        internal void AllowEditOnce() { m_editOnce = true; m_view.LabelEdit = true; }

        private void View_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            UltraTreeNode node = NodeOf(e.Node);
            bool once = m_editOnce;
            m_editOnce = false;
            if (node == null || (!once && node.Resolve(o => o.LabelEdit) != DefaultableBoolean.True)) { e.CancelEdit = true; return; }
            CancelableNodeEventArgs args = new CancelableNodeEventArgs(node);
            if (BeforeLabelEdit != null) BeforeLabelEdit(this, args);
            if (args.Cancel) e.CancelEdit = true;
        }

        private void View_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            UltraTreeNode node = NodeOf(e.Node);
            if (node == null || e.Label == null) return;
            ValidateLabelEditEventArgs v = new ValidateLabelEditEventArgs(node, e.Label);
            if (ValidateLabelEdit != null) ValidateLabelEdit(this, v);
            if (v.Cancel)
            {
                e.CancelEdit = true;
                if (v.StayInEditMode) BeginInvoke((MethodInvoker)delegate { node.BeginEdit(); });
                return;
            }
            e.CancelEdit = true; // the node's text is set below (the handler may have changed it)
            node.Text = v.LabelEditText;
            if (AfterLabelEdit != null) AfterLabelEdit(this, new NodeEventArgs(node));
        }

        private void View_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
            if (e.Handled) return;
            if (e.KeyCode == Keys.F2 && m_activeNode != null && m_activeNode.Resolve(o => o.LabelEdit) == DefaultableBoolean.True)
            {
                m_activeNode.m_view.BeginEdit();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete && m_selected.Count > 0 && m_selected[0].Resolve(o => o.AllowDelete) == DefaultableBoolean.True)
            {
                BeforeNodesDeletedEventArgs args = new BeforeNodesDeletedEventArgs(m_selected.All);
                if (BeforeDelete != null) BeforeDelete(this, args);
                if (args.Cancel) return;
                if (args.DisplayPromptMsg && MessageBox.Show(this, "Delete the selected nodes?", "Delete", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
                foreach (UltraTreeNode n in args.Nodes) n.Remove();
                e.Handled = true;
            }
        }

        /// <summary>Keeps key handling with the tree's view.</summary>
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); m_view.Focus(); }

        /// <summary>Passes the context menu to the view.</summary>
        protected override void OnContextMenuStripChanged(EventArgs e) { base.OnContextMenuStripChanged(e); m_view.ContextMenuStrip = ContextMenuStrip; }

        /// <summary>Passes the font to the view.</summary>
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); m_view.Font = Font; }
    }
}
