/*
 * Print or report command whose settings all come from PSetReportCommandBase; MakeClone goes
 * through the copy constructor so a clone keeps this concrete type.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A print or report command of a window.</summary>
    [Serializable]
    public class PSetReportCommand : PSetReportCommandBase
    {
        public PSetReportCommand()
        {
        }

        public PSetReportCommand(PSetReportCommand source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetReportCommand(this);
        }
    }
}
