using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Calculations on the integrated peaks of a chromatogram.
    /// </summary>
    public static class PeakUtilities
    {
        /// <summary>
        /// The system suitability of a chromatogram's integrated peaks: for each peak its width at
        /// half height, plate count, tailing factor (at 5% of the height), symmetry (at 10%),
        /// capacity factor (with the column void time of the settings) and resolution from the
        /// peak before it, computed from the chromatogram's points. The results replace earlier
        /// ones in the chromatogram's result list (<see cref="SystemSuitabilityResults"/>).
        /// </summary>
        /// <remarks>
        /// Plates: 5.54 (tR / W½)² (USP and EP, from the half-height width, as JP). Tailing
        /// factor: (a + b) / 2a at 5% of the height, a and b the front and back half-widths.
        /// Symmetry: b / a at 10% of the height. Resolution: 1.18 (tR2 − tR1) / (W½1 + W½2).
        /// Capacity factor: (tR − t0) / t0 when the void time t0 is above 0.
        /// </remarks>
        public static SystemSuitabilityResults CalculateSystemSuitability(IChromatogram chromatogram, IPeakList peaks, IPSetSystemSuitability settings)
        {
            if (chromatogram == null)
            {
                throw new ArgumentNullException("chromatogram");
            }
            PSetSystemSuitability full = settings as PSetSystemSuitability;
            double voidTime = full != null ? full.ColumnVoidTime : 0.0;
            Pharmacopoeia pharmacopoeia = full != null ? full.PharmacopoeiaType : Pharmacopoeia.USP;

            SystemSuitabilityResults results = new SystemSuitabilityResults(pharmacopoeia, voidTime);
            IFXStore store = chromatogram.XYStore;
            if (peaks != null && store != null && store.Count > 0)
            {
                List<IPeak> ordered = new List<IPeak>();
                for (int i = 0; i < peaks.Count; i++)
                {
                    if (peaks[i] != null)
                    {
                        ordered.Add(peaks[i]);
                    }
                }
                ordered.Sort((a, b) => a.CenterX.CompareTo(b.CenterX));
                SystemSuitabilityPeakResult previous = null;
                foreach (IPeak peak in ordered)
                {
                    SystemSuitabilityPeakResult result = CalculatePeak(store, peak, voidTime);
                    if (previous != null && !double.IsNaN(result.HalfWidth) && !double.IsNaN(previous.HalfWidth)
                        && result.HalfWidth + previous.HalfWidth > 0)
                    {
                        result.Resolution = 1.18 * (result.RetentionTime - previous.RetentionTime) / (result.HalfWidth + previous.HalfWidth);
                    }
                    results.Peaks.Add(result);
                    previous = result;
                }
            }

            IResultList list = chromatogram.ResultList;
            if (list != null)
            {
                IResult old = list.ResultOfType(typeof(SystemSuitabilityResults));
                if (old != null)
                {
                    list.Remove(old);
                }
                list.Add(results);
            }
            return results;
        }

        private static SystemSuitabilityPeakResult CalculatePeak(IFXStore store, IPeak peak, double voidTime)
        {
            SystemSuitabilityPeakResult result = new SystemSuitabilityPeakResult(peak.ID, peak.CenterX, peak.Height);
            int apex = store.IndexAtX(peak.CenterX);
            if (apex < 0 || apex >= store.Count)
            {
                return result;
            }
            double height = peak.Height > 0 ? peak.Height : store.GetY(apex);
            double baseline = store.GetY(apex) - height;
            int first = peak.StartIndex >= 0 ? peak.StartIndex : 0;
            int last = peak.EndIndex >= 0 && peak.EndIndex < store.Count ? peak.EndIndex : store.Count - 1;

            double front50, back50, front5, back5, front10, back10;
            bool h50 = HalfWidths(store, apex, first, last, baseline + 0.5 * height, out front50, out back50);
            bool h5 = HalfWidths(store, apex, first, last, baseline + 0.05 * height, out front5, out back5);
            bool h10 = HalfWidths(store, apex, first, last, baseline + 0.10 * height, out front10, out back10);
            double tR = peak.CenterX;
            if (h50)
            {
                result.HalfWidth = front50 + back50;
                if (result.HalfWidth > 0)
                {
                    result.Plates = 5.54 * (tR / result.HalfWidth) * (tR / result.HalfWidth);
                }
            }
            if (h5 && front5 > 0)
            {
                result.TailingFactor = (front5 + back5) / (2.0 * front5);
            }
            if (h10 && front10 > 0)
            {
                result.Symmetry = back10 / front10;
            }
            if (voidTime > 0)
            {
                result.CapacityFactor = (tR - voidTime) / voidTime;
            }
            return result;
        }

        /// <summary>
        /// The distances from the apex to where the trace crosses the level before and after it
        /// (interpolated between points), within the peak's points.
        /// </summary>
        private static bool HalfWidths(IFXStore store, int apex, int first, int last, double level, out double front, out double back)
        {
            front = back = double.NaN;
            double apexX = store.GetX(apex);
            for (int i = apex; i > first; i--)
            {
                double y0 = store.GetY(i - 1);
                double y1 = store.GetY(i);
                if (y0 <= level && y1 >= level)
                {
                    front = apexX - Interpolate(store.GetX(i - 1), y0, store.GetX(i), y1, level);
                    break;
                }
            }
            for (int i = apex; i < last; i++)
            {
                double y0 = store.GetY(i);
                double y1 = store.GetY(i + 1);
                if (y0 >= level && y1 <= level)
                {
                    back = Interpolate(store.GetX(i), y0, store.GetX(i + 1), y1, level) - apexX;
                    break;
                }
            }
            return !double.IsNaN(front) && !double.IsNaN(back);
        }

        private static double Interpolate(double x0, double y0, double x1, double y1, double level)
        {
            if (y1 == y0)
            {
                return x0;
            }
            return x0 + (level - y0) * (x1 - x0) / (y1 - y0);
        }
    }

    /// <summary>The system suitability of one integrated peak (NaN where it could not be computed).</summary>
    [Serializable]
    public class SystemSuitabilityPeakResult
    {
        public SystemSuitabilityPeakResult(int peakId, double retentionTime, double height)
        {
            PeakId = peakId;
            RetentionTime = retentionTime;
            Height = height;
            HalfWidth = Plates = TailingFactor = Symmetry = CapacityFactor = Resolution = double.NaN;
        }

        public int PeakId { get; private set; }

        public double RetentionTime { get; private set; }

        public double Height { get; private set; }

        /// <summary>Width at half height (x units of the chromatogram).</summary>
        public double HalfWidth { get; set; }

        public double Plates { get; set; }

        public double TailingFactor { get; set; }

        public double Symmetry { get; set; }

        public double CapacityFactor { get; set; }

        /// <summary>Resolution from the peak before (NaN for the first peak).</summary>
        public double Resolution { get; set; }
    }

    /// <summary>
    /// The system suitability of a chromatogram's integrated peaks, kept in its result list
    /// (PeakUtilities.CalculateSystemSuitability).
    /// </summary>
    [Serializable]
    public class SystemSuitabilityResults : IResult
    {
        private readonly List<SystemSuitabilityPeakResult> m_peaks = new List<SystemSuitabilityPeakResult>();

        public SystemSuitabilityResults(Pharmacopoeia pharmacopoeia, double columnVoidTime)
        {
            Pharmacopoeia = pharmacopoeia;
            ColumnVoidTime = columnVoidTime;
        }

        public Pharmacopoeia Pharmacopoeia { get; private set; }

        public double ColumnVoidTime { get; private set; }

        /// <summary>One result per peak, in retention time order.</summary>
        public List<SystemSuitabilityPeakResult> Peaks
        {
            get { return m_peaks; }
        }

        public void SynchronizeCompoundResultAttributes(ICompound compound)
        {
        }

        public void ClearCompoundResultAttributes(ICompound compound)
        {
        }

        public bool ContainIDResult()
        {
            return false;
        }

        public object Clone()
        {
            SystemSuitabilityResults copy = new SystemSuitabilityResults(Pharmacopoeia, ColumnVoidTime);
            copy.m_peaks.AddRange(m_peaks);
            return copy;
        }
    }
}
