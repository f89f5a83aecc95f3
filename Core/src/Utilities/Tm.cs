using System;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Trace texts written at the start and end of a traced method and where it catches an
    /// exception. Each names the calling method.
    /// </summary>
    public static class Tm
    {
        /// <summary>Text for the start of the calling method.</summary>
        public static string Start
        {
            get { return "Start " + Caller(); }
        }

        /// <summary>Text for the end of the calling method.</summary>
        public static string Finish
        {
            get { return "Finish " + Caller(); }
        }

        /// <summary>Text for an exception caught in the calling method.</summary>
        public static string Caught
        {
            get { return "Caught exception in " + Caller(); }
        }

        private static string Caller()
        {
            StackFrame frame = new StackFrame(2, false);
            System.Reflection.MethodBase method = frame.GetMethod();
            if (method == null)
            {
                return string.Empty;
            }
            return method.DeclaringType == null ? method.Name : method.DeclaringType.Name + "." + method.Name;
        }
    }
}
