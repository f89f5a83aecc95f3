using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Diagnostics;
using Agilent.MassSpectrometry.ErrorReporting;
using Agilent.MassSpectrometry.Utilities;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Display a message to the user
    /// </summary>
    public class DisplayUserMessage : IMessageReporter
    {
        /// <summary>
        /// Directory where the error log reside
        /// </summary>
        static readonly string m_errorLogLocation = @"C:\temp\TallalorErrorLogs";

        /// <summary>
        /// Total log files to be displayed for the error report
        /// </summary>
        static readonly int m_TotalLogSize = 10;

        /// <summary>
        /// Display the specified message.
        /// </summary>
        /// <param name="message">The UserMessage object that describes the message to display.</param>
        public static void Show(IUserMessage message)
        {
            ErrorHandlingDialog.Show(message);
        }

        /// <summary>
        /// Display an exception in an exception handling dialog.
        /// </summary>
        /// <param name="exception">The exception to display.</param>
        public static void Show(Exception exception)
        {
            ErrorHandlingDialog.Show(exception);
        }

        private static void Show(Exception exception, bool IsAppTerminating)
        {
            ErrorHandlingDialog.Show(exception);

            // The termination notice appears only after the error dialog closes, because both
            // calls are modal.
            if (IsAppTerminating)
            {
                MessageBox.Show(String.Format(CultureInfo.CurrentUICulture, Properties.Resources.DisplayUserMessage_Message, Application.ProductName, Application.CompanyName),
                     Application.ProductName);
            }
        }

        /// <summary>
        /// Event response for Unhandled Exception event in the AppDomain. It is registered in
        /// the OnStart method.
        /// </summary>
        /// <param name="sender">This parameter is not used.</param>
        /// <param name="args">The exception that has occurred.</param>
        public static void UnhandledExceptionHandler(Object sender, UnhandledExceptionEventArgs args)
        {
            Exception exception = args.ExceptionObject as Exception;
            // ExceptionObject is typed as object, so the cast gives null for a thrown value that
            // is not a System.Exception.
            if (exception == null)
            {
                // This happens if a non-CLS exception is thrown.
                // Ie. something that isn't an instance of System.Exception.
                if (args.ExceptionObject != null)
                {
                    exception = new Exception(String.Format(CultureInfo.CurrentUICulture, Properties.Resources.DisplayUserMessage_NonCLSException,
                            args.ExceptionObject.GetType(), args.ExceptionObject.ToString()));
                }
                else
                {
                    exception = new Exception(Properties.Resources.DisplayUserMessage_Exception);
                }
            }

            // When IsTerminating is true, the runtime ends the process after this handler returns;
            // the extra message box tells the user this.
            Show(exception, args.IsTerminating);

            // If the user continued then ... oh well, not much else we can do.
        }

        /// <summary>
        /// Event response for Thread Exception event in the Application. It is registered in
        /// the OnStart method.
        /// </summary>
        /// <param name="sender">This parameter is not used.</param>
        /// <param name="args">The exception that has occurred.</param>
        public static void ThreadExceptionHandler(Object sender, ThreadExceptionEventArgs args)
        {
            Show(args.Exception);
        }

        /// <summary>
        /// Writes error report for the Exception
        /// </summary>
        /// <param name="exception">The exception for which log should be saved</param>
        /// <param name="details">Additional details that may be important for debugging the errors</param>
        /// <returns>Error log path</returns>
        public static string WriteExceptionLog(Exception exception, string details)
        {
            // Write the exception to Trace, which will write it to the log file
            String exceptionReport = ErrorReporter.CreateExceptionReport(exception);
            // The report goes to Trace before the listener check, so it is recorded even when no
            // compressed log can be saved.
            Trace.WriteLine(exceptionReport);
            Trace.WriteLine(details);

            // Find log using memory trace listener
            if (!MemoryTraceListener.IsActive())
                return "Could not write log as MemoryTraceListner is not active";

            // The dump must run before LastWrittenCompressedLogFile is read further down; that
            // property names the file this call produces.
            MemoryTraceListener.DumpCompressedLog();
            
            // Close existing log and save compressed file to locally
            if (!Directory.Exists(m_errorLogLocation))
            {
                Directory.CreateDirectory(m_errorLogLocation);
            }

            string[] files = System.IO.Directory.GetFiles(m_errorLogLocation);

            // Delete logs if more than allowed number exists
            if (files.Length > (m_TotalLogSize - 1))
            {
                // Directory.GetFiles gives no order, so files[0] is only a starting guess; the
                // loop below scans every file by creation time.
                DateTime oldestFileDateTime = File.GetCreationTime(files[0]);
                string oldestFile = files[0];

                // Find oldest log files and delete it
                for (int i = 0; i < files.Length; i++)
                {
                    DateTime temp = File.GetCreationTime(files[i]);
                    if (temp.CompareTo(oldestFileDateTime) < 0)
                    {
                        oldestFileDateTime = temp;
                        oldestFile = files[i];
                    }
                }
                File.Delete(oldestFile);
            }

            // Get the latest log file
            string compressedLogFileName = MemoryTraceListener.LastWrittenCompressedLogFile;

            // Store the compressed file to temp folder
            string[] splitStr = compressedLogFileName.Split('\\');
            // Only the file name is kept, so the log lands directly in the error folder. For
            // example, a path ending in "\\logs\\run.zip" becomes the error folder plus
            // "\\run.zip".
            string tempFileLoc = splitStr[splitStr.Length - 1];
            string errFile = m_errorLogLocation + "\\" + tempFileLoc;

            // File.Create overwrites a log of the same name that is already in the error folder.
            FileStream fs = File.Create(errFile);

            var bytes = File.ReadAllBytes(compressedLogFileName);
            fs.Write(bytes, 0, bytes.Length);
            // The source file is deleted after its bytes are read into memory. If the read throws,
            // the target stream is left open, because there is no try/finally.
            File.Delete(compressedLogFileName);

            fs.Close();
            return errFile;
        }

        #region IMessageReporter Members

        /// <summary>
        /// Reports an exception.
        /// </summary>
        /// <param name="exception">The exception to report.</param>
        public void ReportException(Exception exception)
        {
            DisplayUserMessage.Show(exception);
        }

        /// <summary>
        /// Reports a user message.
        /// </summary>
        /// <param name="message">The message to report.</param>
        public void ReportUserMessage(IUserMessage message)
        {
            DisplayUserMessage.Show(message);
        }

        #endregion
    }
}
