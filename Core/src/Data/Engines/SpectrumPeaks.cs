/*
 * Finds peaks in a mass spectrum and annotates them with charge states. FindPeaksMS.FindPeaks
 * reads the spectrum's x and y arrays and picks peaks with MsPeakPicker. It turns each picked peak
 * inside the optional m/z range into an MsPeak, filters the list, assigns charge states when that
 * parameter set is present, records processing history and returns the list through its ref
 * argument. FindPeaksMSParameters holds the three parameter sets behind these steps.
 * DeisotopeMassSpectrum later works on a spectrum's peak list using the IsotopeCluster numbers
 * that charge state assignment wrote.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Parameters of the mass spectrum peak finder.</summary>
    [Serializable]
    public class FindPeaksMSParameters : FindPeaksParametersBase
    {
        public IPSetTofPeakFinder TOFParameters { get; set; }

        public IPSetChargeStateAssignment ChargeStateParameters { get; set; }

        /// <summary>
        /// Returns the three slots in a fixed order; a slot that was never stored is null in the
        /// array.
        /// </summary>
        protected override IParameterSet[] Sets
        {
            get { return new IParameterSet[] { TOFParameters, PeakFilterParameters, ChargeStateParameters }; }
        }

        /// <summary>
        /// Routes a set to its slot by runtime type and returns false for any other type, so the
        /// caller can tell the set was not taken; if one object matched several interfaces, the
        /// first check would win.
        /// </summary>
        protected override bool Store(IParameterSet pset)
        {
            if (pset is IPSetTofPeakFinder)
            {
                TOFParameters = (IPSetTofPeakFinder)pset;
            }
            else if (pset is IPSetPeakFilter)
            {
                PeakFilterParameters = (IPSetPeakFilter)pset;
            }
            else if (pset is IPSetChargeStateAssignment)
            {
                ChargeStateParameters = (IPSetChargeStateAssignment)pset;
            }
            else
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>A peak of a spectrum found by the peak picker.</summary>
    public class PickedPeak
    {
        /// <summary>
        /// Indices into the x and y arrays; StartIndex and EndIndex are inclusive.
        /// </summary>
        public int StartIndex, ApexIndex, EndIndex;
        /// <summary>
        /// Area and Width are only measured for profile peaks; centroid peaks keep 0 for both.
        /// </summary>
        public double CenterX, Height, Area, Width;
    }

    /// <summary>
    /// Finds the peaks of a mass spectrum. Centroided spectra: each point is a peak. Profile
    /// spectra: each local maximum, from the minimum before it to the minimum after it; two
    /// maxima are one peak unless the valley between them falls below the required fraction of
    /// the smaller one; peaks narrower than the spike width (points above half height) are
    /// dropped; the center is the abundance-weighted m/z of the points above half height.
    /// </summary>
    public static class MsPeakPicker
    {
        /// <summary>
        /// x and y are read as parallel arrays of equal length, with x ascending so that areas and
        /// widths come out positive. requiredValley is a fraction: two maxima stay separate only if
        /// the valley falls below (1 - requiredValley) times the smaller maximum. For example, with
        /// 0.7 and a smaller maximum of 1000, the valley must be under 300.
        /// </summary>
        public static List<PickedPeak> Pick(double[] x, float[] y, bool profile, double requiredValley, int maximumSpikeWidth)
        {
            List<PickedPeak> peaks = new List<PickedPeak>();
            int n = x.Length;
            if (!profile)
            {
                for (int p = 0; p < n; p++)
                {
                    // Zero and negative points are skipped; each positive point becomes a
                    // one-point peak with no area or width.
                    if (y[p] > 0)
                    {
                        PickedPeak peak = new PickedPeak();
                        peak.StartIndex = peak.ApexIndex = peak.EndIndex = p;
                        peak.CenterX = x[p];
                        peak.Height = y[p];
                        peaks.Add(peak);
                    }
                }
                return peaks;
            }
            int i = 0;
            // Each pass consumes one descent, rise and descent; a single remaining last point
            // cannot start a peak, hence n - 1.
            while (i < n - 1)
            {
                int before = i;
                // Down to a minimum, up to a maximum.
                while (i + 1 < n && y[i + 1] <= y[i])
                {
                    i++;
                }
                // Because the descent uses <=, a flat run is walked through, and start is the last
                // point of that run before the rise.
                int start = i;
                // Because the rise uses >=, a flat top moves the apex to the last point of the
                // plateau.
                while (i + 1 < n && y[i + 1] >= y[i])
                {
                    i++;
                }
                int apex = i;
                // Down to the next minimum, across valleys too shallow to separate two peaks.
                while (true)
                {
                    while (i + 1 < n && y[i + 1] <= y[i])
                    {
                        i++;
                    }
                    // valley is the minimum after the apex, and next is the maximum that follows
                    // it. next is found without moving i, so a deep valley simply ends the peak at
                    // the valley.
                    int valley = i, next = i;
                    while (next + 1 < n && y[next + 1] >= y[next])
                    {
                        next++;
                    }
                    double smaller = Math.Min(y[apex], y[next]);
                    // Merging stops at the end of the data (no rise after the valley), when the
                    // smaller maximum is not positive, or at a deep enough valley. Example with
                    // requiredValley 0.7: apex 1000 and next 500 give a threshold of 150, so a
                    // valley of 200 merges and a valley of 100 separates.
                    if (next == valley || smaller <= 0 || y[valley] < (1.0 - requiredValley) * smaller)
                    {
                        break;
                    }
                    i = next;
                    // A merged peak takes the taller maximum as its apex; on a tie the earlier one
                    // stays.
                    if (y[next] > y[apex])
                    {
                        apex = next;
                    }
                }
                int end = i;
                // && binds tighter than ||, so a peak is kept when its positive apex rose above
                // its start, or when the data begins at a positive maximum (start and apex both
                // 0).
                if (y[apex] > 0 && apex > start || y[apex] > 0 && start == 0 && apex == 0)
                {
                    PickedPeak peak = Measure(x, y, start, apex, end);
                    // Counts every point in start..end at or above half the apex height, whether
                    // or not the points are contiguous. With the default spike width 2, at least 3
                    // such points are needed.
                    int above = 0;
                    for (int k = start; k <= end; k++)
                    {
                        if (y[k] >= y[apex] / 2.0)
                        {
                            above++;
                        }
                    }
                    if (above > maximumSpikeWidth)
                    {
                        peaks.Add(peak);
                    }
                }
                // Forces at least one step per pass so the outer loop cannot stall on one index.
                if (i == before)
                {
                    i++;
                }
            }
            return peaks;
        }

        /// <summary>
        /// Computes the area by the trapezoid rule over start..end in x units. The center is the
        /// y-weighted mean x of the points at or above half height, and the width is the full width
        /// at half maximum, with linear interpolation at both crossings.
        /// </summary>
        private static PickedPeak Measure(double[] x, float[] y, int start, int apex, int end)
        {
            PickedPeak peak = new PickedPeak();
            peak.StartIndex = start;
            peak.ApexIndex = apex;
            peak.EndIndex = end;
            peak.Height = y[apex];
            double half = y[apex] / 2.0, sum = 0, weighted = 0, area = 0;
            for (int i = start; i <= end; i++)
            {
                if (y[i] >= half)
                {
                    sum += y[i];
                    weighted += y[i] * x[i];
                }
                if (i < end)
                {
                    area += (x[i + 1] - x[i]) * (y[i] + y[i + 1]) / 2.0;
                }
            }
            // Pick only calls this with a positive apex, which always counts toward sum, so the
            // apex fallback is only reached for other inputs.
            peak.CenterX = sum > 0 ? weighted / sum : x[apex];
            peak.Area = area;
            // If no half-height crossing is found on a side, that side falls back to the peak
            // edge.
            double left = x[start], right = x[end];
            for (int i = apex; i > start; i--)
            {
                if (y[i - 1] < half && y[i] >= half)
                {
                    // Example: x 100.0 and 100.1 with y 200 and 600 and a half height of 400 give
                    // 100.0 + 0.1 × 200 / 400 = 100.05.
                    left = x[i - 1] + (x[i] - x[i - 1]) * (half - y[i - 1]) / (y[i] - y[i - 1]);
                    break;
                }
            }
            for (int i = apex; i < end; i++)
            {
                if (y[i] >= half && y[i + 1] < half)
                {
                    // The divisor is positive here because y[i] >= half > y[i + 1].
                    right = x[i] + (x[i + 1] - x[i]) * (y[i] - half) / (y[i] - y[i + 1]);
                    break;
                }
            }
            peak.Width = right - left;
            return peak;
        }
    }

    /// <summary>The mass spectrum peak finder: peaks (centroids) of a spectrum, filtered, with charge states.</summary>
    public class FindPeaksMS : IFindPeaks
    {
        /// <summary>
        /// Passed as the author in the processing history record.
        /// </summary>
        private const string Author = "Agilent Technologies, Inc.";

        public FindPeaksMS()
        {
            DoArea = true;
            DoWidth = true;
        }

        /// <summary>Computes peak areas.</summary>
        public bool DoArea { get; set; }

        /// <summary>Computes peak widths.</summary>
        public bool DoWidth { get; set; }

        /// <summary>The peak filter defaults of this peak finder for MS or MS/MS spectra.</summary>
        public static void SetToAlgorithmDefaults(IParameterSet pset, MSLevel level)
        {
            // Parameter sets other than a peak filter are left unchanged.
            IPSetPeakFilter filter = pset as IPSetPeakFilter;
            if (filter == null)
            {
                return;
            }
            // MS/MS spectra get an absolute height cut of 5, a relative cut of 1 percent and at
            // most 500 peaks; MS spectra get an absolute cut of 100 and at most 1000 peaks, with
            // no relative cut.
            if (level == MSLevel.MSMS)
            {
                filter.PeakFilter = PeakFilterType.AbsoluteHeight | PeakFilterType.RelativeHeight | PeakFilterType.MaximumPeakCount;
                filter.PeakHeightAbsThreshold = 5.0;
                filter.PeakHeightPctThreshold = 1.0;
                filter.MaximumPeakCount = 500;
            }
            else
            {
                filter.PeakFilter = PeakFilterType.AbsoluteHeight | PeakFilterType.MaximumPeakCount;
                filter.PeakHeightAbsThreshold = 100.0;
                filter.MaximumPeakCount = 1000;
            }
        }

        public void FindPeaks(IFXData data, IFindPeaksParameters parameters, ref IPeakList peakList)
        {
            ISpectrum spectrum = data as ISpectrum;
            if (spectrum == null)
            {
                throw new ArgumentException("The input data is not a spectrum.");
            }
            // Parameters of another type leave p null, which means the picker defaults of 0.7 and
            // 2, no range restriction, no filter settings and no charge assignment.
            FindPeaksMSParameters p = parameters as FindPeaksMSParameters;
            IPSetTofPeakFinder tof = p == null ? null : p.TOFParameters;
            IFXArrayStore store = (IFXArrayStore)spectrum.XYStore;
            double[] x = store.GetXArray();
            float[] y = store.GetYArray();
            IMassSpectrum ms = spectrum as IMassSpectrum;
            // Data counts as profile unless it is a mass spectrum that reports itself as
            // centroided.
            bool profile = ms == null || ms.IsProfile;
            List<PickedPeak> picked = MsPeakPicker.Pick(x, y, profile, tof == null ? 0.7 : tof.DetectRequiredValley,
                tof == null ? 2 : (int)tof.DetectMaximumSpikeWidth);
            List<IUnitsAndPrecision> units = new List<IUnitsAndPrecision>();
            units.Add(store.XUnitsAndPrecision);
            units.Add(store.YUnitsAndPrecision);
            MsPeakList<MsPeak> list = new MsPeakList<MsPeak>(units);
            // The restriction applies only when it is enabled and the range is not empty, and it
            // is tested against the weighted center rather than the apex.
            IRange restricted = tof != null && tof.DoRestrictXRange ? tof.RestrictedXRange : null;
            foreach (PickedPeak pick in picked)
            {
                if (restricted != null && !restricted.IsEmpty() && !restricted.IsValueWithinRange(pick.CenterX))
                {
                    continue;
                }
                MsPeak peak = new MsPeak(units);
                peak.CenterX = pick.CenterX;
                peak.Height = pick.Height;
                // Centroid peaks get no area, since the picker measured none.
                if (DoArea && profile)
                {
                    peak.Area = pick.Area;
                }
                peak.MaxY = pick.Height;
                peak.StartIndex = pick.StartIndex;
                peak.EndIndex = pick.EndIndex;
                list.Add(peak);
            }
            // Filtering runs after the range cut and before charge assignment, so isotope clusters
            // form only from peaks that survive.
            PeakFiltering.Apply(list, p == null ? null : p.PeakFilterParameters);
            if (p != null && p.ChargeStateParameters != null)
            {
                ChargeStateAssignment.AssignChargeStates(p.ChargeStateParameters, list);
            }
            List<IParameterSet> psets = parameters == null ? new List<IParameterSet>() : parameters.ParameterSets;
            psets.RemoveAll(delegate(IParameterSet s) { return s == null; });
            List<IFXData> inputs = new List<IFXData>();
            inputs.Add(data);
            XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo("Find Peak", "MS", "1.0.0.0", Author, psets), inputs, data);
            // The caller's list is replaced only at the end, so an exception earlier leaves its
            // reference unchanged.
            peakList = list;
        }

        public bool SupportsManualPeakFinding
        {
            get { return false; }
        }

        public IPeak ManualPeak(IFXData data, IFindPeaksParameters parameters, ref IPeakList peakList)
        {
            throw new NotSupportedException("The mass spectrum peak finder finds no manual peaks.");
        }
    }

    /// <summary>
    /// Assigns charge states: runs of peaks spaced by the carbon-13 isotope difference over z
    /// (within the tolerance) form an isotope cluster of charge z; the highest charge that gives a
    /// cluster of at least two peaks wins.
    /// </summary>
    public static class ChargeStateAssignment
    {
        /// <summary>Mass difference of 13C and 12C.</summary>
        public const double IsotopeSpacing = 1.0033548;

        /// <summary>
        /// Resets every MS peak to charge 0 and no cluster, then sorts the peaks by m/z. Tallest
        /// first, each peak not yet clustered seeds a search from the highest charge down; the
        /// first charge that gives at least two members claims them all under a new cluster number.
        /// Afterwards, unknown charges can become 1, and deisotoping keeps only the lowest-m/z peak
        /// of each cluster.
        /// </summary>
        public static void AssignChargeStates(IPSetChargeStateAssignment parameters, IPeakList peaks)
        {
            if (parameters == null || peaks == null)
            {
                return;
            }
            List<IMsPeak> sorted = new List<IMsPeak>();
            foreach (IPeak peak in peaks)
            {
                IMsPeak msPeak = peak as IMsPeak;
                if (msPeak != null)
                {
                    msPeak.ChargeState = 0;
                    msPeak.IsotopeCluster = 0;
                    sorted.Add(msPeak);
                }
            }
            sorted.Sort(delegate(IMsPeak a, IMsPeak b) { return a.CenterX.CompareTo(b.CenterX); });
            // With the limit on, the maximum is at least 1 (a setting of 0 gives 1); with the
            // limit off, charges up to 20 are tried.
            int maxZ = parameters.LimitMaxChargeState ? (int)Math.Max(1, parameters.MaximumChargeState) : 20;
            int cluster = 0;
            // Largest peaks first seed clusters.
            List<IMsPeak> seeds = new List<IMsPeak>(sorted);
            seeds.Sort(delegate(IMsPeak a, IMsPeak b) { return b.Height.CompareTo(a.Height); });
            foreach (IMsPeak seed in seeds)
            {
                // Peaks already claimed by the cluster of a taller seed are skipped.
                if (seed.ChargeState != 0)
                {
                    continue;
                }
                for (int z = maxZ; z >= 1; z--)
                {
                    List<IMsPeak> members = Cluster(sorted, seed, z, parameters);
                    // A lone seed is not a cluster, so the next lower charge is tried.
                    if (members.Count >= 2)
                    {
                        cluster++;
                        foreach (IMsPeak member in members)
                        {
                            member.ChargeState = z;
                            member.IsotopeCluster = cluster;
                        }
                        break;
                    }
                }
            }
            List<IMsPeak> removed = new List<IMsPeak>();
            Dictionary<int, IMsPeak> first = new Dictionary<int, IMsPeak>();
            // sorted is ascending in m/z, so the first peak seen for a cluster is its lowest-m/z
            // one. The others are removed only after the loop, so the list being enumerated is not
            // changed during enumeration.
            foreach (IMsPeak peak in sorted)
            {
                // This runs after clustering, so these peaks had charge 0 and could still join
                // clusters during the search.
                if (peak.ChargeState == 0 && parameters.TreatUnknownAsSinglyCharged)
                {
                    peak.ChargeState = 1;
                }
                if (parameters.Deisotope && peak.IsotopeCluster > 0)
                {
                    if (first.ContainsKey(peak.IsotopeCluster))
                    {
                        removed.Add(peak);
                    }
                    else
                    {
                        first[peak.IsotopeCluster] = peak;
                    }
                }
            }
            foreach (IMsPeak peak in removed)
            {
                peaks.Remove(peak);
            }
        }

        /// <summary>
        /// Grows a chain from the seed in steps of the isotope spacing over z, first downward and
        /// then upward. Each step adds the peak closest to the target among those that are still
        /// unassigned, not yet members and within tolerance. The tolerance is the absolute part
        /// plus RelativeTolerance in parts per million of the target: for z = 2 at m/z 500, the
        /// target is 500.5017, and a relative setting of 10 alone gives about 0.005.
        /// </summary>
        private static List<IMsPeak> Cluster(List<IMsPeak> sorted, IMsPeak seed, int z, IPSetChargeStateAssignment parameters)
        {
            List<IMsPeak> members = new List<IMsPeak>();
            members.Add(seed);
            double step = IsotopeSpacing / z;
            // Walk down to the first isotope, then up.
            foreach (int direction in new int[] { -1, 1 })
            {
                IMsPeak current = seed;
                while (true)
                {
                    double target = current.CenterX + direction * step;
                    double tolerance = parameters.AbsoluteTolerance + target * parameters.RelativeTolerance * 1e-6;
                    IMsPeak next = null;
                    foreach (IMsPeak candidate in sorted)
                    {
                        // Excluding current members keeps the downward and upward walks from
                        // reusing a peak, and excluding assigned peaks keeps clusters disjoint.
                        if (candidate.ChargeState == 0 && !members.Contains(candidate) && Math.Abs(candidate.CenterX - target) <= tolerance
                            && (next == null || Math.Abs(candidate.CenterX - target) < Math.Abs(next.CenterX - target)))
                        {
                            next = candidate;
                        }
                    }
                    if (next == null)
                    {
                        break;
                    }
                    members.Add(next);
                    current = next;
                }
            }
            return members;
        }
    }

    /// <summary>Keeps the first (monoisotopic) peak of each isotope cluster of a spectrum's peak list.</summary>
    public static class DeisotopeMassSpectrum
    {
        /// <summary>
        /// Keeps the lowest-m/z peak of each isotope cluster and removes the rest; peaks with no
        /// cluster and non-MS peaks are kept.
        /// </summary>
        public static void DeisotopeSpectrumByPeakIsotopeCluster(IMassSpectrum spectrum)
        {
            IPeakList peaks = spectrum == null ? null : spectrum.PeakList;
            if (peaks == null)
            {
                return;
            }
            Dictionary<int, IMsPeak> first = new Dictionary<int, IMsPeak>();
            foreach (IPeak peak in peaks)
            {
                IMsPeak msPeak = peak as IMsPeak;
                if (msPeak != null && msPeak.IsotopeCluster > 0)
                {
                    IMsPeak kept;
                    if (!first.TryGetValue(msPeak.IsotopeCluster, out kept) || msPeak.CenterX < kept.CenterX)
                    {
                        first[msPeak.IsotopeCluster] = msPeak;
                    }
                }
            }
            // The list is walked backwards so that RemoveAt does not shift indices still to be
            // visited. The dictionary lookup always succeeds because every clustered peak was
            // recorded in the first pass.
            for (int i = peaks.Count - 1; i >= 0; i--)
            {
                IMsPeak msPeak = peaks[i] as IMsPeak;
                if (msPeak != null && msPeak.IsotopeCluster > 0 && first[msPeak.IsotopeCluster] != msPeak)
                {
                    peaks.RemoveAt(i);
                }
            }
        }
    }
}
