/*
 * Scores how well each ion species of a target formula or mass appears in a spectrum, then pairs
 * positive- and negative-polarity hits of a target into merged compound hits.
 * SingleFindIonEvidence calls GetIonEvidence, which finds a key peak for each species and pulls
 * its isotope cluster. PadWithMissingPredictedPeaks aligns that cluster to the predicted isotopes,
 * and ConvertToIonSpeciesEvidence and LwComputeMsScores pass it to the shared score calculator
 * before OverallScore weights the results. MergePosNegHits matches hits across polarities by apex
 * distance and sums the two EICs once, at the first pairing. Settings come from m_fbfp throughout,
 * and the remaining helpers build progress text and one-row DataRows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Find a cpd that matches a formula in a chromatogram and mass spectrum.
    /// </summary>
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        /// <summary>
        /// Returns the half-width of the m/z window around a found m/z. In absolute mode the
        /// setting times the multiplier is divided by 1000, so a setting of 5 with multiplier 2
        /// gives 0.01. In relative mode it is parts per million of mzFound, so 5 at m/z 400 gives
        /// 0.002. double.Epsilon is added so a zero setting still yields a strictly positive width.
        /// </summary>
        private double GetAbsoluteMassTolerance(double mzFound, double absMzToleranceMultiplier)
        {
            double mzErrAve = 0;
            if (m_fbfp.UseAbsMassTolerance)
            {
                mzErrAve = absMzToleranceMultiplier * m_fbfp.AbsMassTolerance / 1000 + double.Epsilon;
            }
            else
            {
                mzErrAve = m_fbfp.RelMassTolerance * mzFound / 1000000 + double.Epsilon;
            }
            return mzErrAve;
        }

        /// <summary>
        /// Pulls the isotope cluster around the key peak from the spectrum. The cluster is
        /// predicted from the neutral formula when one is given and non-empty, and from the neutral
        /// mass otherwise.
        /// </summary>
        private ILwMsPeakList GetClusterForKeyPeak(IBDASpecData msSpectrum, ILwMsPeak keyPeak, string ionSpeciesString, 
            string tgtNeutralFormula, double tgtNeutralMass, LwMsUtilities msUtils)
        {
            if (tgtNeutralFormula != null && tgtNeutralFormula != String.Empty)
            {
                return msUtils.GetClusterForFormula(msSpectrum, keyPeak.CenterX, keyPeak.Height, ionSpeciesString, tgtNeutralFormula);
            }
            else
            {
                return msUtils.GetClusterForMass(msSpectrum, keyPeak.CenterX, keyPeak.Height, ionSpeciesString, tgtNeutralMass);
            }
        }

        /// <summary>
        /// True when at least one slot is non-null. An empty list, or one holding only null
        /// placeholders, gives false, and callers treat that as an empty cluster.
        /// </summary>
        private static bool ClusterHasNonNullValues(ILwMsPeakList observedCluster)
        {
            for (int i = 0; i < observedCluster.Count; i++)
            {
                if (observedCluster[i] != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the observed cluster so that slot i lines up with predicted isotope i, with
        /// null where the predicted isotope was not seen. Both lists are walked in ascending m/z.
        /// An observed peak fills a slot when it lies within 0.4 of the smallest predicted spacing
        /// from that prediction. Example: predictions 500.0, 501.0 and 502.0 give a window of ±0.4,
        /// and observed 500.01 and 502.02 yield [500.01, null, 502.02]. Observed peaks that fall
        /// between windows are dropped.
        /// </summary>
        private ILwMsPeakList PadWithMissingPredictedPeaks(ILwMsPeakList inList, List<SpectralPeak> predictedPeaks)
        {
            // With zero or one predicted peak there is no spacing to measure, so the cluster is
            // returned unaligned.
            if (predictedPeaks.Count <= 1)
            {
                return inList;
            }
            double minPredSpacing = double.MaxValue;
            int psIdx;
            double dist;
            // Finds the smallest gap between neighbouring predicted isotopes; the predictions are
            // expected in ascending order so that each gap is positive.
            for (psIdx = 1; psIdx < predictedPeaks.Count; psIdx++)
            {
                dist = predictedPeaks[psIdx].CentroidMZ - predictedPeaks[psIdx - 1].CentroidMZ;
                if (dist < minPredSpacing)
                {
                    minPredSpacing = dist;
                }
            }
            double loLimit = Math.Abs(0.4 * minPredSpacing);
            // The last observed entry is taken as the highest m/z. A prediction above it plus the
            // window ends the loop, so no trailing null slots are added. With an empty input, the
            // first prediction above 0.4 ends the loop at once and the result is empty.
            double highestInMz = 0;
            if (inList.Count > 0)
            {
                highestInMz = inList[inList.Count - 1].CenterX;
            }
            ILwMsPeakList returnList = new LwMsPeakList();
            int obsIdx = 0;
            for (int i = 0; i < predictedPeaks.Count; i++)
            {
                double predMz = predictedPeaks[i].CentroidMZ;
                if (predMz > highestInMz + loLimit)
                {
                    break;
                }
                // obsIdx carries over between predictions and is not advanced after a match. The
                // next prediction's window starts above the matched peak, so that peak falls to
                // the continue branch and cannot fill two slots.
                for ( ; obsIdx < inList.Count; obsIdx++)
                {
                    double obsMz = inList[obsIdx].CenterX;
                    if (obsMz < predMz - loLimit)
                    {
                        continue;
                    }
                    else if (obsMz <= predMz + loLimit)
                    {
                        returnList.Add(inList[obsIdx]);
                        break;
                    }
                    else // Observed mz is larger than allowed for padding
                    {
                        // The next observed peak lies past this prediction's window, so this
                        // isotope is marked missing and the observed peak is kept for a later
                        // prediction.
                        returnList.Add(null);
                        break;
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Builds the evidence record for one species. Each usable peak of the aligned cluster is
        /// tagged with the species and |z|, added to EvidencePeakList, and its height-weighted m/z
        /// error against the matching prediction is summed. SumWtdMzError divided by SumAbundance
        /// is then the height-weighted mean error. Example: heights 1000 and 500 with errors 0.002
        /// and -0.004 give sums of 1500 and 0.0, so the mean error is 0.
        /// </summary>
        private IonSpeciesEvidence ConvertToIonSpeciesEvidence(IonSpeciesTarget ionTgt, ILwMsPeakList observedCluster, ILwMsPeak keyPeak)
        {
            IonSpeciesEvidence ionEvidence = new IonSpeciesEvidence();
            ionEvidence.IonSpeciesTarget = ionTgt;
            try
            {
                ionEvidence.KeyPeak = keyPeak;

                List<SpectralPeak> predictedList = ionTgt.PredictedPeaks;
                // Parallel copy of the cluster as SpectralPeaks, in which a null slot becomes the
                // predicted m/z with zero height. Only the branch that has no predicted list
                // searches it.
                List<SpectralPeak> observedList = new List<SpectralPeak>();
                for (int o = 0; o < observedCluster.Count; o++)
                {
                    ILwMsPeak op = observedCluster[o];
                    if (op != null)
                    {
                        SpectralPeak obs = new SpectralPeak(op.CenterX, (float)op.Height);
                        observedList.Add(obs);
                    }
                    else if (o < predictedList.Count)
                    {
                        SpectralPeak obs = new SpectralPeak(predictedList[o].CentroidMZ, 0);
                        observedList.Add(obs);
                    }
                }

                // Slots past the end of the predicted list are ignored, so no more peaks are
                // scored than there are predicted isotopes.
                int cntOfObsPeaks = observedCluster.Count;
                if (predictedList != null && predictedList.Count < cntOfObsPeaks)
                {
                    cntOfObsPeaks = predictedList.Count;
                }
                int absZ = Math.Abs(ionTgt.Z);
                double totalWeight = 0;
                double totalResidual = 0;
                for (int i = 0; i < cntOfObsPeaks; i++)
                {
                    ILwMsPeak obsPeak = observedCluster[i];
                    // Null placeholders and negative heights are skipped and contribute neither
                    // evidence nor weight.
                    if (obsPeak != null && !(obsPeak.Height < 0))
                    {
                        obsPeak.Z = (short)absZ;
                        obsPeak.IonSpecies = ionTgt.SpeciesString;
                        ionEvidence.EvidencePeakList.Add(obsPeak);
                        if (predictedList != null)
                        {
                            double obsMz = obsPeak.CenterX;

                            bool foundPred;
                            // Matches against the nearest predicted isotope within 0.5/|z| m/z. An
                            // observed peak with no prediction that close adds nothing to the
                            // sums.
                            SpectralPeak closestPred = ClosestMatchingSpectralPeak(obsMz, absZ, predictedList, out foundPred);
                            if (foundPred)
                            {
                                double expMz = closestPred.CentroidMZ;
                                double wt = obsPeak.Height;
                                double err = obsMz - expMz;
                                totalWeight += wt;
                                totalResidual += wt * err;
                            }
                        }
                        else
                        {
                            // Without predictions, only the observed peak nearest to the species'
                            // lowest expected m/z contributes, and its error is measured against
                            // that m/z.
                            double expMz = ionTgt.LowestMz;
                            bool foundPred;
                            SpectralPeak closestPred = ClosestMatchingSpectralPeak(expMz, absZ, observedList, out foundPred);
                            if (foundPred)
                            {
                                double obsMz = closestPred.CentroidMZ;
                                if (obsMz == obsPeak.CenterX)
                                {
                                    double wt = obsPeak.Height;
                                    double err = obsMz - expMz;
                                    totalWeight += wt;
                                    totalResidual += (wt * err);
                                }
                            }
                        }
                    }
                }
                // When no peak contributed weight, SumAbundance and SumWtdMzError keep the values
                // the new evidence object started with.
                if (totalWeight > 0)
                {
                    ionEvidence.SumAbundance = totalWeight;
                    ionEvidence.SumWtdMzError = totalResidual;
                }
            }
            catch (Exception err)
            {
                string m = err.Message;
                throw;
            }
            return ionEvidence;
        }

        /// <summary>
        /// Forwards to LwComputeMsScores with the target's special-element flag and the species'
        /// predicted isotopes. The caller passes the evidence peak list here, not the raw aligned
        /// cluster.
        /// </summary>
        private void ComputeIonScores(FbfTarget tgt, IonSpeciesTarget ionTgt, 
            ILwMsPeakList observedPeaks, 
            ref IonSpeciesEvidence ionEvidence)
        {
            LwComputeMsScores(ionEvidence, tgt.HasSpecialElements, ionTgt.BaseMz, ionTgt.Z, ionTgt.PredictedPeaks, observedPeaks);
        }

        /// <summary>
        /// Returns the peak in peakList nearest to mz within 0.5 m/z divided by |z|: 0.25 for z =
        /// 2, and 0.5 when z is 0. On a tie the earlier peak wins because the test is strict. When
        /// no peak qualifies, peakFound is false and the returned value is a default-constructed
        /// SpectralPeak.
        /// </summary>
        private SpectralPeak ClosestMatchingSpectralPeak(double mz, int absZ, List<SpectralPeak> peakList, out bool peakFound)
        {
            peakFound = false;
            double bestDist = double.MaxValue;
            SpectralPeak answer = new SpectralPeak();
            double mzErrLimit = 0.5;
            if (absZ != 0)
            {
                mzErrLimit /= absZ;
            }
            foreach (SpectralPeak sp in peakList)
            {
                double dist = Math.Abs(mz - sp.CentroidMZ);
                if (dist < bestDist && dist <= mzErrLimit)
                {
                    bestDist = dist;
                    answer = sp;
                    peakFound = true;
                }
            }
            return answer;
        }

        /// <summary>
        /// All three scores start at 0 and stay 0 for a null or empty observed list, or when the
        /// calculator returns no match. The predicted peaks are wrapped as XY data, and the species
        /// string is parsed for its modifier. A positive modifier count passes the formula as an
        /// added neutral, a negative count as a subtracted neutral, and zero passes neither. The
        /// electron count is passed negated.
        /// </summary>
        private void ComputeMsScores(string ionSpeciesString, List<SpectralPeak> predictedPeaks, ILwMsPeakList observedPeaks,
            out double massScore, out double abundScore, out double spacingScore)
        {
            massScore = 0;
            abundScore = 0;
            spacingScore = 0;
            if (observedPeaks == null || observedPeaks.Count == 0)
            {
                return;
            }
            try
            {
                IMsXyData msData = new MsXyData(predictedPeaks);

                IIonSpeciesDetails ionDetails = SpeciesDefinition.Parse(ionSpeciesString);
                string addNeutralFormula = string.Empty;
                string subNeutralFormula = string.Empty;
                if (ionDetails.ModifierCount > 0)
                {
                    addNeutralFormula = ionDetails.ModifierFormula;
                }
                else if (ionDetails.ModifierCount < 0)
                {
                    subNeutralFormula = ionDetails.ModifierFormula;
                }
                int electronMods = -1 * ionDetails.ElectronCount;

                IAmrtMatch amMatch = m_scoreCalculator.CalculateAmMatchScores(observedPeaks, msData,
                    addNeutralFormula,
                    subNeutralFormula,
                    electronMods,
                    m_fbfp.MsIonGroupingParameters,
                    m_fbfp.ExpectedDeviationParameters,
                    m_fbfp.ScoreWeightingParameters);
                if (amMatch != null)
                {
                    massScore = amMatch.MassScore;
                    abundScore = amMatch.IonAbundanceScore;
                    spacingScore = amMatch.IonSpacingScore;
                }
            }
            catch (Exception err)
            {
                string m = err.Message;
                throw;
            }
        }

        private void LwComputeMsScores(IonSpeciesEvidence evidence, bool hasSpecialElements, 
            double mzToCheck, int z, 
            List<SpectralPeak> predictedPeaks, ILwMsPeakList observedPeaks)
        {
            double massScore;
            double abundScore;
            double spacingScore;

            string ionSpeciesString = evidence.IonSpeciesTarget.SpeciesString;
            ComputeMsScores(ionSpeciesString, predictedPeaks, observedPeaks, out massScore, out abundScore, out spacingScore);

            // Outside high-sensitivity mode, a target with special elements whose cluster has
            // three or more observed peaks but an abundance score under 0.25 has all three scores
            // zeroed. For example, an abundance score of 0.2 with 3 peaks zeroes them, while 0.2
            // with 2 peaks keeps them.
            if (!m_fbfp.HighSensitivityMode)
            {
                if (hasSpecialElements && observedPeaks.Count >= 3 && abundScore < 0.25)
                {
                    // Avoid faux positive hits (e.g., where the fragment is mainly noise)
                    abundScore = 0;
                    spacingScore = 0;
                    massScore = 0;
                }
            }
            evidence.MassScore = massScore;
            evidence.AbundScore = abundScore;
            evidence.SpacingScore = spacingScore;
        }

        /// <summary>
        /// Combines the stored scores using percentage weights from PsetIdScoring, each divided by
        /// 100. msScore is the weighted mean of mass, abundance and spacing. overallScore also
        /// folds in the RT score with its weight unless rtScore is NaN, in which case it equals
        /// msScore. Example: weights 100, 60 and 40 with scores 0.9, 0.8 and 0.7 give (0.9 + 0.48 +
        /// 0.28) / 2.0 = 0.83. Adding an RT weight of 100 with an RT score of 1.0 gives 2.66 / 3.0
        /// ≈ 0.887. If all weights are zero, both results are NaN.
        /// </summary>
        private void OverallScore(IonSpeciesEvidence evidence, double rtScore, out double msScore, out double overallScore)
        {
            double massScore = evidence.MassScore;
            double abundScore = evidence.AbundScore;
            double spacingScore = evidence.SpacingScore;
            bool hasMsScores = true;

            double massWt = m_fbfp.PsetIdScoring.MassScoreWeight / 100;
            double abundWt = 0;
            double spacingWt = 0;
            double rtWt = 0;
            double totWt = massWt;
            if (hasMsScores)
            {
                abundWt = m_fbfp.PsetIdScoring.AbundanceScoreWeight / 100;
                spacingWt = m_fbfp.PsetIdScoring.SpacingScoreWeight / 100;
                totWt += abundWt;
                totWt += spacingWt;
            }

            double totOverallSc = 0;
            totOverallSc += (massWt * massScore);
            totOverallSc += (abundWt * abundScore);
            totOverallSc += (spacingWt * spacingScore);
            msScore = totOverallSc / totWt;

            if (!double.IsNaN(rtScore))
            {
                rtWt = m_fbfp.PsetIdScoring.RetentionTimeScoreWeight / 100;
                totWt += rtWt;
                totOverallSc += (rtWt * rtScore);
            }
            overallScore = totOverallSc / totWt;
        }

        /// <summary>
        /// Scores the evidence against the target at tgtIdx. The MS-only score is stored on the
        /// evidence and the overall score in MatchScores under that index, so one evidence object
        /// can hold scores for several targets. Returns the overall score.
        /// </summary>
        private double ComputeOverallScore(ref IonSpeciesEvidence evidence, int tgtIdx, double rtMatchScore)
        {
            double totalMsScore;
            double overallScore;

            OverallScore(evidence, rtMatchScore, out totalMsScore, out overallScore);

            // Can have several cpd entries that merge due to sum formula (matching Fbf-2 implementation here)
            evidence.MsScore = totalMsScore;
            evidence.MatchScores[tgtIdx] = overallScore;

            double bestSumAbund = evidence.SumAbundance;
            if (double.IsNaN(evidence.SumAbundance) || bestSumAbund > evidence.SumAbundance)
            {
                evidence.SumAbundance = bestSumAbund;
            }
            return overallScore;
        }

        /// <summary>
        /// Returns 0 when either RT is NaN or RT scoring is off. Otherwise the calculator scores
        /// the two RTs using the configured RT error.
        /// </summary>
        private double RetentionTimeMatchScore(double observedRT, double expectedRT)
        {
            double rtScore = 0;
            if (double.IsNaN(expectedRT) || double.IsNaN(observedRT))   // Expected RT may be NaN or Infinity
            {
                return rtScore;
            }
            if (m_fbfp.ScoreUsingRt)
            {
                rtScore = m_scoreCalculator.CalculateRtMatchScore(observedRT, expectedRT, m_fbfp.PsetIdScoring.RetentionTimeError);
            }
            return rtScore;
        }

        /// <summary>
        /// Rebuilds tgt.MergedHits from the target's positive and negative hits. Each positive hit
        /// pairs with a negative hit whose EIC apex lies within a quarter of the positive peak's
        /// FWHM. For example, an FWHM of 0.2 gives a limit of 0.05, so apexes at 5.00 and 5.03
        /// pair. Paired hits go through ReallyMergeHits and unpaired ones through MergeOneHit.
        /// Error-flagged hits are reported alone only when ReportAllCpds or ManualCpdExtract is
        /// set.
        /// </summary>
        private void MergePosNegHits(FbfTarget tgt, ILwIntegrator chromPf, IFindPeaksParameters chromIfpp)
        {
            double mergedEicPeakWidthFactor = 0.25;
            // Resetting the merged state first keeps results of an earlier call from carrying over
            // into this one.
            tgt.MergedHits.Clear();
            tgt.MergedEic = null;
            tgt.MergedEicPeakList = null;
            foreach (FbfHitCandidate posHit in tgt.PosHits)
            {
                tgt.PosHitErrors.Add(posHit.Flags);
            }
            foreach (FbfHitCandidate negHit in tgt.NegHits)
            {
                tgt.NegHitErrors.Add(negHit.Flags);
            }

            // Working copies let matched hits be removed without changing tgt.PosHits or
            // tgt.NegHits.
            List<FbfHitCandidate> savePosHits = new List<FbfHitCandidate>(tgt.PosHits);
            List<FbfHitCandidate> saveNegHits = new List<FbfHitCandidate>(tgt.NegHits);

            // Associate positive and negative hits by retention time
            // Positive hits with errors are placed in the merged list unmerged
            for (int p = savePosHits.Count - 1; p >= 0; p--)
            {
                // Walking from the end keeps RemoveAt(p) from shifting entries not yet visited.
                FbfHitCandidate posHit = savePosHits[p];
                if (HasAnyError(posHit.Flags))
                {
                    if (m_fbfp.ReportAllCpds || m_fbfp.ManualCpdExtract)
                    {
                        tgt.MergedHits.Add(MergeOneHit(posHit, null));
                        savePosHits.RemoveAt(p);
                    }
                }
                else if (posHit.IonEvidenceList.Count == 0 && !m_fbfp.ManualCpdExtract)
                    continue;
                else
                {
                    // The match window is built from this peak's width, so a peak without a
                    // positive FWHM stops the merge with an exception.
                    ILwChromPeak posEicPeakToMatch = tgt.PosEicPeakList[posHit.EicPeakIdx];
                    if (posEicPeakToMatch == null && m_fbfp.ManualCpdExtract)
                        continue;
                    if (!posEicPeakToMatch.HasValue(LwPeakAttribute.HAS_FWHM) || posEicPeakToMatch.Fwhm <= 0)
                    {
                        throw new Exception("Can't merge a chromatogram peak without valid width");
                    }

                    int rtIdx = -1;
                    double maxDist = mergedEicPeakWidthFactor * posEicPeakToMatch.Fwhm;
                    // Negative hits are scanned from the end and the first one inside the window
                    // is taken, which need not be the nearest. Error-flagged or evidence-free
                    // negative hits are never paired.
                    for (int n = saveNegHits.Count - 1; n >= 0; n--)
                    {
                        FbfHitCandidate negHit = saveNegHits[n];
                        if (HasAnyError(negHit.Flags))
                            continue;
                        if (negHit.IonEvidenceList.Count == 0 && !m_fbfp.ManualCpdExtract)
                            continue;
                        ILwChromPeak negEicPeakToMatch = tgt.NegEicPeakList[negHit.EicPeakIdx];
                        if (negEicPeakToMatch == null && m_fbfp.ManualCpdExtract)
                            continue;
                        double dist = Math.Abs(posEicPeakToMatch.CenterX - negEicPeakToMatch.CenterX);
                        if (dist < maxDist)
                        {
                            rtIdx = n;
                            break;
                        }
                    }
                    if (rtIdx < 0)
                    {
                        tgt.MergedHits.Add(MergeOneHit(posHit, null));
                    }
                    else
                    {
                        FbfHitCandidate negHit = saveNegHits[rtIdx];
                        // Removing the paired negative hit means it can neither pair with a second
                        // positive hit nor be reported again alone below.
                        saveNegHits.RemoveAt(rtIdx);

                        // The summed EIC and its peak list are built only once per call, at the
                        // first pairing, and ReallyMergeHits reads that peak list.
                        if (tgt.MergedEic == null)
                        {
                            tgt.MergedEic = MergePosNegEics(tgt.PosEic, tgt.NegEic);
                            tgt.MergedEicPeakList = chromPf.FindChromPeaks(chromIfpp, tgt.MergedEic);
                        }
                        tgt.MergedHits.Add(ReallyMergeHits(tgt, posHit, negHit));
                    }
                    savePosHits.RemoveAt(p);
                }
            }

            // Now all hits that didn't match a pos hit because of error or non-match are put in the list
            foreach (FbfHitCandidate negHit in saveNegHits)
            {
                // Negative hits left unpaired are reported alone; error-flagged ones are reported
                // only in report-all or manual mode.
                if (HasAnyError(negHit.Flags) && !(m_fbfp.ReportAllCpds || m_fbfp.ManualCpdExtract))
                    continue;
                tgt.MergedHits.Add(MergeOneHit(null, negHit));
            }

            // If no hits were added, report an empty hit
            if (tgt.MergedHits.Count == 0 && m_fbfp.ReportAllCpds)
            {
                // When ReportAllCpds is set and the target ended with no hits, a placeholder hit
                // with neither side set is added. It takes the positive EIC when a positive peak
                // list exists, and the negative one otherwise.
                FbfMergedHitCandidate merge = new FbfMergedHitCandidate(m_fbfp.MatchScoreDigits);
                if (tgt.PosEicPeakList != null)
                {
                    merge.IonPolarity = IonPolarity.Positive;
                    tgt.MergedEic = tgt.PosEic;
                    tgt.MergedEicPeakList = tgt.PosEicPeakList;
                }
                else
                {
                    merge.IonPolarity = IonPolarity.Negative;
                    tgt.MergedEic = tgt.NegEic;
                    tgt.MergedEicPeakList = tgt.NegEicPeakList;
                }

                merge.NegHit = null;
                merge.PosHit = null;
                tgt.MergedHits.Add(merge);
            }

        }

        /// <summary>
        /// Averages the two apex RTs. It adopts the nearest peak of the summed EIC only when that
        /// peak spans the averaged RT and holds at least 80% of the combined pos+neg area. In that
        /// case the polarity is Mixed. Otherwise the hit with the higher best score decides the
        /// polarity, and ties go to positive.
        /// </summary>
        private FbfMergedHitCandidate ReallyMergeHits(FbfTarget tgt, FbfHitCandidate posHit, FbfHitCandidate negHit)     // Make a merged compound hit
        {
            FbfMergedHitCandidate merge = new FbfMergedHitCandidate(m_fbfp.MatchScoreDigits);
            merge.PosHit = posHit;
            merge.NegHit = negHit;

            // Compute average parameters
            ILwChromPeak negPk = tgt.NegEicPeakList[negHit.EicPeakIdx];
            ILwChromPeak posPk = tgt.PosEicPeakList[posHit.EicPeakIdx];

            // A side without best evidence scores 0, so two evidence-free hits resolve to
            // positive.
            double posScore = 0;
            double negScore = 0;
            IonSpeciesEvidence posIonEv = posHit.BestIonEvidence;
            IonSpeciesEvidence negIonEv = negHit.BestIonEvidence;
            if (posIonEv != null)
            {
                posScore = posIonEv.BestMatchScore;
            }
            if (negIonEv != null)
            {
                negScore = negIonEv.BestMatchScore;
            }
            double centerX = 0.5 * (posPk.CenterX + negPk.CenterX);

            // Example: a positive area of 1000 and a negative area of 600 need a merged peak of
            // area at least 1280 that also spans the averaged apex.
            double areaTol = 0.80 * (posPk.Area + negPk.Area);
            if (tgt.MergedEicPeakList != null && tgt.MergedEicPeakList.Count > 0)
            {
                ILwChromPeak mergedPk = tgt.MergedEicPeakList.ClosestPeak(centerX);
                if (mergedPk.StartX <= centerX && mergedPk.EndX >= centerX && mergedPk.Area >= areaTol)
                {
                    merge.MergedEicPeak = mergedPk;
                }
            }

            if (merge.MergedEicPeak != null)
            {
                merge.IonPolarity = IonPolarity.Mixed;
            }
            else if (posScore >= negScore)
            {
                merge.IonPolarity = IonPolarity.Positive;
                merge.MergedEicPeak = null;
            }
            else
            {
                merge.IonPolarity = IonPolarity.Negative;
                merge.MergedEicPeak = null;
            }
            return merge;
        }

        /// <summary>
        /// Wraps a single hit, and exactly one argument must be non-null. Two nulls raise
        /// ArgumentNullException and two hits raise NotSupportedException. The polarity follows
        /// whichever side is set.
        /// </summary>
        private FbfMergedHitCandidate MergeOneHit(FbfHitCandidate posHit, FbfHitCandidate negHit)
        {
            FbfMergedHitCandidate merge = new FbfMergedHitCandidate(m_fbfp.MatchScoreDigits);
            try
            {
                if (posHit == null && negHit == null)
                {
                    throw new ArgumentNullException("Cannot merge two null hits");
                }
                if (posHit != null && negHit != null)
                {
                    throw new NotSupportedException("Wrong function for two non-null hits");
                }
                if (negHit == null)
                {
                    merge.PosHit = posHit;
                    IonSpeciesEvidence posIonEvidence = posHit.BestIonEvidence;
                    merge.IonPolarity = IonPolarity.Positive;
                }
                else
                {
                    merge.NegHit = negHit;
                    IonSpeciesEvidence negIonEvidence = negHit.BestIonEvidence;
                    merge.IonPolarity = IonPolarity.Negative;
                }
            }
            catch (Exception err)
            {
                string m = err.Message;
                throw;
            }
            return merge;
        }

        /// <summary>
        /// Sums the two EICs only when both are BDAChromData. Any other combination, including a
        /// null input, returns null, which leaves MergedEic null.
        /// </summary>
        private IBDAChromData MergePosNegEics(IBDAChromData posEic, IBDAChromData negEic)
        {
            IBDAChromData mergedEic = null;
            BDAChromData posEic2 = posEic as BDAChromData;
            BDAChromData negEic2 = negEic as BDAChromData;
            if (posEic2 != null && negEic2 != null)
            {
                mergedEic = posEic2.Add(negEic2);
            }
            return mergedEic;
        }

        /// <summary>
        /// Clears chromatogram peaks other than the one at hitIdx. When trulyRemove is false they
        /// stay in the list with start and end indices of -1, so list positions used by
        /// EicPeakIdx-style lookups still line up. When trulyRemove is true they are removed. The
        /// peak at hitIdx also gets -1 limits when cpdHasHit is false. The backward walk keeps
        /// removals from shifting unvisited entries.
        /// </summary>
        private void RemoveNonHitChromPeaks(int hitIdx, bool trulyRemove, bool cpdHasHit, ref ILwChromPeakList pkList)
        {
            bool keepPointersSynced = !trulyRemove;    // Then giving -1 limits is prefered behavior
            for (int n = pkList.Count - 1; n >= 0; n--)
            {
                if (n == hitIdx && !cpdHasHit)
                {
                    ILwChromPeak posPk = pkList[n];
                    posPk.StartIndex = -1;
                    posPk.EndIndex = -1;
                }
                else if (n != hitIdx)
                {
                    if (keepPointersSynced)
                    {
                        ILwChromPeak pk = pkList[n];
                        pk.StartIndex = -1;
                        pk.EndIndex = -1;
                    }
                    else
                    {
                        pkList.RemoveAt(n);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the status text for one target, such as "Examining formula 3/10 : C6H12O6
        /// (glucose)" or "Examining mass 2/5 : 180.0634 Da". The compound name is appended only
        /// when non-empty, and an unlisted target type yields just "Examining ".
        /// </summary>
        private string MsExtractProgressMessage(FbfTarget target, int tgtCount, int tgtNumber)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Examining ");
            string tgtFormula = target.Formula;
            string tgtCpdName = target.CpdName;

            switch (target.TargetType)
            {
                case TargetType.NeutralFormula:
                case TargetType.AnionFormula:
                case TargetType.CationFormula:
                    sb.AppendFormat("formula {0}/{1} : {2}", tgtNumber, tgtCount, tgtFormula);
                    if (tgtCpdName != null && tgtCpdName.Length > 0)
                    {
                        sb.AppendFormat(" ({0})", tgtCpdName);
                    }
                    break;
                case TargetType.NeutralMass:
                    sb.AppendFormat("mass {0}/{1} : {2:F4} Da", tgtNumber, tgtCount, target.NeutralMass);
                    break;
                case TargetType.IonPattern:
                    sb.AppendFormat("ion target {0}/{1} : {2:F4} Da", tgtNumber, tgtCount, target.NeutralMass);
                    break;
                default:
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Creates a detached row of a fresh DataTable with one column per populated field of the
        /// compound result, each named by its ResultAttribute value. RT and mass become double
        /// columns when not NaN, and identifiers and the name become string columns when non-empty.
        /// Returns null when no field was set, so a returned row always has at least one column.
        /// </summary>
        private DataRow DataRowFromLwCpdResult(LwCpdResult cr)
        {
            DataTable returnTable = new DataTable();
            DataColumnCollection dcc = returnTable.Columns;
            DataRow dataRow = returnTable.NewRow();
            bool foundValue = false;

            if (!double.IsNaN(cr.RetentionTime))
            {
                string rtName = ResultAttribute.RetentionTime.ToString();
                dcc.Add(new DataColumn(rtName, typeof(double)));
                dataRow[rtName] = cr.RetentionTime;
                foundValue = true;
            }
            if (!double.IsNaN(cr.Mass))
            {
                string massName = ResultAttribute.Mass.ToString();
                dcc.Add(new DataColumn(massName, typeof(double)));
                dataRow[massName] = cr.Mass;
                foundValue = true;
            }

            if (!string.IsNullOrEmpty(cr.CasId))
            {
                string casIdName = ResultAttribute.CasId.ToString();
                dcc.Add(new DataColumn(casIdName, typeof(string)));
                dataRow[casIdName] = cr.CasId;
                foundValue = true;
            }
            if (!string.IsNullOrEmpty(cr.CompoundName))
            {
                string nameName = ResultAttribute.CompoundName.ToString();
                dcc.Add(new DataColumn(nameName, typeof(string)));
                dataRow[nameName] = cr.CompoundName;
                foundValue = true;
            }
            if (!string.IsNullOrEmpty(cr.HmpId))
            {
                string hmpIdName = ResultAttribute.HmpId.ToString();
                dcc.Add(new DataColumn(hmpIdName, typeof(string)));
                dataRow[hmpIdName] = cr.HmpId;
                foundValue = true;
            }
            if (!string.IsNullOrEmpty(cr.KeggId))
            {
                string keggIdName = ResultAttribute.KeggId.ToString();
                dcc.Add(new DataColumn(keggIdName, typeof(string)));
                dataRow[keggIdName] = cr.KeggId;
                foundValue = true;
            }
            if (!string.IsNullOrEmpty(cr.LipidId))
            {
                string lmpIdName = ResultAttribute.LipidId.ToString();
                dcc.Add(new DataColumn(lmpIdName, typeof(string)));
                dataRow[lmpIdName] = cr.LipidId;
                foundValue = true;
            }
            if (!string.IsNullOrEmpty(cr.MetlinId))
            {
                string metlinIdName = ResultAttribute.MetlinId.ToString();
                dcc.Add(new DataColumn(metlinIdName, typeof(string)));
                dataRow[metlinIdName] = cr.MetlinId;
                foundValue = true;
            }

            if (foundValue)
            {
                return dataRow;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the result has no database values; otherwise builds a detached one-row
        /// table with a column for each database field that is set. All columns are string-typed,
        /// so DbMass and DbRT are stored as text. String fields are added whenever non-null, even
        /// when empty. Unlike DataRowFromLwCpdResult, this can return a row with no columns.
        /// </summary>
        private DataRow DataRowFromDatabaseTgt(IFbfResult fbfResult)
        {
            if (!fbfResult.HasDbValues)
                return null;

            DataTable returnTable = new DataTable();
            DataColumnCollection dcc = returnTable.Columns;
            DataRow dataRow = returnTable.NewRow();

            if (!double.IsNaN(fbfResult.DbMass))
            {
                string massName = ResultAttribute.Mass.ToString();
                dcc.Add(new DataColumn(massName, typeof(string)));
                dataRow[massName] = fbfResult.DbMass;
            }
            if (!double.IsNaN(fbfResult.DbRT))
            {
                string rtName = ResultAttribute.RetentionTime.ToString();
                dcc.Add(new DataColumn(rtName, typeof(string)));
                dataRow[rtName] = fbfResult.DbRT;
            }
            if (fbfResult.DbCasId != null)
            {
                string strName = ResultAttribute.CasId.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbCasId;
            }
            if (fbfResult.DbCompoundName != null)
            {
                string strName = ResultAttribute.CompoundName.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbCompoundName;
            }
            if (fbfResult.DbDigestEnzyme != null)
            {
                string strName = ResultAttribute.DigestEnzyme.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbDigestEnzyme;
            }
            if (fbfResult.DbHmpId != null)
            {
                string strName = ResultAttribute.HmpId.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbHmpId;
            }
            if (fbfResult.DbKeggId != null)
            {
                string strName = ResultAttribute.KeggId.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbKeggId;
            }
            if (fbfResult.DbLinks != null)
            {
                string strName = ResultAttribute.Links.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbLinks;
            }
            if (fbfResult.DbLipidId != null)
            {
                string strName = ResultAttribute.LipidId.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbLipidId;
            }
            if (fbfResult.DbLocation != null)
            {
                string strName = ResultAttribute.Location.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbLocation;
            }
            if (fbfResult.DbMetlinId != null)
            {
                string strName = ResultAttribute.MetlinId.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbMetlinId;
            }
            if (fbfResult.DbModifications != null)
            {
                string strName = ResultAttribute.Modifications.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbModifications;
            }
            if (fbfResult.DbNotes != null)
            {
                string strName = ResultAttribute.Notes.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbNotes;
            }
            if (fbfResult.DbPredictedModifications != null)
            {
                string strName = ResultAttribute.PredictedModifications.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbPredictedModifications;
            }
            if (fbfResult.DbSequence != null)
            {
                string strName = ResultAttribute.Sequence.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbSequence;
            }
            if (fbfResult.DbSequenceName != null)
            {
                string strName = ResultAttribute.SequenceName.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbSequenceName;
            }
            if (fbfResult.DbSequenceType != null)
            {
                string strName = ResultAttribute.SequenceType.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbSequenceType;
            }
            if (fbfResult.DbStructure != null)
            {
                string strName = ResultAttribute.Structure.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbStructure;
            }
            if (fbfResult.DbSwissProtId != null)
            {
                string strName = ResultAttribute.SwissProtId.ToString();
                dcc.Add(new DataColumn(strName, typeof(string)));
                dataRow[strName] = fbfResult.DbSwissProtId;
            }
            return dataRow;
        }

        /// <summary>
        /// Looks for each ion species of the target in the spectrum: its key peak near the
        /// species' base m/z (with the wide tolerance when useAllowed is set), the isotope cluster
        /// around it, aligned to the predicted isotopes, and the mass, abundance and spacing
        /// scores of the cluster. A species with a single measured ion is flagged by the abundance
        /// its second isotope should have had. bestIonScore is the best MS score of the species
        /// found (-1 when none is found).
        /// </summary>
        private List<IonSpeciesEvidence> GetIonEvidence(bool useAllowed, IBDASpecData specData, FbfTarget tgt,
            List<IonSpeciesTarget> ionTgtList, LwMsUtilities msLwUtils, ref ILwMsPeakFinder pkFinder,
            out double bestIonScore, out bool atLeastOneHitFound)
        {
            // With no spectrum or no species list, the empty list is returned with bestIonScore -1
            // and atLeastOneHitFound false.
            List<IonSpeciesEvidence> evidenceList = new List<IonSpeciesEvidence>();
            bestIonScore = -1;
            atLeastOneHitFound = false;
            if (specData == null || ionTgtList == null)
            {
                return evidenceList;
            }
            foreach (IonSpeciesTarget ionTgt in ionTgtList)
            {
                // Flags are reset on each call, so the manual retry in SingleFindIonEvidence sees
                // only the flags from its own pass.
                ionTgt.Flags = FbfErrorFlag.NoFlags;
                ILwMsPeak keyPeak = GetKeyPeakForSpecies(specData, ionTgt, useAllowed, ref pkFinder);
                if (keyPeak == null)
                {
                    ionTgt.Flags |= FbfErrorFlag.ErrMsNoPeaks;
                    continue;
                }
                ILwMsPeakList cluster = GetClusterForKeyPeak(specData, keyPeak, ionTgt.SpeciesString,
                    tgt.Formula, tgt.NeutralMass, msLwUtils);
                // A missing key peak, an empty cluster, or a cluster that aligns to nothing flags
                // the species and skips it, so that species contributes no evidence.
                if (cluster == null || cluster.Count == 0 || !ClusterHasNonNullValues(cluster))
                {
                    ionTgt.Flags |= FbfErrorFlag.ErrMsEmptyCluster;
                    continue;
                }
                ILwMsPeakList aligned = PadWithMissingPredictedPeaks(cluster, ionTgt.PredictedPeaks);
                if (!ClusterHasNonNullValues(aligned))
                {
                    ionTgt.Flags |= FbfErrorFlag.ErrMsEmptyCluster;
                    continue;
                }

                LwMsPeakList observed = new LwMsPeakList();
                for (int i = 0; i < aligned.Count; i++)
                {
                    if (aligned[i] != null)
                    {
                        observed.Add(aligned[i]);
                    }
                }
                // With a single observed ion, the predicted second-isotope abundance grades the
                // flag. Above the reject threshold it is an error, above the warn threshold a
                // warning, and otherwise an informational flag only when flagSingleIons is set.
                // The species still receives evidence and scores.
                if (observed.Count == 1)
                {
                    double secondIonAbundance = ScaledSecondIonAbundance(observed, ionTgt.PredictedPeaks);
                    if (secondIonAbundance > m_fbfp.SingleIonRejectThreshold)
                    {
                        ionTgt.Flags |= FbfErrorFlag.ErrMsSingleIon;
                    }
                    else if (secondIonAbundance > m_fbfp.SingleIonWarnThreshold)
                    {
                        ionTgt.Flags |= FbfErrorFlag.WarnMsSingleIon;
                    }
                    else if (m_fbfp.flagSingleIons)
                    {
                        ionTgt.Flags |= FbfErrorFlag.InfoIonCountExcused;
                    }
                }

                IonSpeciesEvidence evidence = ConvertToIonSpeciesEvidence(ionTgt, aligned, keyPeak);
                ComputeIonScores(tgt, ionTgt, evidence.EvidencePeakList, ref evidence);
                double msScore;
                double overallScore;
                // A NaN RT keeps the retention-time term out, so overallScore equals msScore here
                // and only msScore is stored.
                OverallScore(evidence, double.NaN, out msScore, out overallScore);
                evidence.MsScore = msScore;
                evidenceList.Add(evidence);
                atLeastOneHitFound = true;
                if (msScore > bestIonScore)
                {
                    bestIonScore = msScore;
                }
            }
            return evidenceList;
        }

        /// <summary>
        /// Gathers ion evidence for one spectrum and ORs species flags into hitFlags, which the
        /// caller accumulates across calls. The first pass does not use the wide tolerance. In
        /// ManualCpdExtract mode, a pass that finds nothing is repeated with it. Returns the
        /// evidence list, which is empty when nothing was found.
        /// </summary>
        private List<IonSpeciesEvidence> SingleFindIonEvidence(IBDASpecData specData, FbfTarget tgt, List<IonSpeciesTarget> ionTgtList, LwMsUtilities msLwUtils,
            ref ILwMsPeakFinder pkFinder, ref FbfErrorFlag hitFlags, out double bestIonScore)
        {
            List<IonSpeciesEvidence> keyPeakIonEvidenceList = new List<IonSpeciesEvidence>();
            bestIonScore = -1;
            if (specData == null)
            {
                hitFlags |= FbfErrorFlag.ErrMsNoPeaks;
                return keyPeakIonEvidenceList;
            }
            bool useAllowed = false;
            bool atLeastOneHitFound = false;
            keyPeakIonEvidenceList = GetIonEvidence(useAllowed, specData, tgt, ionTgtList, msLwUtils, ref pkFinder, out bestIonScore, out atLeastOneHitFound);
            if (!atLeastOneHitFound && m_fbfp.ManualCpdExtract)    // Manual extract can use non-allowed species
            {
                useAllowed = true;
                keyPeakIonEvidenceList = GetIonEvidence(useAllowed, specData, tgt, ionTgtList, msLwUtils, ref pkFinder, out bestIonScore, out atLeastOneHitFound);
            }
            // With no evidence at all, every species' flags are ORed in, but the single-ion
            // warning is dropped from the result.
            if (!atLeastOneHitFound)
            {
                foreach (IonSpeciesTarget ionTgt in ionTgtList)
                {
                    hitFlags |= ionTgt.Flags;
                }
                hitFlags &= ~FbfErrorFlag.WarnMsSingleIon;
            }
            else
            {
                // Species reported as rejected by RemoveOverlappingSpecies are left out of the
                // flag checks below.
                List<string> rejectedSpectraList = RemoveOverlappingSpecies(ref keyPeakIonEvidenceList);

                // We did get keypeak evidence somewhere, but might not have been in the species we wanted-store the more informative one
                // This is complicated by other species' flags augmenting this cpd's hitFlags in the formula loop outside this function
                // For example: 2 ions in M+H can kill M+H or M-H2O errors in the M+Na match
                bool gotOneGoodEvidence = false;
                // gotOneGoodEvidence is set when a kept species has no warning, and hasJustSing
                // when one carries the single-ion warning. onlyBadEvidence is set when a kept
                // species has no error and carries neither the excused flag nor the single-ion
                // error.
                bool onlyBadEvidence = false;
                bool hasJustSing = false;
                foreach (IonSpeciesTarget ionTgt in ionTgtList)
                {
                    if (rejectedSpectraList.Contains(ionTgt.SpeciesString))    // Don't report on small overlapping ions
                        continue;
                    if (!HasAnyWarning(ionTgt.Flags))
                    {
                        gotOneGoodEvidence = true;
                    }
                    if ((ionTgt.Flags & FbfErrorFlag.WarnMsSingleIon) > 0)  // WarnMsSingleIon is all that has this flag
                    {
                        hasJustSing = true;
                    }
                    else if ((ionTgt.Flags & FbfErrorFlag.InfoIonCountExcused) == 0 &&
                        (ionTgt.Flags & FbfErrorFlag.ErrMsSingleIon) == 0 &&
                        !HasAnyError(ionTgt.Flags))
                    {
                        onlyBadEvidence = true;
                    }
                }
                // When no kept species is warning-free, the flags of kept species without errors
                // are added. If onlyBadEvidence is set, both single-ion flags are then cleared;
                // otherwise, if a single-ion warning was seen, it replaces the excused flag.
                if (!gotOneGoodEvidence)
                {
                    foreach (IonSpeciesTarget ionTgt in ionTgtList)
                    {
                        if (rejectedSpectraList.Contains(ionTgt.SpeciesString))    // Don't report on small overlapping ions
                            continue;
                        if (!HasAnyError(ionTgt.Flags))
                        {
                            hitFlags |= ionTgt.Flags;
                        }
                    }
                    // We only have bad evidence, lets make sure we say it is bad
                    if (onlyBadEvidence)
                    {
                        hitFlags &= ~FbfErrorFlag.WarnMsSingleIon;
                        hitFlags &= ~FbfErrorFlag.InfoIonCountExcused;  // Suppress warning that is not true
                    }
                    else if (hasJustSing)
                    {
                        hitFlags &= ~FbfErrorFlag.InfoIonCountExcused;  // Suppress warning that is not true
                        hitFlags |= FbfErrorFlag.WarnMsSingleIon;
                    }
                }
                else if (hasJustSing && !onlyBadEvidence)
                {
                    // Even with warning-free evidence present, the single-ion warning is still
                    // added when some species carried it and onlyBadEvidence was not set.
                    hitFlags |= FbfErrorFlag.WarnMsSingleIon;
                }
            }
            return keyPeakIonEvidenceList;
        }
    }
}
