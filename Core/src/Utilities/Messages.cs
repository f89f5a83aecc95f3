/*
 * Builds an exception whose message text is joined from one or more user messages, and declares
 * how exceptions and user messages are reported. Each constructor passes through the array
 * constructor, which builds the base message with JoinMessages and keeps the array for callers.
 * Serialization writes and reads the array under one key, so the messages come back when the
 * exception is deserialized.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// An error the user is to be told about: it carries one or more user messages, whose texts
    /// and details make up the exception's message.
    /// </summary>
    [Serializable]
    public class MSDAApplicationException : ApplicationException
    {
        private readonly IUserMessage[] m_userMessages;

        public MSDAApplicationException(IUserMessage userMessage)
            : this(new IUserMessage[] { userMessage }, null)
        {
        }

        public MSDAApplicationException(IUserMessage userMessage, Exception innerException)
            : this(new IUserMessage[] { userMessage }, innerException)
        {
        }

        public MSDAApplicationException(IUserMessage[] userMessages)
            : this(userMessages, null)
        {
        }

        public MSDAApplicationException(IUserMessage[] userMessages, Exception innerException)
            : base(JoinMessages(userMessages), innerException)
        {
            // A null array is kept as an empty one, so UserMessages is not null after this
            // constructor.
            m_userMessages = userMessages ?? new IUserMessage[0];
        }

        protected MSDAApplicationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one GetObjectData writes.
            m_userMessages = (IUserMessage[])info.GetValue("m_userMessages", typeof(IUserMessage[]));
        }

        /// <summary>The user messages this exception carries.</summary>
        public IUserMessage[] UserMessages
        {
            get { return m_userMessages; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("m_userMessages", m_userMessages);
        }

        /// <summary>
        /// Null entries are skipped and a null or empty array gives an empty string; e.g. message
        /// "A" with details "d  " and message "B" give "A", "d", "B" on three lines.
        /// </summary>
        private static string JoinMessages(IUserMessage[] userMessages)
        {
            StringBuilder sb = new StringBuilder();
            if (userMessages != null)
            {
                foreach (IUserMessage message in userMessages)
                {
                    if (message == null)
                    {
                        continue;
                    }
                    // A line break goes only between messages, so the text never starts with a
                    // blank line.
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }
                    sb.Append(message.Message);
                    if (!string.IsNullOrEmpty(message.Details))
                    {
                        // Details go on their own line with trailing whitespace trimmed.
                        sb.AppendLine().Append(message.Details.TrimEnd());
                    }
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>Tells the user about errors and messages (a window, a console, a log).</summary>
    public interface IMessageReporter
    {
        void ReportException(Exception exception);

        void ReportUserMessage(IUserMessage message);
    }
}
