/*
 * Starts the application: it traces a start banner with the product and file versions, hooks
 * global exception handlers, and parses the command-line arguments. It then takes exactly one
 * path: show the parse error, show the help text, show a sample-file validation error, or run
 * MainFormP1 with the parser. Application.Run blocks until the main form closes, so the end banner
 * is traced last on every path.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  internal static class Program
  {
    private const string LINE_SEPERATOR = "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~";

    /// <summary>
    /// Windows Forms needs a single-threaded apartment for dialogs, the clipboard and
    /// drag-and-drop.
    /// </summary>
    [STAThread]
    static void Main(String[] args)
    {
      #region trace start
      Trace.WriteLine(LINE_SEPERATOR);
      // Indexing [0] requires the assembly to carry an AssemblyFileVersionAttribute; without one,
      // this throws before any exception handler is hooked.
      AssemblyFileVersionAttribute fileVersion =
        Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0] as AssemblyFileVersionAttribute;
      // Placeholders {3} and {2} are swapped, so the line reads name, product version, file
      // version, then time.
      Trace.WriteLine(String.Format("{0}, {1}, {3}, {2}. START.",
        Application.ProductName, Application.ProductVersion, DateTime.Now.ToString(), fileVersion.Version));
      Trace.WriteLine(LINE_SEPERATOR);
      #endregion

      #region add unhandled exception handlers
      // Hooked before parsing and Application.Run so failures from here on reach the user-message
      // handlers; ThreadException covers exceptions on the UI thread.
      AppDomain.CurrentDomain.UnhandledException += DisplayUserMessage.UnhandledExceptionHandler;
      Application.ThreadException += DisplayUserMessage.ThreadExceptionHandler;
      #endregion

      #region Application setup
      Application.EnableVisualStyles();
      // Must run before the first window is created, or it throws.
      Application.SetCompatibleTextRenderingDefault(false);
      #endregion

      #region parse arguments and show MainForm

      // Parse the arguments
      ApplicationArgs parser = new ApplicationArgs(args);
      // A non-empty result means the arguments are invalid, and this check takes precedence over
      // the help flag.
      string parseResult = parser.Parse();

      // Check if the arguments are invalid
      if (!String.IsNullOrEmpty(parseResult))
      {
        // Show the parse result
        MessageBox.Show(parseResult);
      }
      // see if the user wants to see an instructional string
      else if (parser.ShowHelp)
      {
        // Create a string with the arguments available to CompareApp     
        string helpString = GetHelpString();

        // Show the help string
        MessageBox.Show(helpString);
      }
      else
      {          
        // validate sample files
        string validateSampleFilesResult = parser.ValidateSampleFiles(parser.SampleFiles);

        // Check if the arguments are invalid
        if (String.IsNullOrEmpty(validateSampleFilesResult))
          Application.Run(new MainFormP1(parser));
        else
          MessageBox.Show(validateSampleFilesResult);
      }

      #endregion

      #region trace end
      Trace.WriteLine(LINE_SEPERATOR);
      Trace.WriteLine(String.Format("{0}, {1}, {3}, {2}. END.",
        Application.ProductName, Application.ProductVersion, DateTime.Now.ToString(), fileVersion.Version));
      Trace.WriteLine(LINE_SEPERATOR);
      #endregion
    }

    /// <summary>
    /// Tabs line up each option name with its description in the message box.
    /// </summary>
    private static string GetHelpString()
    {
      string programArgDescriptions = Application.ProductName + " program options:\n\n";

      programArgDescriptions +=
        "EvteNo.exe [/h] [/?] [/help] | [/sam:<c:\\sampleFile.d>] [/file:<c:\\sampleFileList.txt>]\n\n";

      // add help
      programArgDescriptions +=
        "/h /? /help:\tShow this help text\n";

      programArgDescriptions +=
        "/sam:\t\tIndicates one or more sample filenames to open\n";

      programArgDescriptions +=
        "c:\\sampleFile.d:\tFully qualified sample filename. Multiple files can be specified as a comma separated list\n";

      programArgDescriptions +=
        "/file:\t\tIndicates a text file to open\n";

      programArgDescriptions +=
        "c:\\sampleFileList.txt:\tFully qualified text filename. Text file contains a list of fully qualified sample filenames, each on a new line\n";

      return programArgDescriptions;
    }
  }
}
