using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry
{
    /// <summary>
    /// How the isotopes of an ion cluster are modelled when a measured cluster is grouped and
    /// compared with the predicted one.
    /// </summary>
    public enum IsotopeModel
    {
        /// <summary>Isotope pattern of small (non-polar) molecules</summary>
        NonPolar = 0,

        /// <summary>Isotope pattern of small molecules, overlapping clusters kept apart</summary>
        NonPolarRepectOverlap = 1,

        /// <summary>Isotope pattern of polar molecules (peptides)</summary>
        Polar = 2,

        /// <summary>Isotope pattern of polar molecules, overlapping clusters kept apart</summary>
        PolarRepectOverlap = 3,

        /// <summary>Only the most abundant isotope of the cluster is used</summary>
        MaxAbundanceOnly = 4
    }

    /// <summary>How the peaks of one ion's isotope cluster are told apart from others.</summary>
    public interface IIonGroupingParameters
    {
        IsotopeModel IsotopeModel { get; set; }

        /// <summary>Allowed deviation of the spacing of isotope peaks, in mDa.</summary>
        double MzSpacingToleranceMDa { get; set; }

        /// <summary>Allowed deviation of the spacing of isotope peaks, in ppm.</summary>
        double MzSpacingTolerancePpm { get; set; }
    }

    /// <summary>The deviations expected between measured and predicted values (one standard deviation).</summary>
    public interface IExpectedDeviationParameters
    {
        /// <summary>Of an isotope's abundance, in percent of the largest isotope.</summary>
        double AbundanceDeviationPct { get; set; }

        /// <summary>Of an m/z, the absolute part in mDa.</summary>
        double MzDeviationMDa { get; set; }

        /// <summary>Of an m/z, the relative part in ppm.</summary>
        double MzDeviationPpm { get; set; }

        /// <summary>Of a retention time, in minutes.</summary>
        double RtDeviationMin { get; set; }
    }

    /// <summary>Weights of the scores; a score whose weight is 0 is not computed.</summary>
    public interface IScoreWeightingParameters
    {
        float MassScoreWeight { get; set; }

        float IonAbundanceScoreWeight { get; set; }

        float IonSpacingScoreWeight { get; set; }

        float RtScoreWeight { get; set; }
    }

    /// <summary>The scores (0 to 100) of a measured isotope cluster against the predicted one.</summary>
    public interface IAmrtMatch
    {
        /// <summary>How well the measured masses match the predicted ones.</summary>
        double MassScore { get; }

        /// <summary>How well the measured isotope abundances match the predicted ones.</summary>
        double IonAbundanceScore { get; }

        /// <summary>How well the measured isotope spacings match the predicted ones.</summary>
        double IonSpacingScore { get; }
    }

    /// <summary>How the isotopes of an ion cluster are grouped.</summary>
    public class IonGroupingParameters : IIonGroupingParameters
    {
        public IonGroupingParameters()
        {
            IsotopeModel = IsotopeModel.NonPolar;
            MzSpacingToleranceMDa = 2.0;
            MzSpacingTolerancePpm = 7.0;
        }

        public IsotopeModel IsotopeModel { get; set; }

        public double MzSpacingToleranceMDa { get; set; }

        public double MzSpacingTolerancePpm { get; set; }
    }

    /// <summary>The deviations expected between measured and predicted values.</summary>
    public class ExpectedDeviationParameters : IExpectedDeviationParameters
    {
        public ExpectedDeviationParameters()
        {
            AbundanceDeviationPct = 7.5;
            MzDeviationMDa = 2.0;
            MzDeviationPpm = 3.0;
            RtDeviationMin = 0.15;
        }

        public double AbundanceDeviationPct { get; set; }

        public double MzDeviationMDa { get; set; }

        public double MzDeviationPpm { get; set; }

        public double RtDeviationMin { get; set; }
    }

    /// <summary>Weights of the scores.</summary>
    public class ScoreWeightingParameters : IScoreWeightingParameters
    {
        public ScoreWeightingParameters()
        {
            MassScoreWeight = 100;
            IonAbundanceScoreWeight = 60;
            IonSpacingScoreWeight = 50;
            RtScoreWeight = 100;
        }

        public float MassScoreWeight { get; set; }

        public float IonAbundanceScoreWeight { get; set; }

        public float IonSpacingScoreWeight { get; set; }

        public float RtScoreWeight { get; set; }
    }

    /// <summary>The scores of a measured isotope cluster against the predicted one.</summary>
    public class AmrtMatch : IAmrtMatch
    {
        public AmrtMatch(double massScore, double ionAbundanceScore, double ionSpacingScore)
        {
            MassScore = massScore;
            IonAbundanceScore = ionAbundanceScore;
            IonSpacingScore = ionSpacingScore;
        }

        public double MassScore { get; private set; }

        public double IonAbundanceScore { get; private set; }

        public double IonSpacingScore { get; private set; }
    }

    /// <summary>
    /// Scores accurate mass and retention time matches. Each predicted isotope is paired with the
    /// nearest measured peak within three expected m/z deviations; a score is 100 for a perfect
    /// match and falls as a Gaussian of the deviation measured in expected deviations:
    /// the mass score from the abundance-weighted m/z error, the abundance score from the
    /// abundances (the measured ones scaled onto the predicted by least squares, a missing isotope
    /// counting as abundance 0), the spacing score from the distances of neighbouring isotopes.
    /// </summary>
    public class AmrtScoreCalculator
    {
        /// <summary>Predicted isotopes below this percentage of the largest one are not scored.</summary>
        private const double c_MinPredictedPct = 1.0;

        /// <summary>Pairing window in expected m/z deviations.</summary>
        private const double c_WindowSigmas = 3.0;

        /// <summary>
        /// Scores a measured cluster against the predicted isotope pattern of an ion. The modifier
        /// formulas and electron count describe that ion; the predicted pattern already holds
        /// their effect.
        /// </summary>
        public IAmrtMatch CalculateAmMatchScores(ILwMsPeakList observedPeaks, IMsXyData predicted,
            string addNeutralFormula, string subNeutralFormula, int electronMods,
            IIonGroupingParameters ionGrouping, IExpectedDeviationParameters deviations,
            IScoreWeightingParameters weights)
        {
            if (observedPeaks == null || observedPeaks.Count == 0 || predicted == null || predicted.Count == 0)
            {
                return null;
            }

            // The predicted isotopes worth scoring, in m/z order, in percent of the largest.
            double maxPredicted = 0;
            for (int i = 0; i < predicted.Count; i++)
            {
                maxPredicted = Math.Max(maxPredicted, predicted.GetY(i));
            }
            if (maxPredicted <= 0)
            {
                return null;
            }
            List<double> predMz = new List<double>();
            List<double> predPct = new List<double>();
            for (int i = 0; i < predicted.Count; i++)
            {
                double pct = 100.0 * predicted.GetY(i) / maxPredicted;
                bool use = ionGrouping != null && ionGrouping.IsotopeModel == IsotopeModel.MaxAbundanceOnly
                    ? pct >= 100.0
                    : pct >= c_MinPredictedPct;
                if (use)
                {
                    predMz.Add(predicted.GetX(i));
                    predPct.Add(pct);
                }
            }

            // Pair each predicted isotope with the nearest measured peak.
            double[] obsMz = new double[predMz.Count];
            double[] obsHeight = new double[predMz.Count];
            bool[] found = new bool[predMz.Count];
            for (int i = 0; i < predMz.Count; i++)
            {
                double window = c_WindowSigmas * MzDeviation(predMz[i], deviations);
                if (ionGrouping != null)
                {
                    window = Math.Max(window, ionGrouping.MzSpacingToleranceMDa / 1000.0 + ionGrouping.MzSpacingTolerancePpm * predMz[i] / 1.0e6);
                }
                double best = double.MaxValue;
                for (int j = 0; j < observedPeaks.Count; j++)
                {
                    ILwMsPeak peak = observedPeaks[j];
                    double distance = Math.Abs(peak.CenterX - predMz[i]);
                    if (distance <= window && distance < best)
                    {
                        best = distance;
                        obsMz[i] = peak.CenterX;
                        obsHeight[i] = peak.Height;
                        found[i] = true;
                    }
                }
            }

            double massScore = 0;
            double abundanceScore = 0;
            double spacingScore = 0;
            if (weights == null || weights.MassScoreWeight != 0)
            {
                massScore = MassScore(predMz, predPct, obsMz, found, deviations);
            }
            if (weights == null || weights.IonAbundanceScoreWeight != 0)
            {
                abundanceScore = AbundanceScore(predPct, obsHeight, found, deviations);
            }
            if (weights == null || weights.IonSpacingScoreWeight != 0)
            {
                spacingScore = SpacingScore(predMz, obsMz, found, deviations);
            }
            return new AmrtMatch(massScore, abundanceScore, spacingScore);
        }

        /// <summary>
        /// Scores an observed retention time against the expected one (0 to 100): a Gaussian of the
        /// difference in expected errors.
        /// </summary>
        public double CalculateRtMatchScore(double observedRT, double expectedRT, double expectedRtError)
        {
            if (double.IsNaN(observedRT) || double.IsNaN(expectedRT) || double.IsInfinity(expectedRT))
            {
                return 0;
            }
            if (expectedRtError <= 0)
            {
                return observedRT == expectedRT ? 100.0 : 0.0;
            }
            return Gaussian((observedRT - expectedRT) / expectedRtError);
        }

        private static double MzDeviation(double mz, IExpectedDeviationParameters deviations)
        {
            double mDa = deviations == null ? 2.0 : deviations.MzDeviationMDa;
            double ppm = deviations == null ? 3.0 : deviations.MzDeviationPpm;
            double sigma = mDa / 1000.0 + ppm * mz / 1.0e6;
            return sigma > 0 ? sigma : 1.0e-6;
        }

        /// <summary>100 at 0, falling as exp(-x²/2).</summary>
        private static double Gaussian(double deviations)
        {
            return 100.0 * Math.Exp(-0.5 * deviations * deviations);
        }

        private static double MassScore(List<double> predMz, List<double> predPct, double[] obsMz, bool[] found, IExpectedDeviationParameters deviations)
        {
            double weighted = 0;
            double weightSum = 0;
            for (int i = 0; i < predMz.Count; i++)
            {
                if (found[i])
                {
                    weighted += predPct[i] * (obsMz[i] - predMz[i]) / MzDeviation(predMz[i], deviations);
                    weightSum += predPct[i];
                }
            }
            return weightSum > 0 ? Gaussian(weighted / weightSum) : 0;
        }

        private static double AbundanceScore(List<double> predPct, double[] obsHeight, bool[] found, IExpectedDeviationParameters deviations)
        {
            double cross = 0;
            double square = 0;
            int matched = 0;
            for (int i = 0; i < predPct.Count; i++)
            {
                if (found[i])
                {
                    cross += obsHeight[i] * predPct[i];
                    square += obsHeight[i] * obsHeight[i];
                    matched++;
                }
            }
            if (matched == 0 || square <= 0)
            {
                return 0;
            }
            double scale = cross / square;
            double sigma = deviations == null || deviations.AbundanceDeviationPct <= 0 ? 7.5 : deviations.AbundanceDeviationPct;
            double sum = 0;
            for (int i = 0; i < predPct.Count; i++)
            {
                double observed = found[i] ? obsHeight[i] * scale : 0;
                double r = (observed - predPct[i]) / sigma;
                sum += r * r;
            }
            return 100.0 * Math.Exp(-0.5 * sum / predPct.Count);
        }

        private static double SpacingScore(List<double> predMz, double[] obsMz, bool[] found, IExpectedDeviationParameters deviations)
        {
            double sum = 0;
            int pairs = 0;
            for (int i = 1; i < predMz.Count; i++)
            {
                if (found[i] && found[i - 1])
                {
                    double sigma = Math.Sqrt(2.0) * MzDeviation(predMz[i], deviations);
                    double r = ((obsMz[i] - obsMz[i - 1]) - (predMz[i] - predMz[i - 1])) / sigma;
                    sum += r * r;
                    pairs++;
                }
            }
            if (pairs == 0)
            {
                return 0;
            }
            return 100.0 * Math.Exp(-0.5 * sum / pairs);
        }
    }
}
