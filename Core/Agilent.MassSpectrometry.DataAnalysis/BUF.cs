using System;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Messages of the data access layer's exports (resource keys "BaseDataAccessMessages_n").
    /// </summary>
    public enum BaseDataAccessMessages
    {
        /// <summary>Some spectra could not be exported to mzData ({0}: their numbers).</summary>
        [MessageType(UserMessageType.Warning)]
        MZDATA_SPECTRA_NOT_EXPORTED,

        /// <summary>No spectrum of the data file met the mzData export's criteria.</summary>
        [MessageType(UserMessageType.Error)]
        MZDATA_EXPORT_HAS_NO_SPECTRUM_EXPORTED,

        /// <summary>Not enough memory.</summary>
        [MessageType(UserMessageType.Error)]
        InsufficientMemory
    }

    /// <summary>
    /// Base utility functions of the data access layer: tracing an exception and throwing a user
    /// message.
    /// </summary>
    public static class BUF
    {
        /// <summary>Writes the exception to the trace.</summary>
        public static void DumpTrace(Exception ex)
        {
            Trace.WriteLine(ex.ToString());
        }

        /// <summary>Throws an MSDAApplicationException carrying the message (formatted with the arguments).</summary>
        public static void ThrowUserMessageError(BaseDataAccessMessages message, params object[] args)
        {
            throw new MSDAApplicationException(new UserMessage(typeof(BUF).Assembly, ProgramModule.BaseDataAccess, message, args));
        }
    }
}
