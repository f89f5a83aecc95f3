/*
 * Defines the error messages raised by spectral library searches, each tagged as an error through
 * its attribute.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// In CoreSpectralLibrarySearch.
    /// </summary>
    public enum SpectralLibrarySearchMessages
    {
        /// <summary>
        /// Members take consecutive values from zero in declaration order, so inserting a member
        /// anywhere but the end shifts the numeric value of every member after it.
        /// </summary>
        [MessageType(UserMessageType.Error)]
        InvalidLibraryFile_0 = 0,

        [MessageType(UserMessageType.Error)]
        FilteredSearchNotSupported,

        [MessageType(UserMessageType.Error)]
        UnrecognizedLibraryFormat_0,

        [MessageType(UserMessageType.Error)]
        PcdlNotInstalled_0,

        [MessageType(UserMessageType.Error)]
        EmptyPath_0,

        [MessageType(UserMessageType.Error)]
        SelectCompounds_0,

        [MessageType(UserMessageType.Error)]
        InvalidPrecursorIons,

        [MessageType(UserMessageType.Error)]
        SearchMethodNotSpecified,

        [MessageType(UserMessageType.Error)]
        MultipleLibraryFormatSpecified,

        [MessageType(UserMessageType.Error)]
        NetworkCDBFile,

        [MessageType(UserMessageType.Error)]
        DuplicateFile,
    }
}
