/*
 * Holds the threshold parameters and small helper types for the find-compounds-by-formula search,
 * plus the classes that rank its hit candidates. FbfHitCandidate gathers one polarity's
 * ion-species evidence, spectrum, time ranges, flags and chosen EIC peak. FbfMergedHitCandidate
 * pairs a positive and a negative candidate and reports combined values from whichever sides its
 * IonPolarity admits. Both pick a winner with ScoreAbundPair, which ranks by rounded match score
 * and then by summed abundance. The best evidence and the best polarity are cached on first read
 * and reset only by the Clear methods, so set the hits and polarity before reading them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Algorithms;
using Agilent.MassSpectrometry.GenericFileReader;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.Databases;
using Agilent.MassSpectrometry.Algorithms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
        /// <summary>
        /// True only when the details object is a CpdDetailsFindByFormula instance or derives from
        /// it; a null argument gives false.
        /// </summary>
        private static bool IsFindByFormulaDetails(ICpdDetails cd) { return cd is CpdDetailsFindByFormula; }
        #region Member Variable Declarations
        /// <summary>
        /// Algorithm Information Structure
        /// </summary>
        private static IAlgorithmInfo m_algoInfo = null;
        private static IAlgorithmInfo m_algoInfoAvgCe = null;
        private static IAlgorithmInfo m_algoInfoAvgFv = null;

        /// <summary>
        /// DisQualified Compounds Comment
        /// </summary>
        private static string m_strManualDisQualified = String.Empty;

        private static string m_strDisQualified = String.Empty;

        /// <summary>
        /// Qualified Compounds Comment
        /// </summary>
        private static string m_strQualified = String.Empty;

        private static string m_strNotAllIonsFile = String.Empty;

        private static string m_strRetryRefIon = String.Empty;

        private static string m_strFormulaSourceNotSupported = String.Empty;
        /// <summary>
        /// Class to calculate width of all peaks as 1.0
        /// </summary>
        private class SimplePkWidthModel : IFunction
        {
            #region IFunction Members
            bool IFunction.IsConstant
            {
                get { return true; }
            }

            /// <summary>
            /// Returns 1.0 for every x, so each peak is modelled with unit width; IsConstant lets
            /// callers rely on that without sampling the function.
            /// </summary>
            double IFunction.Y(double x)
            {
                return 1.0;
            }
            #endregion
        }

        #region ALGORITHM PARAMETERS
        /// <summary>
        /// These static parameters are read once, when the class is first initialized, in the order
        /// written; later changes to the configuration are not seen. SinglePoint rounds this value
        /// to an int and uses it as an exponent.
        /// </summary>
        public static double S_IonSelectionRule_UseAbundanceAndMZ = GetDbleThresholdFromAppConfig("UseAbundanceAndMZ");

        public static double S_FbFScoreThreshold = GetDbleThresholdFromAppConfig("FbFScoreThreshold");
        public static double S_AllIonsScoreThreshold = GetDbleThresholdFromAppConfig("AllIonsScoreThreshold");
        public static double S_MolecularIonAbundanceThreshold = GetDbleThresholdFromAppConfig("GCMolecularAbundanceThreshold");
        public static bool S_WeightingFragIonAbundance = GetFlagFromAppConfig("WeightingFragIonEICAbundance");
        public static bool S_LogAllIons = GetFlagFromAppConfig("LogAllIons");
        public static double S_ClusterPeakDistance = GetDbleThresholdFromAppConfig("ClusterPeakDistance");
        /// <summary>
        /// The integer read here is widened to double on assignment.
        /// </summary>
        public static double S_MinPointsForCalculateCoelutionScore = GetIntThresholdFromAppConfig("MinPointsForCalculateCoelutionScore");
        #endregion
        #endregion

        /// <summary>
        /// Sorts spectral peaks by ascending Height. Two references to the same object compare
        /// equal at once; a null compared with a different reference is not handled here.
        /// </summary>
        private class SpectralPeakHeightComparer : IComparer<SpectralPeak>
        {
            public int Compare(SpectralPeak x, SpectralPeak y)
            {
                if (object.ReferenceEquals(x, y))
                    return 0;

                return x.Height.CompareTo(y.Height);
            }
        }
    }
    /// <summary>
    /// Pairs an x and a y value, usually an m/z and an abundance. Points order by the weighted
    /// product below, so the ion-selection parameter decides whether m/z counts when points are
    /// ranked.
    /// </summary>
    public class SinglePoint : IComparable<SinglePoint>
    {
        public double xValue;
        public double yValue;

        public double weightedXAndYvalue
        {
            get
            {
                // The parameter is rounded by Convert.ToInt32, which rounds halves to even, and is
                // then used as the power of x. For example, x = 500 and y = 1000 give 1000 with an
                // exponent of 0, so only abundance counts, and 500000 with an exponent of 1. A
                // parameter of 0.5 rounds to 0.
                return Math.Pow(xValue, (double)Convert.ToInt32(FindCpdsByFormula.S_IonSelectionRule_UseAbundanceAndMZ)) * yValue;
            }
        }
        public int CompareTo(SinglePoint obj)
        {
            return this.weightedXAndYvalue.CompareTo(obj.weightedXAndYvalue);
        }
    }

    /// <summary>
    /// A candidate ion for one m/z: its chromatographic peak, the EIC the peak came from, and the
    /// quality results gathered for it, such as coelution score, signal-to-noise ratio, split-peak
    /// and symmetry flags, and whether it is a reference ion.
    /// </summary>
    public class MZAndPeak : IComparable<MZAndPeak>, ICloneable
    {
        public double mz;
        public IChromPeak pk;
        public IChromatogram eic;
        public double coelutionScore;
        public bool bReferenceIon;
        public int pkIndex;
        public bool bNotEnoughPoints;
        public bool bSplitPeak;
        public double snRatio;
        public bool bGoodPkSymmetry;
        /// <summary>
        /// pkIndex of -1 means no peak has been chosen yet. Peak symmetry starts out as good until
        /// a check clears it.
        /// </summary>
        public MZAndPeak()
        {
            this.mz = 0;
            this.pk = null;
            this.eic = null;
            this.coelutionScore = 0;
            this.bReferenceIon = false;
            this.pkIndex = -1;
            this.bNotEnoughPoints = false;
            this.bSplitPeak = false;
            this.snRatio = 0;
            this.bGoodPkSymmetry = true;
        }
        /// <summary>
        /// Copies each field. pk and eic are references, so the copy points at the same peak and
        /// EIC objects. A null source leaves every field at its CLR default, so pkIndex is then 0
        /// and bGoodPkSymmetry false, not the -1 and true that the parameterless constructor sets.
        /// </summary>
        public MZAndPeak(MZAndPeak source)
        {
            if (source != null)
            {
                this.mz = source.mz;
                this.pk = source.pk;
                this.eic = source.eic;
                this.coelutionScore = source.coelutionScore;
                this.bReferenceIon = source.bReferenceIon;
                this.pkIndex = source.pkIndex;
                this.bNotEnoughPoints = source.bNotEnoughPoints;
                this.bSplitPeak = source.bSplitPeak;
                this.snRatio = source.snRatio;
                this.bGoodPkSymmetry = source.bGoodPkSymmetry;
            }
        }

        /// <summary>
        /// Orders by the peak's CenterX, its retention position. Both instances must have pk set to
        /// an object that also implements IPeak, or the cast or the dereference fails.
        /// </summary>
        public int CompareTo(MZAndPeak obj)
        {
            return ((IPeak)pk).CenterX.CompareTo(((IPeak)obj.pk).CenterX);
        }

        /// <summary>
        /// The clone is made through the copy constructor and is shallow in the same way.
        /// </summary>
        object ICloneable.Clone()
        {
            return new MZAndPeak(this);
        }
    }
    /// <summary>
    /// Collects, per compound, the data that the all-ions processing shares: fragment-ion info, the
    /// high-energy spectrum, chromatogram data, the compound EIC and RT, and whether a molecular
    /// ion and a reference ion are used.
    /// </summary>
    public class AllionsCpdBin
    {
        public List<FragIonProcessInfo> FragIonInfo;
        public IMassSpectrum HESpectrum;
        public List<IBDAChromData> bdaChromdataList;
        public IMSChromatogram cpdEIC;
        public bool bHasMolecularIon = true;
        public double dbRT;
        public bool bUseReferenceIon;
        public ICompound cpd;
        public CpdDetailsFindByFormula cpdFbFDetails;

        public AllionsCpdBin()
        {
            this.FragIonInfo = new List<FragIonProcessInfo>();
            this.HESpectrum = null;
            this.bdaChromdataList = new List<IBDAChromData>();
            this.cpdEIC = null;
            // NaN marks that no retention time has been assigned yet.
            this.dbRT = double.NaN;
            this.bHasMolecularIon = true;
            this.bUseReferenceIon = false;
            cpd = null;
            cpdFbFDetails = null;
        }
    }

    /// <summary>
    /// Joins the positive and negative candidates for one compound. IonPolarity decides which sides
    /// count: Positive reads only PosHit, Negative only NegHit, Mixed both. Unspecified reads
    /// neither, so most aggregates return their empty value for it.
    /// </summary>
    public class FbfMergedHitCandidate
    {
        private int m_scoreDigitPrecision;
        private FbfErrorFlag m_noPolarityFlags;

        public int CpdNumber;
        public bool Keep;
        public IonPolarity IonPolarity;
        private IonPolarity m_bestPolarity;
        public FbfHitCandidate PosHit;
        public FbfHitCandidate NegHit;
        public ILwChromPeak MergedEicPeak;
        public IFbfResultList FbfResultList;
        public IFbfResult AlternatePolarityResult;

        /// <summary>
        /// Clear runs first and does not touch the precision, so the precision set next stays valid
        /// until the object is discarded.
        /// </summary>
        public FbfMergedHitCandidate(int scorePrecision)
        {
            Clear();
            m_scoreDigitPrecision = scorePrecision;
        }

        /// <summary>
        /// Clears each child candidate before dropping it, so a child still held elsewhere is left
        /// empty too. This is the only place that resets the cached best polarity and the flags
        /// stored when there are no hits.
        /// </summary>
        public void Clear()
        {
            CpdNumber = 0;
            Keep = false;
            this.IonPolarity = IonPolarity.Unspecified;

            if (null != PosHit)
            {
                PosHit.Clear();
            }
            PosHit = null;

            if (null != NegHit)
            {
                NegHit.Clear();
            }
            NegHit = null;

            MergedEicPeak = null;

            this.FbfResultList = null;
            AlternatePolarityResult = null;

            m_noPolarityFlags = FbfErrorFlag.NoFlags;
            m_bestPolarity = IonPolarity.Unspecified;
        }

        /// <summary>
        /// Keeps polarity, keep state, compound number and flags, and also keeps the cached best
        /// polarity. The children keep their own flags through their ClearAllButFlags.
        /// </summary>
        public void ClearAllButFlags()
        {
            if (null != PosHit)
            {
                PosHit.ClearAllButFlags();
            }
            if (null != NegHit)
            {
                NegHit.ClearAllButFlags();
            }

            MergedEicPeak = null;

            this.FbfResultList = null;
            AlternatePolarityResult = null;
        }

        /// <summary>
        /// Computed on the first read and cached while the result is not Unspecified. Positive data
        /// starts as the winner, and the negative side wins only if its evidence ranks strictly
        /// higher by rounded score and then by abundance. With Mixed data and no evidence on either
        /// side, Positive is returned. With Unspecified polarity the result stays Unspecified and
        /// is recomputed on each read.
        /// </summary>
        public IonPolarity BestPolarity
        {
            get
            {
                if (IonPolarity.Unspecified == m_bestPolarity)
                {
                    // A zero score and abundance baseline, so with Negative polarity alone any
                    // negative evidence with a positive score or abundance makes Negative win
                    // straight away.
                    ScoreAbundPair bestPosEvidence = new ScoreAbundPair(0, 0.0, 0.0);
                    IComparer<ScoreAbundPair> comparer = ScoreAbundPair.Comparer;

                    if (HitHasPositiveData)
                    {
                        m_bestPolarity = IonPolarity.Positive;
                        if (null != PosHit && null != PosHit.BestIonEvidence)
                        {
                            // Scores are rounded to the configured digit count before they are
                            // compared, so near-equal scores tie and abundance decides. With 2
                            // digits, 0.8349 and 0.8301 both become 0.83.
                            double bestPosIonScore = Math.Round(PosHit.BestIonEvidence.BestMatchScore, m_scoreDigitPrecision);
                            bestPosEvidence = new ScoreAbundPair(0, bestPosIonScore, PosHit.BestIonEvidence.SumAbundance);
                        }
                    }

                    if (HitHasNegativeData && null != NegHit && null != NegHit.BestIonEvidence)
                    {
                        double bestNegIonScore = Math.Round(NegHit.BestIonEvidence.BestMatchScore, m_scoreDigitPrecision);
                        ScoreAbundPair bestNegEvidence = new ScoreAbundPair(0, bestNegIonScore, NegHit.BestIonEvidence.SumAbundance);

                        // On an exact tie of score and abundance, Positive is kept.
                        if (comparer.Compare(bestNegEvidence, bestPosEvidence) > 0)
                        {
                            m_bestPolarity = IonPolarity.Negative;
                        }
                    }

                    // Happens when only Negative data exists but its evidence did not beat the
                    // zero baseline. The candidate's own polarity is used instead. Mixed is left
                    // out because it is not a single polarity.
                    if (IonPolarity.Unspecified == m_bestPolarity && IonPolarity.Mixed != this.IonPolarity)
                    {
                        // restore to original polarity value
                        m_bestPolarity = this.IonPolarity;
                    }
                }
                return m_bestPolarity;
            }
        }

        /// <summary>
        /// Any result other than Positive, Unspecified included, selects NegHit.
        /// </summary>
        public FbfHitCandidate BestPolarityHit
        {
            get
            {
                return (IonPolarity.Positive == BestPolarity ? PosHit : NegHit);
            }
        }

        public IonSpeciesEvidence BestPolarityIonEvidence
        {
            get
            {
                FbfHitCandidate eicHit = BestPolarityHit;
                if (null != eicHit)
                {
                    return BestPolarityHit.BestIonEvidence;
                }
                return null;
            }
        }

        /// <summary>
        /// Totals the evidence peaks of the sides in use. PosHit or NegHit must be non-null when
        /// its polarity is active, because it is read without a null check.
        /// </summary>
        public int IonCount
        {
            get
            {
                int ionCount = 0;
                if (HitHasPositiveData)
                {
                    ionCount += PosHit.IonCount;
                }
                if (HitHasNegativeData)
                {
                    ionCount += NegHit.IonCount;
                }
                return ionCount;
            }
        }

        public bool IonIsSaturated
        {
            get
            {
                bool bIsSaturated = false;

                if (HitHasPositiveData)
                {
                    bIsSaturated |= (null != PosHit && PosHit.IonIsSaturated);
                }
                if (HitHasNegativeData)
                {
                    bIsSaturated |= (null != NegHit && NegHit.IonIsSaturated);
                }

                return bIsSaturated;
            }
        }

        /// <summary>
        /// Returns the larger base-peak abundance of the active sides, skipping NaN values, or NaN
        /// when neither side has one. The active hits must be non-null.
        /// </summary>
        public double SpectrumBasePeakAbund
        {
            get
            {
                double basePeakAbund = double.NaN;
                if (HitHasPositiveData && !double.IsNaN(PosHit.SpectrumBasePeakAbundance))
                {
                    basePeakAbund = PosHit.SpectrumBasePeakAbundance;
                }
                if (HitHasNegativeData && !double.IsNaN(NegHit.SpectrumBasePeakAbundance))
                {
                    double negPeakAbund = NegHit.SpectrumBasePeakAbundance;
                    if (double.IsNaN(basePeakAbund) || negPeakAbund > basePeakAbund)
                    {
                        basePeakAbund = negPeakAbund;
                    }
                }
                return basePeakAbund;
            }
        }

        /// <summary>
        /// Returns the m/z that goes with the larger base-peak abundance. Because the reference
        /// abundance starts at 0, a lone negative side wins only when its abundance is above zero.
        /// For example, positive 1e5 and negative 2e5 give the negative m/z, and on a tie the
        /// positive m/z is kept.
        /// </summary>
        public double SpectrumBasePeakMz
        {
            get
            {
                double basePeakMz = double.NaN;
                double basePeakAbund = 0.0;

                if (HitHasPositiveData && null != PosHit && !double.IsNaN(PosHit.SpectrumBasePeakAbundance))
                {
                    basePeakMz = PosHit.SpectrumBasePeakMz;
                    basePeakAbund = PosHit.SpectrumBasePeakAbundance;
                }
                if (HitHasNegativeData && null != NegHit && !double.IsNaN(NegHit.SpectrumBasePeakAbundance))
                {
                    double negPeakAbund = NegHit.SpectrumBasePeakAbundance;
                    if (negPeakAbund > basePeakAbund)
                    {
                        basePeakMz = NegHit.SpectrumBasePeakMz;
                    }
                }
                return basePeakMz;
            }
        }

        /// <summary>
        /// Collects the distinct charge states of the evidence peaks that carry a Z value, on both
        /// active sides. For example, Z values 2, 1, 2, 3 give a count of 3, a minimum of 1 and a
        /// maximum of 3. When no peak has Z, all three outputs are 0.
        /// </summary>
        public void GetZStatistics(out int minZ, out int maxZ, out int zCount)
        {
            List<int> allZValues = new List<int>();

            if (HitHasPositiveData && PosHit != null)
            {
                foreach (IonSpeciesEvidence ev in PosHit.IonEvidenceList)
                {
                    for (int ii = 0; ii < ev.EvidencePeakList.Count; ++ii)
                    {
                        ILwMsPeak hit = ev.EvidencePeakList[ii];
                        if (hit.HasValue(LwPeakAttribute.Z) && !allZValues.Contains((int)hit.Z))
                        {
                            allZValues.Add((int)hit.Z);
                        }
                    }
                }
            }

            if (HitHasNegativeData && NegHit != null)
            {
                foreach (IonSpeciesEvidence ev in NegHit.IonEvidenceList)
                {
                    for (int ii = 0; ii < ev.EvidencePeakList.Count; ++ii)
                    {
                        ILwMsPeak hit = ev.EvidencePeakList[ii];
                        if (hit.HasValue(LwPeakAttribute.Z) && !allZValues.Contains((int)hit.Z))
                        {
                            allZValues.Add((int)hit.Z);
                        }
                    }
                }
            }

            zCount = allZValues.Count;
            if (zCount > 0)
            {
                minZ = allZValues[0];
                maxZ = allZValues[0];

                for (int ii = 1; ii < allZValues.Count; ++ii)
                {
                    if (allZValues[ii] < minZ)
                    {
                        minZ = allZValues[ii];
                    }
                    if (allZValues[ii] > maxZ)
                    {
                        maxZ = allZValues[ii];
                    }
                }
            }
            else
            {
                minZ = 0;
                maxZ = 0;
            }
        }

        /// <summary>
        /// Mixed uses the merged EIC and Positive the positive EIC. Every other value, Unspecified
        /// included, falls through to the negative EIC.
        /// </summary>
        public IBDAChromData PrimaryEic(FbfTarget tgt)
        {
            if (IonPolarity.Mixed == this.IonPolarity)
            {
                return (tgt.MergedEic);
            }
            else if (IonPolarity.Positive == this.IonPolarity)
            {
                return (tgt.PosEic);
            }
            else
            {
                return (tgt.NegEic);
            }
        }

        /// <summary>
        /// Returns the merged peak for Mixed, otherwise the hit's EIC peak on the active side. An
        /// index of -1 falls back to the first peak in the list, or null if the list is empty. Null
        /// is also returned when the polarity is Unspecified or the matching hit or peak list is
        /// missing.
        /// </summary>
        public ILwChromPeak ChromPeak(FbfTarget tgt)
        {
            if (IonPolarity.Mixed == this.IonPolarity)
            {
                return (this.MergedEicPeak);
            }
            else if (IonPolarity.Positive == this.IonPolarity && null != PosHit && null != tgt.PosEicPeakList.Peaks)
            {
                if (PosHit.EicPeakIdx != -1)
                {
                    return (tgt.PosEicPeakList[PosHit.EicPeakIdx]);
                }
                else
                {
                    return (tgt.PosEicPeakList.Peaks.FirstOrDefault());
                }
            }
            else if (IonPolarity.Negative == this.IonPolarity && null != NegHit && null != tgt.NegEicPeakList.Peaks)
            {
                if (NegHit.EicPeakIdx != -1)
                {
                    return (tgt.NegEicPeakList[NegHit.EicPeakIdx]);
                }
                else
                {
                    return (tgt.NegEicPeakList.Peaks.FirstOrDefault());
                }
            }
            return (null);
        }

        /// <summary>
        /// Builds an output list of EIC peaks for the hit. Mixed returns just the merged peak, even
        /// if that is null. keepOnlyHit takes precedence and yields only the selected peak, or an
        /// empty list when none is selected. fillOnlyHit yields clones of every peak. With neither
        /// flag the list is empty.
        /// </summary>
        public ILwChromPeakList ChromPeakList(FbfTarget tgt, bool keepOnlyHit, bool fillOnlyHit)
        {
            ILwChromPeakList chromPeakOut = new LwChromPeakList();
            if (IonPolarity.Mixed == this.IonPolarity)
            {
                chromPeakOut.Add(this.MergedEicPeak);
                return (chromPeakOut);
            }

            int selectedEicPeakIdx = -1;
            ILwChromPeakList eicPeakList = null;
            double bestMatchScore = 0.0;
            if (IonPolarity.Positive == this.IonPolarity)
            {
                eicPeakList = tgt.PosEicPeakList;
                if (null != PosHit)
                {
                    selectedEicPeakIdx = PosHit.EicPeakIdx;
                    IonSpeciesEvidence ionEvidence = PosHit.BestIonEvidence;
                    if (null != ionEvidence)
                    {
                        bestMatchScore = PosHit.BestIonEvidence.MatchScores[0];
                    }
                }
            }
            else
            {
                eicPeakList = tgt.NegEicPeakList;
                if (null != NegHit)
                {
                    selectedEicPeakIdx = NegHit.EicPeakIdx;
                    IonSpeciesEvidence ionEvidence = NegHit.BestIonEvidence;
                    if (null != ionEvidence)
                    {
                        bestMatchScore = NegHit.BestIonEvidence.MatchScores[0];
                    }
                }
            }

            if (null == eicPeakList)
            {
                return chromPeakOut;
            }

            // The original peak object is added, not a clone.
            if (keepOnlyHit)
            {
                if (selectedEicPeakIdx >= 0)
                {
                    chromPeakOut.Add(eicPeakList[selectedEicPeakIdx]);
                }
            }
            else if (fillOnlyHit)
            {
                // A best first match score of zero or less deselects every peak, so each clone
                // below has its bounds cleared. Clearing the bounds on the clones leaves the
                // target's own peak list unchanged while keeping its count and order.
                if (bestMatchScore <= 0)
                {
                    selectedEicPeakIdx = -1; // hit score is < min threshold           
                }
                for (int ii = 0; ii < eicPeakList.Count; ++ii)
                {
                    ILwChromPeak finalPeak = (ILwChromPeak)eicPeakList[ii].Clone();
                    if (ii != selectedEicPeakIdx)
                    {
                        finalPeak.StartIndex = -1;
                        finalPeak.EndIndex = -1;
                    }
                    chromPeakOut.Add(finalPeak);
                }
            }

            return (chromPeakOut);
        }

        /// <summary>
        /// Reading ORs together the flags of the active hits. Only when there is no active hit does
        /// it return the flags stored on this object.
        /// </summary>
        public FbfErrorFlag Flags
        {
            get
            {
                FbfErrorFlag noPolarityFlags = FbfErrorFlag.NoFlags;
                bool hadCandidates = false;
                if (HitHasPositiveData && null != PosHit)
                {
                    hadCandidates = true;
                    noPolarityFlags |= PosHit.Flags;
                }

                if (HitHasNegativeData && null != NegHit)
                {
                    hadCandidates = true;
                    noPolarityFlags |= NegHit.Flags;
                }

                if (!hadCandidates)
                {
                    noPolarityFlags = m_noPolarityFlags;
                }
                return noPolarityFlags;
            }
            // With active hits the value is ORed into each one, so existing bits cannot be cleared
            // through this setter. Without hits the stored flags are replaced outright. For
            // example, setting A and then B leaves A|B on a hit, but only B when there is no hit.
            set
            {
                bool hadCandidates = false;
                if (HitHasPositiveData && null != PosHit)
                {
                    hadCandidates = true;
                    PosHit.Flags |= value;
                }

                if (HitHasNegativeData && null != NegHit)
                {
                    hadCandidates = true;
                    NegHit.Flags |= value;
                }

                if (!hadCandidates)
                {
                    m_noPolarityFlags = value;
                }
            }
        }

        /// <summary>
        /// Mixed counts as both positive and negative data, so Mixed candidates read both hits.
        /// </summary>
        private bool HitHasPositiveData
        {
            get
            {
                return (IonPolarity.Positive == this.IonPolarity || IonPolarity.Mixed == this.IonPolarity);
            }
        }

        private bool HitHasNegativeData
        {
            get
            {
                return (IonPolarity.Negative == this.IonPolarity || IonPolarity.Mixed == this.IonPolarity);
            }
        }
    }

    /// <summary>
    /// Holds the search result for one polarity: the matched ion-species evidence and the spectrum
    /// it came from, with that spectrum's acquisition and background time ranges and filter. It
    /// also keeps the error flags, RT and its scores, the chosen EIC peak index and the spectrum
    /// base-peak values. The best evidence is cached on first read.
    /// </summary>
    public class FbfHitCandidate
    {
        private int m_scoreDigitPrecision;
        private IonSpeciesEvidence m_bestIonEvidence;
        private IBDASpecData m_spectrum;
        private IBDASpecData m_altSpectrum;
        private IBDASpecFilter m_specFilter;
        private IRange[] m_acqTimeRanges;
        private IRange[] m_bgAcqTimeRanges;
        private IonPolarity m_ionPolarity;
        private FbfErrorFlag m_flags;
        private double m_rt;
        private double[] m_rtScore;
        private int m_eicPeakIdx;
        private double m_basePeakAbund;
        private double m_basePeakMz;
        private List<IonSpeciesEvidence> m_ionEvidence;

        /// <summary>
        /// The evidence list is set to null first so that Clear creates a fresh list. Clear also
        /// puts every other field in its empty state.
        /// </summary>
        public FbfHitCandidate(int scorePrecision)
        {
            m_ionEvidence = null;
            m_scoreDigitPrecision = scorePrecision;
            Clear();
        }

        public IRange[] AcqTimeRanges
        {
            get
            {
                return m_acqTimeRanges;
            }
        }

        public IRange[] BackgroundAcqTimeRanges
        {
            get
            {
                return m_bgAcqTimeRanges;
            }
        }

        /// <summary>
        /// Builds a new collection on each call. It stamps the timestamp type, unit and precision
        /// onto the stored range objects themselves before adding them, so those settings remain on
        /// AcqTimeRanges afterwards. With no ranges the collection is returned empty but
        /// configured.
        /// </summary>
        public RangeCollection AcqTimeRangeCollection
        {
            get
            {
                var rc = new RangeCollection();
                rc.DataValueType = DataValueType.Timestamp;
                rc.DataUnit = DataUnit.Datetime;

                var pi = PrecisionLibrary.GetPrecision(DataValueType.Timestamp, DataUnit.Datetime);
                rc.PrecisionType = pi.PrecisionType;
                rc.PrecisionDigits = pi.Digits;

                if (null != m_acqTimeRanges)
                {
                    foreach (var trange in m_acqTimeRanges)
                    {
                        trange.DataValueType = DataValueType.Timestamp;
                        trange.DataUnit = DataUnit.Datetime;
                        trange.PrecisionDigits = pi.Digits;
                        trange.PrecisionType = pi.PrecisionType;

                        rc.Add(trange);
                    }
                }

                return rc;
            }
        }

        public RangeCollection BackgroundAcqTimeRangeCollection
        {
            get
            {
                var rc = new RangeCollection();
                rc.DataValueType = DataValueType.Timestamp;
                rc.DataUnit = DataUnit.Datetime;

                var pi = PrecisionLibrary.GetPrecision(DataValueType.Timestamp, DataUnit.Datetime);
                rc.PrecisionType = pi.PrecisionType;
                rc.PrecisionDigits = pi.Digits;

                if (null != m_bgAcqTimeRanges)
                {
                    foreach (var trange in m_bgAcqTimeRanges)
                    {
                        trange.DataValueType = DataValueType.Timestamp;
                        trange.DataUnit = DataUnit.Datetime;
                        trange.PrecisionDigits = pi.Digits;
                        trange.PrecisionType = pi.PrecisionType;

                        rc.Add(trange);
                    }
                }

                return rc;
            }
        }

        public IBDASpecData AltSpectrum
        {
            get
            {
                return m_altSpectrum;
            }
            set
            {
                m_altSpectrum = value;
            }
        }

        /// <summary>
        /// With no evidence the result is null. A single entry is returned without any score check.
        /// Otherwise the entry with the highest rounded score wins, with summed abundance breaking
        /// ties. The cache is not reset when IonEvidenceList or its entries change;
        /// ClearCachedResults, Clear and ClearAllButFlags do that.
        /// </summary>
        public IonSpeciesEvidence BestIonEvidence
        {
            get
            {
                if (null == m_bestIonEvidence)
                {
                    if (IonEvidenceList.Count == 0)
                    {
                        m_bestIonEvidence = null;
                    }
                    else if (IonEvidenceList.Count == 1)
                    {
                        m_bestIonEvidence = IonEvidenceList[0];
                    }
                    else // multiple matching ion clusters
                    {
                        // Index -1 and a zero score form the baseline, so an entry must have a
                        // score above zero, or a zero score with abundance above zero, to be
                        // chosen. If none qualifies the result stays null and is recomputed on
                        // every read.
                        ScoreAbundPair bestEvidence = new ScoreAbundPair(-1, 0.0, 0.0);
                        IComparer<ScoreAbundPair> comparer = ScoreAbundPair.Comparer;
                        for (int ii = 0; ii < IonEvidenceList.Count; ++ii)
                        {
                            // Rounds to two more digits than the merged comparison uses. With a
                            // precision of 2, 0.91234 and 0.91236 become 0.9123 and 0.9124, so the
                            // second wins. Scores that agree to four places tie and are settled by
                            // abundance.
                            var score = Math.Round(IonEvidenceList[ii].BestMatchScore, m_scoreDigitPrecision + 2);

                            ScoreAbundPair ev = new ScoreAbundPair(ii, score, IonEvidenceList[ii].SumAbundance);
                            if (comparer.Compare(ev, bestEvidence) > 0)
                            {
                                bestEvidence = ev;
                            }
                        }

                        // The first entry wins when several rank equal, because only a strictly
                        // greater entry replaces the current one.
                        if (bestEvidence.Index >= 0)
                        {
                            m_bestIonEvidence = IonEvidenceList[bestEvidence.Index];
                        }
                    }
                }
                return m_bestIonEvidence;
            }
        }

        /// <summary>
        /// The tallest of the per-evidence base peaks, or null when the evidence list is empty.
        /// Each evidence entry must have a non-null BasePeak.
        /// </summary>
        public ILwMsPeak BasePeak
        {
            get
            {
                ILwMsPeak basePeak = null;
                double basePeakHeight = Double.MinValue;
                foreach (IonSpeciesEvidence ionEvidence in IonEvidenceList)
                {
                    ILwMsPeak localBasePeak = ionEvidence.BasePeak;
                    if (localBasePeak.Height > basePeakHeight)
                    {
                        basePeak = localBasePeak;
                        basePeakHeight = basePeak.Height;
                    }
                }
                return (basePeak);
            }
        }

        /// <summary>
        /// Zero when there is no best evidence, which also covers the case of several entries with
        /// no positive score.
        /// </summary>
        public double BestMatchScore
        {
            get
            {
                double bestMatchScore = 0.0;
                IonSpeciesEvidence ionEvidence = this.BestIonEvidence;
                if (null != ionEvidence)
                {
                    bestMatchScore = ionEvidence.BestMatchScore;
                }
                return (bestMatchScore);
            }
        }

        /// <summary>
        /// The evidence list is kept and reused. Each entry is cleared before the list is emptied,
        /// so entries still held elsewhere are emptied as well.
        /// </summary>
        public void Clear()
        {
            m_bestIonEvidence = null;
            m_spectrum = null;
            m_altSpectrum = null;
            m_specFilter = null;
            m_acqTimeRanges = null;
            m_bgAcqTimeRanges = null;
            m_ionPolarity = IonPolarity.Unspecified;
            m_flags = FbfErrorFlag.NoFlags;
            m_rt = Double.NaN;
            m_rtScore = null;
            m_eicPeakIdx = -1;
            m_basePeakAbund = Double.NaN;
            m_basePeakMz = Double.NaN;

            if (null == m_ionEvidence)
            {
                m_ionEvidence = new List<IonSpeciesEvidence>();
            }
            foreach (IonSpeciesEvidence ei in m_ionEvidence)
            {
                ei.Clear();
            }
            m_ionEvidence.Clear();
        }

        /// <summary>
        /// Leaves the flags intact, along with polarity, RT, RT scores, the EIC peak index, the
        /// base-peak values, the alternate spectrum and the spec filter. The time ranges are nulled
        /// here because setting Spectrum to null does not touch them. Evidence entries are removed
        /// from the list without being cleared.
        /// </summary>
        public void ClearAllButFlags()
        {
            m_bestIonEvidence = null;
            Spectrum = null;
            m_acqTimeRanges = null;
            m_bgAcqTimeRanges = null;
            IonEvidenceList.Clear();
        }

        /// <summary>
        /// Call this after changing the evidence list in place, so that BestIonEvidence is
        /// recomputed.
        /// </summary>
        public void ClearCachedResults()
        {
            m_bestIonEvidence = null;
        }

        public int EicPeakIdx
        {
            get
            {
                return (m_eicPeakIdx);
            }
            set
            {
                m_eicPeakIdx = value;
            }
        }

        public FbfErrorFlag Flags
        {
            get
            {
                return m_flags;
            }
            set
            {
                m_flags = value;
            }
        }

        /// <summary>
        /// Counts every evidence peak in every evidence entry, not the number of ion species.
        /// </summary>
        public int IonCount
        {
            get
            {
                int ionCount = 0;
                foreach (IonSpeciesEvidence ievidence in IonEvidenceList)
                {
                    ionCount += ievidence.EvidencePeakList.Count;
                }
                return (ionCount);
            }
        }

        public List<IonSpeciesEvidence> IonEvidenceList
        {
            get
            {
                return (m_ionEvidence);
            }
            set
            {
                m_ionEvidence = value;
            }
        }

        /// <summary>
        /// True as soon as any evidence peak carries a Warning value with the Saturated bit set.
        /// </summary>
        public bool IonIsSaturated
        {
            get
            {
                foreach (IonSpeciesEvidence ionEvidence in IonEvidenceList)
                {
                    for (int ii = 0; ii < ionEvidence.EvidencePeakList.Count; ++ii)
                    {
                        ILwMsPeak ionPeak = ionEvidence.EvidencePeakList[ii];
                        if (ionPeak.HasValue(LwPeakAttribute.Warning) && 0 != ((int)ionPeak.Warning & (int)LwPeakWarning.Saturated))
                        {
                            return (true);
                        }
                    }
                }
                return (false);
            }
        }

        public IonPolarity IonPolarity
        {
            get
            {
                return m_ionPolarity;
            }
            set
            {
                m_ionPolarity = value;
            }
        }

        /// <summary>
        /// The evidence peaks of the hit as a core peak list in m/z order, each with its ion
        /// species, charge and the predicted m/z of its species nearest to it. With excessPeaks,
        /// the local maxima of the hit's spectrum that lie away from every evidence peak are added
        /// as peaks too.
        /// </summary>
        public IMsPeakList MsPeakList(bool excessPeaks)
        {
            List<IMsPeak> peaks = new List<IMsPeak>();
            if (null != m_ionEvidence)
            {
                foreach (IonSpeciesEvidence evidence in m_ionEvidence)
                {
                    for (int ii = 0; ii < evidence.EvidencePeakList.Count; ++ii)
                    {
                        ILwMsPeak lwPeak = evidence.EvidencePeakList[ii];
                        IMsPeak peak = new MsPeak();
                        peak.CenterX = lwPeak.CenterX;
                        peak.Height = lwPeak.Height;
                        // Uses the apex height when the peak has one and falls back to Height
                        // otherwise. Optional attributes are copied only when present.
                        peak.MaxY = lwPeak.HasValue(LwPeakAttribute.ApexY) ? lwPeak.ApexY : lwPeak.Height;
                        if (lwPeak.HasValue(LwPeakAttribute.Area))
                        {
                            peak.Area = lwPeak.Area;
                        }
                        if (lwPeak.HasValue(LwPeakAttribute.StartIndex))
                        {
                            peak.StartIndex = lwPeak.StartIndex;
                        }
                        if (lwPeak.HasValue(LwPeakAttribute.EndIndex))
                        {
                            peak.EndIndex = lwPeak.EndIndex;
                        }
                        if (lwPeak.HasValue(LwPeakAttribute.Warning))
                        {
                            peak.SaturationWarning = ((int)lwPeak.Warning & (int)LwPeakWarning.Saturated) != 0;
                        }
                        // The peak's own charge is used if set, otherwise the charge of its
                        // species target.
                        int z = lwPeak.HasValue(LwPeakAttribute.Z) ? lwPeak.Z : evidence.IonSpeciesTarget.Z;
                        peak.ChargeState = z;
                        peak.IonSpecies = evidence.IonSpeciesTarget.SpeciesString;
                        // First looks for a predicted peak within 0.5/|z| of the observed m/z. If
                        // none is in range, it takes the nearest predicted peak at any distance,
                        // which is NaN only when the target has no predicted peaks.
                        double calculatedMz = ClosestMatchingMz(lwPeak.CenterX, z, evidence.IonSpeciesTarget.PredictedPeaks);
                        if (double.IsNaN(calculatedMz))
                        {
                            calculatedMz = CalcMzForMz(lwPeak.CenterX, evidence.IonSpeciesTarget);
                        }
                        if (!double.IsNaN(calculatedMz))
                        {
                            peak.CalculatedMz = calculatedMz;
                        }
                        peaks.Add(peak);
                    }
                }
            }
            // Excess peaks need a spectrum. The scan stops at the shorter of the x and y arrays.
            if (excessPeaks && m_spectrum != null)
            {
                double[] xArray = m_spectrum.XArray;
                float[] yArray = m_spectrum.YArray;
                bool centroid = m_spectrum.MSStorageMode == MSStorageMode.PeakDetectedSpectrum;
                for (int i = 0; i < xArray.Length && i < yArray.Length; i++)
                {
                    // In centroid data every point with positive intensity is a peak. In profile
                    // data a point must be above its left neighbour and at least equal to its
                    // right one, so on a flat top only the first point counts. The end points are
                    // tested on their single neighbour.
                    bool isMaximum = yArray[i] > 0
                        && (centroid || ((i == 0 || yArray[i] > yArray[i - 1]) && (i == yArray.Length - 1 || yArray[i] >= yArray[i + 1])));
                    if (!isMaximum)
                    {
                        continue;
                    }
                    bool nearEvidence = false;
                    foreach (IMsPeak evidencePeak in peaks)
                    {
                        // The window is 0.5 m/z divided by the charge, with a minimum divisor of
                        // 1. For example, z = 2 gives ±0.25 and z = 0 gives ±0.5. Only peaks with
                        // an ion species string are tested, and the excess peaks added here set
                        // none, so they never suppress one another.
                        if (!string.IsNullOrEmpty(evidencePeak.IonSpecies)
                            && Math.Abs(evidencePeak.CenterX - xArray[i]) <= 0.5 / Math.Max(1, Math.Abs(evidencePeak.ChargeState)))
                        {
                            nearEvidence = true;
                            break;
                        }
                    }
                    if (!nearEvidence)
                    {
                        IMsPeak peak = new MsPeak();
                        peak.CenterX = xArray[i];
                        peak.Height = yArray[i];
                        peak.MaxY = yArray[i];
                        peaks.Add(peak);
                    }
                }
            }
            // Sorted by m/z before copying. List.Sort is not stable, so peaks with equal m/z may
            // come out in either order.
            peaks.Sort(delegate(IMsPeak a, IMsPeak b) { return a.CenterX.CompareTo(b.CenterX); });
            IMsPeakList peakList = new MsPeakList<MsPeak>();
            foreach (IMsPeak peak in peaks)
            {
                peakList.Add(peak);
            }
            return peakList;
        }

        /// <summary>
        /// Returns the centroid m/z of the predicted peak nearest to mz, with no tolerance. The
        /// earlier peak wins a tie, and an empty list gives NaN.
        /// </summary>
        private double CalcMzForMz(double mz, IonSpeciesTarget ionSpeciesTarget)
        {
            double calcZ = double.NaN;
            double minDelta = double.MaxValue;

            foreach (SpectralPeak predPk in ionSpeciesTarget.PredictedPeaks)
            {
                if (System.Math.Abs(mz - predPk.CentroidMZ) < minDelta)
                {
                    calcZ = predPk.CentroidMZ;
                    minDelta = System.Math.Abs(mz - calcZ);
                }
            }
            return (calcZ);
        }

        public double RT
        {
            get
            {
                return m_rt;
            }
            set
            {
                m_rt = value;
            }
        }

        public double[] RtScore
        {
            get
            {
                return m_rtScore;
            }
            set
            {
                m_rtScore = value;
            }
        }

        public double SpectrumBasePeakAbundance
        {
            get
            {
                return m_basePeakAbund;
            }
            set
            {
                m_basePeakAbund = value;
            }
        }

        public double SpectrumBasePeakMz
        {
            get
            {
                return m_basePeakMz;
            }
            set
            {
                m_basePeakMz = value;
            }
        }

        /// <summary>
        /// Setting a spectrum also caches its acquisition time ranges and spec filter. Background
        /// ranges are refreshed only when the filter is non-null, so otherwise the previous ones
        /// remain. Setting null changes only the spectrum reference.
        /// </summary>
        public IBDASpecData Spectrum
        {
            get
            {
                return m_spectrum;
            }
            set
            {
                m_spectrum = value;
                if (null != value)
                {
                    m_acqTimeRanges = m_spectrum.AcquiredTimeRange;
                    m_specFilter = m_spectrum.SpecFilter;
                    // Without a filter, SpecFilter becomes null while BackgroundAcqTimeRanges
                    // keeps its old value.
                    if (null != m_specFilter)
                    {
                        m_bgAcqTimeRanges = m_specFilter.BackgroundScanRanges;
                    }
                }
            }
        }

        public IBDASpecFilter SpecFilter
        {
            get
            {
                return m_specFilter;
            }
        }

        /// <summary>
        /// The same distinct-charge summary as the merged candidate gives, but over this
        /// candidate's evidence alone. All three outputs are 0 when no peak carries Z.
        /// </summary>
        public void GetZStatistics(out int minZ, out int maxZ, out int zCount)
        {
            List<int> allZValues = new List<int>();

            foreach (IonSpeciesEvidence ev in IonEvidenceList)
            {
                for (int ii = 0; ii < ev.EvidencePeakList.Count; ++ii)
                {
                    ILwMsPeak hit = ev.EvidencePeakList[ii];
                    if (hit.HasValue(LwPeakAttribute.Z) && !allZValues.Contains((int)hit.Z))
                    {
                        allZValues.Add((int)hit.Z);
                    }
                }
            }

            zCount = allZValues.Count;
            if (zCount > 0)
            {
                minZ = allZValues[0];
                maxZ = allZValues[0];

                for (int ii = 1; ii < allZValues.Count; ++ii)
                {
                    if (allZValues[ii] < minZ)
                    {
                        minZ = allZValues[ii];
                    }
                    if (allZValues[ii] > maxZ)
                    {
                        maxZ = allZValues[ii];
                    }
                }
            }
            else
            {
                minZ = 0;
                maxZ = 0;
            }
        }

        /// <summary>
        /// Evidence with a NaN least m/z is skipped. The array can therefore be shorter than
        /// PrecursorZArray, which has one entry per evidence, so the two are not index-aligned in
        /// that case.
        /// </summary>
        public double[] PrecursorMzArray
        {
            get
            {
                List<double> mzList = new List<double>();
                if (null != m_ionEvidence)
                {
                    foreach (IonSpeciesEvidence evidence in m_ionEvidence)
                    {
                        double mz = evidence.LeastMzEvidence;
                        if (!Double.IsNaN(mz))
                        {
                            mzList.Add(mz);
                        }
                    }
                }
                return (mzList.ToArray());
            }
        }

        /// <summary>
        /// One charge per evidence entry, taken from its species target, in list order.
        /// </summary>
        public int[] PrecursorZArray
        {
            get
            {
                List<int> zList = new List<int>();
                if (null != m_ionEvidence)
                {
                    foreach (IonSpeciesEvidence evidence in m_ionEvidence)
                    {
                        zList.Add(evidence.IonSpeciesTarget.Z);
                    }
                }
                return (zList.ToArray());
            }
        }

        /// <summary>
        /// Finds the predicted peak nearest to mz within the tolerance, or returns NaN if none is
        /// close enough. The compared value is an absolute m/z difference, not a relative one.
        /// </summary>
        private double ClosestMatchingMz(double mz, int chargeState, List<SpectralPeak> peakList)
        {
            double smallPpmError = double.MaxValue;
            double outputMz = double.NaN;

            // The tolerance is 0.5 m/z divided by |z|, and a zero charge keeps the full 0.5. For
            // example, 500.26 at z = 2 against predicted peaks 500.25 and 500.75 gives differences
            // of 0.01 and 0.49 with a limit of 0.25, so 500.25 is returned.
            double approxPpmError = 0.5;
            if (0 != chargeState)
            {
                approxPpmError /= Math.Abs(chargeState);
            }

            foreach (SpectralPeak pk in peakList)
            {
                double ppm = Math.Abs(mz - pk.CentroidMZ);
                if (ppm < smallPpmError && ppm <= approxPpmError)
                {
                    smallPpmError = ppm;
                    outputMz = pk.CentroidMZ;
                }
            }
            return (outputMz);
        }
    }

    /// <summary>
    /// A ranking key: Index points back into the list being searched, while Score and Abundance
    /// decide the order. The class is also its own comparer.
    /// </summary>
    class ScoreAbundPair : IComparer<ScoreAbundPair>
    {
        public int Index;
        public double Score;
        public double Abundance;

        /// <summary>
        /// Returns a new comparer instance on every call; its field values play no part in
        /// comparisons.
        /// </summary>
        public static IComparer<ScoreAbundPair> Comparer
        {
            get
            {
                return new ScoreAbundPair(0, 0.0, 0.0);
            }
        }

        public ScoreAbundPair(int index, double score, double abund)
        {
            Index = index;
            Score = score;
            Abundance = abund;
        }

        /// <summary>
        /// A null sorts below any instance, and two nulls are equal. The higher score wins, and
        /// equal scores fall back to the higher abundance. A NaN score is neither less nor greater,
        /// so abundance alone then decides.
        /// </summary>
        int IComparer<ScoreAbundPair>.Compare(ScoreAbundPair x, ScoreAbundPair y)
        {
            if (x is null)
            {
                if (y is null)
                    return 0;

                return -1;
            }

            if (y is null)
                return 1;

            if (object.ReferenceEquals(x, y))
                return 0;

            if (x.Score < y.Score)
            {
                return -1;
            }
            if (x.Score > y.Score)
            {
                return 1;
            }

            return x.Abundance.CompareTo(y.Abundance);
        }
    }
}
