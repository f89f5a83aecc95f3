using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Specifies whether the list items should be sorted in ascending order based on the value 
    /// specified in DisplayMember or should be sorted based on the specified sorting order.
    /// </summary>
    public enum PlotItemSortType
    {
        /// <summary>
        /// Sort in ascending order based on the values specified in DisplayMember
        /// </summary>
        SortAscending,

        /// <summary>
        /// Sort the List Item based on the specified sort order 
        /// </summary>
        CustomSort
    }
}
