/*
 * Stores one RangeCollection per item id, added through AddAdjustedRanges and read through the
 * IAdjustedExctrationRanges members, together with a flag that is set internally and exposed
 * read-only as IsUndoAdjustment.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  class AdjustedExctrationRanges : IAdjustedExctrationRanges
  {
    Dictionary<int, RangeCollection> m_itemIdToRanges = new Dictionary<int, RangeCollection>();

    bool m_undoAdjustment;

    internal AdjustedExctrationRanges()
    { }

    internal void AddAdjustedRanges(int itemId, RangeCollection adjustedRanges)
    {
      // Dictionary.Add throws ArgumentException if this item id was already added.
      m_itemIdToRanges.Add(itemId, adjustedRanges);
    }
    internal bool UndoAdjustment
    {
      get { return m_undoAdjustment; }
      set { m_undoAdjustment = value; }
    }
    #region IAdjustedExctrationRanges Members

    public RangeCollection GetAdjustedRanges(int itemId)
    {
      // Throws KeyNotFoundException for an id that was never added; check HasAdjustedRanges first.
      return m_itemIdToRanges[itemId];
    }

    public int[] GetItemIds()
    {
      // Copies the keys in dictionary order into a new array, which is empty if nothing was added.
      int[] itemIds = new int[m_itemIdToRanges.Keys.Count];
      m_itemIdToRanges.Keys.CopyTo(itemIds, 0);
      return itemIds;
    }

    public bool HasAdjustedRanges(int itemId)
    {
      return m_itemIdToRanges.ContainsKey(itemId);
    }

    public bool IsUndoAdjustment
    {
      get { return m_undoAdjustment; }
    }

    #endregion
  }
}
