using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The chemistry data dictionary: amino acids, nucleotides, modifications, cross-links,
    /// digestion reagents, modification profiles and categories, and the masses of formulas and
    /// sequences built from them. Items are looked up by name (amino acids and nucleotides by
    /// their one-letter symbol; "^" and "$" stand for the N and C terminus).
    /// </summary>
    public interface IChemDataDictionary
    {
        /// <summary>
        /// The dictionary as a data set whose tables are keyed by name (AminoAcidTable by
        /// SymbolSingleLetter, ModificationTable, LinkTable and ReagentTable by Name), so that
        /// Rows.Find works; ModAATable lists each modification's residues (ModName,
        /// AASymbolSingleLetter).
        /// </summary>
        DataSet GetDataDictionary();

        IAminoAcid GetAminoAcid(string symbol);

        /// <summary>The amino acids, without the two terminus entries.</summary>
        IAminoAcid[] GetAllAminoAcid();

        /// <summary>The amino acids with the N- and C-terminus entries.</summary>
        IAminoAcid[] GetAllAminoAcidNCTerm();

        IDNANucleotide GetDNANucleotide(string symbol);

        /// <summary>The DNA nucleotides, without the two terminus entries.</summary>
        IDNANucleotide[] GetAllDNANucleotideNoNCTerm();

        IDNAPointMutation[] GetAllDNAMutation();

        IModification GetModification(string name);

        IModification[] GetAllModification();

        /// <summary>The modifications that belong to no category.</summary>
        IEnumerable<IModification> GetAllUncategorizedModifications();

        /// <summary>Names of the modifications whose specificity holds the given residue symbol.</summary>
        string[] GetModsOfAA(string symbol);

        /// <summary>Adds a modification; throws ArgumentException when the name is taken.</summary>
        void AddModification(IModification modification);

        /// <summary>Replaces the named modification (which may be renamed) by the given one.</summary>
        void ModifyModification(string name, IModification modification);

        void DeleteModification(string name);

        ILink GetLink(string name);

        ILink[] GetAllLink();

        /// <summary>Adds a link; throws ArgumentException when the name is taken.</summary>
        void AddLink(ILink link);

        void ModifyLink(string name, ILink link);

        void DeleteLink(string name);

        IReagent GetReagent(string name);

        IReagent[] GetAllReagent();

        /// <summary>Adds a reagent; throws ArgumentException when the name is taken.</summary>
        void AddReagent(IReagent reagent);

        void ModifyReagent(string name, IReagent reagent);

        void DeleteReagent(string name);

        IModificationProfile GetModificationProfile(Guid id);

        IModificationProfile GetModificationProfile(string name);

        IModificationProfile[] GetAllModificationProfiles();

        void AddModificationProfile(IModificationProfile profile);

        /// <summary>Replaces the profile of the same ID.</summary>
        void ModifyModificationProfile(IModificationProfile profile);

        void DeleteModificationProfile(Guid id);

        IModificationCategory GetModificationCategory(string name);

        IModificationCategory[] GetAllModificationCategories();

        /// <summary>Replaces the category of the same name.</summary>
        void ModifyModificationCategory(IModificationCategory category);

        /// <summary>Names of the categories that hold the modification.</summary>
        IEnumerable<string> GetAllCategoriesForModification(string modificationName);

        /// <summary>Takes the modification out of every category.</summary>
        void UncategorizeModification(string modificationName);

        IIntactProteinModification[] GetAllIntactProteinModification();

        /// <summary>Names of the modifications of the sample artifacts category.</summary>
        string[] GetAllSampleArtifacts();

        /// <summary>Names of the Fmoc protecting group modifications.</summary>
        string[] GetAllFmoc();

        /// <summary>Names of the t-Boc protecting group modifications.</summary>
        string[] GetAllTboc();

        IPredictedModificationMaxLimit GetPredictedModificationMaxLimit();

        /// <summary>
        /// Monoisotopic, average and most abundant mass of a formula ("C2H3NO", "HPO3"); false,
        /// with zero masses, when the formula cannot be read. An empty formula weighs nothing.
        /// </summary>
        bool GetFormulaMass(string formula, out double monoisotopicMass, out double averageMass, out double mostAbundantMass);

        /// <summary>
        /// The mass change of a loss and a gain formula: mass(gain) - mass(loss); false, with zero
        /// masses, when a formula cannot be read.
        /// </summary>
        bool ComputeDeltaMass(string lossFormula, string gainFormula, out double monoisotopicMass, out double averageMass, out double mostAbundantMass);

        /// <summary>
        /// The formula of the residues of the given chains (nucleotides for an oligonucleotide,
        /// else amino acids), with the N- and C-terminus groups of each chain when includeTermini
        /// is set; false, with an empty formula, when a symbol is not in the dictionary.
        /// </summary>
        bool GetSequenceFormula(SequenceType sequenceType, string[] sequences, bool includeTermini, out string formula);

        /// <summary>
        /// Whether the formula reads as elements and counts; otherwise the unknown parts and where
        /// they start.
        /// </summary>
        bool ValidateParseFormula(string formula, out string[] invalidElements, out int[] invalidElementIndexes);

        /// <summary>The element counts of a formula, keyed by element symbol.</summary>
        void GetElementCountsList(string formula, out SortedList elementCounts);

        /// <summary>Adds the counts to the list (made when null).</summary>
        void AddElementCountsList(ref SortedList elementCounts, SortedList addedCounts);

        /// <summary>Takes the counts from the list (made when null); an element that reaches zero is removed.</summary>
        void SubtractElementCountsList(ref SortedList elementCounts, SortedList subtractedCounts);

        /// <summary>Copies this dictionary into the target, made when null.</summary>
        void CopyTo(ref IChemDataDictionary target);

        /// <summary>Makes this dictionary a copy of the source.</summary>
        void CopyFrom(IChemDataDictionary source);

        /// <summary>Writes the user's own (custom) items to the custom dictionary file.</summary>
        void SaveCustomDataDictionary();
    }

    /// <summary>
    /// The program's one chemistry data dictionary, read from the files on first use.
    /// </summary>
    public static class ChemDataDictionaryStore
    {
        private static readonly object s_lock = new object();
        private static ChemDataDictionary s_dictionary;

        public static ChemDataDictionary Dictionary
        {
            get
            {
                lock (s_lock)
                {
                    if (s_dictionary == null)
                    {
                        s_dictionary = new ChemDataDictionary();
                    }
                    return s_dictionary;
                }
            }
        }
    }
}
