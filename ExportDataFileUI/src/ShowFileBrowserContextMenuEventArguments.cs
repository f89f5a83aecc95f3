using System;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Context for the file browser's context menu.
    /// </summary>
    public class ShowFileBrowserContextMenuEventArguments : EventArgs
    {
        /// <summary>
        /// Location (screen coordinates) of the mouse where the context menu is invoked.
        /// </summary>
        public System.Drawing.Point location;
    }
}
