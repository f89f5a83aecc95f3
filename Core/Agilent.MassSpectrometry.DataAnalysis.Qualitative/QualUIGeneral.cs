using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The trace switch the nested result tables share (its level is read from the switch named
    /// QualUIGeneral in the application configuration).
    /// </summary>
    internal static class QualUIGeneral
    {
        private static readonly TraceSwitch s_traceSwitch = new TraceSwitch("QualUIGeneral", "Qualitative UI general debugging");

        /// <summary>True when informational messages are traced.</summary>
        public static bool TraceInfo
        {
            get { return s_traceSwitch.TraceInfo; }
        }

        /// <summary>True when error messages are traced.</summary>
        public static bool TraceError
        {
            get { return s_traceSwitch.TraceError; }
        }
    }
}
