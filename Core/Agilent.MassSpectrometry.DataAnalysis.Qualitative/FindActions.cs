using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Defines various ways to display answer nodes in the its subtree when a find operation is performed.
    /// Note these values are not documented because they are for internal purpose only!
    /// </summary>
    [Flags]
    public enum FindActions
    {
        /// <summary>
        /// The [Flags] attribute is on the type but the values are 0, 1 and 2, so ShowResultSubtree
        /// is zero and ShowAll equals ShowOnlyResults combined with 1; test them as plain values.
        /// </summary>
        ShowResultSubtree,
        ShowOnlyResults,
        ShowAll,

        // The names callers use for these ways.
        ShowResults = ShowResultSubtree,
        SelectQuery = ShowResultSubtree,
        ShowQuery = ShowOnlyResults
    }
}
