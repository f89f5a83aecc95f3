using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Arithmetic on whole chromatograms and spectra.</summary>
    public interface IObjectMath2D
    {
        /// <summary>The sum of two data objects of one kind (a new object; the inputs are kept).</summary>
        IFXData Add(IFXData first, IFXData second);

        /// <summary>The first minus the second, negative values set to 0 (a new object).</summary>
        IFXData Subtract(IFXData first, IFXData second);

        /// <summary>The first minus the second; negative values are kept unless suppressNegativeYValues.</summary>
        IFXData Subtract(IFXData first, IFXData second, bool suppressNegativeYValues);

        /// <summary>Multiplies the Y values (and the peaks' heights and areas) in place.</summary>
        void Multiply(ref IFXData data, float factor);

        /// <summary>Smooths the Y values in place.</summary>
        void Smooth(IFXData data, IPSetSmoothing parameters);

        /// <summary>Keeps the points within the ranges (when the set uses them); peaks outside go too.</summary>
        void Clip(ref IFXData data, IPSetRangeCollection ranges);
    }

    /// <summary>
    /// Arithmetic on chromatograms and spectra. Two objects sampled at the same X values combine
    /// point by point; centroided spectra combine peaks within 10 ppm; other data combine over
    /// the union of their X values, each interpolated linearly (0 outside its own X range). The
    /// result is a copy of the first operand with the new values, without peaks, with a
    /// processing step ("Add", "Subtract") naming both operands.
    /// </summary>
    public class ObjMath2D : IObjectMath2D
    {
        private const string Author = "Agilent Technologies, Inc.";
        private const double CentroidPpm = 10.0;

        public IFXData Add(IFXData first, IFXData second)
        {
            return Combine(first, second, 1.0, false, "Add");
        }

        public IFXData Subtract(IFXData first, IFXData second)
        {
            return Combine(first, second, -1.0, true, "Subtract");
        }

        public IFXData Subtract(IFXData first, IFXData second, bool suppressNegativeYValues)
        {
            return Combine(first, second, -1.0, suppressNegativeYValues, "Subtract");
        }

        private static IFXArrayStore Store(IFXData data)
        {
            IFXArrayStore store = data == null ? null : data.XYStore as IFXArrayStore;
            if (store == null)
            {
                throw new ArgumentException("The data holds no points.");
            }
            return store;
        }

        private static bool IsCentroided(IFXData data)
        {
            IMassSpectrum ms = data as IMassSpectrum;
            return ms != null && !ms.IsProfile;
        }

        private IFXData Combine(IFXData first, IFXData second, double sign, bool suppressNegative, string name)
        {
            if (first == null || second == null)
            {
                throw new ArgumentNullException(first == null ? "first" : "second");
            }
            if ((first is IChromatogram) != (second is IChromatogram))
            {
                throw new ArgumentException("A chromatogram and a spectrum cannot be combined.");
            }
            IFXArrayStore a = Store(first), b = Store(second);
            double[] x;
            float[] y;
            if (IsCentroided(first) || IsCentroided(second))
            {
                float[] by = (float[])b.GetYArray().Clone();
                if (sign < 0)
                {
                    for (int i = 0; i < by.Length; i++)
                    {
                        by[i] = -by[i];
                    }
                }
                XYMath.Merge(a.GetXArray(), a.GetYArray(), b.GetXArray(), by, CentroidPpm, UncertaintyType.Ppm, false, out x, out y);
            }
            else
            {
                XYMath.CombineSampled(a.GetXArray(), a.GetYArray(), b.GetXArray(), b.GetYArray(), sign, out x, out y);
            }
            if (suppressNegative)
            {
                for (int i = 0; i < y.Length; i++)
                {
                    if (y[i] < 0)
                    {
                        y[i] = 0;
                    }
                }
            }
            IFXData result = first.Clone();
            result.ClearResults();
            result.PeakList = null;
            FXArrayStore store = new FXArrayStore(x, y, (IDataUnits)a.DataUnits.Clone());
            store.PrecisionDigits = a.PrecisionDigits;
            store.PrecisionType = a.PrecisionType;
            result.XYStore = store;
            result.DefaultSuppressNegativeYValues = suppressNegative;
            List<IFXData> inputs = new List<IFXData>();
            inputs.Add(first);
            inputs.Add(second);
            XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo(name, string.Empty, "1.0.0.0", Author, new List<IParameterSet>()), inputs, result);
            return result;
        }

        /// <summary>Scales the curve; the peak list is left as it is (callers negate the peak maxima
        /// of a mirror side themselves).</summary>
        public void Multiply(ref IFXData data, float factor)
        {
            IFXArrayStore store = Store(data);
            float[] y = store.GetYArray();
            for (int i = 0; i < y.Length; i++)
            {
                y[i] *= factor;
            }
            if (factor < 0)
            {
                data.DefaultSuppressNegativeYValues = false;
            }
        }

        public void Multiply(ref IFXData data, int factor)
        {
            Multiply(ref data, (float)factor);
        }

        /// <summary>
        /// Smooths in place. Chromatograms: the function width is in points. Spectra: the same, on
        /// the spectrum's points. Peaks found before are removed (they no longer fit the data).
        /// </summary>
        public void Smooth(IFXData data, IPSetSmoothing parameters)
        {
            if (data == null || parameters == null)
            {
                return;
            }
            IFXArrayStore store = Store(data);
            float[] smoothed = Smoothing.Smooth(store.GetYArray(), parameters.SmoothingFunction, (int)parameters.FunctionWidth, parameters.GaussianWidth);
            store.SetData(store.GetXArray(), smoothed, smoothed.Length, null);
            data.PeakList = null;
            List<IFXData> inputs = new List<IFXData>();
            inputs.Add(data);
            List<IParameterSet> psets = new List<IParameterSet>();
            psets.Add((IParameterSet)parameters.Clone());
            XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo("Smooth", parameters.SmoothingFunction.ToString(), "1.0.0.0", Author, psets), inputs, data);
        }

        public void Clip(ref IFXData data, IPSetRangeCollection ranges)
        {
            if (data == null || ranges == null || !ranges.UseRanges || ranges.Ranges == null || ranges.Ranges.Count == 0)
            {
                return;
            }
            IFXArrayStore store = Store(data);
            double[] x = store.GetXArray();
            float[] y = store.GetYArray();
            List<double> nx = new List<double>();
            List<float> ny = new List<float>();
            for (int i = 0; i < x.Length; i++)
            {
                if (Within(ranges.Ranges, x[i]))
                {
                    nx.Add(x[i]);
                    ny.Add(y[i]);
                }
            }
            store.SetData(nx.ToArray(), ny.ToArray(), nx.Count, null);
            if (data.PeakList != null)
            {
                for (int i = data.PeakList.Count - 1; i >= 0; i--)
                {
                    if (!Within(ranges.Ranges, data.PeakList[i].CenterX))
                    {
                        data.PeakList.RemoveAt(i);
                    }
                }
            }
            List<IFXData> inputs = new List<IFXData>();
            inputs.Add(data);
            List<IParameterSet> psets = new List<IParameterSet>();
            psets.Add((IParameterSet)ranges.Clone());
            XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo("Clip", string.Empty, "1.0.0.0", Author, psets), inputs, data);
        }

        private static bool Within(RangeCollection ranges, double x)
        {
            foreach (IRange range in ranges)
            {
                if (range != null && range.IsValueWithinRange(x))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>Arithmetic on X-Y arrays.</summary>
    public interface IXYMath
    {
        /// <summary>The absolute tolerance at a value: precision in m/z, or in ppm of the value.</summary>
        double AbsUncertainty(double value, double precision, UncertaintyType type);

        /// <summary>
        /// The sum of two irregularly spaced (centroided) spectra: points within the tolerance
        /// of each other become one (abundances added, m/z abundance-weighted), the others are
        /// kept.
        /// </summary>
        void AddIrregular(double[] x1, float[] y1, double[] x2, float[] y2, double precision, UncertaintyType type, out double[] x, out float[] y);

        /// <summary>Adds a value to every element, in place.</summary>
        void AddScalar(ref float[] values, float value);
    }

    /// <summary>Arithmetic on X-Y arrays.</summary>
    public class XYMath : IXYMath
    {
        /// <summary>
        /// DeltaMZ: the precision itself; Ppm: the precision in parts per million of the value;
        /// Wide: the larger of the two readings (precision as m/z and as ppm).
        /// </summary>
        public double AbsUncertainty(double value, double precision, UncertaintyType type)
        {
            double ppm = Math.Abs(value) * precision * 1e-6;
            switch (type)
            {
                case UncertaintyType.DeltaMZ:
                    return Math.Abs(precision);
                case UncertaintyType.Ppm:
                    return ppm;
                default:
                    return Math.Max(Math.Abs(precision), ppm);
            }
        }

        public double AbsUncertainty(double value, int precision, UncertaintyType type)
        {
            return AbsUncertainty(value, (double)precision, type);
        }

        public void AddIrregular(double[] x1, float[] y1, double[] x2, float[] y2, double precision, UncertaintyType type, out double[] x, out float[] y)
        {
            Merge(x1, y1, x2, y2, precision, type, true, out x, out y);
        }

        public void AddIrregular(IList<double> x1, float[] y1, IList<double> x2, float[] y2, double precision, UncertaintyType type, out double[] x, out float[] y)
        {
            Merge(x1 == null ? null : new List<double>(x1).ToArray(), y1, x2 == null ? null : new List<double>(x2).ToArray(), y2,
                precision, type, true, out x, out y);
        }

        public void AddScalar(ref float[] values, float value)
        {
            if (values == null)
            {
                return;
            }
            for (int i = 0; i < values.Length; i++)
            {
                values[i] += value;
            }
        }

        /// <summary>
        /// Merges two point lists sorted or not: each point of the second joins the nearest
        /// point of the first within the tolerance (abundances added; the m/z weighted by
        /// abundance when weightX), else is added on its own. The result is sorted by X.
        /// </summary>
        internal static void Merge(double[] x1, float[] y1, double[] x2, float[] y2, double precision, UncertaintyType type, bool weightX,
            out double[] x, out float[] y)
        {
            XYMath math = new XYMath();
            List<KeyValuePair<double, double>> points = new List<KeyValuePair<double, double>>();
            if (x1 != null)
            {
                for (int i = 0; i < x1.Length; i++)
                {
                    points.Add(new KeyValuePair<double, double>(x1[i], y1[i]));
                }
            }
            points.Sort(delegate(KeyValuePair<double, double> a, KeyValuePair<double, double> b) { return a.Key.CompareTo(b.Key); });
            double[] keys = new double[points.Count];
            double[] sumY = new double[points.Count];
            double[] sumXY = new double[points.Count];
            double[] sumW = new double[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                keys[i] = points[i].Key;
                sumY[i] = points[i].Value;
                sumXY[i] = points[i].Key * Math.Abs(points[i].Value);
                sumW[i] = Math.Abs(points[i].Value);
            }
            List<KeyValuePair<double, double>> extra = new List<KeyValuePair<double, double>>();
            if (x2 != null)
            {
                for (int j = 0; j < x2.Length; j++)
                {
                    double tolerance = math.AbsUncertainty(x2[j], precision, type);
                    int index = Array.BinarySearch(keys, x2[j]);
                    if (index < 0)
                    {
                        index = ~index;
                    }
                    int best = -1;
                    double bestDistance = double.MaxValue;
                    for (int k = Math.Max(0, index - 1); k <= Math.Min(keys.Length - 1, index); k++)
                    {
                        double d = Math.Abs(keys[k] - x2[j]);
                        if (d <= tolerance && d < bestDistance)
                        {
                            best = k;
                            bestDistance = d;
                        }
                    }
                    if (best < 0)
                    {
                        extra.Add(new KeyValuePair<double, double>(x2[j], y2[j]));
                    }
                    else
                    {
                        sumY[best] += y2[j];
                        sumXY[best] += x2[j] * Math.Abs(y2[j]);
                        sumW[best] += Math.Abs(y2[j]);
                    }
                }
            }
            List<KeyValuePair<double, double>> merged = new List<KeyValuePair<double, double>>();
            for (int i = 0; i < keys.Length; i++)
            {
                double mz = weightX && sumW[i] > 0 ? sumXY[i] / sumW[i] : keys[i];
                merged.Add(new KeyValuePair<double, double>(mz, sumY[i]));
            }
            merged.AddRange(extra);
            merged.Sort(delegate(KeyValuePair<double, double> a, KeyValuePair<double, double> b) { return a.Key.CompareTo(b.Key); });
            x = new double[merged.Count];
            y = new float[merged.Count];
            for (int i = 0; i < merged.Count; i++)
            {
                x[i] = merged[i].Key;
                y[i] = (float)merged[i].Value;
            }
        }

        /// <summary>
        /// First + sign x second for sampled data: point by point when both have the same X
        /// values, else over the union of the X values with linear interpolation (0 outside a
        /// curve's own X range).
        /// </summary>
        internal static void CombineSampled(double[] x1, float[] y1, double[] x2, float[] y2, double sign, out double[] x, out float[] y)
        {
            bool same = x1.Length == x2.Length;
            for (int i = 0; same && i < x1.Length; i++)
            {
                same = Math.Abs(x1[i] - x2[i]) <= 1e-9 * Math.Max(1.0, Math.Abs(x1[i]));
            }
            if (same)
            {
                x = (double[])x1.Clone();
                y = new float[x1.Length];
                for (int i = 0; i < x1.Length; i++)
                {
                    y[i] = (float)(y1[i] + sign * y2[i]);
                }
                return;
            }
            SortedDictionary<double, bool> union = new SortedDictionary<double, bool>();
            foreach (double value in x1)
            {
                union[value] = true;
            }
            foreach (double value in x2)
            {
                union[value] = true;
            }
            x = new double[union.Count];
            union.Keys.CopyTo(x, 0);
            y = new float[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                y[i] = (float)(Interpolate(x1, y1, x[i]) + sign * Interpolate(x2, y2, x[i]));
            }
        }

        /// <summary>The curve's value at x (linear between points; 0 outside the curve's X range).</summary>
        internal static double Interpolate(double[] xs, float[] ys, double x)
        {
            if (xs.Length == 0 || x < xs[0] || x > xs[xs.Length - 1])
            {
                return 0.0;
            }
            int index = Array.BinarySearch(xs, x);
            if (index >= 0)
            {
                return ys[index];
            }
            index = ~index;
            double x0 = xs[index - 1], x1 = xs[index];
            return ys[index - 1] + (ys[index] - ys[index - 1]) * (x - x0) / (x1 - x0);
        }
    }
}
