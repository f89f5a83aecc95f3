/*
 * Builds, for each digest entry, a list of mass targets that single DNA point mutations of its
 * residues would give. For each residue that equals a mutation's source amino acid, each
 * one-letter target is tried in turn. A mutation at the first or last residue is kept only when
 * the new residue fits the enzyme's cut-site rules. The new masses replace the old residue's
 * formula mass with the new one and drop any modification or link on that residue. When the
 * dropped link joins two chain letters and no other link path still joins them,
 * BreakChainsDigestInfo splits the entry into two pieces with masses recomputed from sequence, and
 * results are deduplicated per digest entry by exact mono mass and label.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;
using System.Diagnostics;
using System.Collections;

namespace Agilent.ProteinTools.PeptideServer
{
    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
    {
        #region IPeptideMatch Members

        #region IAlgorithm Members
        /// <summary>
        /// Fills arrListDNAMutation with new DigestInformation entries built from each entry of
        /// arrDigestList. An empty input collection gives an empty result, and a null input throws.
        /// The same label and mass can appear more than once in the output when they come from
        /// different digest entries, because the duplicate check list is rebuilt for every entry.
        /// </summary>
        public void GetDNAMutationTargetList(DigestInformationCollection arrDigestList, out DigestInformationCollection arrListDNAMutation)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            arrListDNAMutation = new DigestInformationCollection();

            try
            {
                // The output parameter is set to null before the throw, so a caller that catches
                // the exception never sees the empty collection created above.
                if (arrDigestList == null)
                {
                    arrListDNAMutation = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "arrDigestList is null");
                    throw new ArgumentNullException("arrDigestList object is null");
                }

                // The mutation list is fetched once and reused for every digest entry, location
                // and residue below.
                IDNAPointMutation[] dnaPointMutationArr = _dataDictionary.GetAllDNAMutation();
                IChemDataDictionary chemDataDictionary = _dataDictionary;

                foreach (DigestInformation digestInfo in arrDigestList)
                {
                    string enzymeName = digestInfo.EnzymeName;

                    // The rule lists are looked up by the entry's enzyme name, so each digest
                    // entry may use a different enzyme's rules.
                    ArrayList[] enzymeRuleAAList = ProteinDigest.GetReagentRuleAALists(enzymeName);

                    // Each rule column becomes a plain list of allowed residue characters. A
                    // column whose first entry is '^' is turned into its complement: with a column
                    // of '^' and 'P', the list becomes every one-letter amino acid except P. Any
                    // other column is used as it stands.
                    ArrayList[] enzymeCutSiteList = new ArrayList[ProteinDigest.DigestRuleColumns];
                    for (int i = 0; i < ProteinDigest.DigestRuleColumns; i++)
                    {
                        enzymeCutSiteList[i] = new ArrayList();
                        // Reading entry 0 requires every rule column to hold at least one entry,
                        // because indexing an empty ArrayList throws.
                        if (((char)enzymeRuleAAList[i][0]) == '^')
                        {
                            // The '^' marker is removed from the list itself, so the loop below
                            // compares only the real residue letters against it.
                            enzymeRuleAAList[i].RemoveAt(0);
                            char[] oneSymbolArr = ProteinDigest.GetOneSymbolAAList();
                            // Sorting makes the complement list come out in alphabetical order of
                            // the one-letter symbols.
                            Array.Sort<char>(oneSymbolArr);
                            for (int m = 0; m < oneSymbolArr.Length; m++)
                            {
                                bool bInEnzymeRuleAA = true;
                                foreach (char c in enzymeRuleAAList[i])
                                {
                                    if (oneSymbolArr[m] == c)
                                    {
                                        bInEnzymeRuleAA = false;
                                        break;
                                    }
                                }
                                if (bInEnzymeRuleAA)
                                {
                                    enzymeCutSiteList[i].Add(oneSymbolArr[m]);
                                }
                            }
                        }
                        else
                        {
                            // The rule list object itself is reused here rather than copied into
                            // the new list created above.
                            enzymeCutSiteList[i] = enzymeRuleAAList[i];
                        }
                    }

                    // Holds every mono mass and label pair already emitted for this digest entry,
                    // so the same mutation at another residue with the same mass is not added
                    // twice.
                    DNAPointMutationDigestMWCollection sumOfMWCollection = new DNAPointMutationDigestMWCollection();

                    DigestLocationCollection digestLocInfoList = digestInfo.Locations;
                    // Each location is one sub-sequence of the digest on one chain. Residue
                    // positions in modifications and links are matched against SeqStartPosition
                    // plus the residue's index.
                    foreach (DigestSeqLocation location in digestLocInfoList)
                    {
                        string strChainName = location.ChainName;
                        int iSeqStartPos = location.SeqStartPosition;
                        string strDigestSubSeq = location.SubSequence;
                        int iDigestSubSeqLength = strDigestSubSeq.Length;
                        // Every residue of the sub-sequence is checked against every point
                        // mutation, so the work grows as residues times mutations times target
                        // letters.
                        for (int iIndex = 0; iIndex < iDigestSubSeqLength; iIndex++)
                        {
                            string subSeqAA = strDigestSubSeq[iIndex].ToString();
                            foreach (IDNAPointMutation pointMutation in dnaPointMutationArr)
                            {
                                DNAPointMutation dnaPointMutation = (DNAPointMutation)pointMutation;
                                string strFromAA = dnaPointMutation.FromAA;
                                string strToAA = dnaPointMutation.ToAA;
                                // ToAA may list several target residues in one string. For
                                // example, "KR" is split into "K" and "R", and each one is tried
                                // as a separate substitution.
                                int length = strToAA.Length;
                                string[] strToAAArr = new string[length];
                                for (int i = 0; i < length; i++)
                                {
                                    strToAAArr[i] = strToAA.Substring(i, 1);
                                }
                                // These deltas and the items to drop are reset once per mutation,
                                // not once per target letter. A later letter that passes the site
                                // check finds the same modification or link again, because the
                                // position is the same.
                                double dModDeltaMonoMass = 0.0;
                                double dLinkDeltaMonoMass = 0.0;
                                double dModDeltaAvgMass = 0.0;
                                double dLinkDeltaAvgMass = 0.0;
                                SequenceModification sequenceModToBreak = null;
                                SequenceLinks linkToBreak = null;
                                // Only a residue equal to the mutation's FromAA string is mutated,
                                // so a FromAA longer than one character never matches a single
                                // residue.
                                if (subSeqAA == strFromAA)
                                {
                                    bool isStartAASiteCorrect = false;
                                    foreach (string singleToAA in strToAAArr)
                                    {
                                        // A residue at index 0 of a sub-sequence longer than one
                                        // must become a letter from cut-site column 1. A
                                        // single-residue sub-sequence falls through to the
                                        // last-residue branch and is checked against column 0.
                                        if (iIndex == 0 && iIndex != (iDigestSubSeqLength - 1))
                                        {
                                            foreach (char startAASiteChar in enzymeCutSiteList[1])
                                            {
                                                string startAASite = startAASiteChar.ToString();
                                                if (singleToAA == startAASite)
                                                {
                                                    isStartAASiteCorrect = true;
                                                    break;
                                                }
                                            }
                                        }
                                        else if (iIndex == (iDigestSubSeqLength - 1))
                                        {
                                            // At the last residue, the new letter must appear in
                                            // cut-site column 0 for the mutation to be kept.
                                            foreach (char cutEndAASiteChar in enzymeCutSiteList[0])
                                            {
                                                string cutEndAASite = cutEndAASiteChar.ToString();
                                                if (singleToAA == cutEndAASite)
                                                {
                                                    isStartAASiteCorrect = true;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Interior residues are not constrained by the enzyme
                                            // rules, so any target letter is accepted.
                                            isStartAASiteCorrect = true;
                                        }
                                        if (isStartAASiteCorrect)
                                        {

                                            // The flag is reset so that the next target letter has
                                            // to pass its own site check instead of inheriting
                                            // this one's result.
                                            isStartAASiteCorrect = false;
                                            SequenceModificationCollection mods = digestInfo.Modifications;
                                            foreach (SequenceModification mod in mods)
                                            {
                                                // A modification position is a one-character chain
                                                // letter followed by either a residue number or a
                                                // '$' or '^' marker. Markers are skipped because
                                                // they name no numeric residue.
                                                string strModPos = mod.ModificationPosition;
                                                string strModChainName = strModPos.Substring(0, 1);
                                                strModPos = strModPos.Substring(1);
                                                if (strModPos != "$" && strModPos != "^")
                                                {
                                                    int iModPos = Convert.ToInt32(strModPos);
                                                    // The modification sits on this residue when the
                                                    // location's chain name starts with its chain letter
                                                    // and its number minus the location start equals the
                                                    // index. For example, "A12" on a location starting
                                                    // at 10 matches index 2.
                                                    if (strChainName.StartsWith(strModChainName) && (iModPos - iSeqStartPos) == iIndex)
                                                    {
                                                        // Only the first modification found on the residue
                                                        // is used; its mass deltas are later subtracted and
                                                        // it is removed from the new entry.
                                                        IModification modification = _dataDictionary.GetModification(mod.ModificationName);
                                                        dModDeltaMonoMass = modification.ModificationDeltaMass;
                                                        dModDeltaAvgMass = modification.ModificationDeltaAvgMass;
                                                        sequenceModToBreak = mod;
                                                        break;
                                                    }
                                                }
                                            }
                                            bool bBreakChains = false;
                                            DigestInformationCollection arrBreakInfoList = null;
                                            // Links are examined only when no modification with a
                                            // nonzero mono delta was found on this residue, so a
                                            // residue carrying both is handled through its
                                            // modification alone.
                                            if (dModDeltaMonoMass == 0)
                                            {
                                                SequenceLinkCollection links = digestInfo.Links;
                                                foreach (SequenceLinks link in links)
                                                {
                                                    // Link ends use the same form as modification
                                                    // positions, a chain letter followed by a number or
                                                    // marker, and links with a marker at either end are
                                                    // skipped.
                                                    string strLinkStartPos = link.LinkStartPosition;
                                                    string strLinkEndPos = link.LinkEndPosition;
                                                    string strLinkStartPosChainName = strLinkStartPos.Substring(0, 1);
                                                    string strLinkEndPosChainName = strLinkEndPos.Substring(0, 1);
                                                    strLinkStartPos = strLinkStartPos.Substring(1);
                                                    strLinkEndPos = strLinkEndPos.Substring(1);
                                                    if (strLinkStartPos != "$" && strLinkStartPos != "^" && strLinkEndPos != "$" && strLinkEndPos != "^")
                                                    {
                                                        int iLinkStartPos = Convert.ToInt32(strLinkStartPos);
                                                        int iLinkEndPos = Convert.ToInt32(strLinkEndPos);
                                                        // The link touches this residue when either of its
                                                        // ends points at the residue's index on a chain
                                                        // whose name starts with that end's chain letter.
                                                        if ((strChainName.StartsWith(strLinkStartPosChainName) && (iLinkStartPos - iSeqStartPos) == iIndex) || (strChainName.StartsWith(strLinkEndPosChainName) && (iLinkEndPos - iSeqStartPos) == iIndex))
                                                        {
                                                            // Only a link joining two different chain letters
                                                            // can split the digest into separate pieces, so only
                                                            // such links are passed to BreakChainsDigestInfo. A
                                                            // same-letter link leaves bBreakChains false.
                                                            if (strLinkStartPosChainName != strLinkEndPosChainName)
                                                            {
                                                                BreakChainsDigestInfo(digestInfo, strChainName, iIndex, link, singleToAA, out bBreakChains, out arrBreakInfoList);
                                                            }
                                                            // The link's deltas are read even when the chains
                                                            // split. In that case they are not subtracted below,
                                                            // because the split pieces carry their own
                                                            // recomputed masses.
                                                            ILink linkModification = _dataDictionary.GetLink(link.LinkName);
                                                            dLinkDeltaMonoMass = linkModification.LinkDeltaMass;
                                                            dLinkDeltaAvgMass = linkModification.LinkDeltaAvgMass;
                                                            linkToBreak = link;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            double oldAAResidueMonoMass;
                                            double oldAAResidueAvgMass;
                                            double oldAAResidueMaxMass;
                                            // Old and new residue masses both come from the amino
                                            // acid formulas, so the difference between them is the
                                            // mass change of the substitution.
                                            string strFromAASeqFormula = _dataDictionary.GetAminoAcid(strFromAA).AminoAcidFormula;
                                            chemDataDictionary.GetFormulaMass(strFromAASeqFormula, out oldAAResidueMonoMass, out oldAAResidueAvgMass, out oldAAResidueMaxMass);
                                            double newMutatedAAResidueMonoMass;
                                            double newMutatedAAResidueAvgMass;
                                            double newMutatedAAResidueMaxMass;
                                            string singleToAASeqFormula = _dataDictionary.GetAminoAcid(singleToAA).AminoAcidFormula;
                                            chemDataDictionary.GetFormulaMass(singleToAASeqFormula, out newMutatedAAResidueMonoMass, out newMutatedAAResidueAvgMass, out newMutatedAAResidueMaxMass);
                                            // Worked example: target 1000.0, old residue 100.0 and
                                            // new residue 120.0 give 1020.0. If a modification of
                                            // delta 80.0 sat on the residue, the result becomes
                                            // 940.0 after the step below.
                                            double digestDeltaMonoMass = digestInfo.TargetMass - oldAAResidueMonoMass + newMutatedAAResidueMonoMass;
                                            double digestDeltaAvgMass = digestInfo.TargetAvgMass - oldAAResidueAvgMass + newMutatedAAResidueAvgMass;
                                            // A modification delta takes priority. A link delta is
                                            // subtracted only when no modification was found and
                                            // the digest was not split.
                                            if (dModDeltaMonoMass != 0)
                                            {
                                                digestDeltaMonoMass -= dModDeltaMonoMass;
                                            }
                                            else if (dLinkDeltaMonoMass != 0 && !bBreakChains)
                                            {
                                                digestDeltaMonoMass -= dLinkDeltaMonoMass;
                                            }
                                            if (dModDeltaAvgMass != 0)
                                            {
                                                digestDeltaAvgMass -= dModDeltaAvgMass;
                                            }
                                            else if (dLinkDeltaAvgMass != 0 && !bBreakChains)
                                            {
                                                digestDeltaAvgMass -= dLinkDeltaAvgMass;
                                            }
                                            // When the digest stays whole, one new entry is built
                                            // from this digest entry. When it splits, the two
                                            // pieces from BreakChainsDigestInfo are used instead.
                                            if (!bBreakChains)
                                            {
                                                // The label has the form "FromAA->ToAA", for example
                                                // "C->S", and is stored as the new entry's
                                                // PredictedModification.
                                                string strPredictedModification = strFromAA + "->" + singleToAA;
                                                bool sameMWAndPredictedModExist = false;
                                                // A pair counts as already present only when both
                                                // the mono mass and the label match exactly. The
                                                // same label at a different mass, or a different
                                                // label at the same mass, is still added.
                                                foreach (DNAPointMutationDigestMW sumOfMonoMWInfo in sumOfMWCollection)
                                                {
                                                    if (sumOfMonoMWInfo.PointMutationMW == digestDeltaMonoMass)
                                                    {
                                                        foreach (string mutationPredictModification in sumOfMonoMWInfo.MutationPredictModList)
                                                        {
                                                            if (mutationPredictModification == strPredictedModification)
                                                            {
                                                                sameMWAndPredictedModExist = true;
                                                            }
                                                        }
                                                    }
                                                }
                                                if (!sameMWAndPredictedModExist)
                                                {
                                                    DNAPointMutationDigestMW newSumOfMonoMWInfo = new DNAPointMutationDigestMW();
                                                    newSumOfMonoMWInfo.PointMutationMW = digestDeltaMonoMass;
                                                    newSumOfMonoMWInfo.PointMutationAvgMW = digestDeltaAvgMass;
                                                    newSumOfMonoMWInfo.MutationPredictModList.Add(strPredictedModification);
                                                    sumOfMWCollection.Add(newSumOfMonoMWInfo);
                                                    // The new entry carries the mutated masses, copies
                                                    // of the modification and link collections, and the
                                                    // source entry's enzyme name and locations.
                                                    DigestInformation newDigestInfo = new DigestInformation();
                                                    newDigestInfo.TargetMass = digestDeltaMonoMass;
                                                    newDigestInfo.TargetAvgMass = digestDeltaAvgMass;
                                                    newDigestInfo.Modifications = digestInfo.Modifications.Clone();
                                                    newDigestInfo.Links = digestInfo.Links.Clone();
                                                    if (dModDeltaMonoMass != 0)
                                                    {
                                                        // The modification and link collections are copies,
                                                        // so removing from them here leaves digestInfo and
                                                        // the earlier entries as they are.
                                                        if (newDigestInfo.Modifications.Contains(sequenceModToBreak))
                                                        {
                                                            newDigestInfo.Modifications.Remove(sequenceModToBreak);
                                                        }
                                                    }
                                                    // A link can only have been found when no
                                                    // modification was, so at most one of these two
                                                    // removals applies to a given mutation.
                                                    if (dLinkDeltaMonoMass != 0)
                                                    {
                                                        if (newDigestInfo.Links.Contains(linkToBreak))
                                                        {
                                                            newDigestInfo.Links.Remove(linkToBreak);
                                                        }
                                                    }
                                                    newDigestInfo.EnzymeName = digestInfo.EnzymeName;
                                                    // The Locations collection is assigned as is,
                                                    // without a Clone call, so the new entry holds the
                                                    // sub-sequences before the mutation.
                                                    newDigestInfo.Locations = digestInfo.Locations;
                                                    newDigestInfo.PredictedModification = strPredictedModification;
                                                    arrListDNAMutation.Add(newDigestInfo);
                                                }
                                            }
                                            else
                                            {
                                                // Each split piece is labelled and checked against
                                                // the same mass and label list as unsplit results,
                                                // using the piece's own recomputed TargetMass.
                                                foreach (DigestInformation arrBreakInfo in arrBreakInfoList)
                                                {
                                                    // The split label adds " Sub-sequence broken" to the
                                                    // mutation text and replaces the label that
                                                    // BreakChainsDigestInfo set on the piece.
                                                    string strPredictedModification = strFromAA + "->" + singleToAA + " Sub-sequence broken";
                                                    arrBreakInfo.PredictedModification = strPredictedModification;
                                                    arrBreakInfo.EnzymeName = digestInfo.EnzymeName;
                                                    // The label and enzyme name are set on the piece
                                                    // before the duplicate check, so a piece that is
                                                    // skipped is still changed.
                                                    bool sameMWAndPredictedModExist = false;
                                                    double arrBreakInfoMW = arrBreakInfo.TargetMass;
                                                    string arrBreakInfoPredictMod = arrBreakInfo.PredictedModification;
                                                    foreach (DNAPointMutationDigestMW sumOfMonoMWInfo in sumOfMWCollection)
                                                    {
                                                        if (sumOfMonoMWInfo.PointMutationMW == arrBreakInfoMW)
                                                        {
                                                            foreach (string arrPredictedModification in sumOfMonoMWInfo.MutationPredictModList)
                                                            {
                                                                if (arrPredictedModification == arrBreakInfoPredictMod)
                                                                {
                                                                    sameMWAndPredictedModExist = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    if (!sameMWAndPredictedModExist)
                                                    {
                                                        DNAPointMutationDigestMW newSumOfMonoMWInfo = new DNAPointMutationDigestMW();
                                                        newSumOfMonoMWInfo.PointMutationMW = arrBreakInfo.TargetMass;
                                                        newSumOfMonoMWInfo.PointMutationAvgMW = arrBreakInfo.TargetAvgMass;
                                                        newSumOfMonoMWInfo.MutationPredictModList.Add(strPredictedModification);
                                                        sumOfMWCollection.Add(newSumOfMonoMWInfo);
                                                        // The piece object from BreakChainsDigestInfo is
                                                        // added directly, not copied.
                                                        arrListDNAMutation.Add(arrBreakInfo);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
                // Exceptions are rethrown unchanged.
                throw;
            }
            finally
            {
                // This trace runs in the finally block, so it is written whether the method
                // returns or throws.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// This method will not modify the parameter "digestInfo"
        /// </summary>
        private void BreakChainsDigestInfo(DigestInformation digestInfo, string removedAAChainName, int removedAAIndex, SequenceLinks removedLink, string strMutationToAA, out bool bBreakChains, out DigestInformationCollection arrBreakInfo)
        {
            // Decides whether removing removedLink separates the digest's chains, and if so builds
            // two new pieces with recomputed masses. Chains are compared by the first character of
            // each position string. The walk is done over chain letters linked by the remaining
            // links, starting from the removed link's start letter. Reaching its end letter means
            // the chains stay joined; otherwise the reached letters form piece one and the rest
            // form piece two.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // Split is assumed until the walk below reaches the removed link's end chain. In that
            // case the method returns early with arrBreakInfo still null.
            bBreakChains = true;
            arrBreakInfo = null;

            try
            {
                // An empty or null chain name is rejected because its first character is needed to
                // work out the mutated residue's position.
                if (digestInfo == null || removedLink == null || removedAAChainName == null || removedAAChainName == String.Empty)
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "digestInfo, removedLink or removedAAPos is null");
                    throw new ArgumentNullException("digestInfo, removedLink or removedAAPos is null");
                }

                string toBeReplacedAA = "";
                // These are the chain letters at the two ends of the removed link: the walk starts
                // at the first and succeeds if it reaches the second.
                string AAPosFromChainName1 = removedLink.LinkStartPosition.Substring(0, 1);
                string AAPosFromChainName2 = removedLink.LinkEndPosition.Substring(0, 1);
                string chainName1;
                string chainName2;
                // ChainLinkArray holds, for each location, the chain letters it is joined to by
                // the remaining links. A location can get the same letter more than once.
                int numOfLocations = digestInfo.Locations.Count;
                ArrayList[] ChainLinkArray = new ArrayList[numOfLocations];
                for (int i = 0; i < numOfLocations; i++)
                {
                    ChainLinkArray[i] = new ArrayList();
                }
                // The links are copied into a new collection so that the removed link can be
                // dropped without changing digestInfo.Links.
                SequenceLinkCollection links = new SequenceLinkCollection();
                foreach (SequenceLinks link in digestInfo.Links)
                {
                    links.Add(link);
                }
                links.Remove(removedLink);
                // A link is recorded as a neighbour only for locations whose chain matches exactly
                // one of its two end letters. A link whose ends share a letter adds no neighbour.
                foreach (SequenceLinks link in links)
                {
                    chainName1 = link.LinkStartPosition.Substring(0, 1);
                    chainName2 = link.LinkEndPosition.Substring(0, 1);
                    for (int i = 0; i < numOfLocations; i++)
                    {
                        if (digestInfo.Locations[i].ChainName.StartsWith(chainName1) && !digestInfo.Locations[i].ChainName.StartsWith(chainName2))
                        {
                            ChainLinkArray[i].Add(chainName2);
                        }
                        else if (!digestInfo.Locations[i].ChainName.StartsWith(chainName1) && digestInfo.Locations[i].ChainName.StartsWith(chainName2))
                        {
                            ChainLinkArray[i].Add(chainName1);
                        }
                    }
                }

                #region Find unique chainName list
                // This is a breadth-first walk over chain letters. jointChainNames collects every
                // letter reached so far and starts with the removed link's start letter.
                ArrayList currentChainNames = new ArrayList();
                currentChainNames.Add(AAPosFromChainName1);
                ArrayList nextChainNames = new ArrayList();
                ArrayList jointChainNames = new ArrayList();
                jointChainNames.Add(AAPosFromChainName1);
                int numOfCurrentChainNames = currentChainNames.Count;
                while (numOfCurrentChainNames > 0)
                {
                    // Each location whose chain name starts with a current letter adds its
                    // neighbours that have not been reached yet. Duplicates within one round are
                    // allowed here and are filtered when added to jointChainNames.
                    for (int i = 0; i < numOfCurrentChainNames; i++)
                    {
                        string currentChainName = currentChainNames[i] as string;
                        for (int k = 0; k < numOfLocations; k++)
                        {
                            if (digestInfo.Locations[k].ChainName.StartsWith(currentChainName))
                            {
                                foreach (object linkedChainName in ChainLinkArray[k])
                                {
                                    if (!jointChainNames.Contains(linkedChainName))
                                    {
                                        nextChainNames.Add(linkedChainName as string);
                                    }
                                }
                            }
                        }
                    }
                    // For example, with links A–B (removed), A–C and C–B, the walk goes from A to
                    // C and then reaches B, so the chains stay joined. Without the C–B link it
                    // stops at A and C, and B is split off.
                    foreach (object foundChainName in nextChainNames)
                    {
                        if ((foundChainName as string) == AAPosFromChainName2)
                        {
                            bBreakChains = false;
                            return;
                        }
                    }
                    // The next round starts from this round's new letters. The walk ends when a
                    // round finds no unreached letter, which must happen because the set of
                    // letters is finite.
                    currentChainNames.Clear();
                    foreach (object foundChainName in nextChainNames)
                    {
                        currentChainNames.Add(foundChainName);
                    }
                    numOfCurrentChainNames = currentChainNames.Count;
                    nextChainNames.Clear();
                    foreach (object reachedChainName in currentChainNames)
                    {
                        if (!jointChainNames.Contains(reachedChainName))
                        {
                            jointChainNames.Add(reachedChainName);
                        }
                    }
                }
                #endregion

                // Reaching this point means the removed link's end letter was never reached. Piece
                // one covers the reached letters and piece two covers every other letter.
                arrBreakInfo = new DigestInformationCollection();
                DigestInformation arrBreakInfo1 = new DigestInformation();
                DigestInformation arrBreakInfo2 = new DigestInformation();

                #region How to break the links
                SequenceLinkCollection arrBreakInfo1Links = new SequenceLinkCollection();
                SequenceLinkCollection arrBreakInfo2Links = new SequenceLinkCollection();
                bool bIsInChainNameFromJointChainName;
                string linkStartPos;
                string linkEndPos;
                // A remaining link goes to piece one when either end letter was reached, and to
                // piece two otherwise. Since the walk followed every link, a link cannot join a
                // reached letter to an unreached one.
                foreach (SequenceLinks link in links)
                {
                    bIsInChainNameFromJointChainName = false;
                    linkStartPos = link.LinkStartPosition.Substring(0, 1);
                    linkEndPos = link.LinkEndPosition.Substring(0, 1);
                    foreach (string singleChainName in jointChainNames)
                    {
                        if (singleChainName == linkStartPos || singleChainName == linkEndPos)
                        {
                            bIsInChainNameFromJointChainName = true;
                            break;
                        }
                    }
                    if (bIsInChainNameFromJointChainName)
                    {
                        arrBreakInfo1Links.Add(link);
                    }
                    else
                    {
                        arrBreakInfo2Links.Add(link);
                    }
                }
                #endregion

                #region How to break the Modifications
                SequenceModificationCollection arrBreakInfo1Modifications = new SequenceModificationCollection();
                SequenceModificationCollection arrBreakInfo2Modifications = new SequenceModificationCollection();
                bool bIsInChainNameFromAffectedJointChainName;
                string strModPosChainName;
                // Modifications are assigned by the first character of their position. Positions
                // with '$' or '^' markers are included as well, as long as they carry a chain
                // letter.
                foreach (SequenceModification mod in digestInfo.Modifications)
                {
                    bIsInChainNameFromAffectedJointChainName = false;
                    strModPosChainName = mod.ModificationPosition.Substring(0, 1);
                    foreach (string singleChainName in jointChainNames)
                    {
                        if (singleChainName == strModPosChainName)
                        {
                            bIsInChainNameFromAffectedJointChainName = true;
                            break;
                        }
                    }
                    // The same modification objects are shared between digestInfo and the pieces,
                    // but the collections holding them are new.
                    if (bIsInChainNameFromAffectedJointChainName)
                    {
                        arrBreakInfo1Modifications.Add(mod);
                    }
                    else
                    {
                        arrBreakInfo2Modifications.Add(mod);
                    }
                }
                #endregion

                arrBreakInfo1.Links = arrBreakInfo1Links;
                arrBreakInfo2.Links = arrBreakInfo2Links;

                arrBreakInfo1.Modifications = arrBreakInfo1Modifications;
                arrBreakInfo2.Modifications = arrBreakInfo2Modifications;

                #region How to break the Locations part1
                // Each location is copied into a new DigestSeqLocation, so the sub-sequence
                // substitution below changes only the pieces and not digestInfo.Locations.
                arrBreakInfo1.Locations = new DigestLocationCollection();
                // Every location that starts with a reached chain letter is added, in the order of
                // digestInfo.Locations.
                foreach (string jointChainName in jointChainNames)
                {
                    for (int m = 0; m < numOfLocations; m++)
                    {
                        if (digestInfo.Locations[m].ChainName.StartsWith(jointChainName))
                        {
                            DigestSeqLocation oDigestSeqLocation1 = new DigestSeqLocation();
                            oDigestSeqLocation1.ChainName = digestInfo.Locations[m].ChainName;
                            oDigestSeqLocation1.SubSequence = digestInfo.Locations[m].SubSequence;
                            oDigestSeqLocation1.SeqStartPosition = digestInfo.Locations[m].SeqStartPosition;
                            oDigestSeqLocation1.SeqEndPosition = digestInfo.Locations[m].SeqEndPosition;
                            arrBreakInfo1.Locations.Add(oDigestSeqLocation1);
                        }
                    }
                }
                #endregion

                #region How to break the Locations part2
                // These are the chain letters of locations not reached by the walk, each listed
                // once; every location carrying a letter is added below.
                ArrayList otherChainNames = new ArrayList();
                // A location goes to piece two when its first letter was not reached by the walk.
                // Listing each letter once keeps a location from being added twice.
                for (int i = 0; i < digestInfo.Locations.Count; i++)
                {
                    string locationChainName = digestInfo.Locations[i].ChainName;
                    string locationChainInitial = locationChainName.Substring(0, 1);
                    if (!jointChainNames.Contains(locationChainInitial) && !otherChainNames.Contains(locationChainInitial))
                    {
                        otherChainNames.Add(locationChainInitial);
                    }
                }
                // As with piece one, piece two gets fresh location objects that can be changed
                // without affecting digestInfo.
                arrBreakInfo2.Locations = new DigestLocationCollection();
                foreach (string otherChainName in otherChainNames)
                {
                    for (int m = 0; m < numOfLocations; m++)
                    {
                        if (digestInfo.Locations[m].ChainName.StartsWith(otherChainName))
                        {
                            DigestSeqLocation oDigestSeqLocation2 = new DigestSeqLocation();
                            oDigestSeqLocation2.ChainName = digestInfo.Locations[m].ChainName;
                            oDigestSeqLocation2.SubSequence = digestInfo.Locations[m].SubSequence;
                            oDigestSeqLocation2.SeqStartPosition = digestInfo.Locations[m].SeqStartPosition;
                            oDigestSeqLocation2.SeqEndPosition = digestInfo.Locations[m].SeqEndPosition;
                            arrBreakInfo2.Locations.Add(oDigestSeqLocation2);
                        }
                    }
                }
                #endregion

                // At this point toBeReplacedAA is still empty, so both pieces get a label of the
                // form "->ToAA". GetDNAMutationTargetList sets its own label on each piece
                // afterwards.
                arrBreakInfo1.PredictedModification = toBeReplacedAA + "->" + strMutationToAA;
                arrBreakInfo2.PredictedModification = toBeReplacedAA + "->" + strMutationToAA;

                // The mutated residue's position on its chain is the one of the removed link's end
                // on that chain.
                int removedAAPos = Convert.ToInt32((removedAAChainName.StartsWith(AAPosFromChainName1) ? removedLink.LinkStartPosition : removedLink.LinkEndPosition).Substring(1));
                int numOfLocations1 = arrBreakInfo1.Locations.Count;
                string[] subSeqArr1 = new string[numOfLocations1];
                // Only the location whose full chain name equals removedAAChainName and that holds
                // the mutated residue gets the substitution at removedAAIndex.
                for (int i = 0; i < numOfLocations1; i++)
                {
                    subSeqArr1[i] = arrBreakInfo1.Locations[i].SubSequence;
                    string locationChainName1 = arrBreakInfo1.Locations[i].ChainName;
                    // For example, a location on the removed chain starting at 20 with
                    // removedAAIndex 5 matches a removed position of 25. Only that location has
                    // its residue replaced.
                    if (locationChainName1 == removedAAChainName && arrBreakInfo1.Locations[i].SeqStartPosition + removedAAIndex == removedAAPos)
                    {
                        toBeReplacedAA = subSeqArr1[i].Substring(removedAAIndex, 1);
                        // Removing one character and inserting strMutationToAA at the same index
                        // swaps a single residue. The sub-sequence length stays the same when the
                        // target is one letter.
                        arrBreakInfo1.Locations[i].SubSequence = arrBreakInfo1.Locations[i].SubSequence.Remove(removedAAIndex, 1);
                        arrBreakInfo1.Locations[i].SubSequence = arrBreakInfo1.Locations[i].SubSequence.Insert(removedAAIndex, strMutationToAA);
                        subSeqArr1[i] = arrBreakInfo1.Locations[i].SubSequence;
                    }
                }

                // The same substitution is tried on piece two, since the mutated residue's chain
                // could have ended up in either piece.
                int numOfLocations2 = arrBreakInfo2.Locations.Count;
                string[] subSeqArr2 = new string[numOfLocations2];
                for (int i = 0; i < numOfLocations2; i++)
                {
                    subSeqArr2[i] = arrBreakInfo2.Locations[i].SubSequence;
                    string locationChainName2 = arrBreakInfo2.Locations[i].ChainName;
                    if (locationChainName2 == removedAAChainName && arrBreakInfo2.Locations[i].SeqStartPosition + removedAAIndex == removedAAPos)
                    {
                        toBeReplacedAA = subSeqArr2[i].Substring(removedAAIndex, 1);
                        arrBreakInfo2.Locations[i].SubSequence = arrBreakInfo2.Locations[i].SubSequence.Remove(removedAAIndex, 1);
                        arrBreakInfo2.Locations[i].SubSequence = arrBreakInfo2.Locations[i].SubSequence.Insert(removedAAIndex, strMutationToAA);
                        subSeqArr2[i] = arrBreakInfo2.Locations[i].SubSequence;
                    }
                }

                // Each piece's mass is the formula mass of all its sub-sequences together, plus
                // the deltas of every modification and link it kept.
                IChemDataDictionary chemDataDictionary = _dataDictionary;
                string calligatePepSeqForm;
                double dFormulaMass = 0;
                double dFormulaAvgMass = 0;
                double dFormulaMaxMass = 0;
                bool bMonoMW = true;
                // The mono flag is passed when building the formula. Mono and average masses are
                // then both read from that one formula.
                chemDataDictionary.GetSequenceFormula(E_SEQUENCE_TYPE.AA, subSeqArr1, bMonoMW, out calligatePepSeqForm);
                chemDataDictionary.GetFormulaMass(calligatePepSeqForm, out dFormulaMass, out dFormulaAvgMass, out dFormulaMaxMass);
                double dSumModificationMass1 = 0;
                double dSumModificationAvgMass1 = 0;
                // Modification deltas are summed by looking each one up by name in the data
                // dictionary, once for the mono delta and once for the average delta.
                foreach (SequenceModification mod in arrBreakInfo1.Modifications)
                {
                    dSumModificationMass1 = dSumModificationMass1 + _dataDictionary.GetModification(mod.ModificationName).ModificationDeltaMass;
                    dSumModificationAvgMass1 = dSumModificationAvgMass1 + _dataDictionary.GetModification(mod.ModificationName).ModificationDeltaAvgMass;
                }
                double dSumLinkMass1 = 0;
                double dSumLinkAvgMass1 = 0;
                foreach (SequenceLinks link in arrBreakInfo1.Links)
                {
                    dSumLinkMass1 = dSumLinkMass1 + _dataDictionary.GetLink(link.LinkName).LinkDeltaMass;
                    dSumLinkAvgMass1 = dSumLinkAvgMass1 + _dataDictionary.GetLink(link.LinkName).LinkDeltaAvgMass;
                }
                // The removed link is not in either piece's link collection, so its delta is
                // absent from both masses.
                arrBreakInfo1.TargetMass = dFormulaMass + dSumModificationMass1 + dSumLinkMass1;
                arrBreakInfo1.TargetAvgMass = dFormulaAvgMass + dSumModificationAvgMass1 + dSumLinkAvgMass1;

                // The formula and mass variables from piece one are overwritten here, so piece
                // one's totals must be stored before this call.
                chemDataDictionary.GetSequenceFormula(E_SEQUENCE_TYPE.AA, subSeqArr2, bMonoMW, out calligatePepSeqForm);
                chemDataDictionary.GetFormulaMass(calligatePepSeqForm, out dFormulaMass, out dFormulaAvgMass, out dFormulaMaxMass);
                double dSumModificationMass2 = 0;
                double dSumModificationAvgMass2 = 0;
                foreach (SequenceModification mod in arrBreakInfo2.Modifications)
                {
                    dSumModificationMass2 = dSumModificationMass2 + _dataDictionary.GetModification(mod.ModificationName).ModificationDeltaMass;
                    dSumModificationAvgMass2 = dSumModificationAvgMass2 + _dataDictionary.GetModification(mod.ModificationName).ModificationDeltaAvgMass;
                }
                double dSumLinkMass2 = 0;
                double dSumLinkAvgMass2 = 0;
                foreach (SequenceLinks link in arrBreakInfo2.Links)
                {
                    dSumLinkMass2 = dSumLinkMass2 + _dataDictionary.GetLink(link.LinkName).LinkDeltaMass;
                    dSumLinkAvgMass2 = dSumLinkAvgMass2 + _dataDictionary.GetLink(link.LinkName).LinkDeltaAvgMass;
                }
                arrBreakInfo2.TargetMass = dFormulaMass + dSumModificationMass2 + dSumLinkMass2;
                arrBreakInfo2.TargetAvgMass = dFormulaAvgMass + dSumModificationAvgMass2 + dSumLinkAvgMass2;

                // Piece one, holding the removed link's start chain, always comes first in the
                // returned collection, followed by piece two.
                arrBreakInfo.Add(arrBreakInfo1);
                arrBreakInfo.Add(arrBreakInfo2);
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
        #endregion

        #endregion
    }
}
