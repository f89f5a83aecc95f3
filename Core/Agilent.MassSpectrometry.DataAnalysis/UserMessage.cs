using System;
using System.Resources;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// User message which includes information about content of the message,
    /// Text of the message and origin code module. Type of message is defined
    /// by UserMessageType
    /// </summary>
    [Serializable]
    public class UserMessage : MarshalByRefObject, IUserMessage, ISerializable
    {
        /// <summary>
        /// Minus one means no help topic. Only the help-file constructor and SetHelpId change it.
        /// </summary>
        int m_helpTopicId = -1;
        readonly int m_version; //Update it when change serialization scheme.
        string m_message;
        UserMessageType m_messageType;
        string m_details;
        string m_helpFilePath;
        ProgramModule m_messageOrigin;
        Enum m_messageId;

        /// <summary>
        /// Create user message with help topic, origin module defined from calling assembly,
        /// resource string with explanation text of the message and text of explanation.
        /// Help file is used from deliverd parameter
        /// </summary>
        /// <param name="helpIdBase">Base value the code to resource conversion</param>
        /// <param name="helpFile">Filename of the user help</param>
        /// <param name="messageOrigin">Message origin</param>
        /// <param name="messageFormatId">Format string resource id</param>
        /// <param name="messageParameters">Parameters of message</param>
        public UserMessage(int helpIdBase, string helpFile, ProgramModule messageOrigin, Enum messageFormatId, params object[] messageParameters)
        {
            m_helpFilePath = helpFile;
            // Format "D" yields the member's numeric value, so a member with value 12 and a
            // helpIdBase of 5000 give help topic 5012.
            m_helpTopicId = Convert.ToInt32(messageFormatId.ToString("D"), 10);
            m_helpTopicId += helpIdBase;

            // The calling assembly is taken here, in the public constructor, because the resources
            // must come from the caller's assembly. Inside Init, GetCallingAssembly would return
            // this assembly instead.
            Init(Assembly.GetCallingAssembly(), messageOrigin, messageFormatId, messageParameters);
        }

        /// <summary>
        /// Create user message, origin module defined from parameter
        /// assembly, resource string with explanation text of the message
        /// and text of explanation. No help file is defined at this point.
        /// </summary>
        /// <param name="messageOrigin">Origin code module</param>
        /// <param name="messageFormatId">Message resource key</param>
        /// <param name="messageParameters">Parameters of message</param>
        public UserMessage(ProgramModule messageOrigin, Enum messageFormatId, params object[] messageParameters)
        {
            // Resources are looked up in the assembly that called this constructor, not in this
            // one.
            Init(Assembly.GetCallingAssembly(), messageOrigin, messageFormatId, messageParameters);
        }

        /// <summary>
        /// Create user message, origin module defined from parameter
        /// assembly, resource string with explanation text of the message
        /// and text of explanation. No help file is defined at this point.
        /// </summary>
        /// <param name="assembly">Calling assembly</param>
        /// <param name="messageOrigin">Origin code module</param>
        /// <param name="messageFormatId">Message resource key</param>
        /// <param name="messageParameters">Parameters of message</param>
        public UserMessage(Assembly assembly, ProgramModule messageOrigin, Enum messageFormatId, params object[] messageParameters)
        {
            // Use this overload when the resources live in a different assembly than the calling
            // code.
            Init(assembly, messageOrigin, messageFormatId, messageParameters);
        }

        private void Init(Assembly theCallingAssembly, ProgramModule msgOrigin, Enum messageFormatId, params object[] messagePrameters)
        {
            m_messageOrigin = msgOrigin;
            m_messageId = messageFormatId;
            // The resource key is the enum type name, an underscore and the numeric value. For
            // example, member value 7 of an enum type named Codes is looked up as "Codes_7".
            string formatStringKey = messageFormatId.GetType().Name + "_" + messageFormatId.ToString("D");
            FormatMessageString(theCallingAssembly, formatStringKey, messagePrameters);

            // Information is the severity when the member carries no MessageTypeAttribute.
            m_messageType = UserMessageType.Information;

            // A value that is not a single named member stringifies as a number or a list, so no
            // member is found and the severity stays Information.
            MemberInfo[] minfo = messageFormatId.GetType().GetMember(messageFormatId.ToString());
            if ((minfo != null) && (minfo.Length > 0))
            {
                // Get custom attributes
                object[] attributes = minfo[0].GetCustomAttributes(false);
                foreach (object attribute in attributes)
                {
                    MessageTypeAttribute messageTypeAttr = attribute as MessageTypeAttribute;
                    if (messageTypeAttr != null)
                    {
                        m_messageType = messageTypeAttr.UserMessageType;
                        // Only the first MessageTypeAttribute found is used.
                        break;
                    }
                }
            }
        }

        private void FormatMessageString(Assembly resourceAssembly, string formatStringKey, params object[] messageParameters)
        {
            string unformattedString = GetResourceStringForAssembly(resourceAssembly, formatStringKey, true);
            // The lookup can return null or empty when no resource holds the key. The key itself
            // then becomes the text, so Message is never empty.
            if (String.IsNullOrEmpty(unformattedString))
            {
                unformattedString = formatStringKey;
            }

            StringBuilder messageBuilder = new StringBuilder();

            try
            {
                //This method will check for the correct number of parameters.
                messageBuilder.AppendFormat(unformattedString, messageParameters);
                m_message = messageBuilder.ToString();
            }
            catch (FormatException fe)
            {
                Trace.Write(fe.Message);
                // On a format failure the unformatted resource text is used, with its placeholders
                // still in it.
                m_message = unformattedString;
            }
        }

        /// <summary>
        /// Every embedded resource of the assembly is searched, and the first non-null string wins.
        /// When two resource sets hold the same key, the order of the manifest names decides which
        /// text is shown.
        /// </summary>
        private string GetResourceStringForAssembly(Assembly assembly, string fullKey, bool localized)
        {
            string rtn = string.Empty;
            string[] resourceNames = assembly.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; i++)
            {
                // The trailing ".resources" is stripped because ResourceManager expects the base
                // name without it.
                int index = resourceNames[i].LastIndexOf(".resources");
                string baseName = string.Empty;
                if (index == -1)
                {
                    baseName = resourceNames[i];
                }
                else
                {
                    baseName = resourceNames[i].Substring(0, index);
                }
                // A new ResourceManager is built for every resource on every message, and nothing
                // is cached between calls.
                ResourceManager resman = new ResourceManager(baseName, assembly);
                if (resman != null)
                {
                    if (localized)
                    {
                        // In the localized path, any exception from a resource set is swallowed
                        // and the search moves on to the next one.
                        try
                        {
                            // The current thread's UI culture selects the language, with
                            // ResourceManager falling back to the neutral resources.
                            rtn = resman.GetString(fullKey, Thread.CurrentThread.CurrentUICulture);
                            if (rtn != null)
                            {
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        rtn = resman.GetString(fullKey);
                        if (rtn != null)
                        {
                            break;
                        }
                    }
                }
            }
            // This can be null as well as empty when the last resource searched lacks the key, so
            // callers must test for both.
            return rtn;
        }

        /// <summary>
        /// Sets details to the user message.
        /// </summary>
        /// <param name="details">Details for the user message</param>
        public void SetDetails(string details)
        {
            // Details stay null until this is called.
            m_details = details;
        }

        /// <summary>
        /// Set help file to the user message. 
        /// </summary>
        /// <param name="helpFilePath">Help file for the user message</param>
        public void SetHelpFile(string helpFilePath)
        {
            m_helpFilePath = helpFilePath;
        }

        /// <summary>
        /// Set help Id to the user message.
        /// </summary>
        /// <param name="helpId">Help topic Id for the user message</param>
        public void SetHelpId(int helpId)
        {
            // This overwrites any topic derived from helpIdBase in the constructor.
            m_helpTopicId = helpId;
        }

        /// <summary>
        /// Set UserMessageType
        /// </summary>
        /// <param name="type">UserMessageType value</param>
        public void SetUserMessageType(UserMessageType type)
        {
            // This overrides the severity taken from the MessageTypeAttribute.
            m_messageType = type;
        }

        #region IUserMessage implementation
        /// <summary>
        /// Details of the user message. Null if details is not specified.
        /// </summary>
        public string Details
        {
            get
            {
                return m_details;
            }
        }

        /// <summary>
        /// Path for localized help file
        /// </summary>
        public string HelpFile
        {
            get
            {
                return m_helpFilePath;
            }
        }

        /// <summary>
        /// Help topic Id
        /// </summary>
        public int HelpId
        {
            get { return m_helpTopicId; }
        }

        /// <summary>
        /// User message content
        /// </summary>
        public string Message
        {
            get { return m_message; }
        }
        #endregion IUserMessage implementation

        #region Message description
        /// <summary>
        /// Type of user message \see <see cref="UserMessageType"/> 
        /// </summary>
        public UserMessageType UserMessageType
        {
            get
            {
                return m_messageType;
            }
        }

        /// <summary>
        /// Module implemented message \see <see cref="ProgramModule"/>
        /// </summary>
        public ProgramModule MessageOrigin
        {
            get { return m_messageOrigin; }
        }
        #endregion Message description

        /// <summary>
        /// MessageId
        /// </summary>
        public Enum MessageId
        {
            get { return m_messageId; }
        }

        #region ISerializable Members
        /// <summary>
        /// Serialize UserMessage
        /// </summary>
        /// <param name="info">SerializationInfo object</param>
        /// <param name="context">StreamingContext object</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key names written here must match those read in the deserialization constructor.
            // The message text is stored already formatted, so it is not localized again on
            // restore.
            info.AddValue("m_version", m_version);
            info.AddValue("m_messageOrigin", m_messageOrigin);
            info.AddValue("m_messageId", m_messageId);
            info.AddValue("m_message", m_message);
            info.AddValue("m_messageType", m_messageType);
            info.AddValue("m_details", m_details);
            info.AddValue("m_helpTopicId", m_helpTopicId);
            info.AddValue("m_helpFilePath", m_helpFilePath);
        }

        /// <summary>
        /// Protected constructor for deserialization
        /// </summary>
        /// <param name="info">SerializationInfo object</param>
        /// <param name="context">StreamingContext object</param>
        protected UserMessage(SerializationInfo info, StreamingContext context)
        {
            double v = info.GetDouble("m_version");

            // A stored version that differs from this instance's version is rejected rather than
            // read.
            if (m_version != v)
            {
                throw new NotSupportedException("Not supported version of user message found in deserialization");
            }

            // The read order does not matter because values are fetched by key, but every key must
            // be present or SerializationInfo throws.
            m_messageOrigin = (ProgramModule)info.GetValue("m_messageOrigin", typeof(ProgramModule));
            m_messageId = (Enum)info.GetValue("m_messageId", typeof(Enum));
            m_message = info.GetString("m_message");
            m_messageType = (UserMessageType)info.GetValue("m_messageType", typeof(UserMessageType));
            m_details = info.GetString("m_details");
            m_helpTopicId = info.GetInt32("m_helpTopicId");
            m_helpFilePath = info.GetString("m_helpFilePath");
        }
        #endregion ISerializable Members
    }
}
