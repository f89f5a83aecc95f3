using System;
using System.Collections.Generic;
using System.Data;
using Agilent.MassSpectrometry.SequenceAndModProfileSelection;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Where the matcher takes what it matches from: the sequences and masses the method defines
    /// (against the found peaks), or the whole chains a worklist names. Members that callers spell
    /// several ways are members of the same value.
    /// </summary>
    [DisplayTextResourceAssembly("Agilent.MassSpectrometry.DataAnalysis.Properties.Resource")]
    public enum MatchSource
    {
        Peaks = 0,
        DAMethod = Peaks,
        AsDefined = Peaks,
        [DisplayTextResource("MatchSource_SequenceView")]
        SequenceView = Peaks,
        WholeChain = 1,
        Worklist = WholeChain,
        WorklistDefined = WholeChain,
        [DisplayTextResource("MatchSource_OtherWorklist")]
        OtherWorklist = WholeChain,
        Individual = WholeChain,
        SearchFromProteinColumn = WholeChain,
    }

    /// <summary>A sequence definition: chains, modifications, links, digest and match settings.</summary>
    public interface IPSetSequenceDefinition : IParameterSet
    {
        IPSetSequenceDefinition Clone();

        bool Equals(IPSetSequenceDefinition other);

        int ActiveChainIndex { get; set; }

        void SetVarModForOligoNTerm();

        void ImportFromPSQ(string psqFileName);

        void ImportSequenceAndModProfile(SequenceIdentifier sequenceIdentifier, List<ModificationProfileIdentifier> modificationProfileIdentifiers);

        void ApplyModificationProfiles(List<ModificationProfileIdentifier> modificationProfileIdentifiers);

        void ImportNakedSequenceFromFastaFormatFile(string filename, string descriptionLine);

        void ExportToPSQ(string psqFileName);

        ICoreList<string> VariableModificationsProtein { get; set; }

        ICoreList<string> VariableModificationProfilesProtein { get; set; }

        ICoreList<string> VariableModificationsProteinDigest { get; set; }

        ICoreList<string> VariableModificationProfilesProteinDigest { get; set; }

        string CombinedName { get; }

        string FileLocation { get; set; }

        bool Status { get; set; }

        string Name { get; set; }

        SequenceType ProteinSequenceType { get; set; }

        string ProteinFormula { get; set; }

        double MonoisotopicMass { get; set; }

        double AverageMass { get; set; }

        ICoreList<string> Chains { get; set; }

        ICoreList<string> ChainSequences { get; set; }

        ICoreList<T> GetSequenceModifications<T>() where T : IPSetSequenceModification;

        void SetSequenceModifications<T>(ICoreList<T> seqModList) where T : IPSetSequenceModification;

        ICoreList<T> GetSequenceLinks<T>() where T : IPSetSequenceLinks;

        void SetSequenceLinks<T>(ICoreList<T> seqLinkList) where T : IPSetSequenceLinks;

        bool DigestSeparately { get; set; }

        ICoreList<string> Reagents { get; set; }

        long MissedCleavage { get; set; }

        ICoreList<T> GetMatchSets<T>() where T : EnumParameter<E_MATCH_MASS_SETS>;

        void SetMatchSets<T>(ICoreList<T> matchMassList) where T : EnumParameter<E_MATCH_MASS_SETS>;

        string Description { get; set; }

        DigestInformationCollection DigestList { get; set; }

        void ClearDigestList();

        void CalculateMassAndFormula();
    }

    /// <summary>A modification placed on a sequence position.</summary>
    public interface IPSetSequenceModification : IParameterSet
    {
        string ModificationName { get; set; }

        string Position { get; set; }

        bool IsVariableModification { get; set; }

        IPSetSequenceModification Clone();

        bool Equals(IPSetSequenceModification other);
    }

    /// <summary>A cross-link between two sequence positions.</summary>
    public interface IPSetSequenceLinks : IParameterSet
    {
        IPSetSequenceLinks Clone();

        bool Equals(IPSetSequenceLinks other);

        string LinkName { get; set; }

        string StartPosition { get; set; }

        string EndPosition { get; set; }
    }

    /// <summary>The list of sequence definitions of a method.</summary>
    public interface IPSetSequenceList : IParameterSet
    {
        IPSetSequenceList Clone();

        bool Equals(IPSetSequenceList other);

        ICoreList<T> GetSequenceDefinitions<T>() where T : IPSetSequenceDefinition;

        void SetSequenceDefinitions<T>(ICoreList<T> seqDefList) where T : IPSetSequenceDefinition;

        string GetNextDefaultSequenceName();

        int AddNewSequence(IPSetSequenceDefinition psetSeq);
    }

    /// <summary>The mass coefficients of the sequence match score.</summary>
    public interface IPSetSequenceMatchScoring : IParameterSet
    {
        double msMassCoeffMDa { get; set; }

        double msMassCoeffPpm { get; set; }

        double msMsMassCoeffMDa { get; set; }

        double msMsMassCoeffPpm { get; set; }

        IPSetSequenceMatchScoring Clone();

        bool Equals(IPSetSequenceMatchScoring other);
    }

    /// <summary>The mass windows and score contributions of sequence matching.</summary>
    public interface IPSetSequenceMatching : IParameterSet
    {
        IPSetSequenceMatching Clone();

        bool Equals(IPSetSequenceMatching other);

        MassWindowType DeltaWindowType { get; set; }

        double DeltaWindowSizePpm { get; set; }

        double DeltaWindowSizeDa { get; set; }

        MassWindowType MSMSDeltaWindowType { get; set; }

        double MSMSDeltaWindowSizePpm { get; set; }

        double MSMSDeltaWindowSizeDa { get; set; }

        double MSScore { get; set; }

        double MSMSScore { get; set; }

        double MSMSScoredPeakIntensity { get; set; }

        double MSMSMatchedIonScore { get; set; }

        long UseTopPeak { get; set; }

        double MSMSScoreThreshold { get; set; }
    }

    /// <summary>What the matcher matches: sequences, masses, or both, and from which source.</summary>
    public interface IPSetMatchingSource : IParameterSet
    {
        IPSetMatchingSource Clone();

        bool Equals(IPSetMatchingSource other);

        ICoreList<double> Masses { get; set; }

        MatchSource Source { get; set; }

        bool UseMasses { get; set; }

        bool UseSequences { get; set; }
    }

    /// <summary>The two ends (chain and position) of a link being defined.</summary>
    public interface IPSetDefineLink : IParameterSet
    {
        IPSetDefineLink Clone();

        bool Equals(IPSetDefineLink other);

        string EndPosition { get; set; }

        string StartPosition { get; set; }

        string EndChain { get; set; }

        string StartChain { get; set; }
    }

    /// <summary>The settings of a search of a sequence for subsequences of given masses.</summary>
    public interface IPSetSubSequenceSearch : IParameterSet
    {
        bool SearchMass { get; set; }

        string SubSequenceToSearch { get; set; }

        E_MASSWINDOWTYPE WindowType { get; set; }

        double MassTolerance { get; set; }

        double MassToleranceDa { get; set; }

        double ChargeState { get; set; }

        IPSetSubSequenceSearch Clone();

        bool Equals(IPSetSubSequenceSearch other);

        IonType IonType { get; set; }

        ICoreList<double> MassToSearch { get; set; }

        MassType MassType { get; set; }

        bool MultipleCharge { get; set; }
    }

    /// <summary>One hit of a sequence or mass match of a compound.</summary>
    public interface IBioMatchHit : IResultAttributes, IResultAttributeDefinitions, ICloneable
    {
        long ID { get; set; }

        bool Best { get; set; }

        double Mass { get; set; }

        double MassScore { get; set; }

        double BioCombinedScore { get; set; }

        double BioHitBestMSMSScore { get; }

        double TheoreticalMass { get; set; }

        double DeltaPPM { get; set; }

        DigestLocationCollection Location { get; set; }

        string LocationString { get; set; }

        string SequenceString { get; set; }

        string ModificationsString { get; set; }

        string LinksString { get; set; }

        string EnzymeName { get; set; }

        string MissedCleavages { get; set; }

        E_MATCH_MASS_SETS Description { get; set; }

        string DescriptionString { get; set; }

        string PredictedModifications { get; set; }

        List<IBioMatchMsMsDetails> BioPrecursorDetails { get; set; }
    }

    /// <summary>The hits of a compound against one sequence or mass.</summary>
    public interface IBioMatchResult : IList<IBioMatchHit>, ICloneable
    {
        IList<IBioMatchHit> BioMatchHits { get; }

        void ClearBestFlags();

        void SetAsBest(long bioMatchHitID);

        long ID { get; set; }

        bool IsSequenceMatch();

        bool MatchedSequenceEquals(IPSetSequenceDefinition psetMatchedSequence);

        bool MatchedMassEquals(double matchedMass);

        IPSetSequenceDefinition MatchedSequence { get; set; }

        double MatchedMass { get; set; }

        IResultAttributeDefinitions ItemAttributeDefinitions { get; }
    }

    /// <summary>The sequence and mass match results of a compound.</summary>
    public interface IBioMatchResultList : IResult, IList<IBioMatchResult>
    {
        DataSet GetDataSet();

        void GetBest(out IBioMatchResult iBioMatchResult, out IBioMatchHit iBioMatchHit);

        void SetAsBest(long bioMatchResultID, long bioMatchHitID);

        void SuggestBest(ref IPSetSequenceDefinition sequence, ref double mass);

        IResultAttributeDefinitions ItemAttributeDefinitions { get; }
    }

    /// <summary>One compound going into the matcher and the hits coming out.</summary>
    public interface IMatchIOElement
    {
        ICompound CpdToMatch { get; set; }

        List<IBioMatchHit> BioMatchHits { get; set; }

        bool MatchComplete { get; set; }

        List<CpdMsMsSpecInfo> CpdMSMSSpectraInfo { get; set; }
    }

    /// <summary>An MS/MS spectrum of a compound and the data item that holds it.</summary>
    public class CpdMsMsSpecInfo
    {
        public IMassSpectrum MSMSSpectrum { get; set; }

        public int ItemId { get; set; }
    }

    /// <summary>A subsequence found for a searched mass.</summary>
    public interface IMassSubsequenceSearchHit : IResultAttributes, IResultAttributeDefinitions
    {
    }

    /// <summary>The coverage of a sequence by matched compounds.</summary>
    public interface ISequenceCoverageResults
    {
        DigestLocationCollection locations { get; set; }

        double percentageCoverage { get; set; }

        IPSetSequenceDefinition psSeqDef { get; set; }

        double mass { get; set; }

        bool sequenceMatch { get; set; }

        int matchCount { get; set; }

        string dataFileName { get; set; }
    }

    /// <summary>Matches compounds against a sequence or a mass.</summary>
    public interface ISequenceMatcher
    {
        IPSetSequenceMatchScoring SeqMatchScoring { get; set; }

        void MatchSequence(IPSetSequenceDefinition psetSeqDef, IPSetSequenceMatching psetSeqMatch, ref IMatchIOElement[] arrMatchIOElement);

        void MatchMass(double mass, IPSetSequenceMatching psetSeqMatch, ref IMatchIOElement[] arrMatchIOElement);
    }

    /// <summary>Computes how much of a sequence the matched compounds cover.</summary>
    public interface ICoverageCalculator
    {
        ISequenceCoverageResults CalculateCoverage(IPSetSequenceDefinition psetSeqDef, List<ICompound> compounds);
    }

    /// <summary>Searches a sequence for the subsequences of given masses.</summary>
    public interface IMassSubSequenceSearch
    {
        DataSet MatchMassSubSequence(IPSetSequenceDefinition seqDef, IPSetSubSequenceSearch pSetSubsequence);
    }

    /// <summary>Computes the formula and masses of a sequence and of a part of it.</summary>
    public interface IBioSequenceInfoCalculator
    {
        void ComputeAllSequenceInfo(IPSetSequenceDefinition seqDef, out string strFormula, out double dMonoMass, out double dAvgMass, out double dApexMass);

        void ComputeSelectedSubSequenceInfo(IPSetSequenceDefinition seqDef, string strSeqStartPosition, string strSeq, IPSetSequenceModification[] arrPSetSeqMod, out double dMonoMass, out double dAvgMass, out double dApexMass);
    }
}
