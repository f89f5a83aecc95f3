/*
 * Smooths equally spaced Y values with one of three window functions and holds the settings that
 * choose the function and its widths. Smooth centres a window on each point, cuts it short at the
 * ends of the array, and returns a new array without changing the input. PSetSmoothing stores the
 * function, the width in points and the Gaussian half-height width, and its Validate checks that
 * the Gaussian fits inside the window.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Smooths the Y values of equally spaced points.</summary>
    public static class Smoothing
    {
        /// <summary>
        /// The smoothed values: a moving mean over functionWidth points, a Gaussian-weighted mean
        /// over functionWidth points (gaussianWidth points at half height), or a locally weighted
        /// linear fit (tricube weights) over functionWidth points. A width below 2 leaves the
        /// values as they are.
        /// </summary>
        public static float[] Smooth(float[] y, SmoothingFunctionType function, int functionWidth, double gaussianWidth)
        {
            // Inputs too short to smooth still come back as a copy, so callers may always change
            // the result without touching the input.
            if (y == null || functionWidth < 2 || y.Length < 3)
            {
                return y == null ? null : (float[])y.Clone();
            }
            // The window runs from i - half to i + half, so it spans 2 half + 1 points: width 15
            // gives half 7 and 15 points, while an even width of 4 gives half 2 and 5 points.
            int half = functionWidth / 2;
            float[] result = new float[y.Length];
            // 2.3548 is 2 sqrt(2 ln 2), the ratio of a Gaussian's full width at half height to its
            // sigma, so 5 points at half height give a sigma of about 2.12; without a Gaussian
            // width, sigma is half of half.
            double sigma = gaussianWidth > 0 ? gaussianWidth / 2.3548 : Math.Max(half, 1) / 2.0;
            for (int i = 0; i < y.Length; i++)
            {
                // Near the ends the window is cut rather than padded: with half 7, point 0 uses
                // points 0 to 7 only.
                int lo = Math.Max(0, i - half), hi = Math.Min(y.Length - 1, i + half);
                switch (function)
                {
                    case SmoothingFunctionType.MeanWindow:
                        {
                            double sum = 0;
                            for (int k = lo; k <= hi; k++)
                            {
                                sum += y[k];
                            }
                            // Dividing by the number of points actually in the window keeps each
                            // end value a true mean of its shortened window.
                            result[i] = (float)(sum / (hi - lo + 1));
                            break;
                        }
                    case SmoothingFunctionType.Lowess:
                        {
                            double sw = 0, sx = 0, sy = 0, sxx = 0, sxy = 0;
                            // Using half + 1 as the span keeps the outermost points, at distance
                            // half, at a small positive tricube weight instead of zero.
                            double span = half + 1;
                            for (int k = lo; k <= hi; k++)
                            {
                                double d = Math.Abs(k - i) / span;
                                double w = Math.Pow(1 - d * d * d, 3);
                                double x = k - i;
                                sw += w;
                                sx += w * x;
                                sy += w * y[k];
                                sxx += w * x * x;
                                sxy += w * x * y[k];
                            }
                            // When the weighted positions leave no line to fit, the weighted mean
                            // is used instead.
                            double denominator = sw * sxx - sx * sx;
                            // The fit's value at x = 0 (the point itself).
                            result[i] = denominator != 0 ? (float)((sy * sxx - sx * sxy) / denominator) : (float)(sy / sw);
                            break;
                        }
                    // Gaussian, and any other function value, lands here: each neighbour is
                    // weighted by exp(-d squared / 2), with d its distance in sigmas, and the
                    // weights are divided by their sum so a flat signal stays flat.
                    default:
                        {
                            double sw = 0, sum = 0;
                            for (int k = lo; k <= hi; k++)
                            {
                                double d = (k - i) / sigma;
                                double w = Math.Exp(-0.5 * d * d);
                                sw += w;
                                sum += w * y[k];
                            }
                            result[i] = (float)(sum / sw);
                            break;
                        }
                }
            }
            return result;
        }
    }

    /// <summary>How chromatograms and spectra are smoothed.</summary>
    public interface IPSetSmoothing : IParameterSet
    {
        SmoothingFunctionType SmoothingFunction { get; set; }

        /// <summary>Points the function spans.</summary>
        long FunctionWidth { get; set; }

        /// <summary>Points at half height of the Gaussian.</summary>
        double GaussianWidth { get; set; }
    }

    /// <summary>How chromatograms and spectra are smoothed.</summary>
    [Serializable]
    public class PSetSmoothing : DataParameterSet, IPSetSmoothing
    {
        public static readonly string KeySmoothFunction = "SmoothFunction";
        public static readonly string KeyFunctionWidth = "FunctionWidth";
        public static readonly string KeyGaussianWidth = "GaussianWidth";

        public PSetSmoothing()
        {
            Put(KeySmoothFunction, new EnumParameter<SmoothingFunctionType>(SmoothingFunctionType.Gaussian), "Function");
            Put(KeyFunctionWidth, Whole(15, 3, 999), "Function width (points)");
            Put(KeyGaussianWidth, Number(5.0, DataValueType.Double, DataUnit.Dimensionless, 3, 0, LimitType.Exclusive), "Gaussian width (points)");
        }

        public PSetSmoothing(PSetSmoothing source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetSmoothing(this);
        }

        public SmoothingFunctionType SmoothingFunction
        {
            get { return Get<SmoothingFunctionType>(KeySmoothFunction); }
            set { Set(KeySmoothFunction, value); }
        }

        public long FunctionWidth
        {
            get { return Get<long>(KeyFunctionWidth); }
            set { Set(KeyFunctionWidth, value); }
        }

        public double GaussianWidth
        {
            get { return Get<double>(KeyGaussianWidth); }
            set { Set(KeyGaussianWidth, value); }
        }

        /// <summary>The Gaussian width must be below the function width.</summary>
        public override bool Validate()
        {
            bool valid = base.Validate();
            // Only the Gaussian function uses GaussianWidth, so other functions pass whatever
            // width it holds; the base result stands unless this check fails, and IsValid records
            // the final answer.
            if (SmoothingFunction == SmoothingFunctionType.Gaussian && GaussianWidth >= FunctionWidth)
            {
                valid = false;
                ValidationMessage = "The Gaussian width must be smaller than the function width.";
            }
            IsValid = valid;
            return valid;
        }
    }
}
