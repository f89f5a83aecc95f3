/*
 * Exposes the levels of one shared trace switch as static read-only flags, so code can test a
 * level before writing trace output.
 */
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Switch class for TraceSource
    /// </summary>
    public class Ts 
    {
        /// <summary>
        /// Created once per application domain; its level is read from configuration under the
        /// switch name "AppLogic".
        /// </summary>
        private static TraceSwitch m_ts = new TraceSwitch("AppLogic", "AppLogic Debugging");

        public static bool TraceError
        {
            get { return m_ts.TraceError; }
        }
        public static bool TraceInfo
        {
            get { return m_ts.TraceInfo; }
        }
        public static bool TraceVerbose
        {
            get { return m_ts.TraceVerbose; }
        }
        public static bool TraceWarning
        {
            get { return m_ts.TraceWarning; }
        }
    }
}
