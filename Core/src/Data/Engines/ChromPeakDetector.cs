using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Settings of the program's own chromatogram peak detection.</summary>
    public class ChromDetectorSettings
    {
        public ChromDetectorSettings()
        {
            NoiseFactor = 3.0;
        }

        /// <summary>Smallest apex height above the baseline (signal units); 0: from the noise only.</summary>
        public double AbsoluteThreshold { get; set; }

        /// <summary>Smallest apex height in percent of the largest point; 0: none.</summary>
        public double RelativeThreshold { get; set; }

        /// <summary>Noise deviations an apex must stand above its baseline.</summary>
        public double NoiseFactor { get; set; }

        /// <summary>Expected peak width (X units); the signal is smoothed over half of it for detection.</summary>
        public double PeakWidth { get; set; }

        /// <summary>Points of a moving mean applied before detection (0: none).</summary>
        public int SmoothingPoints { get; set; }

        /// <summary>True: horizontal baseline at the lower end; false: straight line from start to end.</summary>
        public bool FlatBaseline { get; set; }

        /// <summary>Peaks with a smaller area are dropped.</summary>
        public double AreaReject { get; set; }

        /// <summary>True keeps shoulders apart from their main peak.</summary>
        public bool Shoulders { get; set; }

        /// <summary>X ranges peaks may not cross (e.g. time segments); null: none.</summary>
        public RangeCollection Segments { get; set; }

        /// <summary>Factor from X units times signal to area units (60 for minutes to seconds).</summary>
        public double AreaFactor { get; set; }
    }

    /// <summary>A peak the detector found.</summary>
    public class DetectedPeak
    {
        public int StartIndex, ApexIndex, EndIndex;
        public double StartX, ApexX, EndX;
        public double StartY, EndY;
        public double BaseStartY, BaseEndY;
        public double Height, Area, Width;
        public bool ValleyStart, ValleyEnd;

        /// <summary>Baseline value at x.</summary>
        public double BaselineAt(double x)
        {
            return EndX == StartX ? BaseStartY : BaseStartY + (x - StartX) * (BaseEndY - BaseStartY) / (EndX - StartX);
        }
    }

    /// <summary>
    /// The program's own chromatogram peak detection (used by its integrators other than the
    /// ChemStation one): apexes are local maxima of the (smoothed) signal that stand out of the
    /// noise and the thresholds; a peak reaches from the minimum before its apex to the minimum
    /// after it (or to where the signal falls back to the noise); its baseline joins the signal
    /// at both ends (or runs flat at the lower end); area, height and width at half height are
    /// taken above the baseline.
    /// </summary>
    public static class ChromPeakDetector
    {
        /// <summary>Noise estimate: robust deviation of the point-to-point differences.</summary>
        public static double Noise(double[] y)
        {
            if (y.Length < 3)
            {
                return 0;
            }
            List<double> diffs = new List<double>();
            for (int i = 1; i < y.Length; i++)
            {
                diffs.Add(Math.Abs(y[i] - y[i - 1]));
            }
            diffs.Sort();
            return 1.4826 * diffs[diffs.Count / 2] / Math.Sqrt(2.0);
        }

        public static List<DetectedPeak> Detect(double[] x, double[] y, ChromDetectorSettings settings)
        {
            List<DetectedPeak> peaks = new List<DetectedPeak>();
            int n = x.Length;
            if (n < 3)
            {
                return peaks;
            }
            double[] s = Smooth(x, y, settings);
            double noise = Noise(s);
            double max = double.MinValue;
            foreach (double v in y)
            {
                max = Math.Max(max, v);
            }
            double threshold = Math.Max(settings.AbsoluteThreshold, settings.NoiseFactor * noise);
            threshold = Math.Max(threshold, max * settings.RelativeThreshold / 100.0);
            threshold = Math.Max(threshold, 1e-12);

            // Candidate apexes: local maxima of the smoothed signal.
            for (int i = 1; i < n - 1; i++)
            {
                if (!(s[i] > s[i - 1] && s[i] >= s[i + 1]))
                {
                    continue;
                }
                int left = Walk(s, x, i, -1, noise, settings.Segments);
                int right = Walk(s, x, i, +1, noise, settings.Segments);
                double baseLeft = y[left], baseRight = y[right];
                double apexBase = baseLeft + (x[i] - x[left]) * (baseRight - baseLeft) / Math.Max(x[right] - x[left], 1e-12);
                if (settings.FlatBaseline)
                {
                    apexBase = Math.Min(baseLeft, baseRight);
                }
                if (s[i] - apexBase < threshold)
                {
                    continue;
                }
                DetectedPeak peak = new DetectedPeak();
                peak.StartIndex = left;
                peak.EndIndex = right;
                peak.ApexIndex = i;
                peaks.Add(peak);
            }

            // Shoulders (small maxima on the flank of a larger one, without a real valley) merge into it.
            if (!settings.Shoulders)
            {
                for (int k = 0; k + 1 < peaks.Count; )
                {
                    DetectedPeak a = peaks[k], b = peaks[k + 1];
                    if (a.EndIndex >= b.StartIndex)
                    {
                        int valley = a.EndIndex;
                        double smaller = Math.Min(s[a.ApexIndex], s[b.ApexIndex]);
                        if (smaller - s[valley] < threshold)
                        {
                            a.EndIndex = b.EndIndex;
                            if (s[b.ApexIndex] > s[a.ApexIndex])
                            {
                                a.ApexIndex = b.ApexIndex;
                            }
                            peaks.RemoveAt(k + 1);
                            continue;
                        }
                    }
                    k++;
                }
            }
            foreach (DetectedPeak peak in peaks)
            {
                // The apex is the highest unsmoothed point of the peak.
                for (int k = peak.StartIndex; k <= peak.EndIndex; k++)
                {
                    if (y[k] > y[peak.ApexIndex])
                    {
                        peak.ApexIndex = k;
                    }
                }
            }
            for (int k = 0; k < peaks.Count; k++)
            {
                peaks[k].ValleyStart = k > 0 && peaks[k - 1].EndIndex >= peaks[k].StartIndex;
                peaks[k].ValleyEnd = k + 1 < peaks.Count && peaks[k].EndIndex >= peaks[k + 1].StartIndex;
            }
            List<DetectedPeak> measured = new List<DetectedPeak>();
            foreach (DetectedPeak peak in peaks)
            {
                Measure(x, y, peak, settings.FlatBaseline, settings.AreaFactor <= 0 ? 1.0 : settings.AreaFactor);
                if (peak.Area >= settings.AreaReject && peak.Height > 0)
                {
                    measured.Add(peak);
                }
            }
            return measured;
        }

        /// <summary>A peak between two baseline points given by the user (start, end in X).</summary>
        public static DetectedPeak Manual(double[] x, double[] y, double startX, double startY, double endX, double endY, double areaFactor)
        {
            if (endX < startX)
            {
                double t = startX;
                startX = endX;
                endX = t;
                t = startY;
                startY = endY;
                endY = t;
            }
            int start = Nearest(x, startX), end = Nearest(x, endX);
            if (end <= start)
            {
                return null;
            }
            DetectedPeak peak = new DetectedPeak();
            peak.StartIndex = start;
            peak.EndIndex = end;
            peak.ApexIndex = start;
            for (int k = start; k <= end; k++)
            {
                if (y[k] > y[peak.ApexIndex])
                {
                    peak.ApexIndex = k;
                }
            }
            peak.StartX = startX;
            peak.EndX = endX;
            peak.BaseStartY = startY;
            peak.BaseEndY = endY;
            MeasureAbove(x, y, peak, areaFactor);
            return peak;
        }

        private static int Nearest(double[] x, double value)
        {
            int best = 0;
            for (int i = 1; i < x.Length; i++)
            {
                if (Math.Abs(x[i] - value) < Math.Abs(x[best] - value))
                {
                    best = i;
                }
            }
            return best;
        }

        /// <summary>
        /// From the apex in one direction: the lowest point reached before the signal rises again
        /// by more than twice the noise, stays flat for a while, or leaves the apex's segment.
        /// </summary>
        private static int Walk(double[] s, double[] x, int apex, int step, double noise, RangeCollection segments)
        {
            int best = apex;
            double runMin = s[apex];
            double tolerance = Math.Max(2 * noise, 1e-9 * Math.Abs(s[apex]));
            int flatLimit = 0;
            for (int k = apex + step; k >= 0 && k < s.Length; k += step)
            {
                if (Crosses(x, apex, k, segments))
                {
                    break;
                }
                if (s[k] < runMin - tolerance || (s[k] < runMin && flatLimit == 0))
                {
                    runMin = s[k];
                    best = k;
                    continue;
                }
                if (s[k] > runMin + tolerance)
                {
                    break;
                }
                if (s[k] < runMin)
                {
                    runMin = s[k];
                    best = k;
                }
                // Within the noise of the lowest point: the tail has levelled off.
                if (++flatLimit > 5)
                {
                    break;
                }
            }
            return best;
        }

        private static bool Crosses(double[] x, int a, int b, RangeCollection segments)
        {
            if (segments == null)
            {
                return false;
            }
            for (int i = 0; i < segments.Count; i++)
            {
                IRange segment = segments[i];
                bool inA = x[a] >= segment.Min && x[a] <= segment.Max;
                bool inB = x[b] >= segment.Min && x[b] <= segment.Max;
                if (inA != inB)
                {
                    return true;
                }
            }
            return false;
        }

        private static double[] Smooth(double[] x, double[] y, ChromDetectorSettings settings)
        {
            int half = settings.SmoothingPoints / 2;
            if (settings.PeakWidth > 0 && x.Length > 1)
            {
                double dx = (x[x.Length - 1] - x[0]) / (x.Length - 1);
                if (dx > 0)
                {
                    half = Math.Max(half, (int)Math.Round(settings.PeakWidth / dx / 4.0));
                }
            }
            if (half <= 0)
            {
                return y;
            }
            double[] s = new double[y.Length];
            for (int i = 0; i < y.Length; i++)
            {
                int lo = Math.Max(0, i - half), hi = Math.Min(y.Length - 1, i + half);
                double sum = 0;
                for (int k = lo; k <= hi; k++)
                {
                    sum += y[k];
                }
                s[i] = sum / (hi - lo + 1);
            }
            return s;
        }

        private static void Measure(double[] x, double[] y, DetectedPeak peak, bool flat, double areaFactor)
        {
            peak.StartX = x[peak.StartIndex];
            peak.EndX = x[peak.EndIndex];
            peak.BaseStartY = y[peak.StartIndex];
            peak.BaseEndY = y[peak.EndIndex];
            if (flat)
            {
                double low = Math.Min(peak.BaseStartY, peak.BaseEndY);
                peak.BaseStartY = low;
                peak.BaseEndY = low;
            }
            MeasureAbove(x, y, peak, areaFactor);
        }

        private static void MeasureAbove(double[] x, double[] y, DetectedPeak peak, double areaFactor)
        {
            peak.StartY = y[peak.StartIndex];
            peak.EndY = y[peak.EndIndex];
            double area = 0;
            for (int k = peak.StartIndex; k < peak.EndIndex; k++)
            {
                double h1 = y[k] - peak.BaselineAt(x[k]);
                double h2 = y[k + 1] - peak.BaselineAt(x[k + 1]);
                area += (x[k + 1] - x[k]) * (h1 + h2) / 2.0;
            }
            peak.Area = area * areaFactor;
            int m = peak.ApexIndex;
            peak.ApexX = x[m];
            double apexY = y[m];
            if (m > peak.StartIndex && m < peak.EndIndex)
            {
                double y0 = y[m - 1], y1 = y[m], y2 = y[m + 1];
                double denominator = y0 - 2 * y1 + y2;
                if (denominator < 0)
                {
                    double offset = 0.5 * (y0 - y2) / denominator;
                    double step = offset >= 0 ? x[m + 1] - x[m] : x[m] - x[m - 1];
                    peak.ApexX = x[m] + offset * step;
                    apexY = y1 - 0.25 * (y0 - y2) * offset;
                }
            }
            peak.Height = apexY - peak.BaselineAt(peak.ApexX);
            double half = peak.Height / 2.0;
            double left = peak.StartX, right = peak.EndX;
            for (int k = m; k > peak.StartIndex; k--)
            {
                double hk = y[k - 1] - peak.BaselineAt(x[k - 1]), hk1 = y[k] - peak.BaselineAt(x[k]);
                if (hk < half && hk1 >= half)
                {
                    left = x[k - 1] + (x[k] - x[k - 1]) * (half - hk) / (hk1 - hk);
                    break;
                }
            }
            for (int k = m; k < peak.EndIndex; k++)
            {
                double hk = y[k] - peak.BaselineAt(x[k]), hk1 = y[k + 1] - peak.BaselineAt(x[k + 1]);
                if (hk >= half && hk1 < half)
                {
                    right = x[k] + (x[k + 1] - x[k]) * (hk - half) / (hk - hk1);
                    break;
                }
            }
            peak.Width = right - left;
        }
    }
}
