/*
 * Builds candidate forms of a sequence for mass matching. GetIntactInfoWithVariableModifications
 * enumerates every on/off combination of the sequence's variable modifications. For each
 * combination it subtracts the mass of each modification switched off. GetMissingAATargetList
 * takes one synthetic form and produces one candidate per residue, with that residue deleted; its
 * mass is lowered by the residue and by any modification or link sitting on it, and
 * BreakChainsSynInfo is used when a link between two chains is hit. GetChainName turns the
 * one-character chain prefix of a position string into a full chain name. Masses come from the
 * shared _dataDictionary, and tracing goes through ts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;
using System.Diagnostics;

namespace Agilent.ProteinTools.PeptideServer
{
    public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
    {
        /// <summary>
        /// Get all the possible partially modified forms from SequenceInformation for SyntheticInformation
        /// </summary>
        /// <param name="seqInfo"></param>
        /// <param name="arrIntactInfoWithVarMod"></param>
        private void GetIntactInfoWithVariableModifications(SequenceInformation seqInfo, ref SyntheticInformationCollection arrIntactInfoWithVarMod)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // The output is replaced with a fresh empty collection before validation, so whatever
            // the caller passed in by ref is discarded.
            arrIntactInfoWithVarMod = new SyntheticInformationCollection();
            try
            {
                // Parameter validation
                if (seqInfo == null)
                {
                    // On null input the caller's reference ends up null rather than empty, and
                    // then the exception is raised.
                    arrIntactInfoWithVarMod = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "seqInfo is null");
                    throw new ArgumentNullException("seqInfo object is null");
                }

                // Only the variable modifications are gathered here, and their order fixes which
                // bit of each combination string refers to which modification.
                SequenceModificationCollection synVarMods = new SequenceModificationCollection();
                //find all the variable modified in the SequenceInformation
                foreach (SequenceModification seqMod in seqInfo.Modifications)
                {
                    // Modifications that are not variable are always kept, so they never take part
                    // in the combinations.
                    if (seqMod.IsVariableModification)
                    {
                        synVarMods.Add(seqMod);
                    }
                }

                // Total count variable modifications.
                int varModsLen = synVarMods.Count;
                //use binary representation to iterate all combinations with variable modifications,
                {

                    //Generate a binary combination list
                    List<string> bitStrings = new List<string>();

                    //if there are n variable modifications, the combinations count is 2 power (n)
                    int maxbitStringsLen = Convert.ToInt32(Math.Pow(2, varModsLen));

                    //fill the combinations
                    for (int cntBitStrings = 0; cntBitStrings < maxbitStringsLen; cntBitStrings++)
                    {
                        //change it to binary representation 
                        string strTemp = Convert.ToString(cntBitStrings, 2);

                        //add "0" to match the length of bitstring equals to variable modifications number
                        strTemp = strTemp.PadLeft(varModsLen, '0');
                        // Each integer 0..2^n-1 becomes an n-character binary string. With 3
                        // variable modifications that gives 8 strings, "000" to "111", so every
                        // subset is visited exactly once.
                        bitStrings.Add(strTemp);

                    }


                    //produce all the results by using the combinations 
                    string[] arrBitString = new string[maxbitStringsLen];
                    // Holds every generated form before duplicates are filtered into the output.
                    SyntheticInformationCollection arrSynInformations = new SyntheticInformationCollection();
                    for (int i = 0; i < maxbitStringsLen; i++)
                    {
                        // A fresh object is built for each combination so that mass and
                        // modification edits for one combination do not leak into another.
                        SyntheticInformation synInformation = new SyntheticInformation();

                        //generate the synthetic sequence description that come from the sequence type
                        if (seqInfo.SequenceType == E_SEQUENCE_TYPE.STD_IDWithHighMassAccuracy)
                        {
                            // Description depends only on the sequence type. A type other than
                            // these three leaves Description at whatever default
                            // SyntheticInformation has.
                            synInformation.Description = E_MATCH_MASS_SETS.HighMass_MSMS_AutoGenerate_Seq;
                        }
                        else if (seqInfo.SequenceType == E_SEQUENCE_TYPE.STD_PepMap)
                        {
                            synInformation.Description = E_MATCH_MASS_SETS.LowMass_MS_Fraction_Seq;
                        }
                        else if (seqInfo.SequenceType == E_SEQUENCE_TYPE.Phospho)
                        {
                            synInformation.Description = E_MATCH_MASS_SETS.LowMass_MS_Phospho;
                        }

                        //set the theoritical mass and theoritical avarage mass that come from the the sequence
                        synInformation.TheoreticalMass = seqInfo.SequenceMonoMass;
                        // Both masses start from the full sequence masses, and each switched-off
                        // modification is subtracted from them below.
                        synInformation.TheoreticalAvgMass = seqInfo.SequenceAvgMass;

                        //set the sequence with its chain result that come from the the sequence
                        int seqslen = seqInfo.Sequences.Length;
                        // Chains is indexed in parallel with Sequences, so Chains must have at
                        // least as many entries as Sequences.
                        for (int i_Seqs = 0; i_Seqs < seqslen; i_Seqs++)
                        {
                            SyntheticSeqLocation synSeqLocation = new SyntheticSeqLocation();
                            // Pairs the chain name with its subsequence at the same index.
                            synSeqLocation.ChainName = seqInfo.Chains[i_Seqs];
                            synSeqLocation.SubSequence = seqInfo.Sequences[i_Seqs];
                            synInformation.SyntheticLocations.Add(synSeqLocation);
                        }

                        //add regular modifications that come from the the sequence
                        int modlen = seqInfo.Modifications.Count;
                        // Every modification, variable or not, is copied in first; those switched
                        // off by the combination are taken out afterwards.
                        for (int i_Mods = 0; i_Mods < modlen; i_Mods++)
                        {
                            // New SequenceModification objects are created rather than reusing the
                            // input's, so later position or list edits do not alter seqInfo.
                            SequenceModification synModification = new SequenceModification();
                            synModification.ModificationName = seqInfo.Modifications[i_Mods].ModificationName;
                            synModification.IsVariableModification = seqInfo.Modifications[i_Mods].IsVariableModification;
                            synModification.ModificationPosition = seqInfo.Modifications[i_Mods].ModificationPosition;
                            synInformation.Modifications.Add(synModification);
                        }
                        //add the links that come from the the sequence
                        int linklen = seqInfo.Links.Count;
                        // Links are copied the same way and are never changed by the combination
                        // step.
                        for (int i_Links = 0; i_Links < linklen; i_Links++)
                        {
                            SequenceLinks synLinks = new SequenceLinks();
                            synLinks.LinkName = seqInfo.Links[i_Links].LinkName;
                            synLinks.LinkStartPosition = seqInfo.Links[i_Links].LinkStartPosition;
                            synLinks.LinkEndPosition = seqInfo.Links[i_Links].LinkEndPosition;
                            synInformation.Links.Add(synLinks);

                        }

                        //remove the variable modifications according to the combinatios 
                        char[] bitChar = new char[varModsLen];
                        // Picks the combination string for this iteration; character j refers to
                        // synVarMods[j], and the leftmost character refers to the first variable
                        // modification.
                        arrBitString[i] = bitStrings[i];
                        bitChar = arrBitString[i].ToCharArray();
                        // Example with two variable modifications and string "01": modification 0
                        // is switched off and its mass subtracted, while modification 1 is kept.
                        // "11" keeps the full sequence masses.
                        for (int i_VarMods = 0; i_VarMods < varModsLen; i_VarMods++)
                        {
                            // A '0' means the modification is absent in this form; a '1' leaves it
                            // untouched.
                            if (bitChar[i_VarMods].Equals('0'))
                            {
                                // For phospho sequences, the mass removed is always that of HPO3,
                                // whatever the modification's name.
                                if (seqInfo.SequenceType == E_SEQUENCE_TYPE.Phospho)
                                {
                                    string modName = synVarMods[i_VarMods].ModificationName;
                                    //remove variable modifications 
                                    string strHpo3 = "HPO3";
                                    double massHpo, avgMassHpo, monoisoAvgMassHpo;
                                    // The empty second argument gives the plain delta for the HPO3
                                    // formula. The third output is not used.
                                    _dataDictionary.ComputeDeltaMass(strHpo3, "", out massHpo, out avgMassHpo, out monoisoAvgMassHpo);
                                    synInformation.TheoreticalMass = synInformation.TheoreticalMass - massHpo;
                                    synInformation.TheoreticalAvgMass = synInformation.TheoreticalAvgMass - avgMassHpo;

                                    //Remove the item from synthetic modification collection that do not belong to crosslinking which
                                    //will to be use for determining the match.
                                    if (synInformation.Modifications.Contains(synVarMods[i_VarMods]))
                                        synInformation.Modifications.Remove(synVarMods[i_VarMods]);
                                }
                                else
                                {
                                    // Non-phospho sequences look the modification up by name to
                                    // get its own delta masses.
                                    string modName = synVarMods[i_VarMods].ModificationName;
                                    // A modification name the dictionary does not know stops the
                                    // whole enumeration with an exception, not just this
                                    // combination.
                                    IModification mod = _dataDictionary.GetModification(modName);
                                    if (mod == null)
                                    {
                                        // The message comes from the resource
                                        // "Cant_Get_Modification" with the modification name
                                        // filled in.
                                        string errorMessage = string.Format(BaseUtilities.GetResourceString("Cant_Get_Modification", true), modName);
                                        Trace.WriteLineIf(ts.TraceVerbose, errorMessage);
                                        throw new ArgumentOutOfRangeException(errorMessage);
                                    }
                                    // Mono and average deltas are subtracted separately so both
                                    // theoretical masses stay consistent with the chosen subset.
                                    double mDelta = mod.ModificationDeltaMass;
                                    double avgmDelta = mod.ModificationDeltaAvgMass;
                                    //remove variable modifications 
                                    synInformation.TheoreticalMass = synInformation.TheoreticalMass - mDelta;
                                    synInformation.TheoreticalAvgMass = synInformation.TheoreticalAvgMass - avgmDelta;

                                    //Remove the item from synthetic modification collection that do not belong to crosslinking which
                                    //will to be use for determining the match.
                                    if (synInformation.Modifications.Contains(synVarMods[i_VarMods]))
                                        synInformation.Modifications.Remove(synVarMods[i_VarMods]);
                                }
                            }
                        }
                        // Every combination is kept here, including ones that may equal another;
                        // filtering happens in the next loop.
                        arrSynInformations.Add(synInformation);
                    }

                    //remove the same item 
                    foreach (SyntheticInformation synInfo in arrSynInformations)
                    {
                        // An item is added only when Contains reports no equal item already
                        // present, so how duplicates are detected depends on
                        // SyntheticInformation's equality.
                        if (!arrIntactInfoWithVarMod.Contains(synInfo))
                        {
                            arrIntactInfoWithVarMod.Add(synInfo);
                        }
                    }
                }
            }
            catch
            {
                // Rethrows with the original stack trace; the finally block still writes the
                // finish trace on both success and failure.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Get the possible partially modified forms of the corresponding SyntheticInformation from SequenceInformation for non-missed cleavage
        /// </summary>
        /// <param name="seqInfo"></param>
        /// <param name="synInfo"></param>
        /// <param name="arrSynListMissAA"></param>
        public void GetMissingAATargetList(SequenceInformation seqInfo, SyntheticInformation synInfo, out SyntheticInformationCollection arrSynListMissAA)
        {
            // Trace markers bracket the method the same way as the variable-modification builder.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            // As in the other builder, the out collection is created before validation and set to
            // null if an argument is null.
            arrSynListMissAA = new SyntheticInformationCollection();
            try
            {
                // Parameter validation
                if (seqInfo == null || synInfo == null)
                {
                    arrSynListMissAA = null;
                    Trace.WriteLineIf(ts.TraceVerbose, "seqInfo or synInfo is null");
                    throw new ArgumentNullException("seqInfo or synInfo object is null");
                }

                //traverse all the synthetic list, find all the chains
                int chainLen = synInfo.SyntheticLocations.Count;
                // Each chain of the synthetic form is treated in turn; only the chain at index
                // iSynLocation is shortened in the candidates made by this pass.
                for (int iSynLocation = 0; iSynLocation < chainLen; iSynLocation++)
                {
                    //set the SyntheticInformation with SyntheticLocations.
                    string inSubSeq = synInfo.SyntheticLocations[iSynLocation].SubSequence;
                    // Subsequences of length 0 or 1 produce no candidates, so a residue is never
                    // deleted down to an empty chain.
                    int SubSeqLen = inSubSeq.Length;


                    //only when the length of the sub sequence is more than 1,
                    if (SubSeqLen > 1)
                    {
                        //traverse all the sub sequence
                        for (int i = 0; i < SubSeqLen; i++)
                        {
                            //generate a missing target
                            SyntheticInformation synInformation = new SyntheticInformation();
                            // Each candidate starts from the input's masses; the residue and any
                            // modification or link on it are subtracted below.
                            synInformation.TheoreticalMass = synInfo.TheoreticalMass;
                            synInformation.TheoreticalAvgMass = synInfo.TheoreticalAvgMass;

                            //set the missed cleavage type of match.
                            synInformation.Description = E_MATCH_MASS_SETS.HighMass_MSMS_Missing_Target;

                            //assin the chain information to the missing target
                            foreach (SyntheticSeqLocation chain in synInfo.SyntheticLocations)
                            {
                                // Chains, modifications and links are rebuilt as new objects so
                                // that shortening a subsequence or moving a position does not
                                // alter synInfo.
                                SyntheticSeqLocation newChain = new SyntheticSeqLocation();
                                newChain.ChainName = chain.ChainName;
                                newChain.SubSequence = chain.SubSequence;
                                synInformation.SyntheticLocations.Add(newChain);
                            }
                            //copy regular modification
                            foreach (SequenceModification sequenceModification in synInfo.Modifications)
                            {
                                SequenceModification newModification = new SequenceModification();
                                newModification.ModificationName = sequenceModification.ModificationName;
                                newModification.ModificationPosition = sequenceModification.ModificationPosition;
                                newModification.IsVariableModification = sequenceModification.IsVariableModification;
                                synInformation.Modifications.Add(newModification);
                            }

                            //copy links
                            foreach (SequenceLinks sequenceLink in synInfo.Links)
                            {
                                SequenceLinks newLinks = new SequenceLinks();
                                newLinks.LinkName = sequenceLink.LinkName;
                                newLinks.LinkStartPosition = sequenceLink.LinkStartPosition;
                                newLinks.LinkEndPosition = sequenceLink.LinkEndPosition;
                                synInformation.Links.Add(newLinks);
                            }

                            //get the substring which needs to be removed 
                            string strAA = inSubSeq.Substring(i, 1);
                            // The deleted residue's one-letter code is recorded as the candidate's
                            // predicted modification.
                            synInformation.PredictedModification = strAA;
                            // The residue letter is looked up in the data dictionary to get its
                            // chemical formula.
                            IAminoAcid iAA = _dataDictionary.GetAminoAcid(strAA);
                            double mainIso, avgMainIso, monoisoAvgMainIso;
                            mainIso = avgMainIso = monoisoAvgMainIso = 0;

                            // The same dictionary is used through its IChemDataDictionary
                            // interface for the formula-mass call.
                            IChemDataDictionary cfe = _dataDictionary;
                            string formula = iAA.AminoAcidFormula.Trim();
                            // A blank formula leaves all three masses at 0, so the candidate's
                            // mass is then not lowered for the residue itself.
                            if (formula != string.Empty)
                                cfe.GetFormulaMass(formula, out mainIso, out avgMainIso, out monoisoAvgMainIso);

                            // Subtracts the residue's monoisotopic mass; the next line does the
                            // same for the average mass.
                            synInformation.TheoreticalMass = synInformation.TheoreticalMass - mainIso; ;
                            synInformation.TheoreticalAvgMass = synInformation.TheoreticalAvgMass - avgMainIso;
                            // Example: "PEPTIDE" with i = 2 becomes "PETIDE" in the copied
                            // location for this chain only.
                            string subSeq = inSubSeq.Remove(i, 1);
                            subSeq = subSeq.Trim();
                            synInformation.SyntheticLocations[iSynLocation].SubSequence = subSeq;
                            // These flags record whether the deleted residue carried a
                            // modification or link, and whether a link between chains forced the
                            // chains to be split.
                            bool bFoundMod = false;
                            SequenceModification foundModification = null;
                            bool bFoundLinks = false;
                            bool bChainsBroken = false;
                            SyntheticInformationCollection arrSyntheticInformations = null;
                            SequenceLinks foundLinks = null;

                            //works with regular modification
                            //find modification intersect with the missing target
                            int modsNum = synInfo.Modifications.Count;
                            // Searches the input's modifications, not the copy's, for one placed
                            // on the deleted residue of this chain.
                            for (int iModification = 0; iModification < modsNum; iModification++)
                            {
                                // Position strings are a one-character chain prefix followed by a
                                // 1-based residue number or the markers "$" or "^".
                                string strModPos = synInfo.Modifications[iModification].ModificationPosition;
                                // The prefix is resolved to a full chain name so it can be
                                // compared with the location's ChainName.
                                string startChain = strModPos.Substring(0, 1);
                                string strChain = GetChainName(seqInfo, startChain);

                                string strModPosNum = strModPos.Substring(1);
                                // Positions marked "$" or "^" are never tied to a numbered
                                // residue, so they cannot match a deletion.
                                if ((!strModPosNum.Equals("$")) && (!strModPosNum.Equals("^")))
                                {
                                    // Converts to 0-based to compare with i. "A5" gives 4, so it
                                    // matches deletion i = 4 on the chain starting with "A". Any
                                    // other non-numeric text makes Convert.ToInt32 throw.
                                    int modPosNum = Convert.ToInt32(strModPosNum) - 1;
                                    // Only the first matching modification is taken because of the
                                    // break.
                                    if (i == modPosNum && synInfo.SyntheticLocations[iSynLocation].ChainName == strChain)
                                    {
                                        bFoundMod = true;
                                        foundModification = synInfo.Modifications[iModification];

                                        break;
                                    }
                                }
                            }
                            //works with regular modification
                            //re-adjust modification 
                            {
                                // When a modification sat on the deleted residue, the copy is
                                // asked to remove it and both of its delta masses are subtracted.
                                if (bFoundMod && foundModification != null)
                                {
                                    synInformation.Modifications.Remove(foundModification);
                                    // Get the mono isotopic form of modfication.
                                    double removeMod = _dataDictionary.GetModification(foundModification.ModificationName).ModificationDeltaMass;
                                    // The dictionary is queried by name for the monoisotopic delta
                                    // and then again for the average delta.
                                    synInformation.TheoreticalMass = synInformation.TheoreticalMass - removeMod;
                                    // Get the average isotopic form of modfication.
                                    double removeAvgMod = _dataDictionary.GetModification(foundModification.ModificationName).ModificationDeltaAvgMass;
                                    synInformation.TheoreticalAvgMass = synInformation.TheoreticalAvgMass - removeAvgMod;
                                }
                                // Walks the copy's remaining modifications to rewrite the numbered
                                // positions that follow the deleted residue on the same chain.
                                for (int iModification = 0; iModification < synInformation.Modifications.Count; iModification++)
                                {
                                    string strModPos = synInformation.Modifications[iModification].ModificationPosition;
                                    string startChain = strModPos.Substring(0, 1);
                                    string strChain = GetChainName(seqInfo, startChain);

                                    string strModPosNum = strModPos.Substring(1);
                                    if ((!strModPosNum.Equals("$")) && (!strModPosNum.Equals("^")))
                                    {
                                        int modPosNum = Convert.ToInt32(strModPosNum) - 1;
                                        // Only positions after the deleted index on this chain are
                                        // rewritten; earlier positions and other chains keep their
                                        // text.
                                        if (modPosNum > i && synInformation.SyntheticLocations[iSynLocation].ChainName == strChain)
                                        {

                                            //adjust the position and put it into synInformation 
                                            modPosNum = modPosNum - 1 + 1;
                                            // The 0-based index of the old position is written
                                            // back as the new 1-based number. With i = 2, "A7"
                                            // becomes "A6", which again points at the same residue
                                            // after the deletion.
                                            string modPos = startChain + modPosNum.ToString();
                                            synInformation.Modifications[iModification].ModificationPosition = modPos;

                                        }
                                    }
                                }
                            }
                            //works with xlink
                            if (!bFoundMod)
                            {
                                //find the links intersecting with the missing element
                                int linksNum = synInfo.Links.Count;
                                // Links are examined only when no modification was found on the
                                // deleted residue, and the first link whose start or end is that
                                // residue wins.
                                for (int iLinks = 0; iLinks < linksNum; iLinks++)
                                {
                                    string strLinkStart = synInfo.Links[iLinks].LinkStartPosition;
                                    string strLinkEnd = synInfo.Links[iLinks].LinkEndPosition;

                                    string linkStartChain = strLinkStart.Substring(0, 1);
                                    string linkStart = GetChainName(seqInfo, linkStartChain);

                                    strLinkStart = strLinkStart.Substring(1);
                                    // A "^" or "$" end is left at -1, which never equals a residue
                                    // index, so such an end never matches.
                                    int intLinkStart = -1;
                                    if (!strLinkStart.Equals("^") && !strLinkStart.Equals("$"))
                                        intLinkStart = Convert.ToInt32(strLinkStart) - 1;

                                    string linkEndChain = strLinkEnd.Substring(0, 1);
                                    string linkEnd = GetChainName(seqInfo, linkEndChain);

                                    strLinkEnd = strLinkEnd.Substring(1);
                                    int intLinkEnd = -1;
                                    if (!strLinkEnd.Equals("^") && !strLinkEnd.Equals("$"))
                                        intLinkEnd = Convert.ToInt32(strLinkEnd) - 1;

                                    // A match requires both the index and the chain to agree,
                                    // checked separately for the link's start and its end.
                                    if ((i == intLinkStart && synInfo.SyntheticLocations[iSynLocation].ChainName == linkStart) || (i == intLinkEnd && synInfo.SyntheticLocations[iSynLocation].ChainName == linkEnd))
                                    {
                                        bFoundLinks = true;
                                        foundLinks = synInfo.Links[iLinks];

                                        //crosslinks intersect with the missing target between two chains, break the two chains
                                        if (linkStart != linkEnd)
                                        {
                                            // A link joining two different chains is handed to
                                            // BreakChainsSynInfo, which reports through its out
                                            // arguments whether the chains were split and which
                                            // forms result.
                                            BreakChainsSynInfo(seqInfo, synInfo.SyntheticLocations[iSynLocation].ChainName, i, foundLinks, out bChainsBroken, out arrSyntheticInformations);
                                        }
                                        break;
                                    }
                                }

                                //crosslinks intersect with the missing target on same chain
                                if (bFoundLinks && !bChainsBroken && foundLinks != null)
                                {
                                    // A link within one chain, or one whose split was not
                                    // reported, is removed from the copy and its delta masses are
                                    // subtracted.
                                    synInformation.Links.Remove(foundLinks);
                                    // Get the mono isotopic form of link.
                                    double mainLink = _dataDictionary.GetLink(foundLinks.LinkName).LinkDeltaMass;
                                    // Subtracts the link's monoisotopic delta; the following lines
                                    // subtract its average delta.
                                    synInformation.TheoreticalMass = synInformation.TheoreticalMass - mainLink;
                                    // Get the average isotopic form of modfication.                            
                                    double avgLink = _dataDictionary.GetLink(foundLinks.LinkName).LinkDeltaAvgMass;
                                    synInformation.TheoreticalAvgMass = synInformation.TheoreticalAvgMass - avgLink;
                                }
                            }

                            //output the missing targets which need to be matched
                            if (bChainsBroken)
                            {
                                // When the chains were split, the forms from BreakChainsSynInfo
                                // are output instead of synInformation, which is then discarded.
                                foreach (SyntheticInformation synInfo_2 in arrSyntheticInformations)
                                {
                                    // Each form is added only if Contains finds no equal item
                                    // already collected.
                                    if (!arrSynListMissAA.Contains(synInfo_2))
                                    {
                                        arrSynListMissAA.Add(synInfo_2);
                                    }
                                }
                            }
                            else
                            {
                                //the output only add the same item once
                                if (!arrSynListMissAA.Contains(synInformation))
                                {
                                    // An unsplit candidate is added once under the same Contains
                                    // check, so equal candidates from different deletions collapse
                                    // into one entry.
                                    arrSynListMissAA.Add(synInformation);
                                }
                            }


                        }
                    }
                }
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
        /// Maps a chain prefix to the full chain name, for example prefix "A" to the first entry of
        /// seqInfo.Chains that starts with "A".
        /// </summary>
        private string GetChainName(SequenceInformation seqInfo, string chainIndex)
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            string chainName = "";
            try
            {
                // Searches the chains in order and stops at the first match, so when several
                // chains share a prefix the earliest one is returned.
                int chainsLen = seqInfo.Chains.Length;
                for (int chainCnt = 0; chainCnt < chainsLen; chainCnt++)
                {
                    string strChain = seqInfo.Chains[chainCnt];
                    // StartsWith is used, so an empty prefix matches the first chain.
                    if (strChain.StartsWith(chainIndex))
                    {
                        chainName = strChain;
                        break;
                    }

                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
            // Returns an empty string when no chain starts with the prefix, and such a result
            // never equals a real chain name in the comparisons of the callers.
            return chainName;
        }
    }
}
