/*
 * Exposes the levels of the DAPlotControl trace switch as static flags for conditional tracing
 * calls.
 */
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis 
{
    internal class ts 
    {
        private const string TraceSwitchName = "DAPlotControl";

        static TraceSwitch traceSwitch = new TraceSwitch(TraceSwitchName, "DAPlotControl trace switch");

        /// <summary>
        /// These flags are read from the switch once, when the class is first used, so later
        /// changes to the switch level are not seen.
        /// </summary>
        static bool traceError = traceSwitch.TraceError;
        static bool traceWarning = traceSwitch.TraceWarning;
        static bool traceInfo = traceSwitch.TraceInfo;
        static bool traceVerbose = traceSwitch.TraceVerbose;

        internal static bool TraceError {
            get { return traceError; }
        }
        internal static bool TraceWarning {
            get { return traceWarning; }
        }
        internal static bool TraceInfo {
            get { return traceInfo; }
        }
        internal static bool TraceVerbose {
            get { return traceVerbose; }
        }
    }
}
