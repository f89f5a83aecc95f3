using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region IBioMatchProductIonPlus interface

    /// <summary>
    /// Interface to bioMatch product ion.
    /// </summary>
    public interface IBioMatchProductIonPlus : IBioMatchProductIon, ICloneable
    {
        /// <summary>
        /// DB ID
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// Clone an object.
        /// </summary>
        /// <returns>A duplicate IBioMatchProductIonPlus object.</returns>
        IBioMatchProductIonPlus Clone();
    }
    #endregion

    #region IBioMatchMSMSDetailsPlus interface

    /// <summary>
    /// Interface to BioMatch MSMSDetails.
    /// </summary>
    public interface IBioMatchMSMSDetailsPlus : ICloneable
    {
        /// <summary>
        /// DB ID.
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// Clone an object.
        /// </summary>
        /// <returns>A duplicate IBioMatchMSMSDetailsPlus object.</returns>
        IBioMatchMSMSDetailsPlus Clone();

        /// <summary>
        /// BioMSMS score.
        /// </summary>
        double BioMSMSScore { get; set; }

        /// <summary>
        /// Spectral purity index.
        /// </summary>
        double SPI { get; set; }

        /// <summary>
        /// MatchIonScore
        /// </summary>
        double MatchIonScore { get; set; }

        /// <summary>
        /// BIonCount
        /// </summary>
        int BIonCount { get; set; }

        /// <summary>
        /// Collision energy.
        /// </summary>
        double CollisionEnergy { get; set; }

        /// <summary>
        /// Fragmentor voltage.
        /// </summary> 
        double FragmentorVoltage { get; set; }

        /// <summary>
        /// Precursor mass-to-charge ratio (MZ).
        /// </summary>
        double PrecursorMZ { get; set; }

        /// <summary>
        /// Precursor targeted MZ
        /// </summary>
        double PrecursorTargetedMZ { get; set; }

        /// <summary>
        /// Precursor charge state.
        /// </summary>
        int PrecursorZ { get; set; }

        /// <summary>
        /// YIonCount.
        /// </summary>
        int YIonCount { get; set; }
    }
    #endregion

    #region IChromPeakInfoPerFragIon interface

    /// <summary>
    /// Interface to peak info per fragment ion.
    /// </summary>
    public interface IChromPeakInfoPerFragIon : ICloneable
    {
        /// <summary>
        /// DB ID
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// Coelution score.
        /// </summary>
        double CoeultionScore { get; set; }

        /// <summary>
        /// Collision energy.
        /// </summary>
        double CollisionEnergy { get; set; }

        /// <summary>
        /// Fragmentor voltage.
        /// </summary>
        double FragmentorVoltage { get; set; }

        /// <summary>
        /// Peak height of the chromatogram.
        /// </summary>
        double Height { get; set; }

        /// <summary>
        /// Mass-to-charge ratio (m/z) for this fragment ion.
        /// </summary>
        double MZ { get; set; }

        /// <summary>
        /// Peak retention time.
        /// </summary>
        double RetentionTime { get; set; }

        /// <summary>
        /// The absolute difference of the chromatogram peak retention time and
        /// the corresponding chromatogram apex time.
        /// </summary>
        double RetentionTimeDiff { get; set; }

        /// <summary>
        /// Signal-to-noise ratio of the chromatogram.
        /// </summary>
        double SignalToNoise { get; set; }

        /// <summary>
        /// Notes for the fragment ions.
        /// </summary>
        string FragmentIonsNotes { get; set; }

        /// <summary>
        /// Shows if the ion has passed the ion analyzer confirmation test.
        /// </summary>
        bool IonConfirmation { get; set; }

        /// <summary>
        /// Name of the parent compound for this member.
        /// </summary>
        string FragIonParentCpdName { get; set; }

        /// <summary>
        /// Characterize how the fragment ion was detected.
        /// </summary>
        FragmentIonSource FragIonSource { get; set; }
    }
    #endregion

    #region ILibHitPerCE interface

    /// <summary>
    /// Interface to LibHitPerCE.
    /// </summary>
    public interface ILibHitPerCE : ICloneable
    {
        /// <summary>
        /// The collision energy in the library MSMS scan.
        /// </summary>
        double CollisionEnergy { get; set; }

        /// <summary>
        /// The precursor m/z in the library MSMS scan.
        /// </summary>
        double PrecursorMZ { get; set; }

        /// <summary>
        /// The spectrum match score between the library spectrum and MSMS data.
        /// </summary>
        double MatchScore { get; set; }

        /// <summary>
        /// The forward (library to data) spectrum match score.
        /// </summary>
        double ForwardScore { get; set; }

        /// <summary>
        /// The reverse (data to library) spectrum match score.
        /// </summary>
        double ReverseScore { get; set; }

        /// <summary>
        /// The number of peaks in match library spectrum.
        /// </summary>
        int NumSpecPeaks { get; set; }

        /// <summary>
        /// DB ID.
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// The path to the library data.
        /// </summary>
        string LibraryPath { get; set; }

        /// <summary>
        /// Notes for each LibHitPerCE.
        /// </summary>
        string Notes { get; set; }

        /// <summary>
        /// The relevant ion species such as "M+H".
        /// </summary>
        string IonSpecies { get; set; }

        /// <summary>
        /// Some flags for library spectrum hit.
        /// </summary>
        string HitFlags { get; set; }
    }
    #endregion
}
