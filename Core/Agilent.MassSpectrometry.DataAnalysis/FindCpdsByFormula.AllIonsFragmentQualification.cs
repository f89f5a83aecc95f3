/*
 * Qualifies a found compound's fragment ions and writes the outcome back onto the compound. Each
 * fragment is carried in a FragIonProcessInfo record, which the steps fill in and which collects
 * notes and an ionConfirmed flag. When there is a molecular-ion peak, QualifywithMolecularIon
 * passes each fragment's nearest peak through signal-to-noise, retention-time, overlap and
 * coelution-score checks in that order. The first failing check ends that fragment's run.
 * UpdateFragmentResultsWORefIon picks fragment peaks from pre-analyzed candidates closest to a
 * given RT, and the saturation helpers look at zero-abundance gaps between neighbouring peaks.
 * MakeFragResultListAndUpdateCpd turns the records into a new IFragAllIonsResultList, with
 * settings read from m_fbfp throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.DataAccess;
using System.Diagnostics;
using Agilent.MassSpectrometry.Threading;
using Agilent.MassSpectrometry.FileIdentification;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        /// <summary>
        /// Counts the fragments that pass every check against the compound EIC peak nearest the
        /// compound RT. It returns 0 for a null or empty list, when no anchor peak is found, or
        /// when the parent EIC has no points. A fragment's target peak, index, RT and height are
        /// stored before any check runs, so fragments that later fail still report the peak that
        /// was tested.
        /// </summary>
        private int QualifywithMolecularIon(List<FragIonProcessInfo> consolidatedfragIonList, IChromatogram cpdEIC, ICompound cpd)
        {
            int numIonHasConfirmed = 0;
            if (consolidatedfragIonList == null || consolidatedfragIonList.Count == 0 )
            {
                return numIonHasConfirmed;
            }

            IChromPeak anchorPk = null;
            IChromPeakList anchorPkList = cpdEIC.PeakList as IChromPeakList;
            // A result of -1 means the compound EIC has no usable peak, so no fragment can be
            // judged.
            int indexAnchorPk = FindPkCloseToRT(anchorPkList, cpd.RetentionTime);
            if (indexAnchorPk == -1)
            {
                return numIonHasConfirmed;
            }
            anchorPk = anchorPkList[indexAnchorPk] as IChromPeak;

            double[] parentXValues = null;
            float[] parentYValues = null;
            // The parent arrays are copied once here and reused for every fragment's coelution
            // score.
            GetXYArrayOfEIC(ref parentXValues, ref parentYValues, cpdEIC);
            if (parentXValues == null || parentYValues == null || parentXValues.Length == 0 || parentYValues.Length == 0)
            {
                return numIonHasConfirmed;
            }
            for (int i = 0; i < consolidatedfragIonList.Count(); i++)
            {
                IChromPeakList targetPkList = consolidatedfragIonList[i].chromPkList as IChromPeakList;
                if (targetPkList == null || targetPkList.Count == 0)
                    continue;

                // The fragment peak is matched to the anchor apex (CenterX), not to
                // cpd.RetentionTime, so the two peaks are compared directly.
                int indexTargetPk = FindPkCloseToRT(targetPkList, anchorPk.CenterX);
                if (indexTargetPk == -1)
                    continue;
                consolidatedfragIonList[i].targetPk = targetPkList[indexTargetPk] as IChromPeak;

                consolidatedfragIonList[i].targetPkIndex = indexTargetPk;
                consolidatedfragIonList[i].targetPkRT = consolidatedfragIonList[i].targetPk.CenterX;
                consolidatedfragIonList[i].height = consolidatedfragIonList[i].targetPk.Height;

                // The checks run in a fixed order and each one stops on failure. Because of this a
                // fragment's notes give only the first reason it failed, except the coelution
                // check, which may add two notes.
                if (!CheckSNRatio(consolidatedfragIonList[i]))
                    continue;
                if (!CheckRTDiff(consolidatedfragIonList[i], anchorPk.CenterX))
                    continue;
                if (!OverLapWithAnchorPeak(consolidatedfragIonList[i], anchorPk))
                    continue;

                // Only the anchor peak's StartX..EndX window is scored, and the score is kept on
                // the record even when the fragment fails.
                if (ConfirmByCoelutionScore(anchorPk.StartX, anchorPk.EndX, consolidatedfragIonList[i],
                    parentXValues, parentYValues, consolidatedfragIonList[i].fragCoreEic, anchorPk))
                {
                    numIonHasConfirmed++;
                }
            }
            return numIonHasConfirmed;
        }

        /// <summary>
        /// Records the peak's S/N whenever the peak has one, even when S/N is not required. When it
        /// is required, the fragment passes only if S/N is strictly greater than m_fbfp.SNRatio.
        /// The failure note is added only when signalToNoise is not NaN, so a failure with no S/N
        /// value adds no note.
        /// </summary>
        private bool CheckSNRatio(FragIonProcessInfo fragIon)
        {
            IChromPeak targetPk = fragIon.targetPk;

            if (targetPk.HasValue(ResultAttribute.SignalToNoise))
            {
                fragIon.signalToNoise = targetPk.SignalToNoise;
            }

            if (m_fbfp.IsSNRatioRequired)
            {
                if (targetPk.HasValue(ResultAttribute.SignalToNoise) && targetPk.SignalToNoise > m_fbfp.SNRatio)
                {
                    return true;
                }
                else
                {
                    if (!double.IsNaN(fragIon.signalToNoise))
                    {
                        fragIon.notes += BaseUtilities.GetResourceString("AllIons_NoteSNRatio");
                    }
                    fragIon.ionConfirmed = false;
                    return false;
                }        
            }
            return true;
        }

        /// <summary>
        /// Always stores the absolute RT gap, then fails only when the gap is larger than the
        /// tolerance; a gap equal to it passes. For example, with target 5.00, peak 5.08 and
        /// tolerance 0.05, the gap of 0.08 fails.
        /// </summary>
        private bool CheckRTDiff(FragIonProcessInfo fragIon, double targetRT)
        {
            fragIon.retentionTimeDiff = Math.Abs(targetRT - fragIon.targetPkRT);
            if (fragIon.retentionTimeDiff > m_fbfp.AllIonsRTDiffInCurrentSysUnit)
            {
                fragIon.notes += BaseUtilities.GetResourceString("AllIons_NoteRTTolerance");
                fragIon.ionConfirmed = false;
                return false; 
            }
            return true;
        }

        /// <summary>
        /// Peaks that only touch count as not overlapping, because the comparisons use &gt;= and
        /// &lt;=. For example, a target spanning 4.9–5.0 against an anchor starting at 5.0 fails,
        /// since EndX 5.0 &lt;= StartX 5.0.
        /// </summary>
        private bool OverLapWithAnchorPeak(FragIonProcessInfo fragIon, IChromPeak anchorPk)
        {
            if (fragIon.targetPk.StartX >= anchorPk.EndX || fragIon.targetPk.EndX <= anchorPk.StartX)
            {
                fragIon.notes += BaseUtilities.GetResourceString("AllIons_TargetPkNotCoelute");
                fragIon.ionConfirmed = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one candidate per peak of fragCoreEic, in peak-list order, so each candidate's
        /// pkIndex is its position in that list.
        /// </summary>
        private List<MZAndPeak> CreateMZPKList(FragIonProcessInfo fragIonInfo)
        {
            List<MZAndPeak> listMzPeak = new List<MZAndPeak>();
            IChromatogram eic = fragIonInfo.fragCoreEic;
            for (int i = 0; i < eic.PeakList.Count(); i++)
            {
                IChromPeak chromPk = eic.PeakList[i] as IChromPeak;
                MZAndPeak mzPeak = CreateMZPeak(fragIonInfo, i, chromPk);
                listMzPeak.Add(mzPeak);
            }
            return listMzPeak;
        }

        private MZAndPeak CreateMZPeak(FragIonProcessInfo fragIonInfo, int n, IChromPeak chromPk)
        {
            MZAndPeak mzPk = new MZAndPeak();
            mzPk.pk = chromPk;
            mzPk.eic = fragIonInfo.fragCoreEic;
            mzPk.pkIndex = n;
            mzPk.mz = fragIonInfo.mz;

            // The analysis runs when each candidate is created, so later selection only reads the
            // candidate's fields.
            PreAnalyzeTargetPeaks(mzPk);

            return mzPk;    
        }

        /// <summary>
        /// Copies the chosen candidate onto the fragment, including the candidate EIC's peak list,
        /// so that chromPkList and targetPkIndex stay consistent with each other. S/N is copied
        /// only when it is required and the peak has one.
        /// </summary>
        private void UpdateFragResultDetails(FragIonProcessInfo fragIon, MZAndPeak mzPk)
        {
            fragIon.targetPk = mzPk.pk;
            fragIon.targetPkRT = mzPk.pk.CenterX;
            fragIon.referenceIon = mzPk.bReferenceIon;
            fragIon.height = mzPk.pk.Height;
            fragIon.targetPkIndex = mzPk.pkIndex;
            fragIon.chromPkList = mzPk.eic.PeakList;

            if (m_fbfp.IsSNRatioRequired && mzPk.pk.HasValue(ResultAttribute.SignalToNoise))
            {
                fragIon.signalToNoise = mzPk.pk.SignalToNoise;
            }
        }

        /// <summary>
        /// For each fragment, keeps the candidates whose mz equals the fragment mz and whose height
        /// is above AbundanceCutoff, then takes the one nearest dbRT. Ties keep the earlier
        /// candidate because the comparison is a strict &lt;. For example, with candidates at 4.8
        /// and 5.3 and dbRT 5.0, the gaps are 0.2 and 0.3, so 4.8 is chosen.
        /// </summary>
        private void UpdateFragmentResultsWORefIon(List<MZAndPeak> originalMzPkList, List<FragIonProcessInfo> consolidatedfragIonList,
            double dbRT)
        {
            for (int i = 0; i < consolidatedfragIonList.Count; i++)
            {
                // The fragment is reset to unconfirmed first, and nothing in this method sets it
                // back to true.
                consolidatedfragIonList[i].ionConfirmed = false;
                // The m/z match is an exact double comparison. It works because each candidate's
                // mz was copied from a fragment record's mz in CreateMZPeak.
                List<MZAndPeak> mzListtargetPks = originalMzPkList.Where(item => item.mz == consolidatedfragIonList[i].mz && item.pk.Height > m_fbfp.AbundanceCutoff).ToList();
                 
                if (mzListtargetPks == null || mzListtargetPks.Count == 0)
                    continue;

                int maxIndex = -1;
                if (mzListtargetPks.Count == 1)
                {
                    maxIndex = 0;
                }
                else
                {
                    double distS = double.MaxValue;
                    for (int j = 0; j < mzListtargetPks.Count; j++)
                    {
                        if (Math.Abs(mzListtargetPks[j].pk.CenterX - dbRT) < distS)
                        {
                            distS = Math.Abs(mzListtargetPks[j].pk.CenterX - dbRT);
                            maxIndex = j;
                        }
                    }
                }

                UpdateFragResultDetails(consolidatedfragIonList[i], mzListtargetPks[maxIndex]);
                // These checks run only for the notes and fields they fill; their return values
                // are ignored.
                CheckRTDiff(consolidatedfragIonList[i], dbRT);
                CheckSNRatio(consolidatedfragIonList[i]);

                // Each quality note is added only while notes is still empty. At most one of
                // not-enough-points, split-peak or bad-symmetry is recorded, in that priority, and
                // only when the RT and S/N checks added nothing.
                if (mzListtargetPks[maxIndex].bNotEnoughPoints && consolidatedfragIonList[i].notes == string.Empty)
                {
                    consolidatedfragIonList[i].notes += BaseUtilities.GetResourceString("AllIons_NotEnoughDataPointForPeak");
                }
                if (mzListtargetPks[maxIndex].bSplitPeak && consolidatedfragIonList[i].notes == string.Empty)
                {
                    consolidatedfragIonList[i].notes += BaseUtilities.GetResourceString("AllIons_SplitPeak");
                }

                if (!mzListtargetPks[maxIndex].bGoodPkSymmetry && consolidatedfragIonList[i].notes == string.Empty)
                {
                    consolidatedfragIonList[i].notes += BaseUtilities.GetResourceString("AllIons_BadSymmetry");
                }
            }
        }

        /// <summary>
        /// Finds the collision energy or fragmentor voltage at which the fragment is strongest.
        /// With one configured value no spectra are read. The CE shortcut applies only to a QTOF
        /// with multiple CEs; every other case, including multiple CEs on another device, checks
        /// High_FVs instead.
        /// </summary>
        private void FindOptimalCEorFV(IFilterPropagator filterPropagator, FragIonProcessInfo IonInfo)
        {
            if (m_fbfp.bMultipleCEs && m_fbfp.DevType == DeviceType.QTOF)
            {
                if (m_fbfp.High_CEs.Length == 1)
                {
                    // We know already so no need to figure out
                    IonInfo.optimalCE = m_fbfp.High_CEs[0];
                    return;
                }
            }
            else
            {
                if (m_fbfp.High_FVs.Length == 1)
                {
                    // We know already so no need to figure out
                    IonInfo.optimalFV = m_fbfp.High_FVs[0];
                    return;
                }
            }
                        
            // Spectra are requested over the fragment core EIC, so only scans from that
            // chromatogram take part.
            IPSetExtractSpectrum pSetExtractTargetSpectr = filterPropagator.CreateSpectrumRequest(m_fbfp.DataAccess.DesiredMSStorageTypeToUse, IonInfo.fragCoreEic);
            // The CE range runs from the first to the last listed High_CEs entry.
            if (m_fbfp.High_CEs != null && m_fbfp.High_CEs.Length > 0)
                pSetExtractTargetSpectr.CollisionEnergy = new MinMaxRange(m_fbfp.High_CEs[0], m_fbfp.High_CEs[m_fbfp.High_CEs.Length - 1]);
            
            ISpectrum[] targetSpectra = m_fbfp.DataAccess.ReadSpectrum(pSetExtractTargetSpectr);

            // Here bMultipleCEs alone decides which field is filled, unlike the device check
            // above.
            if (m_fbfp.bMultipleCEs)
            {
                IonInfo.optimalCE = FindOptimalEnergyForFragIon(IonInfo.mz, targetSpectra, true);
            }
            else
            {
                IonInfo.optimalFV = FindOptimalEnergyForFragIon(IonInfo.mz, targetSpectra, false);
            }
        }

        /// <summary>
        /// The collision energy (or fragmentor voltage) of the spectrum in which the fragment m/z
        /// is most abundant, its abundance the largest point within three m/z tolerances of the
        /// m/z. NaN when no spectrum holds a point there.
        /// </summary>
        private double FindOptimalEnergyForFragIon(double mz, ISpectrum[] spectra, bool collisionEnergy)
        {
            double optimalEnergy = double.NaN;
            if (spectra == null)
            {
                return optimalEnergy;
            }
            // The window is three times the absolute tolerance at this m/z. For example, if the
            // tolerance is 0.002, points within ±0.006 count.
            double tolerance = 3.0 * GetAbsoluteMassTolerance(mz, 1.0);
            // Starting at 0 means a zero-abundance point never selects an energy. When two spectra
            // give equal abundance, the first one read wins because the test uses >.
            double bestAbundance = 0.0;
            foreach (ISpectrum spectrum in spectra)
            {
                IMassSpectrum massSpectrum = spectrum as IMassSpectrum;
                IFXArrayStore store = spectrum == null ? null : spectrum.XYStore as IFXArrayStore;
                if (massSpectrum == null || store == null)
                {
                    continue;
                }
                double[] xArray = store.GetXArray();
                float[] yArray = store.GetYArray();
                // The loop is bounded by the shorter of the two arrays, so mismatched stores do
                // not read past either array.
                for (int i = 0; i < xArray.Length && i < yArray.Length; i++)
                {
                    if (Math.Abs(xArray[i] - mz) <= tolerance && yArray[i] > bestAbundance)
                    {
                        bestAbundance = yArray[i];
                        IMSDetails details = massSpectrum.Description.MSDetails;
                        optimalEnergy = collisionEnergy ? details.CollisionEnergy : details.FragmentorVoltage;
                    }
                }
            }
            return optimalEnergy;
        }

        /// <summary>
        /// A ';' separator is added only when a flag string already exists. For example, "A" plus
        /// "B" gives "A;B", and null plus "B" gives "B".
        /// </summary>
        private static void AppendToCpdTgtFlag(ICompound cpd, String flag)
        {
            if (cpd.TgtFlagString != null && cpd.TgtFlagString.Length > 0)
            {
                cpd.TgtFlagString = string.Concat(cpd.TgtFlagString, ";");            
            }
            cpd.TgtFlagString = string.Concat(cpd.TgtFlagString, flag);
        }

        /// <summary>
        /// Decides saturation in two stages. CheckPeakSaturation first screens the target peak and
        /// its nearest neighbour. If it passes, a wider single-m/z EIC is extracted and integrated
        /// again. One peak inside the combined RT range means saturated. Two peaks mean saturated
        /// when fewer zero points now separate them, or when the gap no longer sits directly
        /// against both apexes. Zero or more than two peaks mean not saturated.
        /// </summary>
        private bool IsPeakSaturated(ILwIntegrator chromPf, ICompound cpd, double mz, 
            IBDAMultiEicParameters multiEicParms, IBDAChromData bdaChrom, ILwChromPeakList lwChromPkList, int lwTargetPkIndex)
        {
            int numZeroAbundancePoints = 0;
            bool bSaturated = false;

            double rtRangeStart = 0;
            double rtRangeEnd = 0;
            bool bCheckSaturation = CheckPeakSaturation(lwChromPkList, lwTargetPkIndex, bdaChrom, out rtRangeStart, out rtRangeEnd, out numZeroAbundancePoints);
            if (bCheckSaturation == false)
            {
                return bSaturated;
            }

            // multiEicParms is changed in place: it is cut down to its first entry and its widths
            // are enlarged. The caller's object keeps these changes after the method returns.
            if (multiEicParms.EicRtMzList.Count() > 1)
                multiEicParms.EicRtMzList.RemoveRange(1, (multiEicParms.EicRtMzList.Count() - 1));
            if (multiEicParms.EicRtMzList.Count() == 1)
            {
                multiEicParms.EicRtMzList[0].MzList = new List<double>() { mz };
                // The extraction window is widened by 0.00005 m/z per side, or by 50 ppm,
                // depending on the expansion mode.
                if (multiEicParms.MzExpansionMode == SingleMzExpansionMode.Symmetric)
                    multiEicParms.SingleMzExpansionWidth = multiEicParms.SingleMzExpansionWidth + 0.00005;
                else if (multiEicParms.MzExpansionMode == SingleMzExpansionMode.PartsPerMillion)
                    multiEicParms.SinglePpmExpansionWidth = multiEicParms.SinglePpmExpansionWidth + 50;
                else if (multiEicParms.MzExpansionMode == SingleMzExpansionMode.Asymmetric)
                {
                    multiEicParms.AsymmetricMzWidthLow = multiEicParms.AsymmetricMzWidthLow + 0.00005;
                    multiEicParms.AsymmetricMzWidthHigh = multiEicParms.AsymmetricMzWidthHigh + 0.00005;
                }

                IBDAChromData[] newchrom = m_fbfp.DataAccess.BaseDataAccess.GetMultipleEicChromatograms(multiEicParms);
                if (newchrom != null && newchrom.Count() > 0)
                {
                    ILwChromPeakList lwChromPks =
                            chromPf.FindChromPeaks(m_fbfp.IntegratorParameters, (ILwXyData)newchrom[0]);


                    // Only peaks whose apex lies strictly inside the range covering both original
                    // peaks are counted.
                    List<ILwChromPeak> lPkWithinsaturationRange = lwChromPks.Peaks.Where(x => x.CenterX > rtRangeStart && x.CenterX < rtRangeEnd).ToList();

                    if (lPkWithinsaturationRange.Count() == 1)
                    {
                        bSaturated = true;
                    }
                    if (lPkWithinsaturationRange.Count() == 2)
                    {
                        ILwChromPeak peak1 = lPkWithinsaturationRange[0];
                        ILwChromPeak peak2 = lPkWithinsaturationRange[1];
             
                        List<int> indicesBetweenTwoPeaks = FindZeroAbundPointInChromBetweenRT(newchrom[0], peak1.CenterX, peak2.CenterX);
                        // Fewer zero points than in the original EIC means the widened extraction
                        // partly filled the gap.
                        if (indicesBetweenTwoPeaks.Count() < numZeroAbundancePoints)
                        {
                            bSaturated = true;
                        }
                        else
                        {
                            bool bIsPeak1Desending = IsSharpDescendPeak(newchrom[0], peak1.CenterX, indicesBetweenTwoPeaks);
                            bool bIsPeak2Ascending = IsSharpAscendPeak(newchrom[0], peak2.CenterX, indicesBetweenTwoPeaks);
                            if ((!bIsPeak2Ascending) || (!bIsPeak1Desending))
                            {
                                bSaturated = true;
                            }
                        }
                    }
                }
            }
            return bSaturated;
        }

        /// <summary>
        /// Picks the target's nearest neighbouring peak; on equal distances the previous peak is
        /// chosen. It then finds the zero-abundance points strictly between the two apexes. It
        /// returns true only when either peak is above the chromatogram's AbundanceLimit and the
        /// zero run begins right after the earlier apex and ends right before the later one. For
        /// example, apexes at indices 10 and 14 with zeros at 11, 12 and 13 qualify.
        /// </summary>
        private bool CheckPeakSaturation(ILwChromPeakList lwChromPkList, int lwTargetPkIndex, IBDAChromData bdaChrom,
            out double rtRangeStart, out double rtRangeEnd, out int numZeroAbundancePoints)
        {
            rtRangeStart = 0;
            rtRangeEnd = 0;
            numZeroAbundancePoints = 0;
            bool bAbundanceHighThreshold = false;

            bool bIsPeakDesending = false;
            bool bIsPeakAscending = false;

            if (lwChromPkList == null || lwChromPkList.Count < lwTargetPkIndex ||
                bdaChrom == null)
            {
                // A null peak list or chromatogram throws instead of returning false.
                throw new ArgumentNullException("one of the input parameters to function CheckPeakSaturation(..) is null");
            }

            double abundanceLimit = bdaChrom.AbundanceLimit;
            ILwChromPeak targetpk = lwChromPkList[lwTargetPkIndex];
            if (targetpk.Height > abundanceLimit)
            {
                bAbundanceHighThreshold = true;
            }

            // Find previous peak
            ILwChromPeak previousPk = null;
            ILwChromPeak nextPk = null;
            if (lwTargetPkIndex - 1 >= 0)
            {
                previousPk = lwChromPkList[lwTargetPkIndex - 1];
            }
            if (lwTargetPkIndex + 1 < lwChromPkList.Count)
            {
                nextPk = lwChromPkList[lwTargetPkIndex + 1];     
            }
            double anotherPeakCenterX = 0;
            ILwChromPeak anotherPeak = null;
            if (previousPk != null && targetpk != null && nextPk != null)
            {
                double dist1 = targetpk.CenterX - previousPk.CenterX;
                double dist2 = nextPk.CenterX - targetpk.CenterX ;

                if (dist1 <= dist2)
                {
                    anotherPeakCenterX = previousPk.CenterX;
                    anotherPeak = previousPk;
                }
                else if (dist1 >= dist2)
                {
                    anotherPeakCenterX = nextPk.CenterX;
                    anotherPeak = nextPk;
                }           
            }
            else if (previousPk != null && targetpk != null)
            {
                anotherPeakCenterX = previousPk.CenterX;
                anotherPeak = previousPk;
            }
            else if (nextPk != null && targetpk != null)
            {
                anotherPeakCenterX = nextPk.CenterX;
                anotherPeak = nextPk;
            }
            // A neighbour whose CenterX is exactly 0 is treated the same as having no neighbour.
            if (anotherPeakCenterX == 0)
            {
                return false;
            }

            if (anotherPeak.Height > abundanceLimit)
            {
                bAbundanceHighThreshold = true;
            }

            // Find zero points 
            // Sometimes there are a run of zero abundance points.  We will take the FIRST one (earliest zero abundance point)
            List<int> indicesBetweenTwoPeaks = FindZeroAbundPointInChromBetweenRT(bdaChrom, targetpk.CenterX, anotherPeakCenterX);
            // The zero-point count is also handed back to the caller, which compares it with the
            // count in the widened EIC.
            numZeroAbundancePoints = indicesBetweenTwoPeaks.Count();
            if (numZeroAbundancePoints == 0)
            {
                return false;
            }
            // The range always runs from the earlier peak's StartX to the later peak's EndX,
            // whichever side the neighbour is on.
            if (anotherPeakCenterX <= targetpk.CenterX)
            {
                bIsPeakDesending = IsSharpDescendPeak(bdaChrom, anotherPeakCenterX, indicesBetweenTwoPeaks);
                bIsPeakAscending = IsSharpAscendPeak(bdaChrom, targetpk.CenterX, indicesBetweenTwoPeaks);
                rtRangeStart = anotherPeak.StartX;
                rtRangeEnd = targetpk.EndX;

            }
            else
            {
                bIsPeakDesending = IsSharpDescendPeak(bdaChrom, targetpk.CenterX, indicesBetweenTwoPeaks);
                bIsPeakAscending = IsSharpAscendPeak(bdaChrom, anotherPeakCenterX, indicesBetweenTwoPeaks);
                rtRangeStart = targetpk.StartX;
                rtRangeEnd = anotherPeak.EndX;

            }
            if (bAbundanceHighThreshold)
            {
                if (bIsPeakAscending)
                {
                    if (bIsPeakDesending)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first sample whose X equals pkRT exactly. It is true when the last zero point
        /// comes immediately before that sample, meaning the peak rises straight out of the gap.
        /// pkRT must be a sampled X value for any match.
        /// </summary>
        private bool IsSharpAscendPeak(IBDAChromData bdaChrom, double pkRT, List<int> indicesBetweenTwoPeaks)
        {
            if (bdaChrom == null || indicesBetweenTwoPeaks == null || indicesBetweenTwoPeaks.Count() == 0)
            {
                return false;
            }
            int count = indicesBetweenTwoPeaks.Count();
            var lAllIndices = bdaChrom.XArray.Select((value, index) => new { value, index })
                                             .Where(x => x.value == pkRT)
                                             .Select(x => x.index).ToList();
            if (lAllIndices != null && lAllIndices.Count() > 0 &&
                indicesBetweenTwoPeaks[count- 1] + 1 == lAllIndices[0])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors IsSharpAscendPeak: it is true when the first zero point comes immediately after
        /// the apex sample. It has no empty-list guard. The callers here reach it only after at
        /// least one zero point has been found.
        /// </summary>
        private bool IsSharpDescendPeak(IBDAChromData bdaChrom, double pkRT, List<int> indicesBetweenTwoPeaks)
        {
            var lAllIndices = bdaChrom.XArray.Select((value, index) => new { value, index })
                                             .Where(x => x.value == pkRT)
                                             .Select(x => x.index).ToList();
            if (lAllIndices != null && lAllIndices.Count() > 0 &&
                lAllIndices[0] + 1 == indicesBetweenTwoPeaks[0])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the indices of zero-abundance points whose RT lies strictly between the two RTs,
        /// in either order, in ascending index order. Equal RTs or a chromatogram with no zeros
        /// give an empty list.
        /// </summary>
        private List<int> FindZeroAbundPointInChromBetweenRT(IBDAChromData bdaChrom, double rtPoint1, double rtPoint2)
        {
            List<int> lZeroPtBetweenTwoPeaks = new List<int>();
            if (rtPoint1 == rtPoint2)
                return lZeroPtBetweenTwoPeaks;

            float[] arrayAbun = bdaChrom.YArray;

            List<int> allZeroPoint = arrayAbun.Select((value, index) => new { value, index })
                                             .Where(x => x.value == 0)
                                             .Select(x => x.index).ToList();
            if (allZeroPoint == null || allZeroPoint.Count() == 0)
                return lZeroPtBetweenTwoPeaks;

            double[] arrayRT = bdaChrom.XArray;
            if (rtPoint1 < rtPoint2)
            {
                lZeroPtBetweenTwoPeaks = allZeroPoint.Where(x => arrayRT[x] > rtPoint1 && arrayRT[x] < rtPoint2).ToList();
            }
            else
            {
                lZeroPtBetweenTwoPeaks = allZeroPoint.Where(x => arrayRT[x] > rtPoint2 && arrayRT[x] < rtPoint1).ToList();
            }

            return lZeroPtBetweenTwoPeaks;
        }

        /// <summary>
        /// True only when a molecular ion exists and either it is mandatory or the data is All
        /// Ions. For example, an optional ion with bAllIonsData false gives false.
        /// </summary>
        private bool UseMolecularIon(bool bHasMolecularIon)
        {
            return (!m_fbfp.bMolecularIonOptional && bHasMolecularIon == true) ||
                (m_fbfp.bMolecularIonOptional && bHasMolecularIon == true && m_fbfp.bAllIonsData);
        }
        
        /// <summary>
        /// A compound is a hit when it has a summary formula and is not flagged Flunked. A missing
        /// severity value counts as not flunked.
        /// </summary>
        private bool IsFbFFoundHit(ICompound cpd)
        {
            if (!cpd.HasValue(ResultAttribute.SummaryMolecularFormula) || 
                (cpd.HasValue(ResultAttribute.TgtFlagSeverity) && cpd.TgtFlagSeverity == TgtFlagSeverity.Flunked))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The score is stored on the record before filtering so that it is reported even when the
        /// fragment is rejected.
        /// </summary>
        private bool ConfirmByCoelutionScore(double startPoint, double endPoint, FragIonProcessInfo fragIonProcessInfo,
            double[] parentXValues, float[] parentYValues, IChromatogram fragIonCoreEic, IChromPeak targetPk)
        {
            bool success = false;
            fragIonProcessInfo.coelutionScore = ComputeCoelutionScore(startPoint, endPoint, parentXValues, parentYValues,
                fragIonCoreEic);
            
            success = FilterWithCoelutionScore(fragIonProcessInfo);

            return success;
        }

        private bool FilterWithCoelutionScore(FragIonProcessInfo fragIonProcessInfo)
        {            
            // A NaN score fails with two notes, the generic low-score note plus the NaN note. A
            // numeric score passes when it is at least m_fbfp.CoelutionScore.
            if (double.IsNaN(fragIonProcessInfo.coelutionScore) || fragIonProcessInfo.coelutionScore < m_fbfp.CoelutionScore)
            {
                fragIonProcessInfo.notes += BaseUtilities.GetResourceString("AllIons_noteCoelutionScore");
                if (double.IsNaN(fragIonProcessInfo.coelutionScore))
                {
                    fragIonProcessInfo.notes += BaseUtilities.GetResourceString("AllIons_CoelutionScoreNAN");
                }
                fragIonProcessInfo.ionConfirmed = false;
                return false;
            }
            fragIonProcessInfo.ionConfirmed = true;

            // The confirmed note is left out only for a reference ion in EI data.
            if (!fragIonProcessInfo.referenceIon || !m_fbfp.bEIData)
            {
                fragIonProcessInfo.notes += BaseUtilities.GetResourceString("AllIons_Confirmed");
            }
            return true;
        }

        /// <summary>
        /// Scores the fragment EIC against the parent over [startPoint, endPoint]. When weighting
        /// is on, both Y arrays are smoothed with a Hamming window first. The parent is smoothed
        /// again for every fragment because the smoothed copy is not kept.
        /// </summary>
        private double ComputeCoelutionScore(double startPoint, double endPoint, double[] parentXValues, float[] parentYValues,
            IChromatogram fragIonCoreEic)
        {
            double coelutionScore = 0.0; double[] cloneXValues = null; float[] cloneYValues = null;
            GetXYArrayOfEIC(ref cloneXValues, ref cloneYValues, fragIonCoreEic);

            if (S_WeightingFragIonAbundance)
            {
                float[] smoothCloneYValues = FilterYArrayWithHammingWindow(cloneYValues);
                float[] smoothParentYValues = FilterYArrayWithHammingWindow(parentYValues);
                coelutionScore = MsUtils.ComputeColecutionScore(parentXValues, smoothParentYValues, cloneXValues,
                    smoothCloneYValues, startPoint, endPoint);
            }
            else
            {
                coelutionScore = MsUtils.ComputeColecutionScore(parentXValues, parentYValues, cloneXValues,
                    cloneYValues, startPoint, endPoint);
            }
            return coelutionScore;
        }

        /// <summary>
        /// Estimates a target RT from the first consolidated fragment only, so the list must not be
        /// empty. It returns 0 when the extraction is empty or all zero, when no peaks are found,
        /// or when the chosen index is rejected.
        /// </summary>
        private double FindPseudoTargetRT(ILwIntegrator chromPf, ref IBDAMultiEicParameters multiEicParms, List<FragIonProcessInfo> consolidatedfragIonList)
        {
            double pseudoTgtRT = 0;

            List<FragIonProcessInfo> fragListforPseudoTarget = new List<FragIonProcessInfo>();
            fragListforPseudoTarget.Add(consolidatedfragIonList[0]);                        

            // Modify the ms range for extract target chromatograms.
            UpdateFragEicParamWOMolecularInfo(ref multiEicParms, fragListforPseudoTarget, 0);
            IBDAChromData[] targetChroms = m_fbfp.DataAccess.BaseDataAccess.GetMultipleEicChromatograms(multiEicParms);
            // Check for Zero abundance points and ignore EIC
            if (targetChroms.Length == 0 || targetChroms[0] == null || !ChromHasNonZeroAbaundance(targetChroms[0]))
                return pseudoTgtRT;

            ILwChromPeakList lwChromPks =
                    chromPf.FindChromPeaks(m_fbfp.IntegratorParameters, (ILwXyData)targetChroms[0]);
            if (lwChromPks.Count == 0)
            {
                return pseudoTgtRT;
            }
            IChromPeakList hwChromPks = LwIntegratorGeneral.ConvertToHwChromPeakList(lwChromPks);

            // If multiple peaks found, The target RT is that of the peak that has the highest apex abundance within MS/MS RT search tolerance (default = 0.05 min). 
            List<int> maxAbunPkList = null;
            // The largest peak is ranked by height when the integrator filters on height,
            // otherwise by area abundance.
            if (m_fbfp.IntegratorParameters.PeakFilterParameters.FilterOnHeight)
            {
                maxAbunPkList = hwChromPks.PeaksWithLargestValue(ResultAttribute.Height, 1);
            }
            else
            {
                maxAbunPkList = hwChromPks.PeaksWithLargestValue(ResultAttribute.Abundance, 1);
            }

            // The returned entry is used as one-based: the entry minus one indexes the peak list,
            // and 0 and Count+1 are rejected.
            if (maxAbunPkList[0] != 0 && maxAbunPkList[0]-1 != hwChromPks.Count)
            {
                pseudoTgtRT = hwChromPks[maxAbunPkList[0] - 1].CenterX;
            }
            return pseudoTgtRT;
        }

        /// <summary>
        /// Only fragments with an abundance list count as processed. All others are marked
        /// unconfirmed and left out of FragIonProcessInfo, while TotalConsolidatedFragIons still
        /// counts every fragment.
        /// </summary>
        private void UpdateCpdFragDetails(List<FragIonProcessInfo> consolidatedfragIonList, ICpdFragmentDetails cpdFragDetails)
        {
            // Process the updated Targetpeak Information that was collected in this process
            var listProcessedFragInfo = from item in consolidatedfragIonList
                                        where item.abundanceList != null
                                        select item;

            var processedListFragInfo = listProcessedFragInfo.ToList();
            
            var unProcessedfragInfo = consolidatedfragIonList.Except(processedListFragInfo);
            foreach (FragIonProcessInfo fragInfo in unProcessedfragInfo)
            {
                fragInfo.ionConfirmed = false;
            }
            cpdFragDetails.FragIonProcessInfo = processedListFragInfo.ToArray(); ;
            cpdFragDetails.TotalConsolidatedFragIons= consolidatedfragIonList.Count();
        }

        /// <summary>
        /// Builds a fresh fragment result list for the compound. An existing list is cleared and
        /// removed only when it has entries. Values that are still NaN are left unset on the
        /// output. The parent name fills both FragIonParentCpdName and DbCpdName.
        /// </summary>
        private IFragAllIonsResultList MakeFragResultListAndUpdateCpd(ICompound cpd,  List<FragIonProcessInfo> consolidatedfragIonList, 
            int numIonHasConfirmed, double avgScoreFrag)
        {
            IFragAllIonsResultList fragAllIonResList = cpd.ResultList.ResultOfType(typeof(IFragAllIonsResultList)) as IFragAllIonsResultList;

            if (fragAllIonResList != null && fragAllIonResList.Count > 0)
            {
                fragAllIonResList.Clear();
                cpd.ResultList.Remove(fragAllIonResList);
            }
            fragAllIonResList = new FragAllIonsResultList();
            fragAllIonResList.AvgFragCoelutionScore = avgScoreFrag;
            
            // Construct FragmentIon Results
            foreach(FragIonProcessInfo fragInfo in consolidatedfragIonList)
            {
                IFragmentIonInfo fragIonInfo = new FragmentIonInfo();

                fragIonInfo.MZ = fragInfo.mz;
                if (!double.IsNaN(fragInfo.height))
                {
                    fragIonInfo.Height = fragInfo.height;
                }
                if (!double.IsNaN(fragInfo.targetPkRT))
                {
                    fragIonInfo.RetentionTime = fragInfo.targetPkRT;
                }
                if (!double.IsNaN(fragInfo.retentionTimeDiff))
                {
                    fragIonInfo.RetentionTimeDiff = fragInfo.retentionTimeDiff;
                }             
                if (!double.IsNaN(fragInfo.signalToNoise))
                {
                    fragIonInfo.SignalToNoise = fragInfo.signalToNoise;
                }
                if (!double.IsNaN(fragInfo.optimalCE))
                {
                    fragIonInfo.CollisionEnergy = fragInfo.optimalCE;
                }
                if (!double.IsNaN(fragInfo.optimalFV))
                {
                    fragIonInfo.FragmentorVoltage = fragInfo.optimalFV;
                }
                if (!double.IsNaN(fragInfo.coelutionScore))
                {
                    fragIonInfo.CoeultionScore = fragInfo.coelutionScore;
                }

                fragIonInfo.FragmentIonsNotes = fragInfo.notes;
                fragIonInfo.IonConfirmed = fragInfo.ionConfirmed;
                fragIonInfo.FragIonParentCpdName = fragInfo.parentCpdName;
                fragIonInfo.FragIonSource = fragInfo.fragIonSource;
                fragIonInfo.DbCpdName = fragInfo.parentCpdName;
                fragAllIonResList.Add(fragIonInfo);
            }
            // Update Final compound results            
            fragAllIonResList.ParentCpdConfirmed = UpdateCpdWithAllIonsResults(cpd, fragAllIonResList);

            // If Molecular icon is not found
            if (m_fbfp.bMolecularIonOptional)
            {
                // With an optional molecular ion and no reference ion among the fragments, a
                // not-found note is added to the flag string with a ',' separator directly, not
                // through AppendToCpdTgtFlag.
                List<FragIonProcessInfo> refList = consolidatedfragIonList.Where(item => item.referenceIon == true).ToList();
                if (refList != null && refList.Count == 0)
                {
                    cpd.TgtFlagString += "," + BaseUtilities.GetResourceString("AllIons_ReferenceIon_NotFound");
                }
            }

            return fragAllIonResList;
        }

        /// <summary>
        /// Averages the scores of confirmed, non-reference fragments that have a numeric score, and
        /// returns 0 when there are none. For example, confirmed scores of 80 and 90 plus a
        /// reference ion at 95 give 85.
        /// </summary>
        private double CalculateAvgCoelutionScore(List<FragIonProcessInfo> fragIonList)
        {
            double totalScore = 0.0;
            double avgScore = 0.0;
            int numValidScoreFound = 0;
            foreach(FragIonProcessInfo fragInfo in fragIonList)
            {
                if(!double.IsNaN(fragInfo.coelutionScore) && 
                    fragInfo.ionConfirmed && 
                    !fragInfo.referenceIon)
                {
                    numValidScoreFound++;
                    totalScore += fragInfo.coelutionScore;
                }
            }
            if (numValidScoreFound != 0 &&
                totalScore != double.NaN)
            {
                avgScore = totalScore/numValidScoreFound;
            }
            return avgScore;
        }

        /// <summary>
        /// Gives the caller its own copies of the EIC arrays so the smoothing and scoring never
        /// write into the store. The length is taken from the X array, so the Y array must be at
        /// least as long or Array.Copy throws.
        /// </summary>
        private static void GetXYArrayOfEIC(ref double[] cloneXValues, ref float[] cloneYValues, IChromatogram eic)
        {
            IFXArrayStore parentFxStore = eic.XYStore as IFXArrayStore;
            int pkSize = parentFxStore.GetXArray().Length;
            cloneXValues = new double[pkSize];
            cloneYValues = new float[pkSize];

            Array.Copy(parentFxStore.GetXArray(), cloneXValues, pkSize);
            Array.Copy(parentFxStore.GetYArray(), cloneYValues, pkSize);
        }

    }

}
