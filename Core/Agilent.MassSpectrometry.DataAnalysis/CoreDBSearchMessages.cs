/*
 * Declares the user messages that compound database search can raise, each tagged with a
 * MessageType attribute that marks it as an error.
 */
using Agilent.MassSpectrometry.DataAccess.MetlinDSL;
using System.Drawing.Printing;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public enum CoreDBSearchMessages
    {
        [MessageType(UserMessageType.Error)]
        Msg_CpdWithoutPolarity,
        [MessageType(UserMessageType.Error)]
        Msg_MustSearchByFormula,
        [MessageType(UserMessageType.Error)]
        Msg_CantSearchCpdByFormula,
        [MessageType(UserMessageType.Error)]
        Msg_CSVHasInvalidFormulas,
    }
}
