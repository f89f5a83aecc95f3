/*
 * Computes what percentage of a protein sequence definition's residues are covered by the best
 * identification hits of a list of compounds, and returns that percentage with the merged covered
 * ranges. CalculateCoverage checks its arguments and the cancel flag, reports progress and hands
 * off to CalculateDigestCoverage. That method collects per-hit locations, merges overlapping
 * ranges per chain into a union list, and divides the union length by the summed chain lengths.
 * After each merge, RemoveDuplicateInMatch lets the widened entry absorb later union entries it
 * now overlaps. The shared CancelIndicator is polled before starting, after each hit and before
 * the union step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.ProteinSummary;
using Agilent.MassSpectrometry.DataAnalysis.BioinformaticsToolKit.Core;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.ProteinTools.PeptideServer;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    // This version has been modified to include only unique locations in the union location
    public class CoverageCalculator : ICoverageCalculator
    {
        /// <summary>
        /// Raised through NotifyAlgorithmProgress three times in a run that is not cancelled: Start
        /// at 0, Start at 80 and End at 100 percent.
        /// </summary>
        public event ProgressEventHandler ProgressEvent;
        /// <summary>
        /// Optional; when null, cancellation is never checked. When set, its Cancel flag is read
        /// before starting, after each hit that names a sequence, and before merging.
        /// </summary>
        CancelIndicator m_cancelIndicator;
        /// <summary>
        /// Progress texts are resolved once per instance and passed through string.Format with no
        /// arguments before being sent.
        /// </summary>
        readonly string STR_START = BaseUtilities.GetResourceString("Preparing_Seq_Match_Coverage_Calc", true);
        readonly string STR_IN_PROGRESS = BaseUtilities.GetResourceString("Creating_Coverage_Info", true);
        readonly string STR_CALC_IN_PROGRESS = BaseUtilities.GetResourceString("Seq_Matching_Coverage_In_Progress", true);
        readonly string STR_DONE = BaseUtilities.GetResourceString("Seq_Matching_Coverage_Done", true);

        /// <summary>
        /// Shared by all instances; at Info level it brackets the public method and each progress
        /// notification with Tm.Start and Tm.Finish trace lines.
        /// </summary>
        protected static TraceSwitch ts = new TraceSwitch("CoverageCalculator", "");

        public CancelIndicator CancelIndicator
        {
            set { m_cancelIndicator = value; }
            get { return m_cancelIndicator; }
        }

        /// <summary>
        /// Wraps the stage, message and percentage in ProgressEventArgs and fires ProgressEvent
        /// with this instance as the sender.
        /// </summary>
        private void NotifyAlgorithmProgress(ProgressStage stage, string message, int intPctComplete)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                ProgressEventArgs eArgs = new ProgressEventArgs(stage, message, intPctComplete);

                EventHelper.FireEventSynchronously(this.ProgressEvent, new object[] { this, eArgs });
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Throws ArgumentException, naming parameters, when either input is null, and returns null
        /// if cancellation was requested before any work. Otherwise it returns a new result holding
        /// the percentage, the given definition and the union locations. A cancel during the
        /// calculation still yields a result, with 0 percent and an empty location list, and End
        /// progress is still raised.
        /// </summary>
        public ISequenceCoverageResults CalculateCoverage(IPSetSequenceDefinition psetSeqDef, List<ICompound> compounds)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (psetSeqDef == null)
                {
                    throw new ArgumentException("This algorithm requires IPSetSequenceDefinition", "parameters");
                }
                if (compounds == null)
                {
                    throw new ArgumentException("This algorithm requires ICompound", "parameters");
                }
                if (m_cancelIndicator != null && m_cancelIndicator.Cancel)
                {
                    return null;
                }
                string msg = string.Format(this.STR_START);
                int pct = 0;
                this.NotifyAlgorithmProgress(ProgressStage.Start, msg, pct);
                // Outputs
                ISequenceCoverageResults coverageInfo = new SequenceCoverageResults();
                double coveragePercent;
                DigestLocationCollection locations;
                // Both out values are assigned on every path, cancellation included, so the result
                // can be filled without checks.
                this.CalculateDigestCoverage(psetSeqDef, compounds, out coveragePercent, out locations);
                coverageInfo.percentageCoverage = coveragePercent;
                coverageInfo.psSeqDef = psetSeqDef;
                coverageInfo.locations = locations;
                msg = string.Format(this.STR_DONE);
                pct = 100;
                this.NotifyAlgorithmProgress(ProgressStage.End, msg, pct);
                return coverageInfo;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Gathers locations from each compound's best combined hit on this definition, merges them
        /// per chain into arrUnionDigestLocation, and sets coveragePercent to union residues over
        /// total chain residues times 100. Example: one chain of length 200 with hits 1-30 and
        /// 20-50 merges into 1-50, giving 50 / 200 * 100 = 25 percent.
        /// </summary>
        private void CalculateDigestCoverage(IPSetSequenceDefinition psetSeqDef, List<ICompound> compounds, out double coveragePercent, out DigestLocationCollection arrUnionDigestLocation)
        {
            Trace.Write("In Sample: MatchDigest");
            try
            {
                // Raw locations from every qualifying hit, overlaps and repeats included; only the
                // union list leaves this method.
                DigestLocationCollection arrDigestLocation = new DigestLocationCollection();
                // Assigned before any early return so the out parameter is set even when the run
                // is cancelled.
                arrUnionDigestLocation = new DigestLocationCollection();
                IMergedIDHitPlus matchHit;
                ICombinedIDResultsPlus combinedResult;
                ICompound compound = null;
                IResultAttributes hitAttributes;
                // Stays 0 when the summed chain length is 0, so an empty definition gives 0
                // percent instead of a non-finite ratio.
                double totallocations = 0.0;
                double totallength = 0.0;
                double unionlocations = 0.0;
                string chain;

                for (int l = compounds.Count, k = 0; k < l; k++)
                {
                    compound = compounds[k];
                    if (compound != null)
                    {
                        // Only the best hit of each compound's combined results counts; null
                        // compounds and compounds without such a result or hit are skipped.
                        combinedResult = compound.ResultList.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
                        if (combinedResult != null)
                        {
                            matchHit = combinedResult.GetBest() as IMergedIDHitPlus;
                            if (matchHit != null)
                            {
                                hitAttributes = matchHit as IResultAttributes;
                                //consider only the hit with PSET in question
                                if (hitAttributes.HasValue(ResultAttribute.CIDPSetSeqName))
                                {
                                    chain = string.Empty;
                                    // Hits whose sequence name differs from the definition's Name
                                    // are ignored, so coverage is computed per definition.
                                    chain = hitAttributes.Value(ResultAttribute.CIDPSetSeqName).ToString();
                                    //consider only SEQ field
                                    if (psetSeqDef.Name == chain)
                                    {
                                        if (hitAttributes.HasValue(ResultAttribute.CIDSequenceLocationInfo))
                                        {
                                            string[] arrChain;
                                            int[] arrStartPos;
                                            int[] arrEndPos;

                                            // The location text is turned into arrays of chain
                                            // names and start and end positions read at the same
                                            // index; entries with an empty chain or a -1 position
                                            // are skipped below.
                                            BioConfirmUtilities.GetSequenceLocationInfoNew( hitAttributes.Value(ResultAttribute.CIDSequenceLocationInfo).ToString(),
                                              out arrChain, out arrStartPos, out arrEndPos);
                                            for (int j = 0; j < arrChain.Length; j++)
                                            {
                                                if ((arrChain[j] == string.Empty) || arrStartPos[j] == -1 || arrEndPos[j] == -1)
                                                {
                                                    continue;
                                                }
                                                DigestSeqLocation arrLocation = new DigestSeqLocation();
                                                arrLocation.SeqStartPosition = arrStartPos[j];
                                                arrLocation.SeqEndPosition = arrEndPos[j];
                                                arrLocation.ChainName = arrChain[j];

                                                // For calculating the number of locations
                                                if (hitAttributes.HasValue(ResultAttribute.CIDMissCleavage))
                                                {
                                                    // Only the part before the first '+' is kept, so
                                                    // '2+1' gives 2 and '3' gives 3. A part that is not
                                                    // an integer makes Convert.ToInt32 throw, and the
                                                    // exception leaves the calculation.
                                                    string[] missCleavage = hitAttributes.Value(ResultAttribute.CIDMissCleavage).ToString().Split(new char[] { '+' });
                                                    string sMC;
                                                    int sSize = missCleavage.Length;
                                                    if (sSize > 1)
                                                    {
                                                        sMC = missCleavage[0].Trim();
                                                    }
                                                    else
                                                    {
                                                        sMC = hitAttributes.Value(ResultAttribute.CIDMissCleavage).ToString();
                                                    }

                                                    arrLocation.MissCleavage = Convert.ToInt32(sMC);
                                                    // A location is recorded only when the hit carries
                                                    // both a miss-cleavage value and a subsequence;
                                                    // otherwise it adds nothing to coverage.
                                                    if (hitAttributes.HasValue(ResultAttribute.CIDSubSequence))
                                                    {
                                                        arrLocation.SubSequence = hitAttributes.Value(ResultAttribute.CIDSubSequence).ToString();
                                                        arrDigestLocation.Add(arrLocation);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Cancellation is checked once per hit that names a sequence,
                                    // after its locations are gathered; returning here leaves the
                                    // union list empty.
                                    if (m_cancelIndicator != null && m_cancelIndicator.Cancel)
                                    {
                                        coveragePercent = 0.0;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                if (m_cancelIndicator != null && m_cancelIndicator.Cancel)
                {
                    coveragePercent = 0.0;
                    return;
                }
                string msg = string.Format(this.STR_CALC_IN_PROGRESS);
                int pct = 80;
                // Reported as a Start stage at 80 percent, between the opening 0 and the closing
                // 100.
                this.NotifyAlgorithmProgress(ProgressStage.Start, msg, pct);
                //calculating coverage
                // 1) find total segment, e.g., sequence length
                int chainCount = psetSeqDef.Chains.Count;
                // ChainSequences is indexed for each index of Chains, so it needs at least as many
                // entries as Chains.
                for (int i = 0; i < chainCount; i++)
                {
                    int seqLen = psetSeqDef.ChainSequences[i].Length;
                    totallength += seqLen;
                }
                // 2) find the union of locations of digest and filter
                if (arrDigestLocation != null)
                {
                    int Length = arrDigestLocation.Count;
                    // Each raw location is folded into the union list: it is compared in order
                    // with union entries of the same chain, and the first entry it overlaps or
                    // lies inside absorbs it.
                    for (int j = 0; j < Length; j++)
                    {
                        DigestSeqLocation digest = arrDigestLocation[j];
                        bool isMerged = false;
                        int k;
                        for (k = 0; k < arrUnionDigestLocation.Count; k++)
                        {
                            // string.Compare here is culture-sensitive and case-sensitive;
                            // locations on different chains never merge.
                            if (string.Compare(digest.ChainName, arrUnionDigestLocation[k].ChainName) == 0)
                            {
                                // There are four cases to take care of
                                int digestStartPos = digest.SeqStartPosition;
                                int digestEndPos = digest.SeqEndPosition;
                                int unionDigestStartPos = arrUnionDigestLocation[k].SeqStartPosition;
                                int unionDigestEndPos = arrUnionDigestLocation[k].SeqEndPosition;
                                // Four cases: inside the entry (no change), enclosing it (take
                                // both ends), overlapping its start (extend the start),
                                // overlapping its end (extend the end). Positions are inclusive,
                                // so 10-20 against 20-30 merges to 10-30, while 10-19 against
                                // 20-30 does not merge and is added as a new entry.
                                if (digestStartPos >= unionDigestStartPos && digestEndPos <= unionDigestEndPos)
                                {
                                    // no change in already present stuff in the ith index
                                    isMerged = true;
                                    break;
                                }
                                else if (digestStartPos < unionDigestStartPos && digestEndPos > unionDigestEndPos)
                                {
                                    // set the start pos of union as that of digest
                                    arrUnionDigestLocation[k].SeqStartPosition = digestStartPos;
                                    arrUnionDigestLocation[k].SeqEndPosition = digestEndPos;
                                    isMerged = true;
                                    break;
                                }
                                else if (digestStartPos < unionDigestStartPos && digestEndPos <= unionDigestEndPos && digestEndPos >= unionDigestStartPos)
                                {
                                    // set the start pos of union
                                    arrUnionDigestLocation[k].SeqStartPosition = digestStartPos;
                                    isMerged = true;
                                    break;

                                }
                                else if (digestStartPos >= unionDigestStartPos && digestEndPos > unionDigestEndPos && digestStartPos <= unionDigestEndPos)
                                {
                                    // set the end pos of union
                                    arrUnionDigestLocation[k].SeqEndPosition = digestEndPos;
                                    isMerged = true;
                                    break;
                                }

                            }

                        }
                        // A location that matched no same-chain entry becomes a new union entry,
                        // built as a new object so later widening leaves the raw list alone.
                        // Otherwise k still points at the entry that absorbed it, because each
                        // case breaks out of the loop, and that entry is then compared with the
                        // entries after it.
                        if (!isMerged)
                        {
                            DigestSeqLocation unionCurrLocation = new DigestSeqLocation();
                            unionCurrLocation.ChainName = digest.ChainName;
                            unionCurrLocation.SeqStartPosition = digest.SeqStartPosition;
                            unionCurrLocation.SeqEndPosition = digest.SeqEndPosition;
                            arrUnionDigestLocation.Add(unionCurrLocation);
                        }
                        else
                        {
                            // need to remove duplicates from arrUnionDigestLocations
                            RemoveDuplicateInMatch(k, ref arrUnionDigestLocation);
                        }
                    }
                }

                // 3) Find union
                unionlocations = 0.0;
                // Each union entry contributes its inclusive length, so 1-50 counts 50 residues;
                // adjacent entries such as 1-5 and 6-10 stay separate but still sum to 10.
                for (int l = 0; l < arrUnionDigestLocation.Count; l++)
                {
                    unionlocations += arrUnionDigestLocation[l].SeqEndPosition - arrUnionDigestLocation[l].SeqStartPosition + 1;
                }

                // 4) coverage in percentage
                if (totallength != 0.0)
                {
                    totallocations = unionlocations / totallength * 100.0;
                }
   
                // OUTPUTS:
                coveragePercent = totallocations;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                Trace.Write("Exit ");
            }
        }

        /// <summary>
        /// Makes one pass over the entries after matchListIndex and removes each same-chain entry
        /// that the base contains or overlaps, widening the base to cover it. The base bounds are
        /// reread each iteration, so a widened base can absorb entries further on. Example: base
        /// 10-30, then 25-40 and 5-12 on the same chain: 25-40 widens it to 10-40, then 5-12 widens
        /// it to 5-40, and both are removed.
        /// </summary>
        private void RemoveDuplicateInMatch(int matchListIndex,
            ref DigestLocationCollection arrUnionDigestLocation)
        {
            Trace.WriteLine("In Sample: RemoveDuplicateInMatch");
            try
            {
                int max = arrUnionDigestLocation.Count;
                int j = matchListIndex + 1;
                // After a removal j stays put because the next entry shifts into its slot, and max
                // is refreshed to the new count; only an entry that is kept advances j.
                while (j < max)
                {
                    int subDigestStartPos = arrUnionDigestLocation[j].SeqStartPosition;
                    int subDigestEndPos = arrUnionDigestLocation[j].SeqEndPosition;
                    string subDigestChain = arrUnionDigestLocation[j].ChainName;

                    int baseDigestStartPos = arrUnionDigestLocation[matchListIndex].SeqStartPosition;
                    int baseDigestEndPos = arrUnionDigestLocation[matchListIndex].SeqEndPosition;
                    string baseDigestChain = arrUnionDigestLocation[matchListIndex].ChainName;

                    // Four cases
                    if (subDigestStartPos >= baseDigestStartPos
                        && subDigestEndPos <= baseDigestEndPos
                        && string.Compare(baseDigestChain, subDigestChain) == 0)
                    {
                        // Remove the sub case completely
                        arrUnionDigestLocation.RemoveAt(j);
                        max = arrUnionDigestLocation.Count;
                    }
                    else if (subDigestStartPos < baseDigestStartPos
                       && subDigestEndPos > baseDigestEndPos
                       && string.Compare(baseDigestChain, subDigestChain) == 0)
                    {
                        // Update the base location and remove the sub case
                        arrUnionDigestLocation[matchListIndex].SeqStartPosition = subDigestStartPos;
                        arrUnionDigestLocation[matchListIndex].SeqEndPosition = subDigestEndPos;
                        arrUnionDigestLocation.RemoveAt(j);
                        max = arrUnionDigestLocation.Count;
                    }
                    else if (subDigestStartPos < baseDigestStartPos
                        && subDigestEndPos <= baseDigestEndPos
                        && subDigestEndPos >= baseDigestStartPos
                        && string.Compare(baseDigestChain, subDigestChain) == 0)
                    {
                        // Update the base location and remove the sub case
                        arrUnionDigestLocation[matchListIndex].SeqStartPosition = subDigestStartPos;
                        arrUnionDigestLocation.RemoveAt(j);
                        max = arrUnionDigestLocation.Count;
                    }
                    else if (subDigestStartPos >= baseDigestStartPos
                        && subDigestEndPos > baseDigestEndPos
                        && subDigestStartPos <= baseDigestEndPos
                        && string.Compare(baseDigestChain, subDigestChain) == 0)
                    {
                        // Update the base location and remove the sub case
                        arrUnionDigestLocation[matchListIndex].SeqEndPosition = subDigestEndPos;
                        arrUnionDigestLocation.RemoveAt(j);
                        max = arrUnionDigestLocation.Count;
                    }
                    else
                    {
                        j++;
                    }

                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                Trace.WriteLine("In Sample: RemoveDuplicateInMatch");
            }
        }

        /// <summary>
        /// Parses text of the form chain(start-end): A(12-30) gives chain A, start 12, end 30. The
        /// range is read from just after '(' up to the character before the last, so ')' must be
        /// the final character. Without '(' every output keeps its default (empty name, positions
        /// -1); without ')' only chainName is set. An empty string returns the defaults.
        /// </summary>
        private void GetLocationInfo(string strLocation, out string chainName, 
            out int seqStartPos, out int seqEndPos)
        {
            int index = -1;
            int index1 = -1;
            string[] seqLoc = new string[2];
            chainName = string.Empty;
            seqStartPos = -1;
            seqEndPos = -1;
            if (!string.IsNullOrEmpty(strLocation))
            {
                index = strLocation.IndexOf("(");
                if (index == -1)
                {
                    return;
                }
                else
                {
                    chainName = strLocation.Substring(0, index);
                }
            }
            index1 = strLocation.IndexOf(")");
            if (index1 == -1)
            {
                return;
            }
            int iLen = strLocation.Length - (index + 1) - 1;
            seqLoc = strLocation.Substring(index + 1, iLen).Split(new char[] { '-' });
            if (seqLoc != null)
            {
                seqStartPos = Convert.ToInt32(seqLoc[0]);
                seqEndPos = Convert.ToInt32(seqLoc[1]);
            }
        }
    }
}
