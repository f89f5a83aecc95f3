/*
 * Wraps a qualitative-analysis message identifier and its format arguments in the shared
 * user-message base type, fixing the module and help file, and lets a caller attach one extra
 * object of any type.
 */
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>User message class
    /// </summary>
    public class QualUserMessage : Agilent.MassSpectrometry.DataAnalysis.UserMessage
    {
        /// <summary>
        /// Passed as the first base-constructor argument; being const, it is the same for every
        /// instance of this class.
        /// </summary>
        private const int m_helpBaseId = 1000;

        private QualMessage m_qualMessageID;
        private string m_qualHelpFile = "QualHelp.hlp";
        private object m_extraInformation;

        /// <summary>Constructor
        /// </summary>
        /// <param name="qualMessage"></param>
        /// <param name="messageParameters"></param>
        public QualUserMessage(QualMessage qualMessage, params object[] messageParameters)
            : base(QualUserMessage.m_helpBaseId, "", ProgramModule.MassHunterQualitativeAnalysis, qualMessage, messageParameters)
        {
            // The identifier is also kept in a typed field, so QualMessageID returns it as a
            // QualMessage value.
            m_qualMessageID = qualMessage;
            // Runs after the base constructor, so this help file name is the last one applied
            // during construction.
            base.SetHelpFile(m_qualHelpFile);
        }

        /// <summary>get MessageID.
        /// </summary>
        public QualMessage QualMessageID
        {
            get { return m_qualMessageID; }
        }

        /// <summary>get/set ExtraInformation.
        /// </summary>
        public object ExtraInformation
        {
            get { return m_extraInformation; }
            // Nothing sets this in the constructor, so it reads null until a caller assigns it.
            set { m_extraInformation = value; }
        }
    }
}
