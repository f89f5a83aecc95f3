/*
 * Turns MS scans into ion traces and traces into features. FindTraces reads one polarity's MS
 * scans in time order, joins peaks of close m/z across consecutive scans into IonTrace objects and
 * sets each kept trace's apex. GroupIsotopes or GroupCoeluting then group traces with near apexes
 * into IonFeature objects, greedily from the tallest trace down, so each trace lands in exactly
 * one feature. Spectrum and Chromatogram turn a feature back into a spectrum of apex heights or an
 * extracted ion chromatogram. The grouping methods rely on Apex, which only FindTraces sets.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The abundances of one m/z over consecutive MS scans.</summary>
    internal sealed class IonTrace
    {
        /// <summary>
        /// The height-weighted mean of Mzs, recomputed each time a point joins; matching and
        /// isotope spacing use this value, not any single point's m/z.
        /// </summary>
        public double Mz;
        /// <summary>
        /// Indexes into FindTraces' time-sorted scan list, not scan ids; Scans, Times, Heights and
        /// Mzs are parallel lists with one entry per joined point.
        /// </summary>
        public readonly List<int> Scans = new List<int>();
        public readonly List<double> Times = new List<double>();
        public readonly List<double> Heights = new List<double>();
        public readonly List<double> Mzs = new List<double>();
        /// <summary>
        /// Index of the tallest point in the parallel lists; it stays 0 until FindTraces sets it,
        /// so ApexTime and ApexHeight read the first point before that.
        /// </summary>
        public int Apex;

        public double ApexTime { get { return Times[Apex]; } }

        public double ApexHeight { get { return Heights[Apex]; } }

        /// <summary>
        /// Times ascend because scans are joined in time order, so the first and last entries bound
        /// the trace.
        /// </summary>
        public double Start { get { return Times[0]; } }

        public double End { get { return Times[Times.Count - 1]; } }

        /// <summary>Trapezoid area, x in minutes, in counts x seconds as the integrators give it.</summary>
        public double Area
        {
            get
            {
                double area = 0;
                for (int i = 1; i < Times.Count; i++)
                {
                    // Each trapezoid is the mean height times the time step, scaled from minutes
                    // to seconds; e.g. heights 100 and 200 over 0.01 min add 0.5 * 300 * 0.01 * 60
                    // = 90. A one-point trace has area 0.
                    area += 0.5 * (Heights[i] + Heights[i - 1]) * (Times[i] - Times[i - 1]) * 60.0;
                }
                return area;
            }
        }

        /// <summary>Width at half the apex height (minutes).</summary>
        public double Fwhm
        {
            get
            {
                double half = ApexHeight / 2.0;
                // Walks outward from the apex while neighbours stay at or above half height, with
                // no interpolation; e.g. heights 40, 120, 200, 90 with apex 2 give half 100, left
                // stops at 1, right at 2, so the width is Times[2] - Times[1]. A dip below half
                // ends the walk even if the trace rises again.
                int left = Apex, right = Apex;
                while (left > 0 && Heights[left - 1] >= half) left--;
                while (right < Heights.Count - 1 && Heights[right + 1] >= half) right++;
                return Times[right] - Times[left];
            }
        }
    }

    /// <summary>Traces that elute together: an isotope cluster (charge Z) or a deconvoluted component.</summary>
    internal sealed class IonFeature
    {
        public readonly List<IonTrace> Ions = new List<IonTrace>();
        /// <summary>
        /// Charge of the cluster; 1 for coeluting components and for traces without isotope
        /// partners.
        /// </summary>
        public int Z;

        /// <summary>The lowest m/z of the ions (the monoisotopic ion of a cluster).</summary>
        public IonTrace Lowest
        {
            get
            {
                // Ions[0] needs at least one ion; both grouping methods always add the seed, so
                // their features are never empty. Ties keep the earlier ion.
                IonTrace lowest = Ions[0];
                foreach (IonTrace t in Ions) if (t.Mz < lowest.Mz) lowest = t;
                return lowest;
            }
        }

        public IonTrace Largest
        {
            get
            {
                IonTrace largest = Ions[0];
                foreach (IonTrace t in Ions) if (t.ApexHeight > largest.ApexHeight) largest = t;
                return largest;
            }
        }

        public double Volume
        {
            get
            {
                double v = 0;
                // The sum of the ions' trapezoid areas, in the same counts x seconds units as
                // Area.
                foreach (IonTrace t in Ions) v += t.Area;
                return v;
            }
        }
    }

    /// <summary>
    /// The plain feature finding of the molecular feature extractor and chromatogram
    /// deconvolution stand-ins: the MS scans' peaks are joined into ion traces (the same m/z in
    /// consecutive scans), and the traces whose apexes coincide are grouped, as isotope clusters
    /// (spacing 1.00335/z) or as all the ions of a component. No peak shape modelling, no
    /// deconvolution of overlapping components.
    /// </summary>
    internal static class IonTraceFeatureFinder
    {
        /// <summary>
        /// The ion traces of a polarity's MS scans (within the time and m/z ranges when given):
        /// peaks of at least minHeight joined across scans (one scan may be skipped) when their
        /// m/z differ by at most ppm; traces of fewer than three scans are dropped.
        /// </summary>
        public static List<IonTrace> FindTraces(IDataAccess dataAccess, IonPolarity polarity, IRange timeRange, IRange mzRange,
            double minHeight, double ppm, CancelIndicator cancel)
        {
            // Keeps only MS1 records; Unassigned or Mixed polarity keeps every polarity, and a
            // null or empty time range keeps all times.
            List<IBdaMsScanRecInfo> scans = new List<IBdaMsScanRecInfo>();
            foreach (IBdaMsScanRecInfo record in dataAccess.GetScanRecordsInfo(MSScanType.All))
            {
                if (record.MSLevel != MSLevel.MS)
                {
                    continue;
                }
                if (polarity != IonPolarity.Unassigned && polarity != IonPolarity.Mixed && record.IonPolarity != polarity)
                {
                    continue;
                }
                if (timeRange != null && !timeRange.IsEmpty() && !timeRange.IsValueWithinRange(record.ScanTime))
                {
                    continue;
                }
                scans.Add(record);
            }
            // After sorting, the index s is the scan order that the closing rule and Scans rely
            // on.
            scans.Sort(delegate(IBdaMsScanRecInfo a, IBdaMsScanRecInfo b) { return a.ScanTime.CompareTo(b.ScanTime); });

            List<IonTrace> open = new List<IonTrace>();
            List<IonTrace> done = new List<IonTrace>();
            IFindPeaks peakFinder = new FindPeaksMS();
            for (int s = 0; s < scans.Count; s++)
            {
                // Cancelling stops reading scans, but the traces built so far still pass through
                // the three-scan filter and are returned.
                if (cancel != null && cancel.Cancel)
                {
                    break;
                }
                // PeakElseProfile asks for centroided data when stored; Points finds peaks itself
                // when a profile comes back.
                ISpectrum[] read = dataAccess.ReadSpectrum(SpecType.MassSpectrum, new int[] { (int)scans[s].ScanId }, DesiredMSStorageType.PeakElseProfile);
                IMassSpectrum spectrum = read.Length > 0 ? read[0] as IMassSpectrum : null;
                if (spectrum == null)
                {
                    continue;
                }
                List<KeyValuePair<double, double>> points = Points(spectrum, peakFinder);
                // Each point joins the open trace nearest in m/z, else starts a trace.
                List<IonTrace> extended = new List<IonTrace>();
                foreach (KeyValuePair<double, double> point in points)
                {
                    if (point.Value < minHeight || (mzRange != null && !mzRange.IsEmpty() && !mzRange.IsValueWithinRange(point.Key)))
                    {
                        continue;
                    }
                    IonTrace best = null;
                    // The tolerance scales with the point's m/z: at 500 m/z and 10 ppm it is
                    // 0.005.
                    double tol = point.Key * ppm / 1.0e6;
                    foreach (IonTrace trace in open)
                    {
                        // A trace already extended in this scan is skipped, so a scan adds at most
                        // one point per trace; among the rest the closest in m/z wins. Points are
                        // taken in the order Points returns them, so an earlier point can take a
                        // trace that a later, closer point would have matched.
                        if (trace.Scans[trace.Scans.Count - 1] != s && Math.Abs(trace.Mz - point.Key) <= tol
                            && (best == null || Math.Abs(trace.Mz - point.Key) < Math.Abs(best.Mz - point.Key)))
                        {
                            best = trace;
                        }
                    }
                    if (best == null)
                    {
                        best = new IonTrace();
                        open.Add(best);
                    }
                    best.Scans.Add(s);
                    best.Times.Add(scans[s].ScanTime);
                    best.Heights.Add(point.Value);
                    best.Mzs.Add(point.Key);
                    // The height-weighted m/z drifts toward taller points: 500.000 at height 100
                    // plus 500.004 at height 300 gives 500.003.
                    double sum = 0, weight = 0;
                    for (int i = 0; i < best.Mzs.Count; i++)
                    {
                        sum += best.Mzs[i] * best.Heights[i];
                        weight += best.Heights[i];
                    }
                    best.Mz = sum / weight;
                    extended.Add(best);
                }
                // Traces not extended for two scans are closed.
                for (int i = open.Count - 1; i >= 0; i--)
                {
                    // Runs after this scan's joining: a trace last extended at s - 1 stays open
                    // for scan s + 1, which allows one skipped scan, and closes only if scan s + 1
                    // misses it too.
                    if (s - open[i].Scans[open[i].Scans.Count - 1] > 1)
                    {
                        done.Add(open[i]);
                        open.RemoveAt(i);
                    }
                }
            }
            // Traces still open after the last scan are kept like the closed ones.
            done.AddRange(open);
            List<IonTrace> traces = new List<IonTrace>();
            foreach (IonTrace trace in done)
            {
                // Fewer than three points are dropped; with skips, three points can span scans 0,
                // 2 and 4.
                if (trace.Scans.Count < 3)
                {
                    continue;
                }
                // Only strictly greater heights move Apex, so it is the first index of the
                // maximum.
                for (int i = 1; i < trace.Heights.Count; i++)
                {
                    if (trace.Heights[i] > trace.Heights[trace.Apex]) trace.Apex = i;
                }
                traces.Add(trace);
            }
            return traces;
        }

        /// <summary>
        /// Isotope clusters: from the largest trace down, the traces whose apex is within
        /// rtTolerance of it and whose m/z continue its spacing 1.00335/z (within ppm) on either
        /// side; the charge with the most ions wins (singly charged without any partner).
        /// </summary>
        public static List<IonFeature> GroupIsotopes(List<IonTrace> traces, int maxZ, double rtTolerance, double ppm)
        {
            // A copy sorted by descending apex height, so seeds come tallest first and the
            // caller's list keeps its order.
            List<IonTrace> byHeight = new List<IonTrace>(traces);
            byHeight.Sort(delegate(IonTrace a, IonTrace b) { return b.ApexHeight.CompareTo(a.ApexHeight); });
            // used holds the traces placed in a feature, so each trace joins one feature only; a
            // trace with no partner becomes its own feature.
            HashSet<IonTrace> used = new HashSet<IonTrace>();
            List<IonFeature> features = new List<IonFeature>();
            foreach (IonTrace seed in byHeight)
            {
                if (used.Contains(seed))
                {
                    continue;
                }
                List<IonTrace> bestMembers = null;
                int bestZ = 1;
                // Tries charges from maxZ down to 1, treating maxZ below 1 as 1. Only a strictly
                // larger member count replaces the best, so on a tie the higher charge stays.
                for (int z = Math.Max(1, maxZ); z >= 1; z--)
                {
                    List<IonTrace> members = new List<IonTrace>();
                    members.Add(seed);
                    // Walks down from the seed, then up, one spacing per step, starting each step
                    // from the last partner's m/z so small errors don't accumulate; each direction
                    // stops at its first gap.
                    for (int direction = -1; direction <= 1; direction += 2)
                    {
                        double mz = seed.Mz;
                        while (true)
                        {
                            // For z = 2 the step is half of MsUtilities.IsotopeSpacing, so doubly
                            // charged partners sit half as far apart in m/z.
                            double next = mz + direction * MsUtilities.IsotopeSpacing / z;
                            // Nearest skips used traces and current members, so the two walks
                            // cannot take the same trace twice.
                            IonTrace partner = Nearest(traces, used, members, next, seed.ApexTime, rtTolerance, ppm);
                            if (partner == null)
                            {
                                break;
                            }
                            members.Add(partner);
                            mz = partner.Mz;
                        }
                    }
                    if (bestMembers == null || members.Count > bestMembers.Count)
                    {
                        bestMembers = members;
                        bestZ = z;
                    }
                }
                IonFeature feature = new IonFeature();
                // Without any partner every charge ties at one member and maxZ would stay, so a
                // lone seed is set to charge 1.
                feature.Z = bestMembers.Count > 1 ? bestZ : 1;
                foreach (IonTrace t in bestMembers)
                {
                    used.Add(t);
                    feature.Ions.Add(t);
                }
                features.Add(feature);
            }
            // Features are returned ordered by their tallest ion's apex time, not by size.
            features.Sort(delegate(IonFeature a, IonFeature b) { return a.Largest.ApexTime.CompareTo(b.Largest.ApexTime); });
            return features;
        }

        /// <summary>Components: from the largest trace down, all the traces whose apex is within rtTolerance of it.</summary>
        public static List<IonFeature> GroupCoeluting(List<IonTrace> traces, double rtTolerance)
        {
            List<IonTrace> byHeight = new List<IonTrace>(traces);
            byHeight.Sort(delegate(IonTrace a, IonTrace b) { return b.ApexHeight.CompareTo(a.ApexHeight); });
            HashSet<IonTrace> used = new HashSet<IonTrace>();
            List<IonFeature> features = new List<IonFeature>();
            foreach (IonTrace seed in byHeight)
            {
                if (used.Contains(seed))
                {
                    continue;
                }
                IonFeature feature = new IonFeature();
                feature.Z = 1;
                // Scanning byHeight includes the seed itself and takes ions tallest first; a trace
                // within rtTolerance of an earlier, taller seed goes to that seed even if a later
                // seed is closer.
                foreach (IonTrace t in byHeight)
                {
                    if (!used.Contains(t) && Math.Abs(t.ApexTime - seed.ApexTime) <= rtTolerance)
                    {
                        used.Add(t);
                        feature.Ions.Add(t);
                    }
                }
                // Ions are ordered by m/z within each component.
                feature.Ions.Sort(delegate(IonTrace a, IonTrace b) { return a.Mz.CompareTo(b.Mz); });
                features.Add(feature);
            }
            features.Sort(delegate(IonFeature a, IonFeature b) { return a.Largest.ApexTime.CompareTo(b.Largest.ApexTime); });
            return features;
        }

        /// <summary>The spectrum of a feature: its ions at their apex heights, as peaks (charge and species set).</summary>
        public static IMassSpectrum Spectrum(IonFeature feature, IonPolarity polarity, CpdMiningAlgorithm algorithm, SpecType specType, string species)
        {
            // Sorts a copy, so the feature's ion order is unchanged.
            List<IonTrace> ions = new List<IonTrace>(feature.Ions);
            ions.Sort(delegate(IonTrace a, IonTrace b) { return a.Mz.CompareTo(b.Mz); });
            MsPeakList<MsPeak> peaks = new MsPeakList<MsPeak>();
            // Start and end become the earliest start and latest end over all ions, the retention
            // time range stored on the spectrum.
            double start = double.MaxValue, end = double.MinValue;
            foreach (IonTrace t in ions)
            {
                MsPeak peak = new MsPeak();
                peak.CenterX = t.Mz;
                peak.Height = t.ApexHeight;
                // Every peak gets the feature's charge; the species is set only when a non-empty
                // one is given.
                peak.ChargeState = feature.Z;
                if (!string.IsNullOrEmpty(species))
                {
                    peak.IonSpecies = species;
                }
                peaks.Add(peak);
                start = Math.Min(start, t.Start);
                end = Math.Max(end, t.End);
            }
            MassSpectrumFactory factory = new MassSpectrumFactory();
            factory.Initialize(peaks);
            factory.SpecType = specType;
            factory.CpdMiningAlgorithm = algorithm;
            factory.IonPolarity = polarity;
            factory.MSStage = 1;
            factory.MinRtInMinutes = start;
            factory.MaxRtInMinutes = end;
            return factory.CreateMassSpectrum();
        }

        /// <summary>The chromatogram of a feature's ions (one extracted ion chromatogram over their m/z).</summary>
        public static IChromatogram Chromatogram(IDataAccess dataAccess, IonFeature feature, IonPolarity polarity, double ppm)
        {
            PSetExtractChrom request = new PSetExtractChrom();
            request.ChromatogramType = ChromType.EIC;
            request.MSLevelFilter = MSLevel.MS;
            request.IonPolarityFilter = polarity;
            foreach (IonTrace t in feature.Ions)
            {
                // The half-window is ppm of the m/z with a floor of 0.0005; e.g. 200 m/z at 1 ppm
                // gives 0.0002, so 0.0005 is used.
                double w = Math.Max(t.Mz * ppm / 1.0e6, 0.0005);
                request.IncludeMassRanges.Add(new MinMaxRange(t.Mz - w, t.Mz + w));
            }
            // All ions' ranges go into one request; only the first chromatogram returned is used,
            // and null comes back when there is none.
            IChromatogram[] chroms = dataAccess.ReadChromatogram(request);
            return chroms != null && chroms.Length > 0 ? chroms[0] : null;
        }

        private static IonTrace Nearest(List<IonTrace> traces, HashSet<IonTrace> used, List<IonTrace> members, double mz,
            double apexTime, double rtTolerance, double ppm)
        {
            IonTrace best = null;
            // The tolerance is ppm of the target m/z with a floor of 0.001, so low-m/z partners
            // still match at small ppm.
            double tol = Math.Max(mz * ppm / 1.0e6, 0.001);
            foreach (IonTrace t in traces)
            {
                // A candidate must be unused, not already a member, apex within rtTolerance of the
                // seed's, and within tolerance of the target m/z; the closest one wins.
                if (used.Contains(t) || members.Contains(t) || Math.Abs(t.ApexTime - apexTime) > rtTolerance || Math.Abs(t.Mz - mz) > tol)
                {
                    continue;
                }
                if (best == null || Math.Abs(t.Mz - mz) < Math.Abs(best.Mz - mz))
                {
                    best = t;
                }
            }
            return best;
        }

        /// <summary>The peaks of a scan: its points when centroided, else the peaks found.</summary>
        private static List<KeyValuePair<double, double>> Points(IMassSpectrum spectrum, IFindPeaks peakFinder)
        {
            List<KeyValuePair<double, double>> points = new List<KeyValuePair<double, double>>();
            // Profile scans are centroided with default FindPeaksMS parameters; when no peak list
            // comes back the scan yields no points.
            if (spectrum.IsProfile)
            {
                IPeakList peaks = null;
                peakFinder.FindPeaks(spectrum, new FindPeaksMSParameters(), ref peaks);
                if (peaks != null)
                {
                    foreach (IPeak peak in peaks)
                    {
                        points.Add(new KeyValuePair<double, double>(peak.CenterX, peak.Height));
                    }
                }
                return points;
            }
            // Peak-mode data are read as stored x and y arrays; a store of another type yields no
            // points.
            IFXArrayStore store = spectrum.XYStore as IFXArrayStore;
            if (store != null)
            {
                double[] x = store.GetXArray();
                float[] y = store.GetYArray();
                // Arrays of different lengths are cut to the shorter one.
                for (int i = 0; i < x.Length && i < y.Length; i++)
                {
                    points.Add(new KeyValuePair<double, double>(x[i], y[i]));
                }
            }
            return points;
        }
    }
}
