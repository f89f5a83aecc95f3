using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A change made to a data item of the tree.
    /// </summary>
    public interface IDataActionItem : IActionItem
    {
        /// <summary>What was done to the item.</summary>
        DataAction Action { get; }

        /// <summary>The item changed.</summary>
        IDataItem DataItem { get; }
    }
}
