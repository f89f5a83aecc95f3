/*
 * Records where a data item sits in an ordered list of item ids and caches the id of the item just
 * before it. The order list is held by reference, and the cached previous-sibling id is refreshed
 * only at construction and in UpdateOrder. Callers must therefore call UpdateOrder after the item
 * moves or the list changes. Compare orders two positions by their index alone.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class HierarchyPosition
    {
        #region Private member variables

        private List<int> m_orderList;
        private int m_dataItemId;
        private int m_dataItemIndexWithinList;
        private int m_prevSiblingItemId;

        #endregion

        #region Internal and Public properties

        /// <summary>
        /// Get last item's id  with in same level.
        /// </summary>
        internal int PreviousSiblingItemId
        {
            get { return m_prevSiblingItemId; }
        }

        internal int DataItemIndexWithinList
        {
            get { return m_dataItemIndexWithinList; }
        }

        #endregion

        #region Constructor and public methods
        public HierarchyPosition(List<int> orderList, int dataItemId, int dataItemIndexWithinList)
        {
            if (orderList == null)
            {
                throw new ArgumentNullException("orderList");
            }
            m_orderList = orderList;
            m_dataItemId = dataItemId;
            m_dataItemIndexWithinList = dataItemIndexWithinList;
            // When the index is above zero, index minus one must be a valid position in the list,
            // or the list indexer throws.
            UpdatePreviousSiblingIndex(); 
        }

        public ItemOrder Compare(HierarchyPosition other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other Heirarchy position can not be null");
            }
            // Uses reference equality, so the same object is Equal. Distinct objects with the same
            // index also come out Equal below.
            if (other == this)
            {
                return ItemOrder.Equal;
            }
            else
            {
                int thisDataItemIndex = GetDataItemIndexWithinList();
                int otherDataItemIndex = other.GetDataItemIndexWithinList();

                // A larger index returns First and a smaller one returns After. For example, index
                // 4 against index 2 gives First.
                if (thisDataItemIndex > otherDataItemIndex)
                {
                    return ItemOrder.First;
                }
                else if (thisDataItemIndex < otherDataItemIndex)
                {
                    return ItemOrder.After;
                }
                else
                {
                    return ItemOrder.Equal;
                }
            }
        }
        private int GetDataItemIndexWithinList()
        {
            return DataItemIndexWithinList;
        }

        public void UpdateOrder(int newIndex)
        {
            m_dataItemIndexWithinList = newIndex;
            UpdatePreviousSiblingIndex();
        }

        /// <summary>
        /// Update previous sibling index
        /// </summary>
        private void UpdatePreviousSiblingIndex()
        {
            if (m_dataItemIndexWithinList > 0)
            {
                // Example: an order list of 7, 3, 9 with index 2 gives a previous sibling id of 3.
                // Index 0 gets ViewBase.UnDeterminedItemId.
                m_prevSiblingItemId = m_orderList[m_dataItemIndexWithinList - 1];
            }
            else
            {
                m_prevSiblingItemId = ViewBase.UnDeterminedItemId;
            }
        }
        #endregion
    }
}
