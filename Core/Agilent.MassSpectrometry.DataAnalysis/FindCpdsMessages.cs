/*
 * Lists the user messages raised while finding compounds as internal enum values, each tagged with
 * a MessageType attribute that gives its severity; every one is an error except the empty target
 * list, which is informational.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Messages issued to the user while finding compounds
    /// </summary>
    internal enum FindCpdsMessages
    {
        [MessageType(UserMessageType.Error)]
        Msg_OlderVersionDataFile = 0,

        [MessageType(UserMessageType.Error)]
        FindCpdUtilities_Msg_WrongLevel = 1,

        [MessageType(UserMessageType.Error)]
        FindCpdUtilities_Msg_NoChromOfStorageType = 2,

        [MessageType(UserMessageType.Error)]
        Msg_NoMzOfInterest = 3,

        [MessageType(UserMessageType.Error)]
        Cannot_Extract_Complete_Result_Set = 4,

        /// <summary>
        /// Numbering jumps from 4 to 20 and again to 25, and each value is set explicitly, so
        /// reordering members leaves their numbers unchanged.
        /// </summary>
        [MessageType(UserMessageType.Error)]
        Msg_NoMsBackgroundSpectrum = 20,

        [MessageType(UserMessageType.Error)]
        Msg_FbF_IntegratorNotSupported = 25,

        [MessageType(UserMessageType.Information)]
        Msg_FbF_EmptyTargetList = 26,

        [MessageType(UserMessageType.Error)]
        Msg_FbF_NoCpdDetails = 27,

        [MessageType(UserMessageType.Error)]
        Msg_FbF_UnparseableFormulas = 28
    }
}
