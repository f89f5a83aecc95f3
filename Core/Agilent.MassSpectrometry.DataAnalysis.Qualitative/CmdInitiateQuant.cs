/*
 * Sends compounds from the current qualitative results to the Quant program so it can build or
 * extend a quantitation method from them. DoSpecialized first runs IsCommandAllowed, which picks
 * identified compounds and optionally keeps only the best-scoring copy of each name. It then
 * writes them with their child spectra to a temporary CEF file and builds a command line from the
 * analysis, the method folder and that CEF file. Finally it starts Quant through a QuantWorker on
 * a background thread. The worker logs the console output and deletes the CEF file, so the command
 * returns without waiting for Quant.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Threading;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Microsoft.Win32;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The registered command name in the attribute must stay in step with whatever looks commands
    /// up by name.
    /// </summary>
    [CommandClass("CmdInitiateQuant")]
    public class CmdInitiateQuant : QualCommandBase
    {
        /// <summary>
        /// The Quant install is found through this key under HKEY_LOCAL_MACHINE, whose "Home" value
        /// holds the install folder.
        /// </summary>
        private const string QuantKey = @"SOFTWARE\Agilent\MassHunter\Workstation\Quant";
        private const string QuantInstallValue = "Home";
        /// <summary>
        /// Both executable paths are relative to the Quant home folder and are joined to it in
        /// GetQuantAutomationPath.
        /// </summary>
        private const string QuantAutomation = @"bin\QuantConsole.exe";
        private const string QuantApplication = @"bin\QuantAnalysis.exe";

        /// <summary>
        /// The {0} placeholder takes the customer home path, so the script is read from that
        /// folder's Scripts tree, not from the Quant install.
        /// </summary>
        private const string QuantScriptPath = @"-script={0}\Scripts\Quant\Automation\CreateMethodFromCefFile.automation.quant.script";
        /// <summary>
        /// Each parameter template starts with a space so that they can be appended one after
        /// another into a single argument string.
        /// </summary>
        private const string QuantParamDataFile = @" -DefineConstant=""DataFileName={0}""";
        private const string QuantParamDataPath = @" -DefineConstant=""DataPathName={0}""";
        private const string QuantParamMethodPath = @" -DefineConstant=""QuantMethodPathName={0}""";
        private const string QuantParamMethodFile = @" -DefineConstant=""QuantMethodFileName={0}""";
        private const string QuantParamCEFPath = @" -DefineConstant=""CEFMethodPathName={0}""";
        private const string QuantParamCEFFile = @" -DefineConstant=""CEFMethodFileName={0}""";
        private const string QuantParamAppend = @" -DefineConstant=""Append={0}""";

        /// <summary>
        /// Only one instrument switch is ever appended, chosen from the result of
        /// GetAnalysisInstrument.
        /// </summary>
        private const string QuantInstrumentQTOF = @" -instrument=QTOF";
        private const string QuantInstrumentTOF = @" -instrument=TOF";
        private const string QuantInstrumentQQQ = @" -instrument=QQQ";

        private const string CEFExtension = @".cef";

        private const string LogFolder = @"Log\QualToQuant";
        /// <summary>
        /// The worker waits at most this long for Quant to exit before writing the log with
        /// whatever output it has collected so far.
        /// </summary>
        private const int LogTimeout = 60000; // 1 minute in milliseconds

        private readonly AppManager m_appManager;
        private readonly string m_methodPath;
        private readonly bool m_allCompounds;
        private readonly bool m_removeDuplicates;
        private readonly bool m_appendToExisting;
        private readonly bool m_qualifiedOnly;

        /// <summary>
        /// Set by ExportCEF and read later by CreateQuantMethod, so the export has to run first in
        /// each execution.
        /// </summary>
        private string m_tempCEFPath;

        public CmdInitiateQuant(AppManager appManager, string methodPath, bool allCompounds, bool removeDuplicates, bool appendToExisting, bool qualifiedOnly)
            : base(appManager)
        {
            m_appManager = appManager;
            // Launching an external program and writing a temporary file cannot be reversed, so
            // the command is marked as not undoable.
            m_enableUndo = false;
            m_methodPath = methodPath;
            m_allCompounds = allCompounds;
            m_removeDuplicates = removeDuplicates;
            m_appendToExisting = appendToExisting;
            m_qualifiedOnly = qualifiedOnly;
        }

        /// <summary>
        /// The values come back in the same order as the constructor's parameters after appManager.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[]
                       {
                           m_methodPath,
                           m_allCompounds,
                           m_removeDuplicates,
                           m_appendToExisting,
                           m_qualifiedOnly
                       };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;

            // The same check the UI uses is run again here, and it also yields the filtered
            // compound data items in data.
            if (!IsCommandAllowed(m_appManager, m_methodPath, m_allCompounds, m_removeDuplicates, m_appendToExisting, m_qualifiedOnly, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            var compounds = (IDataItem[])data;

            // The order matters: ExportCEF sets m_tempCEFPath, which CreateQuantMethod puts on the
            // command line and hands to the worker for deletion.
            ExportCEF(compounds);
            // The analysis is taken from the first compound's data source, which assumes every
            // compound comes from the same data file.
            var analysisDataItem = GetAnalysisForCompounds(compounds);
            CreateQuantMethod(analysisDataItem, true);
        }

        private void ExportCEF(IDataItem[] compounds)
        {
            List<ICpdResult> cpdResults = GetCompoundResultList(compounds);

            var exporter = new CefImportExport(cpdResults);

            // The name is random and inside the system temp folder, so each run writes a new file.
            m_tempCEFPath = GetTemporaryCEFName();

            exporter.Export(m_tempCEFPath);
        }

        /// <summary>
        /// Builds one result per identified compound, holding the compound and every IFXData child
        /// item under it (for example its spectra). Items that are not ICompound or not identified
        /// are skipped, so the list can be shorter than the input array.
        /// </summary>
        private List<ICpdResult> GetCompoundResultList(IDataItem[] compounds)
        {
            var cpdResultList = new List<ICpdResult>();

            foreach (IDataItem dataItem in compounds)
            {
                var comp = dataItem.InnerDataObject as ICompound;
                if (comp == null || !comp.IsIdentified)
                {
                    continue;
                }

                ICpdResult cpdResult = new CpdResult();
                cpdResult.Compound = comp;
                cpdResult.FxDataList = new CoreList<IFXData>();

                // Only direct children of the compound are looked at, and children of any other
                // type are ignored.
                foreach (IDataItem childItem in ((IAppState)m_appManager).GetChildDataItems(dataItem.ItemID))
                {
                    if (childItem.InnerDataObject is IFXData)
                    {
                        cpdResult.FxDataList.Add(childItem.InnerDataObject as IFXData);
                    }
                }

                cpdResultList.Add(cpdResult);
            }

            return cpdResultList;
        }

        /// <summary>
        /// Builds the command line and starts Quant but does not wait for it; the background worker
        /// owns the process from this point on.
        /// </summary>
        private void CreateQuantMethod(IDataItem analysisDataItem, bool showUI)
        {
            string automationPath = GetQuantAutomationPath(showUI);

            // A null path covers a missing registry key, a missing home folder and a missing
            // executable alike, and all of them become the "Quant not installed" message.
            if (string.IsNullOrEmpty(automationPath))
            {
                throw new MSDAApplicationException(new QualUserMessage(QualMessage.QuantNotInstalled));
            }

            var analysis = analysisDataItem.InnerDataObject as Analysis;
            var deviceType = GetAnalysisInstrument(analysis);

            var parameters = new StringBuilder();

            // analysis flavor
            switch (deviceType)
            {
                case DeviceType.QTOF:
                    parameters.Append(QuantInstrumentQTOF);
                    break;
                case DeviceType.TOF:
                    parameters.Append(QuantInstrumentTOF);
                    break;
                // QQQ is both an explicit result of GetAnalysisInstrument and its fallback, so any
                // other device type is also sent as QQQ.
                default:
                    parameters.Append(QuantInstrumentQQQ);
                    break;
            } // switch 

            // script path
            parameters.Append(" ");
            // The script switch gets a separate leading space because the script template, unlike
            // the others, does not start with one.
            parameters.Append(string.Format(QuantScriptPath, CoreUtilities.GetCustomerHomePath()));

            // analysis data
            parameters.Append(string.Format(QuantParamDataPath, Path.GetDirectoryName(analysis.FilePath)));
            // Together with the line above, this tells the script where the data file lives (its
            // folder) and what it is called (analysis.Name).
            parameters.Append(string.Format(QuantParamDataFile, analysis.Name));

            // quant method
            parameters.Append(string.Format(QuantParamMethodPath, Path.GetDirectoryName(m_methodPath)));
            // The method path is a folder that IsCommandAllowed checked for existence. It is split
            // into parent and last part, so "D:\Methods\New.m" becomes path "D:\Methods" and file
            // "New.m".
            parameters.Append(string.Format(QuantParamMethodFile, Path.GetFileName(m_methodPath)));

            // cef file
            parameters.Append(string.Format(QuantParamCEFPath, Path.GetDirectoryName(m_tempCEFPath)));
            parameters.Append(string.Format(QuantParamCEFFile, Path.GetFileName(m_tempCEFPath)));

            // append to existing method
            parameters.Append(string.Format(QuantParamAppend, m_appendToExisting));

            var quantProcess = new Process();
            quantProcess.StartInfo.FileName = automationPath;
            quantProcess.StartInfo.Arguments = parameters.ToString();
            // Redirecting standard output requires UseShellExecute to be false.
            quantProcess.StartInfo.UseShellExecute = false;
            quantProcess.StartInfo.RedirectStandardOutput = true;

            // With showUI the GUI executable is chosen in GetQuantAutomationPath and shown
            // normally. Otherwise the console executable runs with no window.
            if (showUI)
            {
                quantProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                quantProcess.StartInfo.CreateNoWindow = false;
            }
            else
            {
                quantProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                quantProcess.StartInfo.CreateNoWindow = true;
            }

            // The worker gets the CEF path so it can delete the file once the process finishes or
            // the wait times out.
            var worker = new QuantWorker(quantProcess, m_tempCEFPath);
            var backgroundThread = new Thread(worker.DoWork);
            backgroundThread.Start();
        }

        /// <summary>
        /// Chooses the instrument flag for Quant from the scan file information. A QTOF file with
        /// more than one collision energy counts as QTOF. A QTOF file with one collision energy but
        /// several fragmentor voltages counts as TOF. A TOF file with several fragmentor voltages
        /// counts as TOF. Every other case gives QQQ, and so does any exception, which is only
        /// traced. For example, a QTOF file with collision energies {10, 20} gives QTOF.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any unexpected exception would cause the application to exit abruptly")]
        private static DeviceType GetAnalysisInstrument(Analysis analysis)
        {
            try
            {
                var fileInfo = analysis.DataAccess.FileInformation.MSScanFileInformation;

                if (fileInfo.DeviceType == DeviceType.QTOF)
                {
                    if (fileInfo.CollisionEnergy.Length > 1)
                    {
                        return DeviceType.QTOF;
                    }

                    if (fileInfo.FragmentorVoltage.Length > 1)
                    {
                        return DeviceType.TOF;
                    }
                }
                else if (fileInfo.DeviceType == DeviceType.TOF)
                {
                    if (fileInfo.FragmentorVoltage.Length > 1)
                    {
                        return DeviceType.TOF;
                    }
                }

            }
            catch (Exception ex)
            {
                string message = string.Format("CmdInitiateQuant.GetAnalysisInstrument exception: {0}", ex.Message);
                Trace.WriteLineIf(Ts.TraceError, message);
            }

            return DeviceType.QQQ;
        }

        private IDataItem GetAnalysisForCompounds(IDataItem[] compounds)
        {
            // Looks up the parent data source item of the first compound. An empty array is not
            // possible here because IsCommandAllowed refuses an empty result.
            return ((IAppState)m_appManager).GetDataItem(compounds[0].DataSourceID);
        }

        /// <summary>
        /// Returns the full executable path only when the registry key, a non-empty Home value,
        /// that folder and the executable file all exist. Otherwise it returns null.
        /// </summary>
        private static string GetQuantAutomationPath(bool showUI)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(QuantKey))
            {
                if (key == null)
                {
                    return null;
                }

                string homePath = (string)key.GetValue(QuantInstallValue, string.Empty);
                if (string.IsNullOrEmpty(homePath) || !Directory.Exists(homePath))
                {
                    return null;
                }

                // showUI picks the GUI application and false picks the console automation program.
                string pathToTest = Path.Combine(homePath, showUI ? QuantApplication : QuantAutomation);
                if (!File.Exists(pathToTest))
                {
                    return null;
                }

                return pathToTest;
            }
        }

        private static string GetTemporaryCEFName()
        {
            // GetRandomFileName already returns a name with an extension, so the result looks like
            // "name.ext.cef" in the temp folder.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + CEFExtension;
        }

        /// <summary>
        /// Validates the method folder and returns the compound data items to send. Those are all
        /// compounds when allCompounds is set and only selected ones otherwise, restricted to
        /// identified ones and, with qualifiedOnly, to those whose all-ions fragment result
        /// confirms the parent. When it returns false, data is null and reasonIfNotAllowed says
        /// why.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appManager, string methodPath, bool allCompounds, bool removeDuplicates, bool appendToExisting, bool qualifiedOnly, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;

            if (!Directory.Exists(methodPath))
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.MethodFolderDoesntExist_0, methodPath);
                return false;
            }

            var queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.Type, CompareOptions.Equal, ItemType.Compound);
            if (!allCompounds)
            {
                queryBuilder.AddCondition(DataItemXMLAttrs.IsSelected, CompareOptions.Equal, true);
            }

            DataItem[] queryResult = appManager.DataHeirarchy.QueryForDataItems(queryBuilder);

            var resultList = new List<IDataItem>();
            var resultDictionary = new Dictionary<string, IDataItem>();

            foreach (DataItem dataItem in queryResult)
            {
                var comp = dataItem.InnerDataObject as ICompound;
                if (comp == null || !comp.IsIdentified)
                {
                    continue;
                }

                // A compound without an all-ions fragment result list is dropped in qualifiedOnly
                // mode, just like an unconfirmed one.
                if (qualifiedOnly)
                {
                    var fragResults = comp.ResultList.ResultOfType(typeof(IFragAllIonsResultList)) as IFragAllIonsResultList;
                    if (fragResults == null || !fragResults.ParentCpdConfirmed)
                    {
                        continue;
                    }
                }

                // Compounds not flagged as script duplicates, or any compound when
                // removeDuplicates is off, are kept unconditionally. Only flagged duplicates go
                // through the per-name dictionary.
                if (!removeDuplicates || !comp.HasValue(ResultAttribute.ScriptDuplicate))
                {
                    resultList.Add(dataItem);
                }
                else
                {
                    if (resultDictionary.ContainsKey(comp.CompoundName))
                    {
                        var prevComp = resultDictionary[comp.CompoundName].InnerDataObject as ICompound;
                        // The higher score wins and a tie keeps the earlier item. For example,
                        // scores 82 then 91 for the same name keep the second item, while 91 then
                        // 91 keeps the first.
                        if (Score(comp.ResultList) > Score(prevComp.ResultList))
                        {
                            resultDictionary[comp.CompoundName] = dataItem;
                        }
                    }
                    else
                    {
                        resultDictionary.Add(comp.CompoundName, dataItem);
                    }
                }
            }

            // The deduplicated compounds are added after all the unflagged ones, so the output
            // order is not the query order.
            resultList.AddRange(resultDictionary.Values);

            // An empty result gets a message that depends on whether the qualifiedOnly filter was
            // applied.
            if (resultList.Count == 0)
            {
                reasonIfNotAllowed = new QualUserMessage(qualifiedOnly ? QualMessage.NoQualifiedCpdsToSendToQuant : QualMessage.NoCompoundsToSendToQuant);
                return false;
            }

            data = resultList.ToArray();
            reasonIfNotAllowed = null;
            return true;
        }

        /// <summary>
        /// The formula-based result's best match score is used when present. Otherwise the best
        /// merged ID overall score is used, and a compound with neither scores 0, so it only wins a
        /// tie-free comparison against another 0 by coming first.
        /// </summary>
        private static double Score(IResultList results)
        {
            var mcResults = results.ResultOfType(typeof(IFbfResultList)) as IFbfResultList;
            if (mcResults != null)
            {
                return mcResults.BestHit.MatchScore;
            }

            var msResults = results.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            if (msResults != null)
            {
                return msResults.GetBest().MergedIDHitOverallScore;
            }

            return 0;
        }

        /// <summary>
        /// Runs on its own thread. It starts the prepared process, collects its standard output
        /// until exit or timeout, writes the log, and always tries to delete the temporary CEF
        /// file.
        /// </summary>
        internal class QuantWorker
        {
            private readonly Process process;
            private readonly string tempCEFPath;

            public QuantWorker( Process quantProcess, string tempCEFPath )
            {
                process = quantProcess;
                this.tempCEFPath = tempCEFPath;
            }

            [SuppressMessage("Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any unexpected exception would cause the application to exit abruptly")]
            public void DoWork()
            {
                try
                {
                    var exitEvent = new ManualResetEvent(false);
                    process.EnableRaisingEvents = true;
                    // The Exited event is raised only because EnableRaisingEvents is set above,
                    // and it releases the wait below.
                    process.Exited += (sender, args) =>
                    {
                        exitEvent.Set();
                    };

                    var procOutput = new StringBuilder();
                    // Output lines arrive on thread-pool threads and are joined with newlines. The
                    // final null Data at end of stream adds just an empty line.
                    process.OutputDataReceived += (sender, args) =>
                    {
                        procOutput.Append(args.Data);
                        procOutput.Append(Environment.NewLine);
                    };

                    process.Start();
                    // Asynchronous reading can only begin after Start, and it is what makes the
                    // OutputDataReceived handler fire.
                    process.BeginOutputReadLine();
                    // The return value is ignored, so a timeout and a normal exit both lead
                    // straight to writing the log.
                    exitEvent.WaitOne(LogTimeout);
                    WriteToLog(procOutput.ToString());
                }
                catch (Exception ex)
                {
                    string message = string.Format("CmdInitiateQuant.QuantWorker.DoWork exception: {0}", ex.Message);
                    Trace.WriteLineIf(Ts.TraceError, message);
                }
                finally
                {
                    // Deletion runs even if starting the process or writing the log threw. Any
                    // failure to delete is swallowed, so a locked file is just left in the temp
                    // folder.
                    if (File.Exists(tempCEFPath))
                    {
                        try
                        {
                            File.Delete(tempCEFPath);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            /// <summary>
            /// Creates the log folder under the customer home path if needed and writes one file
            /// named by the current time to the second. The file records the executable, the
            /// arguments and the captured console output.
            /// </summary>
            private void WriteToLog(string processOutput)
            {
                string customerLogPath = Path.Combine(CoreUtilities.GetCustomerHomePath(), LogFolder);

                if (!Directory.Exists(customerLogPath))
                {
                    Directory.CreateDirectory(customerLogPath);
                }

                DateTime now = DateTime.Now;
                string logFileName = string.Format("{0:yyyy-MM-dd.HH.mm.ss}.CmdInitiateQuant.log.txt", now);
                string logFilePath = Path.Combine(customerLogPath, logFileName);

                using (StreamWriter writer = File.CreateText(logFilePath))
                {
                    writer.WriteLine("CmdInitiateQuant");
                    writer.WriteLine();
                    writer.WriteLine("Quant EXE path:");
                    writer.WriteLine(process.StartInfo.FileName);
                    writer.WriteLine();
                    writer.WriteLine("Command line parameters:");
                    writer.WriteLine(process.StartInfo.Arguments);
                    writer.WriteLine();
                    writer.WriteLine("EXE console output :");
                    writer.WriteLine("--");
                    writer.WriteLine(processOutput);
                    writer.WriteLine("--");
                }
            }
        }
    }
}
