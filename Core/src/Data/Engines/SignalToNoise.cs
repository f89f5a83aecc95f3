using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Signal-to-noise ratios of the peaks of chromatograms and spectra.</summary>
    public interface ISignalToNoise
    {
        /// <summary>
        /// The noise of the data and the ratio of each of its peaks; when the data has no peak
        /// list yet, the peak finder finds its peaks first.
        /// </summary>
        void CalculateSignalToNoise(IFXData data, IPSetSignalToNoise parameters, IFindPeaks peakFinder, IFindPeaksParameters peakFinderParameters);

        /// <summary>The noise of the chromatogram and the ratio of each of its peaks.</summary>
        void CalculateSignalToNoise(IChromatogram chromatogram, IPSetSignalToNoise parameters);

        /// <summary>The ratio of one peak of the chromatogram.</summary>
        void CalculateSignalToNoise(IChromPeak peak, IChromatogram chromatogram, IPSetSignalToNoise parameters);
    }

    /// <summary>
    /// Signal to noise: the noise is measured in a region of the data without peaks — the
    /// regions the parameters give, or (automatically) the quietest stretch of the desired
    /// length (down to the minimum length) clear of every peak; the ratio of a peak is its
    /// signal (height above its baseline, or area) over the noise. Noise definitions: RMS about
    /// the region's straight-line trend, twice that, peak to peak, RMS times the multiplier,
    /// ASTM (peak to peak about the trend).
    /// </summary>
    public class SignalToNoise : ISignalToNoise
    {
        private const string Author = "Agilent Technologies, Inc.";

        public void CalculateSignalToNoise(IFXData data, IPSetSignalToNoise parameters, IFindPeaks peakFinder, IFindPeaksParameters peakFinderParameters)
        {
            if (data == null || parameters == null)
            {
                throw new ArgumentNullException(data == null ? "data" : "parameters");
            }
            if (data.PeakList == null && peakFinder != null)
            {
                IPeakList peaks = null;
                peakFinder.FindPeaks(data, peakFinderParameters, ref peaks);
                data.PeakList = peaks;
            }
            Calculate(data, parameters);
        }

        public void CalculateSignalToNoise(IChromatogram chromatogram, IPSetSignalToNoise parameters)
        {
            if (chromatogram == null || parameters == null)
            {
                throw new ArgumentNullException(chromatogram == null ? "chromatogram" : "parameters");
            }
            Calculate(chromatogram, parameters);
        }

        public void CalculateSignalToNoise(IChromPeak peak, IChromatogram chromatogram, IPSetSignalToNoise parameters)
        {
            if (peak == null || chromatogram == null || parameters == null)
            {
                throw new ArgumentNullException(peak == null ? "peak" : chromatogram == null ? "chromatogram" : "parameters");
            }
            List<IPeak> peaks = new List<IPeak>();
            if (chromatogram.PeakList != null)
            {
                peaks.AddRange(chromatogram.PeakList);
            }
            if (!peaks.Contains(peak))
            {
                peaks.Add(peak);
            }
            NoiseResult noise = MeasureNoise(chromatogram, peaks, parameters, true);
            peak.SignalToNoise = Ratio(peak, noise, parameters);
        }

        private void Calculate(IFXData data, IPSetSignalToNoise parameters)
        {
            List<IPeak> peaks = new List<IPeak>();
            if (data.PeakList != null)
            {
                peaks.AddRange(data.PeakList);
            }
            NoiseResult noise = MeasureNoise(data, peaks, parameters, data is IChromatogram);
            foreach (IPeak peak in peaks)
            {
                double ratio = Ratio(peak, noise, parameters);
                IChromPeak chromPeak = peak as IChromPeak;
                if (chromPeak != null)
                {
                    chromPeak.SignalToNoise = ratio;
                }
                else if (peak.ResultAttributeDefinitions != null && peak.ResultAttributeDefinitions.IsSupported(ResultAttribute.SignalToNoise))
                {
                    SetAttribute(peak, ratio);
                }
            }
            if (data.PeakList != null)
            {
                data.PeakList.NoiseResults = noise;
            }
            data.NoiseResult = noise;
            List<IFXData> inputs = new List<IFXData>();
            inputs.Add(data);
            List<IParameterSet> psets = new List<IParameterSet>();
            psets.Add((IParameterSet)parameters.Clone());
            XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo("Signal To Noise", parameters.NoiseTypeDefinition.ToString(), "1.0.0.0", Author, psets), inputs, data);
        }

        private static void SetAttribute(IPeak peak, double ratio)
        {
            System.Reflection.MethodInfo setter = peak.GetType().GetMethod("SetValue", new Type[] { typeof(ResultAttribute), typeof(object) });
            if (setter != null)
            {
                setter.Invoke(peak, new object[] { ResultAttribute.SignalToNoise, ratio });
            }
        }

        /// <summary>The peak's signal over the noise (0 when the noise is 0).</summary>
        private static double Ratio(IPeak peak, NoiseResult noise, IPSetSignalToNoise parameters)
        {
            if (noise.NoiseValue <= 0)
            {
                return 0.0;
            }
            double signal = peak.Height;
            if (parameters.SignalType == ResultAttribute.Area)
            {
                signal = peak.Area;
            }
            return signal / noise.NoiseValue;
        }

        /// <summary>The noise of the data (regions given, or the quietest stretch clear of the peaks).</summary>
        private static NoiseResult MeasureNoise(IFXData data, List<IPeak> peaks, IPSetSignalToNoise parameters, bool timeAxis)
        {
            IFXArrayStore store = data.XYStore as IFXArrayStore;
            if (store == null || store.Count < 3)
            {
                throw new InvalidOperationException("The data has too few points to measure noise.");
            }
            double[] x = store.GetXArray();
            float[] y = store.GetYArray();
            RangeCollection regions = new RangeCollection();
            regions.DataValueType = store.XUnitsAndPrecision.DataValueType;
            regions.DataUnit = store.XUnitsAndPrecision.DataUnit;
            if (!parameters.AutoNoiseRangeSelection && parameters.NoiseRegions != null && parameters.NoiseRegions.Count > 0)
            {
                foreach (IRange range in parameters.NoiseRegions)
                {
                    if (range != null && !range.IsEmpty())
                    {
                        regions.Add(range.Clone());
                    }
                }
            }
            else
            {
                IRange found = FindQuietRegion(x, y, peaks, parameters, timeAxis);
                if (found == null)
                {
                    throw new InvalidOperationException("No region free of peaks is long enough to measure the noise.");
                }
                regions.Add(found);
            }
            List<double> values = new List<double>();
            List<double> times = new List<double>();
            for (int i = 0; i < x.Length; i++)
            {
                foreach (IRange range in regions)
                {
                    if (range.IsValueWithinRange(x[i]))
                    {
                        times.Add(x[i]);
                        values.Add(y[i]);
                        break;
                    }
                }
            }
            if (values.Count < 3)
            {
                throw new InvalidOperationException("The noise region holds too few points.");
            }
            NoiseResult noise = new NoiseResult();
            noise.NoiseRegions = regions;
            noise.SignalType = parameters.NoiseTypeDefinition == NoiseType.None ? NoiseType.PeakRegionRMS : parameters.NoiseTypeDefinition;
            noise.SignalAttribute = parameters.SignalType;
            noise.NoiseValue = NoiseOf(times, values, noise.SignalType, parameters.NoiseMultiplier);
            return noise;
        }

        /// <summary>The noise of the values by the definition.</summary>
        internal static double NoiseOf(List<double> x, List<double> y, NoiseType type, double multiplier)
        {
            // Straight-line trend of the region.
            int n = y.Count;
            double sx = 0, sy = 0, sxx = 0, sxy = 0;
            for (int i = 0; i < n; i++)
            {
                sx += x[i];
                sy += y[i];
                sxx += x[i] * x[i];
                sxy += x[i] * y[i];
            }
            double denominator = n * sxx - sx * sx;
            double slope = denominator == 0 ? 0 : (n * sxy - sx * sy) / denominator;
            double intercept = (sy - slope * sx) / n;
            double ss = 0, min = double.MaxValue, max = double.MinValue, rawMin = double.MaxValue, rawMax = double.MinValue;
            for (int i = 0; i < n; i++)
            {
                double r = y[i] - (intercept + slope * x[i]);
                ss += r * r;
                min = Math.Min(min, r);
                max = Math.Max(max, r);
                rawMin = Math.Min(rawMin, y[i]);
                rawMax = Math.Max(rawMax, y[i]);
            }
            double rms = Math.Sqrt(ss / n);
            switch (type)
            {
                case NoiseType.PeakRegionDoubleRMS:
                    return 2.0 * rms;
                case NoiseType.PeakRegionPeakToPeak:
                    return rawMax - rawMin;
                case NoiseType.ChannelRMS_custommultiplier:
                    return rms * (multiplier > 0 ? multiplier : 1.0);
                case NoiseType.ASTM:
                    return max - min;
                default:
                    return rms;
            }
        }

        /// <summary>
        /// The quietest stretch (lowest RMS about its trend) of the desired length clear of the
        /// peaks (their start to end, or 3 widths around their center when they have no ends),
        /// halving the length down to the minimum until one fits. Spectra use a twentieth of
        /// their m/z span.
        /// </summary>
        private static IRange FindQuietRegion(double[] x, float[] y, List<IPeak> peaks, IPSetSignalToNoise parameters, bool timeAxis)
        {
            double span = x[x.Length - 1] - x[0];
            double length = timeAxis ? parameters.DesiredNoiseLengthInMin : span / 20.0;
            double minimum = timeAxis ? parameters.MinimumNoiseLengthInMin : span / 100.0;
            if (length <= 0)
            {
                length = span / 10.0;
            }
            List<KeyValuePair<double, double>> blocked = new List<KeyValuePair<double, double>>();
            foreach (IPeak peak in peaks)
            {
                IChromPeak chromPeak = peak as IChromPeak;
                if (chromPeak != null && chromPeak.EndX > chromPeak.StartX)
                {
                    blocked.Add(new KeyValuePair<double, double>(chromPeak.StartX, chromPeak.EndX));
                }
                else
                {
                    double half = Math.Max(span / 200.0, 3 * Math.Max(0, (peak as IProfileMsPeak) != null ? ((IProfileMsPeak)peak).Width : 0));
                    blocked.Add(new KeyValuePair<double, double>(peak.CenterX - half, peak.CenterX + half));
                }
            }
            // Prefix sums (x taken from the first point) give each window's trend and RMS at once.
            int n = x.Length;
            double[] px = new double[n + 1], py = new double[n + 1], pxx = new double[n + 1], pxy = new double[n + 1], pyy = new double[n + 1];
            for (int i = 0; i < n; i++)
            {
                double xi = x[i] - x[0], yi = y[i];
                px[i + 1] = px[i] + xi;
                py[i + 1] = py[i] + yi;
                pxx[i + 1] = pxx[i] + xi * xi;
                pxy[i + 1] = pxy[i] + xi * yi;
                pyy[i + 1] = pyy[i] + yi * yi;
            }
            while (length >= minimum && length > 0)
            {
                IRange best = null;
                double bestNoise = double.MaxValue;
                int endIndex = 0;
                for (int start = 0; start < n; start++)
                {
                    double end = x[start] + length;
                    if (end > x[n - 1])
                    {
                        break;
                    }
                    while (endIndex < n && x[endIndex] <= end)
                    {
                        endIndex++;
                    }
                    int count = endIndex - start;
                    if (count < 3)
                    {
                        continue;
                    }
                    bool clear = true;
                    foreach (KeyValuePair<double, double> b in blocked)
                    {
                        if (b.Key <= end && b.Value >= x[start])
                        {
                            clear = false;
                            break;
                        }
                    }
                    if (!clear)
                    {
                        continue;
                    }
                    double sx = px[endIndex] - px[start], sy = py[endIndex] - py[start];
                    double sxx = pxx[endIndex] - pxx[start], sxy = pxy[endIndex] - pxy[start], syy = pyy[endIndex] - pyy[start];
                    double cxx = sxx - sx * sx / count, cxy = sxy - sx * sy / count, cyy = syy - sy * sy / count;
                    double residual = cxx > 0 ? cyy - cxy * cxy / cxx : cyy;
                    double noise = Math.Sqrt(Math.Max(0, residual) / count);
                    if (noise < bestNoise)
                    {
                        bestNoise = noise;
                        best = new MinMaxRange(x[start], end);
                    }
                }
                if (best != null)
                {
                    return best;
                }
                length /= 2.0;
            }
            return null;
        }
    }
}

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Helpers around peak finding.</summary>
    public static class FindPeaksUtilities
    {
        /// <summary>
        /// Integrates a short chromatogram (too few points for the integrator to settle its
        /// baseline) on a copy extended at both ends by as many points again, each end repeating
        /// the lower of the chromatogram's end values, and keeps the peaks whose apex lies within
        /// the chromatogram (their point indices refer to the chromatogram's own points).
        /// </summary>
        public static IPeakList ExtendAndIntegrate(IChromatogram chromatogram, IFindPeaks peakFinder, IFindPeaksParameters parameters)
        {
            IFXArrayStore store = chromatogram == null ? null : chromatogram.XYStore as IFXArrayStore;
            if (store == null || peakFinder == null || store.Count < 2)
            {
                return null;
            }
            double[] x = store.GetXArray();
            float[] y = store.GetYArray();
            int n = x.Length;
            double step = (x[n - 1] - x[0]) / (n - 1);
            float floor = Math.Min(y[0], y[n - 1]);
            double[] ex = new double[3 * n];
            float[] ey = new float[3 * n];
            for (int i = 0; i < n; i++)
            {
                ex[i] = x[0] - (n - i) * step;
                ey[i] = floor;
                ex[n + i] = x[i];
                ey[n + i] = y[i];
                ex[2 * n + i] = x[n - 1] + (i + 1) * step;
                ey[2 * n + i] = floor;
            }
            IFXData extended = chromatogram.Clone();
            extended.PeakList = null;
            FXArrayStore extendedStore = new FXArrayStore(ex, ey, (IDataUnits)store.DataUnits.Clone());
            extended.XYStore = extendedStore;
            IPeakList found = null;
            peakFinder.FindPeaks(extended, parameters, ref found);
            if (found == null)
            {
                return null;
            }
            for (int i = found.Count - 1; i >= 0; i--)
            {
                IPeak peak = found[i];
                if (peak.CenterX < x[0] || peak.CenterX > x[n - 1])
                {
                    found.RemoveAt(i);
                    continue;
                }
                peak.StartIndex = Math.Max(0, Math.Min(n - 1, peak.StartIndex - n));
                peak.EndIndex = Math.Max(0, Math.Min(n - 1, peak.EndIndex - n));
            }
            return found;
        }
    }
}
