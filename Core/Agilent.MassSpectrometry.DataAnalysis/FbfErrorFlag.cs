using System;
using CoreFindCompounds;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The subset of qualifier flags defined for Find by MSMS
    /// </summary>
    [Flags]
    [DisplayTextResourceAssembly("Agilent.MassSpectrometry.DataAnalysis.Properties.Resources")]
    public enum FbfErrorFlag : int
    {
        /// <summary>
        /// Do not not as flag
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_NoFlags")]
        NoFlags = 0,

        /// <summary>
        /// EIC extraction failed to locate any peak.
        /// May not be considered cause of complete failure.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrEicNoPeaks")]
        ErrEicNoPeaks = 1,

        /// <summary>
        /// Flag set when user-defined RT ranges have been applied.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrEicRtUserRange")]
        ErrEicRtUserRange = 2,

        /// <summary>
        /// Flag is set when hit has been rejected because the extracted retention time deviates to much from prescribed value.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrEicRtTolerance")]
        ErrEicRtTolerance = 4,

        /// <summary>
        /// All MS scans of considered precursor mass failed to deliver any peak.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrMsNoPeaks")]
        ErrMsNoPeaks = 8,

        /// <summary>
        /// One or more spectra match to at least one of the precursor ion candidates.
        /// but delivers nothing to distinguish between them unambiguously.
        /// All hits in the list of matching compounds are marked individually.
        /// With this flag set, no rejection criteria should be applied -
        /// it serves just for information of the user.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrMsMassTolerance")]
        ErrMsMassTolerance = 16,

        /// <summary>
        /// Some MS scans show no peaks in the m/z range near the precursor ion mass.
        /// With this flag set, no rejection criteria should be applied -
        /// it serves just for information of the user.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrMsEmptyCluster")]
        ErrMsEmptyCluster = 32,

        /// <summary>
        /// Reference spectrum is unavailable for more than one of the candidate ions.
        /// The scoring is then based on the mass match of the precursor ion only and considered preliminary.
        /// With this flag set, no rejection criteria should be applied -
        /// it serves just for information of the user.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrMsSingleIon")]
        ErrMsSingleIon = 64,

        /// <summary>
        /// Final list of hits has been trimmed down to the prescribed maximum length.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrHitNotInTopN")]
        ErrHitNotInTopN = 128,

        /// <summary>
        /// Hit has fallen short of a user-defined scoring cut-off.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrHitScoreTooLow")]
        ErrHitScoreTooLow = 256,

        /// <summary>
        /// Flag set when isotopic pattern match has failed to an extent that the hit should be rejected for this reason.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_ErrIsotopeMismatch")]
        ErrIsotopeMismatch = 0x10000,

        /// <summary>
        /// Flag set whenever the total neutral mass of an empirical formula was attached a [M+H]+ ion
        /// and didn't explain at least one considerable peak.
        /// This observation is thought to suggest the sample compound has a hydrogen atom missing,
        /// which should trigger checking also the mass of [M]+ against the neutral mass (mass defect!)
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_NoteMissingHAdduct")]
        NoteMissingHAdduct = 512,

        /// <summary>
        /// Flag set whenever the total neutral mass of an empirical formula
        /// attached an [[M+H]--H]+ ion and the mass difference exceeds 0.003u.
        /// Such a coincidence is considered unlikely and to be caused by mass errors.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_NoteMMinus1")]
        NoteMMinus1 = 1024,

        /// <summary>
        /// About a possible [[M+H]--2H]+ ion. Same reasoning as for [M-H] applies
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_NoteMMinus2")]
        NoteMMinus2 = 2048,

        /// <summary>
        /// Warning about the unfortunate situation of having processed one known precursor,
        /// while seeing no reference spectrum in the database for another of the [M+H]+, [M--H]- of [M-NH3]+ ions in question.
        /// That is the reason why the hits from MS analysis of given EIC shall only be considered preliminary.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_WarnMsSingleIon")]
        WarnMsSingleIon = 4096,

        /// <summary>
        /// Set when hit has suffered from low coelution score of EIC peaks found after MS evidence release.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_WarnHitScoreTooLow")]
        WarnHitScoreTooLow = 8192,
		
        /// <summary>
        /// Same compound but another specie (molecule, ion) was present in the final list.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_WarnMultipleIdHits")]
        WarnMultipleIdHits = 16384,

        /// <summary>
        /// Info for user that there was no reference for the prescribed ions but good mass match
        /// and qualifier flag excuses from the low ion count.
        /// </summary>
        [DisplayTextResource("FbfErrorFlag_InfoIonCountExcused")]
        InfoIonCountExcused = 32768,

        /// <summary>
        /// No flag set (same as NoFlags)
        /// </summary>
        None = NoFlags,

        /// <summary>
        /// No error (same as NoFlags)
        /// </summary>
        NoError = NoFlags,

        /// <summary>
        /// An [M+H]+ adduct was expected and missing (same as NoteMissingHAdduct)
        /// </summary>
        MissingHAdduct = NoteMissingHAdduct,

        /// <summary>
        /// The mass matched an [M-H] or [M-2H] variant (NoteMMinus1 or NoteMMinus2)
        /// </summary>
        MMinusNMatch = NoteMMinus1 | NoteMMinus2,

        /// <summary>
        /// The M minus n variant scored higher than the target itself.
        /// </summary>
        HighMMinusNScore = 0x20000,

        /// <summary>
        /// No EIC has been extracted for the target.
        /// </summary>
        NoEicExtractionDone = 0x40000,

        /// <summary>
        /// No summed EIC is available for the target.
        /// </summary>
        NoSummedEicAvail = 0x80000,

        /// <summary>
        /// No EIC is available for the best qualifier.
        /// </summary>
        NoEicForBestQualifier = 0x100000,

        /// <summary>
        /// No molecular features were found.
        /// </summary>
        NoMoleculeFeatures = 0x200000,

        /// <summary>
        /// None of the fragment ions could be extracted.
        /// </summary>
        NoAllFragIonsExtracted = 0x400000,

        /// <summary>
        /// The target has no chemical formula.
        /// </summary>
        NoChemFormula = 0x800000,

        /// <summary>
        /// A fragment m/z came out negative.
        /// </summary>
        NegativeFragmentMZ = 0x1000000,

        /// <summary>
        /// No qualifier matched by its EIC.
        /// </summary>
        NoQualifierMatchByEic = 0x2000000,

        /// <summary>
        /// No qualifier matched by coelution.
        /// </summary>
        NoQualifierMatchByCcf = 0x4000000,

        /// <summary>
        /// The match lies outside the error tolerance.
        /// </summary>
        OutsideErrorTolerance = 0x8000000,

        /// <summary>
        /// The match was made with high noise.
        /// </summary>
        MatchWithHighNoise = 0x10000000,

        /// <summary>
        /// The isotopes could not be ranked.
        /// </summary>
        NoIsotopeRanking = 0x20000000
    }
}
