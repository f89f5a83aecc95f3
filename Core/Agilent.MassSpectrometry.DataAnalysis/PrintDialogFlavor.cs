namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// An enum to identify the possible types of Print dialogs
    /// </summary>
    enum PrintDialogFlavor
    {
        // Each enum entry describes a different type of report that can be generted
        /// <summary>
        /// Print the analysis report
        /// </summary>
        PrintAnalysisReport,
        /// <summary>
        /// Print the table content
        /// </summary>
        PrintCompoundTable,
        /// <summary>
        /// Print the mass spectrum
        /// </summary>
        PrintSpectra,
        /// <summary>
        /// Print the current chromatogram as is
        /// </summary>
        PrintChromatograms,
        /// <summary>
        /// Print the mass spectral peak table
        /// </summary>
        PrintSpectralPeakTable,
        /// <summary>
        /// Print the chromatogram peak table
        /// </summary>
        PrintChromPeakTable,
        /// <summary>
        /// Print the method report
        /// </summary>
        PrintMethodReport,
        /// <summary>
        /// Print options to print plain
        /// </summary>
        PrintPlain
    }
}
