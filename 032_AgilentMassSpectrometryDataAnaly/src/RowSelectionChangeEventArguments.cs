using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// RowSelectionChangeEventArguments.
    /// </summary>
    public class RowSelectionChangeEventArguments : EventArgs
    {
        /// <summary>
        /// Flag to indicate if this is initial component load.
        /// </summary>
        public bool flag;

        /// <summary>
        /// Export status details of the rows.
        /// </summary>
        public List<ExportStatus> ExportStatusDetails;
    }
}
