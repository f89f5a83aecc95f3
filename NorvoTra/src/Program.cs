/*
 * Runs a headless analysis from the command line. Arguments are sorted into one method file (.m),
 * a list of analysis files (.d) and a script path. A fixed sequence of commands is then sent to
 * one shared AppManager: initialize, open method, open files, run script, save, exit. Every
 * command goes through ExecuteCommand, which prints any warnings the command returns. Progress
 * events and errors, including those from other threads and unhandled exceptions, are printed
 * through a single ConsoleMessageReporter. A failure ends the run with exit code 1 after the
 * application log is dumped.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using System.IO;
using Agilent.MassSpectrometry.Utilities;
using Agilent.MassSpectrometry.CommandModel.Model;
using System.Windows.Forms;
using NorvoTra.Properties;

namespace NorvoTra
{
    class Program
    {
        #region Private Fields

        /// <summary>
        /// Shared by Main, both exception handlers, the progress handler and the app manager's
        /// thread error reporter, so all console output has one format.
        /// </summary>
        private static ConsoleMessageReporter m_messageReporter
                = new ConsoleMessageReporter();

        /// <summary>
        /// Keeps the complete raw argument list, which is handed unchanged to the script as its
        /// input arguments.
        /// </summary>
        private static string[] m_args;
        /// <summary>
        /// One application instance for the whole process; every command and every log dump go
        /// through it.
        /// </summary>
        private static AppManager qualAppLogic = new AppManager();

        #endregion

        #region Static Methods

        static void Main(string[] args)
        {
            // Handlers are attached before any work starts, so a failure anywhere below, on any
            // thread, is still printed and the log dumped.
            AppDomain.CurrentDomain.UnhandledException +=
                        new UnhandledExceptionEventHandler(
                        CurrentDomain_UnhandledException);
            Application.ThreadException +=
                    new System.Threading.ThreadExceptionEventHandler(
                    Application_ThreadException);
            m_args = args;

            // With no arguments there is nothing to run: the usage is printed.
            if (args.Length == 0)
            {
                Console.WriteLine(Application.ExecutablePath + " " + Resource.HelpString);
                return;
            }

            try
            {
                string methodFile = string.Empty;
                string scriptFile = string.Empty;
                List<string> analysisFiles = new List<string>();

                // Each argument is classified by its extension. For example, "a.d b.d x.m
                // myscript" gives two analysis files, a method path and a script path. Relative .m
                // and .d paths are made absolute against the current directory. A later .m
                // replaces an earlier one, and the last argument of any other kind becomes the
                // script.
                for (int i = 0; i < args.Length; i++)
                {
                    string inputArgument = args[i].Trim();

                    if (inputArgument.EndsWith(
                        ".m", StringComparison.CurrentCultureIgnoreCase) ||
                        inputArgument.EndsWith(
                        ".M", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (!Path.IsPathRooted(inputArgument))
                        {
                            methodFile = Path.GetFullPath(inputArgument);
                        }
                        else
                        {
                            methodFile = inputArgument;
                        }
                    }
                    else if (inputArgument.EndsWith(
                        ".d", StringComparison.CurrentCultureIgnoreCase) ||
                        inputArgument.EndsWith(
                        ".D", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (!Path.IsPathRooted(inputArgument))
                        {
                            analysisFiles.Add(Path.GetFullPath(inputArgument));
                        }
                        else
                        {
                            analysisFiles.Add(inputArgument);
                        }
                    }
                    else
                    {
                        // The untrimmed argument is checked against the help resource. A match
                        // prints the usage and ends the run before anything is executed.
                        if (Resource.HelpCommand.Contains(args[i]))
                        {
                            Console.WriteLine(
                                Application.ExecutablePath + " " + Resource.HelpString);
                            return;
                        }

                        scriptFile = inputArgument;
                    }
                }

                // All original arguments are passed on, including the file paths already
                // extracted.
                ExecuteCommandLine(methodFile, scriptFile, analysisFiles, m_args);
                Console.WriteLine(Resource.AnalysisCompletedSuccessfully);
            }
            catch (Exception exception)
            {
                // Any failure is reported and the log dumped; nothing is rethrown from here. The
                // run ends with a non-zero exit code, so a calling script sees that it failed.
                m_messageReporter.ReportException(exception);
                DumpToLog();
                Environment.ExitCode = 1;
                Application.Exit();
            }
        }

        /// <summary>
        /// Catches exceptions on Windows Forms threads. These are printed and the log dumped, but
        /// the exit code is not set here.
        /// </summary>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            m_messageReporter.ReportException(e.Exception);
            DumpToLog();
        }

        /// <summary>
        /// Writes the application's own trace log first, then the contents held by
        /// MemoryTraceListener.
        /// </summary>
        private static void DumpToLog()
        {
            qualAppLogic.TraceApplicationLog();
            MemoryTraceListener.DumpLog();
        }

        private static void CurrentDomain_UnhandledException(
                object sender,
                UnhandledExceptionEventArgs args)
        {
            // The event object may not derive from System.Exception. It is then wrapped in a new
            // exception carrying its type and text, or a generic message if it is null, so the
            // reporter always receives an Exception.
            System.Exception exception = args.ExceptionObject as System.Exception;
            if (exception == null)
            {
                if (args.ExceptionObject != null)
                {
                    exception = new System.Exception(
                        string.Format(
                            "A non-CLS-compliant exception of type {0} occured. "
                            + "Details {1}.",
                            args.ExceptionObject.GetType(),
                            args.ExceptionObject.ToString()));
                }
                else
                {
                    exception = new System.Exception(
                        "Unknown non-CLS-compliant exception occured.");
                }
            }

            m_messageReporter.ReportException(exception);
            DumpToLog();
        }

        /// <summary>
        /// Sends the commands in a fixed order, and each step relies on the ones before it. The
        /// application is initialized before any file is opened, and the files are opened before
        /// the script runs and they are saved.
        /// </summary>
        private static void ExecuteCommandLine(
                    string methodFile,
                    string scriptFile,
                    List<string> analysisFiles,
                    string[] args)
        {
            try
            {

                // Headless mode is set before the initialize command, so initialization runs in
                // that mode.
                qualAppLogic.AppExecutionMode = AppExecutionMode.Headless;
                CmdInitializeApplication cmdInitializeApplication
                                    = new CmdInitializeApplication(qualAppLogic);
                ExecuteCommand(qualAppLogic, cmdInitializeApplication);

                // Initialization, and cleanup of the registry Should be done
                // before executing a command.
                QualFeatureConfig.InitRegistryFromAppConfig();

                // Listen to the progress event
                qualAppLogic.AppProgressEvent +=
                        new AppProgressEventHandler(OnAppProgressEvent);

                // ErrorReporter for the BackgroundWorker threads.
                IAppState appState = (IAppState)qualAppLogic;
                appState.ThreadErrorReporter = m_messageReporter;

                // Stays LoadMethodOnly when no method file was given. Opening a method switches it
                // to UseMethodOnly before the analysis files are opened.
                AnalysisMethodLoadOptions methodLoadOptions
                    = AnalysisMethodLoadOptions.LoadMethodOnly;

                if (!methodFile.Equals(string.Empty))
                {
                    //Open Method
                    CmdOpenDAMethod cmdOpenMethod
                            = new CmdOpenDAMethod(qualAppLogic, methodFile);
                    ExecuteCommand(qualAppLogic, cmdOpenMethod);
                    methodLoadOptions = AnalysisMethodLoadOptions.UseMethodOnly;
                }

                // Open Analysis Files
                if (analysisFiles.Count > 0)
                {
                    var refreshSessionOnly = false;
                    var refreshFilterState = false;
                    var cmdOpenAnalysisFile
                            = new CmdOpenAnalysisFile(qualAppLogic,
                            analysisFiles.ToArray(),
                            methodLoadOptions,
                            refreshSessionOnly,
                            refreshFilterState);
                    ExecuteCommand(qualAppLogic, cmdOpenAnalysisFile);
                }

                // Run the script with the selected time ranges
                RunScript(qualAppLogic, scriptFile, args);

                // Save the Analysis files
                CmdSaveAnalysesFiles cmdSaveAnalysesFiles
                        = new CmdSaveAnalysesFiles(qualAppLogic, null);
                ExecuteCommand(qualAppLogic, cmdSaveAnalysesFiles);

                // Exit Application
                CmdExitApplication cmdExitApplication
                            = new CmdExitApplication(qualAppLogic);
                ExecuteCommand(qualAppLogic, cmdExitApplication);
            }
            catch (Exception exception)
            {
                // Builds the analysis file paths joined by " , ", e.g. "C:\a.d , C:\b.d", or an
                // empty string when no files were given.
                string concatenatedFileNames = "";
                for (int i = 0; i < analysisFiles.Count; i++)
                {
                    if (concatenatedFileNames == "")
                    {
                        concatenatedFileNames = analysisFiles[i];
                    }
                    else
                    {
                        concatenatedFileNames =
                        concatenatedFileNames + " , " + analysisFiles[i];
                    }
                }
                
                // Only the caught message is carried into the new exception, which has no inner
                // exception. Main's reporter therefore prints this single message and its stack
                // trace.
                throw new Exception(
                        string.Format(Resource.Analysis_0_FailedWithError_1,
                            concatenatedFileNames,
                            exception.Message));
            }
        }

        private static void ExecuteCommand(
            AppManager qualAppLogic, IQualCommand cmdQualCommand)
        {
            // Each command's result is read as an action-item collection. Every user message in it
            // is printed as a warning and does not stop the run.
            IActionItemCollection actionItems
                = qualAppLogic.Invoke(cmdQualCommand)
                as IActionItemCollection;

            foreach (IUserMessage message
                in actionItems.UserMessages)
            {
                String warningMessage
                    = string.Format(Resource.Warning_Message_0, message.Message);
                    
                Console.WriteLine(warningMessage);
            }
        }

        private static void RunScript(
            AppManager qualAppLogic,
            string scriptFile,
            string[] args)
        {
            QualScriptParameters scriptParameter = new QualScriptParameters();

            // The time ranges are read from the app manager under the automation
            // selected-time-ranges key, after any method has been opened. They are given to the
            // script only when UseRanges is set.
            IPSetRangeCollection selectedTimeRanges
                   = qualAppLogic[
                        QualDAMethod.ParamKeyAutomationSelectedTimeRanges]
                        as IPSetRangeCollection;
            if (selectedTimeRanges.UseRanges)
            {
                scriptParameter.SelectedRetentionTimes = selectedTimeRanges.Ranges;
            }

            scriptParameter.ScriptInputArgs = args;

            CmdRunScript cmdRunScript = null;

            // An empty script path selects QualScripts.Default; otherwise the given path is run as
            // QualScripts.Others. Main always passes a non-null string, which is empty when no
            // script argument was found.
            if (scriptFile == null || scriptFile.Equals(string.Empty))
            {
                cmdRunScript = new CmdRunScript(
                            qualAppLogic, QualScripts.Default, scriptParameter);
            }
            else
            {
                cmdRunScript = new CmdRunScript(
                            qualAppLogic,
                            QualScripts.Others,
                            scriptParameter,
                            scriptFile);
            }

            ExecuteCommand(qualAppLogic, cmdRunScript);
        }

        private static void OnAppProgressEvent(object sender, AppProgressEventArgs args)
        {
            // Each progress item becomes one line, the percent then the stage message; e.g. 40 and
            // "Opening" print "40 : Opening".
            for (int i = 0; i < args.AppProgressItems.Length; i++)
            {
                AppProgressItem progressItem = args.AppProgressItems[i];
                m_messageReporter.ReportMessage(progressItem.PercentComplete.ToString() 
                    + " : " + progressItem.StageMessage);
            }
        }

        #endregion
    }
}
