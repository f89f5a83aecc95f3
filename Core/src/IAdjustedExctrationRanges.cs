using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Extraction ranges adjusted for some data items (by item id), which the plots draw those
    /// items' peaks by; or, when IsUndoAdjustment, the ranges an undo puts back.
    /// </summary>
    public interface IAdjustedExctrationRanges
    {
        /// <summary>The adjusted ranges of the item.</summary>
        RangeCollection GetAdjustedRanges(int itemId);

        /// <summary>The ids of the items that have adjusted ranges.</summary>
        int[] GetItemIds();

        bool HasAdjustedRanges(int itemId);

        /// <summary>True when the ranges undo an earlier adjustment.</summary>
        bool IsUndoAdjustment { get; }
    }
}
