/*
 * Turns find-by-formula hit candidates into reportable output: it flags merged hits by score,
 * builds result rows per target and polarity, and fills compound details with RT and m/z
 * extraction ranges and a combined peak list. Every scoring step uses one pseudo-index convention:
 * -1 means the primary target and 0..n-1 mean its isoformulaic targets, so the score for
 * pseudo-index p is read from MatchScores[p + 1] and RtScore[p + 1]. CreateFbfResults calls
 * MakeFbfResult once per surviving pseudo-index, and MakeFbfResult reads mergedHit.Flags, which
 * MergeFlags adds to using AltHitBestScaledScore over the same indexes. Negative-polarity peaks
 * and EIC ranges are stored with negated m/z, so both polarities can share one list. Smaller
 * helpers stamp processing history, throttle progress events, find the MS device type and load
 * filtered targets from a CEF file.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Agilent.MassSpectrometry.Tof;
using MassSpecDataReader;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.Utilities;
using Agilent.MassSpectrometry.Translators.Cef;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Virtual compound hits algorithm class
    /// </summary>
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        /// <summary>
        /// Extracts MS/MS spectra for the given precursors into a fresh list and optionally
        /// deisotopes them with pfMs and the MS/MS peak-finding parameters. It then stamps
        /// find-by-formula processing history on each spectrum and appends it to spectrumList, so
        /// existing entries in spectrumList are kept rather than replaced.
        /// </summary>
        private void DoMsMsExtraction(int[] precursorZArray, double[] precursorMzArray, IMsMsScanInfo[][] scanInfoArrays, IAlgorithmInfo partialAlgoInfo, IFindPeaks pfMs, ref List<IMassSpectrum> spectrumList)
        {
            List<IMassSpectrum> sampledSpecs = new List<IMassSpectrum>();
            MsMsExtractUtils.ExtractMsMsSpectra(m_fbfp.MsMsAverageCe, precursorZArray, precursorMzArray, scanInfoArrays, m_fbfp.DataAccess, m_fbfp.MsStorageType, partialAlgoInfo, ref sampledSpecs);
            // Deisotope spectra
            if (m_fbfp.MsMsDeisotope)
            {
                // Deisotoping runs on the whole sampled list before any spectrum is stamped or
                // appended; when MsMsDeisotope is off, the spectra pass through unchanged.
                MsMsExtractUtils.DeisotopeSpectra(sampledSpecs, pfMs, m_fbfp.MsMsPfParameters);
            }
            // History is added before each spectrum is appended, so every spectrum the caller
            // receives already carries the algorithm marker.
            foreach (IMassSpectrum msSpec in sampledSpecs)
            {
                AddProcessingHistoryToSpectrum(msSpec);
                spectrumList.Add(msSpec);
            }
        }

        /// <summary>
        /// For each merged hit of the target, finds the highest match score its best-polarity hit
        /// reaches over the primary target and all isoformulaic targets. It rounds that score, then
        /// ORs the target's flags plus any too-low-score error or warning into the hit's flags.
        /// Flags are only ever added here, never cleared.
        /// </summary>
        private void MergeFlags(FbfTarget tgt)
        {
            try
            {
                foreach (FbfMergedHitCandidate mergedHit in tgt.MergedHits)
                {
                    // Only the best polarity and its hit are considered. bestHit may be null, in
                    // which case no RT pruning happens and AltHitBestScaledScore still supplies
                    // the scores.
                    IonPolarity bestPol = mergedHit.BestPolarity;
                    FbfHitCandidate bestHit = mergedHit.BestPolarityHit;
                    // Create list of pseudo-indexes to calculate best scaled scores
                    List<int> pseudoIndexes = new List<int>() { -1 };
                    // Pseudo-index -1 stands for the primary target, and each isoformulaic target
                    // i is added as i; with two such targets the list is {-1, 0, 1}.
                    if (tgt.IsoformulaicTargets != null)
                    {
                        for (int i = 0; i < tgt.IsoformulaicTargets.Count; i++)
                        {
                            pseudoIndexes.Add(i);
                        }
                    }
                    // Check RT scores and remove unusable indexes
                    double[] rtScoreArray = null;
                    // RT pruning runs only when at least one RT score is a real number. If all
                    // scores are NaN or the array is null, every pseudo-index stays.
                    if (bestHit != null)
                    {
                        bool isRtScorePresent = false;
                        rtScoreArray = bestHit.RtScore;
                        if (rtScoreArray != null)
                        {
                            foreach (double rtScoreElem in rtScoreArray)
                            {
                                double rtScore = rtScoreElem;
                                if (!double.IsNaN(rtScore))
                                {
                                    isRtScorePresent = true;
                                    break;
                                }
                            }
                        }
                        if (isRtScorePresent)
                        {
                            // List position i holds pseudo-index i - 1, whose RT score sits at
                            // rtScoreArray[i]; walking backwards keeps the lower positions aligned
                            // while entries are removed. Example: RtScore {0.8, NaN, 0.5} with
                            // list {-1, 0, 1} leaves {-1, 1}.
                            for (int i = pseudoIndexes.Count - 1; i >= 0; i--)
                            {
                                if (double.IsNaN(rtScoreArray[i]))
                                {
                                    pseudoIndexes.RemoveAt(i);
                                }
                            }
                        }
                    }
                    int[] pseudoIdxArray = pseudoIndexes.ToArray();
                    // Starting from zero means a merged hit with no evidence, or with only
                    // non-positive scores, is judged with a score of 0.
                    double bestHitScaledScore = 0.0d;
                    for (int j = pseudoIdxArray.Length - 1; j >= 0; j--)
                    {
                        int idxElem = pseudoIdxArray[j];
                        // Scores are read for bestPol only, so the other polarity's hit does not
                        // affect these flags.
                        double thisTgtBestScaledScore = AltHitBestScaledScore(tgt, mergedHit, bestPol, idxElem);
                        if (thisTgtBestScaledScore > bestHitScaledScore) { bestHitScaledScore = thisTgtBestScaledScore; }
                    }
                    FbfErrorFlag f = tgt.Flags;
                    // Rounding to two decimals with banker's rounding happens before the threshold
                    // checks, so 0.125 becomes 0.12 and is compared as 0.12.
                    bestHitScaledScore = Math.Round(bestHitScaledScore, 2, MidpointRounding.ToEven);
                    // Both checks use less-than-or-equal. A score equal to the reject threshold
                    // gets the error flag, and only scores above it can fall into the warning band
                    // up to MinScoreWarnThreshold; error and warning never both apply.
                    if (bestHitScaledScore <= m_fbfp.MinScoreRejectThreshold)
                    {
                        f |= FbfErrorFlag.ErrHitScoreTooLow;
                    }
                    else if (bestHitScaledScore <= m_fbfp.MinScoreWarnThreshold)
                    {
                        f |= FbfErrorFlag.WarnHitScoreTooLow;
                    }
                    // f starts from the target's flags, so target-level flags are copied onto
                    // every merged hit together with the score flag.
                    mergedHit.Flags |= f;
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Builds one result per pseudo-index for the merged hit's best polarity, in descending
        /// match-score order, and drops those at or below the reject threshold unless manual
        /// extraction or report-all is on. The top-scoring kept result is marked Best. For a hit
        /// seen in both polarities, alternatePolarityResult also returns a single result for the
        /// other polarity, or null.
        /// </summary>
        private IFbfResultList CreateFbfResults(FbfTarget tgt, FbfMergedHitCandidate mergedHit, out IFbfResult alternatePolarityResult)
        {
            alternatePolarityResult = null;
            IFbfResultList retResults = new FbfResultList();
            // Create results for best polarity
            IonPolarity bestPol = mergedHit.BestPolarity;
            FbfHitCandidate bestHit = mergedHit.BestPolarityHit;
            // Auto marks "no alternate polarity"; it is replaced only when the hit was seen in
            // Both polarities and the best one is Positive or Negative.
            IonPolarity altPol = IonPolarity.Auto;
            if (mergedHit.IonPolarity == IonPolarity.Both)
            {
                if (bestPol == IonPolarity.Positive) { altPol = IonPolarity.Negative; }
                else if (bestPol == IonPolarity.Negative) { altPol = IonPolarity.Positive; }
            }
            // Create list of pseudo-indexes to calculate best scaled scores
            List<int> pseudoIndexes = new List<int>() { -1 };
            if (tgt.IsoformulaicTargets != null)
            {
                for (int i = 0; i < tgt.IsoformulaicTargets.Count; i++)
                {
                    pseudoIndexes.Add(i);
                }
            }
            // Check RT scores and remove unusable indexes
            double[] rtScoreArray = null;
            // Same RT-based pruning as in MergeFlags: list position i maps to rtScoreArray[i], and
            // removal only happens when some RT score is a real number.
            if (bestHit != null)
            {
                bool isRtScorePresent = false;
                rtScoreArray = bestHit.RtScore;
                if (rtScoreArray != null)
                {
                    foreach (double rtScoreElem in rtScoreArray)
                    {
                        double rtScore = rtScoreElem;
                        if (!double.IsNaN(rtScore))
                        {
                            isRtScorePresent = true;
                            break;
                        }
                    }
                }
                if (isRtScorePresent)
                {
                    for (int i = pseudoIndexes.Count - 1; i >= 0; i--)
                    {
                        if (double.IsNaN(rtScoreArray[i]))
                        {
                            pseudoIndexes.RemoveAt(i);
                        }
                    }
                }
            }
            int[] pseudoIdxArray = pseudoIndexes.ToArray();
            // Order array to select best hit from pos and neg
            // Order indexes based on target match scores (pos or neg)
            if (bestHit != null)
            {
                // Without best-ion evidence or match scores, the pseudo-indexes keep their list
                // order. The loop below then visits the highest isoformulaic index first and the
                // primary target last.
                IonSpeciesEvidence bestHitEvidence = bestHit.BestIonEvidence;
                if (bestHitEvidence != null && bestHitEvidence.MatchScores != null)
                {
                    // Bug 22125050 - descend sort for bagged targets
                    double[] matchScoresToSort = new double[pseudoIndexes.Count];
                    // One sort key is gathered per surviving pseudo-index from MatchScores[p + 1].
                    // A NaN RT score forces the key to -1, so such targets sort to the bottom.
                    for (int i = 0; i < matchScoresToSort.Length; i++)
                    {
                        if (rtScoreArray != null && double.IsNaN(rtScoreArray[pseudoIdxArray[i]+1]))
                        {
                            matchScoresToSort[i] = -1.0;
                        }
                        else
                        {
                            matchScoresToSort[i] = bestHitEvidence.MatchScores[pseudoIdxArray[i] + 1];
                        }
                    }
                    // Array.Sort orders the keys ascending and moves pseudoIdxArray in step, so
                    // reading pseudoIdxArray from the end gives the highest-scoring target first.
                    // Example: keys {0.6, 0.9, 0.3} for indexes {-1, 0, 1} become {1, -1, 0}, and
                    // the loop visits 0, then -1, then 1.
                    Array.Sort(matchScoresToSort, pseudoIdxArray);
                }
            }
            // One local flag covers both settings that let low-scoring results through the reject
            // threshold.
            bool m_ManualCpdExtract_Or_ReportAllCpds = false;
            if (m_fbfp.ManualCpdExtract || m_fbfp.ReportAllCpds)
            {
                m_ManualCpdExtract_Or_ReportAllCpds = true;
            }
            for (int j = pseudoIdxArray.Length - 1; j >= 0; j--)
            {
                int idxElem = pseudoIdxArray[j];
                // Create best polarity result
                double thisTgtBestScaledScore = 0.0d;
                // A result is built for every pseudo-index, even one that is then dropped, because
                // its score is only known once MakeFbfResult has run.
                IFbfResult bestResult = MakeFbfResult(tgt, mergedHit, bestPol, idxElem, out thisTgtBestScaledScore);
                // Reject hits with low best scaled score according to minimum reject threshold
                if (thisTgtBestScaledScore > m_fbfp.MinScoreRejectThreshold || m_ManualCpdExtract_Or_ReportAllCpds)
                {
                    bestResult.Best = false;    // set "best" temporarily to false, we will set a new best after we're done with the loop
                    retResults.Add(bestResult);
                }
                // Create alternate polarity result, if appropriate (Hit.AlwaysReport handled in level above)
                if (altPol != IonPolarity.Auto && alternatePolarityResult == null)
                {
                    // The alternate result is first built for the highest-ranked pseudo-index. If
                    // its score is at or below the reject threshold it is discarded and left null,
                    // so the next pseudo-index is tried; once one passes, no further alternate is
                    // built.
                    alternatePolarityResult = MakeFbfResult(tgt, mergedHit, altPol, idxElem, out thisTgtBestScaledScore);
                    if ((thisTgtBestScaledScore <= m_fbfp.MinScoreRejectThreshold) && !m_ManualCpdExtract_Or_ReportAllCpds) { alternatePolarityResult = null; }
                }
            }
            // Best goes to the kept result with the highest MatchScore; because the comparison is
            // strict, ties go to the earliest added, which is the higher-ranked pseudo-index. If
            // nothing was kept, no result is marked and an empty list is returned.
            if (retResults.Count > 0)
            {
                int bestResultIdx = 0;
                double bestScore = retResults[0].MatchScore;
                for (int bridx = 1; bridx < retResults.Count; bridx++)
                {
                    if (retResults[bridx].MatchScore > bestScore)
                    {
                        bestScore = retResults[bridx].MatchScore;
                        bestResultIdx = bridx;
                    }
                }
                retResults[bestResultIdx].Best = true;
            }
            return retResults;
        }

        /// <summary>
        /// Returns the match score of the requested polarity's hit for one pseudo-index. Negative
        /// selects NegHit, and any other polarity, including Both, selects PosHit; a missing hit or
        /// missing best-ion evidence yields 0.
        /// </summary>
        private double AltHitBestScaledScore(FbfTarget primaryTgt, FbfMergedHitCandidate mergedHit, IonPolarity desiredPolarity, int pseudoIdx)
        {
            FbfHitCandidate thisHit = null;
            if (desiredPolarity == IonPolarity.Negative)
            {
                thisHit = mergedHit.NegHit;
            }
            else
            {
                thisHit = mergedHit.PosHit;
            }
            IonSpeciesEvidence bestHitEvidence = null;
            if (thisHit != null)
            {
                bestHitEvidence = thisHit.BestIonEvidence;
            }
            double thisTgtBestScaledScore = 0.0d;
            if (bestHitEvidence != null)
            {
                // pseudoIdx -1 reads MatchScores[0], the primary target's score.
                thisTgtBestScaledScore = bestHitEvidence.MatchScores[pseudoIdx + 1];
            }
            return thisTgtBestScaledScore;
        }

        /// <summary>
        /// Builds one result row for a single pseudo-index and polarity. Formula and mass come from
        /// the primary target, the compound name from the primary or isoformulaic target, scores
        /// and ion-species peaks from that polarity's hit, and database columns from the target's
        /// database row when there is one. The match score read is also returned through
        /// thisTgtBestScaledScore so callers can apply the reject threshold.
        /// </summary>
        private IFbfResult MakeFbfResult(FbfTarget primaryTgt, FbfMergedHitCandidate mergedHit, IonPolarity desiredPolarity, int pseudoIdx, out double thisTgtBestScaledScore)
        {
            IFbfResult retResult = new FbfResult();
            // The result carries the requested polarity even when that polarity's hit is missing
            // and the row ends up with no scores.
            retResult.IonPolarity = desiredPolarity;
            FbfHitCandidate thisHit = null;
            if (desiredPolarity == IonPolarity.Negative)
            {
                thisHit = mergedHit.NegHit;
            }
            else
            {
                thisHit = mergedHit.PosHit;
            }
            IonSpeciesEvidence bestHitEvidence = null;
            if (thisHit != null)
            {
                bestHitEvidence = thisHit.BestIonEvidence;
            }
            thisTgtBestScaledScore = 0.0d;
            if (bestHitEvidence != null)
            {
                thisTgtBestScaledScore = bestHitEvidence.MatchScores[pseudoIdx + 1];
            }
            // Pseudo-index -1 keeps the primary target, while 0 or more selects that isoformulaic
            // target; this target is used for the name and database fields below.
            FbfTarget primaryAndIsoTgt = primaryTgt;
            if (pseudoIdx >= 0)
            {
                primaryAndIsoTgt = primaryTgt.IsoformulaicTargets[pseudoIdx];
            }
            // A hit counts only when its score for this pseudo-index is strictly positive. A zero
            // score leaves the score fields unset (or zeroed under manual extraction) and skips
            // the ion-species section, because speciesList stays null.
            bool bestResultHasAHit = (bestHitEvidence != null) && (bestHitEvidence.MatchScores[pseudoIdx + 1] > 0.0d);
            // Holds true when HasAnyError reports no error in mergedHit.Flags. In that case the
            // formula and database name are written plain; otherwise they are wrapped in angle
            // brackets, as in "<C 6 H 12 O 6>".
            bool bestResultHasAnyErr = !HasAnyError(mergedHit.Flags);
            // HMP (Molecule) uses spaces in their molecular formulas, formats like "C 19", so here we will standardize all formulas to be spaced
            if (primaryTgt.Formula != string.Empty)
             {
                // Only a non-empty primary formula is written, in spaced form; an empty formula
                // leaves TargetFormula unset.
                string spacedTgtFormula = Molecule.SpacedFormula(primaryTgt.Formula);
                if (bestResultHasAnyErr)
                {
                    retResult.TargetFormula = spacedTgtFormula;
                }
                else
                {
                    retResult.TargetFormula = String.Format(CultureInfo.InvariantCulture, "<{0}>", spacedTgtFormula);
                }
            }
            List<IonSpeciesTarget> speciesList = null;
            if (bestResultHasAHit)
            {
                // Species targets come from the primary target for the hit's polarity, even when
                // pseudoIdx selects an isoformulaic target.
                if (thisHit.IonPolarity == IonPolarity.Positive)
                {
                    speciesList = primaryTgt.PosIonTargets;
                }
                else
                {
                    speciesList = primaryTgt.NegIonTargets;
                }
                double[] rtScoreArray = thisHit.RtScore;
                // The RT score is copied only if the array reaches this pseudo-index and the value
                // is not NaN; otherwise RetentionTimeScore keeps its initial value.
                if (rtScoreArray != null && rtScoreArray.Length > pseudoIdx + 1 && !double.IsNaN(rtScoreArray[pseudoIdx + 1]))
                {
                    retResult.RetentionTimeScore = rtScoreArray[pseudoIdx + 1];
                }
                // MatchScore is the per-target value, while the mass, abundance and spacing scores
                // describe the best ion evidence as a whole.
                retResult.MatchScore = bestHitEvidence.MatchScores[pseudoIdx + 1];
                retResult.MassScore = bestHitEvidence.MassScore;
                retResult.IsotopeAbundanceScore = bestHitEvidence.AbundScore;
                retResult.IsotopeSpacingScore = bestHitEvidence.SpacingScore;
            }
            else if (m_fbfp.ManualCpdExtract)
            {
                // With manual extraction and no hit, the scores are set explicitly to zero so the
                // row still reports numbers.
                retResult.MatchScore = 0.0d;
                retResult.MassScore = 0.0d;
                retResult.IsotopeAbundanceScore = 0.0d;
                retResult.IsotopeSpacingScore = 0.0d;
            }
            // TargetMass is skipped when the primary target's neutral mass is NaN.
            if (!double.IsNaN(primaryTgt.NeutralMass))
            {
                retResult.TargetMass = primaryTgt.NeutralMass;
            }
            // isotopic targets just have a "." added but otherwise same compound name
            if (primaryAndIsoTgt.CpdName != null && primaryAndIsoTgt.CpdName != string.Empty)
            {
                // A null or empty name leaves DbCompoundName unset here; a CommonName database
                // column further down overwrites this value when present.
                retResult.DbCompoundName = primaryAndIsoTgt.CpdName;
            }
            // Add ion species evidences
            if (thisHit != null && speciesList != null)
            {
                // One scores object is created per ion evidence of the hit, in evidence order, and
                // each evidence's annotated peaks are appended to the result's peak list.
                List<IIonSpeciesScores> scoreList = new List<IIonSpeciesScores>();
                for (int scIdx = 0; scIdx < thisHit.IonEvidenceList.Count; scIdx++)
                {
                    IonSpeciesEvidence evidence = thisHit.IonEvidenceList[scIdx];
                    IIonSpeciesScores newScoresObj = new IonSpeciesScores();
                    scoreList.Add(newScoresObj);
                    newScoresObj.AbundanceScore = evidence.AbundScore;
                    newScoresObj.MassScore = evidence.MassScore;
                    newScoresObj.MsScore = evidence.MsScore;
                    newScoresObj.SpacingScore = evidence.SpacingScore;
                    // Store MsPeakList (best MSMS evidence peaks), ion species
                    ILwMsPeakList lwMsPeakList = evidence.EvidencePeakList;
                    IonSpeciesTarget thisSpeciesTarget = null;
                    List<IMsPeakInfo> peakInfoList = new List<IMsPeakInfo>();
                    for (int peakIdx = 0; peakIdx < lwMsPeakList.Count; peakIdx++)
                    {
                        ILwMsPeak lwPeak = lwMsPeakList[peakIdx];
                        // Only peaks with a non-empty ion species annotation become peak infos;
                        // unannotated peaks are skipped and do not enter the rescaling sums.
                        if (lwPeak.HasValue(LwPeakAttribute.IonSpecies) && lwPeak.IonSpecies != String.Empty && lwPeak.IonSpecies.Length > 0)
                        {
                            string lwIonSpeciesStr = lwPeak.IonSpecies;
                            newScoresObj.Species = lwIonSpeciesStr; // store last ion species to scores object
                            IMsPeakInfo newInfo = new MsPeakInfo();
                            newInfo.Abundance = lwPeak.Height;
                            newInfo.Mz = lwPeak.CenterX;
                            newInfo.IonSpecies = lwIonSpeciesStr;
                            newInfo.ChargeState = 0;
                            // ChargeState stays 0 when the peak has no charge value, and that 0 is
                            // what the closest-peak search receives.
                            if (lwPeak.HasValue(LwPeakAttribute.IonZ)) { newInfo.ChargeState = lwPeak.Z; }
                            if (lwPeak.HasValue(LwPeakAttribute.EndIndex)) { newInfo.EndIdx = lwPeak.EndIndex; }
                            // MaxY falls back to the peak height when no apex value is stored.
                            if (lwPeak.HasValue(LwPeakAttribute.ApexY))
                            {
                                newInfo.MaxY = lwPeak.ApexY;
                            }
                            else
                            {
                                newInfo.MaxY = lwPeak.Height;
                            }
                            if (lwPeak.HasValue(LwPeakAttribute.MeasuredPeakResolution)) { newInfo.Resolution = lwPeak.Resolution; }
                            if (lwPeak.HasValue(LwPeakAttribute.PeakAnnotations)) { newInfo.Saturated = (((int)lwPeak.Warning & 0x01) > 0); } // no real "saturated" marker for peaks, use warning value assuming all MSMS peaks have it
                            if (lwPeak.HasValue(LwPeakAttribute.StartIndex)) { newInfo.StartIdx = lwPeak.StartIndex; }
                            if (lwPeak.HasValue(LwPeakAttribute.Fwhm)) { newInfo.Width = lwPeak.Fwhm; }
                            // get theoretical peaks if we haven't already
                            if (thisSpeciesTarget == null)
                            {
                                // The species target lookup runs only until one is found, so later
                                // peaks in the same evidence reuse it even if their species string
                                // differs. Matching is exact string equality on SpeciesString.
                                foreach (IonSpeciesTarget ist in speciesList)
                                {
                                    if (ist.SpeciesString == lwIonSpeciesStr)
                                    {
                                        thisSpeciesTarget = ist;
                                        break;
                                    }
                                }
                            }
                            bool bDummy;
                            // The out flag reports whether a predicted peak matched; only then are
                            // the calculated abundance and m/z filled, otherwise they keep the
                            // values MsPeakInfo starts with.
                            SpectralPeak matchingPeak = ClosestMatchingSpectralPeak(newInfo.Mz, newInfo.ChargeState, thisSpeciesTarget.PredictedPeaks, out bDummy);
                            if (bDummy)
                            {
                                newInfo.CalculatedAbundance = matchingPeak.Height;
                                newInfo.CalculatedMz = matchingPeak.CentroidMZ;
                            }
                            peakInfoList.Add(newInfo);
                        }
                    }
                    // If we have calculated values, then rescale measured values to approximate spectral intensity using calculated values
                    double totalMeasAbund = 0.0d;
                    // Both sums cover only peaks with a non-NaN calculated abundance, so the
                    // measured total is compared against the same set of peaks.
                    double totalCalcAbund = 0.0d;
                    foreach (IMsPeakInfo pki in peakInfoList)
                    {
                        if (!double.IsNaN(pki.CalculatedAbundance))
                        {
                            totalCalcAbund += pki.CalculatedAbundance;
                            totalMeasAbund += pki.Abundance;
                        }
                    }
                    // The scalar maps predicted abundances onto the measured intensity scale.
                    // Example: calculated 100 and 50 with measured 300 and 150 give 450 / 150 = 3,
                    // so the calculated values become 300 and 150.
                    double scalar = totalMeasAbund / totalCalcAbund;
                    foreach (IMsPeakInfo pki in peakInfoList)
                    {
                        if (!double.IsNaN(pki.CalculatedAbundance))
                        {
                            pki.CalculatedAbundance *= scalar;
                        }
                    }
                    // Peaks are added to the result only after rescaling, so the result holds the
                    // scaled calculated values.
                    foreach (IMsPeakInfo pki in peakInfoList)
                    {
                        retResult.Add(pki);
                    }
                }
                // IonSpeciesScores is set only when both the hit and the species list exist;
                // otherwise it keeps the value the new result started with.
                retResult.IonSpeciesScores = scoreList.ToArray();
            }
            // Store additional database compound info
            DatabaseTgt primDbTgt = primaryAndIsoTgt as DatabaseTgt;
            if (primDbTgt != null)
            {
                DataRow cpdRow = primDbTgt.DatabaseRow;
                if (cpdRow != null)
                {
                    DataTable dt = cpdRow.Table;
                    DataColumnCollection columns = dt.Columns;
                    string columnName;
                    // Columns are looked up by the ResultAttribute member's name, so a column is
                    // used only when its name matches exactly. Absent columns and DBNull values
                    // leave the field unset.
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.CasExactMass);
                    if (columns.Contains(columnName))
                    {
                        object massObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(massObj))
                        {
                            // Numeric and text values here are converted with the current UI
                            // culture, while the structure path below uses the invariant culture.
                            retResult.DbMass = Convert.ToDouble(massObj, CultureInfo.CurrentUICulture);
                        }
                    }
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.CasRT);
                    if (columns.Contains(columnName))
                    {
                        object rtObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(rtObj))
                        {
                            retResult.DbRT = Convert.ToDouble(rtObj, CultureInfo.CurrentUICulture);
                        }
                    }
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.CommonName);
                    if (columns.Contains(columnName))
                    {
                        object nameObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(nameObj))
                        {
                            string dbCompoundName = Convert.ToString(nameObj, CultureInfo.CurrentCulture);
                            // The database name is undecorated first, then bracketed under the
                            // same error rule as the formula; this value replaces the name set
                            // from CpdName.
                            dbCompoundName = FbfResult.UndecoratedString(dbCompoundName);
                            if (bestResultHasAnyErr)
                            {
                                retResult.DbCompoundName = dbCompoundName;
                            }
                            else
                            {
                                retResult.DbCompoundName = String.Format(CultureInfo.CurrentUICulture, "<{0}>", dbCompoundName);
                            }
                            
                        }
                    }
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.CompoundID);
                    if (columns.Contains(columnName))
                    {
                        object cidObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(cidObj))
                        {
                            // Convert.ToInt32 throws if the stored value cannot be converted to an
                            // integer.
                            retResult.DbCompoundId = Convert.ToInt32(cidObj, CultureInfo.CurrentUICulture);
                        }
                    }
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.CasRN);
                    if (columns.Contains(columnName))
                    {
                        object casIdObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(casIdObj))
                        {
                            retResult.DbCasId = Convert.ToString(casIdObj, CultureInfo.CurrentUICulture);
                        }
                    }
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.HmdbId);
                    if (columns.Contains(columnName))
                    {
                        object hmpIdObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(hmpIdObj))
                        {
                            retResult.DbHmpId = Convert.ToString(hmpIdObj, CultureInfo.CurrentUICulture);
                        }
                    }
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.KeggId);
                    if (columns.Contains(columnName))
                    {
                        object keggIdObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(keggIdObj))
                        {
                            retResult.DbKeggId = Convert.ToString(keggIdObj, CultureInfo.CurrentUICulture);
                        }
                    }
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.LipidBankId);
                    if (columns.Contains(columnName))
                    {
                        object lipidBankIdObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(lipidBankIdObj))
                        {
                            retResult.DbLipidId = Convert.ToString(lipidBankIdObj, CultureInfo.CurrentUICulture);
                        }
                    }
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.Notes);
                    if (columns.Contains(columnName))
                    {
                        object notesObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(notesObj))
                        {
                            retResult.DbNotes = Convert.ToString(notesObj, CultureInfo.CurrentUICulture);
                        }
                    }
                    columnName = Enum.GetName(typeof(ResultAttribute), ResultAttribute.AnnotationFilePath); // used to be ResultAttribute.Structure for CefWrite
                    // The structure path is copied only when ShowStructures is on.
                    if (columns.Contains(columnName) && m_fbfp.ShowStructures)
                    {
                        object structObj = cpdRow[columnName];
                        if (!Convert.IsDBNull(structObj))
                        {
                            retResult.DbStructure = Convert.ToString(structObj, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            return retResult;
        }

        /// <summary>
        /// Fills a CpdDetailsFindByFormula with the integrator settings, the RT window around the
        /// target and the m/z expansion settings. It also builds one combined MS peak list and one
        /// combined set of EIC m/z ranges for the polarities the merged hit covers, with positive
        /// data first and negative data added with negated m/z.
        /// </summary>
        private ICpdDetails CreateCpdDetails(IDataSource dataSource, FbfTarget tgt, FbfMergedHitCandidate mergedHit)
        {
            CpdDetailsFindByFormula cpdDetails = new CpdDetailsFindByFormula();
            ICpdDetails retCpdDetails = cpdDetails;
            {
                cpdDetails.IntegratorAlgorithm = m_fbfp.IntegratorAlgorithm;
                cpdDetails.IntegratorParameters = m_fbfp.IntegratorParameters;
                cpdDetails.DataSource = dataSource;
                IRange rtWidthValue = null;
                // An RT window is built only when extraction is limited and the target has an RT;
                // otherwise RTExpansionWidth is set to null.
                if (m_fbfp.LimitEicExtractionRange && !double.IsNaN(tgt.RT))
                {
                    if (m_fbfp.RtExpansionMode == RtExpansionMode.PLUSorMINUSsymmetried)
                    {
                        // The width passed is twice RtExpansionWidth, centered on tgt.RT; for
                        // example, 0.5 becomes 1.0.
                        rtWidthValue = new CenterWidthRange(tgt.RT, m_fbfp.RtExpansionWidth * 2.0);
                    }
                    else if (m_fbfp.RtExpansionMode == RtExpansionMode.PLUSorMINUSasymmetric)
                    {
                        rtWidthValue = new AsymmetricRange(tgt.RT, m_fbfp.AsymRtLow, m_fbfp.AsymRtHigh);
                    }
                    rtWidthValue.DataUnit = DataUnit.MinuteUnits;
                    rtWidthValue.DataValueType = DataValueType.SingleValue;
                }
                cpdDetails.RTExpansionWidth = rtWidthValue;
                cpdDetails.RtExpansionMode = m_fbfp.RtExpansionMode;
                cpdDetails.AsymmetricRtHigh = m_fbfp.AsymRtHigh;
                cpdDetails.AsymmetricRtLow = m_fbfp.AsymRtLow;
                cpdDetails.MZExpansionMode = m_fbfp.SingleMzExpansionMode;
                // Only the fields the selected m/z mode uses are set. In ppm mode MZWidthLow holds
                // the ppm width, and MZWidthHigh is set only in the asymmetric mode.
                switch (m_fbfp.SingleMzExpansionMode)
                {
                    case SingleMzExpansionMode.PLUSorMINUSasymeteric:
                        cpdDetails.MZWidthLow = m_fbfp.AsymMzWidthLow;
                        cpdDetails.MZWidthHigh = m_fbfp.AsymMzWidthHigh;
                        break;
                    case SingleMzExpansionMode.PLUSorMINUSdaInCenter:
                        cpdDetails.MZWidthLow = m_fbfp.SingleMzWidth;
                        break;
                    case SingleMzExpansionMode.PLUSorMINUSppm:
                        cpdDetails.MZWidthLow = m_fbfp.SinglePpmWidth;
                        break;
                }
                // Set SIM/MSSCAN spectrum for each Hit
                IMsPeakList resultHitMsPeakList = null;
                // Both counts as each polarity, so the positive and the negative block can both
                // run for one hit.
                if (mergedHit.IonPolarity == IonPolarity.Positive || mergedHit.IonPolarity == IonPolarity.Both)
                {
                    FbfHitCandidate bestHit = mergedHit.PosHit;
                    if (bestHit != null)
                    {
                        cpdDetails.PosSpecFilter = bestHit.SpecFilter;
                        bool excessPeaks = false;
                        resultHitMsPeakList = bestHit.MsPeakList(excessPeaks);
                    }
                }
                if (mergedHit.IonPolarity == IonPolarity.Negative || mergedHit.IonPolarity == IonPolarity.Both)
                {
                    FbfHitCandidate bestHit = mergedHit.NegHit;
                    if (bestHit != null)
                    {
                        cpdDetails.NegSpecFilter = bestHit.SpecFilter;
                        bool excessPeaks = false;
                        IMsPeakList bestPeakList = bestHit.MsPeakList(excessPeaks);
                        // With no positive list, the negative list is cloned before its m/z values
                        // are negated, so the hit's own peaks keep their signs; for example, a
                        // peak at 301.14 is stored as -301.14.
                        if (resultHitMsPeakList == null)
                        {
                            resultHitMsPeakList = (bestPeakList.Clone() as IMsPeakList);
                            foreach (IMsPeak msPeak in resultHitMsPeakList)
                            {
                                msPeak.CenterX = -1.0d * msPeak.CenterX;
                            }
                        }
                        else
                        {
                            // With a positive list present, each negative peak is cloned, negated
                            // and appended to that positive list.
                            for (int i = 0; i < bestPeakList.Count; i++)
                            {
                                IMsPeak newPeak = bestPeakList[i].Clone() as IMsPeak;
                                newPeak.CenterX = -1.0d * newPeak.CenterX;
                                resultHitMsPeakList.Add(newPeak);
                            }
                        }
                    }
                }
                // A merged hit with no hit in either polarity gives a null peak list here.
                cpdDetails.SetMsPeakList(resultHitMsPeakList);
                // Set EIC ranges
                RangeCollection eicRanges = null;
                // EIC ranges follow the same layout as the peaks: positive ranges as built, and
                // negative ranges built with negated centers and appended after them.
                if (mergedHit.IonPolarity == IonPolarity.Positive || mergedHit.IonPolarity == IonPolarity.Both)
                {
                    eicRanges = MakeMzRangeCollection(tgt.PosEicRtMzRanges.MzList, IonPolarity.Positive);
                }
                if (mergedHit.IonPolarity == IonPolarity.Negative || mergedHit.IonPolarity == IonPolarity.Both)
                {
                    RangeCollection negRanges = MakeMzRangeCollection(tgt.NegEicRtMzRanges.MzList, IonPolarity.Negative);
                    if (eicRanges == null)
                    {
                        eicRanges = negRanges;
                    }
                    else
                    {
                        foreach (IRange negRange in negRanges)
                        {
                            eicRanges.Add(negRange);
                        }
                    }
                }
                cpdDetails.MzRangeCollection = eicRanges;
                // Manual extraction also records the overall time-filter span as the EIC range.
                if (m_fbfp.ManualCpdExtract)
                {
                    cpdDetails.ManualEICRange = new MinMaxRange(m_fbfp.TimeRangeFilters.OverallRange.Start, m_fbfp.TimeRangeFilters.OverallRange.End);
                }
            }
            return retCpdDetails;
        }

        /// <summary>
        /// Turns each m/z into one range in the configured expansion mode, centered at the m/z
        /// multiplied by +1 or -1 according to polarity. An empty list gives an empty collection.
        /// </summary>
        private RangeCollection MakeMzRangeCollection(List<double> mzList, IonPolarity ionPolarity)
        {
            RangeCollection mzRanges = new RangeCollection();
            mzRanges.DataUnit = DataUnit.MZunits;
            mzRanges.DataValueType = DataValueType.MinMaxRange;
            double generalPolarity = 1.0d;
            if (ionPolarity == IonPolarity.Negative)
            {
                generalPolarity = -1.0d;
            }
            foreach (double mzElem in mzList)
            {
                double mz = mzElem;
                IRange range = null;
                switch (m_fbfp.SingleMzExpansionMode)
                {
                    case (SingleMzExpansionMode.PLUSorMINUSasymeteric):
                        range = new AsymmetricRange(generalPolarity * mz, m_fbfp.AsymMzWidthLow, m_fbfp.AsymMzWidthHigh);
                        break;
                    case (SingleMzExpansionMode.PLUSorMINUSdaInCenter):
                        // The configured width is doubled here as well: 0.01 Da around 500.0 is
                        // passed as width 0.02 at center 500.0, or at -500.0 for negative ions.
                        range = new CenterWidthRange(generalPolarity * mz, m_fbfp.SingleMzWidth * 2.0);
                        break;
                    case (SingleMzExpansionMode.PLUSorMINUSppm):
                        // ppm widths are doubled the same way, so 10 ppm is passed as 20.
                        range = new CenterWidthPpmRange(generalPolarity * mz, m_fbfp.SinglePpmWidth * 2.0);
                        break;
                }
                // Any other mode leaves range null, and the exception stops building the whole
                // collection.
                if (range == null)
                {
                    throw new ArgumentNullException("Range object is null");
                }
                range.DataUnit = DataUnit.MZunits;
                range.DataValueType = DataValueType.MinMaxRange;
                mzRanges.Add(range);
            }
            return mzRanges;
        }

        /// <summary>
        /// Wraps the ranges in a RangeCollection whose value type and unit are taken from the first
        /// range and whose precision comes from PrecisionLibrary for that pair. Null or empty input
        /// returns null rather than an empty collection.
        /// </summary>
        private RangeCollection MakeRangeCollection(IRange[] rangeArray)
        {
            if (rangeArray == null || rangeArray.Length == 0) { return null; }
            RangeCollection retRc = new RangeCollection();
            retRc.DataValueType = rangeArray[0].DataValueType;
            retRc.DataUnit = rangeArray[0].DataUnit;
            foreach (IRange ir in rangeArray)
            {
                retRc.Add(ir);
            }
            IPrecisionInfo pInfo = PrecisionLibrary.GetPrecision(retRc.DataValueType, retRc.DataUnit);
            retRc.PrecisionDigits = pInfo.Digits;
            retRc.PrecisionType = pInfo.PrecisionType;
            return retRc;
        }

        private void AddProcessingInfoToCgram(IMSChromatogram cpdChrom, int cpdNumber)
        {
            // The description is cloned and edited, then passed with PartialAlgorithmInfo to
            // UpdateProcessingHistoryInfoOnly, marking the chromatogram as produced by this
            // algorithm and adding cpdNumber to its compound numbers.
            IMSChromDescription cgramDesc = ((IMSChromDescription)cpdChrom.Description).Clone() as IMSChromDescription;
            cgramDesc.CpdMiningAlgorithm = CpdMiningAlgorithm.IntegratorFindByFormula;
            cgramDesc.CompoundNumbers.Add(cpdNumber);
            FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(cpdChrom, cgramDesc, PartialAlgorithmInfo);
        }

        private void AddProcessingHistoryToSpectrum(IMassSpectrum msSpec)
        {
            // Same stamping as for chromatograms, applied to a spectrum and with no compound
            // number.
            IMassSpecDescription newDesc = (msSpec.Description as IMassSpecDescription).Clone() as IMassSpecDescription;
            newDesc.CpdMiningAlgorithm = CpdMiningAlgorithm.IntegratorFindByFormula;
            FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(msSpec, newDesc, PartialAlgorithmInfo);
        }

        private void AddProcessingHistoryToHighESpectrum(IMassSpectrum msSpec)
        {
            IMassSpecDescription newDesc = (msSpec.Description as IMassSpecDescription).Clone() as IMassSpecDescription;
            newDesc.CpdMiningAlgorithm = CpdMiningAlgorithm.IntegratorFindByFormula;
            // For high-energy spectra the algorithm info depends on bMultipleCEs:
            // PartialAlgorithmInfoAvgCe when it is set, PartialAlgorithmInfoAvgFv otherwise.
            if (m_fbfp.bMultipleCEs)
            {
                FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(msSpec, newDesc, PartialAlgorithmInfoAvgCe);
            }
            else
            {
                FindCpdsUtilities.UpdateProcessingHistoryInfoOnly(msSpec, newDesc, PartialAlgorithmInfoAvgFv);
            }
        }

        /// <summary>
        /// Ensure consistent baselines for MSD Factory
        /// Override the extended peak extent on the first and last peaks, so that
        /// it extends to the hull in a straight line.  Don't mess with apex, width etc.
        /// </summary>
        /// <param name="pk"></param>
        private static void MakeConsistentBaselines(ILwChromPeak pk)
        {
            // The peak is left alone when it is null or lacks either StartX or EndX. Otherwise
            // each baseline segment collapses to a single point: baseline 1 at StartX and baseline
            // 2 at EndX.
            if (pk != null && pk.HasValue(LwPeakAttribute.StartX) && pk.HasValue(LwPeakAttribute.EndX))
            {
                pk.Base1EndX = pk.StartX;
                pk.Base1StartX = pk.StartX;
                pk.Base2EndX = pk.EndX;
                pk.Base2StartX = pk.EndX;
            }
        }

        /// <summary>
        /// Sends a progress event only when the rounded percent rises above the last one sent, or
        /// when forced; m_lastReportedPct keeps that value between calls. Example: after 42 is
        /// reported, 42.4 rounds to 42 and is dropped, while 42.6 rounds to 43 and is sent.
        /// </summary>
        private void NotifyAlgorithmProgress(ProgressStage stage, string message, double pctComplete, bool forceMessage)
        {
            if (pctComplete >= 100.0d) { pctComplete = 99.99d; }

            int pctRounded = (int)Math.Round(pctComplete, 0);
            if (forceMessage || pctRounded > m_lastReportedPct)
            {
                m_lastReportedPct = pctRounded;
                ProgressEventArgs e = new ProgressEventArgs(stage, message, pctRounded);
                EventHelper.FireEventSynchronously(m_progressEventHandler, this, e);
            }
        }

        /// <summary>
        /// Returns the type of the first MS-storage device row that BaseUtilities reports as an MS
        /// device. It returns NotFound when dataAccess is null or no row qualifies.
        /// </summary>
        private DeviceType MsDeviceType(IDataAccess dataAccess)
        {
            bool isMsDevice = false, isUvsDevice = false;
            if (dataAccess != null)
            {
                IBDAFileInformation fileInfo = dataAccess.FileInformation;
                System.Data.DataTable dt = fileInfo.GetDeviceTable(StoredDataType.MSStorage);
                foreach (DataRow dr in dt.Rows)
                {
                    DeviceType thisType = (DeviceType)dr["Type"];
                    BaseUtilities.GetDeviceTypeFlags(thisType, out isMsDevice, out isUvsDevice);
                    if (isMsDevice)
                    {
                        return thisType;
                    }
                }
            }
            return DeviceType.NotFound;
        }

        /// <summary>
        /// Loads compound results from the CEF file at CefPath and keeps only those whose mining
        /// algorithm is one of the six listed. The kept results are passed to
        /// ValidateAndFillMissingInformation to become targets.
        /// </summary>
        private List<FbfTarget> GetTargetsFromCef()
        {
            LwCefImportExport confFileReader = new LwCefImportExport();
            confFileReader.Import(m_fbfp.CefPath);
            IList<LwCpdResult> fullCpdResultList = confFileReader.CpdResultList;
            // Walking from the end lets RemoveAt drop entries without shifting the ones still to
            // be checked.
            for (int i = fullCpdResultList.Count - 1; i >= 0; i--)
            {
                CpdMiningAlgorithm algo = fullCpdResultList[i].CpdMiningAlgorithm;
                if (algo == CpdMiningAlgorithm.Hmp ||
                    algo == CpdMiningAlgorithm.Casmi ||
                    algo == CpdMiningAlgorithm.Structure ||
                    algo == CpdMiningAlgorithm.SimExplorer ||
                    algo == CpdMiningAlgorithm.FindByFormula ||
                    algo == CpdMiningAlgorithm.IntegratorFindByFormula)
                {
                    // leave it alone
                }
                else
                {
                    fullCpdResultList.RemoveAt(i);
                }
            }
            return ValidateAndFillMissingInformation(fullCpdResultList);
        }
    }
}
