/*
 * Searches a protein sequence definition either for exact occurrences of a residue string or for
 * subsequences whose mass matches given m/z values, and returns the hits as a DataSet.
 * MatchMassSubSequence rebuilds the per-residue mass tables, then sends the request to MatchMass
 * or MatchSubSequence depending on SearchMass. Both build a hit list keyed by ResultAttribute
 * values, which CoreUtilities.CreateDataSet turns into a table. The text search takes hit masses
 * from the residue tables and modification labels from FindModifcation. The mass search converts
 * each m/z to a neutral mass by ion type and charge, matches through PeptideMatch.MatchDigest, and
 * converts matched masses back to m/z.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.BioinformaticsToolKit.Core;
using Agilent.ProteinTools.PeptideServer;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The residue mass tables are instance fields cleared and refilled by every
    /// MatchMassSubSequence call, so searches on one instance share that state.
    /// </summary>
    public class MassSubsequenceSearch : IMassSubSequenceSearch
    {
        #region Member Variables(Private)

        /// <summary>
        /// Mass applied per unit of charge between m/z and neutral mass: subtracted for each
        /// positive charge and added for each negative charge when going to neutral.
        /// </summary>
        private const double MassProton = 1.0073;
        /// <summary>
        /// Returns null when either argument is null. GetAAMasses has to run first because
        /// GetFragmentMass reads the tables it fills. SearchMass true selects the mass search;
        /// false selects the text search.
        /// </summary>
        public DataSet MatchMassSubSequence(IPSetSequenceDefinition seqDef, IPSetSubSequenceSearch pSetSubsequence)
        {
            if (seqDef != null && pSetSubsequence != null)
            {
                GetAAMasses();

                MassSubsequenceSearchHitList massSequenceSearchHitList;
                if (pSetSubsequence.SearchMass)
                {
                    // Search Mass only
                    massSequenceSearchHitList = MassSubsequenceSearch.MatchMass(seqDef, pSetSubsequence);
                }
                else
                {
                    // Search Subsequence only
                    massSequenceSearchHitList = MatchSubSequence(seqDef, pSetSubsequence);
                }
                return CoreUtilities.CreateDataSet("MassSubsequenceSearch", massSequenceSearchHitList);
            }
            else
                return null;
        }

        /// <summary>
        /// Slides a window of the query's length along each chain and records every ordinal match,
        /// overlapping ones included: searching AA in AAA gives hits at 1-2 and 2-3. Positions are
        /// 1-based and inclusive, the chain index follows ChainSequences order, and an empty query
        /// yields an empty list.
        /// </summary>
        private MassSubsequenceSearchHitList MatchSubSequence(IPSetSequenceDefinition seqDef, IPSetSubSequenceSearch pSetSubsequence)
        {
            MassSubsequenceSearchHitList massMatchSeqHitList = new MassSubsequenceSearchHitList(); ;
            MassSubsequenceSearchHit massMatchSeqHit = new MassSubsequenceSearchHit(); ;
            int seqLength = int.MinValue;
            int seqFragLen = int.MinValue;
            int beginPosition = 0;

            string seqFragment = string.Empty;
            long matchId = 1;
            int chainIndex = -1;
            string chainName = string.Empty;
            string modifications = string.Empty;

            string seqToFind = pSetSubsequence.SubSequenceToSearch;
            seqLength = seqToFind.Length;
            if (seqLength != 0)
            {
                foreach (string chain in seqDef.ChainSequences)
                {
                    beginPosition = 0;
                    chainIndex = chainIndex + 1;
                    // The chain name is the Chains entry up to its first ':', read at the same
                    // index as the sequence, so Chains needs an entry for each sequence.
                    chainName = seqDef.Chains[chainIndex].Split(new char[] { ':' })[0];
                    seqFragLen = chain.Length;

                    // A chain shorter than the query cannot contain it and is skipped.
                    if (seqFragLen < seqLength)
                    {
                        continue;
                    }
                    for (; beginPosition < seqFragLen; beginPosition++)
                    {
                        // Windows that would run past the chain end are skipped, so the last start
                        // tried is seqFragLen - seqLength.
                        if ((beginPosition + seqLength) > seqFragLen)
                        {
                            continue;
                        }
                        seqFragment = chain.Substring(beginPosition, seqLength);

                        if (string.CompareOrdinal(seqToFind, seqFragment) == 0)
                        {
                            massMatchSeqHit = new MassSubsequenceSearchHit();
                            massMatchSeqHit.ValueDictionary[ResultAttribute.Compound_ID] = matchId++;
                            // The reported mass is the plain sum of per-residue values from the
                            // chosen table, and letters missing from it add nothing. Charge is
                            // fixed at 1 and deviation at 0 because this is an exact text match.
                            massMatchSeqHit.ValueDictionary[ResultAttribute.MeasuredMZ] = GetFragmentMass(seqFragment, pSetSubsequence.MassType);
                            massMatchSeqHit.ValueDictionary[ResultAttribute.Subsequence] = seqFragment;
                            massMatchSeqHit.ValueDictionary[ResultAttribute.PositionFrom] = beginPosition + 1;
                            massMatchSeqHit.ValueDictionary[ResultAttribute.PositionTo] = beginPosition + seqLength;
                            massMatchSeqHit.ValueDictionary[ResultAttribute.Charge] = 1;
                            massMatchSeqHit.ValueDictionary[ResultAttribute.Deviation] = 0.0;
                            massMatchSeqHit.ValueDictionary[ResultAttribute.ChainId] = chainIndex;
                            massMatchSeqHit.ValueDictionary[ResultAttribute.ChainName] = chainName;
                            
                            // Find modifcations if present.
                            modifications = FindModifcation(seqDef, beginPosition + 1, beginPosition + seqLength);

                            // Modifications are matched to the hit by position alone, without
                            // comparing chains, so every modification whose position falls between
                            // PositionFrom and PositionTo is listed.
                            massMatchSeqHit.ValueDictionary[ResultAttribute.Modifications] = modifications.ToString();
                            massMatchSeqHitList.Add(massMatchSeqHit as IResultAttributes);
                        }
                    }
                }
            }
            return massMatchSeqHitList;
        }

        /// <summary>
        /// Returns the indexes, in list order, of modifications whose position lies within
        /// startPos..endPos inclusive. Each Position has its first character dropped and the rest
        /// parsed as an integer; text that does not parse makes Convert.ToInt32 throw.
        /// </summary>
        private List<int> IsModificationPresentAt(int startPos, int endPos, ICoreList<PSetSequenceModification> modList)
        {
            int modLength = modList.Count;
            List<int> intList = new List<int>();

            for (int i = 0; i < modLength; i++)
            {
                string position = modList[i].Position;
                int modPosition = Convert.ToInt32(position.Remove(0, 1)); // Remove the first character

                if ((startPos <= modPosition) && (endPos >= modPosition))
                {
                    // Found the index of the modification
                    intList.Add(i);
                }
            }

            return intList;
        }

        /// <summary>
        /// Builds a label such as Name(Position),Name(Position) for the modifications in the range,
        /// with the trailing comma removed; returns an empty string when none fall inside.
        /// </summary>
        private string FindModifcation(IPSetSequenceDefinition seqDef, int startIndex, int endIndex)
        {
            ICoreList<PSetSequenceModification> modifications = seqDef.GetSequenceModifications<PSetSequenceModification>();
            StringBuilder strModification = new StringBuilder();

            List<int> modifiedIndex = IsModificationPresentAt(startIndex, endIndex, modifications);

            if (modifiedIndex.Count > 0) // Found modifications
            {
                foreach (int i in modifiedIndex)
                {
                    strModification.Append(modifications[i].ModificationName);
                    strModification.Append("(");
                    strModification.Append(modifications[i].Position);
                    strModification.Append(")");
                    strModification.Append(",");
                }
                if (strModification.ToString() != string.Empty)
                {
                    strModification = strModification.Remove(strModification.Length - 1, 1);
                }

            }
            return strModification.ToString();
        }

        /// <summary>
        /// Turns each input m/z into a neutral mass using a signed charge and asks MatchDigest for
        /// matching subsequences on both the forward and reverse match sets. Matches without a
        /// location are dropped, and each remaining match becomes one hit built from its first
        /// location.
        /// </summary>
        private static MassSubsequenceSearchHitList MatchMass(IPSetSequenceDefinition psetSeqDef, IPSetSubSequenceSearch pSetSubsequence)
        {
            double n_z;

            // Y ions use the positive charge state, B ions the negative one, and any other ion
            // type uses 0, which treats the inputs as neutral masses.
            switch (pSetSubsequence.IonType)
            {
                case IonType.Yion:
                    n_z = (double)pSetSubsequence.ChargeState;
                    break;
                case IonType.Bion:
                    n_z = -(double)pSetSubsequence.ChargeState;
                    break;
                default:
                    n_z = 0.0;
                    break;
            }

            // Mass
            CompoundInformation[] compounds = new CompoundInformation[pSetSubsequence.MassToSearch.Count];
            // Largest raw input value, not the neutral mass; since it starts at 0, it stays 0 when
            // no input is positive. It is passed on to MatchDigest.
            double maximumInput = 0;

            for (int j = 0; j < pSetSubsequence.MassToSearch.Count; j++)
            {
                double mass = pSetSubsequence.MassToSearch[j];
                if (mass > maximumInput)
                {
                    maximumInput = mass;
                }

                // X_neutral
                CompoundInformation compound = new CompoundInformation();
                // Example: m/z 500.5 at charge 2 gives 1001 - 2.0146 = 998.9854; as a B ion
                // (charge -2) it gives 1001 + 2.0146 = 1003.0146. The same value also fills the
                // average mass.
                compound.CompoundMonoMass = ConvertMZToNeutralMass(mass, n_z);
                compound.CompoundAvgMass = compound.CompoundMonoMass;

                compounds[j] = compound;
            }

            // Specify the MS peak picking window.
            MatchParameters parameters = new MatchParameters();
            parameters.WindowType = pSetSubsequence.WindowType;
            // Absolute windows take the tolerance in Da; any other window type takes the relative
            // tolerance.
            parameters.Window = (pSetSubsequence.WindowType == E_MASSWINDOWTYPE.Absolute)
                                    ? pSetSubsequence.MassToleranceDa
                                    : pSetSubsequence.MassTolerance;

            foreach (CompoundInformation compound in compounds)
            {
                // Mass types other than mono or average leave AlgorithmName unset.
                if (pSetSubsequence.MassType == MassType.MonoMass)
                {
                    compound.AlgorithmName = "MFE";
                }
                else if (pSetSubsequence.MassType == MassType.AverageMass)
                {
                    compound.AlgorithmName = PeptideMatch.LARGE_MFE;
                }
            }

            SequenceInformation seqInfo = SequenceMatcher.ConvertPSetSeqDefToSeqInfo(psetSeqDef);
            // Matching runs with a single Nonspecific reagent on the converted definition.
            seqInfo.Reagents = new string[] { "Nonspecific" };

            MatchSetCollection matchSetCollection = new MatchSetCollection();
            matchSetCollection.Add(E_MATCH_MASS_SETS.Forward);
            matchSetCollection.Add(E_MATCH_MASS_SETS.Reverse);

            DigestMatchInformationCollection digestMatchInfoCollection = new PeptideMatch().MatchDigest(
                seqInfo, compounds, parameters, matchSetCollection, seqInfo.ProteinDigestPredictedMods, maximumInput);

            // Remove the hits which have no locattions. Enumerator does not support remove, hence this workaround.
            DigestMatchInformationCollection noLocationHits = new DigestMatchInformationCollection();
            foreach (DigestMatchInformation dmi in digestMatchInfoCollection)
            {
                if (dmi.Locations.Count == 0)
                {
                    noLocationHits.Add(dmi);
                }
            }
            foreach (DigestMatchInformation dmi in noLocationHits)
            {
                digestMatchInfoCollection.Remove(dmi);
            }

            MassSubsequenceSearchHitList massMatchSeqHitsList = new MassSubsequenceSearchHitList();
            long matchId = 1;
            string chainName = string.Empty;

            foreach (DigestMatchInformation digestMatch in digestMatchInfoCollection)
            {
                MassSubsequenceSearchHit massMatchSeqHit = new MassSubsequenceSearchHit();
                massMatchSeqHit.ValueDictionary[ResultAttribute.Compound_ID] = matchId++;
                // Converting back to m/z reverses ConvertMZToNeutralMass with the same charge, so
                // MeasuredMZ is on the same scale as the input.
                massMatchSeqHit.ValueDictionary[ResultAttribute.MeasuredMZ] = ConvertNeutralMassToMZ(digestMatch.TheoreticalMass, n_z);
                // Only the first location of each match is reported, even when the match has
                // several.
                massMatchSeqHit.ValueDictionary[ResultAttribute.Subsequence] = digestMatch.Locations[0].SubSequence;
                massMatchSeqHit.ValueDictionary[ResultAttribute.PositionFrom] = digestMatch.Locations[0].SeqStartPosition;
                massMatchSeqHit.ValueDictionary[ResultAttribute.PositionTo] = digestMatch.Locations[0].SeqEndPosition;
                // Charge is the signed value, so B-ion hits show a negative charge and other ion
                // types show 0.
                massMatchSeqHit.ValueDictionary[ResultAttribute.Charge] = n_z;
                // Deviation in parts per million of the measured mass: theoretical 1000.01 against
                // measured 1000.00 gives 10.
                massMatchSeqHit.ValueDictionary[ResultAttribute.Deviation] = 1000000 * (digestMatch.TheoreticalMass - digestMatch.MeasuredMass) / digestMatch.MeasuredMass;

                // Chain names
                 chainName = digestMatch.Locations[0].ChainName;

                // ChainId is set only when a Chains entry equals the location's chain name
                // exactly. With repeated names, the last one wins; with no equal entry, it is
                // never set.
                for (int index = 0; index < psetSeqDef.Chains.Count; index++)
                {
                    if (psetSeqDef.Chains[index] == chainName)
                    {
                        massMatchSeqHit.ValueDictionary[ResultAttribute.ChainId] = index;
                    }
                }
                massMatchSeqHit.ValueDictionary[ResultAttribute.ChainName] = chainName;

                List<string> modifications = new List<string>();
                // Modifications
                modifications.AddRange(digestMatch.Modifications.Cast<SequenceModification>().Select(mod => mod.ModificationName + "(" + mod.ModificationPosition + ")"));

                // Links
                modifications.AddRange(digestMatch.Links.Cast<SequenceLinks>().Select(link => link.LinkName + "(" + link.LinkStartPosition + "-" + link.LinkEndPosition + ")"));

                // Modification labels come first, then link labels as name(start-end), all joined
                // with '; '.
                massMatchSeqHit.ValueDictionary[ResultAttribute.Modifications] = CreateDelimiterSeparatedString(modifications, "; ");

                massMatchSeqHitsList.Add(massMatchSeqHit);
            }
            return massMatchSeqHitsList;
        }

        /// <summary>
        /// Puts the delimiter between items only: [a, b] gives "a; b", a single item gives itself,
        /// and an empty list gives an empty string.
        /// </summary>
        private static string CreateDelimiterSeparatedString(List<string> strings, string delimiter)
        {
            string delimitedString = "";
            for (int i = 0; i < strings.Count; i++)
            {
                if (i > 0)
                    delimitedString += delimiter;
                delimitedString += strings[i];
            }
            return delimitedString;
        }

        /// <summary>
        /// Inverse of ConvertMZToNeutralMass for the same signed charge: 998.9854 at charge 2 gives
        /// (998.9854 + 2.0146) / 2 = 500.5. Charge 0 returns the mass unchanged.
        /// </summary>
        private static double ConvertNeutralMassToMZ(double neutralMass, double z)
        {
            if (z == 0)
            {
                return neutralMass;
            }
            else
            {
                return (neutralMass + (z * MassProton)) / Math.Abs(z);
            }
        }

        /// <summary>
        /// Multiplies by the charge magnitude, then takes off one MassProton per positive charge or
        /// adds one per negative charge. Charge 0 returns the input unchanged.
        /// </summary>
        private static double ConvertMZToNeutralMass(double mz, double z)
        {
            if (z == 0)
            {
                return mz;
            }
            else
            {
                return (mz * Math.Abs(z)) - (z * MassProton);
            }
        }

        /// <summary>
        /// Sums the table value for each letter of the fragment. Letters not in the table, and mass
        /// types other than average or mono, contribute 0, so an empty fragment gives 0.
        /// </summary>
        private double GetFragmentMass(string sequenceFragment, MassType massType)
        {
            double sfmass = 0.0;
            double tempValue = 0;
            char currChar;
            foreach (var ch in sequenceFragment)
            {
                currChar = ch;
                if (massType == MassType.AverageMass)
                {
                    if (dictAverageMass.TryGetValue(currChar, out tempValue))
                        sfmass += tempValue;
                }

                else if (massType == MassType.MonoMass)
                {
                    if (dictMIMass.TryGetValue(currChar, out tempValue))
                        sfmass += tempValue;
                }
            }
            return sfmass;
        }

        /// <summary>
        /// Refills both tables from the chemistry dictionary, keyed by the first character of each
        /// amino acid's single-letter symbol, and stores the absolute mono and average delta
        /// masses. Dictionary.Add throws if two amino acids share that first character, and the
        /// cast throws for any entry that is not an AminoAcid.
        /// </summary>
        private void GetAAMasses()
        {
            double deltaAveMass = 0.0;
            double deltaMonoMass = 0.0;
            double deltaExtMass = 0.0;
            string modAminoAcid = "";
            IChemDataDictionary chemDic = ChemDataDictionaryStore.Dictionary;
            IAminoAcid[] aminodata = chemDic.GetAllAminoAcid();
            AminoAcid skimaminodata;
            dictAverageMass.Clear();
            dictMIMass.Clear();
            foreach (IAminoAcid aminoacid in aminodata)
            {
                skimaminodata = (AminoAcid)aminoacid;
                bool ok = chemDic.ComputeDeltaMass(skimaminodata.AminoAcidFormula, modAminoAcid, out deltaMonoMass, out deltaAveMass, out deltaExtMass);
                dictAverageMass.Add(skimaminodata.AminoAcidSingleLetterSymbol[0], Math.Abs(deltaAveMass));
                dictMIMass.Add(skimaminodata.AminoAcidSingleLetterSymbol[0], Math.Abs(deltaMonoMass));
            }
        }

        /// <summary>
        /// Average residue masses by symbol letter, filled by GetAAMasses and read by
        /// GetFragmentMass.
        /// </summary>
        private Dictionary<char, double> dictAverageMass = new Dictionary<char, double>();

        /// <summary>
        /// Monoisotopic residue masses by symbol letter, filled by GetAAMasses and read by
        /// GetFragmentMass.
        /// </summary>
        private Dictionary<char, double> dictMIMass = new Dictionary<char, double>();
        #endregion

    }
}
