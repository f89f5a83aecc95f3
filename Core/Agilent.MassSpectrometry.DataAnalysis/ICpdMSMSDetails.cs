namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Compound details that know the MS/MS scans of their compound.
    /// </summary>
    public interface ICpdMSMSDetails
    {
        /// <summary>The MS/MS scans of the compound in a polarity, one array per precursor.</summary>
        IMsMsScanInfo[][] MsMsScanInfo(IonPolarity polarity);
    }
}
