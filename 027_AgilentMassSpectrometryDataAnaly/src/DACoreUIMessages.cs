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
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.InternalError)]
        Error_NoRowsToPrint,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        Error_AccessingDestinationFile,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        Error_WritingDestinationFile,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        Error_CantRemoveLastColumn,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        NoDataErrorMsg,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        InvalidFileErrorMsg,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        CalculateErrorMessage,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        NoCalibrationInfo,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        InitializeErrorMsg,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        Error_NoRowsToExport,
        [Agilent.MassSpectrometry.MessageType(Agilent.MassSpectrometry.UserMessageType.Error)]
        Msg_DDFileNotFound
    }

}
