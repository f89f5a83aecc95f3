using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// If any adjusted ranges exist for an item represented by the item ID, then here is where the collection
    /// of adjusted ranges are provided. If any adjusteded ranges exist for the peak, we need to plot the peak
    /// based on the adjusted ranges.
    /// </summary>
    public class QualAdjustedExctrationRanges : IAdjustedExctrationRanges
    {
        private Dictionary<int, RangeCollection> m_itemIdToRanges = new Dictionary<int, RangeCollection>();

        public QualAdjustedExctrationRanges()
        {
        }

        public void AddAdjustedRanges(int itemId, RangeCollection adjustedRanges)
        {
            // A repeated ID replaces the earlier ranges, because Dictionary.Add throws on a
            // duplicate key.
            if (m_itemIdToRanges.ContainsKey(itemId))
            {
                m_itemIdToRanges.Remove(itemId);
            }

            m_itemIdToRanges.Add(itemId, adjustedRanges);
        }

        /// <param name="itemId">ID of the item that adjusted ranges are being request for.</param>
        public RangeCollection GetAdjustedRanges(int itemId)
        {
           // An ID with no stored ranges throws KeyNotFoundException, so check HasAdjustedRanges
           // first.
           return  m_itemIdToRanges[itemId];
        }

        /// <summary>
        /// Handles the case where we are only displaying selected components.
        /// </summary>
        public int[] GetItemIds()
        {
            // This returns a copy of the keys, so callers may change the store while using the
            // array. The order is not defined.
            int[] itemIds = new int[m_itemIdToRanges.Keys.Count];
            m_itemIdToRanges.Keys.CopyTo(itemIds, 0);
            return itemIds;
        }

        /// <summary>
        /// Do the ranges need to be adjusted for the item?
        /// </summary>
        /// <param name="itemId">Item to check</param>
        public bool HasAdjustedRanges(int itemId)
        {
            return m_itemIdToRanges.ContainsKey(itemId);
        }

        /// <summary>
        /// Are we undoing an adjustment.
        /// </summary>
        public bool IsUndoAdjustment
        {
            // This is always false, so this store never reports an undo.
            get { return false; }
        }
    }
}
