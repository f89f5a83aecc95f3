using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Comparisons of chromatographic profiles.</summary>
    public static class MsUtils
    {
        /// <summary>
        /// How well a second profile coelutes with a reference profile between start and end
        /// (the reference's time units): 100 times the Pearson correlation of the reference
        /// points in the window with the second profile interpolated at their times; 0 for a
        /// negative correlation; NaN when fewer than three reference points lie in the window or
        /// either profile is flat there.
        /// </summary>
        public static double ComputeColecutionScore(double[] refX, float[] refY, double[] x, float[] y, double start, double end)
        {
            if (refX == null || refY == null || x == null || y == null || x.Length == 0)
            {
                return double.NaN;
            }
            List<double> a = new List<double>();
            List<double> b = new List<double>();
            for (int i = 0; i < refX.Length && i < refY.Length; i++)
            {
                if (refX[i] < start || refX[i] > end)
                {
                    continue;
                }
                a.Add(refY[i]);
                b.Add(Interpolate(x, y, refX[i]));
            }
            if (a.Count < 3)
            {
                return double.NaN;
            }
            double meanA = 0, meanB = 0;
            for (int i = 0; i < a.Count; i++)
            {
                meanA += a[i];
                meanB += b[i];
            }
            meanA /= a.Count;
            meanB /= b.Count;
            double sab = 0, saa = 0, sbb = 0;
            for (int i = 0; i < a.Count; i++)
            {
                sab += (a[i] - meanA) * (b[i] - meanB);
                saa += (a[i] - meanA) * (a[i] - meanA);
                sbb += (b[i] - meanB) * (b[i] - meanB);
            }
            if (saa <= 0 || sbb <= 0)
            {
                return double.NaN;
            }
            return Math.Max(0.0, 100.0 * sab / Math.Sqrt(saa * sbb));
        }

        /// <summary>The profile's value at t: linear between its points, its end values outside them.</summary>
        private static double Interpolate(double[] x, float[] y, double t)
        {
            int n = Math.Min(x.Length, y.Length);
            if (t <= x[0])
            {
                return y[0];
            }
            if (t >= x[n - 1])
            {
                return y[n - 1];
            }
            int hi = Array.BinarySearch(x, 0, n, t);
            if (hi >= 0)
            {
                return y[hi];
            }
            hi = ~hi;
            int lo = hi - 1;
            double f = (t - x[lo]) / (x[hi] - x[lo]);
            return y[lo] + f * (y[hi] - y[lo]);
        }
    }
}
