using System;
using System.Collections.Generic;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The identification results of a compound or spectrum merged over every identification
    /// technique (database search, formula generation, find by formula, library search, manual
    /// identification, BioConfirm): one merged hit per candidate, one of them the best.
    /// </summary>
    public interface ICombinedIDResultsPlus : IIdentificationResults, IResult, IResultAttributes, IList<IIdentificationResults>
    {
        double DelayTime { get; set; }

        DataSet GetDataSet();

        void GetDataSet(int externalID, int limitOnRows, ref DataSet existingDataSet);

        /// <summary>Marks as best and returns the hit the techniques rank first.</summary>
        IMergedIDHitPlus SuggestBest();

        IMergedIDHitPlus GetBest();

        void SetAsBest(Int64 mergedIDHitID);

        void ClearBestFlags();

        void SetHighlightedHit(Int64 hitID);

        IMergedIDHitPlus GetHighlightedHit();

        int NumOfBioHits();

        bool ContainBioConfirmResults();

        bool ContainAllIonsResults();

        IList<IMergedIDHitPlus> MergedIDHitsPlus { get; }

        bool DeleteMergedIdHitsUsingID(int[] hitIDs);

        IList<string> GetMergedIdHitFormulaeUsingID(int[] hitIDs);

        IResultAttributeDefinitions ItemAttributeDefinitions { get; }

        string IdentificationTechniques { get; }

        /// <summary>ID of the library hit chosen among the collision energies.</summary>
        int CollisionEnergyLibraryHitID { get; set; }

        bool AdjustToDelay(IPSetDeviceDelayInfo delayTimes);

        bool AdjustToDelay(double newDelay);

        void AdjustDelayTime(double oldDelay, double newDelay);
    }

    /// <summary>
    /// One candidate of the combined results: the values every technique found for it, its ion
    /// species and library hits, and its overall score.
    /// </summary>
    public interface IMergedIDHitPlus : IIdentificationResults, IResultAttributes, IList<IIdentificationResults>
    {
        IList<IIdentificationResults> MergedHitIdentificationResults { get; }

        IList<ISpecies> IonSpeciesList { get; }

        string IonSpeciesListString { get; }

        bool HasMultipleSpeciesFromLibSearch { get; }

        string MzListString { get; }

        IList<IBioMatchMSMSDetailsPlus> BioMsMsDetailsList { get; }

        IList<ILibHitPerCE> LibraryHitList { get; }

        IResultAttributeDefinitions ItemAttributeDefinitions { get; }

        bool Highlighted { get; set; }

        bool ContainLibSearchResults { get; }

        void FindAndUpdateBestMSMSScore();

        bool MergeIDHitPlusResult(IResultAttributes raInterface, IPSetMergeIDSettings psetMergeSettings);

        double DbMatchScore { get; set; }

        double MfgOverallScore { get; set; }

        double LibMatchScore { get; set; }

        double BioConfirmCombinedMatchScore { get; set; }

        double BioMSScore { get; set; }

        double FbfMatchScore { get; set; }

        double MergedIDHitOverallScore { get; }

        string SummaryMoleculeFormula { get; }

        string IdentificationTechniques { get; set; }

        void CalculateOverallScore(IPSetMergeIDSettings psetMergeSettings, Dictionary<string, bool> ID_Ran);

        void MFGMergeWithExistingMFG(IResultAttributes raInterface);

        void UpdateWithDbSearchResult(ICpdDbSearchHit dbSearchHit);

        void UpdateWithFindByFormulaResults(IFbfResult fbfResult);

        bool CanDBResultCombinedWithMergedHit(IResultAttributeDefinitions raDefInterface, IResultAttributes raInterface);

        string Structure { get; set; }

        ISpectrum LibrarySpectrum { get; set; }

        ISpectrum TargetSpectrum { get; set; }

        double RelativeRetentionTime { get; }

        double Difference { get; }

        double RelativeDifference { get; }

        double AbsoluteRelativeDifference { get; }
    }

    /// <summary>
    /// One ion species of a merged hit; its nested results are its isotopes.
    /// </summary>
    public interface ISpecies : IIdentificationResults, IList<IIdentificationResults>
    {
        double Abundance { get; set; }

        double Mz { get; set; }

        string IonSpecies { get; set; }

        string IonFormula { get; set; }

        int ChargeState { get; set; }

        double OverallMatchScore { get; set; }

        double IsotopeAbundanceMatchProbability { get; set; }

        double IsotopeSpacingMatchProbability { get; set; }

        double MassMatchProbability { get; set; }

        double MatchScore { get; set; }

        double FragmentMatchScore { get; set; }

        IList<ICombineIsotope> IsotopeList { get; }

        IList<IIdentificationResults> IonSpeciesIdentificationResults { get; }

        /// <summary>
        /// Fills each isotope's percentages and m/z differences; MaxHeight is the largest measured
        /// height.
        /// </summary>
        void ComputeDynamicAttributesOnIsotopes(out double MaxHeight);

        new ISpecies Clone();
    }

    /// <summary>
    /// One isotope peak of an ion species: measured and calculated m/z and height.
    /// </summary>
    public interface ICombineIsotope : IIdentificationResults
    {
        double CalculatedHeight { get; set; }

        double CalculatedHeightPercent { get; set; }

        double CalculatedHeightSumPercent { get; set; }

        double CalculatedMz { get; set; }

        double Difference { get; set; }

        double Height { get; set; }

        double HeightPercent { get; set; }

        double HeightSumPercent { get; set; }

        IResultAttributeDefinitions ItemAttributeDefinitions { get; }

        IResultAttributeDefinitions ListAttributeDefinitions { get; }

        double Mz { get; set; }

        double RelativeDifference { get; set; }

        new ICombineIsotope Clone();
    }

    /// <summary>
    /// A compound identified by hand.
    /// </summary>
    public interface IManualIdHitPlus : IResultAttributes, ICloneable
    {
        long ID { get; set; }

        bool Best { get; set; }

        string CompoundName { get; set; }

        string MolecularFormula { get; set; }

        string IonSpecies { get; set; }

        int ChargeState { get; set; }

        string Notes { get; set; }

        /// <summary>The structure (MOL text) read from StructurePath.</summary>
        string Structure { get; set; }

        string CasId { get; set; }

        string KeggId { get; set; }

        string HmpId { get; set; }

        string LipidId { get; set; }

        string SwissProtId { get; set; }

        double Score { get; set; }

        /// <summary>Path of the structure file.</summary>
        string StructurePath { get; set; }
    }

    /// <summary>
    /// The manual identification of a compound or spectrum.
    /// </summary>
    public interface IManualIdResultPlus : IResult
    {
        /// <summary>The entry the hit was made from (a copy).</summary>
        IPSetManualIDResult ManualIdPSet { get; }

        IList<IManualIdHitPlus> Hits { get; }

        IResultAttributeDefinitions ItemAttributeDefinitions { get; }

        IManualIdHitPlus GetBest();

        DataSet GetDataSet();

        void SetAsBest(long hitId);
    }

    /// <summary>
    /// Peaks of a spectrum that other results point at (for example the isotope peaks of an ion
    /// species), kept with the spectrum.
    /// </summary>
    public interface ISpecialMsPeakResults : IResult
    {
        ICoreList<IMsPeakInfo> PeakInfo { get; }
    }
}
