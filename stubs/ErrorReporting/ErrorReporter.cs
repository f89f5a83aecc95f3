// Stand-in for the outside error reporting library: builds the text report of an exception that
// the error dialogs show and write to the error log (when, where, the exception chain with types,
// messages and stack traces).
using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Agilent.MassSpectrometry.ErrorReporting
{
    /// <summary>Makes readable reports of exceptions.</summary>
    public static class ErrorReporter
    {
        /// <summary>
        /// The report of an exception: time, program, machine, then each exception of the chain
        /// (outermost first) with its type, message, source and stack trace.
        /// </summary>
        public static string CreateExceptionReport(Exception exception)
        {
            StringBuilder report = new StringBuilder();
            report.AppendLine("Time: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                report.AppendLine("Program: " + entry.GetName().Name + " " + entry.GetName().Version);
            }
            report.AppendLine("Machine: " + Environment.MachineName + " (" + Environment.OSVersion + ")");
            int level = 0;
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                report.AppendLine();
                report.AppendLine(level == 0 ? "Exception:" : "Inner exception " + level + ":");
                report.AppendLine("  Type: " + e.GetType().FullName);
                report.AppendLine("  Message: " + e.Message);
                if (!string.IsNullOrEmpty(e.Source))
                {
                    report.AppendLine("  Source: " + e.Source);
                }
                if (!string.IsNullOrEmpty(e.StackTrace))
                {
                    report.AppendLine("  Stack trace:");
                    report.AppendLine(e.StackTrace);
                }
                level++;
            }
            if (exception == null)
            {
                report.AppendLine("No exception.");
            }
            return report.ToString();
        }
    }
}
