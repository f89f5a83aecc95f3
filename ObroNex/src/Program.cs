using System;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics;
using System.Threading;
using System.Text;
using System.Reflection;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	static class Program
	{
		// Use this line of string to measure the precise time of
		// start and exit of the application.
		const string LINE_SEPERATOR = "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~";

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Reads the file version for the START and END trace lines. Index 0 assumes the
			// assembly carries an AssemblyFileVersionAttribute; without it this line throws before
			// any handler is attached.
			AssemblyFileVersionAttribute fileVersion = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0] as AssemblyFileVersionAttribute;
			Trace.WriteLine(LINE_SEPERATOR);
			Trace.WriteLine(String.Format("{0}, {1}, {3}, {2}. START.", Application.ProductName, Application.ProductVersion, DateTime.Now.ToString(), fileVersion.Version));
			Trace.WriteLine(LINE_SEPERATOR);

			Application.EnableVisualStyles();
			
			// Makes resource lookups follow the user's regional culture, so messages and help text
			// match the number and date formats in use.
			Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

			// For managed applications, subscribe to this event to be notified when an unhandled
			// exception has occurred on any thread in the AppDomain.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DisplayUserMessage.UnhandledExceptionHandler);

			// For windows applications, subscribe to this event to be notified when an exception has 
			// occurred only on the main GUI thread.
			Application.ThreadException += new ThreadExceptionEventHandler(DisplayUserMessage.ThreadExceptionHandler);

			QualArgs cmdLineArgs = new QualArgs();
			StringBuilder cmdLineArgErrors = new StringBuilder(String.Empty);
			bool hadCmdLineErrors = false;
			try
			{
				cmdLineArgs.Parse(args);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				cmdLineArgErrors.Append(ex.Message);
				cmdLineArgErrors.Append(System.Environment.NewLine);
				hadCmdLineErrors = true;
			}

			// ScriptFile starts as an empty string, so it is traced only when a non-option
			// argument other than a data folder was given.
			if (cmdLineArgs.ScriptFile != null && cmdLineArgs.ScriptFile != string.Empty)
			{
				Trace.WriteLine(String.Format(System.Globalization.CultureInfo.CurrentCulture, "Command line ScriptFile: {0}.", cmdLineArgs.ScriptFile));
			}

			// A parse error and an explicit help request take the same path: any error text is
			// shown first, then the usage text, and the application exits without creating the
			// main form.
			if (cmdLineArgs.ShowHelp || hadCmdLineErrors)
			{
				cmdLineArgErrors.Append(cmdLineArgs.HelpText);
				MessageBox.Show(cmdLineArgErrors.ToString());
				return;
			}

			QualForm qualForm = null;
			try
			{
				// A constructor failure is reported but not rethrown, so qualForm stays null and
				// the message loop is skipped.
				qualForm = new QualForm(cmdLineArgs);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				DisplayUserMessage.Show(ex);
			}

			try
			{
				// If construction failed, no message loop is started, and the END trace lines
				// are still written.
				if (qualForm != null)
				{
					Application.Run(qualForm);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				DisplayUserMessage.Show(ex);
			}
			finally
			{
				Trace.WriteLine(LINE_SEPERATOR);
				Trace.WriteLine(String.Format("{0}, {1}, {3}, {2}. END.", Application.ProductName, Application.ProductVersion, DateTime.Now.ToString(), fileVersion.Version));
				Trace.WriteLine(LINE_SEPERATOR);
			}
		}
	}
}
