// Stand-in for the outside chromatogram integrator library ("TwelveTone", the ChemStation
// integrator behind part 020). The library itself can't be had; this is a small working
// replacement written from its callers: it finds the peaks of a signal and reports, for each,
// start, apex, end, area, height, width at half height and baseline.
//
// How it works: the signal is smoothed (moving average over half the initial peak width) for
// detection only; a peak starts where the slope rises above the slope sensitivity (estimated
// from the signal when none is given) and ends where it has fallen and flattened out again; a
// rise before that ends the peak at the valley and starts the next one there (a drop line, code
// V). Touching peaks share one straight baseline from the first start to the last end, unless
// the peak-to-valley ratio or a signal dipping under that baseline separates them. Area
// (trapezoids above the baseline), height and apex (parabola through the top three points) are
// taken from the unsmoothed signal. With X in minutes, areas are signal times seconds;
// otherwise signal times X unit. Tangent skimming and shoulders are not done.
using System;
using System.Collections.Generic;
using Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces;

namespace Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator
{
    /// <summary>The integrator.</summary>
    public static class TwelveTone
    {
        private sealed class LineBaseline : IBaseline
        {
            private readonly double m_x1, m_y1, m_slope;

            public LineBaseline(double x1, double y1, double x2, double y2)
            {
                m_x1 = x1;
                m_y1 = y1;
                m_slope = x2 != x1 ? (y2 - y1) / (x2 - x1) : 0.0;
            }

            public double GetYValue(double x)
            {
                return m_y1 + (x - m_x1) * m_slope;
            }
        }

        private sealed class Peak : IPeak
        {
            public double RetentionTime { get; set; }
            public double RetentionHeight { get; set; }
            public float RetentionBase { get; set; }
            public double Area { get; set; }
            public double StartTime { get; set; }
            public double StartHeight { get; set; }
            public double EndTime { get; set; }
            public double EndHeight { get; set; }
            public double StartBase { get; set; }
            public double EndBase { get; set; }
            public double Width { get; set; }
            public string PeakCode { get; set; }
            public PeakTypeEnum PeakType { get; set; }
            public uint PeakFlags { get; set; }
            public IBaseline Base { get; set; }
        }

        /// <summary>A detected peak before measurement: indices and how it joins its neighbours.</summary>
        private sealed class Found
        {
            public int Start, Apex, End;
            public bool ValleyBefore, ValleyAfter;
        }

        /// <summary>Integrates the signal; peaks receives a new list (in time order).</summary>
        public static void DoIntegration(ISignalData signal, TwelveToneParameters parameters, ref IList<IPeak> peaks)
        {
            if (signal == null)
            {
                throw new ArgumentNullException("signal");
            }
            if (parameters == null)
            {
                parameters = new TwelveToneParameters();
            }
            List<IPeak> result = new List<IPeak>();
            peaks = result;
            double[] x = signal.XValues;
            double[] y = signal.YValues;
            int n = x.Length;
            if (n < 3)
            {
                return;
            }
            double areaFactor = signal.XUnitType == TimeUnitType.Minutes ? 60.0 : 1.0;

            // Per-point settings from the initial values and the timed events.
            bool[] enabled = new bool[n];
            bool[] negative = new bool[n];
            bool[] forceValley = new bool[n];
            bool[] reset = new bool[n];
            double[] slope = new double[n];
            double[] areaReject = new double[n];
            double[] heightReject = new double[n];
            ApplyTimedEvents(x, parameters, enabled, negative, forceValley, reset, slope, areaReject, heightReject);

            for (int pass = 0; pass < 2; pass++)
            {
                bool negativePass = pass == 1;
                bool[] mask = new bool[n];
                bool any = false;
                for (int i = 0; i < n; i++)
                {
                    mask[i] = enabled[i] && (!negativePass || negative[i]);
                    any |= mask[i];
                }
                if (!any)
                {
                    continue;
                }
                double[] yy = new double[n];
                for (int i = 0; i < n; i++)
                {
                    yy[i] = negativePass ? -y[i] : y[i];
                }
                List<Found> found = Detect(x, yy, mask, slope, reset, parameters.PeakParameters.InitialWidth);
                Separate(x, yy, found, parameters.BaselineParameters, forceValley);
                foreach (Found f in found)
                {
                    Peak peak = Measure(x, yy, found, f, areaFactor);
                    int apex = f.Apex;
                    if (peak.Area < areaReject[apex] || peak.RetentionHeight < heightReject[apex])
                    {
                        continue;
                    }
                    if (negativePass)
                    {
                        peak.PeakType = PeakTypeEnum.Negative;
                        peak.PeakFlags |= 1;
                        peak.RetentionBase = -peak.RetentionBase;
                        peak.StartBase = -peak.StartBase;
                        peak.EndBase = -peak.EndBase;
                        peak.StartHeight = -peak.StartHeight;
                        peak.EndHeight = -peak.EndHeight;
                        peak.Base = new LineBaseline(peak.StartTime, peak.StartBase, peak.EndTime, peak.EndBase);
                    }
                    result.Add(peak);
                }
            }
            result.Sort(delegate(IPeak a, IPeak b) { return a.RetentionTime.CompareTo(b.RetentionTime); });
        }

        private static void ApplyTimedEvents(double[] x, TwelveToneParameters parameters, bool[] enabled, bool[] negative,
            bool[] forceValley, bool[] reset, double[] slope, double[] areaReject, double[] heightReject)
        {
            bool on = true, stopped = false, neg = false, valley = false;
            double curSlope = parameters.PeakParameters.InitialSlope;
            double curArea = parameters.PeakParameters.AreaReject;
            double curHeight = parameters.PeakParameters.HeightReject;
            IList<TimedEvent> events = parameters.TimedEvents;
            int next = 0;
            for (int i = 0; i < x.Length; i++)
            {
                while (next < events.Count && events[next].Time <= x[i])
                {
                    TimedEvent e = events[next++];
                    switch (e.EventCode)
                    {
                        case TimedEventType.IntegrateOff: on = false; break;
                        case TimedEventType.IntegrateOn: on = true; break;
                        case TimedEventType.IntegrateStop: stopped = true; break;
                        case TimedEventType.AreaReject: curArea = e.Value; break;
                        case TimedEventType.HeightReject: curHeight = e.Value; break;
                        case TimedEventType.InitialSlope: curSlope = e.Value; break;
                        case TimedEventType.NegativePeaks: neg = true; break;
                        case TimedEventType.NegativePeaksOff: neg = false; break;
                        case TimedEventType.ValleyOn: valley = true; break;
                        case TimedEventType.ValleyOff: valley = false; break;
                        case TimedEventType.ResetBaseline: reset[i] = true; break;
                    }
                }
                enabled[i] = on && !stopped;
                negative[i] = neg;
                forceValley[i] = valley;
                slope[i] = curSlope;
                areaReject[i] = curArea;
                heightReject[i] = curHeight;
            }
        }

        private static double Median(List<double> values)
        {
            if (values.Count == 0)
            {
                return 0.0;
            }
            values.Sort();
            int m = values.Count / 2;
            return values.Count % 2 == 1 ? values[m] : 0.5 * (values[m - 1] + values[m]);
        }

        private static List<Found> Detect(double[] x, double[] y, bool[] mask, double[] slope, bool[] reset, double initialWidth)
        {
            int n = x.Length;
            List<double> steps = new List<double>();
            for (int i = 1; i < n; i++)
            {
                steps.Add(x[i] - x[i - 1]);
            }
            double dx = Median(steps);

            // Smoothed copy for detection.
            double[] s = y;
            int half = dx > 0 && initialWidth > 0 ? (int)Math.Round(initialWidth / dx / 4.0) : 0;
            if (half > 0)
            {
                s = new double[n];
                for (int i = 0; i < n; i++)
                {
                    int lo = Math.Max(0, i - half), hi = Math.Min(n - 1, i + half);
                    double sum = 0;
                    for (int k = lo; k <= hi; k++)
                    {
                        sum += y[k];
                    }
                    s[i] = sum / (hi - lo + 1);
                }
            }

            double[] d = new double[n];
            for (int i = 0; i < n; i++)
            {
                int lo = Math.Max(0, i - 1), hi = Math.Min(n - 1, i + 1);
                double span = x[hi] - x[lo];
                d[i] = span > 0 ? (s[hi] - s[lo]) / span : 0.0;
            }

            // Slope sensitivity where none is given: four noise deviations of the slope (robust
            // estimate), at least a thousandth of the steepest slope.
            List<double> abs = new List<double>();
            double maxAbs = 0;
            for (int i = 0; i < n; i++)
            {
                if (mask[i])
                {
                    abs.Add(Math.Abs(d[i]));
                    maxAbs = Math.Max(maxAbs, Math.Abs(d[i]));
                }
            }
            double auto = Math.Max(4.0 * 1.4826 * Median(abs), 1e-3 * maxAbs);
            if (auto <= 0)
            {
                return new List<Found>();
            }

            List<Found> found = new List<Found>();
            const int Baseline = 0, Up = 1, Down = 2;
            int state = Baseline;
            bool descending = false;
            Found cur = null;
            int lastEnd = 0;
            for (int i = 1; i < n; i++)
            {
                double t = slope[i] > 0 ? slope[i] : auto;
                if (!mask[i] || reset[i])
                {
                    if (cur != null)
                    {
                        cur.End = i - 1;
                        if (cur.End > cur.Start)
                        {
                            found.Add(cur);
                        }
                        cur = null;
                    }
                    state = Baseline;
                    lastEnd = i;
                    continue;
                }
                switch (state)
                {
                    case Baseline:
                        if (d[i] > t && d[i - 1] > t && mask[i - 1])
                        {
                            int start = i - 1;
                            while (start > lastEnd && mask[start - 1] && s[start - 1] <= s[start])
                            {
                                start--;
                            }
                            cur = new Found();
                            cur.Start = start;
                            cur.Apex = i;
                            state = Up;
                        }
                        break;
                    case Up:
                        if (y[i] > y[cur.Apex])
                        {
                            cur.Apex = i;
                        }
                        if (d[i] <= 0)
                        {
                            state = Down;
                            descending = false;
                        }
                        break;
                    case Down:
                        if (d[i] < -t)
                        {
                            descending = true;
                        }
                        if (d[i] > t && d[i - 1] > t)
                        {
                            // Rising again: a valley between the apex and here.
                            int valley = cur.Apex;
                            for (int k = cur.Apex; k <= i; k++)
                            {
                                if (s[k] < s[valley])
                                {
                                    valley = k;
                                }
                            }
                            if (valley <= cur.Apex)
                            {
                                state = Up;
                                break;
                            }
                            cur.End = valley;
                            cur.ValleyAfter = true;
                            found.Add(cur);
                            Found nextPeak = new Found();
                            nextPeak.Start = valley;
                            nextPeak.Apex = i;
                            nextPeak.ValleyBefore = true;
                            for (int k = valley; k <= i; k++)
                            {
                                if (y[k] > y[nextPeak.Apex])
                                {
                                    nextPeak.Apex = k;
                                }
                            }
                            cur = nextPeak;
                            state = Up;
                        }
                        else if (descending && d[i] > -t)
                        {
                            cur.End = i;
                            found.Add(cur);
                            lastEnd = i;
                            cur = null;
                            state = Baseline;
                        }
                        else if (y[i] > y[cur.Apex])
                        {
                            cur.Apex = i;
                        }
                        break;
                }
            }
            if (cur != null && state == Down && n - 1 > cur.Apex)
            {
                cur.End = n - 1;
                found.Add(cur);
            }
            // The apex of each peak is the highest unsmoothed point between its start and end.
            foreach (Found f in found)
            {
                f.Apex = f.Start;
                for (int k = f.Start; k <= f.End; k++)
                {
                    if (y[k] > y[f.Apex])
                    {
                        f.Apex = k;
                    }
                }
            }
            return found;
        }

        private static void GroupBounds(List<Found> found, Found f, out int groupStart, out int groupEnd)
        {
            int index = found.IndexOf(f);
            int first = index, last = index;
            while (first > 0 && found[first].ValleyBefore)
            {
                first--;
            }
            while (last < found.Count - 1 && found[last].ValleyAfter)
            {
                last++;
            }
            groupStart = found[first].Start;
            groupEnd = found[last].End;
        }

        private static double BaseAt(double[] x, double[] y, int groupStart, int groupEnd, double at)
        {
            return new LineBaseline(x[groupStart], y[groupStart], x[groupEnd], y[groupEnd]).GetYValue(at);
        }

        /// <summary>Breaks the drop lines that the peak-to-valley ratio or the baseline correction rejects.</summary>
        private static void Separate(double[] x, double[] y, List<Found> found, BaselineParameters baseline, bool[] forceValley)
        {
            bool changed = true;
            while (changed)
            {
                changed = false;
                for (int i = 0; i + 1 < found.Count; i++)
                {
                    Found a = found[i], b = found[i + 1];
                    if (!a.ValleyAfter || forceValley[a.End])
                    {
                        continue;
                    }
                    int gs, ge;
                    GroupBounds(found, a, out gs, out ge);
                    int v = a.End;
                    double valleyHeight = y[v] - BaseAt(x, y, gs, ge, x[v]);
                    bool split = false;
                    if (baseline.CorrectionMode != BaselineCorrection.NoCorrection && valleyHeight < 0)
                    {
                        split = true;
                    }
                    else if (baseline.PeakValleyRatio > 0 && valleyHeight > 0)
                    {
                        double smaller = Math.Min(y[a.Apex] - BaseAt(x, y, gs, ge, x[a.Apex]),
                            y[b.Apex] - BaseAt(x, y, gs, ge, x[b.Apex]));
                        split = smaller / valleyHeight > baseline.PeakValleyRatio;
                    }
                    if (split)
                    {
                        a.ValleyAfter = false;
                        b.ValleyBefore = false;
                        changed = true;
                    }
                }
            }
        }

        private static Peak Measure(double[] x, double[] y, List<Found> found, Found f, double areaFactor)
        {
            int gs, ge;
            GroupBounds(found, f, out gs, out ge);
            LineBaseline line = new LineBaseline(x[gs], y[gs], x[ge], y[ge]);
            Peak peak = new Peak();
            peak.Base = line;
            peak.StartTime = x[f.Start];
            peak.EndTime = x[f.End];
            peak.StartBase = line.GetYValue(peak.StartTime);
            peak.EndBase = line.GetYValue(peak.EndTime);
            peak.StartHeight = y[f.Start] - peak.StartBase;
            peak.EndHeight = y[f.End] - peak.EndBase;

            double area = 0;
            for (int k = f.Start; k < f.End; k++)
            {
                double h1 = y[k] - line.GetYValue(x[k]);
                double h2 = y[k + 1] - line.GetYValue(x[k + 1]);
                area += (x[k + 1] - x[k]) * (h1 + h2) / 2.0;
            }
            peak.Area = area * areaFactor;

            // Apex: the vertex of the parabola through the highest point and its neighbours.
            int m = f.Apex;
            double apexX = x[m], apexY = y[m];
            if (m > f.Start && m < f.End)
            {
                double x0 = x[m - 1], x1 = x[m], x2 = x[m + 1];
                double y0 = y[m - 1], y1 = y[m], y2 = y[m + 1];
                double denom = (x0 - x1) * (x0 - x2) * (x1 - x2);
                if (denom != 0)
                {
                    double a = (x2 * (y1 - y0) + x1 * (y0 - y2) + x0 * (y2 - y1)) / denom;
                    double b = (x2 * x2 * (y0 - y1) + x1 * x1 * (y2 - y0) + x0 * x0 * (y1 - y2)) / denom;
                    double c = (x1 * x2 * (x1 - x2) * y0 + x2 * x0 * (x2 - x0) * y1 + x0 * x1 * (x0 - x1) * y2) / denom;
                    if (a < 0)
                    {
                        double vx = -b / (2 * a);
                        if (vx >= x0 && vx <= x2)
                        {
                            apexX = vx;
                            apexY = a * vx * vx + b * vx + c;
                        }
                    }
                }
            }
            peak.RetentionTime = apexX;
            peak.RetentionBase = (float)line.GetYValue(apexX);
            peak.RetentionHeight = apexY - line.GetYValue(apexX);

            // Width at half height.
            double half = peak.RetentionHeight / 2.0;
            double left = x[f.Start], right = x[f.End];
            for (int k = m; k > f.Start; k--)
            {
                double hk = y[k - 1] - line.GetYValue(x[k - 1]);
                double hk1 = y[k] - line.GetYValue(x[k]);
                if (hk < half && hk1 >= half)
                {
                    left = x[k - 1] + (x[k] - x[k - 1]) * (half - hk) / (hk1 - hk);
                    break;
                }
            }
            for (int k = m; k < f.End; k++)
            {
                double hk = y[k] - line.GetYValue(x[k]);
                double hk1 = y[k + 1] - line.GetYValue(x[k + 1]);
                if (hk >= half && hk1 < half)
                {
                    right = x[k] + (x[k + 1] - x[k]) * (hk - half) / (hk - hk1);
                    break;
                }
            }
            peak.Width = right - left;

            char startCode = f.ValleyBefore ? 'V' : 'B';
            char endCode = f.ValleyAfter ? 'V' : 'B';
            peak.PeakCode = new string(new char[] { startCode, endCode });
            if (f.ValleyBefore && f.ValleyAfter)
            {
                peak.PeakType = PeakTypeEnum.MergedPartialTypeBoth;
            }
            else if (f.ValleyAfter)
            {
                peak.PeakType = PeakTypeEnum.PartialTypeRight;
            }
            else if (f.ValleyBefore)
            {
                peak.PeakType = PeakTypeEnum.PartialTypeLeft;
            }
            else
            {
                peak.PeakType = PeakTypeEnum.SingleType3;
            }
            return peak;
        }
    }
}
