namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Container for potentially large scale input data that comes from the QDBC data 
    /// object.
    /// </summary>
    internal class FbfInputData
    {
        /// <summary>
        /// Provided by BdaConfig (when evaluating compounds) and used
        /// to mark spectra for subtraction if they come from the column bleed eic 
        /// (via the paired comparison of retention time extents that automatically peaks within
        /// the intervals of the column bleed eics are subject to subtraction).
        /// </summary>
        public ISpectrum[] BackgroundMsArray= new ISpectrum[0];
    }
}
