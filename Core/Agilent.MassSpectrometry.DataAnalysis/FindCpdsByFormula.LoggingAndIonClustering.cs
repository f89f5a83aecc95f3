/*
 * Removes ion species whose evidence peaks coincide with those of a taller species, writes
 * optional CSV logs, and picks a reference ion and its co-eluting peaks from a set of m/z peaks.
 * FindReferenceIonAndTargetPk first keeps peaks near an expected RT. It then tries each of them as
 * the anchor of a cluster scored for coelution against the anchor's EIC, and falls back to the
 * first peak that passes the quality checks. PreAnalyzeTargetPeaks sets the split, point-count,
 * symmetry and S/N values that these checks read, so they only take effect once it has run on the
 * peaks. Each logging method does nothing while its writer (m_csvSw or m_csvAllIonsLog) is null.
 * LogHeaders starts the stopwatch that LogTarget reads. GetUniqueIonsWithHighScore reduces a list
 * to one peak per m/z.
 */
using Agilent.CommonMS.Service;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        /// <summary>
        /// returns the names of the removed species
        /// </summary>
        private List<string> RemoveOverlappingSpecies(ref List<IonSpeciesEvidence> evidenceList)
        {
            // Collects every species name, not only removed ones, kept in step by index with
            // peakHeight and peakCenters.
            List<string> removedSpecies = new List<string>();

            List<double> peakHeight = new List<double>();
            List<List<double>> peakCenters = new List<List<double>>();

            // Zero or one evidence item cannot overlap anything, so nothing is removed.
            if (evidenceList.Count <= 1)
            {
                return new List<string>();
            }

            foreach (var evidence in evidenceList)
            {
                string targetName = evidence.IonSpeciesTarget.SpeciesString;
                // Holds the tallest evidence peak for this species; starting at 0 means a species
                // with no peaks ranks with height 0 and an empty center list.
                double highestInRange = 0.0;

                List<double> peakCent = new List<double>();

                ILwMsPeakList evidencePekList = evidence.EvidencePeakList;

                for (int k = 0; k < evidencePekList.Count; k++)
                {
                    double height = evidencePekList[k].Height;
                    if (height > highestInRange)
                    {
                        highestInRange = height;
                    }

                    // Every peak center is kept, not only the tallest one's, so overlap is tested
                    // across all peaks of the species.
                    peakCent.Add(evidencePekList[k].CenterX);
                }

                removedSpecies.Add(targetName);
                peakHeight.Add(highestInRange);
                peakCenters.Add(peakCent);
            }


            //Order peakheight and peakNames
            double[] peakHeights = peakHeight.ToArray();
            // Sorting heights ascending carries the names along; reversing the names then puts the
            // tallest species at index 0.
            string[] peakSpecies = removedSpecies.ToArray();
            Array.Sort(peakHeights, peakSpecies);
            Array.Reverse(peakSpecies);

            // Order evidence list
            peakHeights = peakHeight.ToArray();
            // A fresh copy of the heights is sorted so the center lists follow the same order;
            // after reversing, they line up by index with peakSpecies, tallest first.
            List<double>[] peakCentersArray = peakCenters.ToArray();

            Array.Sort(peakHeights, peakCentersArray);
            Array.Reverse(peakHeights);
            Array.Reverse(peakCentersArray);

            List<string> removeString = new List<string>();

            //Going through all the target pks to see if the targets are overlapping
            for(int i = peakSpecies.Length -1 ; i>0; i--)
            {
                // Walks from the shortest species toward the tallest, and index 0 is never
                // checked, so the tallest is never marked. A species is marked if any of its peak
                // centers exactly equals, by double equality through Contains, a center of any
                // taller species. Example: heights A 500, B 300, C 100; C is compared with A and
                // B, and B with A. If C and B share a center at 2.35, C is marked and B stays.
                List<double> pks = peakCentersArray[i];

                foreach(var pk in pks)
                {
                    double peakCenteri = (double)pk;
                    bool hasFoundOverlap = false;
                    for (int j = 0; j < i; j++)
                    {
                        if (peakCentersArray[j].Contains(peakCenteri))
                        {
                            //Found collision remove
                            removeString.Add(peakSpecies[i]);
                            hasFoundOverlap = true;
                            break;
                        }
                    }

                    // After the first match the species' remaining peaks are not scanned, so each
                    // name is added once per species position.
                    if(hasFoundOverlap)
                    {
                        break;
                    }
                }
            }

            //Remove evidence from current evidence list
            for (int i = evidenceList.Count - 1; i >= 0; i--)
            {
                // Iterates backward so RemoveAt does not shift indexes still to be visited; every
                // evidence item whose species string is marked is removed, including repeats of
                // the same name.
                string evidenceString = evidenceList[i].IonSpeciesTarget.SpeciesString;

                if (removeString.Contains(evidenceString))
                {
                    evidenceList.RemoveAt(i);
                }
            }

            // The caller gets the marked names, and the list passed by ref has already been pruned
            // in place.
            return removeString;
        }

        #region  Logging

        /// <summary>
        /// Log algorithm and parameter values
        /// </summary>
        private void LogHeaders(List<FbfTarget> targets)
        {
            // With no CSV writer, all of the following is skipped, including the stopwatch setup.
            if (m_csvSw == null)
            {
                return;
            }

            // Resets the running target counter and starts the timer that LogTarget reads, so this
            // has to run before any LogTarget call.
            m_loggedTgtCount = 0;
            m_logStopWatch = new Stopwatch();
            m_logStopWatch.Start();
            m_csvSw.WriteLine("Algorithm, New");
            m_csvSw.WriteLine("FormulaSource, {0}", m_fbfp.TargetSource.ToString());

            // Only the line for the current TargetSource is written; any other source gets no
            // extra line.
            if (m_fbfp.TargetSource == FormulaSource.Database)
            {
                m_csvSw.WriteLine("Database, {0}", m_fbfp.CpdDbAccessor.DatabaseName);
            }
            else if (m_fbfp.TargetSource == FormulaSource.Cef)
            {
                m_csvSw.WriteLine("CEF File, {0}", m_fbfp.CefPath);
            }
            else if (m_fbfp.TargetSource == FormulaSource.TextBox)
            {
                m_csvSw.WriteLine("Formulas, {0}", m_fbfp.SpecifiedFormulas.ToString());
            }

            m_csvSw.WriteLine("SearchFields, {0}", m_fbfp.CpdDbSearchFields.ToString());
            // The column header matches the row layout LogTarget writes: elapsed time, counter,
            // mass, formula, RT, name, database index.
            m_csvSw.Write("Time (s), Target, Mass, Formula, RT, Name, DbIdx");
            m_csvSw.WriteLine();

        }

        /// <summary>
        /// Log a target
        /// </summary>
        private void LogTarget(FbfTarget tgt)
        {
            if (m_csvSw == null)
            {
                return;
            }

            // Elapsed milliseconds become seconds, e.g. 1500 ms is written as 1.500.
            double sec = (double)m_logStopWatch.ElapsedMilliseconds / 1000.0;
            var dbTgt = tgt as DatabaseTgt;

            // The counter is incremented before writing, so the first target is numbered 1; the
            // name is quoted so commas inside it stay within one CSV field.
            m_csvSw.Write("{0:F3}, {1:F0}, {2:F5}, {3}, {4:F3}, \"{5}\"", sec, ++m_loggedTgtCount, tgt.NeutralMass, tgt.Formula, tgt.RT, tgt.CpdName);

            // Non-database targets still get an empty last column, so every row has the same
            // number of columns.
            if (dbTgt == null)
            {
                m_csvSw.Write(", ");
            }
            else
            {
                m_csvSw.Write(", {0:F0}", dbTgt.DatabaseIdx);
            }

            m_csvSw.WriteLine();
        }

        /// <summary>
        /// log selected fragment ions
        /// </summary>
        private void LogSelectedFragmentIons(List<double> fragIons, ICompound cpd)
        {
            // Returns silently when the all-ions log is off or there is nothing to describe.
            if (m_csvAllIonsLog == null || fragIons == null || fragIons.Count() == 0 || cpd == null)
            {
                return;
            }

            m_csvAllIonsLog.WriteLine("Compound {0} {1}", cpd.CompoundNumber, cpd.CompoundName);
            m_csvAllIonsLog.WriteLine("<{0} most specific fragment ions>", fragIons.Count());
            for (int i = 0; i < fragIons.Count; i++)
            {
                m_csvAllIonsLog.WriteLine("{0:F5}", fragIons[i]);
            }
        }

        /// <summary>
        /// log qualified fragment ions
        /// </summary>
        private void LogQualifiedFragmentIons(List<double> fragIons)
        {
            if (m_csvAllIonsLog == null || fragIons == null || fragIons.Count() == 0)
            {
                return;
            }

            m_csvAllIonsLog.WriteLine("> Qualified fragment ions are:");
            for (int i = 0; i < fragIons.Count; i++)
            {
                m_csvAllIonsLog.WriteLine("{0:F5}", fragIons[i]);
            }

        }

        /// <summary>
        /// log a list of status
        /// </summary>
        private void LogAllIonsStatus(List<string> status)
        {
            // Each status string becomes its own line prefixed with "> "; callers pass a non-null
            // list.
            if (m_csvAllIonsLog == null)
            {
                return;
            }
            for (int i = 0; i < status.Count; i++)
            {
                m_csvAllIonsLog.WriteLine("> {0}", status[i]);
            }
        }

        /// <summary>
        /// log Cluster for reference ion
        /// </summary>
        private void LogMZAndPeakForClustering(List<MZAndPeak> mzPkList, string note)
        {
            if (m_csvAllIonsLog == null || mzPkList == null || mzPkList.Count() == 0)
            {
                return;
            }
            // An empty note writes no heading line, as the Stage 1 listing in
            // FindReferenceIonAndTargetPk relies on.
            if (note != string.Empty)
            {
                m_csvAllIonsLog.WriteLine("> " + note);
            }
            for (int i = 0; i < mzPkList.Count; i++)
            {
                // The S/N column appears only when S/N filtering is on, which is also the only
                // case where PreAnalyzeTargetPeaks fills snRatio.
                if(!m_fbfp.IsSNRatioRequired)
                    m_csvAllIonsLog.WriteLine("> mz = {0:F5}, RT = {1:F5}, NotEnoughPoint = {2}, SplitedPeak = {3}, Symmetry = {4} ", mzPkList[i].mz, mzPkList[i].pk.CenterX, mzPkList[i].bNotEnoughPoints,mzPkList[i].bSplitPeak, mzPkList[i].bGoodPkSymmetry);
                else
                    m_csvAllIonsLog.WriteLine("> mz = {0:F5}, RT = {1:F5}, NotEnoughPoint = {2},SNRatio = {3:F5}, SplitedPeak = {4}, Symmetry = {5} ", mzPkList[i].mz, mzPkList[i].pk.CenterX, mzPkList[i].bNotEnoughPoints, mzPkList[i].snRatio, mzPkList[i].bSplitPeak, mzPkList[i].bGoodPkSymmetry);

            }
        }

        #endregion

        #region ClusteringIonsFinding routine

        /// <summary>
        /// Find Reference ion for a given cluster
        /// </summary>
        public List<MZAndPeak> FindReferenceIonAndTargetPk(List<MZAndPeak> mzPkLists, double expectedRT)
        {
            if (mzPkLists == null && mzPkLists.Count == 0)
            {
                throw new ArgumentNullException("Expected input list either empty or null for function FindReferenceIon");
            }

            // Stage 1 keeps the peaks whose apex lies within ±AllIonsRTDifference of expectedRT,
            // edges included. Example: expectedRT 5.00 with a difference of 0.20 keeps centers
            // from 4.80 to 5.20. The candidates keep mzPkLists order, which is the order they are
            // tried in below.
            List<MZAndPeak> itemsWithinRTLimit = mzPkLists.Where(item => item.pk.CenterX >= expectedRT - m_fbfp.AllIonsRTDifference && item.pk.CenterX <= expectedRT + m_fbfp.AllIonsRTDifference).ToList();

            if (S_LogAllIons)
            {
                if (itemsWithinRTLimit != null && itemsWithinRTLimit.Count > 0)
                {
                    StringBuilder note1 = new StringBuilder();
                    note1.AppendFormat("Stage1: Found collection PKStage1 --  {0} Peaks within {1:F5}min. of lib RT{2:F5} are:", itemsWithinRTLimit.Count, m_fbfp.AllIonsRTDifference, expectedRT);
                    LogAllIonsStatus(new List<string> { note1.ToString() });
                    LogMZAndPeakForClustering(itemsWithinRTLimit, string.Empty);
                }
                else
                {
                    LogAllIonsStatus(new List<string> { "Stage1: failed to find any peakwithin the RT diff window" });
                }
            }

            // With no peak near the expected RT, no reference ion is chosen and an empty list is
            // returned.
            if (itemsWithinRTLimit == null || itemsWithinRTLimit.Count == 0)
            {
                return new List<MZAndPeak>();
            }
            int index = 0;
            // These arrays hold the current candidate's EIC; GetXYArrayOfEIC refills them for each
            // candidate that reaches scoring.
            double[] timeValue = null;
            float[] yValue = null;

            if (S_LogAllIons) LogAllIonsStatus(new List<string> { "Stage2 -- Starting clustering/survey peaks" });

            

            // Stage 2 tries each candidate in turn as the anchor of a cluster; the first one that
            // qualifies ends the method.
            while (index <= itemsWithinRTLimit.Count - 1)
            {


                if (S_LogAllIons)
                {
                    StringBuilder note1 = new StringBuilder();
                    note1.AppendFormat("Peak #{0}, MZ= {1:F5}, RT = {2:F5}", index + 1, itemsWithinRTLimit[index].mz, itemsWithinRTLimit[index].pk.CenterX);
                    LogAllIonsStatus(new List<string> { note1.ToString() });
                }

                // The cluster is drawn from the whole of mzPkLists, not only the Stage 1 peaks:
                // every peak whose apex is within ±S_ClusterPeakDistance of the candidate's apex,
                // the candidate included.
                List<MZAndPeak> clusterWithinGivenTargetPK = mzPkLists.Where(item => item.pk.CenterX >= itemsWithinRTLimit[index].pk.CenterX - S_ClusterPeakDistance && item.pk.CenterX <= itemsWithinRTLimit[index].pk.CenterX + S_ClusterPeakDistance).ToList();
                                        
                if (clusterWithinGivenTargetPK == null || clusterWithinGivenTargetPK.Count == 0)
                {
                    index++;

                    if (S_LogAllIons)
                    {
                        LogAllIonsStatus(new List<string> { "No peak within the specified peak distance, so no cluster found" });
                    }

                    continue;
                }
                
                // Gathers every copy of any m/z that occurs more than once in the cluster, so the
                // count difference below is the number of peaks with a unique m/z.
                List<MZAndPeak> multipleMZPeaks = clusterWithinGivenTargetPK.GroupBy(x => x.mz) .Where(g => g.Count() > 1) .SelectMany(g => g.ToList()).ToList();
                


                if (multipleMZPeaks == null)
                {
                    index++;
                    if (S_LogAllIons)
                    {
                        LogAllIonsStatus(new List<string> { "Multiple peaks from the same MZ within the cluster, invalid." });
                    }
                    continue;
                }

              
                // Needs more unique-m/z peaks than numQualifiedIonThreshold, since the candidate
                // is counted among them. Example: threshold 2 and a cluster of 6 with two peaks at
                // one m/z gives 6 − 2 = 4 ≥ 3, so the candidate proceeds.
                if (clusterWithinGivenTargetPK.Count - multipleMZPeaks.Count >= m_fbfp.numQualifiedIonThreshold + 1)
                {
                    // Case 0: Excluding the target pk itself, check if the cluster has the enough number of qualified ions with a coelution score higher than the threshold.
                    // If no,  move to the next peak; if yes, move to case 1
                    // Case 1: Check the target pk itself is the anchor peak or not. 
                    // if yes, index++,  move to the next peak
                    if (multipleMZPeaks.Contains(itemsWithinRTLimit[index]))
                    {
                        index++;
                        continue;
                    }

                    
                    // Case 1.5: A given target pk is valid to use as a ref ion if it is not splitted, contains enough data points. 
                    if (itemsWithinRTLimit[index].bNotEnoughPoints || itemsWithinRTLimit[index].bSplitPeak || !itemsWithinRTLimit[index].bGoodPkSymmetry)
                    {
                        index++;
                        continue;
                    }

                    // With S/N filtering on, a candidate below SNRatio is skipped as well.
                    if (m_fbfp.IsSNRatioRequired && itemsWithinRTLimit[index].snRatio < m_fbfp.SNRatio)
                    {
                        index++;
                        continue;
                    }

                    // Correctly set timeValue and yValue based on the ref ion
                    GetXYArrayOfEIC(ref timeValue, ref yValue, itemsWithinRTLimit[index].eic);

                    // calculate the coelution score for every cluster peaks with peak overlap in the range of the ref ion
                    foreach (MZAndPeak peak in clusterWithinGivenTargetPK)
                    {
                        // Scores only peaks whose time range overlaps the candidate's range. Peaks
                        // that merely touch at an edge count as not overlapping. Peaks outside the
                        // range get a coelutionScore of 0 for this candidate.
                        if (!(peak.pk.StartX >= itemsWithinRTLimit[index].pk.EndX || peak.pk.EndX <= itemsWithinRTLimit[index].pk.StartX))
                        {
                            // Scores are written onto the shared MZAndPeak objects. They remain
                            // there after return and are overwritten whenever a later candidate's
                            // cluster includes the same peak.
                            peak.coelutionScore = ComputeCoelutionScore(itemsWithinRTLimit[index].pk.StartX,
                                itemsWithinRTLimit[index].pk.EndX,timeValue, yValue, peak.eic);
                        }
                        else
                        {
                            peak.coelutionScore = 0;
                        }
                    }

                    // Splits the cluster at CoelutionScore. Peaks at or above it go on to
                    // deduplication; the rest are held back to be appended to a successful result.
                    List<MZAndPeak> evaluatedCluster = clusterWithinGivenTargetPK.Where(x => x.coelutionScore >= m_fbfp.CoelutionScore).ToList();
                    List<MZAndPeak> outRangeClusters = clusterWithinGivenTargetPK.Where(x => x.coelutionScore < m_fbfp.CoelutionScore).ToList();

                    if (evaluatedCluster == null || evaluatedCluster.Count() == 0)
                    {
                        index++;
                        continue;
                    }
                    //get unique ions with the highest coelution score
                    List<MZAndPeak> finalClustersWithoutAnchorPeak = GetUniqueIonsWithHighScore(evaluatedCluster, itemsWithinRTLimit[index].pk.CenterX);

                    // The threshold+1 count applies to the deduplicated list. With S/N filtering
                    // on, that many of its peaks must also meet SNRatio, or the next candidate is
                    // tried.
                    if (m_fbfp.IsSNRatioRequired)
                    {
                        List<MZAndPeak> snr = finalClustersWithoutAnchorPeak.Where(x => x.snRatio >=  m_fbfp.SNRatio).ToList();
                        if (snr.Count < m_fbfp.numQualifiedIonThreshold+1)
                        {
                            index++;
                            continue;
                        } 

                    }

                    if (finalClustersWithoutAnchorPeak.Count() >= m_fbfp.numQualifiedIonThreshold + 1)
                    {
                        // Setting the reference ion information and push into the final cluster.
                        itemsWithinRTLimit[index].bReferenceIon = true;

                        //Add the ions overlapping with the time window
                        if (outRangeClusters != null && outRangeClusters.Count() > 0)
                        {
                            // The low-scoring cluster peaks are appended after the qualified ones,
                            // so the result carries them too, told apart by coelutionScore.
                            finalClustersWithoutAnchorPeak.AddRange(outRangeClusters);
                        }




                        // Collects peaks from the full list with the candidate's exact m/z whose
                        // start or end falls inside the candidate's start–end range, the
                        // candidate's own peak included; these may lie outside the cluster
                        // distance.
                        List<MZAndPeak> overlapPeak = mzPkLists.Where(x => (itemsWithinRTLimit[index].mz == x.mz && ((x.pk.StartX >= itemsWithinRTLimit[index].pk.StartX &&  x.pk.StartX <= itemsWithinRTLimit[index].pk.EndX) ||
                        (x.pk.EndX >= itemsWithinRTLimit[index].pk.StartX && x. pk.EndX <= itemsWithinRTLimit[index].pk.EndX))))
                         .ToList();

                        List<double> addedIons = new List<double>();

                       foreach(MZAndPeak overlap in overlapPeak)
                        {
                            // Only those whose apex is within AllIonsRTDifference of the
                            // candidate's apex are rescored; the others keep whatever score they
                            // already carry.
                            if (Math.Abs(overlap.pk.CenterX - itemsWithinRTLimit[index].pk.CenterX) <= m_fbfp.AllIonsRTDifference)
                            {
                                overlap.coelutionScore = ComputeCoelutionScore(itemsWithinRTLimit[index].pk.StartX,
                                    itemsWithinRTLimit[index].pk.EndX, timeValue, yValue, overlap.eic);
                            }

                            // A peak is added only if that object is not already in the result,
                            // compared with ==. Only newly added peaks that meet CoelutionScore
                            // are reported in the log.
                            IEnumerable<MZAndPeak> existing = finalClustersWithoutAnchorPeak.Where(x => x == overlap);
                            if (existing != null && existing.Count() == 0)
                            {
                                finalClustersWithoutAnchorPeak.Add(overlap);

                                if (S_LogAllIons && overlap.coelutionScore >= m_fbfp.CoelutionScore)
                                {
                                    addedIons.Add(overlap.mz);
                                }
                            }



                        }



                        if (S_LogAllIons)
                        {
                            StringBuilder foundRefIons = new StringBuilder();

                            foundRefIons.AppendFormat("Found Ref ion MZ = {0:F5}, anchor peak at RT = {1:F5}", itemsWithinRTLimit[index].mz, itemsWithinRTLimit[index].pk.CenterX);

                            LogAllIonsStatus(new List<string> { foundRefIons.ToString() });
                            if (addedIons.Count > 0)
                            {
                                StringBuilder note1 = new StringBuilder();
                                note1.AppendFormat("{0} peaks, outside of clustering peak distance {1} window", addedIons.Count, S_ClusterPeakDistance);
                                StringBuilder note2 = new StringBuilder();
                                note2.AppendFormat("but withwin RT toerlance {0} window",  m_fbfp.AllIonsRTDifference);
                                StringBuilder note3 = new StringBuilder();
                                note3.AppendFormat("and with coelution score of {0}", m_fbfp.CoelutionScore);

                                LogAllIonsStatus(new List<string> { note1.ToString(), note2.ToString(), note3.ToString() });
                            }
                        }

                        // Returns on the first anchor that qualifies, so later candidates are
                        // never examined.
                        return finalClustersWithoutAnchorPeak;
                    }
                }

                if (S_LogAllIons)
                {
                    LogAllIonsStatus(new List<string> { "No enough qualified peaks within the cluster" });
                }
                // Candidates that fail the unique-count test advance here; the checks inside the
                // branch advance on their own.
                index++;
            }

            if(S_LogAllIons)
            {
                LogAllIonsStatus(new List<string> { "Clustering/survey didn't find any Ref ion." });
                LogAllIonsStatus(new List<string> { "Stage3: Fall back to the standard way of finding Ref ion from collection PkStage1" });
            }
            //if clustering/survey method for reference ion doesn't work, fall back to the standard way of finding target peak.

            int candidateIndex = 0;
            // Stage 3 takes the first Stage 1 peak, in list order, that passes the same quality
            // and S/N checks used for anchors; no cluster or coelution count is required.
            timeValue = null;
            yValue = null;
            MZAndPeak refIonPkCandidate = null;

            while (candidateIndex < itemsWithinRTLimit.Count())
            {
                if (itemsWithinRTLimit[candidateIndex].bNotEnoughPoints ||
                    itemsWithinRTLimit[candidateIndex].bSplitPeak ||
                    !itemsWithinRTLimit[candidateIndex].bGoodPkSymmetry
                    || (m_fbfp.IsSNRatioRequired && itemsWithinRTLimit[candidateIndex].snRatio < m_fbfp.SNRatio))
                {
                    candidateIndex++;
                }
                else
                {
                    refIonPkCandidate = itemsWithinRTLimit[candidateIndex];
                    break;
                }
            }

            if (S_LogAllIons)
            {
                if (refIonPkCandidate == null)
                {
                    LogAllIonsStatus(new List<string> { "None of the peaks within PKStage1 are qualified as Ref ion", "No Ref ion found" });
                }
                else { LogMZAndPeakForClustering(new List<MZAndPeak> { refIonPkCandidate }, "Found Ref ion."); }
            }
            // When no peak qualifies, no reference ion exists and an empty list is returned.
            if (refIonPkCandidate == null)
            {
                return new List<MZAndPeak>();
            }


            // Picks peaks with the candidate's m/z whose start and end both match the
            // candidate's. The candidate's own peak is therefore included, and the first such peak
            // in mzPkLists becomes refIonMZPk. If none exists, the result is empty.
            var idxLists =
            from sp in mzPkLists.Select((value, indx) => new { value, indx })
            where
                        sp.value.mz == refIonPkCandidate.mz &&
                        sp.value.pk.StartX == refIonPkCandidate.pk.StartX &&
              sp.value.pk.EndX == refIonPkCandidate.pk.EndX
            select sp.indx;


            List<int> outLists = idxLists.ToList();

            if (outLists == null || outLists.Count == 0)
            {
                return new List<MZAndPeak>();
            }

            // The object marked as reference is this entry from mzPkLists. It may be a different
            // object from refIonPkCandidate when several entries share the same m/z and bounds.
            MZAndPeak refIonMZPk = mzPkLists[outLists[0]];


            if (mzPkLists[outLists[0]] != null)
            {
                refIonMZPk.bReferenceIon = true;
                GetXYArrayOfEIC(ref timeValue, ref yValue, refIonMZPk.eic);

                // Peaks of any m/z whose start or end lies inside the reference peak's range are
                // scored against the reference EIC.
                List<MZAndPeak> overlapPeak = mzPkLists
                         .Where(x => ((x.pk.StartX >= refIonMZPk.pk.StartX && x.pk.StartX <= refIonMZPk.pk.EndX) ||
                         (x.pk.EndX >= refIonMZPk.pk.StartX && x.pk.EndX <= refIonMZPk.pk.EndX)))
                         .ToList();

                foreach (MZAndPeak y in overlapPeak)
                {
                    if (!(y.pk.StartX >= refIonMZPk.pk.EndX || refIonMZPk.pk.EndX <= refIonMZPk.pk.StartX))
                    {
                        y.coelutionScore = ComputeCoelutionScore(refIonMZPk.pk.StartX,
                            refIonMZPk.pk.EndX, timeValue, yValue, y.eic);
                    }
                }
            }

            // The result is drawn from all of mzPkLists, keeping one peak per m/z nearest the
            // reference apex, without filtering by coelutionScore as Stage 2 does.
            List<MZAndPeak> uniquePk = GetUniqueIonsWithHighScore(mzPkLists, refIonMZPk.pk.CenterX);



            return uniquePk;
        }
            
        #endregion

        #region fine-tune target peak
        /// <summary>
        /// Pre-analyze target peaks  for bad coelutionscore 
        /// </summary>
        private void PreAnalyzeTargetPeaks(MZAndPeak targetIon)
        {
            // A missing peak or EIC leaves all flags unchanged.
            if (targetIon == null || targetIon.pk == null || targetIon.eic == null)
            {
                return;
            }


            
            
            // Flags are only ever raised here: bSplitPeak and bNotEnoughPoints become true and
            // bGoodPkSymmetry becomes false. Nothing resets them, so a flag set earlier on the
            // same object persists.
            bool hasZeroAbundance = ZeroAbundanceWithinPeak(targetIon.eic, targetIon.pk.StartX, targetIon.pk.EndX);
            if (hasZeroAbundance)
            {
                targetIon.bSplitPeak = true;
            }


            if (!HasEnoughDataPoints(targetIon.eic, targetIon.pk.StartX, targetIon.pk.EndX))
            {
                targetIon.bNotEnoughPoints = true;
            }


            if (!GoodPeakSymmetry(targetIon.eic, targetIon.pk))
            {
                targetIon.bGoodPkSymmetry = false;
            }

            // snRatio is copied only when S/N filtering is on and the peak carries a
            // signal-to-noise value; otherwise it keeps its existing value.
            if (m_fbfp.IsSNRatioRequired && targetIon.pk.HasValue(ResultAttribute.SignalToNoise))
            {
                targetIon.snRatio = targetIon.pk.SignalToNoise;
            }

        }

        /// <summary>
        /// Get unique MZAndPeak, if Multiple peaks found, keep the one closest to the target RT
        /// </summary>
        private List<MZAndPeak> GetUniqueIonsWithHighScore(List<MZAndPeak> peakCluster, double targetRT)
        {
            // Among peaks with equal m/z, the choice is by apex distance from targetRT; coelution
            // scores are not read here.
            List<MZAndPeak> peakClusterWithNoDuplicatedMZ = new List<MZAndPeak>();
            foreach (MZAndPeak ion in peakCluster)
            {
                // m/z values are matched with exact double equality.
                List<MZAndPeak> duplicates = peakClusterWithNoDuplicatedMZ.Where(item => item.mz == ion.mz).ToList();
                if (duplicates == null || duplicates.Count == 0)
                {
                    peakClusterWithNoDuplicatedMZ.Add(ion);
                }
                else
                {
                    int removedCount = 0;

                    foreach(var dupe in duplicates)
                    {
                       
                        // Each kept duplicate that lies farther from targetRT than the new ion is
                        // dropped. Example: targetRT 5.0, a kept peak at 5.3 and a new peak at 5.1
                        // with the same m/z: 0.3 > 0.1, so the kept one goes and the new one is
                        // added. On a tie the earlier peak stays.
                        if(  Math.Abs(dupe.pk.CenterX - targetRT) > Math.Abs(ion.pk.CenterX - targetRT))
                        {
                            peakClusterWithNoDuplicatedMZ.Remove(dupe);
                            removedCount++;
                        }
                    }

                    //If all duplicates were removed, the ion replaces them
                    if(removedCount == duplicates.Count())
                    {
                        peakClusterWithNoDuplicatedMZ.Add(ion);
                    }
                }
            }

            // Replacements are appended at the end, so the output order is not the input order
            // wherever a peak was replaced.
            return peakClusterWithNoDuplicatedMZ;
        }

        /// <summary>
        /// Helper function - test if there is a zero abundance data point within peak
        /// </summary>
        private bool ZeroAbundanceWithinPeak(IChromatogram iChromatogram, double startTime, double EndTime)
        {
            // A missing chromatogram reports no zero, so the split flag is not raised.
            if (iChromatogram == null)
            {
                return false;
            }

            IFXArrayStore iArrayStoreTic = iChromatogram.XYStore as IFXArrayStore;

            double[] columnXValues = iArrayStoreTic.GetXArray();
            float[] columnYValues = iArrayStoreTic.GetYArray();

            // Collects the scan indexes whose time lies within the peak, both edges included.
            List<int> indexList = columnXValues.Select((value, index) => new { value, index })
                                               .Where(item => item.value >= startTime && item.value <= EndTime)
                                               .Select(item => item.index).ToList();

            if (indexList != null)
            {
                foreach (int i in indexList)
                {
                    // A zero intensity counts only strictly inside the peak, so zeros on the start
                    // or end scan are allowed; indexes past the end of the Y array are not
                    // checked.
                    if (i <= columnYValues.Length - 1 && columnYValues[i] == 0.0 && columnXValues[i] > startTime && columnXValues[i] < EndTime)
                    {
                        return true;
                    }
                }
            }

            return false;

        }

        /// <summary>
        /// Helper function - test if there are enough data points within peak
        /// </summary>
        private bool HasEnoughDataPoints(IChromatogram iChromatogram, double startTime, double EndTime)
        {
            // A missing chromatogram counts as too few points, so the peak gets flagged.
            if (iChromatogram == null)
            {
                return false;
            }

            IFXArrayStore iArrayStoreTic = iChromatogram.XYStore as IFXArrayStore;
            double[] columnXValues = iArrayStoreTic.GetXArray();

            IEnumerable<double> inRangeValues = columnXValues.Where(x => x >= startTime && x <= EndTime);



            // The scans within start–end, both edges included, must number at least
            // S_MinPointsForCalculateCoelutionScore.
            if (inRangeValues != null && inRangeValues.Count() >= S_MinPointsForCalculateCoelutionScore)
            {
                return true;
            }

            return false;


        }

        /// <summary>
        /// Helper function: test if the peak looks asymmetry
        /// </summary>
        private bool GoodPeakSymmetry(IChromatogram iChromatogram, IChromPeak p)
        {
            // A missing chromatogram counts as asymmetric.
            if (iChromatogram == null)
            {
                return false;
            }

            IFXArrayStore iArrayStoreTic = iChromatogram.XYStore as IFXArrayStore;
            double[] columnXValues = iArrayStoreTic.GetXArray();
          

            // Checks only that at least one scan lies strictly between start and apex and one
            // strictly between apex and end; intensities are not compared. Example: scans at 4.9,
            // 5.0 and 5.1 with start 4.9, apex 5.0 and end 5.1 leave both sides empty, so the peak
            // is flagged.
            IEnumerable<double> leftValuesInPeakCenter = columnXValues.Where(x => x > p.StartX && x < p.CenterX);
            IEnumerable<double> rightValuesInPeakCenter = columnXValues.Where(x => x > p.CenterX && x < p.EndX);

            if( leftValuesInPeakCenter == null || rightValuesInPeakCenter == null)
            {
                return false;
            }

            if( leftValuesInPeakCenter.Count() == 0 || rightValuesInPeakCenter.Count() == 0)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
