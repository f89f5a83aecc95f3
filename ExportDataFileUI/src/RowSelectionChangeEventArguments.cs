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
        /// True when at least one row of the file list is selected.
        /// </summary>
        public bool AnyRowSelected;

        /// <summary>
        /// Export status details of the rows.
        /// </summary>
        public List<ExportStatus> ExportStatusDetails;
    }
}
