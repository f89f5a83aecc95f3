/*
 * Carries a fixed UserMessageType on an enum member, and UserMessage.Init reads the first such
 * attribute to replace its Information default.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Serializable]
    public class MessageTypeAttribute : Attribute
    {
        private UserMessageType m_type;

        public MessageTypeAttribute(UserMessageType type)
        {
            m_type = type;
        }

        public UserMessageType UserMessageType
        {
            get { return m_type; }
        }
    }
}
