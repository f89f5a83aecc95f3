using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Peak and cluster helpers of the compound database search: the m/z tolerance of a peak, the
    /// peak of a spectrum at an m/z, the isotope cluster a peak starts, and the probability that a
    /// measured mass is a reference mass.
    /// </summary>
    public class MsUtilities
    {
        /// <summary>The mass difference between the isotope peaks of a cluster (13C - 12C).</summary>
        public const double IsotopeSpacing = 1.0033548;

        /// <summary>The most isotope peaks a cluster takes.</summary>
        private const int MaxClusterPeaks = 6;

        private readonly IPSetChargeStateAssignment m_psetCharge;
        private readonly IPSetTofPeakFinder m_psetTofPeakFinder;

        public MsUtilities(IPSetChargeStateAssignment psetCharge, IPSetTofPeakFinder psetTofPeakFinder)
        {
            m_psetCharge = psetCharge;
            m_psetTofPeakFinder = psetTofPeakFinder;
        }

        /// <summary>
        /// How well a measured mass matches a reference mass (0 to 1): a Gaussian of the
        /// difference over the expected error, which is the mDa coefficient plus the ppm
        /// coefficient of the reference mass (MS or MS/MS coefficients by level).
        /// </summary>
        public static double MassMatchProbability(double observedMass, double referenceMass, MSLevel level, IPSetIdentityScoring psetIdScoring)
        {
            double mDa = level == MSLevel.MSMS ? psetIdScoring.MsMsMassErrorCoeffMDa : psetIdScoring.MsMassErrorCoeffMDa;
            double ppm = level == MSLevel.MSMS ? psetIdScoring.MsMsMassErrorCoeffPpm : psetIdScoring.MsMassErrorCoeffPpm;
            double sigma = mDa / 1000.0 + Math.Abs(referenceMass) * ppm / 1e6;
            double delta = observedMass - referenceMass;
            if (sigma <= 0.0)
            {
                return delta == 0.0 ? 1.0 : 0.0;
            }
            return Math.Exp(-0.5 * (delta / sigma) * (delta / sigma));
        }

        /// <summary>
        /// The tolerance (ppm) within which a peak is the one at an m/z: 20 ppm, 50 ppm for
        /// compounds whose m/z came from a precursor selection (MS/MS, split runs).
        /// </summary>
        public double MzMatchTolerance(double mz, CpdMiningAlgorithm miningAlgorithm)
        {
            double ppm = 20.0;
            if (miningAlgorithm == CpdMiningAlgorithm.SimpleMsMs || miningAlgorithm == CpdMiningAlgorithm.SplitRun)
            {
                ppm = 50.0;
            }
            return ppm;
        }

        /// <summary>
        /// The peak of the spectrum's peak list closest to the m/z within the tolerance; with none,
        /// a new peak at the most abundant point of the spectrum within the tolerance (null when
        /// the spectrum has no point there either).
        /// </summary>
        public IMsPeak ClosestExistingOrNewPeak(double mz, IMassSpectrum spectrum, double tolerancePpm)
        {
            double tolerance = Math.Abs(mz) * tolerancePpm / 1e6;
            IMsPeak closest = null;
            if (spectrum.PeakList != null)
            {
                foreach (IPeak peak in spectrum.PeakList)
                {
                    IMsPeak msPeak = peak as IMsPeak;
                    if (msPeak != null && Math.Abs(msPeak.CenterX - mz) <= tolerance
                        && (closest == null || Math.Abs(msPeak.CenterX - mz) < Math.Abs(closest.CenterX - mz)))
                    {
                        closest = msPeak;
                    }
                }
            }
            if (closest != null)
            {
                return closest;
            }
            IFXArrayStore store = spectrum.XYStore as IFXArrayStore;
            if (store == null)
            {
                return null;
            }
            double[] x = store.GetXArray();
            float[] y = store.GetYArray();
            int best = -1;
            for (int i = 0; i < x.Length; i++)
            {
                if (Math.Abs(x[i] - mz) <= tolerance && (best < 0 || y[i] > y[best]))
                {
                    best = i;
                }
            }
            if (best < 0)
            {
                return null;
            }
            MsPeak created = new MsPeak();
            created.CenterX = x[best];
            created.Height = y[best];
            return created;
        }

        /// <summary>
        /// The isotope cluster starting at a peak: the peaks of the spectrum at the m/z plus one
        /// isotope spacing over the charge (1 when unknown) after another, each found within the
        /// m/z tolerance, until one is missing.
        /// </summary>
        public List<IMsPeak> GetClusterPeaks(IMassSpectrum spectrum, double mz, double height, int charge, string speciesString)
        {
            List<IMsPeak> cluster = new List<IMsPeak>();
            int z = charge == 0 ? 1 : Math.Abs(charge);
            double tolerancePpm = MzMatchTolerance(mz, ((IDescription)spectrum.Description).CpdMiningAlgorithm);
            IMsPeak first = ClosestExistingOrNewPeak(mz, spectrum, tolerancePpm);
            if (first == null)
            {
                return cluster;
            }
            cluster.Add(first);
            for (int k = 1; k < MaxClusterPeaks; k++)
            {
                IMsPeak next = ClosestExistingOrNewPeak(first.CenterX + k * IsotopeSpacing / z, spectrum, tolerancePpm);
                if (next == null || next.Height <= 0)
                {
                    break;
                }
                cluster.Add(next);
            }
            return cluster;
        }

        /// <summary>The peaks as spectral peaks (null for null).</summary>
        public IList<SpectralPeak> PeakListToSpectralPeakList(List<IMsPeak> peaks)
        {
            if (peaks == null)
            {
                return null;
            }
            List<SpectralPeak> spectralPeaks = new List<SpectralPeak>();
            foreach (IMsPeak peak in peaks)
            {
                spectralPeaks.Add(new SpectralPeak(peak.CenterX, (float)peak.Height));
            }
            return spectralPeaks;
        }

        /// <summary>
        /// True when the formula holds an element other than C, H, N, O and the single-isotope
        /// F, P, I: those (S, Cl, Br, Si...) shape the isotope pattern, so its abundances matter.
        /// </summary>
        public static bool FormulaHasSpecialElements(string formula)
        {
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(formula ?? string.Empty, "[A-Z][a-z]?"))
            {
                if (Array.IndexOf(new string[] { "C", "H", "N", "O", "F", "P", "I", "D" }, m.Value) < 0) return true;
            }
            return false;
        }
    }

    /// <summary>Conversions between kinds of errors.</summary>
    public static class CommonAlgorithms
    {
        /// <summary>
        /// An isotope spacing is measured more precisely than a mass: the error of a spacing is
        /// the mass error divided by this factor.
        /// </summary>
        public static class MassErrorToSpacingErroConvertor
        {
            public const double Factor = 2.0;
        }
    }

    /// <summary>
    /// Scores a measured isotope cluster against the predicted pattern of a formula: how well the
    /// relative abundances and the spacings agree (0 to 1 each).
    /// </summary>
    public class IsotopeMatcher
    {
        private readonly double[] m_spacingErrorCoeffs;
        private readonly float m_abundanceError;

        /// <param name="spacingErrorCoeffs">The expected spacing error: an absolute (Da) and a relative term.</param>
        /// <param name="abundanceError">The expected relative abundance error (a fraction).</param>
        public IsotopeMatcher(double[] spacingErrorCoeffs, float abundanceError, bool useSaturation, bool useCentroidWidth, int minPeaks)
        {
            m_spacingErrorCoeffs = spacingErrorCoeffs;
            m_abundanceError = abundanceError;
        }

        /// <summary>
        /// Compares the first peaks both hold: the measured abundances relative to their sum with
        /// the predicted ones, and the measured spacings from the first peak with the predicted
        /// ones; each score is a Gaussian of the mean squared error over the expected error.
        /// </summary>
        public void CalculateMatchingScore(SpectralPeak[] predicted, IList<SpectralPeak> measured, byte charge, ref float abundanceScore, ref float spacingScore)
        {
            int n = Math.Min(predicted.Length, measured.Count);
            if (n == 0)
            {
                return;
            }
            double predictedSum = 0.0;
            double measuredSum = 0.0;
            for (int i = 0; i < n; i++)
            {
                predictedSum += predicted[i].Height;
                measuredSum += measured[i].Height;
            }
            double abundanceChi = 0.0;
            for (int i = 0; i < n; i++)
            {
                double expected = predictedSum > 0 ? predicted[i].Height / predictedSum : 0.0;
                double observed = measuredSum > 0 ? measured[i].Height / measuredSum : 0.0;
                double sigma = Math.Max(m_abundanceError * Math.Max(expected, 0.01), 1e-6);
                abundanceChi += ((observed - expected) / sigma) * ((observed - expected) / sigma);
            }
            abundanceScore = (float)Math.Exp(-0.5 * abundanceChi / n);

            if (n < 2)
            {
                spacingScore = 1.0f;
                return;
            }
            double spacingChi = 0.0;
            for (int i = 1; i < n; i++)
            {
                double expected = predicted[i].CentroidMZ - predicted[0].CentroidMZ;
                double observed = measured[i].CentroidMZ - measured[0].CentroidMZ;
                double sigma = Math.Max(m_spacingErrorCoeffs[0] + m_spacingErrorCoeffs[1] * measured[i].CentroidMZ, 1e-9);
                spacingChi += ((observed - expected) / sigma) * ((observed - expected) / sigma);
            }
            spacingScore = (float)Math.Exp(-0.5 * spacingChi / (n - 1));
        }
    }

    /// <summary>The precursor isotope cluster of an MS/MS compound and its charge.</summary>
    public interface IPrecursorIdResults : IResult
    {
        List<IMsPeak> Peaks { get; }
        int ChargeState { get; }
    }

    /// <summary>The precursor isotope cluster of an MS/MS compound and its charge.</summary>
    [Serializable]
    public class PrecursorIdResults : IPrecursorIdResults
    {
        private readonly List<IMsPeak> m_peaks;
        private readonly int m_chargeState;

        public PrecursorIdResults(List<IMsPeak> cluster, int chargeState)
        {
            m_peaks = new List<IMsPeak>(cluster);
            m_chargeState = chargeState;
        }

        public List<IMsPeak> Peaks
        {
            get { return m_peaks; }
        }

        public int ChargeState
        {
            get { return m_chargeState; }
        }

        void IResult.SynchronizeCompoundResultAttributes(ICompound compound)
        {
        }

        void IResult.ClearCompoundResultAttributes(ICompound compound)
        {
        }

        bool IResult.ContainIDResult()
        {
            return false;
        }

        object ICloneable.Clone()
        {
            return new PrecursorIdResults(m_peaks, m_chargeState);
        }
    }

    /// <summary>A list that sorts its items by the value of an attribute.</summary>
    public interface ISortByAttribute
    {
        /// <summary>Sorts the items by the attribute, largest first.</summary>
        void Sort(ResultAttribute attribute);
    }
}
