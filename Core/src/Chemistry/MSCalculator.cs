using System;
using System.Collections.Generic;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Mass and isotope pattern calculations for formulas and ion species.
    /// </summary>
    public static class MSCalculator
    {
        #region Constants
        /// <summary>Isotope combinations below this fraction of the largest are dropped while convolving.</summary>
        private const double PruneFraction = 1e-9;
        /// <summary>Combinations of one nominal mass closer than this (u) are joined while convolving.</summary>
        private const double JoinTolerance = 1e-5;
        /// <summary>Centroided peaks below this fraction of the largest are left out of a pattern.</summary>
        private const double MinRelativeHeight = 1e-4;
        /// <summary>Profile points per FWHM.</summary>
        private const int PointsPerWidth = 10;
        /// <summary>At most this many profile points.</summary>
        private const int MaxProfilePoints = 100000;
        /// <summary>A profile peak is drawn out to this many FWHM on each side of its centre.</summary>
        private const double ProfileReach = 2.0;
        #endregion

        #region Formula checks and masses
        /// <summary>
        /// True when the text is a formula Molecule.Parse reads.
        /// </summary>
        public static bool FormulaIsValid(string formula)
        {
            if (string.IsNullOrEmpty(formula))
            {
                return false;
            }
            try
            {
                Molecule.Parse(formula);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the text is an element symbol ("C", "Cl"), deuterium ("D") or an isotope of
        /// one ("[13C]").
        /// </summary>
        public static bool SymbolIsElement(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return false;
            }
            try
            {
                Molecule molecule = Molecule.Parse(symbol);
                int count = 0;
                foreach (KeyValuePair<ElementData, KeyValuePair<int, int>> atom in molecule.Atoms)
                {
                    count += atom.Value.Value;
                }
                return count == 1 && Molecule.CompactFormula(symbol) == symbol;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Mass of the formula with the lightest isotope of each element.
        /// </summary>
        public static double CalculateLowestIsotopeMass(string formula)
        {
            return Molecule.Parse(formula).LowestIsotopeMass;
        }

        /// <summary>
        /// m/z of the species' lightest isotope peak, made from the formula.
        /// </summary>
        public static double CalculateLowestIsotopeMZ(string formula, IIonSpeciesDetails species)
        {
            Molecule ion = SpeciesDefinition.IonMolecule(Molecule.Parse(formula), species);
            return ToMZ(ion.LowestIsotopeMass, species);
        }

        /// <summary>
        /// m/z of the species' lightest isotope peak, made from a neutral (lowest isotope) mass.
        /// </summary>
        public static double CalculateLowestIsotopeMZ(double neutralMass, IIonSpeciesDetails species)
        {
            return ToMZ(IonMass(neutralMass, species, false), species);
        }

        /// <summary>
        /// Monoisotopic m/z of the species made from a neutral monoisotopic mass:
        /// (BaseCount * mass + ModifierCount * modifier - neutral loss + ElectronCount * electron) / |charge|.
        /// </summary>
        public static double CalculateMonoisotopicMZ(double neutralMass, IIonSpeciesDetails species)
        {
            return ToMZ(IonMass(neutralMass, species, true), species);
        }
        #endregion

        #region Isotope pattern
        /// <summary>
        /// The isotope pattern of the species made from the formula, with peaks of 0.1 m/z width.
        /// </summary>
        public static IsotopePattern CalculateIsotopePattern(string formula, IIonSpeciesDetails species)
        {
            return CalculateIsotopePattern(formula, species, new ConstantWidth(0.1));
        }

        /// <summary>
        /// The isotope pattern of the species made from the formula. The isotope combinations of
        /// the ion are found by convolving each element's natural isotope distribution; the
        /// combinations of one nominal mass that lie closer than the peak width (peakWidth.Y at
        /// their m/z, the FWHM) are centroided into one peak; the profile is the sum of Gaussian
        /// peaks of that width. Heights are scaled so that the largest is 1. Throws
        /// MSDAApplicationException (message BaseMsUtilsMessage.IsotopePatternError) for a formula
        /// that does not parse or a species that takes away more than the formula holds.
        /// </summary>
        public static IsotopePattern CalculateIsotopePattern(string formula, IIonSpeciesDetails species, IFunction peakWidth)
        {
            Molecule ion;
            try
            {
                ion = SpeciesDefinition.IonMolecule(Molecule.Parse(formula), species);
                if (ion.IsEmpty)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The ion of '{0}' holds no atom.", formula));
                }
            }
            catch (ArgumentException ex)
            {
                throw new MSDAApplicationException(new UserMessage(ProgramModule.BaseMsUtils, BaseMsUtilsMessage.IsotopePatternError), ex);
            }

            List<Combination> combinations = new List<Combination>();
            combinations.Add(new Combination(0, 1, 0));
            foreach (KeyValuePair<ElementData, KeyValuePair<int, int>> atom in ion.Atoms)
            {
                combinations = Convolve(combinations, ElementDistribution(atom.Key, atom.Value.Key, atom.Value.Value));
            }

            int charge = Math.Abs(species.ElectronCount);
            double divisor = charge == 0 ? 1 : charge;
            foreach (Combination c in combinations)
            {
                c.Mass = (c.Mass + species.ElectronCount * ElementTable.ElectronMass) / divisor;
            }
            combinations.Sort(delegate(Combination a, Combination b) { return a.Mass.CompareTo(b.Mass); });

            SpectralPeak[] peaks = Centroid(combinations, peakWidth);
            double[] profile;
            double start, delta;
            Profile(combinations, peakWidth, out profile, out start, out delta);
            return new IsotopePattern(peaks, profile, start, delta);
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// One isotope combination: its mass, probability and nominal mass.
        /// </summary>
        private sealed class Combination
        {
            public double Mass;
            public double Probability;
            public int Nominal;

            public Combination(double mass, double probability, int nominal)
            {
                Mass = mass;
                Probability = probability;
                Nominal = nominal;
            }
        }

        /// <summary>
        /// The same width at every m/z.
        /// </summary>
        private sealed class ConstantWidth : IFunction
        {
            private readonly double m_width;

            public ConstantWidth(double width)
            {
                m_width = width;
            }

            bool IFunction.IsConstant
            {
                get { return true; }
            }

            double IFunction.Y(double x)
            {
                return m_width;
            }
        }

        private static double IonMass(double neutralMass, IIonSpeciesDetails species, bool monoisotopic)
        {
            double mass = neutralMass * species.BaseCount;
            if (species.ModifierCount != 0 && !string.IsNullOrEmpty(species.ModifierFormula))
            {
                Molecule modifier = Molecule.Parse(species.ModifierFormula);
                mass += species.ModifierCount * (monoisotopic ? modifier.MonoisotopicMass : modifier.LowestIsotopeMass);
            }
            if (!string.IsNullOrEmpty(species.NeutralLoss))
            {
                Molecule loss = Molecule.Parse(species.NeutralLoss);
                mass -= monoisotopic ? loss.MonoisotopicMass : loss.LowestIsotopeMass;
            }
            return mass;
        }

        private static double ToMZ(double ionMass, IIonSpeciesDetails species)
        {
            int charge = Math.Abs(species.ElectronCount);
            return (ionMass + species.ElectronCount * ElementTable.ElectronMass) / (charge == 0 ? 1 : charge);
        }

        /// <summary>
        /// The distribution of count atoms of the element (of one fixed isotope when massNumber is
        /// not 0), by repeated squaring.
        /// </summary>
        private static List<Combination> ElementDistribution(ElementData element, int massNumber, int count)
        {
            List<Combination> single = new List<Combination>();
            if (massNumber != 0)
            {
                IsotopeData isotope = element.Isotope(massNumber);
                single.Add(new Combination(isotope.Mass * count, 1, isotope.MassNumber * count));
                return single;
            }
            double total = 0;
            foreach (IsotopeData isotope in element.Isotopes)
            {
                total += isotope.Abundance;
            }
            foreach (IsotopeData isotope in element.Isotopes)
            {
                single.Add(new Combination(isotope.Mass, isotope.Abundance / total, isotope.MassNumber));
            }

            List<Combination> result = new List<Combination>();
            result.Add(new Combination(0, 1, 0));
            List<Combination> power = single;
            while (count > 0)
            {
                if ((count & 1) != 0)
                {
                    result = Convolve(result, power);
                }
                count >>= 1;
                if (count > 0)
                {
                    power = Convolve(power, power);
                }
            }
            return result;
        }

        /// <summary>
        /// All sums of one combination of each list, joined by nominal mass and tolerance, the
        /// smallest pruned.
        /// </summary>
        private static List<Combination> Convolve(List<Combination> a, List<Combination> b)
        {
            List<Combination> all = new List<Combination>(a.Count * b.Count);
            double largest = 0;
            foreach (Combination x in a)
            {
                foreach (Combination y in b)
                {
                    Combination sum = new Combination(x.Mass + y.Mass, x.Probability * y.Probability, x.Nominal + y.Nominal);
                    largest = Math.Max(largest, sum.Probability);
                    all.Add(sum);
                }
            }
            all.Sort(delegate(Combination p, Combination q)
            {
                int result = p.Nominal.CompareTo(q.Nominal);
                return result != 0 ? result : p.Mass.CompareTo(q.Mass);
            });

            List<Combination> joined = new List<Combination>();
            foreach (Combination c in all)
            {
                if (c.Probability < largest * PruneFraction)
                {
                    continue;
                }
                Combination last = joined.Count > 0 ? joined[joined.Count - 1] : null;
                if (last != null && last.Nominal == c.Nominal && c.Mass - last.Mass < JoinTolerance)
                {
                    double p = last.Probability + c.Probability;
                    last.Mass = (last.Mass * last.Probability + c.Mass * c.Probability) / p;
                    last.Probability = p;
                }
                else
                {
                    joined.Add(c);
                }
            }
            return joined;
        }

        /// <summary>
        /// One peak per group of combinations of one nominal mass that lie closer than the FWHM:
        /// at the probability-weighted mean m/z, with the summed probability; scaled to the
        /// largest, the smallest dropped, in ascending m/z.
        /// </summary>
        private static SpectralPeak[] Centroid(List<Combination> combinations, IFunction peakWidth)
        {
            Dictionary<int, List<Combination>> byNominal = new Dictionary<int, List<Combination>>();
            foreach (Combination c in combinations)
            {
                List<Combination> group;
                if (!byNominal.TryGetValue(c.Nominal, out group))
                {
                    group = new List<Combination>();
                    byNominal.Add(c.Nominal, group);
                }
                group.Add(c);
            }

            List<double[]> centroids = new List<double[]>();
            foreach (List<Combination> group in byNominal.Values)
            {
                double sumMz = 0, sumP = 0, lastMz = double.NaN;
                foreach (Combination c in group)
                {
                    if (sumP > 0 && c.Mass - lastMz >= peakWidth.Y(c.Mass))
                    {
                        centroids.Add(new double[] { sumMz / sumP, sumP });
                        sumMz = 0;
                        sumP = 0;
                    }
                    sumMz += c.Mass * c.Probability;
                    sumP += c.Probability;
                    lastMz = c.Mass;
                }
                centroids.Add(new double[] { sumMz / sumP, sumP });
            }

            double largest = 0;
            foreach (double[] centroid in centroids)
            {
                largest = Math.Max(largest, centroid[1]);
            }
            List<SpectralPeak> peaks = new List<SpectralPeak>();
            foreach (double[] centroid in centroids)
            {
                if (centroid[1] >= largest * MinRelativeHeight)
                {
                    peaks.Add(new SpectralPeak(centroid[0], (float)(centroid[1] / largest)));
                }
            }
            peaks.Sort(delegate(SpectralPeak a, SpectralPeak b) { return a.CentroidMZ.CompareTo(b.CentroidMZ); });
            return peaks.ToArray();
        }

        /// <summary>
        /// The sum of a Gaussian of FWHM peakWidth.Y(m/z) for each combination, sampled at
        /// PointsPerWidth points per FWHM (of the lowest m/z) from ProfileReach + 0.5 widths below
        /// the first combination to as far above the last, scaled to its largest point.
        /// </summary>
        private static void Profile(List<Combination> combinations, IFunction peakWidth, out double[] profile, out double start, out double delta)
        {
            double largestP = 0;
            foreach (Combination c in combinations)
            {
                largestP = Math.Max(largestP, c.Probability);
            }
            List<Combination> shown = combinations.FindAll(delegate(Combination c) { return c.Probability >= largestP * MinRelativeHeight * 0.01; });

            double firstMz = shown[0].Mass;
            double lastMz = shown[shown.Count - 1].Mass;
            double firstWidth = peakWidth.Y(firstMz);
            double lastWidth = peakWidth.Y(lastMz);
            start = firstMz - (ProfileReach + 0.5) * firstWidth;
            double end = lastMz + (ProfileReach + 0.5) * lastWidth;
            delta = firstWidth / PointsPerWidth;
            if ((end - start) / delta > MaxProfilePoints)
            {
                delta = (end - start) / MaxProfilePoints;
            }
            profile = new double[(int)Math.Ceiling((end - start) / delta) + 1];

            foreach (Combination c in shown)
            {
                double width = peakWidth.Y(c.Mass);
                double sigma = width / (2.0 * Math.Sqrt(2.0 * Math.Log(2.0)));
                int from = Math.Max(0, (int)Math.Floor((c.Mass - ProfileReach * width - start) / delta));
                int to = Math.Min(profile.Length - 1, (int)Math.Ceiling((c.Mass + ProfileReach * width - start) / delta));
                for (int i = from; i <= to; i++)
                {
                    double x = start + i * delta - c.Mass;
                    if (Math.Abs(x) <= ProfileReach * width)
                    {
                        profile[i] += c.Probability * Math.Exp(-x * x / (2 * sigma * sigma));
                    }
                }
            }

            double largest = 0;
            foreach (double y in profile)
            {
                largest = Math.Max(largest, y);
            }
            for (int i = 0; i < profile.Length; i++)
            {
                profile[i] /= largest;
            }
        }
        #endregion
    }
}
