#define TRACE

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{

    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
    {
        protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

        public static String MAXENT_DECONVOLUTION = "Maximum Entropy Deconvolution";
        public static String PMOD_DECONVOLUTION = "Peak Modeling Deconvolution";
        // MAXENT_DECONVOLUTION is now named PMOD_DECONVOLUTION, but for
        // backwards compatibility we still need to check also for MAXENT_DECONVOLUTION_OLDNAME
        public static String MAXENT_DECONVOLUTION_OLDNAME = "MaxEnt Deconvolution";
        public static String LARGE_MFE = "Large Molecular Feature Extractor";

        private static String MODIFICATION_PYROGLU_STRING = "pyroGlu";

        /// <summary>
        /// This runs only for matches that have an MS/MS spectrum, no links and at least one
        /// predicted mod. Such a match is replaced by one copy per placement that
        /// ModificationAssigner returns. A match with no placements is left in the list unchanged.
        /// </summary>
        private void LocatePredictModsByMSMSMatchForSynPep(ref SyntheticMatchInformationCollection arrArtifactMatchList,
                                                       MatchParameters matchParams)
        {
            System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                #region input validation
                // Null arguments are logged and then rethrown as ArgumentNullException.
                if (arrArtifactMatchList == null || matchParams == null)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - LocatePredictModsByMSMSMatchForSynPep input argument is null");
                    throw new ArgumentNullException("Error - LocatePredictModsByMSMSMatchForSynPep input argument is null");
                }
                #endregion

                SyntheticMatchInformationCollection extendMatchSet = new SyntheticMatchInformationCollection();
                SyntheticMatchInformationCollection removeMatchSet = new SyntheticMatchInformationCollection();

                IChemDataDictionary biology = PeptideMatch._dataDictionary;

                foreach (SyntheticMatchInformation thisMatch in arrArtifactMatchList)
                {
                    if (thisMatch.cpdMSMSSpectra != null)
                    {
                        if (thisMatch.Links.Count > 0)
                        {
                            Trace.WriteLineIf(ts.TraceError, "Error - LocatePredictModsByMSMSMatchForSynPep not support links for MSMS sequence matching.");
                        }
                        else
                        {
                            #region internal vars
                            bool hasNTerminus = false;
                            bool hasCTerminus = false;
                            // Only the first synthetic location's subsequence is used for placing
                            // mods, even when the match has several locations.
                            string subSequence = thisMatch.SyntheticLocations[0].SubSequence;
                            int numExtendedBefore = extendMatchSet.Count;
                            #endregion

                            SequenceModificationCollection predModifications = thisMatch.PredictedModificationCollection;
                            int numPredMod = predModifications.Count;
                            if (numPredMod > 0)
                            {
                                #region generate predicated modificaiton list
                                MSMSPredictedModification[] predMod = new MSMSPredictedModification[numPredMod];
                                for (int pm = 0; pm < numPredMod; pm++)
                                {
                                    SequenceModification temp = predModifications[pm];
                                    char[] aaSpecificitiesOfMod = biology.GetModification(temp.ModificationName).ModificationSpecificity.ToCharArray();
                                    predMod[pm] = new MSMSPredictedModification(temp.ModificationName, aaSpecificitiesOfMod);
                                }
                                #endregion

                                #region generate known modification sites
                                List<Int16> knownModStart = new List<Int16>();

                                foreach (SequenceModification thisOriSyn in thisMatch.Modifications)
                                {
                                    string posTemp = thisOriSyn.ModificationPosition;
                                    // Positions look like one chain letter followed by a residue
                                    // number, '^' for the N-terminus or '$' for the C-terminus.
                                    // Substring(1) drops the letter, and Convert.ToInt32 throws if
                                    // the remainder is anything else.
                                    posTemp = posTemp.Substring(1);
                                    if ((posTemp != "$") && (posTemp != "^"))
                                    {
                                        int mzPos = Convert.ToInt32(posTemp);
                                        knownModStart.Add((Int16)mzPos);
                                    }
                                    else
                                    {
                                        if (posTemp == "^")
                                        {
                                            hasNTerminus = true;
                                        }
                                        else
                                        {
                                            hasCTerminus = true;
                                        }
                                    }
                                }
                                #endregion

                                #region see if sub sequence has predicted modified residues
                                ModificationAssigner predAssigner = new ModificationAssigner(predMod);
                                // Each assignment holds one position per predicted mod, in the
                                // same order as predModifications.
                                IList<IList<Int16>> predAssigns = predAssigner.GetAssignments(subSequence.ToCharArray(), knownModStart, hasNTerminus, hasCTerminus);
                                #endregion

                                #region generate results with predicted modifications
                                for (int asgnNum = 0; asgnNum < predAssigns.Count; asgnNum++)
                                {
                                    #region generate syntheticmatchinfo for each prediction
                                    IList<Int16> thisAssignMod = predAssigns[asgnNum];
                                    SyntheticMatchInformation curNewPred = new SyntheticMatchInformation();
                                    foreach (SyntheticSeqLocation thisLoc in thisMatch.SyntheticLocations)
                                    {
                                        SyntheticSeqLocation newLoc = new SyntheticSeqLocation();
                                        newLoc.ChainName = thisLoc.ChainName;
                                        newLoc.SubSequence = thisLoc.SubSequence;
                                        curNewPred.SyntheticLocations.Add(newLoc);
                                    }
                                    foreach (SequenceModification thisOriSyn in thisMatch.Modifications)
                                    {
                                        SequenceModification newModif = new SequenceModification();
                                        newModif.ModificationName = thisOriSyn.ModificationName;
                                        newModif.ModificationPosition = thisOriSyn.ModificationPosition;
                                        newModif.IsVariableModification = thisOriSyn.IsVariableModification;
                                        curNewPred.Modifications.Add(newModif);
                                    }
                                    foreach (SequenceLinks thisOriLink in thisMatch.Links)
                                    {
                                        SequenceLinks newLink = new SequenceLinks();
                                        newLink.LinkName = thisOriLink.LinkName;
                                        newLink.LinkStartPosition = thisOriLink.LinkStartPosition;
                                        newLink.LinkEndPosition = thisOriLink.LinkEndPosition;
                                        curNewPred.Links.Add(newLink);
                                    }

                                    foreach (BioMatchMsMsDetails thisMsMsDetails in thisMatch.BioMatchMsMsDetails)
                                    {
                                        BioMatchMsMsDetails newMsMsDetails = new BioMatchMsMsDetails();
                                        newMsMsDetails.BioMSMSScore = thisMsMsDetails.BioMSMSScore;
                                        newMsMsDetails.MatchedIonScore = thisMsMsDetails.MatchedIonScore;
                                        newMsMsDetails.SPI = thisMsMsDetails.SPI;
                                        newMsMsDetails.BIonCount = thisMsMsDetails.BIonCount;
                                        newMsMsDetails.CollisionEnergy = thisMsMsDetails.CollisionEnergy;
                                        newMsMsDetails.FragmentorVoltage = thisMsMsDetails.FragmentorVoltage;
                                        newMsMsDetails.PrecursorMZ = thisMsMsDetails.PrecursorMZ;
                                        newMsMsDetails.PrecursorTargetedMZ = thisMsMsDetails.PrecursorTargetedMZ;
                                        newMsMsDetails.PrecursorZ = thisMsMsDetails.PrecursorZ;
                                        newMsMsDetails.YIonCount = thisMsMsDetails.YIonCount;

                                        foreach (BioMatchProductIon thisSpectralFragment in thisMsMsDetails.Fragments)
                                        {
                                            BioMatchProductIon newSpectralFragment = new BioMatchProductIon(_emptyBioMatchProductIon);
                                            newSpectralFragment.AAonCTerm = thisSpectralFragment.AAonCTerm;
                                            newSpectralFragment.AAonNTerm = thisSpectralFragment.AAonNTerm;
                                            newSpectralFragment.ProductIonMeasuredAbundance = thisSpectralFragment.ProductIonMeasuredAbundance;
                                            newSpectralFragment.ProductIonMeasuredMZ = thisSpectralFragment.ProductIonMeasuredMZ;
                                            newSpectralFragment.ProductIonMZ = thisSpectralFragment.ProductIonMZ;
                                            newSpectralFragment.ProductIonName = thisSpectralFragment.ProductIonName;
                                            newSpectralFragment.ProductIonSequence = thisSpectralFragment.ProductIonSequence;
                                            newSpectralFragment.ProductIonZ = thisSpectralFragment.ProductIonZ;
                                            newMsMsDetails.Fragments.Add(newSpectralFragment);
                                        }
                                        curNewPred.BioMatchMsMsDetails.Add(newMsMsDetails);
                                    }
                                    curNewPred.AreaAbundance = thisMatch.AreaAbundance;
                                    curNewPred.cpdMSMSSpectra = thisMatch.cpdMSMSSpectra;
                                    curNewPred.Description = thisMatch.Description;
                                    curNewPred.DeltaPPM = thisMatch.DeltaPPM;
                                    curNewPred.MeasuredMass = thisMatch.MeasuredMass;
                                    curNewPred.RetentionTime = thisMatch.RetentionTime;
                                    curNewPred.RetentionTimePeakWidth = thisMatch.RetentionTimePeakWidth;
                                    curNewPred.TheoreticalMass = thisMatch.TheoreticalMass;
                                    curNewPred.PredictedModification = thisMatch.PredictedModification;
                                    curNewPred.PredictedModificationCollection = new SequenceModificationCollection();
                                    foreach (SequenceModification predModCode in thisMatch.PredictedModificationCollection)
                                    {
                                        SequenceModification predModA = new SequenceModification();
                                        predModA.ModificationName = predModCode.ModificationName;
                                        predModA.IsVariableModification = predModCode.IsVariableModification;
                                        curNewPred.PredictedModificationCollection.Add(predModA);
                                    }

                                    // An assigned position of -1 means N-terminus and -2 means
                                    // C-terminus. Any other value is a zero-based index turned
                                    // into a one-based residue number, so index 0 on chain A
                                    // becomes "A1". The chain letter always comes from the first
                                    // location.
                                    for (int pm = 0; pm < numPredMod; pm++)
                                    {
                                        curNewPred.PredictedModificationCollection[pm].ModificationName = thisMatch.PredictedModificationCollection[pm].ModificationName;
                                        String chainTemp = curNewPred.SyntheticLocations[0].ChainName.Substring(0, 1);
                                        String newPos = "";
                                        if (thisAssignMod[pm] == -1)
                                        {
                                            newPos = chainTemp + "^";
                                        }
                                        else if (thisAssignMod[pm] == -2)
                                        {
                                            newPos = chainTemp + "$";
                                        }
                                        else
                                        {
                                            int ntAdjust = thisAssignMod[pm] + 1;
                                            newPos = chainTemp + ntAdjust.ToString();
                                        }
                                        curNewPred.PredictedModificationCollection[pm].ModificationPosition = newPos;
                                        // The positions are appended to the copied
                                        // PredictedModification text in mod order.
                                        curNewPred.PredictedModification = curNewPred.PredictedModification + newPos;
                                    }
                                    extendMatchSet.Add(curNewPred);
                                    #endregion
                                }
                                #endregion
                            }
                            // Comparing with the count before this match shows whether this
                            // particular match produced any copies.
                            if (extendMatchSet.Count > numExtendedBefore)
                            {
                                removeMatchSet.Add(thisMatch);
                            }
                        }
                    }
                }

                // Originals are removed only after the loop, because changing arrArtifactMatchList
                // inside its own foreach would break the enumeration.
                foreach (SyntheticMatchInformation removeMatch in removeMatchSet)
                {
                    if (arrArtifactMatchList.Contains(removeMatch))
                    {
                        arrArtifactMatchList.Remove(removeMatch);
                    }
                }

                // Check to make sure we don't add duplicate entries
                foreach (SyntheticMatchInformation newMatch in extendMatchSet)
                {
                    // Contains uses whatever equality SyntheticMatchInformation defines. If that
                    // is reference equality, new copies are never skipped as duplicates.
                    if (!arrArtifactMatchList.Contains(newMatch))
                    {
                        arrArtifactMatchList.Add(newMatch);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Hash is a sum of character codes and is recomputed on every set of Name. Names that are
        /// anagrams of each other get the same value.
        /// </summary>
        private class ModificationInfo
        {
            public String Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                    Hash = 0;
                    foreach (char c in Name)
                    {
                        Hash += c;
                    }
                }
            }
            public ArrayList AminoAcids { get; set; }
            public double DeltaMass { get; set; }
            public double DeltaAvgMass { get; set; }
            public IModification Mod { get; set; }
            // This is a conservative hash of the mod's name string
            public int Hash { get; private set; }
            // Hold on to the name string because the Name property returns it
            private String _name;

            public ModificationInfo()
            {
                Hash = 0;
            }
        }


        //======================================================================
        //======================================================================
        //======================================================================
        #region class PredictedModDecorator
        /// <summary>
        /// Predicted modifications can occur at any site in the peptide or protein.
        /// This class takes a list of modifications for which to search, and expands
        /// a digest piece into a set of digest pieces, one per combination of the
        /// modifications.
        /// 
        /// <para>Example: Assume a digest piece with subsequence: PSLPPSGEQ, and
        /// two predicted modifications: Propionyl on K, R, and
        /// Trimethyl on K. The result of Decorate() would be the following set of
        /// digest pieces:
        ///   PSLPPSGEQ
        ///   PSLPPSGEQ + Propionyl
        ///   PSLPPSGEQ + Trimethyl
        ///   PSLPPSGEQ + 2 Trimethyl
        ///   PRLPPSGEQ + Propionyl
        ///   PRLPPSGEQ + Propionyl + Trimethyl
        ///   PKLPPSGEQ + Propionyl
        ///   pKLPPSGEQ + Propionyl + Trimethyl
        ///   PKLPPSGEQ + Trimethyl
        ///   PKLPPSGEQ + 2 Trimethyl
        ///   PKLPPSGEQ + Propionyl + 2 Trimethyl
        /// </para>
        /// 
        /// <para>Each java predicted modification is a combination of 1, 0, or
        /// 2 trimethyl modifications, a combination of 1 or 0 propionyl modifications,
        /// and for each K-containing sub sequence, a combination of 1,0, or 2
        /// Trimethyl modifications on the K site. That is 3*2*3 = 18 iterations,
        /// which produces 11 predicted modification sets since some are repeated.</para>
        /// 
        /// <para>Note that the combinatorial algorithm treats K's as non-interchangeable.
        /// So, for example, for subsequence PKLPPSGEQK, the no-modification
        /// combination is
        /// <c>PKLPPSGEQK | no propionyl | no propionyl | no trimethyl | no trimethyl</c>
        /// There are two more Trimethyl combinations. Let the two K's be K1 and K2.
        /// One trimethyl combo is
        /// <c>PKLPPSGEQK | no propionyl | no propionyl | trimethyl-at-K1 | no trimethyl-at-K2</c>
        /// and the other combo is
        /// <c>PKLPPSGEQK | no propionyl | no propionyl | no trimethyl-at-K1 | trimethyl-at-K2</c>.
        /// The point is, that these two are seperate combinations. Also a combo like
        /// <c>PKLPPSGEQK | no propionyl | no propionyl | 2 trimethyl-at-K1 K2</c>
        /// is also a different combination from:
        /// <c>PKLPPSGEQK | no propionyl | no propionyl | methyl-at-K2 | methyl-at-K2</c>.
        /// The algorithm treats K1 and K2 as different, even though both K's are
        /// trimethyl-able.
        /// </para>
        /// 
        /// Note that pyroglutamination is treated differently from the standard
        /// enumeration of combinations of predicted modifications. Pyroglutamination
        /// is treated as a predicted modification in this case when the modification
        /// is allowed and the sequence begins with 'Q' or there is a terminal 'Q'
        /// on a linked peptide.
        /// </summary>
        private partial class PredictedModDecorator
        {
            #region internal datastructures

            /// <summary>
            /// Return whether the corresponding items of the two ModificationList objs
            /// are equivalent (they might be same object or not, but both ModificationLists
            /// share the same modification name in every corresponding site).
            /// </summary>
            /// <param name="list1">First ModificationList obj to compare</param>
            /// <param name="list2">Second ModificationList obj to compare</param>
            /// <returns>true if the lists are equivalent</returns>
            private static bool AreEqual(List<ModificationInfo> list1, List<ModificationInfo> list2)
            {
                // Elements are compared with ModificationInfo.Equals, which this class does not
                // override, so two entries count as equal only when they are the same instance.
                // Lists built from the shared per-residue-type dictionary therefore compare equal.
                if (list1 == null || list2 == null)
                {
                    return false;
                }
                if (list1.Count != list2.Count)
                {
                    return false;
                }
                for (int i = 0; i < list1.Count; i++)
                {
                    if (!((ModificationInfo)list1[i]).Equals((ModificationInfo)list2[i]))
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// The chain ID is only the first character of the chain name. An empty name throws.
            /// </summary>
            private static String GetChainID(String chainName)
            {
                return chainName.Substring(0, 1);
            }

            /// <summary>
            /// This class stores all the possible predicted modifications for each
            /// site that exists in all the sub sequences of a DigestInformation obj.
            /// It enumerates natural-numbered tuples in increasing order attempting to
            /// treat aa's of the same type as distinguishable. Note, that as long as
            /// the max natural number of the element in each position of the tuple is
            /// no greater than the corresponding element in NextEquvivalentSite
            /// then the tuple falls into the right category, so I represent each tuple as
            /// its max possible natural number for the given position.
            /// </summary>
            private partial class ModEnumerator
            {
                /// <summary>
                /// If too many modifications were found for a given sample
                /// (especially simulated/hypothetical ones), the Java algorithm would be slow.
                /// I don't know if the C# algorithm is slow now, but this limit was put in
                /// for safety's sake. If we do see too many enumerated now, we can try tweaking
                /// the max number of ModSets in PredictedModDecorator.
                /// </summary>
                const int MaxNumEnumerated = 10000;

                /**
                 * The list of AllowedPredictedModsList for each codon in the target
                 * sub sequence of a given digest piece. For example, the subsequence
                 * PKLPPSGEQ could include one (1) Propionyl (K) and one (1) Dimethyl (K,R).
                 * So there would be an AllowedPredictedModsList for P, K, L, P, P, S, G,
                 * E, and Q. P,L,P,P,S,G,E,Q sites would have AllowedPredictedModsList==null,
                 * since no predicted modifications are allowed at those sites. But for K there
                 * would be: {Propionyl.HomoseryllactoneThiolactoneLysine, Methyl.Dimethyl} and
                 * most likely for R there would be: {Methyl.Dimethyl}.
                 */
                public List<List<ModificationInfo>> AllowedPredictedModsList { get; set; }

                // ------------------------------------------------------------------

                /**
                 * For each codon in the target sub sequence, this list says how much information
                 * to use when permuting the ModificationList choices at each site in the sub
                 * sequence. As explained above, element i in the next equivalence list is the max
                 * natural number for element i in a permutation tuple. This saves scanning through
                 * many permutation tuples for some comparing equivalent sites on AllowedPredictedModsLists
                 * repeatedly. The element will say where the next non-equivalent AllowedPredictedModsList
                 * begins. For example, for the PKLPPSGEQ example given above, this array would be:
                 * [0,1,2,3,4,5,6,7,8] -- because the two items found in AllowedPredictedModsList differ
                 * between just K and R, the comparability lookahead is the same at every list: 0..1..2..3..
                 */
                public List<int> NextEquivalentSite { get; set; }

                /**
                 * The current tuple being enumerated.
                 */
                public List<int> CurrentEnumeration { get; private set; }

                // ------------------------------------------------------------------

                /**
                 * This new element keeps track of the number of enumerated tuples.
                 */
                public int NumEnumerated { get; private set; }

                // ------------------------------------------------------------------

                public bool TooManyToEnumerate()
                {
                    // The limit is passed only once the count goes above MaxNumEnumerated, so
                    // exactly 10000 is still allowed.
                    return (NumEnumerated > MaxNumEnumerated);
                }

                public ModEnumerator()
                {
                    AllowedPredictedModsList = new List<List<ModificationInfo>>();
                    NextEquivalentSite = new List<int>();
                    CurrentEnumeration = new List<int>();
                }
            }
            #endregion

            #region private data structures
            private const int MaxNumPredictedModSets = 1000;
            private ModificationInfo _pyroGluAsPredictedMod;

            private SiteTypeToModificationsDictionary _allowedPredictedModsForEachSiteType;
            private SiteToModificationsDictionary _allowedPredictedModsForEachSite;
        
            // _predictedModSets is a map that is needed because sometimes different
            // subsequences may have some common NON-equivalent predicted modification
            // key, value
            private Dictionary<ModSet, bool> _predictedModSets;
            private ModSet _modSet;

            private ModEnumerator _modEnumerator;

            /// <summary>
            /// This routine initializes the _allowedPredictedModsForEachSite and
            /// _predictedModSets instance variables.
            /// </summary>
            /// <param name="digestPiece"></param>
            private void Decorate(DigestInformation digestPiece, List<ModificationInfo> pyroGlus)
            {
                // Pyroglutamate is handled outside the general enumeration. For each location from
                // pyroGlus.Count onward, where the location starts with Q and that start site
                // carries no modification or link, this recurses with one more entry, pyroGlu for
                // that location. Afterwards null is appended, meaning "no pyroGlu here". Each
                // location is therefore branched with and without pyroGlu, giving up to 2^n passes
                // over the remaining code for n locations. Every pass adds to the same
                // _predictedModSets, and duplicates fold together there.
                if (_pyroGluAsPredictedMod != null)
                {
                    // Enumerate combos with and without additional pyroGlu modifications

                    // Simple, but not perfect approach: if pyroGlus is null, treat all start residues as Q
                    // Perfect would be to track which start residues are already pyroglu and choose to not change pyroGlus to non-pyroGlus.

                    for (int i = pyroGlus.Count; i < digestPiece.Locations.Count; i++)
                    {
                        var digestSeqLocation = digestPiece.Locations[i];

                        // Can't pyroGlu an existing modification
                        var chainID = GetChainID(digestSeqLocation.ChainName);
                        // Sites are named as chain letter plus '^', or chain letter plus absolute
                        // residue number. The existing-mod and link checks compare against both
                        // names, so either one blocks pyroGlu at that start.
                        var siteNTerm = chainID + '^';
                        var siteFirstAminoAcid = chainID + digestSeqLocation.SeqStartPosition;
                        if (digestSeqLocation.SubSequence.Length > 0 && digestSeqLocation.SubSequence[0] == 'Q' &&      // Must start with Q
                            !(digestPiece.Modifications.Cast<SequenceModification>().Any(existingMod => existingMod.ModificationPosition == siteNTerm || existingMod.ModificationPosition == siteFirstAminoAcid)) &&          // Site must not have existing modification
                            !(digestPiece.Links.Cast<SequenceLinks>().Any(existingLink => existingLink.LinkStartPosition == siteNTerm || existingLink.LinkStartPosition == siteFirstAminoAcid || existingLink.LinkEndPosition == siteNTerm || existingLink.LinkEndPosition == siteFirstAminoAcid)))
                        {
                            // Add extra combinations for pyroGlu predicted modification and pyroGlu possibility
                            Decorate(digestPiece, new List<ModificationInfo>(pyroGlus) {_pyroGluAsPredictedMod});
                        }
                        // pyroGlus is grown in place, so after this loop it has one entry per
                        // location (null or pyroGlu). The code below indexes it by location, and
                        // numPyroGlu counts its non-null entries.
                        pyroGlus.Add(null);
                    }
                }

                // Fill _allowedPredictedModsForEachSite with lists of allowed predicted mods at each AA (sitename construct by chain mzlabels)
                _allowedPredictedModsForEachSite.Clear();

                for (int i = 0; i < digestPiece.Locations.Count; i++)
                {
                    var digestSeqLocation = digestPiece.Locations[i];
                    var subSequence = digestSeqLocation.SubSequence;
                    var chainName = digestSeqLocation.ChainName;

                    // Prepare unique linear chain id, derived from mz normalization
                    String linearChainId = (i > 0) ? i.ToString() : "";
                    String lastChainID = GetChainID(chainName);

                    // The n-term site is free unless it carries a pyroGlu
                    var startModPos = 0;
                    // A location whose start carries pyroGlu gets no list for its first residue or
                    // its N-terminus. That leaves those sites out of the enumeration, so no other
                    // predicted mod is placed on a residue already used by pyroGlu.
                    if (i <= pyroGlus.Count - 1 && pyroGlus[i] != null)
                        startModPos = 1;

                    // Store mod lists for all non-terminal aa's
                    for (int j = startModPos; j < subSequence.Length; j++)
                    {
                        var aa = subSequence[j];
                        var modList = _allowedPredictedModsForEachSiteType.GetModList(aa);

                        // An N outside an N-glycosylation consensus site only gets the mods not tied to that consensus
                        if ((aa == 'N') && (!PeptideMatch.IsAsparagineGlycanConsensusSite(subSequence, j)))
                        {
                            modList = _modListNonNGlycan;
                        }

                        String pos = lastChainID + (digestSeqLocation.SeqStartPosition + j);
                        if (_allowedPredictedModsForEachSite.ContainsKey(pos))
                            _allowedPredictedModsForEachSite[pos] = modList;
                        else
                            _allowedPredictedModsForEachSite.Add(pos, modList);
                    }

                    // Store mod list for n-term if free, and for c-term
                    if (startModPos == 0)
                        _allowedPredictedModsForEachSite.Add(lastChainID + '^' + linearChainId, _allowedPredictedModsForEachSiteType.GetModList('^'));
                    _allowedPredictedModsForEachSite.Add(lastChainID + '$' + linearChainId, _allowedPredictedModsForEachSiteType.GetModList('$') );
                }

                // Mark all existing modification sites as restricted (null mod list), because missing lists are assumed to be unknown aa's that can carry any modification
                foreach (SequenceModification sm in digestPiece.Modifications)
                    _allowedPredictedModsForEachSite.SetNull(sm.ModificationPosition);
                foreach (SequenceLinks sl in digestPiece.Links)
                {
                    _allowedPredictedModsForEachSite.SetNull(sl.LinkStartPosition);
                    _allowedPredictedModsForEachSite.SetNull(sl.LinkEndPosition);
                }


                // This keeps one list per site in dictionary value order. CurrentEnumeration[i]
                // refers to AllowedPredictedModsList[i], and a value x > 0 selects element x - 1
                // of that list.
                _modEnumerator.AllowedPredictedModsList = new List<List<ModificationInfo>>(_allowedPredictedModsForEachSite.Values);

                // NextEquivalentSite[i] holds the index of the first later site whose allowed list
                // matches site i name for name, or -1 if there is none or site i has a null list.
                // Example: lists [A, null, A, B] give [2, -1, -1, -1].
                _modEnumerator.NextEquivalentSite.Clear();
                _modEnumerator.NextEquivalentSite.AddRange(
                    _modEnumerator.AllowedPredictedModsList.Select(t => (-1)));

                for (int i = 0; i < _modEnumerator.NextEquivalentSite.Count; i++)
                {
                    if (_modEnumerator.AllowedPredictedModsList[i] != null)
                    {
                        for (int j = i + 1; j < _modEnumerator.NextEquivalentSite.Count; j++)
                        {
                            if (AreEqual(_modEnumerator.AllowedPredictedModsList[i],
                                         _modEnumerator.AllowedPredictedModsList[j]))
                            {
                                _modEnumerator.NextEquivalentSite[i] = j;
                                break;
                            }
                        }
                    }
                }

                // The pyroGlu-only combination is recorded even if the enumerator yields nothing
                // more. It has one pyroGlu per location chosen for it in this pass.
                int numPyroGlu = pyroGlus.Count(x => null != x);
                if (numPyroGlu > 0)
                {
                    _modSet.Clear();
                    for (int i = 0; i < numPyroGlu; i++)
                    {
                        _modSet.AddMod(_pyroGluAsPredictedMod);
                    }
                    // _modSet is reused as a scratch buffer, so a clone is stored as the key.
                    // Storing _modSet itself would let the next Clear change a key that is already
                    // in the dictionary.
                    if (!(_predictedModSets.ContainsKey(_modSet)))
                    {
                        _predictedModSets.Add(_modSet.Clone(), true);
                    }
                }

                // Init must run after AllowedPredictedModsList and NextEquivalentSite are rebuilt,
                // because each recursive pass rebuilds them for its own pyroGlu choice.
                _modEnumerator.Init();

                // This next block is the enumeration and storing of new mods, which
                // will use the already initialize lookahead list to speed things
                // up.  _predictedModSets will finally have all the modifications for
                // this target peptide.
                while (_modEnumerator.AdvanceToNext())
                {
                    // The per-tuple trace is written only during the first public Decorate call,
                    // because _first is cleared after that call.
                    if (_first && _textWriter2 != null)
                    {
                        _modEnumerator.PrintCurrentEnumeration(_textWriter2);
                    }

                    _modSet.Clear();

                    // Each tuple's set starts with this pass's pyroGlu count, so every set from a
                    // pyroGlu branch includes those pyroGlus.
                    for (int i = 0; i < numPyroGlu; i++)
                    {
                        _modSet.AddMod(_pyroGluAsPredictedMod);
                    }

                    for (int i = 0; i < _modEnumerator.CurrentEnumeration.Count; i++)
                    {
                        int x = _modEnumerator.CurrentEnumeration[i];
                        if (x > 0)
                        {
                            _modSet.AddMod(_modEnumerator.AllowedPredictedModsList[i][x - 1]);
                        }
                    }

                    if (!(_predictedModSets.ContainsKey(_modSet)))
                    {
                        _predictedModSets.Add(_modSet.Clone(), true);
                    }
                    // When more than MaxNumPredictedModSets distinct sets exist, the piece is
                    // recorded for Cleanup and this pass stops. The sets gathered so far stay in
                    // _predictedModSets and are still emitted by the caller. Recursive passes that
                    // already returned are not undone, and an outer pass may keep enumerating and
                    // record the same piece again.
                    if (_predictedModSets.Count > MaxNumPredictedModSets)
                    {
                        _tooManyPredictedModSets.Add(digestPiece);
                        return;
                    }
                }
            }

            private List<DigestInformation> _tooManyPredictedModSets;

            private List<ModificationInfo> _modListNonNGlycan;

            /// <summary>
            /// For the given DigestInformation, runs through all combinations of
            /// predicted modifications that can occur at its sites and fills
            /// arrSampleArtifacts with one decorated copy of the digest piece per
            /// distinct combination.
            /// </summary>
            /// <param name="digestPiece">The DigestInformation obj that needs decorating</param>
            /// <param name="arrSampleArtifacts">Receives the decorated digest pieces</param>
            public void Decorate(DigestInformation digestPiece, ref DigestInformationCollection arrSampleArtifacts)
            {
                // The sets are cleared once per piece, not per recursive pass. This lets every
                // pyroGlu branch share one set for removing duplicates.
                _predictedModSets.Clear();

                // A fresh empty pyroGlus list starts the branching at location 0.
                Decorate(digestPiece, new List<ModificationInfo>());

                // Any existing contents of arrSampleArtifacts are thrown away. On return it holds
                // only this piece's decorated copies, one per distinct set, and that includes the
                // empty set whenever the enumerator yields it.
                if (arrSampleArtifacts == null)
                {
                    arrSampleArtifacts = new DigestInformationCollection();
                }
                else
                {
                    arrSampleArtifacts.Clear();
                }

                foreach(var set in _predictedModSets.Keys)
                {
                    DigestInformation digestPie = digestPiece.Clone();
                    digestPie.PredictedModification = set.GetString();
                    // Each copy's target masses are shifted by the set's summed monoisotopic and
                    // average delta masses. Example: one pyroGlu plus one other mod adds both of
                    // their DeltaMass values to TargetMass.
                    digestPie.TargetMass += set.GetDeltaMass();
                    digestPie.TargetAvgMass += set.GetDeltaAvgMass();
                    foreach (KeyValuePair<ModificationInfo, int> kvp in set)
                    {
                        var modInfo = kvp.Key;
                        var n = kvp.Value;
                        // A mod that appears n times in the set is added n times to the
                        // collection, so the collection's count matches the number of
                        // modifications in the set.
                        for (int k = 0; k < n; ++k)
                        {
                           digestPie.PredictedModificationCollection.Add((Modification)modInfo.Mod);
                        }
                    }
                    arrSampleArtifacts.Add(digestPie);
                }
                _first = false;


                if (_textWriter != null)
                {
                    _textWriter.Write(digestPiece.DigestLocationName + ',');
                    _textWriter.Write(digestPiece.Locations[0].SubSequence + ',');
                    _textWriter.Write(_modEnumerator.NumEnumerated.ToString() + ',');
                    _textWriter.Write(_modEnumerator.GetNumPermutations().ToString() + ',');
                    _textWriter.Write(_modEnumerator.GetNumPermutationsDetails() + ',');
                    _textWriter.Write(_predictedModSets.Keys.Count.ToString() + ',');

                    _textWriter.Write(',');
                    _textWriter.WriteLine();

                    _totalNumberPermutations += _modEnumerator.GetNumPermutations();
                    _totalEnumerated += _modEnumerator.NumEnumerated;
                }
            }

            /// <summary>
            /// Should always be called at the end of program execution,
            /// to close down cleanly.
            /// </summary>
            public void Cleanup()
            {
                if (_textWriter != null)
                {
                    _textWriter.WriteLine("Total number of permutations = " + _totalNumberPermutations);
                    _textWriter.WriteLine("Total enumerated = " + _totalEnumerated);

                    _textWriter.Close();
                }
                if (_textWriter2 != null)
                {
                    _textWriter2.Close();
                }

                // The report of pieces that hit the limit is built in a local StringWriter and is
                // not passed anywhere in this method.
                if (_tooManyPredictedModSets.Count > 0)
                {
                    var writer = new StringWriter();
                    writer.WriteLine("Too many combinations of modifications to enumerate:");
                    foreach (DigestInformation digestPiece in _tooManyPredictedModSets)
                    {
                        writer.Write(digestPiece.DigestLocationName + ": ");
                        for (int i = 0; i < digestPiece.Locations.Count; i++)
                        {
                            var location = digestPiece.Locations[i];
                            if (i > 0)
                            {
                                writer.Write(";");
                            }
                            writer.Write(location.SubSequence + "(" + location.SeqStartPosition + "-" + location.SeqEndPosition + ")");
                        }
                        writer.WriteLine();
                    }
                }
            }
            private int _totalNumberPermutations;
            private int _totalEnumerated;
            private TextWriter _textWriter2;
            private bool _first;

            #endregion

            #region LOGGING OPTIONS

            private TextWriter _textWriter;

            #endregion

            /// <summary>
            /// Each name is resolved through the data dictionary, and names it does not know are
            /// skipped. pyroGlu is kept apart and is never placed in the per-residue lists. Every
            /// other mod is registered under the first letter of each AASymbolSingleLetter value in
            /// a ModAATable row whose ModName matches.
            /// </summary>
            public PredictedModDecorator(IEnumerable<String> arrPredictedMods)
            {
                _allowedPredictedModsForEachSiteType = new SiteTypeToModificationsDictionary();

                DataTable modAATable = _dataDictionary.GetDataDictionary().Tables["ModAATable"];
                DataRow[] dataRows = modAATable.Rows.Cast<DataRow>().ToArray();
                foreach (string predModName in arrPredictedMods)
                {
                    ModificationInfo info = new ModificationInfo();
                    info.Name = predModName;
                    info.Mod = _dataDictionary.GetModification(predModName);
                    if (info.Mod != null)
                    {
                        info.DeltaMass = info.Mod.ModificationDeltaMass;
                        info.DeltaAvgMass = info.Mod.ModificationDeltaAvgMass;
                        if (predModName == MODIFICATION_PYROGLU_STRING)
                        {
                            _pyroGluAsPredictedMod = info;
                        }
                        else
                        {
                            foreach (DataRow dataRow in dataRows)
                            {
                                if ((string)dataRow["ModName"] == predModName)
                                {
                                    string fullAAName = (String)dataRow["AASymbolSingleLetter"];
                                    _allowedPredictedModsForEachSiteType.AddMod(fullAAName[0], info);
                                }
                            }
                        }
                    }
                }

                if (_modListNonNGlycan == null)
                {
                    _modListNonNGlycan = new List<ModificationInfo>();
                }
                // The non-consensus N list is a filtered copy taken now. Mods registered for N
                // later do not reach it.
                if (_allowedPredictedModsForEachSiteType.GetModList('N') != null)
                {
                    foreach (ModificationInfo modInfo in _allowedPredictedModsForEachSiteType.GetModList('N'))
                    {
                        if (!modInfo.Mod.ModificationNGlycoConsensus)  // Keep only mods not tied to the N-glycosylation consensus
                            _modListNonNGlycan.Add(modInfo);
                    }
                }

                if (_textWriter != null)
                {
                    _textWriter.Write("DigestName" + ',');
                    _textWriter.Write("Chain1_SubSequence" + ',');
                    _textWriter.Write("NumEnumerated" + ',');
                    _textWriter.Write("NumPermutations" + ',');
                    _textWriter.Write("NumPermutationsDetails" + ',');
                    _textWriter.Write("PredictedModSetsSize" + ',');
                    _textWriter.Write("PredictedModification" + ',');
                    _textWriter.WriteLine();
                }

                _first = true;
                _allowedPredictedModsForEachSite = new SiteToModificationsDictionary();
                // Sets are compared with ModSetEqualityComparer, not by reference, so the same
                // combination reached by different tuples or pyroGlu branches is stored once.
                _predictedModSets = new Dictionary<ModSet, bool>(new ModSetEqualityComparer());
                _modSet = new ModSet();
                _modEnumerator = new ModEnumerator();
                _tooManyPredictedModSets = new List<DigestInformation>();
            }
        }
        #endregion
    }

}
