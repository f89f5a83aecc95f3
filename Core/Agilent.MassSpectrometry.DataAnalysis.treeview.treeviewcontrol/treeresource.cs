namespace Agilent.MassSpectrometry.DataAnalysis.treeview.treeviewcontrol
{
    /// <summary>Texts of the navigator tree's tool tips.</summary>
    internal static class treeresource
    {
        /// <summary>Tool tip of an item whose data is not valid.</summary>
        internal static string ErrorTooltip
        {
            get { return "The item is not valid."; }
        }

        /// <summary>Tool tip of an item whose data changed.</summary>
        internal static string ChangeTooltip
        {
            get { return "The item has changed."; }
        }
    }
}
