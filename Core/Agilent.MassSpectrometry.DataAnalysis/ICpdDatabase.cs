/*
 * Declares the compound database search contract. Every method returns an ICpdDbSearchResults and
 * takes the database, search and identity scoring parameter sets, so only the query form changes
 * between methods: a mass, a mass with retention time, a formula, a compound, or peaks of a
 * spectrum.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Searches a compound database by mass, mass and retention time, formula, compound or
    /// spectrum peaks.
    /// </summary>
    public interface ICpdDatabase
    {
        ICpdDbSearchResults SearchMass(double mass, IPSetCpdDatabase psetDatabase, IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring, IPSetProbableSpecies psetSpecies);
        ICpdDbSearchResults SearchMassAndRT(double mass, double retentionTime, IPSetCpdDatabase psetDatabase, IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring, IPSetProbableSpecies psetSpecies);
        /// <summary>
        /// The formula search takes the observed retention time and mass beside the formula, but
        /// unlike the mass searches it takes no probable species parameter set.
        /// </summary>
        ICpdDbSearchResults SearchFormula(string formula, double observedRt, double observedMass, IPSetCpdDatabase psetDatabase, IPSetCpdDbSearch psetSearch, IPSetIdentityScoring psetIdScoring);
        /// <summary>
        /// Both compound overloads take separate positive and negative species sets; the second
        /// overload also takes a spectrum and charge state assignment parameters.
        /// </summary>
        ICpdDbSearchResults SearchCompound(ICompound cpdToSearch, IPSetCpdDatabase psetDatabase, IPSetCpdDbSearch psetSearch,
            IPSetIdentityScoring psetIdScoring, IPSetProbableSpecies psetPositiveSpecies, IPSetProbableSpecies psetNegativeSpecies);
        ICpdDbSearchResults SearchCompound(ICompound cpdToSearch, IMassSpectrum spectrum, IPSetCpdDatabase psetDatabase, IPSetCpdDbSearch psetSearch,
            IPSetIdentityScoring psetIdScoring, IPSetProbableSpecies psetPositiveSpecies, IPSetProbableSpecies psetNegativeSpecies, IPSetChargeStateAssignment psetCharge);
        /// <summary>
        /// Takes both a spectrum and explicit m/z values to search, and adds charge state
        /// assignment and TOF peak finder parameter sets to the compound search's sets.
        /// </summary>
        ICpdDbSearchResults SearchPeak(IMassSpectrum spectrum, double[] mzValuesToSearch, IPSetCpdDatabase psetDatabase, IPSetCpdDbSearch psetSearch,
            IPSetIdentityScoring psetIdScoring, IPSetProbableSpecies psetPositiveSpecies, IPSetProbableSpecies psetNegativeSpecies,
            IPSetChargeStateAssignment psetCharge, IPSetTofPeakFinder psetTofPeakFinder);
    }
}
