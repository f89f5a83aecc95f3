/*
 * Names the core data-analysis messages that can be shown to the user. Each entry carries a
 * MessageType attribute with the UserMessageType it is shown as. An entry's class comes only from
 * its own attribute, not from where it sits, so moving an entry keeps its class.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Each entry's MessageType attribute sets how the message is classed when shown to the user.
    /// </summary>
    public enum DACoreUIMessages
    {
        /// <summary>
        /// Unlike every other entry, this one is marked an internal error rather than a user error,
        /// so it is classed differently.
        /// </summary>
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.InternalError)]
        Error_NoRowsToPrint,
        /// <summary>
        /// Entries have no explicit values, so each takes its position as its number:
        /// Error_NoRowsToPrint is 0 and this one is 1. Inserting, removing or reordering entries
        /// renumbers every entry after the change, which matters wherever those numbers are stored.
        /// </summary>
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        Error_AccessingDestinationFile,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        Error_WritingDestinationFile,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        Error_CantRemoveLastColumn,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        NoDataErrorMsg,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        InvalidFileErrorMsg,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        CalculateErrorMessage,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        NoCalibrationInfo,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        InitializeErrorMsg,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        Error_NoRowsToExport,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        Msg_DDFileNotFound,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        CollectionIsEmpty,
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        DACoreInvalidDestinationPath,
        /// <summary>
        /// As the last entry it has no trailing comma. An entry added after it needs a comma here
        /// and its own MessageType attribute, because no entry inherits another's attribute.
        /// </summary>
        [Agilent.MassSpectrometry.DataAnalysis.MessageType(Agilent.MassSpectrometry.DataAnalysis.UserMessageType.Error)]
        DACoreDestPathIsUnusable
    }

}
