/*
 * Runs scripts in one of four modes: analysis-load scripts, automation scripts, an explicit script
 * list, or script files. Script sources and run parameters are chosen from the option and the
 * application's parameter sets. The application's script-originator command is saved on entry and
 * restored in finally, so it is put back even when a script throws.
 */
using System;
using System.Xml.Serialization;
using System.IO;

using Agilent.MassSpectrometry.CommandModel;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdRunScript")]
    public class CmdRunScript : QualCommandBase
    {
        QualScripts m_scriptOption;
        string[] m_userSpecifiedScripts;
        QualScriptParameters m_scriptParameters;
        bool m_scriptInProgress;

        public CmdRunScript(AppManager appManager,
                            QualScripts scriptOption,
                            QualScriptParameters scriptParameters,
                            params string[] userSpecifiedScripts)
            : base(appManager)
        {
            m_scriptOption = scriptOption;
            m_userSpecifiedScripts = userSpecifiedScripts;
            m_scriptParameters = scriptParameters;
            // A null parameter object is replaced here, so later code and GetParameters always see
            // an instance.
            if (m_scriptParameters == null)
            {
                m_scriptParameters = new QualScriptParameters();
            }
        }

        public override object[] GetParameters()
        {
            return new object[] { m_scriptOption, m_scriptParameters, m_userSpecifiedScripts };
        }

        internal override void DoSpecialized()
        {
            // Captured before anything changes so finally can put it back. A script that runs
            // another CmdRunScript sees this value as non-null.
            QualCommandBase outer = m_AppManager.ScriptOrginatorCommand;
            try
            {
                m_scriptInProgress = true;
                IPSetScriptCollection scriptParam = null;
                QualScriptParameters runParams;
                if (m_scriptParameters != null)
                {
                    // runParams is the same object as the stored parameters, so the retention-time
                    // changes below also change what GetParameters returns.
                    runParams = m_scriptParameters;
                }
                else
                {
                    runParams = new QualScriptParameters();
                }

                switch (m_scriptOption)
                {
                    case QualScripts.AnalysisLoadScripts:
                        if (runParams.SelectedRetentionTimes != null)
                        {
                            // Load-time scripts run without a retention-time selection, even if
                            // the caller supplied one.
                            runParams.SelectedRetentionTimes = null;
                        }
                        scriptParam = m_AppManager[QualDAMethod.ParamKeyAnalysisLoadTimeScripts] as IPSetScriptCollection;
                        RunScripts(scriptParam.Scripts, runParams, GeneratedActions);
                        break;

                    case QualScripts.AutomationScripts:
                        IPSetRangeCollection scriptRange = m_AppManager[QualDAMethod.ParamKeyAutomationSelectedTimeRanges] as IPSetRangeCollection;
                        // Automation scripts get the method's time ranges only when the range set
                        // says to use them. Otherwise any caller-supplied ranges are cleared.
                        if (scriptRange.UseRanges)
                        {
                            runParams.SelectedRetentionTimes = scriptRange.Ranges;
                        }
                        else if (runParams.SelectedRetentionTimes != null)
                        {
                            runParams.SelectedRetentionTimes = null;
                        }
                        scriptParam = m_AppManager[QualDAMethod.ParamKeyAutomationTimeScripts] as IPSetScriptCollection;
                        RunScripts(scriptParam.Scripts, runParams, GeneratedActions);
                        break;

                    case QualScripts.UserSpecifiedScripts:
                        RunScripts(m_userSpecifiedScripts, runParams, GeneratedActions);
                        break;

                    case QualScripts.ScriptFile:
                        // The commands the script runs add their actions to this one, as RunScript's do.
                        m_AppManager.ScriptOrginatorCommand = outer ?? this;
                        foreach (string scriptPath in m_userSpecifiedScripts)
                        {
                            // Paths that exist and end in "dll" are run as compiled scripts. Every
                            // other path is opened as text in the store's script language, so a
                            // missing path fails in File.Open.
                            if (File.Exists(scriptPath) && scriptPath.EndsWith("dll"))
                            {
                                m_AppManager.RunScript(scriptPath, runParams);
                            }
                            else
                            {
                                StreamReader scriptReader = new StreamReader(File.Open(scriptPath, FileMode.Open));
                                m_AppManager.RunScript(false, QualScriptStore.ScriptLanguage, scriptReader, runParams);
                                scriptReader.Close();
                            }
                        }
                        break;

                    default:
                        // An option value this switch does not handle fails at once with its name
                        // as the message.
                        throw new NotImplementedException(m_scriptOption.ToString());
                }
            }
            finally
            {
                m_scriptInProgress = false;
                m_AppManager.ScriptOrginatorCommand = outer;
            }
        }

        public static bool IsCommandAllowed(AppManager appState, QualScripts scriptOption, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // always allow to run the scripts
            data = null;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
