using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinExplorerBar;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The method explorer: an explorer bar (UltraExplorerWrapper) filling the control, whose
    /// highlight and context-menu events name this control as their sender. It shows the method's
    /// settings items: the sections under the method document as groups, their sections as the
    /// groups' items (checked while highlighted).
    /// </summary>
    public class MethodExplorerControl : UserControl, IUIUpdateDisplay
    {
        private readonly UltraExplorerWrapper m_explorer;
        private UIUpdateHighlightEventHandler m_changeHighlight;
        private UIUpdateContextMenuEventHandler m_showContextMenu;

        public MethodExplorerControl()
        {
            m_explorer = new UltraExplorerWrapper();
            m_explorer.Dock = DockStyle.Fill;
            m_explorer.SetInstance(this);
            Controls.Add(m_explorer);
            Name = "MethodExplorerControl";
        }

        /// <summary>An item of the explorer bar was clicked or checked (sender: this control).</summary>
        public event UIUpdateHighlightEventHandler ChangeHighlightEvent
        {
            add { m_changeHighlight += value; m_explorer.SetHighlightEvent(m_changeHighlight); }
            remove { m_changeHighlight -= value; m_explorer.SetHighlightEvent(m_changeHighlight); }
        }

        /// <summary>The explorer bar asks for its context menu (sender: this control).</summary>
        public event UIUpdateContextMenuEventHandler ShowContextMenuEvent
        {
            add { m_showContextMenu += value; m_explorer.SetShowContextMenuEvent(m_showContextMenu); }
            remove { m_showContextMenu -= value; m_explorer.SetShowContextMenuEvent(m_showContextMenu); }
        }

        /// <summary>The explorer bar the method sections are shown in.</summary>
        public UltraExplorerWrapper Explorer
        {
            get { return m_explorer; }
        }

        void IUIUpdateDisplay.AddItem(IDataItem dataItem, bool initiatedHere)
        {
            // The document node itself is not shown: its sections are the groups.
            if (dataItem.ItemType == ItemType.Document)
            {
                return;
            }
            // A group or item already shown (the pane is filled again) is only shown.
            if (m_explorer.GetItemByItemID(dataItem.ItemID) != null || m_explorer.Groups.Exists(Convert.ToString(dataItem.ItemID, 10)))
            {
                Show(dataItem);
                return;
            }
            string parentKey = Convert.ToString(dataItem.ParentID, 10);
            if (m_explorer.Groups.Exists(parentKey))
            {
                UltraExplorerBarItem item = m_explorer.AddItemToExplorer(dataItem, m_explorer.Groups[parentKey].Items, dataItem.DisplayPreferences.Description);
                item.Tag = dataItem;
            }
            else
            {
                UltraExplorerBarGroup group = m_explorer.AddGroupToExplorer(dataItem, m_explorer.Groups, dataItem.DisplayPreferences.Description);
                group.Tag = dataItem;
            }
            Show(dataItem);
        }

        void IUIUpdateDisplay.UpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
            Show(dataActionItem.DataItem);
        }

        void IUIUpdateDisplay.DeleteItem(IDataItem dataItem)
        {
            string key = Convert.ToString(dataItem.ItemID, 10);
            UltraExplorerBarItem item = m_explorer.GetItemByItemID(dataItem.ItemID);
            if (item != null)
            {
                UltraExplorerBarGroup group = item.Group;
                group.Items.Remove(item);
                m_explorer.DisplayIconOnGroup(group);
            }
            else if (m_explorer.Groups.Exists(key))
            {
                m_explorer.Groups.Remove(m_explorer.Groups[key]);
            }
        }

        void IUIUpdateDisplay.ChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            Show(dataItem);
        }

        void IUIUpdateDisplay.ChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            Show(dataItem);
        }

        void IUIUpdateDisplay.Reorder(IDataItem[] items)
        {
            IUIUpdateDisplay display = this;
            display.Reset();
            foreach (IDataItem item in items)
            {
                display.AddItem(item, false);
            }
        }

        void IUIUpdateDisplay.Pause()
        {
            m_explorer.SuspendLayout();
        }

        void IUIUpdateDisplay.Resume()
        {
            m_explorer.ResumeLayout();
        }

        void IUIUpdateDisplay.Reset()
        {
            m_explorer.Groups.Clear();
        }

        bool IUIUpdateDisplay.HasData()
        {
            return m_explorer.Groups.Count > 0;
        }

        bool IUIUpdateDisplay.HasHighlightedData()
        {
            foreach (UltraExplorerBarGroup group in m_explorer.Groups)
            {
                foreach (UltraExplorerBarItem item in group.Items)
                {
                    if (item.Checked)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        string IUIUpdateDisplay.GetTitle()
        {
            return null;
        }

        // The explorer bar only highlights and asks for its context menu.
        event UIUpdateHighlightManyEventHandler IUIUpdateDisplay.ChangeHighlightManyEvent { add { } remove { } }
        event UIUpdateMarkEventHandler IUIUpdateDisplay.ChangeMarkEvent { add { } remove { } }
        event UIUpdateDeleteEventHandler IUIUpdateDisplay.DeleteEvent { add { } remove { } }
        event UIUpdateHighlightPeaksEventHandler IUIUpdateDisplay.HighlightPeaksEvent { add { } remove { } }

        /// <summary>
        /// Shows an item's caption and highlight (an item is checked while highlighted) and its
        /// group's validation icon; the check changes without asking the logic again.
        /// </summary>
        private void Show(IDataItem dataItem)
        {
            string key = Convert.ToString(dataItem.ItemID, 10);
            UltraExplorerBarItem item = m_explorer.GetItemByItemID(dataItem.ItemID);
            if (item != null)
            {
                item.Tag = dataItem;
                item.Text = dataItem.DisplayPreferences.Description;
                m_explorer.m_CalledFromInterface = true;
                try
                {
                    item.Checked = dataItem.DisplayPreferences.Highlighted;
                }
                finally
                {
                    m_explorer.m_CalledFromInterface = false;
                }
                m_explorer.DisplayIconOnGroup(item.Group);
            }
            else if (m_explorer.Groups.Exists(key))
            {
                UltraExplorerBarGroup group = m_explorer.Groups[key];
                group.Tag = dataItem;
                group.Text = dataItem.DisplayPreferences.Description;
                m_explorer.DisplayIconOnGroup(group);
            }
        }
    }
}
