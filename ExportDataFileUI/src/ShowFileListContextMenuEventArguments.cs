using System;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Context for Context Menu.
    /// </summary>
    public class ShowFileListContextMenuEventArguments : EventArgs
    {
        /// <summary>
        /// Location of the mouse where the context menu is invoked.
        /// </summary>
        public System.Drawing.Point location;
    }
}
