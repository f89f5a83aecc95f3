using System;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Execption dialog class
	/// </summary>
	public class ErrorHandlingDialog 
	{
        /// <summary>
        /// Show user message
        /// </summary>
        /// <param name="message">IUserMessage</param>
		public static void Show(IUserMessage message)
		{
            // Create a modal dialog to show the user message
            BaseErrorDialog errorDlg = new BaseErrorDialog();

            // Attach user message to the dialog for ShowDialog()
            // to display the user message content
            errorDlg.ShowMessage(message);
		}

        /// <summary>
        /// Show exception
        /// </summary>
        /// <param name="exception">the exception to be shown</param>
		public static void Show(Exception exception)
		{
            // Create a modal dialog
            BaseErrorDialog errorDlg = new BaseErrorDialog();

            // Attach exception to the dialog for ShowDialog()
            // to display the exception content
            errorDlg.ShowException(exception);
		}

        /// <summary>
        /// Show exception, and demonstrate whether the exception will cause the application to terminate 
        /// or not
        /// </summary>
        /// <param name="exception">the exception to be shown</param>
        /// <param name="isAppTerminating">whether the exception will cause the application 
        /// to terminate or not</param>
        public static void Show(Exception exception, bool isAppTerminating)
        {
            // Create a modal dialog
            BaseErrorDialog errorDlg = new BaseErrorDialog();

            // Attach exception to the dialog for ShowDialog()
            // to display the exception content
            errorDlg.ShowException(exception, isAppTerminating);
        }

        /// <summary>
        /// Show exception in console and demonstrate whether the exception will cause the application to terminate or not
        /// </summary>
        /// <param name="exception">the exception to be shown</param>
        /// <param name="isAppTerminating">whether the exception will cause the application 
        /// to terminate or not</param>
        public static void WriteToConsole(Exception exception, bool isAppTerminating)
        {
            // The dialog is created only to reach the console methods; it is never shown.
            BaseErrorDialog errorDlg = new BaseErrorDialog();

            errorDlg.WriteToConsole(exception, isAppTerminating);
        }
    }
}
