using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Molecular formula generation: the formulas within the element limits whose ion lies within
    /// the mass window of a measured m/z, scored by how well their predicted isotope cluster
    /// matches the measured one (mass, abundance and spacing scores of AmrtScoreCalculator,
    /// weighted as the identity scoring parameters say), best first; and the formulas of fragment
    /// peaks as sub-formulas of a molecule's ion.
    /// </summary>
    /// <remarks>
    /// Candidates are neutral formulas with an even number of electrons (the atoms of odd valence,
    /// H, N, P, the halogens, the alkali metals and B, are even in number, so the double bond
    /// equivalent is whole) and a double bond equivalent of at least 0; that is the nitrogen rule
    /// for these elements, so the Strict nitrogen rule adds nothing and Encourage and Discourage
    /// do not change the scores. The mass window is the maximum m/z error of the parameters (ppm or
    /// mDa of the m/z) whether or not filtering on it is asked for: the window is what formulas are
    /// looked for in.
    /// </remarks>
    public class FormulaCalculator : IInterruptAlgorithm
    {
        /// <summary>How the m/z values handed to FindFormulas are read.</summary>
        public enum PeaksInterpretation
        {
            /// <summary>Each value is the m/z of an ion; its isotope cluster is looked up in the spectrum.</summary>
            Mz = 0,

            /// <summary>The values are the peaks of one isotope cluster: formulas for the lowest.</summary>
            Cluster = 1,

            /// <summary>Each value is an ion of the assumed charge carrier (an adduct).</summary>
            AsAdducts = 2,

            /// <summary>The values are neutral masses (peaks of a deconvoluted spectrum).</summary>
            Mass_Peaks = 3,

            /// <summary>Each value is an even-electron ion (as Mz).</summary>
            EVEN_EVEN = 4,

            /// <summary>Each value is an ion of any electron state: odd-electron formulas are kept too.</summary>
            NEGATIVE_NEGATIVE = 5,
        }

        /// <summary>Most candidates scored for one m/z (those of smallest mass error first).</summary>
        private const int c_MaxCandidates = 5000;

        /// <summary>Width (m/z) around an isotope cluster its measured peaks are taken from.</summary>
        private const double c_ClusterMargin = 0.5;

        private CancelIndicator m_cancelIndicator = new CancelIndicator();

        #region IInterruptAlgorithm
        public CancelIndicator CancelIndicator
        {
            get { return m_cancelIndicator; }
            set { m_cancelIndicator = value ?? new CancelIndicator(); }
        }

        public event ProgressEventHandler ProgressEvent;
        #endregion

        #region Public methods
        /// <summary>
        /// Formulas for m/z values of a mass spectrum: one formula list per value (one for a
        /// cluster), the ion being the assumed charge carrier of the spectrum's polarity and the
        /// charge that of the measured peak (else the parameters' charge).
        /// </summary>
        public IFormulaCalculatorResults FindFormulas(IMassSpectrum ms, double[] mz, PeaksInterpretation interpretation,
            IPSetFormulaCalculator pset, IPSetIdentityScoring idScoring, IPSetTofPeakFinder tofPeakFinder,
            IPSetChargeStateAssignment chargeStateAssignment)
        {
            FormulaCalculatorResults results = new FormulaCalculatorResults();
            if (mz == null || mz.Length == 0 || pset == null)
            {
                return results;
            }
            List<IMsPeak> peaks = MeasuredPeaks(ms, tofPeakFinder, chargeStateAssignment);
            bool positive = IsPositive(ms, pset);
            bool anyElectronState = interpretation == PeaksInterpretation.NEGATIVE_NEGATIVE;
            double[] values = (double[])mz.Clone();
            if (interpretation == PeaksInterpretation.Cluster)
            {
                Array.Sort(values);
                values = new double[] { values[0] };
            }
            for (int i = 0; i < values.Length; i++)
            {
                if (m_cancelIndicator.Cancel)
                {
                    break;
                }
                Notify(100 * i / values.Length);
                IMsPeak peak = NearestPeak(peaks, values[i], Tolerance(values[i], pset, 1));
                double measured = peak != null ? peak.CenterX : values[i];
                SpeciesDefinition species;
                if (interpretation == PeaksInterpretation.Mass_Peaks)
                {
                    species = new SpeciesDefinition(1, 0, 0, string.Empty);
                }
                else
                {
                    int z = peak != null && peak.ChargeState > 0 ? peak.ChargeState : (int)Math.Max(1, Math.Abs(pset.ChargeState));
                    species = Species(positive ? pset.PositiveAssumedChargeCarrier : pset.NegativeAssumedChargeCarrier, positive, z);
                }
                FormulaList list = FormulasForIon(measured, peak == null ? 0.0 : peak.Height, species, peaks, pset, idScoring, anyElectronState, null);
                list.ID = results.Count + 1;
                results.Add(list);
            }
            Notify(100);
            return results;
        }

        /// <summary>
        /// Formulas for the precursor of an MS/MS spectrum (its m/z of interest, else the
        /// parameters' observed m/z), scored on the MS spectrum's isotope cluster and on the
        /// MS/MS peaks the formula explains: the fragment score is the share of the MS/MS
        /// abundance explained by sub-formulas of the ion, and the overall score the mean of the
        /// two.
        /// </summary>
        public IFormulaCalculatorResults FindFormulas(IMassSpectrum ms, IMassSpectrum msms, IPSetFormulaCalculator pset,
            IPSetIdentityScoring idScoring, IPSetTofPeakFinder tofPeakFinder,
            IPSetChargeStateAssignment chargeStateAssignmentMs, IPSetChargeStateAssignment chargeStateAssignmentMsMs)
        {
            FormulaCalculatorResults results = new FormulaCalculatorResults();
            if (pset == null)
            {
                return results;
            }
            double precursor = pset.ObservedMz;
            IMSDetails msmsDetails = msms == null ? null : msms.Description.MSDetails;
            if (msmsDetails != null && msmsDetails.MZOfInterest.Count > 0)
            {
                precursor = msmsDetails.MZOfInterest[0].Center;
            }
            if (!(precursor > 0))
            {
                return results;
            }
            List<IMsPeak> peaks = MeasuredPeaks(ms, tofPeakFinder, chargeStateAssignmentMs);
            List<IMsPeak> fragments = MeasuredPeaks(msms, tofPeakFinder, chargeStateAssignmentMsMs);
            bool positive = IsPositive(ms ?? msms, pset);
            IMsPeak peak = NearestPeak(peaks, precursor, Tolerance(precursor, pset, 1));
            double measured = peak != null ? peak.CenterX : precursor;
            int z = peak != null && peak.ChargeState > 0 ? peak.ChargeState
                : (msmsDetails != null && msmsDetails.ChargeState > 0 ? msmsDetails.ChargeState : (int)Math.Max(1, Math.Abs(pset.ChargeState)));
            SpeciesDefinition species = Species(positive ? pset.PositiveAssumedChargeCarrier : pset.NegativeAssumedChargeCarrier, positive, z);
            FormulaList list = FormulasForIon(measured, peak == null ? 0.0 : peak.Height, species, peaks, pset, idScoring, false, fragments);
            list.ID = 1;
            results.Add(list);
            Notify(100);
            return results;
        }

        /// <summary>
        /// The formulas of the fragment peaks of a spectrum: for each peak the filter keeps, the
        /// sub-formulas of the ion of bestFormula (in the spectrum's polarity, singly charged)
        /// within the MS/MS mass window, nearest first. Peaks at or above the precursor ion are
        /// annotated only with annotateNonFragments.
        /// </summary>
        public IFragmentFormulaCalculatorResults FindFragmentFormulas(IMassSpectrum ms, IPSetFormulaCalculator pset, string bestFormula,
            IPSetIdentityScoring idScoring, IPSetTofPeakFinder tofPeakFinder, IPSetChargeStateAssignment chargeStateAssignment,
            IPSetPeakFilter peakFilter, bool annotateNonFragments)
        {
            FragmentFormulaCalculatorResults results = new FragmentFormulaCalculatorResults();
            results.BestIDMolecularFormula = bestFormula;
            if (ms == null || pset == null || string.IsNullOrEmpty(bestFormula))
            {
                return results;
            }
            bool positive = IsPositive(ms, pset);
            SpeciesDefinition species = Species(positive ? pset.PositiveAssumedChargeCarrier : pset.NegativeAssumedChargeCarrier, positive, 1);
            Molecule ion = Ion(bestFormula, species);
            if (ion == null)
            {
                return results;
            }
            double precursorMz = IonMz(ion.MonoisotopicMass, positive, 1);
            List<IMsPeak> peaks = FilteredPeaks(ms, tofPeakFinder, chargeStateAssignment, peakFilter);
            for (int i = 0; i < peaks.Count; i++)
            {
                if (m_cancelIndicator.Cancel)
                {
                    break;
                }
                Notify(100 * i / peaks.Count);
                IMsPeak peak = peaks[i];
                if (!annotateNonFragments && peak.CenterX > precursorMz - c_ClusterMargin)
                {
                    continue;
                }
                List<Candidate> subFormulas = SubFormulas(ion, peak.CenterX, positive, pset, idScoring);
                if (subFormulas.Count == 0)
                {
                    continue;
                }
                FormulaList list = new FormulaList();
                list.Mz = peak.CenterX;
                list.Abundance = peak.Height;
                list.IonSpecies = positive ? "+" : "-";
                foreach (Candidate c in subFormulas)
                {
                    Formula f = NewFormula(c, peak.CenterX, list.IonSpecies, c.Formula);
                    double score = MassScore(c.MzError, peak.CenterX, pset, idScoring, true);
                    f.MatchScore = score;
                    f.OverallMatchScore = score;
                    list.Add(f);
                }
                list.SetAsBest(list[0].MolecularFormula);
                list.ID = results.Count + 1;
                results.Add(list);
            }
            Notify(100);
            return results;
        }

        /// <summary>
        /// Finds the peaks of a (high energy) spectrum when it has none, keeps those the filter
        /// keeps, and marks each peak explained by a sub-formula of the ion of formula as a
        /// significant observed ion with that fragment formula. The spectrum's peak list is
        /// replaced by the peaks kept.
        /// </summary>
        public void FindAllFragIonsFromMassSpectrum(IMassSpectrum heSpectrum, IPSetFormulaCalculator pset, string formula,
            IPSetIdentityScoring idScoring, IPSetTofPeakFinder tofPeakFinder, IPSetChargeStateAssignment chargeStateAssignment,
            IPSetPeakFilter peakFilter)
        {
            if (heSpectrum == null || pset == null || string.IsNullOrEmpty(formula))
            {
                return;
            }
            bool positive = IsPositive(heSpectrum, pset);
            SpeciesDefinition species = Species(positive ? pset.PositiveAssumedChargeCarrier : pset.NegativeAssumedChargeCarrier, positive, 1);
            Molecule ion = Ion(formula, species);
            List<IMsPeak> peaks = FilteredPeaks(heSpectrum, tofPeakFinder, chargeStateAssignment, peakFilter);
            MsPeakList<MsPeak> kept = new MsPeakList<MsPeak>();
            foreach (IMsPeak peak in peaks)
            {
                if (ion != null)
                {
                    List<Candidate> subFormulas = SubFormulas(ion, peak.CenterX, positive, pset, idScoring);
                    if (subFormulas.Count > 0)
                    {
                        peak.ObservedIonType = ObservedIonType.SignificantObserved;
                        peak.GeneratedMolecularFormula = subFormulas[0].Formula;
                    }
                }
                MsPeak copy = peak as MsPeak;
                if (copy != null)
                {
                    kept.Add(copy);
                }
            }
            heSpectrum.PeakList = kept;
        }

        /// <summary>
        /// The standalone calculator: formulas for the parameters' observed m/z and charge (its
        /// sign the polarity), scored on the mass alone.
        /// </summary>
        public ICalculatorResults Calculate(IPSetFormulaCalculator pset, IPSetIdentityScoring idScoring)
        {
            FormulaCalculatorResults results = new FormulaCalculatorResults();
            if (pset == null || !(pset.ObservedMz > 0))
            {
                return results;
            }
            bool positive = pset.ChargeState >= 0;
            int z = (int)Math.Max(1, Math.Abs(pset.ChargeState));
            SpeciesDefinition species = pset.ChargeState == 0
                ? new SpeciesDefinition(1, 0, 0, string.Empty)
                : Species(positive ? pset.PositiveAssumedChargeCarrier : pset.NegativeAssumedChargeCarrier, positive, z);
            FormulaList list = FormulasForIon(pset.ObservedMz, 0.0, species, new List<IMsPeak>(), pset, idScoring, false, null);
            list.ID = 1;
            results.Add(list);
            return results;
        }
        #endregion

        #region Formulas of an ion
        /// <summary>A formula found: its atom counts (in the order of the elements), text and errors.</summary>
        private sealed class Candidate
        {
            public int[] Counts;
            public string Formula;
            public string IonFormula;
            public double NeutralMass;
            public double CalculatedMz;
            public double MzError;
            public double Dbe;
        }

        /// <summary>An element of the search: its symbol, monoisotopic mass, count limits and valence.</summary>
        private sealed class ElementSpec
        {
            public string Symbol;
            public double Mass;
            public int Min;
            public int Max;
            public int Valence;
        }

        private FormulaList FormulasForIon(double mz, double abundance, SpeciesDefinition species, List<IMsPeak> peaks,
            IPSetFormulaCalculator pset, IPSetIdentityScoring idScoring, bool anyElectronState, List<IMsPeak> fragments)
        {
            FormulaList list = new FormulaList();
            list.Mz = mz;
            list.Abundance = abundance;
            list.IonSpecies = species.ShorthandSpeciesFormula;
            int z = Math.Max(1, Math.Abs(species.ElectronCount));

            double tolerance = Tolerance(mz, pset, 1);
            double center = species.NeutralMassOfM(mz);
            double window = tolerance * z / Math.Max(1, species.BaseCount);
            List<ElementSpec> elements = Elements(pset);
            List<Candidate> candidates = new List<Candidate>();
            if (elements.Count > 0 && center - window <= pset.MaximumMass)
            {
                Enumerate(elements, center - window, Math.Min(center + window, pset.MaximumMass), delegate(int[] counts)
                {
                    Candidate c = MakeCandidate(elements, counts, species, mz);
                    if (c != null && Acceptable(c, counts, elements, pset, anyElectronState))
                    {
                        candidates.Add(c);
                    }
                    return candidates.Count < 20 * c_MaxCandidates && !m_cancelIndicator.Cancel;
                });
            }
            candidates.Sort(delegate(Candidate a, Candidate b) { return Math.Abs(a.MzError).CompareTo(Math.Abs(b.MzError)); });
            if (candidates.Count > c_MaxCandidates)
            {
                candidates.RemoveRange(c_MaxCandidates, candidates.Count - c_MaxCandidates);
            }
            if (pset.IncludeTargetFormulaInResults && !string.IsNullOrEmpty(pset.TargetFormula))
            {
                Candidate target = TargetCandidate(pset.TargetFormula, elements, species, mz);
                if (target != null && !candidates.Exists(delegate(Candidate c) { return c.Formula == target.Formula; }))
                {
                    candidates.Add(target);
                }
            }

            ILwMsPeakList observed = ClusterPeaks(peaks, mz, z);
            List<Formula> formulas = new List<Formula>();
            foreach (Candidate c in candidates)
            {
                Formula f = Score(c, mz, list.IonSpecies, species, observed, pset, idScoring, fragments);
                if (f == null)
                {
                    continue;
                }
                if (pset.FilterOnScore && f.OverallMatchScore < pset.MinimumScore
                    && !(pset.IncludeTargetFormulaInResults && c.Formula == Hill(pset.TargetFormula)))
                {
                    continue;
                }
                formulas.Add(f);
            }
            formulas.Sort(delegate(Formula a, Formula b)
            {
                int byScore = b.OverallMatchScore.CompareTo(a.OverallMatchScore);
                return byScore != 0 ? byScore : Math.Abs(a.Value(ResultAttribute.MassDifference) is double ? (double)a.Value(ResultAttribute.MassDifference) : 0)
                    .CompareTo(Math.Abs(b.Value(ResultAttribute.MassDifference) is double ? (double)b.Value(ResultAttribute.MassDifference) : 0));
            });
            if (pset.LimitNumberOfHits && formulas.Count > pset.MaxHits)
            {
                formulas.RemoveRange((int)pset.MaxHits, formulas.Count - (int)pset.MaxHits);
            }
            foreach (Formula f in formulas)
            {
                list.Add(f);
            }
            if (list.Count > 0)
            {
                list.SetAsBest(list[0].MolecularFormula);
            }
            return list;
        }

        private Candidate MakeCandidate(List<ElementSpec> elements, int[] counts, SpeciesDefinition species, double mz)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < elements.Count; i++)
            {
                if (counts[i] > 0)
                {
                    text.Append(elements[i].Symbol);
                    if (counts[i] > 1)
                    {
                        text.Append(counts[i].ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
            string formula = Hill(text.ToString());
            if (formula.Length == 0)
            {
                return null;
            }
            Candidate c = new Candidate();
            c.Counts = (int[])counts.Clone();
            c.Formula = formula;
            c.NeutralMass = Molecule.Parse(formula).MonoisotopicMass;
            c.CalculatedMz = MSCalculator.CalculateMonoisotopicMZ(c.NeutralMass, species);
            c.MzError = mz - c.CalculatedMz;
            double dbe = 1;
            for (int i = 0; i < elements.Count; i++)
            {
                dbe += counts[i] * (elements[i].Valence - 2) / 2.0;
            }
            c.Dbe = dbe;
            try
            {
                c.IonFormula = species.MolecularFormula(formula);
            }
            catch (ArgumentException)
            {
                return null;
            }
            return c;
        }

        private Candidate TargetCandidate(string targetFormula, List<ElementSpec> elements, SpeciesDefinition species, double mz)
        {
            try
            {
                Molecule target = Molecule.Parse(targetFormula);
                List<ElementSpec> own = new List<ElementSpec>();
                List<int> counts = new List<int>();
                foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(target.HillFormula, "([A-Z][a-z]?)(\\d*)"))
                {
                    ElementSpec e = new ElementSpec();
                    e.Symbol = m.Groups[1].Value;
                    e.Valence = Valence(e.Symbol);
                    own.Add(e);
                    counts.Add(m.Groups[2].Value.Length == 0 ? 1 : int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
                }
                return MakeCandidate(own, counts.ToArray(), species, mz);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool Acceptable(Candidate c, int[] counts, List<ElementSpec> elements, IPSetFormulaCalculator pset, bool anyElectronState)
        {
            if (c.Dbe < 0)
            {
                return false;
            }
            if (!anyElectronState && Math.Abs(c.Dbe - Math.Round(c.Dbe)) > 1e-6)
            {
                return false;
            }
            if (pset.FilterOnDBE && (c.Dbe < pset.MinimumDBE || c.Dbe > pset.MaximumDBE))
            {
                return false;
            }
            if (pset.FilterOnMassError && Math.Abs(c.MzError) > Tolerance(c.CalculatedMz, pset, 1))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The formula with its scores: the mass, abundance and spacing scores of its predicted
        /// cluster against the measured one (mass alone when nothing is measured), weighted by
        /// the identity scoring weights; with fragments, the fragment score and the overall mean.
        /// </summary>
        private Formula Score(Candidate c, double mz, string ionSpecies, SpeciesDefinition species, ILwMsPeakList observed,
            IPSetFormulaCalculator pset, IPSetIdentityScoring idScoring, List<IMsPeak> fragments)
        {
            Formula f = NewFormula(c, mz, ionSpecies, c.IonFormula);
            double massW = idScoring == null ? 100.0 : idScoring.MassScoreWeight;
            double abundW = idScoring == null ? 60.0 : idScoring.AbundanceScoreWeight;
            double spacingW = idScoring == null ? 50.0 : idScoring.SpacingScoreWeight;
            double score;
            IsotopePattern pattern = null;
            if (observed != null && observed.Count > 0)
            {
                try
                {
                    pattern = MSCalculator.CalculateIsotopePattern(c.Formula, species);
                }
                catch (MSDAApplicationException)
                {
                    pattern = null;
                }
            }
            if (pattern != null)
            {
                ExpectedDeviationParameters deviations = Deviations(pset, idScoring);
                ScoreWeightingParameters weights = new ScoreWeightingParameters();
                weights.MassScoreWeight = (float)massW;
                weights.IonAbundanceScoreWeight = (float)abundW;
                weights.IonSpacingScoreWeight = (float)spacingW;
                IMsXyData predicted = new MsXyData(pattern.Peaks);
                IAmrtMatch match = new AmrtScoreCalculator().CalculateAmMatchScores(observed, predicted,
                    species.ModifierCount > 0 ? species.ModifierFormula : string.Empty,
                    species.ModifierCount < 0 ? species.ModifierFormula : string.Empty,
                    species.ElectronCount, new IonGroupingParameters(), deviations, weights);
                if (match == null)
                {
                    return null;
                }
                double total = massW + abundW + spacingW;
                score = total > 0 ? (massW * match.MassScore + abundW * match.IonAbundanceScore + spacingW * match.IonSpacingScore) / total : 0;
                f.SetValue(ResultAttribute.MassMatchProbability, match.MassScore);
                f.SetValue(ResultAttribute.SigmaMassAccuracy, match.MassScore);
                f.SetValue(ResultAttribute.IsotopeAbundanceMatchProbability, match.IonAbundanceScore);
                f.SetValue(ResultAttribute.SigmaIsotopeAbundance, match.IonAbundanceScore);
                f.SetValue(ResultAttribute.IsotopeSpacingMatchProbability, match.IonSpacingScore);
                AddIsotopeDetails(f, pattern, observed, deviations);
            }
            else
            {
                score = MassScore(c.MzError, mz, pset, idScoring, false);
                f.SetValue(ResultAttribute.MassMatchProbability, score);
                f.SetValue(ResultAttribute.SigmaMassAccuracy, score);
            }
            f.MatchScore = score;
            f.OverallMatchScore = score;
            if (fragments != null && fragments.Count > 0)
            {
                Molecule ion = Molecule.Parse(c.IonFormula);
                bool positive = species.ElectronCount < 0;
                double explained = 0, all = 0;
                foreach (IMsPeak fragment in fragments)
                {
                    if (fragment.CenterX > mz - c_ClusterMargin)
                    {
                        continue;
                    }
                    all += fragment.Height;
                    List<Candidate> subFormulas = SubFormulas(ion, fragment.CenterX, positive, pset, idScoring);
                    if (subFormulas.Count > 0)
                    {
                        explained += fragment.Height;
                        f.MsMsDetails.Add(new FormulaMsMsDetail(fragment.CenterX, fragment.Height, subFormulas[0].Formula, subFormulas[0].CalculatedMz));
                    }
                }
                double fragmentScore = all > 0 ? 100.0 * explained / all : 0.0;
                f.SetValue(ResultAttribute.FragmentMatchScore, fragmentScore);
                f.OverallMatchScore = (score + fragmentScore) / 2.0;
            }
            return f;
        }

        private static Formula NewFormula(Candidate c, double mz, string ionSpecies, string ionFormula)
        {
            Formula f = new Formula();
            f.MolecularFormula = c.Formula;
            f.SetValue(ResultAttribute.IonFormula, ionFormula);
            f.SetValue(ResultAttribute.IonSpecies, ionSpecies);
            f.SetValue(ResultAttribute.Mz, mz);
            f.SetValue(ResultAttribute.CalculatedMz, c.CalculatedMz);
            f.SetValue(ResultAttribute.CalculatedMass, c.NeutralMass);
            f.SetValue(ResultAttribute.MassDifference, c.MzError);
            // The neutral mass measured, and the calculated less the measured mass (mDa, ppm), as
            // the combined results compare them.
            double measured = c.NeutralMass + (c.CalculatedMz != 0 ? c.MzError * c.NeutralMass / c.CalculatedMz : 0.0);
            f.SetValue(ResultAttribute.Mass_Actual, measured);
            f.SetValue(ResultAttribute.Difference, 1000.0 * (c.NeutralMass - measured));
            f.SetValue(ResultAttribute.RelativeDifference, measured != 0 ? 1.0e6 * (c.NeutralMass - measured) / measured : 0.0);
            f.SetValue(ResultAttribute.SigmaRdbE, c.Dbe);
            f.SetValue(ResultAttribute.SigmaMassAccuracy, 0.0);
            f.SetValue(ResultAttribute.SigmaIsotopeAbundance, 0.0);
            return f;
        }

        /// <summary>The predicted isotopes (1 % and up) with the measured peak each was paired with.</summary>
        private static void AddIsotopeDetails(Formula f, IsotopePattern pattern, ILwMsPeakList observed, IExpectedDeviationParameters deviations)
        {
            double maxObserved = 0;
            for (int i = 0; i < observed.Count; i++)
            {
                maxObserved = Math.Max(maxObserved, observed[i].Height);
            }
            int id = 1;
            foreach (SpectralPeak predicted in pattern.Peaks)
            {
                if (predicted.Height < 0.01)
                {
                    continue;
                }
                IFormulaMsDetail detail = new FormulaMsDetail();
                detail.ID = id++;
                detail.CalculatedMz = predicted.CentroidMZ;
                detail.CalculatedHeight = predicted.Height * maxObserved;
                double window = 3 * (deviations.MzDeviationMDa / 1000.0 + deviations.MzDeviationPpm * predicted.CentroidMZ / 1.0e6);
                for (int i = 0; i < observed.Count; i++)
                {
                    if (Math.Abs(observed[i].CenterX - predicted.CentroidMZ) <= window)
                    {
                        detail.Mz = observed[i].CenterX;
                        detail.Height = observed[i].Height;
                        break;
                    }
                }
                f.Add(detail);
            }
        }
        #endregion

        #region Sub-formulas (fragments)
        /// <summary>
        /// The sub-formulas of an ion whose singly charged ion (the sub-formula less or plus an
        /// electron) lies within the MS/MS mass window of the m/z, nearest first.
        /// </summary>
        private List<Candidate> SubFormulas(Molecule ion, double mz, bool positive, IPSetFormulaCalculator pset, IPSetIdentityScoring idScoring)
        {
            List<Candidate> found = new List<Candidate>();
            List<ElementSpec> elements = new List<ElementSpec>();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(ion.HillFormula, "([A-Z][a-z]?)(\\d*)"))
            {
                ElementData data = ElementTable.Find(m.Groups[1].Value);
                if (data == null)
                {
                    return found;
                }
                ElementSpec e = new ElementSpec();
                e.Symbol = data.Symbol;
                e.Mass = data.MostAbundant.Mass;
                e.Min = 0;
                e.Max = m.Groups[2].Value.Length == 0 ? 1 : int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                e.Valence = Valence(e.Symbol);
                elements.Add(e);
            }
            double tolerance = MsMsTolerance(mz, pset, idScoring);
            double electron = positive ? -ElementTable.ElectronMass : ElementTable.ElectronMass;
            double center = mz - electron;
            Enumerate(elements, center - tolerance, center + tolerance, delegate(int[] counts)
            {
                StringBuilder text = new StringBuilder();
                for (int i = 0; i < elements.Count; i++)
                {
                    if (counts[i] > 0)
                    {
                        text.Append(elements[i].Symbol);
                        if (counts[i] > 1)
                        {
                            text.Append(counts[i].ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
                if (text.Length > 0)
                {
                    Candidate c = new Candidate();
                    c.Formula = Hill(text.ToString());
                    c.IonFormula = c.Formula;
                    c.NeutralMass = Molecule.Parse(c.Formula).MonoisotopicMass;
                    c.CalculatedMz = c.NeutralMass + electron;
                    c.MzError = mz - c.CalculatedMz;
                    found.Add(c);
                }
                return found.Count < c_MaxCandidates;
            });
            found.Sort(delegate(Candidate a, Candidate b) { return Math.Abs(a.MzError).CompareTo(Math.Abs(b.MzError)); });
            return found;
        }
        #endregion

        #region Enumeration
        private delegate bool CountsFound(int[] counts);

        /// <summary>
        /// Calls found with every combination of counts (within the elements' limits) whose
        /// monoisotopic mass lies within [low, high]; stops when found returns false. The heavier
        /// elements are looped over, the lightest is solved for.
        /// </summary>
        private static void Enumerate(List<ElementSpec> elements, double low, double high, CountsFound found)
        {
            int n = elements.Count;
            if (n == 0 || high < low)
            {
                return;
            }
            int[] order = new int[n];
            for (int i = 0; i < n; i++)
            {
                order[i] = i;
            }
            Array.Sort(order, delegate(int a, int b) { return elements[b].Mass.CompareTo(elements[a].Mass); });
            double[] suffixMin = new double[n + 1];
            double[] suffixMax = new double[n + 1];
            for (int k = n - 1; k >= 0; k--)
            {
                ElementSpec e = elements[order[k]];
                suffixMin[k] = suffixMin[k + 1] + e.Min * e.Mass;
                suffixMax[k] = suffixMax[k + 1] + e.Max * e.Mass;
            }
            int[] counts = new int[n];
            Recurse(elements, order, suffixMin, suffixMax, 0, 0.0, low, high, counts, found);
        }

        private static bool Recurse(List<ElementSpec> elements, int[] order, double[] suffixMin, double[] suffixMax, int k,
            double partial, double low, double high, int[] counts, CountsFound found)
        {
            int n = order.Length;
            ElementSpec e = elements[order[k]];
            if (k == n - 1)
            {
                int from = Math.Max(e.Min, (int)Math.Ceiling((low - partial) / e.Mass - 1e-9));
                int to = Math.Min(e.Max, (int)Math.Floor((high - partial) / e.Mass + 1e-9));
                for (int c = from; c <= to; c++)
                {
                    double mass = partial + c * e.Mass;
                    if (mass < low || mass > high)
                    {
                        continue;
                    }
                    counts[order[k]] = c;
                    if (!found(counts))
                    {
                        return false;
                    }
                }
                counts[order[k]] = 0;
                return true;
            }
            for (int c = e.Min; c <= e.Max; c++)
            {
                double mass = partial + c * e.Mass;
                if (mass + suffixMin[k + 1] > high)
                {
                    break;
                }
                if (mass + suffixMax[k + 1] < low)
                {
                    continue;
                }
                counts[order[k]] = c;
                if (!Recurse(elements, order, suffixMin, suffixMax, k + 1, mass, low, high, counts, found))
                {
                    return false;
                }
            }
            counts[order[k]] = 0;
            return true;
        }
        #endregion

        #region Helpers
        private static List<ElementSpec> Elements(IPSetFormulaCalculator pset)
        {
            List<ElementSpec> elements = new List<ElementSpec>();
            if (pset.ElementLimits == null)
            {
                return elements;
            }
            foreach (IElementLimit limit in pset.ElementLimits)
            {
                ElementData data = ElementTable.Find(limit.Element);
                if (data == null || limit.MaximumNumber < limit.MinimumNumber || limit.MaximumNumber <= 0)
                {
                    continue;
                }
                ElementSpec e = new ElementSpec();
                e.Symbol = data.Symbol;
                e.Mass = data.MostAbundant.Mass;
                e.Min = (int)Math.Max(0, limit.MinimumNumber);
                e.Max = (int)limit.MaximumNumber;
                e.Valence = Valence(e.Symbol);
                elements.Add(e);
            }
            return elements;
        }

        /// <summary>The usual valence of an element (2 for those not listed: no effect on the electron parity).</summary>
        private static int Valence(string symbol)
        {
            switch (symbol)
            {
                case "H":
                case "D":
                case "F":
                case "Cl":
                case "Br":
                case "I":
                case "Li":
                case "Na":
                case "K":
                    return 1;
                case "N":
                case "P":
                case "B":
                case "As":
                    return 3;
                case "C":
                case "Si":
                    return 4;
                default:
                    return 2;
            }
        }

        /// <summary>The formula in Hill order ("C6H12O6"); empty for an empty or unreadable formula.</summary>
        private static string Hill(string formula)
        {
            try
            {
                return string.IsNullOrEmpty(formula) ? string.Empty : Molecule.Parse(formula).HillFormula;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        private static Molecule Ion(string formula, SpeciesDefinition species)
        {
            try
            {
                return Molecule.Parse(species.MolecularFormula(formula));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private static double IonMz(double ionMass, bool positive, int z)
        {
            return (ionMass + (positive ? -z : z) * ElementTable.ElectronMass) / z;
        }

        /// <summary>
        /// The species of a charge carrier: "electron" (or empty) for M+ / M-, a species in its
        /// own notation ("(M+H)+"), else the carrier added (positive: (M+zX)z+) or, for hydrogen in
        /// negative mode, taken away ((M-zH)z-); other negative carriers are added ((M+zX)z-).
        /// </summary>
        private static SpeciesDefinition Species(string carrier, bool positive, int z)
        {
            string c = (carrier ?? string.Empty).Trim();
            int electrons = positive ? -z : z;
            if (c.Length == 0 || c.StartsWith("e", StringComparison.OrdinalIgnoreCase))
            {
                return new SpeciesDefinition(1, electrons, 0, string.Empty);
            }
            if (c.IndexOf('M') >= 0)
            {
                try
                {
                    return SpeciesDefinition.Parse(c);
                }
                catch (FormatException)
                {
                }
            }
            int modifiers = positive ? z : (c == "H" ? -z : z);
            return new SpeciesDefinition(1, electrons, modifiers, c);
        }

        private static bool IsPositive(IMassSpectrum ms, IPSetFormulaCalculator pset)
        {
            IMSDetails details = ms == null ? null : ms.Description.MSDetails;
            if (details != null && details.IonPolarity == IonPolarity.Negative)
            {
                return false;
            }
            if (details != null && details.IonPolarity == IonPolarity.Positive)
            {
                return true;
            }
            return pset.ChargeState >= 0;
        }

        /// <summary>The m/z window of formula generation: the maximum m/z error (ppm of the m/z, or mDa).</summary>
        private static double Tolerance(double mz, IPSetFormulaCalculator pset, int z)
        {
            double error = pset.MaximumMzError;
            return pset.MzErrorUnits == DataUnit.mDa ? error / 1000.0 : error * mz / 1.0e6;
        }

        /// <summary>The MS/MS m/z window: three expected MS/MS errors.</summary>
        private static double MsMsTolerance(double mz, IPSetFormulaCalculator pset, IPSetIdentityScoring idScoring)
        {
            double ppm = idScoring != null ? idScoring.MsMsMassErrorCoeffPpm : pset.MsMsMassCoeffPpm;
            double mDa = idScoring != null ? idScoring.MsMsMassErrorCoeffMDa : pset.MsMsMassCoeffMDa;
            return 3.0 * (mDa / 1000.0 + ppm * mz / 1.0e6);
        }

        private static ExpectedDeviationParameters Deviations(IPSetFormulaCalculator pset, IPSetIdentityScoring idScoring)
        {
            ExpectedDeviationParameters deviations = new ExpectedDeviationParameters();
            deviations.MzDeviationPpm = idScoring != null ? idScoring.MsMassErrorCoeffPpm : pset.MsMassCoeffPpm;
            deviations.MzDeviationMDa = idScoring != null ? idScoring.MsMassErrorCoeffMDa : pset.MsMassCoeffMDa;
            deviations.AbundanceDeviationPct = idScoring != null ? idScoring.MsAbundanceErrorPct : pset.MsAbundancePct;
            return deviations;
        }

        /// <summary>A Gaussian score (0 to 100) of an m/z error in expected errors.</summary>
        private static double MassScore(double error, double mz, IPSetFormulaCalculator pset, IPSetIdentityScoring idScoring, bool msms)
        {
            double ppm, mDa;
            if (msms)
            {
                ppm = idScoring != null ? idScoring.MsMsMassErrorCoeffPpm : pset.MsMsMassCoeffPpm;
                mDa = idScoring != null ? idScoring.MsMsMassErrorCoeffMDa : pset.MsMsMassCoeffMDa;
            }
            else
            {
                ppm = idScoring != null ? idScoring.MsMassErrorCoeffPpm : pset.MsMassCoeffPpm;
                mDa = idScoring != null ? idScoring.MsMassErrorCoeffMDa : pset.MsMassCoeffMDa;
            }
            double sigma = mDa / 1000.0 + ppm * mz / 1.0e6;
            if (sigma <= 0)
            {
                return error == 0 ? 100.0 : 0.0;
            }
            double d = error / sigma;
            return 100.0 * Math.Exp(-0.5 * d * d);
        }

        /// <summary>
        /// The peaks of a spectrum: its peak list, else peaks found with the TOF peak finder and
        /// charge state parameters (the spectrum's peak list is left as it is).
        /// </summary>
        private static List<IMsPeak> MeasuredPeaks(IMassSpectrum ms, IPSetTofPeakFinder tofPeakFinder, IPSetChargeStateAssignment chargeStateAssignment)
        {
            List<IMsPeak> peaks = new List<IMsPeak>();
            if (ms == null)
            {
                return peaks;
            }
            IPeakList list = ms.PeakList;
            if (list == null || list.Count == 0)
            {
                FindPeaksMSParameters parameters = new FindPeaksMSParameters();
                parameters.TOFParameters = tofPeakFinder;
                parameters.ChargeStateParameters = chargeStateAssignment ?? new PSetChargeStateAssignment();
                list = null;
                IMassSpectrum copy = (IMassSpectrum)ms.Clone();
                new FindPeaksMS().FindPeaks(copy, parameters, ref list);
            }
            if (list != null)
            {
                foreach (IPeak peak in list)
                {
                    IMsPeak msPeak = peak as IMsPeak;
                    if (msPeak != null)
                    {
                        peaks.Add(msPeak);
                    }
                }
            }
            peaks.Sort(delegate(IMsPeak a, IMsPeak b) { return a.CenterX.CompareTo(b.CenterX); });
            return peaks;
        }

        /// <summary>The spectrum's peaks (found when it has none) that the peak filter keeps; the spectrum keeps them.</summary>
        private static List<IMsPeak> FilteredPeaks(IMassSpectrum ms, IPSetTofPeakFinder tofPeakFinder, IPSetChargeStateAssignment chargeStateAssignment,
            IPSetPeakFilter peakFilter)
        {
            if (ms.PeakList == null || ms.PeakList.Count == 0)
            {
                FindPeaksMSParameters parameters = new FindPeaksMSParameters();
                parameters.TOFParameters = tofPeakFinder;
                parameters.ChargeStateParameters = chargeStateAssignment;
                IPeakList found = null;
                new FindPeaksMS().FindPeaks(ms, parameters, ref found);
                ms.PeakList = found;
            }
            IPeakList list = ms.PeakList.Clone();
            PeakFiltering.Apply(list, peakFilter);
            List<IMsPeak> peaks = new List<IMsPeak>();
            foreach (IPeak peak in list)
            {
                IMsPeak msPeak = peak as IMsPeak;
                if (msPeak != null)
                {
                    peaks.Add(msPeak);
                }
            }
            peaks.Sort(delegate(IMsPeak a, IMsPeak b) { return a.CenterX.CompareTo(b.CenterX); });
            return peaks;
        }

        private static IMsPeak NearestPeak(List<IMsPeak> peaks, double mz, double tolerance)
        {
            IMsPeak nearest = null;
            double window = Math.Max(tolerance, 0.01);
            foreach (IMsPeak peak in peaks)
            {
                double d = Math.Abs(peak.CenterX - mz);
                if (d <= window && (nearest == null || d < Math.Abs(nearest.CenterX - mz)))
                {
                    nearest = peak;
                }
            }
            return nearest;
        }

        /// <summary>The measured peaks of the isotope cluster that starts at mz (up to eight isotopes of charge z).</summary>
        private static ILwMsPeakList ClusterPeaks(List<IMsPeak> peaks, double mz, int z)
        {
            LwMsPeakList cluster = new LwMsPeakList();
            double end = mz + 8 * MsUtilities.IsotopeSpacing / z + c_ClusterMargin;
            foreach (IMsPeak peak in peaks)
            {
                if (peak.CenterX < mz - c_ClusterMargin || peak.CenterX > end)
                {
                    continue;
                }
                LwMsPeak lw = new LwMsPeak();
                lw.CenterX = peak.CenterX;
                lw.Height = peak.Height;
                lw.ApexY = (float)peak.Height;
                lw.XIsMz = true;
                cluster.Add(lw);
            }
            return cluster;
        }

        private void Notify(int percent)
        {
            ProgressEventHandler handler = ProgressEvent;
            if (handler != null)
            {
                EventHelper.FireEventSynchronously(handler, this, new ProgressEventArgs(ProgressStage.InProgress, string.Empty, percent));
            }
        }
        #endregion
    }
}
