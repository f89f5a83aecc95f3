/*
 * Builds lists of hypothetical modified variants of a synthetic peptide and matches them against
 * measured compounds by mass. GetFmocTargetList and GetTbocTargetList check their input and hand
 * off to GetPredictModificationTargetList. That method reads modification names, target residue
 * symbols and delta masses from the shared _dataDictionary, counts the target sites still free on
 * the peptide's chain locations, and emits one candidate for each possible number of added
 * modifications. DoSyntheticMatch takes such a candidate list and a compound list, collects the
 * compounds whose mass lies inside each candidate's tolerance window, and returns one match record
 * per candidate–compound pair. It can then remove the matched compounds from the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Data;
using Agilent.ProteinTools;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.ProteinTools.PeptideServer
{
    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
    {
        #region Private Member Functions

        // Function: to obtain pseudo post translational modification target list for a peptide that potentially predicted modifications.
        // Parameters: synInfoIntact - a synthetic object representing the information of 
        // for a predicted modification, its residues position does not change
        private void GetPredictModificationTargetList(SyntheticInformation synInfoIntact, E_MATCH_MASS_SETS enumMatchSetRule, string[] arrProteinPredictedMods, out SyntheticInformationCollection arrSynListFmoc)
        {
            // Every method here writes a start trace line and writes the finish line from a
            // finally block, so the finish line is written even when an exception escapes.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            SyntheticInformation synInfoFmoc;
            // Callers get an empty collection when no name yields targets. The out value is set to
            // null only on the null-argument path, just before the throw.
            arrSynListFmoc = new SyntheticInformationCollection();
            try
            {
                if (synInfoIntact == null)
                {
                    arrSynListFmoc = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "synInfoIntact is null");
                    throw new ArgumentNullException("synInfoIntact object is null");
                }
                string[] arrmodName = null;
                // The rule decides where the modification names come from. The two pre-tryptic
                // rules use the dictionary's Fmoc or Tboc lists, and both protein PTM rules use
                // the caller's array. The predicted array is read only in the PTM case, which is
                // why the Fmoc and Tboc wrappers can pass null.
                if (enumMatchSetRule == E_MATCH_MASS_SETS.PRE_TRYP_FMOC)
                {
                    arrmodName = _dataDictionary.GetAllFmoc();
                }
                else if (enumMatchSetRule == E_MATCH_MASS_SETS.PRE_TRYP_TBOC)
                {
                    arrmodName = _dataDictionary.GetAllTboc();
                }
                else if (enumMatchSetRule == E_MATCH_MASS_SETS.PROTEIN_PTMS || enumMatchSetRule == E_MATCH_MASS_SETS.PROTEIN_INNATE_PTM)
                {
                    int nLen = arrProteinPredictedMods.Length;
                    arrmodName = new string[nLen];

                    for (int j = 0; j < nLen; j++)
                    {
                        arrmodName[j] = (string)arrProteinPredictedMods[j];
                    }
                }
                // Copies the names into a new array of the same length. Every later step indexes
                // only this copy.
                int modLen = arrmodName.Length;
                string[] arrModificationName = new string[modLen];
                for (int p = 0; p < modLen; p++)
                {
                    arrModificationName[p] = (string)arrmodName[p];
                }
            
                IModification[] arrDictModList = _dataDictionary.GetAllModification();
                // This pass only traces a warning for names missing from the dictionary.
                // Processing goes on, and a missing name is skipped when the targets are
                // built below.
                for (int i = 0; i < arrModificationName.Length; i++)
                {
                    // Names are matched by exact, case-sensitive string equality against each
                    // dictionary entry's ModificationName. Every entry returned by
                    // GetAllModification must be a Modification, because the cast on the next line
                    // throws otherwise.
                    bool bTargetInList = false;
                    foreach(IModification dictionaryMod in arrDictModList)
                    {
                        Modification candiateMod = (Modification)dictionaryMod;
                        if (arrModificationName[i] == candiateMod.ModificationName)
                        {
                            bTargetInList = true;
                            break;
                        }
                    }
                    if (bTargetInList == false)
                    {
                        Trace.WriteLineIf(ts.TraceVerbose, "Warning - Fmoc modification does not exist.");
                    }
                }

                    // Main pass: for each name the dictionary resolves, count the free target
                    // sites across every chain location, then emit candidates carrying 1 up to
                    // that many copies of the modification.
                    for (int i = 0; i < arrModificationName.Length; i++)
                    {
                        // Names the dictionary cannot resolve produce no candidates. This is the
                        // skip that the warning pass above reports.
                        if (_dataDictionary.GetModification(arrModificationName[i]) == null)
                        {
                            continue;
                        }
                        // Gathers every residue symbol the ModAATable row set links to this
                        // modification name. '^' and '$' select the N- and C-terminal branches
                        // below, and any other symbol is compared with single residue letters.
                        ArrayList arrAssociatedAA = new ArrayList();
                        foreach (DataRow dr in _dataDictionary.GetDataDictionary().Tables["ModAATable"].Rows)
                        {
                            if ((string)dr["ModName"] == arrModificationName[i])
                            {
                                arrAssociatedAA.Add(dr["AASymbolSingleLetter"]);
                            }
                        }
                        // Holds the sum of free sites over all of this name's symbols, and is
                        // reset for each name. Example: a modification listed for both 'K' and
                        // '^', on one unmodified location 'AKGK', gets 2 + 1 = 3 targets.
                        int totalTargets = 0;
                        if (arrAssociatedAA != null)
                        {

                            foreach (string aa in arrAssociatedAA)
                            {
                            if (aa == "^")
                            {
                            // Starts from one N-terminal site per chain location and counts the
                            // ones that are unavailable. That count is subtracted from the number
                            // of locations afterward.
                            int totalNTerminalsNotModified = 0;

                            //special case for consideration of N-glutamines that are N-terms that could become pyroglutamine degradation during digestion
                            if (arrModificationName[i] == MODIFICATION_PYROGLU_STRING)
                            {
                                    // For the PyroGlu name, a location is blocked when its
                                    // subsequence does not start with Q. If it does start with Q,
                                    // the location is blocked once for each existing modification
                                    // or link end on that location's chain whose position is '^'.
                                    // Example: locations A 'QAK' and B 'GLR' with no existing
                                    // modifications leave only B blocked, giving 2 - 1 = 1 target.
                                    // Substring(0, 1) needs a non-empty subsequence.
                                    for (int n = 0; n < synInfoIntact.SyntheticLocations.Count; n++)
                                    {
                                        string nA = synInfoIntact.SyntheticLocations[n].SubSequence.Substring(0, 1);
                                        if (nA != "Q")
                                        {
                                            totalNTerminalsNotModified += 1;
                                        }
                                        else
                                        {
                                            foreach(SequenceModification iSeqMod in synInfoIntact.Modifications)
                                            {
                                                // Position strings are read as a one-character chain
                                                // name followed by '^', '$' or a 1-based residue
                                                // number. For example, 'A12' is residue 12 of chain
                                                // A.
                                                string modPos = iSeqMod.ModificationPosition;
                                                string chainOfMod = modPos.Substring(0, 1);
                                                modPos = modPos.Substring(1);
                                                if (modPos == aa && chainOfMod == synInfoIntact.SyntheticLocations[n].ChainName)
                                                {
                                                    totalNTerminalsNotModified += 1;
                                                }
                                            }
                                            // A link blocks this location's terminus when either
                                            // end is on '^' of the same chain. A link with both
                                            // ends there still counts once because the two tests
                                            // are joined by ||.
                                            foreach (SequenceLinks iSeqMod in synInfoIntact.Links)
                                            {
                                                string modPosStart = iSeqMod.LinkStartPosition;
                                                string modPosEnd = iSeqMod.LinkEndPosition;

                                                string chainOfModStart = modPosStart.Substring(0, 1);
                                                string chainOfModEnd = modPosEnd.Substring(0, 1);
                                                modPosStart = modPosStart.Substring(1);
                                                modPosEnd = modPosEnd.Substring(1);
                                                if ((modPosStart == aa && chainOfModStart == synInfoIntact.SyntheticLocations[n].ChainName)
                                                    || (modPosEnd == aa && chainOfModEnd == synInfoIntact.SyntheticLocations[n].ChainName))
                                                {
                                                    totalNTerminalsNotModified += 1;
                                                }
                                            }
                                        }
                                    }
                                    totalTargets += synInfoIntact.SyntheticLocations.Count - totalNTerminalsNotModified;
                            }
                            else
                            {
                                    // Other N-terminal modifications ignore the chain letter.
                                    // Every existing '^' modification, and every link with an end
                                    // on '^', lowers the count whatever chain it is on. Example:
                                    // three locations and one existing 'B^' modification give 3 -
                                    // 1 = 2 targets.
                                    foreach (SequenceModification iSeqMod in synInfoIntact.Modifications)
                                    {
                                        string modifiedNTerminal = iSeqMod.ModificationPosition;
                                        modifiedNTerminal = modifiedNTerminal.Substring(1);
                                        if (modifiedNTerminal == aa)
                                        {
                                            totalNTerminalsNotModified += 1;
                                        }
                                    }
                                    foreach (SequenceLinks iSeqMod in synInfoIntact.Links)
                                    {
                                        string modPositionStart = iSeqMod.LinkStartPosition;
                                        string modPositionEnd = iSeqMod.LinkEndPosition;
                                        modPositionStart = modPositionStart.Substring(1);
                                        modPositionEnd = modPositionEnd.Substring(1);
                                        // One link adds at most one here, even when both of its
                                        // ends are '^'.
                                        if (modPositionStart == aa || modPositionEnd == aa)
                                        {
                                            totalNTerminalsNotModified += 1;
                                        }
                                    }
                                    totalTargets += synInfoIntact.SyntheticLocations.Count - totalNTerminalsNotModified;
                            }
                        }
                        else if (aa == "$")
                        {
                            // C-terminal symbols follow the same rule as the non-PyroGlu
                            // N-terminal branch. Chain letters are ignored, and each '$'
                            // modification, or link with an end on '$', removes one of the
                            // per-location sites.
                            int totalCTerminalsNotModified = 0;

                            foreach (SequenceModification mod in synInfoIntact.Modifications)
                            {
                                string modPosition = mod.ModificationPosition;
                                modPosition = modPosition.Substring(1);
                                if (modPosition == aa)
                                {
                                    totalCTerminalsNotModified += 1;
                                }
                            }
                            foreach (SequenceLinks link in synInfoIntact.Links)
                            {
                                string linkPositionStart = link.LinkStartPosition;
                                string linkPositionEnd = link.LinkEndPosition;
                                linkPositionStart = linkPositionStart.Substring(1);
                                linkPositionEnd = linkPositionEnd.Substring(1);
                                if (linkPositionStart == aa || linkPositionEnd == aa)
                                {
                                    totalCTerminalsNotModified += 1;
                                }
                            }
                            totalTargets += synInfoIntact.SyntheticLocations.Count - totalCTerminalsNotModified;
                        }
                        else
                        {
                            // numberOfAAPosisitions counts the matching residues across all
                            // locations. availableTargets counts the ones already occupied by an
                            // existing modification or link, so the difference between them is the
                            // number of free sites.
                            int numberOfAAPosisitions = 0;
                            int availableTargets = 0;

                            for (int m = 0; m < synInfoIntact.SyntheticLocations.Count; m++)
                            {
                                string chain = synInfoIntact.SyntheticLocations[m].ChainName;
                                string subSequence = synInfoIntact.SyntheticLocations[m].SubSequence;
                                int subSequenceLength = subSequence.Length;
                                for (int n = 0; n < subSequenceLength; n++)
                                {
                                    // Compares one character at a time, so only a single-letter
                                    // symbol can ever match in this branch.
                                    string aaAtSeqPos = subSequence[n].ToString();
                                    if (aaAtSeqPos == aa)
                                    {
                                        //if it is a target aa, but it isn't an N-glyco consensus motif, just don't count this position
                                        if (!_dataDictionary.GetModification(arrModificationName[i]).ModificationNGlycoConsensus || 
                                            subSequence[n] == 'N' && IsAsparagineGlycanConsensusSite(subSequence, n))
                                        {
                                            // The test reads as "not consensus-restricted, or an N
                                            // at a consensus site", because && binds tighter than
                                            // ||. So a consensus-restricted modification counts
                                            // only N residues for which
                                            // IsAsparagineGlycanConsensusSite(subSequence, n)
                                            // holds.
                                            numberOfAAPosisitions += 1;
                                            //boolean if location is already modified
                                            foreach (SequenceModification mod in synInfoIntact.Modifications)
                                            {
                                                string modPosition = mod.ModificationPosition;
                                                string chainOfMod = modPosition.Substring(0, 1);
                                                modPosition = modPosition.Substring(1);
                                                // Terminal positions are skipped before
                                                // Convert.ToInt32, which would throw on '^' or '$'.
                                                // Numeric positions are 1-based, hence the - 1
                                                // before comparing with the 0-based index n. For
                                                // example, 'A5' on chain A matches n = 4.
                                                if (modPosition != "^" && modPosition != "$")
                                                {
                                                    int modPositionInt = System.Convert.ToInt32(modPosition);
                                                    if (chainOfMod == chain && (modPositionInt - 1) == n)
                                                    {
                                                        // The break stops at the first matching
                                                        // modification, so this loop adds at most one per
                                                        // residue position.
                                                        availableTargets += 1;
                                                        break;
                                                    }
                                                }
                                            }
                                            // A link is tested only when both of its ends are
                                            // numeric. A link with a terminal end is passed over
                                            // here even if its other end sits on this residue. The
                                            // break again limits this loop to one per position.
                                            foreach (SequenceLinks link in synInfoIntact.Links)
                                            {
                                                string linkPositionStart = link.LinkStartPosition;
                                                string linkPositionEnd = link.LinkEndPosition;
                                                string chainOfLinkStart = linkPositionStart.Substring(0, 1);
                                                string chainOfLinkEnd = linkPositionEnd.Substring(0, 1);
                                                linkPositionStart = linkPositionStart.Substring(1);
                                                linkPositionEnd = linkPositionEnd.Substring(1);
                                                if ((linkPositionStart != "$" && linkPositionStart != "^") &&
                                                    (linkPositionEnd != "$" && linkPositionEnd != "^"))
                                                {
                                                    int linkPositionStartInt = System.Convert.ToInt32(linkPositionStart);
                                                    int linkPositionEndInt = System.Convert.ToInt32(linkPositionEnd);
                                                    if ((chainOfLinkStart == chain && (linkPositionStartInt - 1) == n) ||
                                                        (chainOfLinkEnd == chain && (linkPositionEndInt - 1) == n))
                                                    {
                                                        availableTargets += 1;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Example: chain A 'PEPTKDEK' with symbol 'K' matches indices 4 and 7.
                            // An existing modification at 'A5' occupies index 4, so 2 - 1 = 1
                            // target is added.
                            totalTargets += numberOfAAPosisitions - availableTargets;
                        }

                        }
                        }
                    
                        // The monoisotopic and average delta masses are read once per name and
                        // reused for every candidate of that name.
                        double deltaMassDouble = _dataDictionary.GetModification(arrModificationName[i]).ModificationDeltaMass;
                        double deltaAvgMassDouble = _dataDictionary.GetModification(arrModificationName[i]).ModificationDeltaAvgMass;

                        // Only the PTM rules apply the dictionary's ProteinMaxLimit, and a limit
                        // of zero means no cap. Example: 7 free sites with a limit of 3 yield
                        // candidates for 1, 2 and 3 copies only.
                        if (enumMatchSetRule == E_MATCH_MASS_SETS.PROTEIN_PTMS || enumMatchSetRule == E_MATCH_MASS_SETS.PROTEIN_INNATE_PTM)
                        {
                            IPredictedModificationMaxLimit xntpredictModMax = _dataDictionary.GetPredictedModificationMaxLimit();
                            if (xntpredictModMax.ProteinMaxLimit != 0 && totalTargets > xntpredictModMax.ProteinMaxLimit)
                            {
                                totalTargets = xntpredictModMax.ProteinMaxLimit;
                            }
                        }
                        // Emits one candidate per copy count l + 1, and a total of zero or less
                        // emits nothing for this name. Example: a theoretical mass of 1000.0, a
                        // delta of 10.5 and two targets give 1010.5 and 1021.0. The average mass
                        // shifts the same way using the average delta.
                        for (int l = 0; l < totalTargets; l++)
                        {
                            synInfoFmoc = new SyntheticInformation();
                            synInfoFmoc.TheoreticalMass = synInfoIntact.TheoreticalMass + ((l + 1) * deltaMassDouble);
                            synInfoFmoc.TheoreticalAvgMass = synInfoIntact.TheoreticalAvgMass + ((l + 1) * deltaAvgMassDouble);
                            string massShift = "";
                            // Both PTM rules are labelled PROTEIN_INNATE_PTM and print the average
                            // delta to four decimals. Fmoc and Tboc print the monoisotopic delta
                            // with default number formatting.
                            if (enumMatchSetRule == E_MATCH_MASS_SETS.PRE_TRYP_FMOC)
                            {
                                synInfoFmoc.Description = E_MATCH_MASS_SETS.PRE_TRYP_FMOC;
                                massShift = deltaMassDouble.ToString();
                            }
                            if (enumMatchSetRule == E_MATCH_MASS_SETS.PRE_TRYP_TBOC)
                            {
                                synInfoFmoc.Description = E_MATCH_MASS_SETS.PRE_TRYP_TBOC;
                                massShift = deltaMassDouble.ToString();
                            }

                            if (enumMatchSetRule == E_MATCH_MASS_SETS.PROTEIN_PTMS || enumMatchSetRule == E_MATCH_MASS_SETS.PROTEIN_INNATE_PTM)
                            {
                                synInfoFmoc.Description = E_MATCH_MASS_SETS.PROTEIN_INNATE_PTM;
                                massShift = deltaAvgMassDouble.ToString("0.0000");
                            }
                            // The label has the form count*name(shift). A '+' is written only when
                            // both deltas are positive; otherwise the shift shows its own sign, or
                            // none for zero. Example: l = 1, name X and shift 10.5 give
                            // '2*X(+10.5)'.
                            if (deltaMassDouble > 0 && deltaAvgMassDouble > 0)
                            {
                                synInfoFmoc.PredictedModification = (l + 1) + "*" + arrModificationName[i] + "(+" + massShift + ")";
                            }
                            else
                            {
                                synInfoFmoc.PredictedModification = (l + 1) + "*" + arrModificationName[i] + "(" + massShift + ")";
                            }

                            if (_dataDictionary.GetModification(arrModificationName[i]) != null)
                            {
                                // The modification is added l + 1 times, so the collection's count
                                // equals the copy count in the label.
                                for (int iCtr = 0; iCtr < l + 1; iCtr++)
                                {
                                    synInfoFmoc.PredictedModificationCollection.Add((Modification)_dataDictionary.GetModification(arrModificationName[i]));
                                }
                            }

                            // Existing modifications and links are carried over, so each candidate
                            // keeps the same occupied positions as the intact peptide.
                            // DoSyntheticMatch passes them on into its match records.
                            foreach (SequenceModification seqmod in synInfoIntact.Modifications)
                            {
                                synInfoFmoc.Modifications.Add(seqmod);
                            }
                            foreach (SequenceLinks seqlink in synInfoIntact.Links)
                            {
                                synInfoFmoc.Links.Add(seqlink);
                            }


                            // Each candidate gets new location objects carrying the same chain
                            // name and subsequence as the intact entry.
                            synInfoFmoc.SyntheticLocations = new SyntheticLocationCollection();
                            for (int iCtr = 0; iCtr < synInfoIntact.SyntheticLocations.Count; iCtr++)
                            {
                                SyntheticSeqLocation iLocation = new SyntheticSeqLocation();
                                iLocation.ChainName = synInfoIntact.SyntheticLocations[iCtr].ChainName;
                                iLocation.SubSequence = synInfoIntact.SyntheticLocations[iCtr].SubSequence;
                                synInfoFmoc.SyntheticLocations.Add(iLocation);
                            }
                            // Candidates are appended name by name in dictionary-list order, and
                            // within a name in rising copy count.
                            arrSynListFmoc.Add(synInfoFmoc);
                        }
                    }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            
        }

        #endregion
        #region Public Member Functions
        /// <summary>
        /// Checks the input, then hands off with the Fmoc rule. The predicted-modification array is
        /// null because this rule takes its names from the dictionary's Fmoc list. The out list is
        /// the collection built by the helper, replacing the empty one created here.
        /// </summary>
        public void GetFmocTargetList(SyntheticInformation synInfoIntact, 
            out SyntheticInformationCollection arrSynListFmoc)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            arrSynListFmoc = new SyntheticInformationCollection();
            try
            {
                if (synInfoIntact == null)
                {
                    arrSynListFmoc = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "synInfoIntact is null");
                    // The out value is null when this throws.
                    throw new ArgumentNullException("synInfoIntact object is null");
                }

                GetPredictModificationTargetList(synInfoIntact,
                    E_MATCH_MASS_SETS.PRE_TRYP_FMOC, null, out arrSynListFmoc);

            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Same path as GetFmocTargetList, but with the Tboc rule, so the names come from the
        /// dictionary's Tboc list.
        /// </summary>
        public void GetTbocTargetList(SyntheticInformation synInfoIntact, 
            out SyntheticInformationCollection arrSynListTboc)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            arrSynListTboc = new SyntheticInformationCollection();
            try
            {
                if (synInfoIntact == null)
                {
                    arrSynListTboc = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "synInfoIntact is null");
                    throw new ArgumentNullException("synInfoIntact object is null");
                }

                // The helper assigns the out collection, so on success the caller gets its list
                // and not the empty one created above.
                GetPredictModificationTargetList(synInfoIntact,
                    E_MATCH_MASS_SETS.PRE_TRYP_TBOC, null, out arrSynListTboc);


            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        //Match function with the potential Fmoc list
        public SyntheticMatchInformationCollection DoSyntheticMatch(SyntheticInformationCollection arrSynList,
            ref CompoundInformationCollection arrCompList, MatchParameters matchParams, bool bRemoveMatchedComp)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Stays empty when no candidate matches any compound, and it is returned as an empty
            // collection in that case.
            SyntheticMatchInformationCollection matchInfo = new SyntheticMatchInformationCollection();
            try
            {
                // All three inputs are required. Passing null for any of them throws before any
                // matching or removal takes place.
                if (arrSynList == null || arrCompList == null || matchParams == null)
                {
                    matchInfo = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "Error - DoSyntheticMatch input argument is null");
                    throw new ArgumentNullException("Error - DoSyntheticMatch input argument is null");
                }
                string sMsg = string.Format("Match window type: {0}, delta: {1}.", matchParams.WindowType, matchParams.Window);
                Trace.WriteLineIf(ts.TraceVerbose, sMsg);


                // Collects every compound matched by any candidate, once per matching candidate,
                // for the optional removal at the end.
                CompoundInformationCollection arrCompoundFmoc = new CompoundInformationCollection();

                int synListLen = arrSynList.Count;
                sMsg = string.Format("Number of predicted synthetic peptides {0}.", synListLen);
                Trace.WriteLineIf(ts.TraceVerbose, sMsg);
                for (int synList = 0; synList < synListLen; synList++)
                {
                    double monoMassTheo = arrSynList[synList].TheoreticalMass;
                    double avgMassTheo = arrSynList[synList].TheoreticalAvgMass;
                    double monoToleranceAbsolute = 0;
                    double avgToleranceAbsolute = 0;
                    // Amu uses Window as an absolute half-width for both masses. Any other window
                    // type is treated as parts per million of the candidate's own mass. Example:
                    // 10 ppm at 2000.0 gives ±0.02, so the window is [1999.98, 2000.02]. A zero
                    // theoretical mass leaves the tolerance at 0.
                    if (matchParams.WindowType == E_MASSWINDOWTYPE.Amu)
                    {
                        monoToleranceAbsolute = matchParams.Window;
                        avgToleranceAbsolute = matchParams.Window;
                    }
                    else
                    {
                        if (monoMassTheo != 0)
                        {
                            monoToleranceAbsolute = matchParams.Window / 1.0e6 * monoMassTheo;
                        }
                        if (avgMassTheo != 0)
                        {
                            avgToleranceAbsolute = matchParams.Window / 1.0e6 * avgMassTheo;
                        }
                    }

                    bool bFind = false;
                    CompoundInformationCollection matchedCompoundCollection = new CompoundInformationCollection();

                    bFind = false;
                    // Every compound is tested against every candidate, so one compound can match
                    // several candidates and yield several records. Compounds from the four listed
                    // algorithm names are compared on average mass, and all others on monoisotopic
                    // mass. Both window bounds are inclusive.
                    for (int i = 0, iLen = arrCompList.Count; i < iLen; i++)
                    {
                        if (arrCompList[i].AlgorithmName != MAXENT_DECONVOLUTION &&
                            arrCompList[i].AlgorithmName != MAXENT_DECONVOLUTION_OLDNAME &&
                            arrCompList[i].AlgorithmName != PMOD_DECONVOLUTION &&
                            arrCompList[i].AlgorithmName != LARGE_MFE)
                        {
                            if (arrCompList[i].CompoundMonoMass >= monoMassTheo - monoToleranceAbsolute &&
                                arrCompList[i].CompoundMonoMass <= monoMassTheo + monoToleranceAbsolute)
                            {
                                matchedCompoundCollection.Add(arrCompList[i]);
                                bFind = true;
                            }
                        }
                        else
                        {
                            if (arrCompList[i].CompoundAvgMass >= avgMassTheo - avgToleranceAbsolute &&
                                arrCompList[i].CompoundAvgMass <= avgMassTheo + avgToleranceAbsolute)
                            {
                                matchedCompoundCollection.Add(arrCompList[i]);
                                bFind = true;
                            }
                        }
                    }

                    // bFind is true exactly when matchedCompoundCollection has at least one entry.
                    if (bFind == true)
                    {
                        int matchedCompoundCollectionLen = matchedCompoundCollection.Count;
                        foreach (CompoundInformation cpd in matchedCompoundCollection)
                        {
                            arrCompoundFmoc.Add(cpd);
                        }
                        for (int i = 0, iLen = matchedCompoundCollectionLen; i < iLen; i++)
                        {
                                CompoundInformation testCompound = new CompoundInformation();
                                testCompound = matchedCompoundCollection[i];
                                // Builds one record per matched compound, copying the compound's
                                // retention time, peak width and area.
                                SyntheticMatchInformation iSyntheticMatchInformation = new SyntheticMatchInformation();
                                iSyntheticMatchInformation.RetentionTime = testCompound.CompoundRetentionTime;
                                iSyntheticMatchInformation.RetentionTimePeakWidth = testCompound.CompoundRetentionTimePeakWidth;
                                iSyntheticMatchInformation.AreaAbundance = testCompound.CompoundArea;

                                if (testCompound.AlgorithmName != MAXENT_DECONVOLUTION &&
                                    testCompound.AlgorithmName != MAXENT_DECONVOLUTION_OLDNAME &&
                                    testCompound.AlgorithmName != PMOD_DECONVOLUTION &&
                                    testCompound.AlgorithmName != LARGE_MFE)
                                {
                                    // The monoisotopic branch records monoisotopic masses and
                                    // rebuilds each isotope cluster as a new
                                    // CompIsotopeClusterInfo, copying charge, mass and species
                                    // field by field.
                                    iSyntheticMatchInformation.MeasuredMass = testCompound.CompoundMonoMass;

                                    if (testCompound.CompIsotopeClusters != null)
                                    {
                                        int compIsotopeClusterLength = testCompound.CompIsotopeClusters.Length;
                                        iSyntheticMatchInformation.IsotopeClusters = new CompIsotopeClusterInfo[compIsotopeClusterLength];
                                        for (int isotopeClusterCounter = 0; isotopeClusterCounter < compIsotopeClusterLength; isotopeClusterCounter++)
                                        {
                                            iSyntheticMatchInformation.IsotopeClusters[isotopeClusterCounter] = new CompIsotopeClusterInfo();
                                            iSyntheticMatchInformation.IsotopeClusters[isotopeClusterCounter].CompIsotopeClusterZ = testCompound.CompIsotopeClusters[isotopeClusterCounter].CompIsotopeClusterZ;
                                            iSyntheticMatchInformation.IsotopeClusters[isotopeClusterCounter].CompIsotopeClusterMonoMass = testCompound.CompIsotopeClusters[isotopeClusterCounter].CompIsotopeClusterMonoMass;
                                            iSyntheticMatchInformation.IsotopeClusters[isotopeClusterCounter].CompIsotopeClusterSpecies = testCompound.CompIsotopeClusters[isotopeClusterCounter].CompIsotopeClusterSpecies;
                                        }
                                    }
                                    iSyntheticMatchInformation.TheoreticalMass = arrSynList[synList].TheoreticalMass;
                                    // DeltaPPM holds parts per million for PPM windows, but the
                                    // plain mass difference for Amu windows; for any other window
                                    // type it is not set. Example: measured 2000.01 against 2000.0
                                    // gives 5 ppm, or 0.01 in Amu mode.
                                    if (matchParams.WindowType == E_MASSWINDOWTYPE.PPM)
                                    {
                                        iSyntheticMatchInformation.DeltaPPM = (testCompound.CompoundMonoMass - monoMassTheo) / monoMassTheo * 1.0e6;
                                    }
                                    else if (matchParams.WindowType == E_MASSWINDOWTYPE.Amu)
                                    {
                                        iSyntheticMatchInformation.DeltaPPM = testCompound.CompoundMonoMass - monoMassTheo;
                                    }

                                    // The compound's MS/MS spectra are appended to the record, and
                                    // only in this monoisotopic branch.
                                    for(int iCtr = 0, ictLen = testCompound.cpdMSMSSpectra.Count; iCtr < ictLen; iCtr++)
                                    {
                                        iSyntheticMatchInformation.cpdMSMSSpectra.Add(testCompound.cpdMSMSSpectra[iCtr]);
                                    }
                                }
                                else
                                {
                                    // The average-mass branch records average masses and the delta
                                    // only. No isotope clusters or MS/MS spectra are copied for
                                    // these compounds.
                                    iSyntheticMatchInformation.MeasuredMass = testCompound.CompoundAvgMass;
                                    iSyntheticMatchInformation.TheoreticalMass = arrSynList[synList].TheoreticalAvgMass;
                                    if (matchParams.WindowType == E_MASSWINDOWTYPE.PPM)
                                    {
                                        iSyntheticMatchInformation.DeltaPPM = (testCompound.CompoundAvgMass - avgMassTheo) / avgMassTheo * 1.0e6;
                                    }
                                    else if (matchParams.WindowType == E_MASSWINDOWTYPE.Amu)
                                    {
                                        iSyntheticMatchInformation.DeltaPPM = testCompound.CompoundAvgMass - avgMassTheo;
                                    }
                                }

                                iSyntheticMatchInformation.PredictedModification = arrSynList[synList].PredictedModification;
                                iSyntheticMatchInformation.Description = arrSynList[synList].Description;

                                // Each predicted modification becomes a new SequenceModification
                                // with only its name set.
                                foreach (Modification m in arrSynList[synList].PredictedModificationCollection)
                                {
                                    SequenceModification predictedMod = new SequenceModification();
                                    predictedMod.ModificationName = m.ModificationName;
                                    iSyntheticMatchInformation.PredictedModificationCollection.Add(predictedMod);
                                }
                                // The candidate's existing modifications, links and locations are
                                // added unchanged, so the record describes the same peptide form
                                // as its candidate.
                                foreach (SequenceModification sm in arrSynList[synList].Modifications)
                                {
                                    iSyntheticMatchInformation.Modifications.Add(sm);
                                }

                                foreach (SequenceLinks sl in arrSynList[synList].Links)
                                {
                                    iSyntheticMatchInformation.Links.Add(sl);
                                }

                                foreach (SyntheticSeqLocation ssl in arrSynList[synList].SyntheticLocations)
                                {
                                    iSyntheticMatchInformation.SyntheticLocations.Add(ssl);
                                }

                                matchInfo.Add(iSyntheticMatchInformation);
                        }
                    }
                }
                
                // Removal runs only after every candidate has been matched, so all candidates are
                // tested against the full compound list. The Contains check matters because a
                // compound matched by several candidates appears several times in arrCompoundFmoc.
                if (bRemoveMatchedComp == true)
                {
                    foreach (CompoundInformation cpdInfo in arrCompoundFmoc)
                    {
                        if (arrCompList.Contains(cpdInfo))
                        {
                            arrCompList.Remove(cpdInfo);
                        }
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            // The list holds one entry per candidate–compound match, in candidate order, and
            // within a candidate in compound-list order.
            return matchInfo;
        }

        #endregion
    }
}
