using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// An item of the data tree (an analysis, a chromatogram, a spectrum, a compound, a folder...)
    /// as the views see it: its ids, its place, its kind and group, the data it carries and how it
    /// is displayed.
    /// </summary>
    public interface IDataItem
    {
        /// <summary>The item's id.</summary>
        int ItemID { get; }

        /// <summary>The id of the item's parent in the active view.</summary>
        int ParentID { get; }

        /// <summary>The id of the data source (analysis) the item comes from.</summary>
        int DataSourceID { get; }

        ItemType ItemType { get; }

        ItemGroup ItemGroup { get; }

        /// <summary>The data the item carries (a chromatogram, a spectrum, a compound...).</summary>
        object DataObj { get; }

        /// <summary>The data itself when DataObj wraps it (e.g. held weakly to save memory).</summary>
        object InnerDataObject { get; }

        /// <summary>How the item is displayed.</summary>
        IDisplayPreferences DisplayPreferences { get; }

        /// <summary>Display preferences that particular views use in place of the item's own, by
        /// the view's key.</summary>
        Dictionary<string, IDisplayPreferences> DisplayPreferencesOverrides { get; }

        /// <summary>The order of this item against another.</summary>
        ItemOrder Order(IDataItem op2);
    }
}
