namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The identification algorithms available to the qualitative analysis.
    /// </summary>
    public enum QualIdentificationAlgorithms
    {
        /// <summary>
        /// Values are explicit, so reordering members leaves each number unchanged.
        /// </summary>
        DatabaseSearch = 0,
        MFG = 1,
        LibrarySearch = 2,
    }
}
