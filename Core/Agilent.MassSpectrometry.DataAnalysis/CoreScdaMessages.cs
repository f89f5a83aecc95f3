/*
 * Defines two user message keys, each marked as an error through MessageType, which the
 * ChemStation integrator wrapper raises.
 */
using System;
using System.Resources;

//Enum used with MessageType attribute
namespace Agilent.MassSpectrometry.DataAnalysis
{
    public enum CoreScdaMessages
    {
        [MessageType(UserMessageType.Error)]
        MSG_Non_Integrateable_Chromatogram,

        [MessageType(UserMessageType.Error)]
        MSG_ComDllsNotRegistered
    }
}
