namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// An enum to identify the possible types of Export dialogs
    /// </summary>
    enum ExportDialogFlavor
    {
        // Each enum entry describes a different type of data that
        // can be exported.
        /// <summary>
        /// Export mass spectral data
        /// </summary>
        ExportMZDataOnly,
        /// <summary>
        /// Export mass spectral data
        /// </summary>
        ExportSpectralData,
        /// <summary>
        /// Export chromatogram data
        /// </summary>
        ExportChromatogramData,
        /// <summary>
        /// Export table data
        /// </summary>
        ExportTable,
        /// <summary>
        /// Export entire table with all columns
        /// </summary>
        ExportEntireTable
    }
}
