/*
 * Cuts each protein chain into peptides at the residue pairs named by one or more cleavage-agent
 * rules from the chemical data dictionary. It then adds missed-cleavage joins, masses, terminal
 * gains and losses, fixed modifications, cross-linked pairs and variable-modification variants.
 * Digest runs the steps in order: the first agent cuts whole chains, and each later agent recuts
 * the previous agent's peptides. Each Digest call sets a static sequence reference because
 * chain-name lookups read it. For the nonspecific agent, Digest is called repeatedly, each call
 * adding one missed cleavage, until it returns null.
 */
using System;
using System.IO; // for StreamReader class
using System.Data;
using System.Diagnostics; // for TraceSwitch class
using System.Collections; // for IEnumerator interface, Stack class
using System.Collections.Generic;
using System.ComponentModel; // for InvalidEnumArgumentException
using System.Linq;
using System.Text;
using System.Text.RegularExpressions; // for Regex class
using Agilent.MassSpectrometry.DataAnalysis;


using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{
    /// <summary>
    /// Digests protein sequences into peptides.
    /// </summary>
    public class ProteinDigest
    {
        /// <summary>
        /// Default cap on how many chain locations a cross-linked peptide may hold. The config
        /// setting under MaxLinkedPeptidesKey can replace it, and ProcessLinkForDigest keeps a
        /// combined peptide only when its location count is within the resulting value.
        /// </summary>
        public const int MaxLinkedPeptides = 2;
        public const string MaxLinkedPeptidesKey = "MaxLinkedDigestPeptides";

        /// <summary>
        /// Special constants for reagent name and rule that support nonspecific digest.
        /// </summary>
        public const string NonspecificDigestReagentName = "Nonspecific";
        /// <summary>
        /// Rule for cutting between two residues that both lie in the A to Y range. Once
        /// GetReagentRuleAALists splits the two bracket groups and GetCleaveRuleAALists expands
        /// each dash, both rule lists hold every one-letter symbol from A to Y in sorted order, so
        /// every adjacent pair of such residues is a site. The rule is recognised by plain string
        /// equality, so a table agent whose CleaveRule text equals it is also treated as
        /// nonspecific.
        /// </summary>
        public const string NonspecificDigestReagentRule = "[A-Y][A-Y]";

        /// <summary>
        /// Used to detect if nonspecific digest is being used.
        /// </summary>
        /// <returns>
        /// True if the list contains any cleavage rule that is nonspecific.
        /// Otherwise false is returned.
        /// </returns>
        /// <param name="digestReagents">
        /// List of cleavage agent names.
        /// </param>
        public static bool IsNonspecificDigest(string[] digestReagents)
        {
            // Each name costs one reagent-table lookup through GetReagentRule. An unknown name
            // yields a null rule, which simply fails the comparison. Example: { "Trypsin",
            // "Nonspecific" } returns true when the second name has no table row, because
            // GetReagentRule then falls back to the built-in nonspecific rule for it.
            return digestReagents.Any(digestReagent => GetReagentRule(digestReagent) == NonspecificDigestReagentRule);
        }

        /// <summary>
        /// One switch shared by all instances and by the nested classes' own switches of the same
        /// name; its verbose level gates the error messages, and its info level gates the start and
        /// finish markers written around each step.
        /// </summary>
        protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
        /// <summary>
        /// Set only in the constructor. It switches Digest into the repeated-call mode, where each
        /// call returns only peptides with the current missed-cleavage count and duplicate
        /// filtering is skipped.
        /// </summary>
        private bool _nonSpecificDigest;					 // flag for detecting nonspecific digest
        /// <summary>
        /// Becomes true after the first call in normal mode, or in nonspecific mode once the
        /// counter passes the allowed missed cleavages or a call yields nothing. After that, Digest
        /// returns null instead of a list.
        /// </summary>
        private bool _done;												// flag for detecting done
        /// <summary>
        /// Missed-cleavage count that the next nonspecific Digest call produces. A value of 0 means
        /// the single-residue base digest, and CheckIfDone advances it by one after every
        /// successful call.
        /// </summary>
        private int _currentNumMissedCleavages;			// track miss cleavage counter used in the combinatorial execution loop
        /// <summary>
        /// Base peptides with no missed cleavage, cloned on the first nonspecific call before
        /// terminal masses are added. Later calls join neighbours from this list, so they never
        /// digest the chains again.
        /// </summary>
        private DigestInformationCollection _arrNoMissCleaveDigestList;
        /// <summary>
        /// Per chain and per base peptide, running mass sums for joined peptides. In nonspecific
        /// mode they are built once, when the counter is 1, and each later call adds one more
        /// neighbour, so the sum at index j then covers base peptides j through j plus the counter.
        /// </summary>
        private List<List<double>> _sumTargetMassMC;
        /// <summary>
        /// Average-mass twin of _sumTargetMassMC; it is built, extended and read in the same steps.
        /// </summary>
        private List<List<double>> _sumTargetAvgMassMC;

        /// <summary>
        /// Number of bracket groups a cleavage rule holds. List 0 names the residue a cut follows,
        /// and list 1 names the residue that must come right after it.
        /// </summary>
        public static int DigestRuleColumns = 2;
        /// <summary>
        /// A leading '^' in a rule group means every one-letter symbol except the ones listed after
        /// it. GetReagentRuleRealAALists expands it; GetCleaveRuleAALists keeps it as a marker.
        /// </summary>
        public static char DigestRuleNotSymbol = '^';
        /// <summary>
        /// A '-' between two symbols in a rule group stands for the symbols lying strictly between
        /// them in sorted one-letter order. GetCleaveRuleAALists adds those symbols, and the two
        /// end symbols are kept on their own.
        /// </summary>
        public static char DigestRuleDashSymbol = '-';
        /// <summary>
        /// Static, so it is shared by every instance. Digest and DigestForDisplayInUI re-point it
        /// at the instance's own sequence on entry, because GetChainName reads only this field.
        /// </summary>
        private static SequenceInformation m_seqInfo;
        private SequenceInformation _seqInfo;			// sequence owned by this instance
        /// <summary>
        /// Counter behind the T1, T2, ... names given to base peptides. DigestSequences resets it
        /// to 1 on each run, so the names restart for every digest.
        /// </summary>
        private static int locationCounter = 1;
        /// <summary>
        /// Replaced again from the store in the constructor, so all instances use the dictionary
        /// that was current at the latest construction.
        /// </summary>
        private static IChemDataDictionary _dataDictionary = ChemDataDictionaryStore.Dictionary;
        /// <summary>
        /// Static readonly, so it is read from the config once, when the type is first used; later
        /// config changes do not reach the running process.
        /// </summary>
        protected static readonly int s_maxLinkedPeptides = BaseUtilities.GetAppConfigSetting(MaxLinkedPeptidesKey, MaxLinkedPeptides);

        /// <summary>
        /// Digest class used to perform the Digest of a protein sequence.
        /// </summary>
        /// <param name="seqInfo"></param>
        public ProteinDigest(SequenceInformation seqInfo)
        {
            if (seqInfo == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo is null");
                throw new ArgumentNullException("seqInfo object is null");
            }
            // Both fields refer to the caller's object. The reagent rewrite below therefore
            // changes the Reagents of the SequenceInformation the caller passed in.
            m_seqInfo = seqInfo;
            _seqInfo = seqInfo;
            _done = false;
            _nonSpecificDigest = false;
            // In nonspecific mode any other agents are dropped. The counter starts at 0, so the
            // first Digest call produces the single-residue base peptides.
            if (IsNonspecificDigest(m_seqInfo.Reagents))
            {
                // nonspecific is cleavage agent so set reagent string to its name only
                // because combining it with another enzyme is not allowed.
                m_seqInfo.Reagents = new[] { NonspecificDigestReagentName };
                _nonSpecificDigest = true;
                _currentNumMissedCleavages = 0; // initialize combinatorial loop counter for up to the maximum # miss cleavages
            }
            _dataDictionary = ChemDataDictionaryStore.Dictionary;
        }

        /// <summary>
        /// Digest of a protein sequence for UI display.
        /// </summary>
        public DigestInformationCollection DigestForDisplayInUI()
        {
            // Restores the static reference before the reagent check, since another instance may
            // have replaced it in the meantime.
            m_seqInfo = _seqInfo;
            // Nonspecific mode skips Digest entirely here. _done and the counter stay untouched,
            // so a later Digest call still starts from the base digest.
            if (IsNonspecificDigest(m_seqInfo.Reagents))
            {
                // for display, we do not perform nonspecific digest. returning empty list is ok.
                return new DigestInformationCollection();
            }
            else
            {
                // This uses up a normal-mode instance: Digest sets _done, so any later Digest call
                // on it returns null.
                return Digest();
            }
        }

        /// <summary>
        /// Digest of a protein sequence.
        /// </summary>
        public DigestInformationCollection Digest()
        {
            // Needed on every call because m_seqInfo is static, and GetChainName, used for
            // modification and link positions, reads it.
            m_seqInfo = _seqInfo;
            // Null, not an empty list, signals that the nonspecific loop or the single normal
            // digest has already finished.
            if (_done)
            {
                return null;
            }

            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            var arrDigestList = new DigestInformationCollection();
            try
            {
                if (m_seqInfo == null)
                {
                    arrDigestList = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo is null");
                    throw new ArgumentNullException("seqInfo object is null");
                }

                string[] arrDigestReagent = m_seqInfo.Reagents;
                int nReagentCout = arrDigestReagent.Length;
                var szText = string.Format("Reagent count is: {0}.", nReagentCout);
                Trace.WriteLineIf(ts.TraceVerbose, szText);
                // One result list per agent. List i is built from list i minus 1, and only the
                // last one feeds the later steps.
                var aarrDigestLists = new DigestInformationCollection[nReagentCout];

                // for multiple cleavage agents, you have to enter more than one SequenceDigestReagents element (see seq info file),
                // separated by &: for example, <SequenceDigestReagents>Trypsin&Arg-C</SequenceDigestReagents>
                // See ProteinToolsSpecification.doc for further description of sequence info file format.
                for (int i = 0; i < nReagentCout; i++)
                {
                    aarrDigestLists[i] = new DigestInformationCollection();

                    string reagentName = arrDigestReagent[i]; // get reagent by its index

                    szText = string.Format("Reagent name is: {0}.", reagentName);
                    Trace.WriteLineIf(ts.TraceVerbose, szText);

                    // For a rule text such as [KR][^P], this yields the lists {K, R} and {^, P}.
                    // The next call turns the second list into every one-letter symbol except P.
                    ArrayList[] arrReagentCleavageRuleAALists = GetReagentRuleAALists(reagentName); // get the rule characters list for reagent

                    ArrayList[] arrReagentCleavageRuleRealAALists = GetReagentRuleRealAALists(arrReagentCleavageRuleAALists);

                    if (arrReagentCleavageRuleAALists == null)
                    {
                        Trace.WriteLineIf(ts.TraceVerbose, "Error - Digest rule AA list is null");
                        throw new ArgumentNullException("Digest rule AA list is null");
                    }

                    if (i == 0)
                    {
                        /* First to digest as many as possible sequences, so there is no need to digest already digested sequences*/
                        if (!_nonSpecificDigest || (_nonSpecificDigest && _currentNumMissedCleavages == 0))
                        {
                            // Skipped on nonspecific calls after the first. Their list stays
                            // empty, and MissCleavedDigest fills it only with joins of the current
                            // length taken from _arrNoMissCleaveDigestList.
                            aarrDigestLists[i] = DigestSequences(m_seqInfo, arrReagentCleavageRuleRealAALists, reagentName);
                            // Masses are computed before joining because MissCleavedDigest sums
                            // the base peptides' stored masses rather than computing the joined
                            // sequences from formulas.
                            CalculateMasses(aarrDigestLists[i]);
                            if (_nonSpecificDigest)
                            {
                                // Cloned after masses but before AddNCTermGainLossToDigest, so the
                                // saved base masses carry no terminal adjustments and can be
                                // summed on later calls.
                                _arrNoMissCleaveDigestList = aarrDigestLists[i].Clone();
                            }
                        }
                        // In normal mode this appends joins with up to SequenceMissedCleavage
                        // extra neighbours. In nonspecific mode it returns at once on the first
                        // call and afterwards adds only joins matching the current counter.
                        MissCleavedDigest(m_seqInfo, ref aarrDigestLists[i]);
                    }
                    else
                    {
                        // A later agent recuts every peptide of the previous agent's list and
                        // keeps only their locations. Masses are rebuilt afterwards, because the
                        // previous masses already held that agent's terminal adjustments.
                        aarrDigestLists[i] = DigestFragmentSequences(aarrDigestLists[i - 1], arrReagentCleavageRuleRealAALists, m_seqInfo);
                        // Fragments from the recut are joined by adjacency before masses are
                        // computed for all of them together in one pass.
                        MissCleavedDigestFragmentSequences(m_seqInfo, arrReagentCleavageRuleRealAALists, ref aarrDigestLists[i]);
                        CalculateMasses(aarrDigestLists[i]);
                    }

                    // Applied to each agent's list. For agents after the first, the list holds new
                    // objects whose masses CalculateMasses has just assigned, so adjustments from
                    // an earlier agent do not pile up.
                    AddNCTermGainLossToDigest(m_seqInfo, reagentName, ref aarrDigestLists[i]);
                }

                var digestInfoList = new DigestInformationCollection();
                // Only the last agent's list matters here. Entries the collection reports as
                // already present are dropped, except in nonspecific mode, where every entry is
                // added unchecked.
                foreach (DigestInformation digestInfo in aarrDigestLists[nReagentCout - 1])
                {
                    if (_nonSpecificDigest || !digestInfoList.Contains(digestInfo))
                    {
                        digestInfoList.Add(digestInfo);
                    }
                }

                {
                    // Recounts missed cleavages across all agents and removes peptides that exceed
                    // the per-agent allowance.
                    GetMissCleavageNumber(m_seqInfo, ref digestInfoList);
                }

                // The order of these steps matters. Fixed modification masses are added before
                // links combine peptides, so a combined peptide carries both parts' modified
                // masses. Variable-modification variants then subtract the deltas again.
                AddModificationToDigest(m_seqInfo, ref digestInfoList);

                ProcessLinkForDigest(m_seqInfo, ref digestInfoList);

                VariableModificationDigest(m_seqInfo, ref digestInfoList);

                // Each peptide's EnzymeName is overwritten with the joined agent names, replacing
                // whatever the steps above set; for one agent it is just that name.
                string str = GetReagentNameString(arrDigestReagent);

                foreach (DigestInformation digestInfo in digestInfoList)
                {
                    digestInfo.EnzymeName = str;
                    arrDigestList.Add(digestInfo);
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged; the finally block still writes the finish trace.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

            // Runs only on success, so a call that throws leaves the counter and _done where they
            // were.
            CheckIfDone(arrDigestList);

            return arrDigestList;
        }

        /// <summary>
        /// Used to detect when combinatorial loop for nonspecific digest has finished. Also
        /// detects if loop should be terminated early because there are no more digest results.
        /// </summary>
        private void CheckIfDone(DigestInformationCollection arrDigestInfoList)
        {
            // Nonspecific mode advances the counter so that the next call joins one more
            // neighbour. Example: with SequenceMissedCleavage 2, successive calls return peptides
            // of length 1, 2 and 3; after the third call the counter is 3 and _done becomes true.
            // An empty result also ends the loop early, for instance when no chain has enough
            // residues for the next length.
            if (_nonSpecificDigest)
            {
                _currentNumMissedCleavages++;
                if (_currentNumMissedCleavages > m_seqInfo.SequenceMissedCleavage || arrDigestInfoList.Count == 0)
                {
                    _done = true;
                }
            }
            else
            {
                // Normal mode finishes after one call.
                _done = true;
            }
        }

        /// <summary>
        /// Example: { "A", "B", "C" } gives "A + B + C"; a single name comes back unchanged.
        /// </summary>
        private static string GetReagentNameString(string[] arrReagentName) // used to generate a string where connects the reagent names using "+" 
        {
            string str = arrReagentName[0];
            for (int i = 1; i < arrReagentName.Length; i++)
            {
                str += " + " + arrReagentName[i];
            }
            return str;
        }

        /// <summary>
        /// Each peptide's mass comes from the formula of its first location only. An empty formula
        /// leaves both masses at 0, and the terminal step in AddNCTermGainLossToDigest skips zero
        /// masses, so such peptides stay at 0 there.
        /// </summary>
        private static void CalculateMasses(DigestInformationCollection arrDigestListI)
        {
            int listCount = arrDigestListI.Count;
            for (int i = 0; i < listCount; i++)
            {
                DigestInformation digestInfo = arrDigestListI[i];
                string subseq = digestInfo.Locations[0].SubSequence;
                string[] arrayAASequeneces = { subseq };
                string seqFormula;
                _dataDictionary.GetSequenceFormula(E_SEQUENCE_TYPE.ST_PROTEIN, arrayAASequeneces, false, out seqFormula);
                seqFormula = seqFormula.Trim();
                double monoisotopicMass = 0;
                double averageMass = 0;
                double mostAbundantMass = 0;
                if (seqFormula != string.Empty)
                {
                    _dataDictionary.GetFormulaMass(seqFormula, out monoisotopicMass, out averageMass, out mostAbundantMass);
                }
                arrDigestListI[i].TargetMass = monoisotopicMass;
                arrDigestListI[i].TargetAvgMass = averageMass;
            }
        }

        /// <summary>
        /// Joins adjacent fragments from a later agent's recut into missed-cleavage peptides, one
        /// neighbour per level up to SequenceMissedCleavage, then recounts and drops any join over
        /// that limit. Extension tests only a fragment's last residue against rule list 0; the
        /// recount with both lists afterwards decides which joins stay.
        /// </summary>
        private static void MissCleavedDigestFragmentSequences(SequenceInformation seqInfo, ArrayList[] arrRealAALists, ref DigestInformationCollection arrDigestList)
        {
            Trace.WriteLine("In MissCleavedDigestFragmentSequences");
            try
            {
                if (seqInfo == null || arrDigestList == null)
                {
                    Trace.WriteLine("Error - seqInfo or arrDigestList is null");
                    throw new ArgumentNullException("seqInfo or arrDigestList is null");
                }

                long missCleavages = seqInfo.SequenceMissedCleavage;
                var szText = string.Format("Miss cleavage number is: {0}.", missCleavages);
                Trace.WriteLine(szText);
                // A zero allowance leaves the list untouched.
                if (missCleavages == 0)
                {
                    return;
                }

                string[] arrSubseqs = seqInfo.Chains;
                int dim1 = arrSubseqs.Length; //# chains
                var arrDigestSubseqList2 = new DigestInformationCollection[dim1];
                int fragList = arrDigestList.Count;
                for (int j = 0; j < dim1; j++)
                {
                    arrDigestSubseqList2[j] = new DigestInformationCollection();
                    for (int k = 0; k < fragList; k++)
                    {
                        // Fragments are grouped by their first location's chain. MissCleavage is
                        // reset to 0 on the shared objects because the recount below adds to the
                        // existing values.
                        if (arrDigestList[k].Locations[0].ChainName == arrSubseqs[j])
                        {
                            foreach (DigestSeqLocation loc in arrDigestList[k].Locations)
                            {
                                loc.MissCleavage = 0;
                            }

                            arrDigestSubseqList2[j].Add(arrDigestList[k]);
                        }
                    }
                }

                var arrMissCleaveFragment = new DigestInformationCollection[dim1];

                // Level n holds joins spanning n+1 fragments. Level 0 holds the chain's plain
                // fragments, and each level is built only from the one before it.
                var arrMissCleaveLists = new DigestInformationCollection[missCleavages + 1];

                int digestIndex = 0;
                // Only rule list 0 is consulted when deciding whether a fragment may be extended.
                int digestListCount = arrRealAALists[digestIndex].Count; // get number of rule AA relist list

                for (int j = 0; j < dim1; j++)
                {
                    arrMissCleaveFragment[j] = new DigestInformationCollection();
                    arrMissCleaveLists[0] = new DigestInformationCollection();
                    foreach (DigestInformation digestInfo in arrDigestSubseqList2[j])
                    {
                        arrMissCleaveLists[0].Add( digestInfo );
                    }

                    // Example: fragments AAK (1 to 3), GGR (4 to 6) and LL (7 to 8), with
                    // allowance 2 and K and R in list 0. Level 1 gets AAKGGR (1 to 6) and GGRLL (4
                    // to 8); level 2 gets AAKGGRLL (1 to 8), extended from AAKGGR. LL is not
                    // extended because L is not in list 0.
                    for (int j2 = 0; j2 < missCleavages; j2++)
                    {
                        arrMissCleaveLists[j2 + 1] = new DigestInformationCollection();
                        for (int n = 0; n < arrMissCleaveLists[j2].Count; n++)
                        {
                            bool bIsMatched = false;
                            string strSubseq = arrMissCleaveLists[j2][n].Locations[0].SubSequence;
                            strSubseq = strSubseq.Trim();
                            int length = strSubseq.Length;
                            // Takes the fragment's last residue as a one-character array.
                            char[] subSeqChar = strSubseq.ToCharArray(length - 1, 1);
                            char ch = subSeqChar[0];
                            for (int m = 0; m < digestListCount; m++)
                            {
                                char chRule = (char)arrRealAALists[digestIndex][m];
                                if (ch == chRule)
                                {
                                    bIsMatched = true;
                                    break;
                                }
                            }

                            if (bIsMatched)
                            {
                                var arrDigestInfo = new DigestInformationCollection();
                                // The neighbour is the fragment that starts right after this one
                                // ends. For example, a join ending at 6 pairs with a fragment
                                // starting at 7.
                                for (int k = 0; k < arrDigestSubseqList2[j].Count; k++)
                                {
                                    if (arrMissCleaveLists[j2][n].Locations[0].SeqEndPosition ==
                                        arrDigestSubseqList2[j][k].Locations[0].SeqStartPosition - 1)
                                    {
                                        arrDigestInfo.Add(arrDigestSubseqList2[j][k]);
                                    }
                                }

                                if (arrDigestInfo.Count != 0)
                                {
                                    foreach (DigestInformation digestInfo in arrDigestInfo)
                                    {
                                        var newDigestInfo = new DigestInformation();
                                        newDigestInfo.Locations = new DigestLocationCollection();
                                        var digestLoc = new DigestSeqLocation();
                                        digestLoc.ChainName = arrMissCleaveLists[j2][n].Locations[0].ChainName;
                                        digestLoc.SubSequence = arrMissCleaveLists[j2][n].Locations[0].SubSequence;
                                        digestLoc.SeqStartPosition = arrMissCleaveLists[j2][n].Locations[0].SeqStartPosition;
                                        digestLoc.SeqEndPosition = arrMissCleaveLists[j2][n].Locations[0].SeqEndPosition;
                                        newDigestInfo.Locations.Add(digestLoc);
                                        if (digestInfo.Locations[0].SeqEndPosition - arrMissCleaveLists[j2][n].Locations[0].SeqStartPosition > 0)
                                        {
                                            newDigestInfo.Locations[0].SeqEndPosition = digestInfo.Locations[0].SeqEndPosition;
                                            string str = seqInfo.Sequences[j];
                                            int length2 = newDigestInfo.Locations[0].SeqEndPosition -
                                                              newDigestInfo.Locations[0].SeqStartPosition + 1;
                                            // The joined text is rebuilt from the chain sequence
                                            // at the chain's own index, so Chains and Sequences
                                            // must line up by index. With start 4 and end 8 it
                                            // takes Substring(3, 5).
                                            str = str.Substring(newDigestInfo.Locations[0].SeqStartPosition - 1, length2);
                                            newDigestInfo.Locations[0].SubSequence = str;
                                            arrMissCleaveFragment[j].Add(newDigestInfo);
                                            arrMissCleaveLists[j2 + 1].Add(newDigestInfo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //Create missed cleave sequences
                for (int j = 0; j < dim1; j++)
                {
                    // Joined peptides are merged in only when the list does not already report
                    // them present.
                    foreach (DigestInformation digestInfo in arrMissCleaveFragment[j])
                    {
                        if (!arrDigestList.Contains(digestInfo))
                        {
                            arrDigestList.Add(digestInfo);
                        }
                    }
                }

                // For the original fragments, the counts add onto the zeros set above. Any
                // location over the allowance then marks its peptide for removal.
                CalculateMissCleavageNumber(arrRealAALists, ref arrDigestList);

                // Removal waits for a second list so the collection is not changed while it is
                // being enumerated. A peptide may be listed once per offending location, and the
                // Contains check skips the repeats.
                var arrDigestListToDelete = new DigestInformationCollection();
                foreach (DigestInformation digestInfo in arrDigestList)
                {
                    foreach (DigestSeqLocation locInfo in digestInfo.Locations)
                    {
                        if (locInfo.MissCleavage > missCleavages)
                        {
                            arrDigestListToDelete.Add(digestInfo);
                        }
                    }
                }

                foreach (DigestInformation digestInfo in arrDigestListToDelete)
                {
                    if (arrDigestList.Contains(digestInfo))
                    {
                        arrDigestList.Remove(digestInfo);
                    }
                }

                arrDigestListToDelete.Clear();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error: " + ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLine("Out MissCleavedDigest");
            }
        }

        /// <summary>
        /// Cuts each whole chain at every rule site. For each list-0 residue in turn, every current
        /// piece is scanned for that residue followed by a list-1 residue, and each piece with
        /// sites is replaced in place by its parts. Positions are 1-based and inclusive. The result
        /// keeps chain order, which MissCleavedDigest relies on when it joins neighbours by index.
        /// </summary>
        private static DigestInformationCollection DigestSequences(SequenceInformation seqInfo, ArrayList[] arrRealAALists, string strReagentName)
        {  // To digest sequences by the digest rule AAs
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            DigestInformationCollection arrDigestList = null;
            try
            {
                // To digest subseqs which get from protein sequence
                int firstArrListIndex = 0;
                int secondArrListIndex = 1;
                // Restarts the T numbering for each digest run.
                locationCounter = 1;
                int digestListCount = arrRealAALists[firstArrListIndex].Count; // get number of rule AA relist list
                var arrOldDigestList = new DigestInformationCollection();
                var arrNewDigestList = new DigestInformationCollection();
                var arrDividerIndexList = new DigestInformationCollection();
                // First store the given AA sequences into DigestSeqLocation:
                for (int i = 0; i < seqInfo.Chains.Length; i++)
                {
                    // Each chain starts as one piece spanning 1 to its length. The old list is the
                    // set scanned for the current residue, and the new list receives the
                    // replacements.
                    var digestInfo = new DigestInformation();
                    digestInfo.EnzymeName = strReagentName;
                    var loc = new DigestSeqLocation();
                    loc.ChainName = seqInfo.Chains[i];
                    loc.MissCleavage = 0;
                    loc.SubSequence = seqInfo.Sequences[i];
                    loc.SeqStartPosition = 1;
                    loc.SeqEndPosition = seqInfo.Sequences[i].Length;
                    digestInfo.Locations = new DigestLocationCollection();
                    digestInfo.Locations.Add(loc);
                    arrOldDigestList.Add(digestInfo);
                    arrNewDigestList.Add(digestInfo);
                }

                // Second digest:
                for (int k = 0; k < digestListCount; k++)
                {
                    // Pieces cut for one residue are scanned again for the next, so every residue
                    // in list 0 ends up cutting.
                    var ch = (char)arrRealAALists[firstArrListIndex][k];
                    var arrDividerIndexTempList = new ArrayList();

                    /* Attention - subSeqLength should be used continuously when the subSeqs have been cut */
                    for (int i = 0; i < arrOldDigestList.Count; i++)
                    {
                        var digestFindIndexList = new ArrayList();
                        DigestInformation newDigestInfo = arrOldDigestList[i];
                        DigestSeqLocation loc = newDigestInfo.Locations[0];
                        var isMatched = false; // to record there whether is a subseq in dividerInfoList
                        // 0-based index of the residue just before the piece. Adding an offset
                        // counted from 1 then yields the 0-based index of a found residue.
                        // Example: a piece starting at 1 gives -1, and a K at offset 1 of "AKGR"
                        // lands at -1 + 2 = 1.
                        int seqStartPosition = loc.SeqStartPosition - 1 - 1; // -1:array index; -1: ignore the start position amino acid
                        string subSeq = loc.SubSequence; // to get the temp subseq
                        string tempSeq = subSeq;
                        int foundPos = subSeq.IndexOf(ch); // to find whether char ch is in selected subseq
                        int totalFoundPos = 0;
                        // A residue in the piece's last position is not a cut site here, which
                        // keeps empty trailing pieces from forming.
                        while ( (foundPos != -1) && (foundPos < tempSeq.Length-1) )
                        { // if the selected subseq contains the char ch,
                          // to find whether the next amino acid is the rule AA for the separated char (the second list),
                          int index = foundPos + 1;
                          // Because all the data for separated list must be checked, so every AA to find is in the separated list.
                          var ch2 = tempSeq[index];
                          // The residue after the find must appear in list 1 for the position to
                          // count as a site.
                          var bInThisList = false;
                          for (int k2 = 0; k2 < arrRealAALists[secondArrListIndex].Count; k2++)
                          {
                            // To search the separated list:
                            var chSep = (char)arrRealAALists[secondArrListIndex][k2];
                            if( ch2 == chSep )
                            {
                              bInThisList = true;
                              break;
                            }
                          }
                          if( bInThisList == true )
                          {
                            isMatched = true;
                            // On a match, the cut index is recorded and becomes the new base, and
                            // the offset restarts at 0. On a miss only the offset grows, so later
                            // finds stay relative to the last cut.
                            totalFoundPos += ( foundPos + 1 );
                            int nGlobalPosInSeq = seqStartPosition + totalFoundPos;
                            digestFindIndexList.Add( nGlobalPosInSeq );
                            seqStartPosition = nGlobalPosInSeq;
                            totalFoundPos = 0; 
                          }
                          else 
                          {
                            totalFoundPos += ( foundPos + 1 );
                          }
                          // Searching continues after the found residue; for example, "AKGR"
                          // becomes "GR" after the K.
                          tempSeq = tempSeq.Substring( foundPos + 1 );
                          foundPos = tempSeq.IndexOf( ch );
                        } // while
                        if( isMatched == true )
                        {
                          // 1: the start for the last subseq
                          // 2: for any case such as Arg-C, ch is the last aa in the seq .
                          int nGlobalPosFoundInSeq = seqStartPosition + totalFoundPos + tempSeq.Length;
                          digestFindIndexList.Add( nGlobalPosFoundInSeq );
                          arrDividerIndexTempList.Add( i ); // found and add the diverder found position to list
                          seqStartPosition = loc.SeqStartPosition - 1 - 1;
                          for (int findedIndex = 0; findedIndex < digestFindIndexList.Count; findedIndex++)
                          {
                              var newDigestInfo2 = new DigestInformation();
                              newDigestInfo2.EnzymeName = newDigestInfo.EnzymeName;
                              newDigestInfo2.Locations = new DigestLocationCollection();
                              var loc2 = new DigestSeqLocation();
                              loc2.ChainName = loc.ChainName;
                              loc2.MissCleavage = 0;
                              // Each part runs from one past the previous cut through this cut.
                              // With cuts 1 and 3 and base -1, the first part has length 2 from
                              // index 0 ("AK", positions 1 to 2), and the second has length 2 from
                              // index 2 ("GR", positions 3 to 4).
                              int subSeqLength = (int)digestFindIndexList[findedIndex] - seqStartPosition;

                              // for any case 2, 1 is replaced into findIndex + 1.
                              int subSeqStart = (int)digestFindIndexList[findedIndex] - subSeqLength + 1;
                              string strSeq = "";
                              // Looks up the full chain text by the piece's chain name; the part
                              // is cut from the chain, using the 0-based start computed above, not
                              // from the piece.
                              for (int indx = 0; indx < seqInfo.Chains.Length; indx++)
                              {
                                  if (seqInfo.Chains[indx] == loc.ChainName)
                                  {
                                      strSeq = seqInfo.Sequences[indx];
                                  }
                              }
                              string subSeq2 = strSeq.Substring(subSeqStart, subSeqLength);

                              seqStartPosition = (int)digestFindIndexList[findedIndex];
                              loc2.SubSequence = subSeq2;
                              loc2.SeqStartPosition = subSeqStart + 1;
                              // The end position is the 0-based cut index plus 1, which makes it a
                              // 1-based inclusive end.
                              loc2.SeqEndPosition = (int)digestFindIndexList[findedIndex] + 1;
                              newDigestInfo2.Locations.Add( loc2 );
                              // Substitute the existing digestinfo with the new one
                              int index = -1;
                              DigestInformation oldInfo = arrOldDigestList[i];
                              if (arrNewDigestList.Contains(oldInfo))
                              {
                                  index = arrNewDigestList.IndexOf(oldInfo);
                                  arrNewDigestList.Insert( index, newDigestInfo2 );
                              }
                          }
                        } // if(isMatched == true)

                        digestFindIndexList.Clear();
                        // To delete the divider AAs from the digest list:
                        foreach (int index in arrDividerIndexTempList)
                        {
                            DigestInformation divider = arrOldDigestList[index];
                            if (arrNewDigestList.Contains(divider))
                            {
                                arrNewDigestList.Remove( divider );
                            }
                        }
                        arrDividerIndexTempList.Clear();

                    } // for( int i = 0; i < arrOldDigestList.Length; i++ )

                    // The new list becomes the scan set for the next rule residue.
                    arrOldDigestList.Clear();
                    foreach (DigestInformation digestInfo in arrNewDigestList)
                    {
                        arrOldDigestList.Add(digestInfo);
                    }
                } // for( int k = 0; k < digestListCount; k++ );
                arrDigestList = arrNewDigestList;
            }
            catch( Exception )
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

            for (int i = 0; i < arrDigestList.Count; i++)
            {
                // Names follow the final list order across all chains, for example T1, T2 and T3
                // for a chain cut into three parts.
                arrDigestList[i].DigestLocationName = "T" + locationCounter.ToString();
                locationCounter++;
            }
            return arrDigestList;
        }

        /// <summary>
        /// Adds each modification, fixed or variable, to every peptide whose first location covers
        /// its position, and adds its delta masses. The position string is a chain prefix character
        /// followed by ^ (position 1), $ (chain length) or a number.
        /// </summary>
        private static void AddModificationToDigest(SequenceInformation seqInfo, ref DigestInformationCollection arrDigestList)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                if (seqInfo == null || arrDigestList == null)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "seqInfo or arrDigestList is null");
                    throw new ArgumentNullException("seqInfo or arrDigestList is null");
                }
                foreach( SequenceModification modification in seqInfo.Modifications )
                {
                    int listCount = arrDigestList.Count;
                    string seqModifiedIndex = modification.ModificationPosition;
                    // The first character picks the chain. GetChainName returns the first chain
                    // whose name starts with it, or an empty string, in which case no peptide
                    // matches.
                    string seqModifiedFirstNumber = seqModifiedIndex.Substring( 0, 1 );
                    string seqModifiedChainName = GetChainName( seqModifiedFirstNumber );
                    seqModifiedIndex = seqModifiedIndex.Substring( 1 );
                    int modifiedIndex = -1;
                    if( seqModifiedIndex == "^" )
                    {
                        modifiedIndex = 1;
                    }
                    else if( seqModifiedIndex == "$" )
                    {
                        int length = -1;
                        for( int k = 0; k < seqInfo.Chains.Length; k++)
                        {
                            if( seqModifiedChainName == seqInfo.Chains[k] )
                            {
                                length = seqInfo.Sequences[k].Length;
                                break;
                            }
                        }
                        // An unmatched chain leaves -1, which no peptide range covers.
                        modifiedIndex = length;
                    }
                    else
                    {
                        // Any other text must parse as an integer; otherwise Convert.ToInt32
                        // throws a FormatException.
                        modifiedIndex = Convert.ToInt32( seqModifiedIndex );
                    }

                    for (int i = 0; i < listCount; i++)
                    {
                        DigestInformation digestInfo = arrDigestList[i];
                        string subSeqChainName = digestInfo.Locations[0].ChainName;
                        int seqStartPosition = digestInfo.Locations[0].SeqStartPosition;
                        int seqEndPosition = digestInfo.Locations[0].SeqEndPosition;
                        // Example: position 12 on chain A matches a peptide spanning 10 to 15 of
                        // chain A, and also each missed-cleavage join that covers it, so
                        // overlapping peptides each get the delta.
                        if( ( seqModifiedChainName == subSeqChainName ) && ( modifiedIndex >= seqStartPosition ) && 
                            ( modifiedIndex <= seqEndPosition ) )
                        {
                            // put the existing SequenceModification object into DigestInformation object
                            arrDigestList[i].Modifications.Add( modification );

                            // find the corresponding modification mass in data dictionary
                            IModification mod = _dataDictionary.GetModification( modification.ModificationName );
                            // An unknown modification name aborts the whole digest with an
                            // ArgumentOutOfRangeException.
                            if( mod == null )
                            {
                                var szText = string.Format(BaseUtilities.GetResourceString("Cant_Get_Modification", true), modification.ModificationName);
                                Trace.WriteLineIf(ts.TraceVerbose, szText);
                                throw new ArgumentOutOfRangeException( szText);
                            }
                            var delMass = mod.ModificationDeltaMass; // get the modification delta mass
                            var delAvgMass = mod.ModificationDeltaAvgMass; // get the modification delta average mass

                            // Masses accumulate, so a peptide with two modifications gets both
                            // deltas. VariableModificationDigest later subtracts them for its
                            // variants.
                            arrDigestList[i].TargetMass = digestInfo.TargetMass + delMass;
                            arrDigestList[i].TargetAvgMass = digestInfo.TargetAvgMass + delAvgMass;
                        }
                    }
                }
            }
            catch( Exception )
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
            }
        }

        /// <summary>
        /// Recuts the previous agent's peptides with a later agent's rule, using the same position
        /// arithmetic as DigestSequences, then keeps only pieces with no remaining internal site of
        /// the new rule. Only locations are copied from the input, so earlier masses, names, enzyme
        /// names and modifications are left behind.
        /// </summary>
        private static DigestInformationCollection DigestFragmentSequences(DigestInformationCollection arrDigestList, ArrayList[] arrRealAALists, SequenceInformation seqInfo)
        {
            Trace.WriteLine("In DigestFragmentSequences");
            DigestInformationCollection arrMissNCDigestList = null;
            try
            {
                // To digest subseqs which get from protein sequence
                int firstArrListIndex = 0;
                int secondArrListIndex = 1;
                int digestListCount = arrRealAALists[firstArrListIndex].Count; // get # AAs in the rule AA relist list

                var arrOldDigestList = new DigestInformationCollection();
                var arrNewDigestList = new DigestInformationCollection();

                int listCount = arrDigestList.Count;
                for (int i = 0; i < listCount; i++)
                {
                    var DigestInfoTemp = new DigestInformation();
                    DigestInfoTemp.Locations = new DigestLocationCollection();
                    // Every location is copied, but only the first one is scanned and cut below.
                    int locCount = arrDigestList[i].Locations.Count;
                    for (int j = 0; j < locCount; j++)
                    {
                        var locTemp = new DigestSeqLocation();
                        locTemp.ChainName = arrDigestList[i].Locations[j].ChainName;
                        locTemp.MissCleavage = 0;
                        locTemp.SubSequence = arrDigestList[i].Locations[j].SubSequence;
                        locTemp.SeqStartPosition = arrDigestList[i].Locations[j].SeqStartPosition;
                        locTemp.SeqEndPosition = arrDigestList[i].Locations[j].SeqEndPosition;
                        DigestInfoTemp.Locations.Add( locTemp );
                    }

                    arrOldDigestList.Add(DigestInfoTemp);
                    arrNewDigestList.Add(DigestInfoTemp);
                }

                for (int k = 0; k < digestListCount; k++)
                {
                    var ch = (char)arrRealAALists[firstArrListIndex][k];
                    var arrDividerIndexTempList = new ArrayList();
                    /* Attention - subSeqLength should be used continuously when the subSeqs have been cut */
                    for (int i = 0; i < arrOldDigestList.Count; i++)
                    {
                        var digestFindIndexList = new ArrayList();
                        DigestInformation newDigestInfo = arrOldDigestList[i];
                        DigestSeqLocation loc = newDigestInfo.Locations[0];
                        string subSeq = loc.SubSequence;
                        var isMatched = false; // to record there whether is a subseq in dividerInfoList

                        // The same base arithmetic as in DigestSequences: a piece starting at 4
                        // gives 2, the 0-based index just before it.
                        int seqStartPosition = loc.SeqStartPosition - 1 - 1; // -1:array index; -1: ignore the start position amino acid
                        int foundPos = subSeq.IndexOf(ch); // to find whether char ch is in selected subseq
                        // search the remaining sequence, not the entire sequence.
                        string tempSeq = subSeq;
                        int totalFoundPos = 0;
                        while( ( foundPos != -1) && (foundPos < tempSeq.Length-1) )
                        { // if the selected subseq contains the char ch,
                          // to find whether the next amino acid is the rule AA for the separated char (the second list),
                          int index = foundPos + 1;
                          // Because all the data for separated list must be checked, so every AA to find is in the separated list.
                          var ch2 = tempSeq[index];
                          var bInThisList = false;
                          for (int k2 = 0; k2 < arrRealAALists[secondArrListIndex].Count; k2++)
                          {
                            // To search the separated list:
                            var chSep = (char)arrRealAALists[secondArrListIndex][k2];
                            if( ch2 == chSep )
                            {
                              bInThisList = true;
                              break;
                            }
                          }
                          if( bInThisList == true )
                          {
                            isMatched = true;
                            totalFoundPos += ( foundPos + 1 );
                            int nGlobalPosInSeq = seqStartPosition + totalFoundPos;
                            digestFindIndexList.Add( nGlobalPosInSeq );
                            seqStartPosition = nGlobalPosInSeq;
                            totalFoundPos = 0; 
                          }
                          else 
                          {
                            totalFoundPos += ( foundPos + 1 );
                          }
                          tempSeq = tempSeq.Substring( foundPos + 1 );
                          foundPos = tempSeq.IndexOf( ch );
                        } // while
                        if( isMatched == true )
                        {
                          // 1: the start for the last subseq
                          // 2: for any case such as Arg-C, ch is the last aa in the seq .
                          int nGlobalPosFoundInSeq = seqStartPosition + totalFoundPos + tempSeq.Length;
                          digestFindIndexList.Add( nGlobalPosFoundInSeq );
                          arrDividerIndexTempList.Add( i ); // found and add the diverder found position to list
                          seqStartPosition = loc.SeqStartPosition - 1 - 1;
                          for (int findedIndex = 0; findedIndex < digestFindIndexList.Count; findedIndex++)
                          {
                              var newDigestInfo2 = new DigestInformation();
                              newDigestInfo2.EnzymeName = newDigestInfo.EnzymeName;
                              newDigestInfo2.Locations = new DigestLocationCollection();
                              var loc2 = new DigestSeqLocation();
                              loc2.ChainName = loc.ChainName;
                              loc2.MissCleavage = 0;
                              int subSeqLength = (int)digestFindIndexList[findedIndex] - seqStartPosition;

                              // for any case 2, 1 is replaced into findIndex + 1.
                              int subSeqStart = (int)digestFindIndexList[findedIndex] - subSeqLength + 1;
                              string strSeq = "";
                              for (int indx = 0; indx < seqInfo.Chains.Length; indx++)
                              {
                                  if (seqInfo.Chains[indx] == loc.ChainName)
                                  {
                                      strSeq = seqInfo.Sequences[indx];
                                  }
                              }
                              string subSeq2 = strSeq.Substring(subSeqStart, subSeqLength);

                              seqStartPosition = (int)digestFindIndexList[findedIndex];
                              loc2.SubSequence = subSeq2;
                              loc2.SeqStartPosition = subSeqStart + 1;
                              loc2.SeqEndPosition = (int)digestFindIndexList[findedIndex] + 1;
                              newDigestInfo2.Locations.Add( loc2 );
                              // Substitue the existing digestinfo with the new one
                              int index = -1;
                              DigestInformation oldInfo = arrOldDigestList[i];
                              if (arrNewDigestList.Contains(oldInfo))
                              {
                                  index = arrNewDigestList.IndexOf(oldInfo);
                                  arrNewDigestList.Insert( index, newDigestInfo2 );
                              }
                          }
                        } // if(isMatched == true)	 

                        digestFindIndexList.Clear();
                        // To delete the divider AAs from the digest list:
                        foreach (int index in arrDividerIndexTempList)
                        {
                            DigestInformation divider = arrOldDigestList[index];
                            if (arrNewDigestList.Contains(divider))
                            {
                                arrNewDigestList.Remove(divider);
                            }
                        }
                        arrDividerIndexTempList.Clear();

                    } // for( int i = 0; i < arrOldDigestList.Length; i++ )

                    arrOldDigestList.Clear();
                    foreach (DigestInformation digestInfo in arrNewDigestList)
                    {
                        // Unlike DigestSequences, entries the collection already reports present
                        // are kept out of the next scan set.
                        if(!arrOldDigestList.Contains(digestInfo)) 
                        {
                            arrOldDigestList.Add(digestInfo);
                        }
                    }
                } // for( int k = 0; k < digestListCount; k++ );

                foreach (DigestInformation digestInfo in arrNewDigestList)
                {
                    foreach (DigestSeqLocation locInfo in digestInfo.Locations)
                    {
                        locInfo.MissCleavage = 0;
                    }
                } //foreach( DigestInformation digestInfo in arrNewDigestList );

                // After the reset above, any location with a count over 0 still holds a site of
                // this rule, so its peptide is dropped. Joins are rebuilt afterwards by
                // MissCleavedDigestFragmentSequences.
                CalculateMissCleavageNumber(arrRealAALists, ref arrNewDigestList);
                var digestInfoListToDelete = new DigestInformationCollection();
                foreach (DigestInformation digestInfo in arrNewDigestList)
                {
                    foreach (DigestSeqLocation locInfo in digestInfo.Locations)
                    {
                        if(locInfo.MissCleavage > 0)
                        {
                            digestInfoListToDelete.Add( digestInfo );
                        }
                    }
                }
                foreach (DigestInformation digestInfo in digestInfoListToDelete)
                {
                    if( arrNewDigestList.Contains(digestInfo) )
					{
						arrNewDigestList.Remove(digestInfo);
					}
                }
                digestInfoListToDelete.Clear();
                arrMissNCDigestList = arrNewDigestList;
            }
            catch( Exception )
            {
                throw;
            }
            finally
            {
                Trace.WriteLine("Out DigestFragmentSequences");
            }

            return arrMissNCDigestList;
        }

        /// <summary>
        /// Builds missed-cleavage peptides by joining consecutive base peptides of a chain by list
        /// index, sums their stored masses instead of using formulas, and appends the joins to
        /// arrDigestList. In normal mode one call adds joins with 1 through SequenceMissedCleavage
        /// extra neighbours. In nonspecific mode each call adds only joins whose number of extra
        /// neighbours equals the counter.
        /// </summary>
        private void MissCleavedDigest(SequenceInformation seqInfo, ref DigestInformationCollection arrDigestList)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            var startTime = DateTime.Now;
            Trace.WriteLine("In MissCleavedDigest at " + startTime.ToString());

            try
            {
                if (seqInfo == null || arrDigestList == null)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo or arrDigestList is null");
                    throw new ArgumentNullException("seqInfo or arrDigestList is null");
                }

                long missCleavages = seqInfo.SequenceMissedCleavage;
                var szText = string.Format("Miss cleavage number is: {0}.", missCleavages);
                Trace.WriteLineIf(ts.TraceVerbose, szText);

                // Normal mode with a zero allowance adds nothing, and the nonspecific base call
                // also adds nothing because its counter is 0.
                if (!_nonSpecificDigest && missCleavages == 0) // nonspecific has these cleavages
                {
                    return;
                }
                if( _nonSpecificDigest && _currentNumMissedCleavages == 0 )
                {
                  return;
                }

                // Nonspecific calls read the saved base list because their own list starts empty.
                DigestInformationCollection digestList2 = _nonSpecificDigest ? _arrNoMissCleaveDigestList : arrDigestList;

                // get out seqs corresponding to each chain:
                int numSeqs = seqInfo.Chains.Length;
                var arrDigestSubseqList2 = new DigestInformationCollection[numSeqs];
                int fragList = digestList2.Count;
                for (int j = 0; j < numSeqs; j++)
                {
                    arrDigestSubseqList2[j] = new DigestInformationCollection();
                    for (int k = 0; k < fragList; k++)
                    {
                        // The base list's order is kept, which is chain order from
                        // DigestSequences, so index j2+1 is the right-hand neighbour of j2.
                        if (digestList2[k].Locations[0].ChainName == seqInfo.Chains[j])
                        {
                            arrDigestSubseqList2[j].Add(digestList2[k]);
                        }
                    }
                }

                // create list of masses for each location for later use when adding miss cleaves:
                if (!_nonSpecificDigest || (_nonSpecificDigest && _currentNumMissedCleavages == 1))
                {
                    _sumTargetMassMC = new List<List<double>>(); // store target m/z values for miss cleaved locations
                    _sumTargetAvgMassMC = new List<List<double>>(); // store target masses for miss cleaved locations
                    for (int k = 0; k < numSeqs; k++)
                    {
                        var list1 = new List<double>();
                        var list2 = new List<double>();
                        for (int j = 0; j < arrDigestSubseqList2[k].Count; j++)
                        {
                            list1.Add(arrDigestSubseqList2[k][j].TargetMass);
                            list2.Add(arrDigestSubseqList2[k][j].TargetAvgMass);
                        }
                        _sumTargetMassMC.Add(list1);
                        _sumTargetAvgMassMC.Add(list2);
                    }
                }

                /* Create new locations with miss cleaves, compute modified target mass, and add to
                 *   arrDigestList.
                 */

                var arrMissCleaveLists = new DigestInformationCollection[numSeqs];

                int maxMC;
                int minMC;
                // Example: normal mode with allowance 2 runs j3 over 0 and 1, giving joins of 2
                // and 3 base peptides. Nonspecific mode with counter 3 runs only j3 = 2, giving
                // joins of 4 base peptides.
                if (_nonSpecificDigest)
                {
                    maxMC = _currentNumMissedCleavages - 1; // 0-based array indices so no need for index+1
                    minMC = _currentNumMissedCleavages - 1; // 0-based array indices so no need for index+1
                }
                else
                {
                    maxMC = (int)(missCleavages - 1); // 0-based array indices so no need for index+1
                    minMC = 0;
                }

                // Every join takes the first base peptide's enzyme name; an empty base list throws
                // here.
                string enzymeName = digestList2[0].EnzymeName; 

                for (int j = 0; j < numSeqs; j++)
                {
                    arrMissCleaveLists[j] = new DigestInformationCollection();
                    for (int j2 = 0; j2 < arrDigestSubseqList2[j].Count; j2++)
                    {
                        for (int j3 = minMC; j3 <= maxMC; j3++)
                        {
                            // Joins that would run past the chain's last base peptide are skipped.
                            // For example, with 3 base peptides, j2 = 1 and j3 = 1 would need
                            // index 3, so that join is skipped.
                            if (j2 + 1 + j3 < arrDigestSubseqList2[j].Count) // check vs. array indices
                            {
                                var newDigestInfo = new DigestInformation();
                                newDigestInfo.EnzymeName = enzymeName;

                                // the modifications from the base locations must also be in here:
                                int numModifications = arrDigestSubseqList2[j][j2].Modifications.Count;
                                for (int i = 0; i < numModifications; i++)
                                {
                                    var mod = new SequenceModification();
                                    mod.ModificationName = arrDigestSubseqList2[j][j2].Modifications[i].ModificationName;
                                    mod.IsVariableModification = arrDigestSubseqList2[j][j2].Modifications[i].IsVariableModification;
                                    mod.ModificationPosition = arrDigestSubseqList2[j][j2].Modifications[i].ModificationPosition;
                                    newDigestInfo.Modifications.Add(mod);
                                }

                                newDigestInfo.Locations = new DigestLocationCollection(); // init. class' collection
                                var loc = new DigestSeqLocation();
                                // Counts the joined boundaries: joining j3 + 1 extra neighbours
                                // misses that many cleavages.
                                loc.MissCleavage = j3 + 1;   // the + 1 is b/c j3 is a 0-based array index.
                                loc.ChainName = arrDigestSubseqList2[j][j2].Locations[0].ChainName;
                                loc.SubSequence = arrDigestSubseqList2[j][j2].Locations[0].SubSequence;
                                loc.SeqStartPosition = arrDigestSubseqList2[j][j2].Locations[0].SeqStartPosition;
                                loc.SeqEndPosition = arrDigestSubseqList2[j][j2].Locations[0].SeqEndPosition;
                                newDigestInfo.Locations.Add(loc);

                                // Collects the modifications of every absorbed neighbour, so the
                                // join carries those of all its parts.
                                for (int j4 = 0; j4 <= j3; j4++)
                                {
                                    foreach (SequenceModification modification in arrDigestSubseqList2[j][j2 + 1 + j4].Modifications)
                                    {
                                        newDigestInfo.Modifications.Add(modification);
                                    }
                                }

                                // The join ends where its last absorbed neighbour ends, and its
                                // text is cut from the chain sequence at the chain's index.
                                newDigestInfo.Locations[0].SeqEndPosition = arrDigestSubseqList2[j][j2 + 1 + j3].Locations[0].SeqEndPosition;
                                string str = seqInfo.Sequences[j];
                                int length = newDigestInfo.Locations[0].SeqEndPosition - newDigestInfo.Locations[0].SeqStartPosition + 1;
                                str = str.Substring(newDigestInfo.Locations[0].SeqStartPosition - 1, length);
                                newDigestInfo.Locations[0].SubSequence = str;

                                // set the target mass for this location;
                                List<double> list1 = _sumTargetMassMC[j]; 
                                list1[j2] = list1[j2] + arrDigestSubseqList2[j][j2 + 1 + j3].TargetMass;
                                List<double> list2 = _sumTargetAvgMassMC[j];
                                list2[j2] = list2[j2] + arrDigestSubseqList2[j][j2 + 1 + j3].TargetAvgMass;
                                newDigestInfo.TargetMass = _sumTargetMassMC[j][j2]; 
                                newDigestInfo.TargetAvgMass = _sumTargetAvgMassMC[j][j2];

                                if (!_nonSpecificDigest)
                                {
                                    // A join is named by concatenating its parts' names, for
                                    // example T3T4T5 for T3 joined with two neighbours. The
                                    // StringBuilder size is only an initial capacity.
                                    var newDigestLocationKeyString = new StringBuilder((newDigestInfo.Locations[0].MissCleavage + 3) * 4);
                                    for (int j4 = j2; j4 <= j2 + newDigestInfo.Locations[0].MissCleavage; j4++)
                                    {
                                        newDigestLocationKeyString.Append(arrDigestSubseqList2[j][j4].DigestLocationName);
                                    }

                                    newDigestInfo.DigestLocationName = newDigestLocationKeyString.ToString();
                                }

                                arrMissCleaveLists[j].Add(newDigestInfo);
                            }
                        }
                    }
                }

                // Joins are appended after all chains are processed, so the base peptides keep
                // their positions ahead of them.
                for (int j = 0; j < numSeqs; j++)
                {
                    foreach (DigestInformation digestInfo in arrMissCleaveLists[j])
                    {
                        arrDigestList.Add(digestInfo);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            var endTime = DateTime.Now;
            Trace.WriteLine("Out MissCleavedDigest at " + endTime.ToString());
            // Logs only the Seconds component of the elapsed span.
            Trace.WriteLine("Elapsed time in MissCleavedDigest: " + ((TimeSpan)(endTime - startTime)).Seconds);
        }

        /// <summary>
        /// Adds the agent's terminal formula changes to each peptide according to where its first
        /// location sits in its chain. A peptide starting at position 1 gets the C-side change plus
        /// the ^ residue's formula mass. One ending at the chain's last position gets the N-side
        /// change plus the $ residue's mass. Any other peptide gets both changes, and a peptide
        /// covering a whole chain takes the first branch.
        /// </summary>
        private static void AddNCTermGainLossToDigest(SequenceInformation seqInfo, string reagentName, ref DigestInformationCollection arrDigestList)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                if (seqInfo == null || arrDigestList == null)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "seqInfo or arrDigestList is null");
                    throw new ArgumentNullException("seqInfo or arrDigestList is null");
                }

                DataRow dr = null;
                // Rows.Find works on the table's primary key. An agent missing from the table,
                // such as the nonspecific name when it has no row, uses the Trypsin row instead,
                // and the call throws only when that row is missing too.
                dr = _dataDictionary.GetDataDictionary().Tables["ReagentTable"].Rows.Find(reagentName);
                if (dr == null)
                {
                    dr = _dataDictionary.GetDataDictionary().Tables["ReagentTable"].Rows.Find("Trypsin");
                }
                if (dr == null)
                {
                    string szText = "Invalid reagent name: " + reagentName;
                    Trace.WriteLineIf(ts.TraceVerbose, szText);
                    throw new ArgumentOutOfRangeException( szText );
                }

                // The four formula columns are cast to string, so each must hold a string value.
                var nGainFormular = ( string )dr["NGainFormula"];
                var nLossFormular = ( string )dr["NLossFormula"];
                var cGainFormular = ( string )dr["CGainFormula"];
                var cLossFormular = ( string )dr["CLossFormula"];

                double deltaMassMono;
                double deltaMassAverage;
                double deltaMassMostAbundant;
                // Each change is computed from a loss formula and a gain formula. The N pair feeds
                // deltaMassMono and the C pair feeds deltaMassMono2.
                _dataDictionary.ComputeDeltaMass(nLossFormular, nGainFormular, out deltaMassMono, out deltaMassAverage, out deltaMassMostAbundant);
                double deltaMassMono2;
                double deltaMassAverage2;
                double deltaMassMostAbundant2;
                _dataDictionary.ComputeDeltaMass(cLossFormular, cGainFormular, out deltaMassMono2, out deltaMassAverage2, out deltaMassMostAbundant2);

                string sNTermResFormula, sCTermResFormula;
                string sResidueSearch = "^";
                // The ^ and $ rows of the amino-acid table supply the formulas for the chain's
                // terminal groups; a missing row throws an ArgumentOutOfRangeException.
                dr = _dataDictionary.GetDataDictionary().Tables["AminoAcidTable"].Rows.Find(sResidueSearch);
                if (dr == null)
                {
                    string szText = BaseUtilities.GetResourceString("Invalid_Amino_Acid", true) + sResidueSearch;
                    Trace.WriteLineIf(ts.TraceVerbose, szText);
                    throw new ArgumentOutOfRangeException( szText );
                }

                sNTermResFormula = (string)dr["ResFormula"];

                sResidueSearch = "$";
                dr = _dataDictionary.GetDataDictionary().Tables["AminoAcidTable"].Rows.Find(sResidueSearch);
                if (dr == null)
                {
                    string szText = BaseUtilities.GetResourceString("Invalid_Amino_Acid", true) + sResidueSearch;
                    Trace.WriteLineIf(ts.TraceVerbose, szText);
                    throw new ArgumentOutOfRangeException( szText );
                }

                sCTermResFormula = (string)dr["ResFormula"];

                double OHMonoMass, OHAverageMass, OHMostAbundantMass;
                // An empty first formula makes the result the plain mass of the terminal residue
                // formula.
                _dataDictionary.ComputeDeltaMass("", sCTermResFormula, out OHMonoMass, out OHAverageMass, out OHMostAbundantMass);
                double hMonoMass, hAverageMass, hMostAbundantMass;
                _dataDictionary.ComputeDeltaMass("", sNTermResFormula, out hMonoMass, out hAverageMass, out hMostAbundantMass);

                int fragCount = arrDigestList.Count;
                for (int k = 0; k < fragCount; k++)
                {
                    DigestLocationCollection loc = arrDigestList[k].Locations;
                    string chainName = loc[0].ChainName;
                    int seqStartPos = loc[0].SeqStartPosition;
                    int seqEndPos = loc[0].SeqEndPosition;
                    // Example with illustrative values of 0.5 for the N change, 0.25 for the C
                    // change, 2 for the ^ mass and 3 for the $ mass: a peptide at 1 to 5 with mass
                    // 100 becomes 102.25, an internal one becomes 100.75, and one ending at the
                    // chain end becomes 103.5.
                    if (seqStartPos == 1)
                    {
                        // A zero mass, left by an empty formula, stays zero.
                        if (arrDigestList[k].TargetMass != 0)
                        {
                            arrDigestList[k].TargetMass = arrDigestList[k].TargetMass + deltaMassMono2 + hMonoMass;
                        }
                        if (arrDigestList[k].TargetAvgMass != 0)
                        {
                            arrDigestList[k].TargetAvgMass = arrDigestList[k].TargetAvgMass + deltaMassAverage2 + hAverageMass;
                        }
                    }
                    else
                    {
                        bool isEnd = false;
                        int lenCount = seqInfo.Chains.Length;
                        for (int m = 0; m < lenCount; m++)
                        {
                            // Only the first location's chain and end are compared with the chain
                            // lengths.
                            if (chainName == seqInfo.Chains[m] && seqEndPos == seqInfo.Sequences[m].Length)
                            {
                                isEnd = true;
                                break;
                            }
                        }

                        if (isEnd)
                        {
                            if (arrDigestList[k].TargetMass != 0)
                            {
                                arrDigestList[k].TargetMass = arrDigestList[k].TargetMass + deltaMassMono + OHMonoMass;
                            }
                            if (arrDigestList[k].TargetAvgMass != 0)
                            {
                                arrDigestList[k].TargetAvgMass = arrDigestList[k].TargetAvgMass + deltaMassAverage + OHAverageMass;
                            }
                        }
                        else
                        {
                            if (arrDigestList[k].TargetMass != 0)
                            {
                                arrDigestList[k].TargetMass = arrDigestList[k].TargetMass + deltaMassMono + deltaMassMono2;
                            }
                            if (arrDigestList[k].TargetAvgMass != 0)
                            {
                                arrDigestList[k].TargetAvgMass = arrDigestList[k].TargetAvgMass + deltaMassAverage + deltaMassAverage2;
                            }
                        }
                    }
                }
            }
            catch( Exception )
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
            }
        }

        /// <summary>
        /// For each link, peptides with a location covering the link start get the link and its
        /// delta mass. Peptides holding only one end are paired across the two ends into combined
        /// peptides that hold both sets of locations, and each original that paired is replaced by
        /// its combinations. A link with both ends in one location only adds its mass.
        /// </summary>
        private static void ProcessLinkForDigest(SequenceInformation seqInfo, ref DigestInformationCollection arrDigestList)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                if (seqInfo == null || arrDigestList == null)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo or arrDigestList is null");
                    throw new ArgumentNullException("seqInfo or arrDigestList is null");
                }
                /**
                 *	Attention: Currently the max. link # is 2, so this code is based on the assumption
                 */
                foreach( SequenceLinks links in seqInfo.Links )
                {
                    var firstLinkIndexs = new ArrayList();
                    var secondLinkIndexs = new ArrayList();
                    string linkStartPosition = links.LinkStartPosition;
                    string linkEndPosition = links.LinkEndPosition;
                    // Both positions use the same format as modification positions: a chain prefix
                    // character, then ^, $ or a number.
                    string linkStartFirstNumber = linkStartPosition.Substring( 0, 1 );
                    string linkStartChainName = GetChainName( linkStartFirstNumber );
                    string linkEndFirstNumber = linkEndPosition.Substring( 0, 1 );
                    string linkEndChainName = GetChainName( linkEndFirstNumber );
                    linkStartPosition = linkStartPosition.Substring( 1 );
                    int linkStartIndex = -1;
                    int linkEndIndex = -1;
                    if( linkStartPosition == "^" )
                    {
                        linkStartIndex = 1;
                    }
                    else if( linkStartPosition == "$" )
                    {
                        int seqLengthFirst = -1;
                        for( int k = 0; k < seqInfo.Chains.Length; k++)
                        {
                            if( linkStartChainName == seqInfo.Chains[k] )
                            {
                                seqLengthFirst = seqInfo.Sequences[k].Length;
                                break;
                            }
                        }
                        linkStartIndex = seqLengthFirst;
                    }
                    else
                    {
                        linkStartIndex = Convert.ToInt32( linkStartPosition );
                    }
                    linkEndPosition = linkEndPosition.Substring( 1 );
                    if( linkEndPosition == "^" )
                    {
                        linkEndIndex = 1;
                    }
                    else if( linkEndPosition == "$" )
                    {
                        int seqLengthEnd = -1;
                        for( int k = 0; k < seqInfo.Chains.Length; k++)
                        {
                            if( linkEndChainName == seqInfo.Chains[k] )
                            {
                                seqLengthEnd = seqInfo.Sequences[k].Length;
                                break;
                            }
                        }

                        linkEndIndex = seqLengthEnd;
                    }
                    else
                    {
                        linkEndIndex = Convert.ToInt32( linkEndPosition );
                    }

                    int digestListCount = arrDigestList.Count;
                    for (int i = 0; i < digestListCount; i++)
                    {
                        DigestInformation digestInfo = arrDigestList[i];
                        foreach ( DigestSeqLocation seqLoc in digestInfo.Locations )
                        {
                            string subSeqChainName = seqLoc.ChainName;
                            int seqStartPosition = seqLoc.SeqStartPosition;
                            int seqEndPosition = seqLoc.SeqEndPosition;
                            // The start end owns the link. Only a location covering the start adds
                            // the link and its delta, so a combined peptide carries the delta
                            // once, from its first part.
                            if( ( linkStartChainName == subSeqChainName ) && ( linkStartIndex >= seqStartPosition ) && 
                                ( linkStartIndex <= seqEndPosition ) )
                            {
                                arrDigestList[i].Links.Add( links );
                                IChemDataDictionary dataDictionary = _dataDictionary;
                                ILink linker = dataDictionary.GetLink( links.LinkName );
                                if( linker == null )
                                {
                                    string szText = string.Format(BaseUtilities.GetResourceString("Cant_get_Link", true), links.LinkName );
                                    Trace.WriteLineIf(ts.TraceVerbose, szText);
                                    throw new ArgumentOutOfRangeException( szText );
                                }
                                var delLinkMass = linker.LinkDeltaMass;
                                var delLinkAvgMass = linker.LinkDeltaAvgMass;

                                arrDigestList[i].TargetMass = digestInfo.TargetMass + delLinkMass;
                                arrDigestList[i].TargetAvgMass = digestInfo.TargetAvgMass + delLinkAvgMass;
                                if( ( linkStartChainName == subSeqChainName ) && ( linkStartIndex >= seqStartPosition ) && 
                                    ( linkStartIndex <= seqEndPosition ) && 
                                    ( linkEndChainName == subSeqChainName ) && ( linkEndIndex >= seqStartPosition ) && 
                                    ( linkEndIndex <= seqEndPosition ) )
                                {
                                }
                                else
                                {
                                    bool bIsFirstNotFound = true;
                                    foreach (object index in firstLinkIndexs)
                                    {
                                        if ((int)index == i)
                                        {
                                            bIsFirstNotFound = false;
                                            break;
                                        }
                                    }
                                    if( bIsFirstNotFound )
                                    {
                                        firstLinkIndexs.Add( i );
                                    }
                                }

                                // Skips the end test for this location, so a location covering the
                                // start never also lands in the second list.
                                continue;
                            }

                            // Reached only by locations that do not cover the start, so the inner
                            // both-ends test always fails and the peptide is recorded as holding
                            // the far end.
                            if( ( linkEndChainName == subSeqChainName ) && 
                                ( linkEndIndex >= seqStartPosition ) && ( linkEndIndex <= seqEndPosition ) )
                            {
                                if( ( linkStartChainName == subSeqChainName ) && ( linkStartIndex >= seqStartPosition ) && 
                                    ( linkStartIndex <= seqEndPosition ) && 
                                    ( linkEndChainName == subSeqChainName ) && ( linkEndIndex >= seqStartPosition ) && 
                                    ( linkEndIndex <= seqEndPosition ) )
                                {
                                }
                                else
                                {
                                    bool bIsSecondNotFound = true;
                                    foreach (object index1 in secondLinkIndexs)
                                    {
                                        if ((int)index1 == i)
                                        {
                                            bIsSecondNotFound = false;
                                            break;
                                        }
                                    }
                                    if( bIsSecondNotFound )
                                    {
                                        secondLinkIndexs.Add( i );
                                    }
                                }

                            } // if( ( linkEndChainName == subSeqChainName )...
                        } // foreach digest loc

                    } // for digest list count

                    // One flag per index records whether that peptide paired at least once; only
                    // flagged originals are removed later.
                    int firstCount = firstLinkIndexs.Count;
                    int secondCount = secondLinkIndexs.Count;
                    var bArrFirstFlags = new bool[firstCount];
                    for (int k = 0; k < firstCount; k++)
                    {
                        bArrFirstFlags[k] = false;
                    }
                    var bArrSecondFlags = new bool[secondCount];
                    for (int k = 0; k < secondCount; k++)
                    {
                        bArrSecondFlags[k] = false;
                    }

                    var arrDigestListToDelete = new DigestInformationCollection();
                    // Pairs every start-side peptide with every end-side peptide. Example: P1 with
                    // mass 500 plus a link delta of 2 and P2 with mass 600 give a combined peptide
                    // of 1102, with P1's locations first.
                    for (int j = 0; j < firstLinkIndexs.Count; j++)
                    {
                        int index1 = (int)firstLinkIndexs[j];
                        DigestInformation digestInfo1 = arrDigestList[index1];
                        for (int k = 0; k < secondLinkIndexs.Count; k++)
                        {
                            // Starts as a field-by-field copy of the first peptide's
                            // modifications, links and locations, so removing the originals below
                            // does not affect it.
                            var newDigestInfo = new DigestInformation();
                            newDigestInfo.EnzymeName = digestInfo1.EnzymeName;
                            newDigestInfo.TargetMass = digestInfo1.TargetMass;
                            newDigestInfo.TargetAvgMass = digestInfo1.TargetAvgMass;
                            // Put modification into the new digest info
                            int count1 = digestInfo1.Modifications.Count;
                            for (int m = 0; m < count1; m++)
                            {
                                var mod = new SequenceModification();
                                mod.ModificationName = digestInfo1.Modifications[m].ModificationName;
                                mod.IsVariableModification = digestInfo1.Modifications[m].IsVariableModification;
                                mod.ModificationPosition = digestInfo1.Modifications[m].ModificationPosition;
                                newDigestInfo.Modifications.Add(mod);
                            }
                            // Put links into the new digest info
                            int count2 = digestInfo1.Links.Count;
                            for (int m = 0; m < count2; m++)
                            {
                                var linker = new SequenceLinks();
                                linker.LinkName = digestInfo1.Links[m].LinkName;
                                linker.LinkStartPosition = digestInfo1.Links[m].LinkStartPosition;
                                linker.LinkEndPosition = digestInfo1.Links[m].LinkEndPosition;
                                newDigestInfo.Links.Add(linker);
                            }
                            // Put locations into the new digest info
                            newDigestInfo.Locations = new DigestLocationCollection();
                            for (int m = 0; m < digestInfo1.Locations.Count; m++)
                            {
                                var loc = new DigestSeqLocation();
                                loc.MissCleavage = digestInfo1.Locations[m].MissCleavage;
                                loc.ChainName = digestInfo1.Locations[m].ChainName;
                                loc.SubSequence = digestInfo1.Locations[m].SubSequence;
                                loc.SeqStartPosition = digestInfo1.Locations[m].SeqStartPosition;
                                loc.SeqEndPosition = digestInfo1.Locations[m].SeqEndPosition;
                                newDigestInfo.Locations.Add(loc);
                            }

                            int index2 = (int)secondLinkIndexs[k];
                            DigestInformation digestInfo2 = arrDigestList[index2];
                            var bIsFound = false;
                            for( int k2 = 0; k2 < digestInfo2.Locations.Count; k2++ )
                            {
                                var loc2 = new DigestSeqLocation();
                                loc2.ChainName = digestInfo2.Locations[k2].ChainName;
                                loc2.SubSequence = digestInfo2.Locations[k2].SubSequence;
                                loc2.SeqStartPosition = digestInfo2.Locations[k2].SeqStartPosition;
                                loc2.SeqEndPosition = digestInfo2.Locations[k2].SeqEndPosition;
                                for (int m = 0; m < digestInfo1.Locations.Count; m++)
                                {
                                    var loc1 = new DigestSeqLocation();
                                    loc1.MissCleavage = digestInfo1.Locations[m].MissCleavage;
                                    loc1.ChainName = digestInfo1.Locations[m].ChainName;
                                    loc1.SubSequence = digestInfo1.Locations[m].SubSequence;
                                    loc1.SeqStartPosition = digestInfo1.Locations[m].SeqStartPosition;
                                    loc1.SeqEndPosition = digestInfo1.Locations[m].SeqEndPosition;

                                    if( loc2.ChainName == loc1.ChainName )
                                    {
                                        // && binds tighter than ||, so the test is whether loc2's
                                        // start or its end lies inside loc1; any such overlap
                                        // rejects the pair.
                                        if( ( loc2.SeqStartPosition >= loc1.SeqStartPosition ) && 
                                            ( loc2.SeqStartPosition <= loc1.SeqEndPosition ) || 
                                            ( loc2.SeqEndPosition >= loc1.SeqStartPosition ) && 
                                            ( loc2.SeqEndPosition <= loc1.SeqEndPosition ) )
                                        {
                                            bIsFound = true;
                                            break;
                                        }
                                    }
                                }
                                if( bIsFound )
                                {
                                    break;
                                }
                            }

                            // Both sides are flagged only when their locations do not overlap; the
                            // masses, modifications, links and locations of the second peptide are
                            // then appended.
                            if( !bIsFound )
                            {
                                bArrFirstFlags[j] = true;
                                bArrSecondFlags[k] = true;

                                newDigestInfo.TargetMass = digestInfo1.TargetMass + digestInfo2.TargetMass;
                                newDigestInfo.TargetAvgMass = digestInfo1.TargetAvgMass + digestInfo2.TargetAvgMass;
                                int count3 = digestInfo2.Modifications.Count;
                                for (int m = 0; m < count3; m++)
                                {
                                    var mod = new SequenceModification();
                                    mod.ModificationName = digestInfo2.Modifications[m].ModificationName;
                                    mod.IsVariableModification = digestInfo2.Modifications[m].IsVariableModification;
                                    mod.ModificationPosition = digestInfo2.Modifications[m].ModificationPosition;
                                    newDigestInfo.Modifications.Add(mod);
                                }
                                int count4 = digestInfo2.Links.Count;
                                for (int m = 0; m < count4; m++)
                                {
                                    var linker = new SequenceLinks();
                                    linker.LinkName = digestInfo2.Links[m].LinkName;
                                    linker.LinkStartPosition = digestInfo2.Links[m].LinkStartPosition;
                                    linker.LinkEndPosition = digestInfo2.Links[m].LinkEndPosition;
                                    newDigestInfo.Links.Add(linker);
                                }
                                for (int m = 0; m < digestInfo2.Locations.Count; m++)
                                {
                                    var loc = new DigestSeqLocation();
                                    loc.ChainName = digestInfo2.Locations[m].ChainName;
                                    loc.SubSequence = digestInfo2.Locations[m].SubSequence;
                                    loc.MissCleavage = digestInfo2.Locations[m].MissCleavage;
                                    loc.SeqStartPosition = digestInfo2.Locations[m].SeqStartPosition;
                                    loc.SeqEndPosition = digestInfo2.Locations[m].SeqEndPosition;
                                    newDigestInfo.Locations.Add(loc);
                                }

                                // Only combinations within s_maxLinkedPeptides locations are kept.
                                // With the default of 2, a peptide that already holds two
                                // locations cannot gain a third through a later link.
                                if (newDigestInfo.Locations.Count <= s_maxLinkedPeptides)
                                {
                                    arrDigestListToDelete.Add(newDigestInfo);
                                }
                            }
                        } // for( int k = 0; k < secondLinkIndexs.Count; k++ )
                    } // for( int j = 0; j < firstLinkIndexs.Count; j++ )

                    // Originals are removed only if they paired at least once. Unpaired ones stay,
                    // with the link and its delta already applied.
                    var arrOldInfoToDelete = new DigestInformationCollection();
                    for (int k = 0; k < secondLinkIndexs.Count; k++)
                    {
                        if( bArrSecondFlags[k] )
                        {
                            int index1 = (int)secondLinkIndexs[k];
                            arrOldInfoToDelete.Add( arrDigestList[index1] );
                        }
                    }

                    for (int j = 0; j < firstLinkIndexs.Count; j++)
                    {
                        if( bArrFirstFlags[j] )
                        {
                            int index1 = (int)firstLinkIndexs[j];
                            arrOldInfoToDelete.Add( arrDigestList[index1] );
                        }
                    }

                    // Removal and addition run after all pairing for this link, because the index
                    // lists point into the list as it was scanned. The next link then rescans the
                    // updated list.
                    foreach (DigestInformation digestInfo in arrOldInfoToDelete)
                    {
                        if (arrDigestList.Contains(digestInfo))
                        {
                            arrDigestList.Remove(digestInfo);
                        }
                    }

                    foreach (DigestInformation digestInfo in arrDigestListToDelete)
                    {
                        if (!arrDigestList.Contains(digestInfo))
                        {
                            arrDigestList.Add(digestInfo);
                        }
                    }

                } // foreach( SequenceLinks links in seqInfo.Links )
            }
            catch( Exception )
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// For each peptide with n variable modifications, adds 2^n - 1 variants, one for each bit
        /// pattern except all ones; each 0 bit removes that modification and subtracts its delta
        /// mass. The original peptide already stands for the all-ones pattern, since
        /// AddModificationToDigest added every delta.
        /// </summary>
        private static void VariableModificationDigest(SequenceInformation seqInfo, ref DigestInformationCollection arrDigestList)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            try
            {
                if (seqInfo == null || arrDigestList == null)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo or arrDigestList is null");
                    throw new ArgumentNullException("seqInfo or arrDigestList is null");
                }

                var arrVariableMods = new DigestInformationCollection();
                for( int k = 0; k < arrDigestList.Count; k++)
                {
                    var arrVariableList = new SequenceModificationCollection();
                    foreach (SequenceModification mod in arrDigestList[k].Modifications)
                    {
                        bool bIsVariableMod = mod.IsVariableModification;
                        if( bIsVariableMod == true )
                        {
                            arrVariableList.Add( mod );
                        }
                    }

                    {
                        int nVariableModificationCount = arrVariableList.Count;

                        var bArrFlags = new ArrayList();
                        // Example: n = 2 gives the patterns 00, 01 and 10, and character j of a
                        // pattern maps to modification j. So 00 drops both modifications, 01 drops
                        // the first and 10 drops the second. With n = 0 the count is 0 and no
                        // variants are made.
                        int nMaxCount = Convert.ToInt32( Math.Pow( 2, nVariableModificationCount ) ) - 1;
                        var szArrStrings = new string[nMaxCount];
                        for( int nIndex = 0; nIndex < nMaxCount; nIndex ++ )
                        {
                            // Binary text padded with leading zeros to n digits, so every pattern
                            // has exactly one character per modification.
                            string szString = Convert.ToString( nIndex, 2 );
                            szString = szString.PadLeft( nVariableModificationCount, '0' );
                            bArrFlags.Add( szString );
                        }
                        for( int i = 0; i < nMaxCount; i++)
                        {
                            szArrStrings[i] = ( string )bArrFlags[i];
                            char[] flagChars;
                            flagChars = szArrStrings[i].ToCharArray();
                            var digestInfo = new DigestInformation();
                            // The variant starts as a field-by-field copy of the peptide's masses,
                            // modifications, links and locations.
                            digestInfo.EnzymeName = arrDigestList[k].EnzymeName;
                            digestInfo.TargetMass = arrDigestList[k].TargetMass;
                            digestInfo.TargetAvgMass = arrDigestList[k].TargetAvgMass;
                            int count3 = arrDigestList[k].Modifications.Count;
                            for (int m = 0; m < count3; m++)
                            {
                                var mod = new SequenceModification();
                                mod.ModificationName = arrDigestList[k].Modifications[m].ModificationName;
                                mod.IsVariableModification = arrDigestList[k].Modifications[m].IsVariableModification;
                                mod.ModificationPosition = arrDigestList[k].Modifications[m].ModificationPosition;
                                digestInfo.Modifications.Add(mod);
                            }
                            int count4 = arrDigestList[k].Links.Count;
                            for (int m = 0; m < count4; m++)
                            {
                                var linker = new SequenceLinks();
                                linker.LinkName = arrDigestList[k].Links[m].LinkName;
                                linker.LinkStartPosition = arrDigestList[k].Links[m].LinkStartPosition;
                                linker.LinkEndPosition = arrDigestList[k].Links[m].LinkEndPosition;
                                digestInfo.Links.Add(linker);
                            }
                            digestInfo.Locations = new DigestLocationCollection();
                            for( int m = 0; m < arrDigestList[k].Locations.Count; m++ )
                            {
                                var loc = new DigestSeqLocation();
                                loc.MissCleavage = arrDigestList[k].Locations[m].MissCleavage;
                                loc.ChainName = arrDigestList[k].Locations[m].ChainName;
                                loc.SubSequence = arrDigestList[k].Locations[m].SubSequence;
                                loc.SeqStartPosition = arrDigestList[k].Locations[m].SeqStartPosition;
                                loc.SeqEndPosition = arrDigestList[k].Locations[m].SeqEndPosition;
                                digestInfo.Locations.Add(loc);
                            }

                            for (int j = 0; j < nVariableModificationCount; j++)
                            {
                                if( flagChars[j] == '0' )
                                {
                                    string sModName = arrVariableList[j].ModificationName;
                                    // An unknown variable modification name throws an
                                    // ArgumentOutOfRangeException, as in AddModificationToDigest.
                                    IModification mod = _dataDictionary.GetModification( sModName );
                                    if( mod == null )
                                    {
                                        var str = string.Format(BaseUtilities.GetResourceString("Cant_Get_Modification", true), sModName);
                                        Trace.WriteLineIf(ts.TraceVerbose, str);
                                        throw new ArgumentOutOfRangeException( str );
                                    }
                                    var delMass = mod.ModificationDeltaMass;
                                    var delAvgMass = mod.ModificationDeltaAvgMass;
                                    digestInfo.TargetMass = digestInfo.TargetMass - delMass;
                                    digestInfo.TargetAvgMass = digestInfo.TargetAvgMass - delAvgMass;
                                    if( digestInfo.Modifications.Contains( arrVariableList[j] ) )
                                    {
                                        digestInfo.Modifications.Remove( arrVariableList[j] );
                                    }
                                }
                            }

                            arrVariableMods.Add( digestInfo );
                        }
                    }
                }

                // Variants are appended only after the loop, so the k loop, which rereads Count,
                // never reaches them.
                foreach (DigestInformation digestInfo in arrVariableMods)
                {
                    if (!arrDigestList.Contains(digestInfo))
                    {
                        arrDigestList.Add(digestInfo);
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
            }
        }

        /// <summary>
        /// Recounts each location's missed cleavages from zero by running every agent's rule as a
        /// regular expression and adding the counts agent by agent. A peptide is dropped when its
        /// running count passes the allowance times the number of agents counted so far. Example:
        /// allowance 1 with two agents gives a limit of 1 after the first agent and 2 after the
        /// second.
        /// </summary>
        private static void GetMissCleavageNumber(SequenceInformation seqInfo, ref DigestInformationCollection arrDigestList)
        {
            Trace.WriteLine("In GetMissCleavageNumber");
            if (seqInfo == null || arrDigestList == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "Error - seqInfo or arrDigestList is null");
                throw new ArgumentNullException("seqInfo or arrDigestList is null");
            }

            try
            {
                foreach (DigestInformation digestInfo in arrDigestList)
                {
                    foreach (DigestSeqLocation locInfo in digestInfo.Locations)
                    {
                        locInfo.MissCleavage = 0;
                    }
                }

                string[] arrDigestReagent = seqInfo.Reagents;
                int nReagentCout = arrDigestReagent.Length;
                var szText = string.Format("Reagent count is: {0}.", nReagentCout);
                Trace.WriteLineIf(ts.TraceVerbose, szText);

                var bArrFlags = new DigestInformationCollection();
                for (int i = 0; i < nReagentCout; i++)
                {
                    CalculateMissCleavageNumber(GetReagentRule(arrDigestReagent[i]), ref arrDigestList);

                    foreach (DigestInformation digestInfo in arrDigestList)
                    {
                        foreach (DigestSeqLocation locInfo in digestInfo.Locations)
                        {
                            // A peptide can be flagged once per location and per agent; the
                            // removal loop's Contains check skips the repeats.
                            if (locInfo.MissCleavage > seqInfo.SequenceMissedCleavage * (i + 1))
                            {
                                bArrFlags.Add(digestInfo);
                            }
                        }
                    }
                }

                foreach( DigestInformation digestInfo in bArrFlags )
                {
                    if (arrDigestList.Contains(digestInfo))
                    {
                        arrDigestList.Remove(digestInfo);
                    }
                }
                bArrFlags.Clear();
            }
            catch
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish );
            }
        }

        /// <summary>
        /// Matches by prefix against the static m_seqInfo. It returns the first chain name that
        /// starts with the given text, or an empty string when none does.
        /// </summary>
        private static string GetChainName(string szChainIndex)
        {  // to get the related chain name from the current chain index
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            string szName = "";
            try
            {
                int count2 = m_seqInfo.Chains.Length;
                for( int k = 0; k < count2; k++ )
                {
                    string name2 = m_seqInfo.Chains[k];
                    if ( name2.StartsWith( szChainIndex ) == true )
                    {
                        szName = name2;
                        break;
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

            return szName;
        }

        /// <summary>
        /// Create list of cleavage rule symbols based on the given agent name.
        /// </summary>
        /// <param name="reagentName">
        /// Name of the cleavage agent. For example, want list for "Trypsin" so pass "Trypsin".
        /// </param>
        /// <returns>
        /// Number of lists is equal to DigestRuleColumns and it includes the cleavage rule symbols.
        /// But the nonspecific rule is not replaced in this method.
        /// </returns>
        public static ArrayList[] GetReagentRuleAALists(string reagentName) // To get the rule AAs list from the rule string
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            ArrayList[] arrCleaveRuleAALists = null;
            try
            {
                // A null or empty name throws an ArgumentNullException before any lookup.
                if (reagentName == null || reagentName == string.Empty)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - reagentName is null");
                    throw new ArgumentNullException("reagentName object is null");
                }

                string ruleString = GetReagentRule(reagentName);
                // An agent with no rule text, whether missing from the table or holding an empty
                // rule, throws an ArgumentOutOfRangeException.
                if (ruleString == null || ruleString == string.Empty)
                {
                    var strError = string.Format(BaseUtilities.GetResourceString("Cleavage_Rule_Empty", true), reagentName);
                    Trace.WriteLineIf(ts.TraceVerbose, strError);
                    throw new ArgumentOutOfRangeException(strError);
                }

                // get rule symbols
                ruleString = ruleString.Trim(new[] { '[', ']' });
                int dim1 = DigestRuleColumns; // no. char. lists to return 
                var arrRuleString = ruleString.Split(new[] { ']' });
                int dim2 = arrRuleString.Length;
                // Sized to DigestRuleColumns, so a rule must hold at most that many groups; a rule
                // with fewer groups leaves a null slot.
                var arrRuleCharLists = new ArrayList[dim1];
                for (int j = 0; j < dim2; j++)
                {
                    arrRuleString[j] = arrRuleString[j].Trim(new[] { '[', ']' });
                    var chars = arrRuleString[j].ToCharArray();
                    arrRuleCharLists[j] = new ArrayList();
                    foreach (char ch in chars)
                    {
                        arrRuleCharLists[j].Add(ch); // fill the char string list into the array list.
                    }
                }

                // Validation throws on a bad symbol rather than returning false, so this branch is
                // taken on every normal return and dash ranges are always expanded.
                if (ValidateRuleCharList(arrRuleCharLists))
                {
                    arrCleaveRuleAALists = GetCleaveRuleAALists(arrRuleCharLists);
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

            return arrCleaveRuleAALists;
        }

        /// <summary>
        /// Looks the agent up by primary key in the reagent table and returns its trimmed
        /// CleaveRule. The nonspecific name gets the built-in rule only when the table has no row
        /// for it, and any other unknown name gets null.
        /// </summary>
        private static string GetReagentRule(string reagentName) // To get the rule string for the reagent
        {
            string ruleString = null;
            DataRow dr = _dataDictionary.GetDataDictionary().Tables["ReagentTable"].Rows.Find(reagentName);
            if (dr != null)
            {
                ruleString = (string)dr["CleaveRule"];
                ruleString = ruleString.Trim();
            }
            else if (reagentName == NonspecificDigestReagentName)
            {
                ruleString = NonspecificDigestReagentRule;
            }
            return ruleString;
        }

        /// <summary>
        /// Replaces any rule list that starts with '^' by the sorted one-letter symbols not listed
        /// after it; for example, {^, P} becomes every symbol except P. Other lists pass through as
        /// the same object. The '^' is removed from the input list itself, so the caller's list
        /// changes too.
        /// </summary>
        private static ArrayList[] GetReagentRuleRealAALists(ArrayList[] arrAALists)
        {
            Trace.WriteLine("In GetReagentRuleAALists");
            if (arrAALists == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "Error - arrAALists is null");
                throw new ArgumentNullException("arrAALists is null");
            }

            try
            {
                var arrNewAALists = new ArrayList[DigestRuleColumns];
                for (int i = 0; i < DigestRuleColumns; i++)
                {
                    arrNewAALists[i] = new ArrayList();
                    // Both slots must hold a list with at least one symbol, since element 0 is
                    // read unconditionally.
                    if ((char)arrAALists[i][0] == '^')
                    {
                        arrAALists[i].RemoveAt(0);
                        char[] arrOneSymbolAAList = GetOneSymbolAAList();
                        // Sorting makes the expanded list come out in alphabetical order rather
                        // than table order.
                        Array.Sort(arrOneSymbolAAList);
                        for (int index1 = 0; index1 < arrOneSymbolAAList.Length; index1++)
                        {
                            var isFound = true;
                            foreach (char ch in arrAALists[i])
                            {
                                if (arrOneSymbolAAList[index1] == ch)
                                {
                                    isFound = false;
                                    break;
                                }
                            }

                            if (isFound)
                            {
                                arrNewAALists[i].Add(arrOneSymbolAAList[index1]);
                            }
                        }
                    }
                    else
                    {
                        arrNewAALists[i] = arrAALists[i];
                    }
                }

                return arrNewAALists;
            }
            catch
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Adds the number of missed cleavages in each location, found by matching the reagent's
        /// cleavage rule as a regular expression.
        /// </summary>
        /// <param name="reagentRule"></param>
        /// <param name="arrDigestList"></param>
        private static void CalculateMissCleavageNumber(string reagentRule, ref DigestInformationCollection arrDigestList)
        {
            var startTime = DateTime.Now;
            Trace.WriteLine("In CalculateMissCleavageNumber at " + startTime.ToString());

            // Nonspecific rule: every adjacent pair is a site, so a location adds its length minus
            // 1; for example, GAVL adds 3.
            if (reagentRule == NonspecificDigestReagentRule)
            {
                foreach( DigestInformation digestInfo in arrDigestList ) 
                {
                    foreach( DigestSeqLocation locInfo in digestInfo.Locations ) 
                    {
                        locInfo.MissCleavage += locInfo.SubSequence.Length - 1;
                    }
                }
            }
            else
            {
                // The rule sits in a zero-width lookahead, so every start position where it
                // matches counts, overlapping ones included. Example: with [KR][^P], AKPRGK counts
                // 1, because K before P fails, R before G matches, and the final K has no
                // following residue. A rule text that is not a valid pattern throws an
                // ArgumentException from the Regex constructor.
                var regexRule = new Regex("(?=" + reagentRule + ")", RegexOptions.Compiled);
                foreach (DigestInformation digestInfo in arrDigestList)
                {
                    foreach (DigestSeqLocation locInfo in digestInfo.Locations)
                    {
                        locInfo.MissCleavage = locInfo.MissCleavage + regexRule.Matches(locInfo.SubSequence).Count;
                    }
                }
            }

            var endTime = DateTime.Now;
            Trace.WriteLine("Out CalculateMissCleavageNumber at " + endTime.ToString());
            Trace.WriteLine("Elapsed time in new CalculateMissCleavageNumber: " + ((TimeSpan)(endTime - startTime)).Seconds);
        }

        /// <summary>
        /// Adds the number of missed cleavages in each location, found by checking the rule AA lists.
        /// </summary>
        /// <param name="arrRealAALists"></param>
        /// <param name="arrDigestList"></param>
        private static void CalculateMissCleavageNumber(ArrayList[] arrRealAALists, ref DigestInformationCollection arrDigestList)
        {
            var startTime = DateTime.Now;
            Trace.WriteLine("In CalculateMissCleavageNumber at " + startTime.ToString());
            if (arrRealAALists == null || arrDigestList == null)
            {
                Trace.WriteLineIf(ts.TraceVerbose, "Error - arrRealAALists or arrDigestList is null");
                throw new ArgumentNullException("arrRealAALists or arrDigestList is null");
            }
            try
            {
                // assumes only 2 arrays are in arrRealAALists, "list 0" and "list 1"
                int firstList = 0;
                int secondList = 1;

                // Counts every occurrence of a list-0 residue followed by a list-1 residue inside
                // each location and adds it to the existing count. A residue in last place has no
                // follower and ends that scan. Example: with lists {K, R} and every symbol but P,
                // AKPRGK adds 1.
                int nNC = arrRealAALists[firstList].Count; // total # of "list 0" rule chars
                for (int j = 0; j < nNC; j++)
                {
                    var ch = (char)arrRealAALists[firstList][j];
                    foreach (DigestInformation info in arrDigestList)
                    {
                        foreach (DigestSeqLocation loc in info.Locations)
                        {
                            string subSeq = loc.SubSequence;

                            for (int i = 0; i < subSeq.Length; i++)
                            {
                                var tempCh = subSeq[i];
                                if (tempCh == ch) // is the character in that list?
                                {
                                    // yes it is, check to see if next character is in "list 1"
                                    // if i + 1 >= length then we are at end of group and don't need to check further
                                    if (i + 1 >= subSeq.Length)
                                    {
                                        break;
                                    }

                                    var followChar = subSeq[i + 1];
                                    var bIsMatched = false;
                                    for (int k = 0; k < arrRealAALists[secondList].Count; k++)
                                    {
                                        var nextCh = (char)arrRealAALists[secondList][k];
                                        if (followChar == nextCh)
                                        {
                                            bIsMatched = true;
                                            break;
                                        }
                                    }
                                    if (bIsMatched)
                                    {
                                        loc.MissCleavage = loc.MissCleavage + 1;
                                    }
                                } // if( tempCh == ch )
                            } // for( int i = 0; i < nLength; i++ )
                        } // foreach (DigestSeqLocation loc in info.Locations)
                    } // foreach (DigestInformation info in arrDigestList)
                } // for( int j = 0; j < nNC; j++ )
            }
            catch
            {
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            var endTime = DateTime.Now;
            Trace.WriteLine("Out CalculateMissCleavageNumber at " + endTime.ToString());
            Trace.WriteLine("Elapsed time in CalculateMissCleavageNumber: " + ((TimeSpan)(endTime - startTime)).Seconds);
        }

        /// <summary>
        /// Expands each group's characters. A '^' is kept as a marker, a '-' adds the symbols
        /// strictly between its neighbours in sorted one-letter order, and every other character is
        /// kept as it is. Example: A-D gives A, then B and C from the dash, then D, when the table
        /// holds those letters.
        /// </summary>
        public static ArrayList[] GetCleaveRuleAALists(ArrayList[] arrRuleCharLists)
        // Get AAs list from the char lists which include the rule characters and non-AA characters
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            ArrayList[] arrAALists = null;
            try
            {
                if (arrRuleCharLists == null)
                {
                    arrAALists = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "arrRuleCharLists is null");
                    throw new ArgumentNullException("arrRuleCharLists object is null");
                }

                int dim1 = arrRuleCharLists.Length;
                arrAALists = new ArrayList[dim1];
                char[] arrOneSymbolAAList = GetOneSymbolAAList();
                Array.Sort(arrOneSymbolAAList);
                for (int i = 0; i < arrRuleCharLists.Length; i++)
                {
                    arrAALists[i] = new ArrayList();
                    for (int j = 0; j < arrRuleCharLists[i].Count; j++)
                    {
                        var ch = (char)arrRuleCharLists[i][j];
                        if (ch == DigestRuleNotSymbol)
                        {
                            arrAALists[i].Add(ch);
                        }
                        else if (ch == DigestRuleDashSymbol)
                        {
                            // The dash needs a symbol on each side within the same group, since
                            // both neighbours are read by index.
                            var leftCh = (char)arrRuleCharLists[i][j - 1];
                            var rightCh = (char)arrRuleCharLists[i][j + 1];
                            int nIndexOfLeftCh = Array.IndexOf(arrOneSymbolAAList, leftCh);
                            int nIndexOfRightCh = Array.IndexOf(arrOneSymbolAAList, rightCh);
                            for (int k = nIndexOfLeftCh + 1; k < nIndexOfRightCh; k++)
                            {
                                var tempCh = arrOneSymbolAAList[k];
                                arrAALists[i].Add(tempCh);
                            }
                        }
                        else
                        {
                            arrAALists[i].Add(ch);
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

            return arrAALists;
        }

        /// <summary>
        /// Collects the SymbolSingleLetter value of every amino-acid row except the ^ and $
        /// terminal rows, in table order. Callers sort the result when they need ranges or
        /// alphabetical output.
        /// </summary>
        public static char[] GetOneSymbolAAList()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            char[] arrAAList = null;
            try
            {
                int arrAASize = _dataDictionary.GetDataDictionary().Tables["AminoAcidTable"].Rows.Count;
                arrAAList = new char[arrAASize - 2];
                string szAASequence = "";
                for (int i = 0; i < arrAASize; i++)
                {
                    DataRow dr = _dataDictionary.GetDataDictionary().Tables["AminoAcidTable"].Rows[i];
                    var szSymbol = (string)dr["SymbolSingleLetter"];
                    if (szSymbol != "^" && szSymbol != "$")
                    {
                        var symbol = (string)dr["SymbolSingleLetter"];
                        szAASequence += symbol;
                    }
                }
                arrAAList = szAASequence.ToCharArray();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

            return arrAAList;
        }

        /// <summary>
        /// Returns true or throws an ArgumentOutOfRangeException for a symbol that is neither '^',
        /// '-' nor in the amino-acid table. It never returns false, since the catch block rethrows.
        /// </summary>
        public static bool ValidateRuleCharList(ArrayList[] arrRuleCharLists)
        // Verify the rule chars which are entered by users
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            bool bResult = false;
            try
            {
                if (arrRuleCharLists == null)
                {
                    arrRuleCharLists = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "arrRuleCharLists is null");
                    throw new ArgumentNullException("arrRuleCharLists object is null");
                }

                char[] arrAAList = GetOneSymbolAAList();
                for (int nIndex = 0; nIndex < arrRuleCharLists.Length; nIndex++)
                {
                    foreach (char ch in arrRuleCharLists[nIndex])
                    {
                        bool bIsFind = false;
                        if (ch == DigestRuleNotSymbol || ch == DigestRuleDashSymbol)
                        {
                            break;
                        }
                        for (int j = 0; j < arrAAList.Length; j++)
                        {
                            if (ch == arrAAList[j])
                            {
                                bIsFind = true;
                                break;
                            }
                        }
                        if (bIsFind)
                        {
                            break;
                        }
                        var szError = string.Format(BaseUtilities.GetResourceString("Invalid_Symbol_In_Cleavage", true), ch);
                        Trace.WriteLineIf(ts.TraceVerbose, szError);
                        throw new ArgumentOutOfRangeException(szError);
                    }
                }
                bResult = true;
            }
            catch (Exception ex)
            {
                bResult = false;
                Trace.WriteLine("Error: " + ex.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

            return bResult;
        }

        #region Classes

        /// <summary>
        /// Pairs a list of digest indexes with a link collection; the constructor creates both
        /// empty.
        /// </summary>
        public class LinkedDigestInformation
        {
            public ArrayList arrLinkedDigestIndexs;
            public SequenceLinkCollection arrSeqLinks;
            protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");

            public LinkedDigestInformation()
            {
                arrLinkedDigestIndexs = new ArrayList();
                arrSeqLinks = new SequenceLinkCollection();
            }
        }

        /// <summary>
        /// Typed wrapper that stores LinkedDigestInformation entries in CollectionBase's inner
        /// list.
        /// </summary>
        public class LinkedDigestInfoCollection : CollectionBase
        {
            protected static TraceSwitch ts = new TraceSwitch("PeptideServer", "");
            public LinkedDigestInfoCollection()
            {
            }

            public void Add(LinkedDigestInformation objLinkedDigestInformation)
            {
                List.Add(objLinkedDigestInformation);
            }

            /// <summary>
            /// An index outside the range 0 to Count minus 1 is ignored instead of throwing.
            /// </summary>
            public void Remove(int index)
            {
                // Check to see if there is an item at the supplied index.
                if (index > Count - 1 || index < 0)
                    // If no item exists at the supplied index, nothing is removed.
                {
                    return;
                }
                else
                    // If and item does exists, then the value is removed from the internal List.
                {
                    List.RemoveAt(index);
                }
            }

            /// <summary>
            /// Unlike Remove, the indexer throws for an out-of-range index, as the inner list does.
            /// </summary>
            public LinkedDigestInformation this[int Index]
            {
                // Provides access to values by index.
                get { return (LinkedDigestInformation)List[Index]; }
                set { List[Index] = value; }
            }
        }

        #endregion Classes
    }
}
