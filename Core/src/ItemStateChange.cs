using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A requested change of a data item's state (e.g. highlighted or not): the item's id and its
    /// new state.
    /// </summary>
    [Serializable]
    public struct ItemStateChange
    {
        /// <summary>The id of the data item.</summary>
        public int itemId;

        /// <summary>The item's new state.</summary>
        public bool newState;
    }
}
