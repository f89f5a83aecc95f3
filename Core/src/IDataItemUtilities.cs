using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// What a data item can tell about the data files behind it and other items.
    /// </summary>
    public interface IDataItemUtilities
    {
        /// <summary>
        /// The file information of this item's data file followed by that of the sources', combined
        /// into one (null when none of them is an analysis).
        /// </summary>
        IBDAFileInformation CombinedFileInformation(IDataItem[] sources);
    }
}
