/*
 * Export command that differs from the print command only in starting at the comma/tab text
 * destination.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>An export command of a window.</summary>
    [Serializable]
    public class PSetReportCommandExport : PSetReportCommandBase
    {
        public PSetReportCommandExport()
        {
            // Overwrites the Printer default put by the base constructor; copies keep their
            // source's destination.
            SelectedDestination = ReportDestination.CommaTabText;
        }

        public PSetReportCommandExport(PSetReportCommandExport source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportCommandExport(this);
        }
    }
}
