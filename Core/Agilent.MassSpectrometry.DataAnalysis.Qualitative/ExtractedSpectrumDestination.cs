namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Extracted spectra can be copied in user spectra or background spectra.
    /// </summary>
    public enum ExtractedSpectrumDestination
    {
        /// <summary>
        /// This option needs to stay as the first option for backvisibility
        /// </summary>
        ExtractToTemporary,
        Preview = ExtractToTemporary,
        Panel = ExtractToTemporary,

        /// <summary>
        /// Copies the extracted spectrum to the user spectrum category
        /// </summary>
        CopyToUserSpectra,
        Library = CopyToUserSpectra,
        // The window extracts to the results pane when the preview pane is closed.
        PanelNoClear = CopyToUserSpectra,

        /// <summary>
        /// Moves the extracted spectrum to the background spectrum category
        /// </summary>
        MoveToBackGroundSpectra,
        DataTree = MoveToBackGroundSpectra
    }
}
