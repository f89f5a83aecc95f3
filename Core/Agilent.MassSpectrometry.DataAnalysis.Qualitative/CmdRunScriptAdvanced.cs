/*
 * Runs a script as a command. The constructor stores the debug flag, language, script reader, Qual
 * script environment and extra assembly references, and GetParameters returns them in that order.
 * DoSpecialized passes all of them unchanged to AppManager.RunScriptAdvanced. IsCommandAllowed
 * always allows the command and returns no data.
 */
#region Using directives
using System.IO;
using System.Reflection;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
#endregion

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdRunScriptAdvanced")]
    public class CmdRunScriptAdvanced : QualCommandBase
    {
        private bool m_debug;
        private string m_language;
        /// <summary>
        /// The reader is only stored here; it is handed to RunScriptAdvanced as given.
        /// </summary>
        private TextReader m_scriptcode;
        private QualScriptEnvironment m_qualEnvironment;
        private AssemblyName[] m_additionalReferences;

        public CmdRunScriptAdvanced(AppManager appManager, bool debug, string language, TextReader scriptCode, QualScriptEnvironment qualEnvironment, AssemblyName[] additionalReferences)
            : base(appManager)
        {
            m_debug = debug;
            m_language = language;
            m_scriptcode = scriptCode;
            m_qualEnvironment = qualEnvironment;
            m_additionalReferences = additionalReferences;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_debug, m_language, m_scriptcode, m_qualEnvironment, m_additionalReferences };
        }

        /// <summary>
        /// This flag is true only while RunScriptAdvanced runs. The finally block clears it even
        /// when the script throws.
        /// </summary>
        private bool m_scriptInProgress = false;

        internal override void DoSpecialized()
        {
            try
            {
                m_scriptInProgress = true;

                m_AppManager.RunScriptAdvanced(m_debug, m_language, m_scriptcode, m_qualEnvironment, m_additionalReferences);
            }
            finally
            {
                m_scriptInProgress = false;
            }
        }

        /// <summary>
        /// Neither argument is examined, so the command is always allowed and reports no reason or
        /// data.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, QualScripts scriptOption, out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            return true;
        }
    }
}
