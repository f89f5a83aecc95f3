using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Shared;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Inherited from UltraTree
    /// </summary>
    public class UltraTreeWrapper : Infragistics.Win.UltraWinTree.UltraTree
    {
        /// <summary>
        /// One switch is shared by every instance; all tracing here is gated on its Verbose level,
        /// so the string concatenations are skipped when tracing is off.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("TreeView", "TreeViewUIControl debugging");

        /// <summary>
        /// When true, OnBeforeCheck lets a check change through to the base tree instead of
        /// cancelling it and raising the mark event. This is how the host applies its own mark
        /// state without the change echoing back as a user action.
        /// </summary>
        private bool m_CalledFromInterface = false;

        private int m_NodeIndex;
        /// <summary>
        /// These hold a flattened snapshot of the tree used by shift range selection.
        /// StoreNodesInArray rebuilds them on every shift click, so they are never reused between
        /// clicks.
        /// </summary>
        private UltraTreeNode[] m_TreeNodes;
        private int m_NodeCount;
        private int m_ShiftEventItemIndex;
        private ItemStateChange[] m_ShiftEventArgsItems;
        /// <summary>
        /// This is the range anchor for shift clicks. Plain clicks, ctrl clicks and SetActiveNode
        /// move it; shift clicks keep it, so repeated shift clicks all extend from the same node.
        /// </summary>
        private UltraTreeNode m_FirstNodeForShift;
        private UltraTreeNode m_SecondNodeForShift;

        private ToolTip m_ToolTip = null;
        private TreeViewUIControl m_TreeViewUIControlInst = null;

        //Flag for avoiding repaint in OnPaint when done via 'Paint' method
        private bool m_OnPaintFlag = false;

        private UltraTreeNode m_LastActiveNode;
        private event UIUpdateHighlightEventHandler m_ChangeHighlightEvent;
        private event UIUpdateHighlightManyEventHandler m_ChangeHighlightManyEvent;
        private event UIUpdateMarkEventHandler m_ChangeMarkEvent;
        private event UIUpdateDeleteEventHandler m_DeleteEvent;
        private event UIUpdateContextMenuEventHandler m_ShowContextMenuEvent;

        /// <summary>
        /// Constructor: Creates a tooltip
        /// </summary>
        public UltraTreeWrapper()
        {
            // ShowAlways lets the validation tooltip appear even when the form owning the tree is
            // not the active window.
            m_ToolTip = new ToolTip();
            m_ToolTip.ShowAlways = true;
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        /// <summary>
        /// Property: CalledFromInterface
        /// called from interface means called using SetHighlight, or watherevwer read-only methods
        /// </summary>
        public bool CalledFromInterface
        {
            get { return m_CalledFromInterface; }
            set { m_CalledFromInterface = value; }
        }

        /// <summary>
        /// get state of node for given key
        /// </summary>
        /// <param name="key">key unique for every node</param>
        /// <returns>state of the node</returns>
        internal StateOfNode GetStateOfNode(string key)
        {
            // Node keys are item IDs written in base 10, so the key identifies one data item. Each
            // node's Tag is expected to hold its StateOfNode.
            UltraTreeNode tnode = this.GetNodeByKey(key);

            //This situation should never occur
            if (tnode != null)
            {
                StateOfNode statenode = (StateOfNode)tnode.Tag;
                return statenode;
            }
            // An unknown key yields null. Most callers dereference the result directly, so every
            // node added to the tree needs a StateOfNode Tag.
            return null;
        }

        //Used to bring subtree into view, if partially hidden
        private void MoveSubTreeToView(UltraTreeNode node)
        {
            try
            {
                // Only expanded nodes are scrolled. The exception swallowed below is the one seen
                // for leaf nodes.
                if (node.Expanded == true)
                {
                    node.BringIntoView(true);
                }
            }
            catch
            {
                //ignore leaf node casuesing exception 
            }
        }

        //uses unique key to get the node
        internal UltraTreeNode GetNodeByItemID(int itemID)
        {
            //using the itemID locates the tree view node
            string key = Convert.ToString(itemID, 10);

            UltraTreeNode tnode = this.GetNodeByKey(key);

            return tnode;
        }

        internal UltraTreeNode AddNodeUsingItemID(Infragistics.Win.UltraWinTree.TreeNodesCollection treeNodesCollection, int itemID, string nodeText)
        {
            string key = Convert.ToString(itemID, 10);
            UltraTreeNode tnode = treeNodesCollection.Add(key, nodeText);

            return tnode;
        }

        /// <summary>
        /// The new node is placed after the last existing sibling whose item orders EqualTo the new
        /// item. If none matches, it goes first. An empty collection simply receives the node.
        /// </summary>
        internal UltraTreeNode AddNodeToTree(IDataItem dataItem, TreeNodesCollection treeNodesCollection, string nodeText)
        {
            string key = Convert.ToString(dataItem.ItemID, 10);
            //get the node count. we are calling a method o TreeView to get the node list
            int nodeCount = treeNodesCollection.Count;

            if (nodeCount == 0)
            {
                UltraTreeNode tnode = treeNodesCollection.Add(key, nodeText);
                return tnode;
            }

            // The scan runs from the end, so among several equal siblings the new node lands after
            // the last one. For example, with siblings A, B, C where B and C are equal to the new
            // item, it is inserted at index 3.
            for (int i = nodeCount - 1; i >= 0; --i)
            {
                // This assumes every sibling already has a StateOfNode Tag; a missing one throws
                // here.
                StateOfNode stateNode = this.GetStateOfNode(treeNodesCollection[i].Key);
                if (ItemOrder.EqualTo == dataItem.Order(stateNode.DataItem))
                {
                    UltraTreeNode tnode = treeNodesCollection.Insert(i + 1, key, nodeText);
                    return tnode;
                }
            }

            //Need to insert at first place
            UltraTreeNode tnode1 = treeNodesCollection.Insert(0, key, nodeText);
            return tnode1;
        }

        internal void SetHighlightEvent(UIUpdateHighlightEventHandler changeHighlightEvent)
        {
            m_ChangeHighlightEvent = changeHighlightEvent;
        }

        internal void SetHighlightManyEvent(UIUpdateHighlightManyEventHandler changeHighlightManyEvent)
        {
            m_ChangeHighlightManyEvent = changeHighlightManyEvent;
        }

        internal void SetMarkEvent(UIUpdateMarkEventHandler changeMarkEvent)
        {
            m_ChangeMarkEvent = changeMarkEvent;
        }

        internal void SetDeleteEvent(UIUpdateDeleteEventHandler deleteEvent)
        {
            m_DeleteEvent = deleteEvent;
        }

        internal void SetShowContextMenuEvent(UIUpdateContextMenuEventHandler showContextMenuEvent)
        {
            m_ShowContextMenuEvent = showContextMenuEvent;
        }

        internal void SetInstance(TreeViewUIControl treeViewInst)
        {
            m_TreeViewUIControlInst = treeViewInst;
        }

        /// <summary>
        /// Resets the shift anchor as well, so the next shift click measures its range from this
        /// node.
        /// </summary>
        internal void SetActiveNode(UltraTreeNode lastActiveNode)
        {
            m_LastActiveNode = lastActiveNode;
            m_FirstNodeForShift = m_LastActiveNode;
        }

                /// <summary>
        /// A method to call an event, where the single item has changed highlight state
        /// </summary>
        /// <param name="args">event arguments which contain selected tree view nodes</param>
        private void RaiseChangeHighlightEvent(BeforeSelectEventArgs args)
        {
            // The event is raised only for the first new selection; an empty selection raises
            // nothing.
            if (args.NewSelections.Count > 0)
            {
                string key = args.NewSelections[0].Key;
                int itemID = Convert.ToInt32(key, 10);

                UIUpdateHighlightEventArgs e = new UIUpdateHighlightEventArgs(itemID);
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Before firing change highlight event ElementID: " + itemID);
                EventHelper.FireEventSynchronously(m_ChangeHighlightEvent, new object[] { m_TreeViewUIControlInst, e });
            }
        }

        /// <summary>
        /// A method to call an event, where the single item has changed highlight state by ctrl +click operation
        /// </summary>
        /// <param name="args">event arguments which contain selected tree view nodes</param>
        private void RaiseEventForCtrlClick(BeforeSelectEventArgs args)
        {
            // Ctrl click toggles one item. The new state is the inverse of the item's current
            // Highlighted flag, sent as a one-element highlight-many event.
            ItemStateChange[] eventargsitems = new ItemStateChange[1];
            string key = args.NewSelections[0].Key;

            eventargsitems[0].itemId = Convert.ToInt32(key, 10);
            bool newstate;
            StateOfNode stateNode = this.GetStateOfNode(args.NewSelections[0].Key);
            if (stateNode.DataItem.DisplayPreferences.Highlighted)
            {
                newstate = false;
            }
            else
            {
                newstate = true;
            }

            eventargsitems[0].newState = newstate;

            UIUpdateHighlightManyEventArgs e = new UIUpdateHighlightManyEventArgs(eventargsitems);
            Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Before firing change many highlights event for Ctrl Click");
            EventHelper.FireEventSynchronously(m_ChangeHighlightManyEvent, new object[] { m_TreeViewUIControlInst, e });
        }

        /// <summary>
        /// This recusive method stores all the nodes to an array recursively. Used to determine the index of the node in array
        /// </summary>
        /// <param name="parentNode">Parent node</param>
        private void GetNodesOfParent(UltraTreeNode parentNode)
        {
            for (int i = 0; i < parentNode.Nodes.Count; ++i)
            {
                m_TreeNodes[m_NodeIndex] = parentNode.Nodes[i];
                ++m_NodeIndex;
                this.GetNodesOfParent(parentNode.Nodes[i]);
            }
        }

        /// <summary>
        /// This method finds out total node count. Initialises the array and 
        /// Calls a recursive method of GetNodesOfParent to store all the nodes in the array
        /// </summary>
        private void StoreNodesInArray()
        {
            //true indicates method will calculate all levels
            m_NodeCount = this.GetNodeCount(true);
            m_TreeNodes = new UltraTreeNode[m_NodeCount];
            m_NodeIndex = 0;

            //Storing the first node, i.e. the root node
            for (int i = 0; i < this.Nodes.Count; ++i)
            {
                m_TreeNodes[m_NodeIndex] = this.Nodes[i];
                ++m_NodeIndex;
                this.GetNodesOfParent(this.Nodes[i]);
            }
        }

        /// <summary>
        /// Gets the index of the node in the node array
        /// </summary>
        /// <param name="node">The node whose index is required</param>
        /// <returns>index of the node, the node count if node is not in the collection</returns>
        private int GetIndexOfNodeInArray(UltraTreeNode node)
        {
            int i = 0;
            for (; i < m_NodeCount; ++i)
            {
                if (m_TreeNodes[i] == node)
                {
                    return i;
                }
            }
            return i;
        }

        /// <summary>
        /// Method that builds a list for shift event arguments. Items are stored in ascending order
        /// </summary>
        /// <param name="firstIndex">index of the array from which</param>
        /// <param name="secondIndex">index of the array towards which</param>
        /// <param name="newHighlightState">The state of highlight of the items in the range</param>
        private void MakeAscendListForShiftEventArgs(int firstIndex, int secondIndex, bool newHighlightState)
        {
            for (int i = firstIndex; i <= secondIndex; ++i)
            {
                string key = m_TreeNodes[i].Key;
                StateOfNode stateNode = this.GetStateOfNode(key);
                if (stateNode.DataItem.DisplayPreferences.Highlighted != newHighlightState)
                {
                    m_ShiftEventArgsItems[m_ShiftEventItemIndex].itemId = Convert.ToInt32(key, 10);
                    m_ShiftEventArgsItems[m_ShiftEventItemIndex].newState = newHighlightState;
                    ++m_ShiftEventItemIndex;
                }
            }
        }

        /// <summary>
        /// Method that builds a list for shift event arguments. Items are stored in descending order
        /// </summary>
        /// <param name="firstIndex">index of the array from which</param>
        /// <param name="secondIndex">index of the array towards which</param>
        /// <param name="newHighlightState">The state of highlight of the items in the range</param>
        private void MakeDescendListForShiftEventArgs(int firstIndex, int secondIndex, bool newHighlightState)
        {
            for (int i = secondIndex; i >= firstIndex; --i)
            {
                string key = m_TreeNodes[i].Key;
                StateOfNode stateNode = this.GetStateOfNode(key);
                if (stateNode.DataItem.DisplayPreferences.Highlighted != newHighlightState)
                {
                    m_ShiftEventArgsItems[m_ShiftEventItemIndex].itemId = Convert.ToInt32(key, 10);
                    m_ShiftEventArgsItems[m_ShiftEventItemIndex].newState = newHighlightState;
                    ++m_ShiftEventItemIndex;
                }
            }
        }

        /// <summary>
        /// Method that builds a list for shift event arguments. The first and secondNodesForShift member
        /// variables are compared with all the other nodes to evaluate the argument list.
        /// </summary>
        /// <param name="args">The event arguments for BeforeSelect event</param>
        private void ProcessForShiftClick(BeforeSelectEventArgs args)
        {
            UltraTreeNode firstNodeForShift = m_FirstNodeForShift;
            UltraTreeNode secondNodeForShift = m_SecondNodeForShift;
            //Initialise and store all the nodes by recursion in array
            this.StoreNodesInArray();

            //Get the index of the nodes in the node array
            int indexOfFirst = this.GetIndexOfNodeInArray(firstNodeForShift);
            int indexOfSecond = this.GetIndexOfNodeInArray(secondNodeForShift);

            // The array is sized for the worst case, where every node changes. It is trimmed to
            // m_ShiftEventItemIndex entries before the event is fired.
            m_ShiftEventArgsItems = new ItemStateChange[m_NodeCount];

            // Both branches emit items in ascending tree order. They differ only in which anchor
            // bounds the range from above.
            if (indexOfFirst <= indexOfSecond)
            {
                m_ShiftEventItemIndex = 0;
                if (indexOfFirst > 0)
                {
                    //Set the highlight for those lying above the first node to false
                    MakeAscendListForShiftEventArgs(0, indexOfFirst - 1, false);
                }
                MakeAscendListForShiftEventArgs(indexOfFirst, indexOfSecond, true);
                if (indexOfSecond < (m_NodeCount - 1))
                {
                    //Set the highlight for those lying below the second node to false
                    MakeAscendListForShiftEventArgs(indexOfSecond + 1, m_NodeCount - 1, false);
                }

                // The handler receives only the filled entries. Unused slots would otherwise carry
                // default item ID 0 entries.
                ItemStateChange[] items = new ItemStateChange[m_ShiftEventItemIndex];
                for (int i = 0; i < m_ShiftEventItemIndex; ++i)
                {
                    items[i] = m_ShiftEventArgsItems[i];
                }
                UIUpdateHighlightManyEventArgs e = new UIUpdateHighlightManyEventArgs(items);
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Before firing change many highlights event for Shift Click");
                EventHelper.FireEventSynchronously(m_ChangeHighlightManyEvent, new object[] { m_TreeViewUIControlInst, e });
            }
            else
            {
                m_ShiftEventItemIndex = 0;
                if (indexOfSecond > 0)
                {
                    //Set the highlight for those lying above the first node to false
                    MakeAscendListForShiftEventArgs(0, indexOfSecond - 1, false);
                }
                MakeAscendListForShiftEventArgs(indexOfSecond, indexOfFirst, true);
                if (indexOfFirst < (m_NodeCount - 1))
                {
                    //Set the highlight for those lying below the second node to false
                    MakeAscendListForShiftEventArgs(indexOfFirst + 1, m_NodeCount - 1, false);
                }

                ItemStateChange[] items = new ItemStateChange[m_ShiftEventItemIndex];
                for (int i = 0; i < m_ShiftEventItemIndex; ++i)
                {
                    items[i] = m_ShiftEventArgsItems[i];
                }
                UIUpdateHighlightManyEventArgs e = new UIUpdateHighlightManyEventArgs(items);
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Before firing change many highlights event for Shift Click");
                EventHelper.FireEventSynchronously(m_ChangeHighlightManyEvent, new object[] { m_TreeViewUIControlInst, e });
            }
        }


        /// <summary>
        /// Recursive method for checking the if any descendent node is anchored
        /// </summary>
        /// <param name="parentNode">The parent node</param>
        /// <param name="anchorNode">If found, the anchored node</param>
        /// <returns>true if found</returns>
        internal bool IsDescendentAnchored(UltraTreeNode parentNode, out UltraTreeNode anchorNode)
        {
            bool anchored = false;
            anchorNode = null;
            int j = 0;
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IsDescendentAnchored", Tm.Start);
                bool anchoredinsublevels = false;
                for (j = 0; j < parentNode.Nodes.Count; ++j)
                {
                    StateOfNode stateNode = this.GetStateOfNode(parentNode.Nodes[j].Key);
                    // Only display preferences that implement IPlotPreferences carry an Anchored
                    // flag.
                    IPlotPreferences plotPrefi = stateNode.DataItem.DisplayPreferences as IPlotPreferences;
                    if (plotPrefi != null)
                    {
                        anchored = plotPrefi.Anchored;
                    }

                    if (anchored == true)
                    {
                        anchorNode = parentNode.Nodes[j];
                        return true;
                    }
                    //Same method is called recursively to check the nodes of higher level
                    anchoredinsublevels = this.IsDescendentAnchored(parentNode.Nodes[j], out anchorNode);
                    if (anchoredinsublevels == true)
                    {
                        return true;
                    }
                }

                anchorNode = null;
                return false;
            }
            catch
            {
                anchorNode = null;
                return false;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::IsDescendentAnchored", Tm.Finish);
            }
        }

        /// <summary>
        /// Override the OnBeforeSelect event. We have to trap for Ctrl and Shift click. If in either of the three states
        /// we can cancel the native Infragistics treeview nevigation behavior. If none of those, we still cancel the event
        /// but call the highlight event to update the highlight property.
        /// The reason for cancelling is that if both main and all content tree items are highlighted and selected though,
        /// Infragistics treeview does not trigger highlight, and if user selects any other node, it is the content treeview 
        /// node only that appears with the selection background. The main content tree does not get the selection background as 
        /// the content treeview steals the active status. This is a major behavior difference between Infragistics treeview and MSDN treeview.
        /// </summary>
        /// <param name="args">Event arguments having the current and new selections</param>
        protected override void OnBeforeSelect(BeforeSelectEventArgs args)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnBeforeSelect", Tm.Start);

                //We cancel since we are updating the ui using our interfaces
                args.Cancel = true;

                // Shift+Ctrl is treated the same as Shift. If no anchor exists yet, the last
                // active node is used, or else the first root node. This fallback throws on an
                // empty tree.
                if (Control.ModifierKeys == (Keys.Shift | Keys.Control))
                {
                    //using the First and secondNodeForShift variables we iterate through the node list in ascending or
                    //descending order and update the highlight properties for all of them.
                    if (m_FirstNodeForShift == null)
                    {
                        if (m_LastActiveNode != null)
                        {
                            m_FirstNodeForShift = m_LastActiveNode;
                        }
                        else
                        {
                            //Go the top node, root
                            m_FirstNodeForShift = this.Nodes[0];
                        }
                    }
                    m_SecondNodeForShift = args.NewSelections[0];
                    this.ProcessForShiftClick(args);
                }
                else if (Control.ModifierKeys == Keys.Shift)
                {
                    //using the First and secondNodeForShift variables we iterate through the node list in ascending or
                    //descending order and update the highlight properties for all of them.
                    if (m_FirstNodeForShift == null)
                    {
                        if (m_LastActiveNode != null)
                        {
                            m_FirstNodeForShift = m_LastActiveNode;
                        }
                        else
                        {
                            //Go the top node, root
                            m_FirstNodeForShift = this.Nodes[0];
                        }
                    }
                    m_SecondNodeForShift = args.NewSelections[0];
                    this.ProcessForShiftClick(args);
                }
                else if (Control.ModifierKeys == Keys.Control)
                {
                    m_FirstNodeForShift = this.ActiveNode;                    
                    RaiseEventForCtrlClick(args);
                }
                else if (Control.ModifierKeys == Keys.None)
                {
                    m_FirstNodeForShift = this.ActiveNode;
                    RaiseChangeHighlightEvent(args);
                }

                base.OnBeforeSelect(args);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnBeforeSelect", Tm.Finish);
            }
        }

        /// <summary>
        /// Override the OnBeforeCheck event. Cancel the default action, as we are updating the ui using our interfaces.
        /// If it is not the result of interface call, call peer component method to update node
        /// </summary>
        /// <param name="args">Event Arguments containing ultra tree node that had changed mark state</param>
        protected override void OnBeforeCheck(BeforeCheckEventArgs args)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnBeforeCheck", Tm.Start);
                // For user clicks the check is cancelled and only the mark event is raised. The
                // host then sets the check through its interface while CalledFromInterface is
                // true.
                if (!CalledFromInterface)
                {
                    //We need to cancel it since we are updating the UI using our interfaces
                    args.Cancel = true;

                    //Check state of node, since checkbox is connected at level of dataitem
                    string key = args.TreeNode.Key;
                    int itemID = Convert.ToInt32(key, 10);

                    UIUpdateMarkEventArgs e = new UIUpdateMarkEventArgs(itemID);
                    Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Before firing change mark event" + "ElementID:" + itemID);
                    EventHelper.FireEventSynchronously(m_ChangeMarkEvent, new object[] { m_TreeViewUIControlInst, e });
                }
                base.OnBeforeCheck(args);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnBeforeCheck", Tm.Finish);
            }
        }

        /// <summary>
        /// Override OnKeyDown event, to check if user pressed delete key. Delete key is used to delete the node.
        /// </summary>
        /// <param name="args">Keyboard event arguments</param>
        protected override void OnKeyDown(KeyEventArgs args)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnKeyDown " + args.KeyCode, Tm.Start);
                // Delete is consumed here and not passed to the base control, so the tree performs
                // no default handling of the key.
                if (args.KeyCode == Keys.Delete)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "TreeView::Before firing delete event");
                    EventHelper.FireEventSynchronously(m_DeleteEvent, new object[] { m_TreeViewUIControlInst, EventArgs.Empty });
                }
                else
                {
                    base.OnKeyDown(args);
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnKeyDown", Tm.Finish);
            }
        }

        /// <summary>
        /// Override OnMouseEnterElement to set tooltip msg if the element is a node selectable area.
        /// This is done on mouse hover
        /// </summary>
        /// <param name="e">element event arguments</param>
        protected override void OnMouseEnterElement(UIElementEventArgs e)
        {
            if (e.Element is Infragistics.Win.UltraWinTree.NodeSelectableAreaUIElement)
            {
                Infragistics.Win.UltraWinTree.NodeSelectableAreaUIElement uiElement = e.Element as NodeSelectableAreaUIElement;
                StateOfNode stateNode = GetStateOfNode(uiElement.Node.Key);

                // Only Bad and Warning statuses change the tooltip text. Other statuses leave the
                // tooltip in whatever state it already had.
                if (stateNode.DataItem.DisplayPreferences.ValidationStatus == ValidationStatus.Bad)
                {
                    //Makes the tooltip object to display the ToolTip for the control associated with it
                    m_ToolTip.SetToolTip(this, treeview.treeviewcontrol.treeresource.ErrorTooltip);
                    m_ToolTip.Active = true;
                }
                else if (stateNode.DataItem.DisplayPreferences.ValidationStatus == ValidationStatus.Warning)
                {
                    //Makes the tooltip object to display the ToolTip for the control associated with it
                    m_ToolTip.SetToolTip(this, treeview.treeviewcontrol.treeresource.ChangeTooltip);
                    m_ToolTip.Active = true;
                }
            }
        }

        /// <summary>
        /// Override OnMouseLeaveElement, to stop displaying the tooltip when mouse hover on other ui items
        /// </summary>
        /// <param name="e">element event arguments</param>
        protected override void OnMouseLeaveElement(UIElementEventArgs e)
        {
            // Leaving any node area deactivates the tooltip. This is why it has to be re-activated
            // on every entry above.
            if (e.Element is Infragistics.Win.UltraWinTree.NodeSelectableAreaUIElement)
            {
                m_ToolTip.Active = false;
            }
        }

        protected override void OnAfterActivate(NodeEventArgs args)
        {
            // Activation only forces a repaint, which makes OnPaint refresh the visible nodes. The
            // base handler is not called.
            if (this != null)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Fires event displaying context menu. A context menu is displayed for single item.
        /// Mouse location defines the location of the context menu.
        /// </summary>
        /// <param name="args">Mouse event arguments, including the location</param>
        protected override void OnMouseClick(MouseEventArgs args)
        {
            // A right click with Ctrl, Shift or both does nothing, and it is not passed to the
            // base control either.
            if (args.Button == MouseButtons.Right)
            {
                if (Control.ModifierKeys != Keys.Control
                    && Control.ModifierKeys != Keys.Shift
                    && Control.ModifierKeys != (Keys.Shift | Keys.Control))
                {
                    //node has been right clicked
                    UltraTreeNode node = this.GetNodeFromPoint(args.Location);

                    //If node is not selected, first do the highlight routine
                    if (node != null)
                    {
                        StateOfNode stateNode = GetStateOfNode(node.Key);
                        // An item that is not highlighted is first made active and highlighted on
                        // its own, so the context menu then applies to that item rather than to
                        // the earlier selection.
                        if (!stateNode.DataItem.DisplayPreferences.Highlighted)
                        {
                            //uncheck previously active node                           
                            this.ActiveNode = node;

                            // This also moves the shift anchor to the right-clicked node.
                            this.SetActiveNode(node);

                            //for right click event raised at single node level
                            UIUpdateHighlightEventArgs e = new UIUpdateHighlightEventArgs(stateNode.DataItem.ItemID);
                            EventHelper.FireEventSynchronously(m_ChangeHighlightEvent, new object[] { m_TreeViewUIControlInst, e });

                            //Now the node has been highlighted, show context menu
                            UIDisplayContextMenuEventArgs eb = new UIDisplayContextMenuEventArgs(ContextMenuLocation.TreeviewItem, stateNode.DataItem, null);
                            EventHelper.FireEventSynchronously(m_ShowContextMenuEvent, new object[] { m_TreeViewUIControlInst, eb });
                        }
                        else
                        {
                            UIDisplayContextMenuEventArgs eb = new UIDisplayContextMenuEventArgs(ContextMenuLocation.TreeviewItem, stateNode.DataItem, null);
                            EventHelper.FireEventSynchronously(m_ShowContextMenuEvent, new object[] { m_TreeViewUIControlInst, eb });
                        }
                    }
                    else //node parameter is null so empty space in UI
                    {
                        // A click on empty space opens the space context menu with no data item.
                        UIDisplayContextMenuEventArgs e = new UIDisplayContextMenuEventArgs(ContextMenuLocation.TreeviewSpace, null, null);
                        EventHelper.FireEventSynchronously(m_ShowContextMenuEvent, new object[] { m_TreeViewUIControlInst, e });
                    }
                }
            }
            else
            {
                base.OnMouseClick(args);
            }
        }

        /// <summary>
        /// Hands for node expand
        /// </summary>
        /// <param name="args">args of type node</param>
        protected override void OnAfterExpand(NodeEventArgs args)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnAfterExpand", Tm.Start);

                // Get the expanded node
                UltraTreeNode currentNode = args.TreeNode;
                UltraTreeNode treeNode;

                //Get highest collapsed parent node for chromatogram and spectrum
                UltraTreeNode chromParentNode = m_TreeViewUIControlInst.HighestCollapsedParentNode(m_TreeViewUIControlInst.m_ChromAnchorNode, currentNode);
                UltraTreeNode specParentNode = m_TreeViewUIControlInst.HighestCollapsedParentNode(m_TreeViewUIControlInst.m_SpecAnchorNode, currentNode);

                if (m_TreeViewUIControlInst.m_AnchoredSpecMode && specParentNode != null)
                {
                    // The order matters. The icon is first removed from the node that currently
                    // shows it, then drawn on the new parent, and the drawn node is recorded so
                    // the next expand or collapse can clear it.
                    m_TreeViewUIControlInst.ForceAnchorOnItem(m_TreeViewUIControlInst.m_SpecAnchorNodeIconDrawn, false, m_TreeViewUIControlInst.m_AnchoredSpecMode, out treeNode);
                    m_TreeViewUIControlInst.ForceAnchorOnItem(specParentNode, true, m_TreeViewUIControlInst.m_AnchoredSpecMode, out treeNode);
                    m_TreeViewUIControlInst.m_SpecAnchorNodeIconDrawn = treeNode;
                }

                if (m_TreeViewUIControlInst.m_AnchoredChromMode && chromParentNode != null)
                {
                    m_TreeViewUIControlInst.ForceAnchorOnItem(m_TreeViewUIControlInst.m_ChromAnchorNodeIconDrawn, false, m_TreeViewUIControlInst.m_AnchoredChromMode, out treeNode);
                    m_TreeViewUIControlInst.ForceAnchorOnItem(chromParentNode, true, m_TreeViewUIControlInst.m_AnchoredChromMode, out treeNode);
                    m_TreeViewUIControlInst.m_ChromAnchorNodeIconDrawn = treeNode;
                }

                // Any exception above skips both the scroll and the base handler. It is only
                // traced.
                this.MoveSubTreeToView(currentNode);
                base.OnAfterExpand(args);
            }
            catch
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnAfterExpand", Tm.Caught);
            }
        }

        /// <summary>
        /// Hands for node collapse
        /// </summary>
        /// <param name="args">args of type node</param>
        protected override void OnAfterCollapse(NodeEventArgs args)
        {
            try
            {
            // This mirrors OnAfterExpand. After a collapse the anchor icon moves up to the highest
            // collapsed ancestor.
            Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnAfterCollapse", Tm.Start);
            // Get the collapsed node
            UltraTreeNode currentNode = args.TreeNode;
            UltraTreeNode chromParentNode = m_TreeViewUIControlInst.HighestCollapsedParentNode(m_TreeViewUIControlInst.m_ChromAnchorNode, currentNode);
            UltraTreeNode specParentNode = m_TreeViewUIControlInst.HighestCollapsedParentNode(m_TreeViewUIControlInst.m_SpecAnchorNode, currentNode);
            UltraTreeNode treeNode;

            if (m_TreeViewUIControlInst.m_AnchoredSpecMode && specParentNode != null)
            {
                m_TreeViewUIControlInst.ForceAnchorOnItem(m_TreeViewUIControlInst.m_SpecAnchorNodeIconDrawn, false, m_TreeViewUIControlInst.m_AnchoredSpecMode, out treeNode);
                m_TreeViewUIControlInst.ForceAnchorOnItem(specParentNode, true, m_TreeViewUIControlInst.m_AnchoredSpecMode, out treeNode);
                m_TreeViewUIControlInst.m_SpecAnchorNodeIconDrawn = treeNode;
                
            }

            if (m_TreeViewUIControlInst.m_AnchoredChromMode && chromParentNode != null)
            {
                m_TreeViewUIControlInst.ForceAnchorOnItem(m_TreeViewUIControlInst.m_ChromAnchorNodeIconDrawn, false, m_TreeViewUIControlInst.m_AnchoredChromMode, out treeNode);
                m_TreeViewUIControlInst.ForceAnchorOnItem(chromParentNode, true, m_TreeViewUIControlInst.m_AnchoredChromMode, out treeNode);
                m_TreeViewUIControlInst.m_ChromAnchorNodeIconDrawn = treeNode;
            }

            // As with expand, a failure above means the base handler is not called.
            base.OnAfterCollapse(args);
            }
            catch
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnAfterCollapse", Tm.Caught);
            }
        }

        /// <summary>
        /// The list holds the nodes in view from TopNode downward, then up to 3 more nodes below
        /// the view, then any nodes still waiting for anchor drawing. If a NullReferenceException
        /// occurs, the list gathered so far is returned.
        /// </summary>
        public List<UltraTreeNode> GetVisibleNodes()
        {
            List<UltraTreeNode> nodeList = new List<UltraTreeNode>();
            
            // Must first acquire the "Top" visible node.
            try
            {
                UltraTreeNode vizNode = this.TopNode;

                // Now just keep track of this node.
                if (vizNode != null)
                {
                    nodeList.Add(vizNode);

                    // Also add the "next" node (until another is no longer found).
                    UltraTreeNode nextNode = vizNode;
                    while (nextNode.NextVisibleNode != null && nextNode.NextVisibleNode.IsInView)
                    {
                        nodeList.Add(nextNode.NextVisibleNode);
                        nextNode = nextNode.NextVisibleNode;
                    }

                    // Attempt to routinely init another 3 nodes beyond current vis node set.
                    for (int count = 0; count < 3; count++)
                    {
                        // The extra look-ahead nodes are refreshed before they scroll into view.
                        // Fewer than 3 are added near the end of the tree.
                        if ((nextNode != null) && (nextNode.NextVisibleNode != null))
                        {
                            nodeList.Add(nextNode.NextVisibleNode);
                            nextNode = nextNode.NextVisibleNode;
                        }
                    } // for count

                    // Also add currently failed Synch'd nodes.  
                    //    These are nodes that we were unable to get the UI element for yet,
                    //    so they need to be updated in the UI later.
                    if (m_TreeViewUIControlInst.m_ChromNodeTobeAnchored != null && !nodeList.Contains(m_TreeViewUIControlInst.m_ChromNodeTobeAnchored))
                    {
                        nodeList.Add(m_TreeViewUIControlInst.m_ChromNodeTobeAnchored);
                    } // if

                    if (m_TreeViewUIControlInst.m_SpecNodeTobeAnchored != null && !nodeList.Contains(m_TreeViewUIControlInst.m_SpecNodeTobeAnchored))
                    {
                        nodeList.Add(m_TreeViewUIControlInst.m_SpecNodeTobeAnchored);
                    } // if
                    }
            } // try
            catch (NullReferenceException) {}

            return nodeList;
        }
        
        /// <summary>
        /// Overriden OnPaint event. 
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnPaint", Tm.Start);
                // UpdateNodeOnEvent can cause painting again. The flag makes such nested paints
                // skip both the refresh and base.OnPaint until the outer refresh finishes.
                if (!m_OnPaintFlag)
                {
                    // Tree events are disabled during the refresh, so node updates made here do
                    // not reach the selection, check or expand overrides above.
                    this.EventManager.AllEventsEnabled = false;

                    List<UltraTreeNode> nodeList = GetVisibleNodes();

                    // Take the original list and Indirectly update the UI states.
                    //    Go in reverse, from bottom up.
                    for (int count = (nodeList.Count - 1); count >= 0; count--)
                    {
                        m_OnPaintFlag = true;
                        m_TreeViewUIControlInst.UpdateNodeOnEvent(nodeList[count]);
                    } // for count

                    this.EventManager.AllEventsEnabled = true;
                    m_OnPaintFlag = false;

                    // Painting happens only after the node states have been refreshed and both the
                    // event state and the flag have been restored. An exception during the refresh
                    // would leave events disabled and the flag set.
                    base.OnPaint(pe);
                } // if
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceVerbose, "TreeView::OnPaint", Tm.Finish);
            }
        }
    }
}
