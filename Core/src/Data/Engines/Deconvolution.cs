/*
 * Turns mass spectra of multiply charged ions into spectra of neutral masses. MsMath2D works in
 * place: it uses the spectrum's charge-assigned peaks, picking peaks with charge assignment when
 * none carry a charge, moves each peak to its neutral mass, merges coincident masses and replaces
 * the spectrum's data. DeconvoluteMaxEnt leaves the source untouched: it picks peaks, reads each
 * one at every plausible charge, greedily takes the tallest series of consecutive charges until
 * none of three remains, then renders each series as a Gaussian on a mass grid in a new spectrum.
 * Both add a processing history entry, and DeconvoluteMaxEnt checks its CancelIndicator between
 * series and raises progress events.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Mass spectrum arithmetic that needs the spectrum's chemistry.</summary>
    public interface IMsMath2D
    {
        /// <summary>
        /// Resolved-isotope deconvolution, in place: the spectrum becomes the neutral masses of
        /// its isotope clusters.
        /// </summary>
        void RiDeconvolute(IFXData data, IPSetRiDeconvolution parameters, IBDAFileInformation fileInformation);
    }

    /// <summary>
    /// Resolved-isotope deconvolution: each peak of an isotope cluster of charge z (charges
    /// assigned from the 13C spacing, <see cref="ChargeStateAssignment"/>) is placed at its
    /// neutral mass, (m/z - carrier) x z for positive ions and (m/z + carrier) x z for negative
    /// ones, the carrier being the mass of the charge carrier (e.g. H+) per charge; peaks of
    /// unknown charge count as singly charged. Abundances landing at one mass (within 5 ppm)
    /// add. The result is a centroided spectrum of neutral masses (Da).
    /// </summary>
    public class MsMath2D : IMsMath2D
    {
        /// <summary>
        /// Author string written into the deconvolution's processing history record.
        /// </summary>
        private const string Author = "Agilent Technologies, Inc.";
        /// <summary>
        /// Mass of H+ in Da, used when the carrier formula is empty or just "H".
        /// </summary>
        private const double ProtonMass = 1.00727646688;

        /// <summary>Peak filter and charge state defaults of resolved-isotope deconvolution.</summary>
        public static void SetToRiDeconvolutionDefaults(IParameterSet pset, MSLevel level)
        {
            // The set may be of either kind, and both checks run, so an object implementing both
            // interfaces gets both sets of defaults.
            IPSetChargeStateAssignment charges = pset as IPSetChargeStateAssignment;
            if (charges != null)
            {
                charges.LimitMaxChargeState = true;
                // MS/MS level allows charges up to 5; any other level allows up to 30.
                charges.MaximumChargeState = level == MSLevel.MSMS ? 5 : 30;
                charges.TreatUnknownAsSinglyCharged = true;
                charges.AbsoluteTolerance = 0.0025;
                charges.RelativeTolerance = 7.0;
                charges.Deisotope = false;
            }
            // Keeps a peak only when it passes both the absolute height test and the relative
            // height test. The absolute limit is 10 at MS/MS level and 100 otherwise.
            IPSetPeakFilter filter = pset as IPSetPeakFilter;
            if (filter != null)
            {
                filter.PeakFilter = PeakFilterType.AbsoluteHeight | PeakFilterType.RelativeHeight;
                filter.PeakHeightAbsThreshold = level == MSLevel.MSMS ? 10.0 : 100.0;
                filter.PeakHeightPctThreshold = 0.1;
            }
        }

        /// <summary>The mass the carrier formula adds per charge (the electron removed or added counted).</summary>
        internal static double CarrierMass(string formula, IonPolarity polarity)
        {
            // An empty or "H" formula returns ProtonMass directly, without parsing a formula.
            if (string.IsNullOrEmpty(formula) || formula.Trim() == "H")
            {
                return ProtonMass;
            }
            double mass = Molecule.Parse(formula).MonoisotopicMass;
            // A positive ion has lost an electron and a negative one has gained it. For example, a
            // carrier of monoisotopic mass M gives M − ElectronMass in positive mode and M +
            // ElectronMass in negative mode.
            return polarity == IonPolarity.Negative ? mass + ElementTable.ElectronMass : mass - ElementTable.ElectronMass;
        }

        public void RiDeconvolute(IFXData data, IPSetRiDeconvolution parameters, IBDAFileInformation fileInformation)
        {
            // Only mass spectra are accepted; other data throws before anything is changed.
            IMassSpectrum spectrum = data as IMassSpectrum;
            if (spectrum == null)
            {
                throw new ArgumentException("Resolved-isotope deconvolution needs a mass spectrum.");
            }
            IonPolarity polarity = spectrum.Description.MSDetails.IonPolarity;
            // Without parameters the carrier is always the proton, in either polarity.
            string carrierFormula = parameters == null ? "H" : polarity == IonPolarity.Negative ? parameters.NegativeChargeCarrier : parameters.PositiveChargeCarrier;
            double carrier = CarrierMass(carrierFormula, polarity);
            IPeakList peaks = spectrum.PeakList;
            // True as soon as any peak has a positive charge; only then is the spectrum's own peak
            // list used.
            bool charged = false;
            if (peaks != null)
            {
                foreach (IPeak peak in peaks)
                {
                    IMsPeak ms = peak as IMsPeak;
                    charged |= ms != null && ms.ChargeState > 0;
                }
            }
            // With no peaks, or none carrying a charge, peaks are picked again with MS-level
            // filter and charge defaults, whatever the spectrum's real MS level is.
            if (peaks == null || !charged)
            {
                FindPeaksMSParameters find = new FindPeaksMSParameters();
                PSetMSPeakFilter filter = new PSetMSPeakFilter();
                SetToRiDeconvolutionDefaults(filter, MSLevel.MS);
                PSetChargeStateAssignment charges = new PSetChargeStateAssignment();
                SetToRiDeconvolutionDefaults(charges, MSLevel.MS);
                find.PeakFilterParameters = filter;
                find.ChargeStateParameters = charges;
                // Passed as null so the spectrum's existing uncharged list is not handed to
                // FindPeaks.
                peaks = null;
                new FindPeaksMS().FindPeaks(spectrum, find, ref peaks);
            }
            List<double> masses = new List<double>();
            List<float> abundances = new List<float>();
            foreach (IPeak peak in peaks)
            {
                IMsPeak ms = peak as IMsPeak;
                // Peaks without a charge, or that are not MS peaks, count as z = 1 and are only
                // shifted by the carrier.
                int z = ms == null || ms.ChargeState <= 0 ? 1 : ms.ChargeState;
                // For example, a positive peak at m/z 501.00728 with z = 2 and a proton carrier
                // gives (501.00728 − 1.00728) × 2 = 1000.0 Da.
                double mass = polarity == IonPolarity.Negative ? (peak.CenterX + carrier) * z : (peak.CenterX - carrier) * z;
                masses.Add(mass);
                abundances.Add((float)peak.Height);
            }
            double[] x;
            float[] y;
            // Merges the neutral masses with a 5 ppm tolerance; the result in x and y is what the
            // loop below folds together.
            XYMath.Merge(masses.ToArray(), abundances.ToArray(), null, null, 5.0, UncertaintyType.Ppm, true, out x, out y);
            // Points of equal mass (within 5 ppm) within the one list are added up too.
            List<double> mx = new List<double>();
            List<float> my = new List<float>();
            // Folds each point into the previously kept point when it lies within 5 ppm of it. For
            // example, 1000.000 (height 30) and 1000.004 (height 10) are 4 ppm apart and become
            // 1000.001 with height 40.
            for (int i = 0; i < x.Length; i++)
            {
                if (mx.Count > 0 && Math.Abs(x[i] - mx[mx.Count - 1]) <= mx[mx.Count - 1] * 5e-6)
                {
                    float total = my[my.Count - 1] + y[i];
                    // The merged mass is the abundance-weighted mean. The floor on the divisor
                    // keeps two zero-abundance points from dividing by zero.
                    mx[mx.Count - 1] = (mx[mx.Count - 1] * my[my.Count - 1] + x[i] * y[i]) / Math.Max(total, 1e-30f);
                    my[my.Count - 1] = total;
                }
                else
                {
                    mx.Add(x[i]);
                    my.Add(y[i]);
                }
            }
            // The new store keeps the old Y units and switches X to Daltons.
            IFXArrayStore oldStore = (IFXArrayStore)spectrum.XYStore;
            FXArrayStore store = new FXArrayStore(mx.ToArray(), my.ToArray(),
                new DataUnits(DataValueType.Mass, DataUnit.Daltons, oldStore.DataUnits.YValueType, oldStore.DataUnits.YUnit));
            store.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            store.PrecisionDigits = 4;
            List<IFXData> inputs = new List<IFXData>();
            // Cloned before the spectrum is overwritten, so the history's input is the spectrum as
            // it was before deconvolution, not the same object as the output.
            inputs.Add(spectrum.Clone());
            spectrum.XYStore = store;
            // The old peak list and results describe m/z data, so they are cleared once X is in
            // neutral masses.
            spectrum.PeakList = null;
            spectrum.ClearResults();
            spectrum.Description.SpecType = SpecType.Deconvoluted;
            spectrum.Description.MSDetails.MSStorageMode = MSStorageMode.PeakDetectedSpectrum;
            spectrum.DefaultDrawingMode = DrawingMode.Sticks;
            // Only the deconvolution set is recorded. The filter and charge sets built above are
            // not.
            List<IParameterSet> psets = new List<IParameterSet>();
            if (parameters != null)
            {
                psets.Add((IParameterSet)parameters.Clone());
            }
            // The spectrum itself is the output of the history entry.
            XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo("Deconvolute", "ResolvedIsotope", "1.0.0.0", Author, psets), inputs, spectrum);
        }
    }

    /// <summary>
    /// Stand-in for maximum-entropy deconvolution (a large numerical engine of its own): it
    /// places each charge-state series of a profile spectrum at its neutral mass. The peaks of
    /// the spectrum are found; every peak is read at every charge that puts it in the mass
    /// range; the mass supported by the longest run of consecutive charges (by abundance) is
    /// taken, its peaks removed, and so on. Each mass becomes a Gaussian profile on the mass
    /// grid (the mass step), as wide as its peaks times their charge, as high as their summed
    /// heights. It does not compute a maximum-entropy spectrum: no iterations, no baseline
    /// model, no isotope widths.
    /// </summary>
    public class DeconvoluteMaxEnt : IInterruptAlgorithm
    {
        private const string Author = "Agilent Technologies, Inc.";
        /// <summary>
        /// Never null: the setter swaps a null value for a new indicator, so Deconvolute can always
        /// read Cancel.
        /// </summary>
        private CancelIndicator m_cancel = new CancelIndicator();

        public event ProgressEventHandler ProgressEvent;

        public CancelIndicator CancelIndicator
        {
            get { return m_cancel; }
            set { m_cancel = value ?? new CancelIndicator(); }
        }

        private void Report(int percent, string message)
        {
            // Copied to a local first so that a handler removed between the null check and the
            // call is not invoked as null.
            ProgressEventHandler handler = ProgressEvent;
            if (handler != null)
            {
                handler(this, new ProgressEventArgs(ProgressStage.Current, message, percent, true));
            }
        }

        /// <summary>
        /// True when the parameters can deconvolute the spectrum: the mass range is set and
        /// positive, and (when the m/z range is limited) the m/z range overlaps the spectrum's.
        /// </summary>
        public bool ValidateMzRange(PSetDeconvolution parameters, IMassSpectrum spectrum)
        {
            // Missing parameters or spectrum give false rather than an exception.
            if (parameters == null || spectrum == null)
            {
                return false;
            }
            IRange mass = parameters.MassRange;
            // The mass range must be non-empty, have a positive maximum and have Max above Min.
            if (mass == null || mass.IsEmpty() || mass.Max <= 0 || mass.Max <= mass.Min)
            {
                return false;
            }
            // With the m/z limit off, the spectrum's m/z range is not checked at all.
            if (!parameters.LimitMzRange)
            {
                return true;
            }
            IRange mz = parameters.MzRange;
            IFXStore store = spectrum.XYStore;
            if (mz == null || mz.IsEmpty() || mz.Max <= mz.Min || store == null || store.Count == 0)
            {
                return false;
            }
            // The spectrum's first and last X are taken as its m/z extent. For example, an m/z
            // range of 400–900 against a spectrum from 800 to 2000 overlaps, so the result is
            // true.
            return mz.Max >= store.GetX(0) && mz.Min <= store.GetX(store.Count - 1);
        }

        /// <summary>The area (trapezoids) of the spectrum between two X values.</summary>
        public float CalculateDeconvPeakArea(ISpectrum spectrum, double startX, double endX)
        {
            IFXStore store = spectrum == null ? null : spectrum.XYStore;
            // A missing spectrum or fewer than two points gives area 0.
            if (store == null || store.Count < 2)
            {
                return 0f;
            }
            // Reversed bounds are swapped, so the area is never negative from the order of the
            // bounds.
            if (startX > endX)
            {
                double t = startX;
                startX = endX;
                endX = t;
            }
            double area = 0;
            // Each segment between neighbouring points is clipped to [startX, endX], and the
            // trapezoid of the clipped part is added.
            for (int i = 1; i < store.Count; i++)
            {
                double x0 = store.GetX(i - 1), x1 = store.GetX(i);
                double a = Math.Max(x0, startX), b = Math.Min(x1, endX);
                // Segments outside the interval, or touching it only at one point, add nothing.
                if (b <= a)
                {
                    continue;
                }
                double y0 = store.GetY(i - 1), y1 = store.GetY(i);
                // Y is interpolated linearly at the clipped ends. For example, points (0, 0) and
                // (2, 4) clipped to 1–2 give Y 2 and 4, and an area of (2 + 4) / 2 × 1 = 3.
                double ya = y0 + (y1 - y0) * (a - x0) / (x1 - x0);
                double yb = y0 + (y1 - y0) * (b - x0) / (x1 - x0);
                area += (ya + yb) / 2.0 * (b - a);
            }
            return (float)area;
        }

        /// <summary>
        /// One reading of a picked peak at one charge: the neutral mass that charge implies, the
        /// peak's index into the filtered peak list, and the peak's height.
        /// </summary>
        private class Candidate
        {
            public double Mass;
            public int Peak;
            public int Charge;
            public double Height;
        }

        /// <summary>
        /// The deconvoluted spectrum (masses in Da) of a profile spectrum, with one peak per
        /// mass; null when cancelled. The ion sets found are added to ionSets when given.
        /// </summary>
        public ISpectrum Deconvolute(PSetDeconvolution parameters, PSetChromPeakFilter peakFilter, IParameterSet peakModelingFilter,
            IMassSpectrum spectrum, IBDAFileInformation fileInformation, List<ProteinCpdInfo> ionSets)
        {
            // Peaks are picked with default parameters. The peakFilter and peakModelingFilter
            // arguments are only recorded in the history and are never applied to the peaks.
            if (parameters == null || spectrum == null)
            {
                throw new ArgumentNullException(parameters == null ? "parameters" : "spectrum");
            }
            Report(0, "Deconvolution");
            IonPolarity polarity = spectrum.Description.MSDetails.IonPolarity;
            double carrier = CarrierOf(parameters, polarity);
            IPeakList found = null;
            // Passing null parameters lets FindPeaksMS use its own defaults.
            new FindPeaksMS().FindPeaks(spectrum, null, ref found);
            List<IPeak> peaks = new List<IPeak>();
            double tallest = 0;
            foreach (IPeak peak in found)
            {
                // Peaks are dropped by the m/z limit before the tallest height is taken, so the 1
                // % cut below is relative to in-range peaks only.
                if (parameters.LimitMzRange && parameters.MzRange != null && !parameters.MzRange.IsEmpty()
                    && !parameters.MzRange.IsValueWithinRange(peak.CenterX))
                {
                    continue;
                }
                peaks.Add(peak);
                tallest = Math.Max(tallest, peak.Height);
            }
            // Peaks below 1 % of the tallest are noise to this stand-in.
            peaks.RemoveAll(delegate(IPeak p) { return p.Height < tallest * 0.01; });
            // An empty or missing mass range gives 0 to MaxValue, so charges are then bounded only
            // by the limit of 200.
            IRange massRange = parameters.MassRange;
            double minMass = massRange == null || massRange.IsEmpty() ? 0 : massRange.Min;
            double maxMass = massRange == null || massRange.IsEmpty() ? double.MaxValue : massRange.Max;
            List<Candidate> candidates = new List<Candidate>();
            for (int i = 0; i < peaks.Count; i++)
            {
                // The charge-independent part of the neutral mass. A peak at or below the carrier
                // mass gives no candidates.
                double unit = polarity == IonPolarity.Negative ? peaks[i].CenterX + carrier : peaks[i].CenterX - carrier;
                if (unit <= 0)
                {
                    continue;
                }
                // Each peak is read at charges 1 to 200. Since the mass grows with z, the first
                // mass above the maximum ends the loop for that peak.
                for (int z = 1; z <= 200; z++)
                {
                    double mass = unit * z;
                    if (mass > maxMass)
                    {
                        break;
                    }
                    if (mass >= minMass)
                    {
                        Candidate c = new Candidate();
                        c.Mass = mass;
                        c.Peak = i;
                        c.Charge = z;
                        c.Height = peaks[i].Height;
                        candidates.Add(c);
                    }
                }
            }
            // Sorted by mass so that candidates which agree on a mass lie next to each other for
            // the window scan below.
            candidates.Sort(delegate(Candidate a, Candidate b) { return a.Mass.CompareTo(b.Mass); });
            // Marks peaks already taken by a series, so each peak belongs to at most one
            // component.
            bool[] used = new bool[peaks.Count];
            List<KeyValuePair<double, List<Candidate>>> components = new List<KeyValuePair<double, List<Candidate>>>();
            // Each round takes the best remaining series; the loop ends when no window holds three
            // consecutive charges.
            while (true)
            {
                // Checked once per round; a cancelled run returns null and builds no spectrum.
                if (m_cancel.Cancel)
                {
                    return null;
                }
                List<Candidate> best = null;
                double bestScore = 0;
                // The window end only moves forward during a round. The tolerance never falls as
                // the mass rises, so a window's end never lies before the previous window's end.
                int hi = 0;
                for (int lo = 0; lo < candidates.Count; lo++)
                {
                    // Windows start only at candidates whose peak is still free.
                    if (used[candidates[lo].Peak])
                    {
                        continue;
                    }
                    // The tolerance is the mass step or 100 ppm of the mass, whichever is larger.
                    // For example, at 10000 Da with a step of 0.5 it is 1.0 Da.
                    double tolerance = Math.Max(parameters.MassStep, candidates[lo].Mass * 1e-4);
                    hi = Math.Max(hi, lo);
                    while (hi + 1 < candidates.Count && candidates[hi + 1].Mass - candidates[lo].Mass <= tolerance)
                    {
                        hi++;
                    }
                    // The window extends only upwards from lo, so each candidate mass is scored
                    // once as the low edge of its own window.
                    List<Candidate> run = LongestChargeRun(candidates, lo, hi, used);
                    double score = 0;
                    foreach (Candidate c in run)
                    {
                        score += c.Height;
                    }
                    // A series needs at least three consecutive charges. Among those, the largest
                    // summed height wins, and a later tie does not replace the earlier one.
                    if (run.Count >= 3 && score > bestScore)
                    {
                        bestScore = score;
                        best = run;
                    }
                }
                if (best == null)
                {
                    break;
                }
                // The component mass is the height-weighted mean of its candidates' masses.
                // bestScore is the same height sum, so it serves as the divisor.
                double weighted = 0;
                foreach (Candidate c in best)
                {
                    used[c.Peak] = true;
                    weighted += c.Mass * c.Height;
                }
                components.Add(new KeyValuePair<double, List<Candidate>>(weighted / bestScore, best));
                // Progress rises by 10 per component from 10 and is capped at 90. Only
                // MakeSpectrum reports 100.
                Report(Math.Min(90, 10 + components.Count * 10), "Deconvolution");
            }
            // Runs even when no component was found, giving a spectrum with no points and no
            // peaks.
            return MakeSpectrum(parameters, spectrum, peaks, components, ionSets, carrier, polarity, peakFilter, peakModelingFilter);
        }

        /// <summary>
        /// Takes the carrier from the first active ion species that gives a plausible value, and
        /// falls back to the proton mass.
        /// </summary>
        private static double CarrierOf(PSetDeconvolution parameters, IonPolarity polarity)
        {
            try
            {
                if (parameters.IonSpecies != null)
                {
                    foreach (ISpeciesDefinition species in parameters.IonSpecies)
                    {
                        if (species != null && species.Active)
                        {
                            // Probes the species with the value 1000 and takes the carrier as the
                            // gap, with the sign chosen by polarity. For example, a positive
                            // species returning 998.99272 gives a carrier of 1.00728.
                            double m = species.NeutralMassOfM(1000.0);
                            double carrier = polarity == IonPolarity.Negative ? m - 1000.0 : 1000.0 - m;
                            // Only carriers between 0 and 100 are accepted. Otherwise the next
                            // active species is tried.
                            if (carrier > 0 && carrier < 100)
                            {
                                return carrier;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A species that cannot be read leaves the proton.
            }
            // Same value as MsMath2D's ProtonMass.
            return 1.00727646688;
        }

        /// <summary>The candidates of the window whose charges form the longest run of consecutive charges (one per peak and charge).</summary>
        private static List<Candidate> LongestChargeRun(List<Candidate> candidates, int lo, int hi, bool[] used)
        {
            // Keeps the tallest free candidate per charge within the window, and the sorted
            // dictionary returns them in ascending charge order.
            SortedDictionary<int, Candidate> byCharge = new SortedDictionary<int, Candidate>();
            for (int k = lo; k <= hi; k++)
            {
                Candidate c = candidates[k];
                if (used[c.Peak])
                {
                    continue;
                }
                Candidate existing;
                // A later candidate replaces an earlier one of the same charge only when it is
                // strictly taller.
                if (!byCharge.TryGetValue(c.Charge, out existing) || existing.Height < c.Height)
                {
                    byCharge[c.Charge] = c;
                }
            }
            List<Candidate> best = new List<Candidate>(), current = new List<Candidate>();
            // Starting at int.MinValue means the first charge always starts a new run.
            int previous = int.MinValue;
            HashSet<int> peaksInRun = new HashSet<int>();
            foreach (KeyValuePair<int, Candidate> pair in byCharge)
            {
                // A run breaks at a gap in charges, or when a peak already in it appears again,
                // since one peak cannot stand for two charges of one mass. For example, charges
                // 10, 11, 12 and 14 give the run 10–12.
                if (pair.Key != previous + 1 || peaksInRun.Contains(pair.Value.Peak))
                {
                    current = new List<Candidate>();
                    peaksInRun.Clear();
                }
                current.Add(pair.Value);
                peaksInRun.Add(pair.Value.Peak);
                previous = pair.Key;
                // Only a strictly longer run replaces the best one, so the earliest
                // (lowest-charge) run wins a tie.
                if (current.Count > best.Count)
                {
                    best = new List<Candidate>(current);
                }
            }
            return best;
        }

        private ISpectrum MakeSpectrum(PSetDeconvolution parameters, IMassSpectrum source, List<IPeak> peaks,
            List<KeyValuePair<double, List<Candidate>>> components, List<ProteinCpdInfo> ionSets, double carrier, IonPolarity polarity,
            PSetChromPeakFilter peakFilter, IParameterSet peakModelingFilter)
        {
            // A mass step of zero or less falls back to a 1 Da grid.
            double step = parameters.MassStep > 0 ? parameters.MassStep : 1.0;
            List<double> centers = new List<double>(), sigmas = new List<double>(), heights = new List<double>();
            foreach (KeyValuePair<double, List<Candidate>> component in components)
            {
                double height = 0, width = 0;
                foreach (Candidate c in component.Value)
                {
                    height += c.Height;
                    IProfileMsPeak profile = peaks[c.Peak] as IProfileMsPeak;
                    // The peak's own width is used when it is a profile peak with positive width.
                    // Otherwise the width is measured from the spectrum points at half height.
                    double peakWidth = profile != null && profile.Width > 0 ? profile.Width : PeakWidth(source, peaks[c.Peak]);
                    // An m/z width at charge z spans z times that width in mass. The widths are
                    // weighted by height and divided by the total height below.
                    width += peakWidth * c.Charge * c.Height;
                }
                // Heights here are at least 1 % of a positive tallest peak, so the divisor is
                // normally positive.
                width /= height;
                centers.Add(component.Key);
                // Turns the width at half height into a Gaussian sigma (FWHM = 2.3548 σ), never
                // narrower than one grid step.
                sigmas.Add(Math.Max(step, width / 2.3548));
                heights.Add(height);
            }
            List<double> x = new List<double>();
            List<float> y = new List<float>();
            if (centers.Count > 0)
            {
                double lo = double.MaxValue, hi = double.MinValue;
                for (int i = 0; i < centers.Count; i++)
                {
                    lo = Math.Min(lo, centers[i] - 5 * sigmas[i]);
                    hi = Math.Max(hi, centers[i] + 5 * sigmas[i]);
                }
                // The grid starts on a multiple of the step at or below the lowest centre − 5 σ,
                // so every mass sits on the same lattice.
                lo = Math.Floor(lo / step) * step;
                // The extra half step lets the last grid point past hi in, despite rounding from
                // adding step repeatedly.
                for (double m = lo; m <= hi + step / 2; m += step)
                {
                    double v = 0;
                    for (int i = 0; i < centers.Count; i++)
                    {
                        double d = (m - centers[i]) / sigmas[i];
                        // Contributions beyond 8 σ are skipped; overlapping components add at each
                        // grid point.
                        if (Math.Abs(d) < 8)
                        {
                            v += heights[i] * Math.Exp(-0.5 * d * d);
                        }
                    }
                    x.Add(m);
                    y.Add((float)v);
                }
            }
            // Works on a cloned description, so the source spectrum's description is not changed.
            MassSpecDescription description = (MassSpecDescription)source.Description.Clone();
            description.SpecType = SpecType.Deconvoluted;
            description.MSDetails.MSStorageMode = MSStorageMode.ProfileSpectrum;
            MassSpectrum result = new MassSpectrum(description);
            IFXArrayStore sourceStore = (IFXArrayStore)source.XYStore;
            FXArrayStore store = new FXArrayStore(x.ToArray(), y.ToArray(),
                new DataUnits(DataValueType.Mass, DataUnit.Daltons, sourceStore.DataUnits.YValueType, sourceStore.DataUnits.YUnit));
            store.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            store.PrecisionDigits = 2;
            // The store must be set before the peak loop, because each peak's area is integrated
            // from this generated profile.
            result.XYStore = store;
            result.AcquisitionMetaData = source.AcquisitionMetaData;
            result.DefaultDrawingMode = DrawingMode.Line;
            List<IUnitsAndPrecision> units = new List<IUnitsAndPrecision>();
            units.Add(store.XUnitsAndPrecision);
            units.Add(store.YUnitsAndPrecision);
            // The peaks and the list share the new store's unit and precision settings.
            MsPeakList<DeconvolutedMsPeak> list = new MsPeakList<DeconvolutedMsPeak>(units);
            for (int i = 0; i < centers.Count; i++)
            {
                DeconvolutedMsPeak peak = new DeconvolutedMsPeak(units);
                peak.CenterX = centers[i];
                peak.Height = heights[i];
                peak.MaxY = heights[i];
                peak.Width = 2.3548 * sigmas[i];
                peak.StartX = centers[i] - 3 * sigmas[i];
                peak.EndX = centers[i] + 3 * sigmas[i];
                // The area spans ±3 σ of the rendered profile, so overlapping neighbours add to it
                // too.
                peak.Area = CalculateDeconvPeakArea(result, peak.StartX, peak.EndX);
                list.Add(peak);
                if (ionSets != null)
                {
                    ProteinCpdInfo info = new ProteinCpdInfo();
                    info.targetMass = centers[i];
                    info.Height = heights[i];
                    info.FitScore = 100;
                    info.ionSetList = new List<IonSet>();
                    foreach (Candidate c in components[i].Value)
                    {
                        IonSet ion = new IonSet();
                        ion.measuredMZ = peaks[c.Peak].CenterX;
                        ion.charge = c.Charge;
                        ion.compoundMass = centers[i];
                        ion.calculateMass = c.Mass;
                        // The m/z this component would give at this charge, the inverse of the
                        // neutral-mass step. deltaMZ is then the measured minus the calculated
                        // m/z.
                        ion.calculatedMZ = polarity == IonPolarity.Negative ? centers[i] / c.Charge - carrier : centers[i] / c.Charge + carrier;
                        ion.deltaMZ = ion.measuredMZ - ion.calculatedMZ;
                        ion.abundance = c.Height;
                        ion.rawpeakIndex = c.Peak;
                        info.ionSetList.Add(ion);
                    }
                    ionSets.Add(info);
                }
            }
            result.PeakList = list;
            List<IFXData> inputs = new List<IFXData>();
            inputs.Add(source);
            List<IParameterSet> psets = new List<IParameterSet>();
            // The deconvolution set and any filter sets are recorded as clones.
            psets.Add((IParameterSet)parameters.Clone());
            if (peakFilter != null)
            {
                psets.Add((IParameterSet)peakFilter.Clone());
            }
            if (peakModelingFilter != null)
            {
                psets.Add((IParameterSet)peakModelingFilter.Clone());
            }
            XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo("Deconvolute", "MaximumEntropy", "1.0.0.0", Author, psets), inputs, result);
            // Reported only on success; a cancelled run never gets here.
            Report(100, "Deconvolution");
            return result;
        }

        /// <summary>Width at half height of a picked peak, from the spectrum's points.</summary>
        private static double PeakWidth(IMassSpectrum spectrum, IPeak peak)
        {
            IFXStore store = spectrum.XYStore;
            // Walks outwards from the point at the peak's centre X while the signal stays above
            // half the peak height.
            int apex = store.IndexAtX(peak.CenterX);
            double half = peak.Height / 2.0;
            int left = apex, right = apex;
            // Each side stops at the first point at or below half height, or at the end of the
            // store.
            while (left > 0 && store.GetY(left) > half)
            {
                left--;
            }
            while (right < store.Count - 1 && store.GetY(right) > half)
            {
                right++;
            }
            // The width is floored at 1e-6, so a one-point peak still has a positive width for the
            // weighting in MakeSpectrum.
            return Math.Max(store.GetX(right) - store.GetX(left), 1e-6);
        }
    }
}
