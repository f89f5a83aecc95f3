using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Pane data of the overlay mode: every visible item in one pane. One of them is the top
    /// series, drawn last (over the others) and named in the pane title; the user steps it through
    /// the shown items.
    /// </summary>
    internal class OverlayPlotData : DataItemPlotDataBase
    {
        /// <summary>Id of the top item; -1: the last shown item.</summary>
        private int m_topItemId = -1;

        internal OverlayPlotData(DAPlotDataItems map)
            : base(map)
        {
        }

        /// <summary>Position of the top item in the visible list, or -1.</summary>
        private int TopIndex()
        {
            DAPlotDataItems map = DataItemPaneMap;
            int count = map.VisibleItemCount;
            int last = -1;
            for (int i = 0; i < count; i++)
            {
                DAPlotDataItem item = map.GetVisibleItem(i);
                if (item == null)
                {
                    continue;
                }
                if (item.ItemID == m_topItemId)
                {
                    return i;
                }
                if (item.IPlotPreferences == null || item.IPlotPreferences.Exhibit)
                {
                    last = i;
                }
            }
            return last;
        }

        /// <summary>The top item (null when nothing is shown).</summary>
        internal DAPlotDataItem TopData
        {
            get
            {
                int top = TopIndex();
                return top < 0 ? null : DataItemPaneMap.GetVisibleItem(top);
            }
        }

        internal override DAPlotDataItem GetHighlightItem()
        {
            DAPlotDataItems map = DataItemPaneMap;
            for (int i = 0; i < map.VisibleItemCount; i++)
            {
                DAPlotDataItem item = map.GetVisibleItem(i);
                if (item != null && item.IPlotPreferences != null && item.IPlotPreferences.Exhibit && item.IPlotPreferences.Highlighted)
                {
                    return item;
                }
            }
            return TopData;
        }

        /// <summary>The series in drawing order: the visible items with the top item moved last.</summary>
        internal override DAPlotDataItem GetDataItem(int series)
        {
            DAPlotDataItems map = DataItemPaneMap;
            int count = map.VisibleItemCount;
            if (series < 0 || series >= count)
            {
                return null;
            }
            int top = TopIndex();
            if (top < 0)
            {
                return map.GetVisibleItem(series);
            }
            if (series == count - 1)
            {
                return map.GetVisibleItem(top);
            }
            return map.GetVisibleItem(series < top ? series : series + 1);
        }

        /// <summary>Forgets the top item (the last shown item is on top again).</summary>
        internal void ClearLastVisibleSeries()
        {
            m_topItemId = -1;
        }

        /// <summary>Keeps the top item when it is still shown; otherwise takes the last shown item.</summary>
        internal void UpdateLastVisibleSeries()
        {
            DAPlotDataItem top = TopData;
            m_topItemId = top == null ? -1 : top.ItemID;
        }

        internal void SetTopSeries(int itemId)
        {
            m_topItemId = itemId;
            UpdateLastVisibleSeries();
        }

        /// <summary>The shown items in visible-list order.</summary>
        private List<DAPlotDataItem> ShownItems()
        {
            List<DAPlotDataItem> shown = new List<DAPlotDataItem>();
            DAPlotDataItems map = DataItemPaneMap;
            for (int i = 0; i < map.VisibleItemCount; i++)
            {
                DAPlotDataItem item = map.GetVisibleItem(i);
                if (item != null && (item.IPlotPreferences == null || item.IPlotPreferences.Exhibit))
                {
                    shown.Add(item);
                }
            }
            return shown;
        }

        private void StepTopSeries(int step)
        {
            List<DAPlotDataItem> shown = ShownItems();
            if (shown.Count == 0)
            {
                m_topItemId = -1;
                return;
            }
            DAPlotDataItem top = TopData;
            int index = top == null ? -1 : shown.IndexOf(top);
            index = ((index < 0 ? 0 : index + step) % shown.Count + shown.Count) % shown.Count;
            m_topItemId = shown[index].ItemID;
        }

        internal void NextTopSeries()
        {
            StepTopSeries(1);
        }

        internal void PrevTopSeries()
        {
            StepTopSeries(-1);
        }
    }
}
