using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// NodesSelectionEventArguments.
    /// </summary>
    public class NodesSelectionEventArguments : EventArgs
    {
        /// <summary>
        /// True when at least one node of the file browser is selected.
        /// </summary>
        public bool AnyNodeSelected;
    }
}
