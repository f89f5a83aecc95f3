namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Message ids of the mass calculations' user messages; the texts are the resources
    /// "BaseMsUtilsMessage_&lt;value&gt;" (BaseMsUtils.resx).
    /// </summary>
    public enum BaseMsUtilsMessage
    {
        /// <summary>An isotope pattern cannot be calculated for the formula and species.</summary>
        [MessageType(UserMessageType.Error)]
        IsotopePatternError = 1,
    }
}
