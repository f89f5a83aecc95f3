using System;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Base of the application logic (the app manager); holds the trace switch the logic and its
    /// commands write under.
    /// </summary>
    public abstract class QualAppApplicationLogicBase
    {
        /// <summary>
        /// Its level comes from the "AppLogic" entry of the config file's system.diagnostics
        /// switches.
        /// </summary>
        public static TraceSwitch ts = new TraceSwitch("AppLogic", "Debugging");
    }
}
