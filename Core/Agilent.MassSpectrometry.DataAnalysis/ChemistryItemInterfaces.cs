using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>An amino acid of the chemistry data dictionary.</summary>
    public interface IAminoAcid
    {
        string AminoAcidName { get; set; }

        string AminoAcidSingleLetterSymbol { get; set; }

        string AminoAcidThreeLetterSymbol { get; set; }

        string AminoAcidFormula { get; set; }

        E_ITEMTYPE AminoAcidType { get; set; }
    }

    /// <summary>A DNA nucleotide of the chemistry data dictionary.</summary>
    public interface IDNANucleotide
    {
        string DNANucleotideName { get; set; }

        string DNANucleotideSymbol { get; set; }

        string DNANucleotideFormula { get; set; }

        E_ITEMTYPE DNANucleotideType { get; set; }
    }

    /// <summary>A point mutation (one amino acid replaced by another) of the chemistry data dictionary.</summary>
    public interface IDNAPointMutation
    {
        string FromAA { get; set; }

        string ToAA { get; set; }

        E_ITEMTYPE DNAMutationType { get; set; }
    }

    /// <summary>A chemical element of the chemistry data dictionary.</summary>
    public interface IElement
    {
        string ElementName { get; set; }

        string ElementSymbol { get; set; }

        double ElementAvgMass { get; set; }

        double ElementMonoMass { get; set; }

        double ElementApexMass { get; set; }

        E_ITEMTYPE ElemetType { get; set; }
    }

    /// <summary>The most copies of a modification an intact protein may carry.</summary>
    public interface IIntactProteinModification
    {
        string ModName { get; set; }

        int MaxLimit { get; set; }
    }

    /// <summary>A cross-link of the chemistry data dictionary.</summary>
    public interface ILink
    {
        string LinkName { get; set; }

        string LinkLossFormula { get; set; }

        string LinkGainFormula { get; set; }

        string LinkSpecificity { get; set; }

        double LinkDeltaMass { get; set; }

        double LinkDeltaAvgMass { get; set; }

        E_ITEMTYPE LinkType { get; set; }
    }

    /// <summary>A modification of the chemistry data dictionary.</summary>
    public interface IModification
    {
        Modification Clone();

        bool Migrate { get; }

        string ModificationName { get; set; }

        string ModificationLossFormula { get; set; }

        string ModificationGainFormula { get; set; }

        string ModificationSpecificity { get; set; }

        double ModificationDeltaMass { get; set; }

        double ModificationDeltaAvgMass { get; set; }

        E_ITEMTYPE ModificationType { get; set; }

        bool ModificationNGlycoConsensus { get; set; }

        string ConsensusSequenceRegularExpression { get; set; }
    }

    /// <summary>A named set of modifications of the chemistry data dictionary.</summary>
    public interface IModificationProfile
    {
        ModificationProfile Clone();

        Guid ModificationProfileID { get; set; }

        string ModificationProfileName { get; set; }

        string[] ModificationNames { get; set; }

        E_ITEMTYPE ModificationProfileType { get; set; }
    }

    /// <summary>A category of modifications of the chemistry data dictionary.</summary>
    public interface IModificationCategory
    {
        ModificationCategory Clone();

        string ModificationCategoryName { get; set; }

        int DisplayOrder { get; set; }

        string[] ModificationNames { get; set; }
    }

    /// <summary>The most predicted modifications of a protein and of a protein digest.</summary>
    public interface IPredictedModificationMaxLimit
    {
        int ProteinMaxLimit { get; set; }

        int ProteinDigestMaxLimit { get; set; }
    }

    /// <summary>An RNA nucleotide of the chemistry data dictionary.</summary>
    public interface IRNANucleotide
    {
        string RNANucleotideName { get; set; }

        string RNANucleotideSymbol { get; set; }

        string RNANucleotideFormula { get; set; }

        E_ITEMTYPE RNANucleotideType { get; set; }
    }

    /// <summary>A digestion reagent of the chemistry data dictionary.</summary>
    public interface IReagent
    {
        string ReagentName { get; set; }

        string ReagentCleavageRule { get; set; }

        string ReagentNGainFormula { get; set; }

        string ReagentCGainFormula { get; set; }

        string ReagentNLossFormula { get; set; }

        string ReagentCLossFormula { get; set; }

        E_ITEMTYPE ReagentType { get; set; }
    }
}
