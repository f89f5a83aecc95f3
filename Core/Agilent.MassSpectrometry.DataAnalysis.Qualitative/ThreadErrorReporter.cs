/*
 * Reports exceptions and user messages by writing the text to the trace and then showing it in a
 * message box.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;

using System.Diagnostics;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Displays error. To be used by the worker thread 
    /// </summary>
    internal class ThreadErrorReporter :  IMessageReporter
    {
        public void ReportException(Exception exception)
        {
            // Tracing depends on Ts.TraceError, but the message box appears regardless.
            Trace.WriteLineIf(Ts.TraceError, exception.Message);
            System.Windows.Forms.MessageBox.Show(exception.Message);
        }

        public void ReportUserMessage(IUserMessage message)
        {
            // Same pattern, gated by Ts.TraceInfo instead.
            Trace.WriteLineIf(Ts.TraceInfo, message.Message);
            System.Windows.Forms.MessageBox.Show(message.Message);
        }

    }
}
