/*
 * Works out which groups of chains a multi-chain sequence falls into when one link between chains
 * is removed along with one residue. It also lists candidate sequences formed by duplicating one
 * residue of an intact synthetic entry. BreakChainsSynInfo maps each link end to a chain through
 * GetChainName. It then searches the remaining links breadth-first to see whether the two linked
 * chains stay joined; if not, it splits chains, links and modifications into two
 * SyntheticInformation pieces, each with its own masses. GetExtraAATargetList copies the intact
 * entry once per residue, inserts a second copy of that residue and renumbers modification
 * positions. Both methods read formulas and delta masses from _dataDictionary and trace start and
 * finish through ts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{
    /// <summary>
    /// Match objects against MeasuredUnitCollections
    /// </summary>
    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
    {
        /// <summary>
        /// Reports through bBreakChains whether removing removedLink disconnects its two chains.
        /// When they split, arrBreakSynInfo is filled with two entries: first the chains still
        /// joined to the link's start chain, then all other chains. On the returns where nothing
        /// splits, arrBreakSynInfo stays null, so callers must check bBreakChains or null before
        /// using it.
        /// </summary>
        private void BreakChainsSynInfo(SequenceInformation seqInfo, string removedAAChainName, int removedAAIndex, SequenceLinks removedLink, out bool bBreakChains,
           out SyntheticInformationCollection arrBreakSynInfo)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // Both outputs get values before validation, so a throw from the argument check below
            // leaves bBreakChains true and arrBreakSynInfo null.
            bBreakChains = true;
            arrBreakSynInfo = null;

            try
            {
                // An empty chain name is rejected along with the nulls. removedAAIndex is not
                // range-checked here; a value outside the named chain's sequence surfaces later as
                // ArgumentOutOfRangeException from string.Remove, if that chain is among
                // seqInfo.Chains.
                if ((seqInfo == null) || (removedLink == null) || (removedAAChainName == null) || (removedAAChainName == string.Empty))
                {
                    Trace.WriteLineIf(ts.TraceVerbose, "seqInfo, removedLink or removedAAPos is null");
                    throw new ArgumentNullException("seqInfo, removedLink or removedAAPos is null");
                }

                // Only the first character of a link position serves as the chain key, so
                // positions must begin with a one-character chain identifier. The name
                // GetChainName returns for that key is compared against the entries of
                // seqInfo.Chains below.
                string strStartPos = removedLink.LinkStartPosition.Substring(0, 1);
                string strStartPosChainName = GetChainName(seqInfo, strStartPos);

                string strEndPos = (string)removedLink.LinkEndPosition.Substring(0, 1);
                string strEndPosChainName = (string)GetChainName(seqInfo, strEndPos);
                // A link whose two ends sit on the same chain cannot separate anything, so the
                // method stops with bBreakChains false and no pieces.
                if (strStartPosChainName == strEndPosChainName)
                {
                    bBreakChains = false;
                    return;
                }

                // arrLinkConneceted is an adjacency list parallel to seqInfo.Chains: entry i holds
                // the names of chains joined to chain i by a remaining link. Each link is recorded
                // under both of its chains, so the graph is undirected. A neighbour appears once
                // per link, so two links between the same pair give duplicate entries.
                int iChainsLength = seqInfo.Chains.Length;
                ArrayList[] arrLinkConneceted = new ArrayList[iChainsLength];
                for (int i = 0; i < iChainsLength; i++)
                {
                    arrLinkConneceted[i] = new ArrayList();
                }
                // The links are copied so the removed link can be dropped without altering
                // seqInfo.Links. Every later step, including the final mass sums, works on this
                // reduced set, so the removed link's delta mass belongs to neither piece.
                SequenceLinkCollection arrRestLinks = new SequenceLinkCollection();
                foreach (SequenceLinks rL in seqInfo.Links)
                {
                    arrRestLinks.Add(rL);
                }
                arrRestLinks.Remove(removedLink);
                foreach (SequenceLinks sL in arrRestLinks)
                {
                    string strStartPosTemp = sL.LinkStartPosition.Substring(0, 1);
                    string strStartPosChainNameTemp = (string)GetChainName(seqInfo, strStartPosTemp);
                    string strEndPosTemp = (string)sL.LinkEndPosition.Substring(0, 1);
                    string strEndPosChainNameTemp = (string)GetChainName(seqInfo, strEndPosTemp);

                    // A link inside one chain matches neither branch and adds no edge. Example:
                    // with chains A, B and C and a remaining link A–C, A gets the neighbour C and
                    // C gets the neighbour A, while B's list stays empty.
                    for (int i = 0; i < iChainsLength; i++)
                    {
                        if ((strStartPosChainNameTemp == seqInfo.Chains[i]) && (strEndPosChainNameTemp != seqInfo.Chains[i]))
                        {
                            arrLinkConneceted[i].Add(strEndPosChainNameTemp);
                        }
                        else if ((strStartPosChainNameTemp != seqInfo.Chains[i]) && (strEndPosChainNameTemp == seqInfo.Chains[i]))
                        {
                            arrLinkConneceted[i].Add(strStartPosChainNameTemp);
                        }
                    }
                }


                bool bPosChainNameMatched = false;
                //进行广度优先搜索.
                {
                    // arrChainNameListTemp is the current frontier and arrChainNameListChild
                    // collects the next one. arrChainNameListParent holds every chain reached so
                    // far, beginning with the start chain itself. When the search ends without
                    // reaching the end chain, arrChainNameListParent is the group of chains still
                    // connected to the start chain once the removed link is gone.
                    ArrayList arrChainNameListTemp = new ArrayList();
                    arrChainNameListTemp.Add(strStartPosChainName);
                    ArrayList arrChainNameListChild = new ArrayList();
                    ArrayList arrChainNameListParent = new ArrayList();
                    arrChainNameListParent.Add(strStartPosChainName);
                    {
                        // These collections receive the split once the search is done: links and
                        // modifications for the start group versus the rest, and the names of
                        // chains outside the start group.
                        SequenceLinkCollection arrMatchedLink = new SequenceLinkCollection();
                        SequenceModificationCollection arrMatchedModification = new SequenceModificationCollection();
                        ArrayList arrOtherChainLocation = new ArrayList();
                        SequenceLinkCollection arrUnMatchedLink = new SequenceLinkCollection();
                        SequenceModificationCollection arrUnMatchedModification = new SequenceModificationCollection();
                        {
                            int iArrChainNameListTemp = arrChainNameListTemp.Count;
                            // Each round keeps only neighbours not yet in arrChainNameListParent,
                            // and every new one is then added there. That list therefore grows in
                            // each round that finds anything, and it is bounded by the number of
                            // distinct chain names, so the loop ends when a round finds no new
                            // chain.
                            while (iArrChainNameListTemp > 0)
                            {
                                for (int i = 0; i < iArrChainNameListTemp; i++)
                                {
                                    var strChainName = arrChainNameListTemp[i] as String;
                                    // The frontier name's adjacency index is found by linear scan
                                    // over seqInfo.Chains, so a name not present there contributes
                                    // no neighbours.
                                    for (int j = 0; j < iChainsLength; j++)
                                    {
                                        if (seqInfo.Chains[j] == strChainName)
                                        {
                                            foreach (var item in arrLinkConneceted[j])
                                            {
                                                if (!arrChainNameListParent.Contains(item))
                                                {
                                                    var strLink = item as String;
                                                    // A chain reachable from two frontier chains in the
                                                    // same round is added twice here. This does not
                                                    // change the result: it enters
                                                    // arrChainNameListParent only once, and its
                                                    // neighbours are filtered against that list again in
                                                    // the next round.
                                                    arrChainNameListChild.Add(strLink);
                                                }
                                            }
                                        }
                                    }
                                }
                                foreach (var item in arrChainNameListChild)
                                {
                                    var strLinkTemp = item as String;
                                    // Reaching the link's end chain through other links means the
                                    // two chains stay joined. The link is then not treated as a
                                    // break, and the method returns with bBreakChains false and
                                    // arrBreakSynInfo null.
                                    if (strLinkTemp == strEndPosChainName)
                                    {
                                        bPosChainNameMatched = true;
                                        bBreakChains = false;
                                        return;
                                    }
                                }

                                arrChainNameListTemp.Clear();
                                foreach (var item in arrChainNameListChild)
                                {
                                    arrChainNameListTemp.Add(item);
                                }

                                // The count is taken from the new frontier before the child list
                                // is cleared, because both the while test and the next round's
                                // loop bound depend on it.
                                iArrChainNameListTemp = arrChainNameListTemp.Count;
                                arrChainNameListChild.Clear();
                                foreach (var item in arrChainNameListTemp)
                                {
                                    if (!arrChainNameListParent.Contains(item))
                                    {
                                        arrChainNameListParent.Add(item);
                                    }
                                }
                            }
                            if (bPosChainNameMatched) return;//如果断建后，可以通过其它Chain相连，则不能断键


                            // Control reaches here only when the end chain was not reached. The
                            // chains are then split into the start group, described by
                            // synInfoInitTemp, and all other chains, described by
                            // synInfoBreakTemp.
                            arrBreakSynInfo = new SyntheticInformationCollection();
                            SyntheticInformation synInfoInitTemp = new SyntheticInformation();
                            SyntheticInformation synInfoBreakTemp = new SyntheticInformation();
                            // A remaining link goes to the start piece when either of its chains
                            // is in the start group; every other remaining link goes to the break
                            // piece.
                            foreach (SequenceLinks sL in arrRestLinks)
                            {
                                bool bLinkMatched = false;
                                string strStartPosChainNameTempB = GetChainName(seqInfo, sL.LinkStartPosition.Substring(0, 1));
                                string strEndPosChainNameTempB = GetChainName(seqInfo, sL.LinkEndPosition.Substring(0, 1));
                                foreach (string s in arrChainNameListParent)
                                {
                                    if ((s == strStartPosChainNameTempB) || (s == strEndPosChainNameTempB))
                                    {
                                        bLinkMatched = true;
                                        break;
                                    }
                                }
                                if (bLinkMatched)
                                {
                                    arrMatchedLink.Add(sL);
                                }
                                else
                                {
                                    arrUnMatchedLink.Add(sL);
                                }
                            }
                            // Modifications come straight from seqInfo.Modifications and are
                            // assigned to the piece that holds the chain named by the first
                            // character of their position. Their positions are kept as given and
                            // are not adjusted for the removed residue.
                            foreach (SequenceModification sM in seqInfo.Modifications)
                            {
                                bool bModificationMatched = false;
                                string strModificationChainName = GetChainName(seqInfo, sM.ModificationPosition.Substring(0, 1));
                                foreach (string s in arrChainNameListParent)
                                {
                                    if (s == strModificationChainName)
                                    {
                                        bModificationMatched = true;
                                        break;
                                    }
                                }
                                if (bModificationMatched)
                                {
                                    arrMatchedModification.Add(sM);
                                }
                                else
                                {
                                    arrUnMatchedModification.Add(sM);
                                }
                            }
                            synInfoInitTemp.Links = arrMatchedLink;
                            synInfoBreakTemp.Links = arrUnMatchedLink;
                            synInfoInitTemp.Modifications = arrMatchedModification;
                            synInfoBreakTemp.Modifications = arrUnMatchedModification;
                            // Both pieces carry the same BACKBONE description, so which piece is
                            // which follows only from their order in arrBreakSynInfo.
                            synInfoInitTemp.Description = E_MATCH_MASS_SETS.BACKBONE;
                            synInfoBreakTemp.Description = E_MATCH_MASS_SETS.BACKBONE;

                            // The start piece lists its locations in the order the search reached
                            // the chains, beginning with the link's start chain, not in
                            // seqInfo.Chains order. Each subsequence is read from
                            // seqInfo.Sequences at the same index as the matching chain name.
                            synInfoInitTemp.SyntheticLocations = new SyntheticLocationCollection();
                            foreach (string s in arrChainNameListParent)
                            {
                                SyntheticSeqLocation synSeqLocTemp = new SyntheticSeqLocation();
                                synSeqLocTemp.ChainName = s;
                                for (int i = 0; i < iChainsLength; i++)
                                {
                                    if (seqInfo.Chains[i] == s)
                                    {
                                        synSeqLocTemp.SubSequence = seqInfo.Sequences[i];
                                        if (s == removedAAChainName)
                                        {
                                            // One residue is removed from the named chain at
                                            // zero-based removedAAIndex, in whichever piece holds
                                            // that chain. Example: "ACDEFG" with index 2 becomes
                                            // "ACEFG".
                                            synSeqLocTemp.SubSequence = synSeqLocTemp.SubSequence.Remove(removedAAIndex, 1);
                                        }
                                    }
                                }
                                synInfoInitTemp.SyntheticLocations.Add(synSeqLocTemp);
                            }
                            // The break piece takes every chain outside the start group, in
                            // seqInfo.Chains order, so it may hold several chains that are not
                            // linked to one another.
                            foreach (var item in seqInfo.Chains)
                            {
                                if (!arrChainNameListParent.Contains(item))
                                {
                                    arrOtherChainLocation.Add(item);
                                }
                            }
                            synInfoBreakTemp.SyntheticLocations = new SyntheticLocationCollection();
                            foreach (string s in arrOtherChainLocation)
                            {
                                SyntheticSeqLocation synSeqLocTemp = new SyntheticSeqLocation();
                                synSeqLocTemp.ChainName = s;
                                for (int i = 0; i < iChainsLength; i++)
                                {
                                    if (seqInfo.Chains[i] == s)
                                    {
                                        synSeqLocTemp.SubSequence = seqInfo.Sequences[i];
                                        if (s == removedAAChainName)
                                        {
                                            synSeqLocTemp.SubSequence = synSeqLocTemp.SubSequence.Remove(removedAAIndex, 1);
                                        }
                                    }
                                }
                                synInfoBreakTemp.SyntheticLocations.Add(synSeqLocTemp);
                            }

                            {
                                // Each piece's subsequences are gathered into a string array, the
                                // form passed to GetSequenceFormula to get one formula for all of
                                // the piece's chains.
                                int intTemp = synInfoInitTemp.SyntheticLocations.Count;
                                string[] sIUP = new string[intTemp];
                                for (int i = 0; i < intTemp; i++)
                                {
                                    sIUP[i] = synInfoInitTemp.SyntheticLocations[i].SubSequence;
                                }

                                int iArrBreakChainCount = synInfoBreakTemp.SyntheticLocations.Count;
                                string[] sArrBreakChain = new string[iArrBreakChainCount];
                                for (int i = 0; i < iArrBreakChainCount; i++)
                                {
                                    sArrBreakChain[i] = synInfoBreakTemp.SyntheticLocations[i].SubSequence;
                                }
                                {
                                    IChemDataDictionary dataDictPeptide = _dataDictionary;
                                    {
                                        {
                                            string strTempFormula;
                                            double dMonoMassTemp = 0, dAverMassTemp = 0, dNumIsotopeTemp = 0;
                                            bool bIncludeTrailingDelimiter = true;
                                            // A piece's mass is the mass of its combined sequence
                                            // formula plus the delta masses of its own
                                            // modifications and links. Example: a formula mono
                                            // mass of 1000.0, one modification delta of 15.995 and
                                            // one link delta of -2.016 give a TheoreticalMass of
                                            // 1013.979. The average mass is summed the same way
                                            // from the average deltas.
                                            dataDictPeptide.GetSequenceFormula(E_SEQUENCE_TYPE.Ambiguous, sIUP, bIncludeTrailingDelimiter, out strTempFormula);
                                            dataDictPeptide.GetFormulaMass(strTempFormula, out dMonoMassTemp, out dAverMassTemp, out dNumIsotopeTemp);

                                            double dModificationMonoMassTerm = 0;
                                            foreach (SequenceModification sM in synInfoInitTemp.Modifications)
                                            {
                                                double dModificationMonoMass = _dataDictionary.GetModification(sM.ModificationName).ModificationDeltaMass;
                                                dModificationMonoMassTerm += dModificationMonoMass;
                                            }
                                            double dLinkMonoMassTerm = 0;
                                            foreach (SequenceLinks sL in synInfoInitTemp.Links)
                                            {
                                                double dLinkMonoMass = _dataDictionary.GetLink(sL.LinkName).LinkDeltaMass;
                                                dLinkMonoMassTerm += dLinkMonoMass;
                                            }
                                            synInfoInitTemp.TheoreticalMass = dMonoMassTemp + dModificationMonoMassTerm + dLinkMonoMassTerm;

                                            double dModificationAvgMassTerm = 0;
                                            foreach (SequenceModification sM in synInfoInitTemp.Modifications)
                                            {
                                                double dModificationAvgMass = _dataDictionary.GetModification(sM.ModificationName).ModificationDeltaAvgMass;
                                                dModificationAvgMassTerm += dModificationAvgMass;
                                            }
                                            double dLinkAvgMassTerm = 0;
                                            foreach (SequenceLinks sL in synInfoInitTemp.Links)
                                            {
                                                double dLinkAvgMass = _dataDictionary.GetLink(sL.LinkName).LinkDeltaAvgMass;
                                                dLinkAvgMassTerm += dLinkAvgMass;
                                            }
                                            synInfoInitTemp.TheoreticalAvgMass = dAverMassTemp + dModificationAvgMassTerm + dLinkAvgMassTerm;

                                            // The same formula and delta sums are repeated for the
                                            // break piece. strTempFormula and the mass variables
                                            // are reused, and these two calls overwrite them
                                            // before they are read.
                                            dataDictPeptide.GetSequenceFormula(E_SEQUENCE_TYPE.Ambiguous, sArrBreakChain, bIncludeTrailingDelimiter, out strTempFormula);
                                            dataDictPeptide.GetFormulaMass(strTempFormula, out dMonoMassTemp, out dAverMassTemp, out dNumIsotopeTemp);

                                            dModificationMonoMassTerm = 0;
                                            foreach (SequenceModification sM in synInfoBreakTemp.Modifications)
                                            {
                                                double dModificationMonoMass = _dataDictionary.GetModification(sM.ModificationName).ModificationDeltaMass;
                                                dModificationMonoMassTerm += dModificationMonoMass;
                                            }
                                            dLinkMonoMassTerm = 0;
                                            foreach (SequenceLinks sL in synInfoBreakTemp.Links)
                                            {
                                                double dLinkMonoMass = _dataDictionary.GetLink(sL.LinkName).LinkDeltaMass;
                                                dLinkMonoMassTerm += dLinkMonoMass;
                                            }
                                            synInfoBreakTemp.TheoreticalMass = dMonoMassTemp + dModificationMonoMassTerm + dLinkMonoMassTerm;

                                            dModificationAvgMassTerm = 0;
                                            foreach (SequenceModification sM in synInfoBreakTemp.Modifications)
                                            {
                                                double dModificationAvgMass = _dataDictionary.GetModification(sM.ModificationName).ModificationDeltaAvgMass;
                                                dModificationAvgMassTerm += dModificationAvgMass;
                                            }
                                            dLinkAvgMassTerm = 0;
                                            foreach (SequenceLinks sL in synInfoBreakTemp.Links)
                                            {
                                                double dLinkAvgMass = _dataDictionary.GetLink(sL.LinkName).LinkDeltaAvgMass;
                                                dLinkAvgMassTerm += dLinkAvgMass;
                                            }
                                            synInfoBreakTemp.TheoreticalAvgMass = dAverMassTemp + dModificationAvgMassTerm + dLinkAvgMassTerm;

                                            arrBreakSynInfo.Add(synInfoInitTemp);
                                            arrBreakSynInfo.Add(synInfoBreakTemp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The finish trace is written on every exit, including the early returns and any
                // thrown exception.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }

        }


        /// <param name="synInfoIntact">完整的合成信息.</param>
        public void GetExtraAATargetList(SyntheticInformation synInfoIntact, out SyntheticInformationCollection arrSynListExtraAA)
        {
            // Builds one candidate per residue of every location in synInfoIntact. Each candidate
            // is the intact entry with that residue duplicated directly after itself, tagged
            // BACKBONE_AND_EXTRA_AA, with the residue letter stored in PredictedModification.
            // Example: two locations of lengths 7 and 5 give up to 12 candidates.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            arrSynListExtraAA = new SyntheticInformationCollection();
            try
            {
                if (synInfoIntact == null)
                {
                    arrSynListExtraAA = null;

                    Trace.WriteLineIf(ts.TraceVerbose, "synInfoIntact is null");
                    throw new ArgumentNullException("synInfoIntact object is null");
                }

                // Locations are addressed by index n so that the copy's location at the same index
                // can be edited. This relies on the copy listing its locations in the same order
                // as synInfoIntact.
                int iSyntheticLocationCount = synInfoIntact.SyntheticLocations.Count;
                for (int n = 0; n < iSyntheticLocationCount; n++)
                {
                    string strSubSeq = synInfoIntact.SyntheticLocations[n].SubSequence;
                    int iNumber = strSubSeq.Length;
                    for (int m = 0; m < iNumber; m++)
                    {
                        // Each candidate gets new location, modification and link objects that
                        // carry the intact values. Renumbering positions and changing subsequences
                        // below therefore leaves synInfoIntact and the other candidates untouched.
                        // Link positions are copied unchanged; only modification positions are
                        // renumbered.
                        SyntheticInformation synInfoTemp = new SyntheticInformation();
                        SyntheticMatchInformation synMatchInfoTemp = new SyntheticMatchInformation();
                        foreach (SyntheticSeqLocation sSL in synInfoIntact.SyntheticLocations)
                        {
                            SyntheticSeqLocation sSLTemp = new SyntheticSeqLocation();
                            sSLTemp.ChainName = sSL.ChainName;
                            sSLTemp.SubSequence = sSL.SubSequence;
                            synInfoTemp.SyntheticLocations.Add(sSLTemp);
                        }
                        foreach (SequenceModification sM in synInfoIntact.Modifications)
                        {
                            SequenceModification sMTemp = new SequenceModification();
                            sMTemp.ModificationName = sM.ModificationName;
                            sMTemp.ModificationPosition = sM.ModificationPosition;
                            sMTemp.IsVariableModification = sM.IsVariableModification;
                            synInfoTemp.Modifications.Add(sMTemp);
                        }
                        foreach (SequenceLinks sL in synInfoIntact.Links)
                        {
                            SequenceLinks sLTemp = new SequenceLinks();
                            sLTemp.LinkName = sL.LinkName;
                            sLTemp.LinkStartPosition = sL.LinkStartPosition;
                            sLTemp.LinkEndPosition = sL.LinkEndPosition;
                            synInfoTemp.Links.Add(sLTemp);
                        }
                        synInfoTemp.TheoreticalMass = synInfoIntact.TheoreticalMass;
                        synInfoTemp.Description = E_MATCH_MASS_SETS.BACKBONE_AND_EXTRA_AA;
                        // The residue letter at m is looked up with GetAminoAcid, and its trimmed
                        // formula gives the extra mass. An empty formula leaves both mass
                        // additions at zero.
                        string strAminoAcid = strSubSeq.Substring(m, 1);
                        synInfoTemp.PredictedModification = strAminoAcid;
                        IAminoAcid AA = _dataDictionary.GetAminoAcid(strAminoAcid);
                        double dMonoMass = 0, dAverMass = 0, dNumIsotopes = 0;
                        IChemDataDictionary dataDictPeptide = _dataDictionary;
                        string strTempFormula = (AA.AminoAcidFormula).Trim();
                        if (strTempFormula != string.Empty)
                        {
                            dataDictPeptide.GetFormulaMass(strTempFormula, out dMonoMass, out dAverMass, out dNumIsotopes);
                        }
                        // Both masses start from the intact values plus the extra residue.
                        synInfoTemp.TheoreticalMass = synInfoIntact.TheoreticalMass + dMonoMass;
                        synInfoTemp.TheoreticalAvgMass = synInfoIntact.TheoreticalAvgMass + dAverMass;


                        string strSubSequTemp = synInfoIntact.SyntheticLocations[n].SubSequence;
                        // Inserting at m + 1 places the copy directly after residue m. Example:
                        // "PEPTIDE" with m = 2 becomes "PEPPTIDE", and the original residues from
                        // index 3 onward move one place right.
                        synInfoTemp.SyntheticLocations[n].SubSequence = strSubSequTemp.Insert(m + 1, strAminoAcid);


                        bool bMatched = false;
                        SequenceModification sModificaiton = null;
                        {
                            // Looks for a modification sitting on residue m of this location. A
                            // position is a chain character followed by a one-based number, or by
                            // "$" or "^", which are skipped. The number is made zero-based for the
                            // comparison, so "A3" matches m = 2 on a location whose chain name
                            // starts with "A". Text after the first character that is not a number
                            // makes Convert.ToInt32 throw FormatException.
                            int intNumOfSM = synInfoTemp.Modifications.Count;
                            string strConditonedChainName = null;
                            int iConditionedLocation = 0;
                            for (int i = 0; i < intNumOfSM; i++)
                            {
                                // Positions are read from synInfoIntact, but the match is taken
                                // from synInfoTemp at the same index. This works because the
                                // copies were added in the same order. Only the first match is
                                // kept.
                                string strPos = synInfoIntact.Modifications[i].ModificationPosition;
                                strConditonedChainName = strPos.Substring(0, 1);
                                string strRestOfSMTemp = strPos.Substring(1);
                                if ((strRestOfSMTemp != "$") && (strRestOfSMTemp != "^"))
                                {
                                    iConditionedLocation = Convert.ToInt32(strRestOfSMTemp) - 1; //第m个位置
                                    if ((m == iConditionedLocation) && synInfoTemp.SyntheticLocations[n].ChainName.StartsWith(strConditonedChainName))
                                    {
                                        bMatched = true;
                                        sModificaiton = synInfoTemp.Modifications[i];
                                        break;
                                    }
                                }
                            }
                            {
                                // Positions after the duplicated residue are shifted whether or
                                // not a modification sits on it.
                                {
                                    int intNumOfSM2 = synInfoTemp.Modifications.Count;
                                    string strChainName = null;
                                    for (int i = 0; i < intNumOfSM2; i++)
                                    {
                                        string strPos = synInfoTemp.Modifications[i].ModificationPosition;
                                        string strFirstCharOfSM = strPos.Substring(0, 1);
                                        strChainName = strFirstCharOfSM;
                                        string strRestOfSM = strPos.Substring(1);
                                        if ((strRestOfSM != "$") && (strRestOfSM != "^"))
                                        {
                                            // Positions after m move up by one. The zero-based
                                            // value rises by two: one step restores the one-based
                                            // form and one accounts for the inserted residue.
                                            // Example: with m = 2, "A5" gives zero-based 4, which
                                            // is above 2, so it becomes "A6". The modification on
                                            // residue m itself is not above m and keeps its
                                            // position.
                                            int iSMLocation = Convert.ToInt32(strRestOfSM) - 1;
                                            if ((iSMLocation > m) && synInfoTemp.SyntheticLocations[n].ChainName.StartsWith(strChainName))
                                            {
                                                iSMLocation = iSMLocation + 1 + 1;
                                                string strRestOfSMNew = strFirstCharOfSM + iSMLocation.ToString();
                                                synInfoTemp.Modifications[i].ModificationPosition = strRestOfSMNew;
                                            }
                                        }
                                    }

                                    // A copy of the modification on the duplicated residue is
                                    // placed one position later, on the inserted copy. It is then
                                    // added to the list, and its delta mass is added a second time
                                    // to both masses.
                                    if (sModificaiton != null)
                                    {
                                        SequenceModification sModificaitonCopy = new SequenceModification();
                                        sModificaitonCopy.ModificationName = sModificaiton.ModificationName;
                                        sModificaitonCopy.ModificationPosition = sModificaiton.ModificationPosition;
                                        sModificaitonCopy.IsVariableModification = sModificaiton.IsVariableModification;
                                        string strModificaiton = sModificaiton.ModificationPosition;
                                        string strFirstCharOfSM = strModificaiton.Substring(0, 1);
                                        string strRestOfSM = strModificaiton.Substring(1);
                                        if ((strRestOfSM != "$") && (strRestOfSM != "^"))
                                        {
                                            // The copy's number is the original one-based position
                                            // plus one, which is the inserted residue's one-based
                                            // position. Example: "A3" with m = 2 becomes "A4",
                                            // matching index 3 of "PEPPTIDE". Only numeric
                                            // positions are matched above, so this branch is
                                            // always taken for a matched modification.
                                            int iSMLocation = Convert.ToInt32(strRestOfSM) + 1;
                                            string strRestOfSMNew = strFirstCharOfSM + iSMLocation.ToString();
                                            sModificaitonCopy.ModificationPosition = strRestOfSMNew;
                                        }

                                        synInfoTemp.Modifications.Add(sModificaitonCopy);
                                        double dMonoMassModification = _dataDictionary.GetModification(sModificaiton.ModificationName).ModificationDeltaMass;
                                        synInfoTemp.TheoreticalMass = synInfoTemp.TheoreticalMass + dMonoMassModification;
                                        double dAvgMassModification = _dataDictionary.GetModification(sModificaiton.ModificationName).ModificationDeltaAvgMass;
                                        synInfoTemp.TheoreticalAvgMass = synInfoTemp.TheoreticalAvgMass + dAvgMassModification;
                                    }
                                }

                                //期间出现过Exception:Collection was modified。主要是下面调用ArrayList.Add()时
                                //与ArrayList.Count()中重叠，所以需要用ArrayList.Contains()进行判断后加入. 
                                if (!arrSynListExtraAA.Contains(synInfoTemp))
                                {
                                    arrSynListExtraAA.Add(synInfoTemp);
                                }

                            }
                        }
                    }
                }
            }
            finally
            {
                // The finish trace is written on every exit, including the throw for a null
                // argument.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
    }
}
