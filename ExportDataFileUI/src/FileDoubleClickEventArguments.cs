using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// FileDoubleClickEventArguments.
    /// </summary>
    public class FileDoubleClickEventArguments : EventArgs
    {
        /// <summary>
        /// Path of the file double-clicked in the file browser.
        /// </summary>
        public string filePath;
    }
}
