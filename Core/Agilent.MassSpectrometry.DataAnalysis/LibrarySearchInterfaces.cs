using System;
using System.Collections.Generic;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How a spectral library is searched, by its file type: a .cdb library by accurate mass
    /// (MS/MS search engine), .L and .XML libraries by unit mass (dot product). The other names are
    /// the same kinds as other callers name them.
    /// </summary>
    public enum LibrarySearchType
    {
        Undefined = 0,
        UnifiedSearch = 1,
        Accurate = UnifiedSearch,
        MSPepSearch = 2,
        WideRange = MSPepSearch,
        MetlinSearch = 3,
        Unknown = MetlinSearch,
        Standard = 4,
        Evenorder = 5,
        Binary = 6,
        CpdDatabase = 7,
    }

    /// <summary>How library spectra are scored against the searched one.</summary>
    public enum SearchMethod
    {
        NotSet = 0,
        NONE = NotSet,
        Forward = 1,
        FORWARD = Forward,
        ForwardSearch = Forward,
        Reverse = 2,
        REVERSE = Reverse,
        ReverseSearch = Reverse,
        /// <summary>Forward score as a gate, then the reverse score (with the precursor ion).</summary>
        Hybrid = 3,
        Both = Hybrid,
        BOTH = Hybrid,
        ForwardAndReverse = Hybrid,
        PrecursorIonAndForwardAndReverseSearch = Hybrid,
        /// <summary>The results were searched in a library file (not in memory).</summary>
        SearchInDatabase = 4,
    }

    /// <summary>How a retention time difference lowers a library match score.</summary>
    public enum RTMatchPenalty
    {
        /// <summary>By a Gaussian of the expected standard deviation.</summary>
        Gaussian = 0,
        Soft = Gaussian,
        Constant = Gaussian,
        /// <summary>None within the no-penalty range, falling to the full penalty at the range.</summary>
        Trapezoidal = 1,
        Hard = Trapezoidal,
        Adaptive = Trapezoidal,
        DecayWithin0NoPenalty = Trapezoidal,
        /// <summary>None within the range, the full penalty outside it.</summary>
        StepWithinSpec = 2,
    }

    /// <summary>How a retention time penalty is applied to a match score.</summary>
    public enum RTPenalty
    {
        /// <summary>Added to the score, positive or negative.</summary>
        Incremental = 0,
        additive = Incremental,
        Constant = Incremental,
        PenaltyOrNegativePenalty = Incremental,
        /// <summary>Scaled to at most the maximum penalty, when outside the range.</summary>
        Heteroscedastic = 1,
        multiplicative = Heteroscedastic,
        Adaptive = Heteroscedastic,
        PenaltyIfNotWithin = Heteroscedastic,
    }

    /// <summary>How several libraries are searched together.</summary>
    public enum MultipleLibrarySearchType
    {
        /// <summary>Every library, the hits merged.</summary>
        All = 0,
        Simple = All,
        /// <summary>Library after library, until one gives hits.</summary>
        StopWhenFound = 1,
        Advanced = StopWhenFound,
        AbundanceWeightedMeanOfAll = 2,
        AbundanceWeightedMinimumOfAll = 3,
        /// <summary>The libraries searched as one.</summary>
        CompositeFile = 4,
    }

    /// <summary>What a library spectrum must share with the searched one (accurate-mass search).</summary>
    [Flags]
    public enum SearchCriteria
    {
        None = 0,
        PrecursorMz = 0x01,
        PlusOne = PrecursorMz,
        CollisionEnergy = 0x02,
        PlusTwo = CollisionEnergy,
        ByCollisionEnergy = CollisionEnergy,
        DeviceType = 0x04,
        Minus = DeviceType,
        ByInstrumentType = DeviceType,
        IonPolarity = 0x08,
        NegativeOne = IonPolarity,
        IonizationMode = 0x10,
        NegativeTwo = IonizationMode,
        ByIonizationMode = IonizationMode,
        All = PrecursorMz | CollisionEnergy | DeviceType | IonPolarity | IonizationMode,
    }

    /// <summary>
    /// What adding a spectrum does when the library holds one of the same settings: add it as a
    /// duplicate, add nothing, or replace the one held.
    /// </summary>
    public enum ConflictResolution
    {
        AsDuplicate = 0,
        Yes = AsDuplicate,
        Ignore = AsDuplicate,
        Warning = AsDuplicate,
        RejectSpectrum = AsDuplicate,
        DoNotAdd = 1,
        Never = DoNotAdd,
        Skip = DoNotAdd,
        Abort = DoNotAdd,
        Replace = 2,
        No = Replace,
        Overwrite = Replace,
        UpdateExistingSpectrumInfo = Replace,
    }

    /// <summary>Searches spectral libraries for a spectrum.</summary>
    public interface ISpectralLibrarySearch
    {
        ISpectralLibrarySearchResult Search(ICompound compound, ISpectrum spectrum, ILibrarySearchSettings searchSettings);
    }

    /// <summary>The settings of a spectral library search.</summary>
    public interface ILibrarySearchSettings
    {
        IPSetMultipleLibrarySelection MultiLibrarySelection { get; set; }
        IPSetLibrarySearch UnitMassSearchSettings { get; set; }
        IPSetLibrarySearchLC AccurateMassSearchSettings { get; set; }
        IPSetPeakFilter PeakFilter { get; set; }
        IBDAFileInformation FileInformation { get; set; }
        IPSetLibrarySelection LibrarySelection { get; set; }
        IPSetLibrarySearchBase SearchSettings { get; set; }
    }

    /// <summary>The library spectra found for a spectrum.</summary>
    public interface ISpectralLibrarySearchResult : ICoreList<ISpectralLibrarySearchHit>, IResult, IAdjustDelayTime
    {
        IResultAttributeDefinitions ItemAttributeDefinitions { get; }
        IList<ISpectralLibrarySearchHit> Hits { get; }
        LibrarySearchType LibrarySearchType { get; }
        ISpectralLibrarySearchHit GetBest();
        DataSet GetDataSet();
        void ClearBestFlags();
        void SetAsBest(long libraryHitID);
        ISpectralLibrarySearchHit SuggestBest();
        void SetHighlightedHit(long libraryHitID);
        ISpectralLibrarySearchHit GetHighlightedHit();
    }

    /// <summary>One library spectrum found for a spectrum, with its compound and scores.</summary>
    public interface ISpectralLibrarySearchHit
    {
        long ID { get; set; }
        bool Best { get; set; }
        bool Highlighted { get; set; }
        string CompoundName { get; set; }
        string Formula { get; set; }
        double MolecularWeight { get; set; }
        double RetentionTime { get; set; }
        string CasId { get; set; }
        string HmpId { get; set; }
        string KeggId { get; set; }
        string LipidId { get; set; }
        string MetlinId { get; set; }
        string Structure { get; set; }
        string Notes { get; set; }
        string IonSpecies { get; set; }
        string HitFlags { get; set; }
        double MatchFactor { get; set; }
        double ForwardScore { get; set; }
        double ReverseScore { get; set; }
        double CollisionEnergy { get; set; }
        double FragmentorVoltage { get; set; }
        string InstrumentType { get; set; }
        IonPolarity IonPolarity { get; set; }
        MSScanType MSScanType { get; set; }
        double MzOfInterest { get; set; }
        string LibraryPath { get; set; }
        ISpectrum LibrarySpectrum { get; }
        ISpectrum TargetSpectrum { get; }
    }

    /// <summary>Adds compounds and spectra to a library.</summary>
    public interface IAddToLibraryLC
    {
        void Add(DataSet ds, ISpectrum[] spec, IPSetAddToLibraryLC pset);
        DataSet CheckForDuplicates(DataSet cpds, IPSetAddToLibraryCompoundLC pset);
        bool IsAllowed(IDataItem[] param);
        DataSet SearchCompound(IPSetAddToLibraryUserSpectraLC cpdParams);
    }

    /// <summary>Hands spectra to the NIST search program.</summary>
    public interface INistLauncher
    {
        bool IsNistInstalled();
        void SendSpectraToNist(ISpectrum[] spectra);
    }

    /// <summary>The settings every library search has.</summary>
    public interface IPSetLibrarySearchBase : IParameterSet
    {
        string SpectralLibraryPath { get; set; }
        bool UseMaxHitCount { get; set; }
        long MaxHitCount { get; set; }
        double MinMatchScore { get; set; }
    }

    /// <summary>The settings of a unit-mass library search.</summary>
    public interface IPSetLibrarySearch : IPSetLibrarySearchBase, IEquatable<IPSetLibrarySearch>
    {
        double MinMZ { get; set; }
        double MaxMZ { get; set; }
        RTMatchPenalty RTMatchPenalty { get; set; }
        double StandardDeviation { get; set; }
        double RTRangeNoPenalty { get; set; }
        double RTRange { get; set; }
        bool UseRTMatch { get; set; }
        string RTCalibrationFile { get; set; }
        RTPenalty RTPenalty { get; set; }
        double MaxRTPenalty { get; set; }
        double SingleMzWidth { get; set; }
        double SinglePpmWidth { get; set; }
        double AsymmetricMzWidthLow { get; set; }
        double AsymmetricMzWidthHigh { get; set; }
        SingleMzExpansionMode SingleMzExpansionMode { get; set; }
        bool EnablePrefiltering { get; set; }
        bool NISTCompatibility { get; set; }
        double RatioPercentUncertainty { get; set; }
        MultipleLibrarySearchType MultipleLibSearchType { get; set; }
        IPSetMultipleLibrarySearchParameters PSetMultipleLibrarySearchParameters { get; set; }
        bool IsAdvancedSelected { get; set; }
        new IPSetLibrarySearch Clone();
    }

    /// <summary>The settings of an accurate-mass (MS/MS) library search.</summary>
    public interface IPSetLibrarySearchLC : IPSetLibrarySearchBase, IEquatable<IPSetLibrarySearchLC>
    {
        SearchCriteria SearchCriteria { get; set; }
        SearchMethod SearchMethod { get; set; }
        double CeTolerance { get; set; }
        double PrecursorIonPpm { get; set; }
        double PrecursorIonMz { get; set; }
        double ProductIonPpm { get; set; }
        double ProductIonMz { get; set; }
        double MinForwardMatchScore { get; set; }
        double MinReverseMatchScore { get; set; }
        bool ExcludePrecursorInReverseScore { get; set; }
        double ExcludePrecursorReverseScorePercentage { get; set; }
        new IPSetLibrarySearchLC Clone();
    }

    /// <summary>The search settings of one library of a multi-library search.</summary>
    public interface IPSetLibrarySearchParameters : IParameterSet, IEquatable<IPSetLibrarySearchParameters>
    {
        RTMatchPenalty RTMatchPenalty { get; set; }
        double StandardDeviation { get; set; }
        double RTRangeNoPenalty { get; set; }
        double RTRange { get; set; }
        bool UseRTMatch { get; set; }
        string RTCalibrationFile { get; set; }
        RTPenalty RTPenalty { get; set; }
        double MaxRTPenalty { get; set; }
        double SingleMzWidth { get; set; }
        double SinglePpmWidth { get; set; }
        double AsymmetricMzWidthLow { get; set; }
        double AsymmetricMzWidthHigh { get; set; }
        SingleMzExpansionMode SingleMzExpansionMode { get; set; }
        bool EnablePrefiltering { get; set; }
        bool NISTCompatibility { get; set; }
        SearchMethod SearchMethod { get; set; }
        double MinForwardMatchScore { get; set; }
        double MinReverseMatchScore { get; set; }
        bool ExcludePrecursorInReverseScore { get; set; }
        new IPSetLibrarySearchParameters Clone();
    }

    /// <summary>One library selected for a search.</summary>
    public interface IPSetLibrarySelection : IParameterSet, IEquatable<IPSetLibrarySelection>
    {
        string SpectralLibraryPath { get; set; }
        bool ApplyToSearchDb { get; set; }
        new IPSetLibrarySelection Clone();
    }

    /// <summary>The libraries selected for a search, in search order.</summary>
    public interface IPSetMultipleLibrarySelection : IParameterSet, IEquatable<IPSetMultipleLibrarySelection>
    {
        IPSetLibrarySelection this[string usageKey] { get; }
        bool Exists(string libPath);
        string Append(IPSetLibrarySelection libSelectionPSet);
        IPSetLibrarySelection GetPSetLibrarySelection(int orderIndex);
        void SetPSetLibrarySelection(int orderIndex, IPSetLibrarySelection psetLibSrchParams);
        void RemoveByIndex(int orderIndex);
        void MoveUp(int orderIndex);
        void MoveDown(int orderIndex);
        new IPSetMultipleLibrarySelection Clone();
    }

    /// <summary>The search settings of each library of a multi-library search, in search order.</summary>
    public interface IPSetMultipleLibrarySearchParameters : IParameterSet, IEquatable<IPSetMultipleLibrarySearchParameters>
    {
        IPSetLibrarySearchParameters this[string usageKey] { get; }
        string Append(IPSetLibrarySearchParameters extractPSet);
        IPSetLibrarySearchParameters GetPSetLibrarySearchParameters(int orderIndex);
        void SetPSetLibrarySearchParameters(int orderIndex, IPSetLibrarySearchParameters psetLibSrchParams);
        void RemoveByIndex(int orderIndex);
        void MoveUp(int orderIndex);
        void MoveDown(int orderIndex);
        new IPSetMultipleLibrarySearchParameters Clone();
    }

    /// <summary>Which library searches run.</summary>
    public interface IPSetSearchLibraryOptions : IParameterSet, IEquatable<IPSetSearchLibraryOptions>
    {
        bool PerformUnitMassLibrarySearch { get; set; }
        new IPSetSearchLibraryOptions Clone();
    }

    /// <summary>The settings of adding compounds or spectra to a library.</summary>
    public interface IPSetAddToLibraryLC : IParameterSet
    {
        string SpectralLibraryPath { get; set; }
        ConflictResolution SpectrumConflict { get; set; }
        bool UseAbsoluteMassTolerance { get; set; }
        double AbsoluteMassTolerance { get; set; }
        double RelativeMassTolerance { get; set; }
        double RetentionTimeTolerance { get; set; }
    }

    /// <summary>The settings of adding compounds to a library.</summary>
    public interface IPSetAddToLibraryCompoundLC : IPSetAddToLibraryLC, IEquatable<IPSetAddToLibraryCompoundLC>
    {
        double RetentionTime { get; set; }
        double Mass { get; set; }
        bool FlagDuplicates { get; set; }
        bool ShowDetailedLog { get; set; }
        new IPSetAddToLibraryCompoundLC Clone();
    }

    /// <summary>The compound a spectrum added to a library belongs to, and how it is looked up.</summary>
    public interface IPSetAddToLibraryUserSpectraLC : IPSetAddToLibraryLC, IEquatable<IPSetAddToLibraryUserSpectraLC>
    {
        string CompoundName { get; set; }
        string Formula { get; set; }
        string CasId { get; set; }
        string Description { get; set; }
        double RetentionTime { get; set; }
        double Mass { get; set; }
        bool ShowDetailedLog { get; set; }
        new IPSetAddToLibraryUserSpectraLC Clone();
    }
}
