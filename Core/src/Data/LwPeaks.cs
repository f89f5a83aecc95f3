/*
 * Defines light-weight peak records and lists for chromatograms and mass spectra, together with
 * the attribute keys used to query and sort them. The peak classes share LwPeakBase, whose setters
 * record each attribute that has been assigned, so HasValue can tell a set value from a default.
 * Both list classes sort by delegating to LwPeakBase.Sort, which reads the chosen attribute
 * through a virtual SortValue that each peak class extends with its own fields. LwChromPeakList
 * can also trim itself and find the peak whose center is nearest a given position.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Values a light-weight peak can have.</summary>
    public enum LwPeakAttribute
    {
        CenterX,
        Height,
        Area,
        StartX,
        EndX,
        StartIndex,
        EndIndex,
        ApexY,
        Fwhm,
        /// <summary>
        /// Aliases share the value of the member above, so HasValue answers the same for either
        /// name; HAS_FWHM and Fwhm are one key.
        /// </summary>
        HAS_FWHM = Fwhm,
        Z,
        /// <summary>
        /// IonZ and Z are the same key, which LwMsPeak.Z marks.
        /// </summary>
        IonZ = Z,
        IonSpecies,
        /// <summary>
        /// None of the peak classes here mark Mass, SignalClass or AbundanceClass; sorting by them
        /// falls back to CenterX.
        /// </summary>
        Mass,
        Warning,
        /// <summary>
        /// Same key as Warning, marked by LwMsPeak.Warning.
        /// </summary>
        PeakAnnotations = Warning,
        /// <summary>
        /// Marked by LwMsPeak.Resolution.
        /// </summary>
        MeasuredPeakResolution,
        SignalClass,
        AbundanceClass,
    }

    /// <summary>How a light-weight chromatogram peak starts or ends.</summary>
    public enum LwPeakEndFlags
    {
        /// <summary>
        /// Zero means no flag; the rest number on from 1 in order.
        /// </summary>
        None = 0,
        ValleyValley,
        PerpendicularDrop,
        Skim,
        Hook,
        EndOfLastPeak,
    }

    /// <summary>Warnings of a light-weight MS peak (flags).</summary>
    [Flags]
    public enum LwPeakWarning
    {
        None = 0,
        Saturated = 0x01,
        /// <summary>
        /// Saturation and SaturationWarning are the same bit as Saturated, so any of the three
        /// names tests the same flag.
        /// </summary>
        Saturation = Saturated,
        SaturationWarning = Saturated,
    }

    /// <summary>A light-weight chromatogram peak.</summary>
    public interface ILwChromPeak : ICloneable
    {
        bool HasValue(LwPeakAttribute attribute);

        double CenterX { get; set; }

        double Height { get; set; }

        double Area { get; set; }

        double StartX { get; set; }

        double EndX { get; set; }

        float StartY { get; set; }

        float EndY { get; set; }

        float ApexY { get; set; }

        int StartIndex { get; set; }

        int EndIndex { get; set; }

        double Fwhm { get; set; }

        double BaseStartY { get; set; }

        double BaseEndY { get; set; }

        LwPeakEndFlags BaseStartFlag { get; set; }

        LwPeakEndFlags BaseEndFlag { get; set; }

        double Base1StartX { get; set; }

        double Base1EndX { get; set; }

        double Base2StartX { get; set; }

        double Base2EndX { get; set; }
    }

    /// <summary>A list of light-weight chromatogram peaks.</summary>
    public interface ILwChromPeakList
    {
        int Count { get; }

        ILwChromPeak this[int index] { get; }

        IEnumerable<ILwChromPeak> Peaks { get; }

        void Add(ILwChromPeak peak);

        void RemoveAt(int index);

        void Sort(LwPeakAttribute attribute, SortDirection direction);

        /// <summary>Keeps the first count peaks.</summary>
        void Truncate(int count);

        /// <summary>The peak whose apex is nearest to x (null when empty).</summary>
        ILwChromPeak ClosestPeak(double x);

        int ClosestPeakIndex(double x);
    }

    /// <summary>A light-weight mass spectrum peak.</summary>
    public interface ILwMsPeak : ICloneable
    {
        bool HasValue(LwPeakAttribute attribute);

        double CenterX { get; set; }

        double Height { get; set; }

        double Area { get; set; }

        float ApexY { get; set; }

        int StartIndex { get; set; }

        int EndIndex { get; set; }

        double Fwhm { get; set; }

        double Resolution { get; set; }

        short Z { get; set; }

        short ClusterId { get; set; }

        string IonSpecies { get; set; }

        LwPeakWarning Warning { get; set; }

        /// <summary>True when X is m/z (else time of flight).</summary>
        bool XIsMz { get; set; }
    }

    /// <summary>A list of light-weight mass spectrum peaks.</summary>
    public interface ILwMsPeakList : IEnumerable<ILwMsPeak>
    {
        int Count { get; }

        ILwMsPeak this[int index] { get; }

        void Add(ILwMsPeak peak);

        void Sort(LwPeakAttribute attribute, SortDirection direction);
    }

    /// <summary>An integrator of light-weight (device) chromatograms.</summary>
    public interface ILwIntegrator
    {
        ILwChromPeakList FindChromPeaks(IFindPeaksParameters parameters, ILwXyData chromatogram);

        bool SupportsManualIntegration { get; }

        /// <summary>
        /// The list is passed by reference, so an implementation may replace it as well as add to
        /// it.
        /// </summary>
        ILwChromPeak ManualPeak(ILwXyData chromatogram, IFindPeaksParameters parameters, double base1X, double base2X, double base1Y,
            double base2Y, ref ILwChromPeakList peakList);
    }

    /// <summary>Light-weight values: remembers which have been set.</summary>
    [Serializable]
    public abstract class LwPeakBase
    {
        /// <summary>
        /// Keys of the attributes whose setters have run; a setter marks its key even when the
        /// value assigned equals the default.
        /// </summary>
        private HashSet<LwPeakAttribute> m_set = new HashSet<LwPeakAttribute>();
        private double m_centerX, m_height, m_area, m_fwhm;
        private float m_apexY;
        /// <summary>
        /// Indexes start at -1 until they are set.
        /// </summary>
        private int m_startIndex = -1, m_endIndex = -1;

        public bool HasValue(LwPeakAttribute attribute)
        {
            return m_set.Contains(attribute);
        }

        /// <summary>
        /// Adding an existing key has no effect, so setting a value twice keeps one mark.
        /// </summary>
        protected void Mark(LwPeakAttribute attribute)
        {
            m_set.Add(attribute);
        }

        /// <summary>A copy of the peak (its own record of the values set).</summary>
        public object Clone()
        {
            LwPeakBase copy = (LwPeakBase)MemberwiseClone();
            // MemberwiseClone would share the set, so the copy gets its own; marks made on one
            // afterwards don't show in the other.
            copy.m_set = new HashSet<LwPeakAttribute>(m_set);
            return copy;
        }

        public double CenterX
        {
            get { return m_centerX; }
            set { m_centerX = value; Mark(LwPeakAttribute.CenterX); }
        }

        public double Height
        {
            get { return m_height; }
            set { m_height = value; Mark(LwPeakAttribute.Height); }
        }

        public double Area
        {
            get { return m_area; }
            set { m_area = value; Mark(LwPeakAttribute.Area); }
        }

        public float ApexY
        {
            get { return m_apexY; }
            set { m_apexY = value; Mark(LwPeakAttribute.ApexY); }
        }

        public int StartIndex
        {
            get { return m_startIndex; }
            set { m_startIndex = value; Mark(LwPeakAttribute.StartIndex); }
        }

        public int EndIndex
        {
            get { return m_endIndex; }
            set { m_endIndex = value; Mark(LwPeakAttribute.EndIndex); }
        }

        public double Fwhm
        {
            get { return m_fwhm; }
            set { m_fwhm = value; Mark(LwPeakAttribute.Fwhm); }
        }

        /// <summary>The value of an attribute for sorting.</summary>
        internal virtual double SortValue(LwPeakAttribute attribute)
        {
            // Attributes without a case here or in a subclass sort by CenterX.
            switch (attribute)
            {
                case LwPeakAttribute.Height:
                    return m_height;
                case LwPeakAttribute.Area:
                    return m_area;
                case LwPeakAttribute.ApexY:
                    return m_apexY;
                case LwPeakAttribute.Fwhm:
                    return m_fwhm;
                case LwPeakAttribute.StartIndex:
                    return m_startIndex;
                case LwPeakAttribute.EndIndex:
                    return m_endIndex;
                default:
                    return m_centerX;
            }
        }

        internal static void Sort<T>(List<T> peaks, LwPeakAttribute attribute, SortDirection direction) where T : class
        {
            peaks.Sort(delegate(T a, T b)
            {
                // Each item is cast to LwPeakBase, so every peak in the list must derive from it
                // or the cast throws InvalidCastException. Descending negates the comparison.
                // List.Sort is not stable, so peaks with equal values may change order.
                int c = ((LwPeakBase)(object)a).SortValue(attribute).CompareTo(((LwPeakBase)(object)b).SortValue(attribute));
                return direction == SortDirection.Descending ? -c : c;
            });
        }
    }

    /// <summary>A light-weight chromatogram peak.</summary>
    [Serializable]
    public class LwChromPeak : LwPeakBase, ILwChromPeak
    {
        private double m_startX, m_endX, m_baseStartY, m_baseEndY;
        private float m_startY, m_endY;

        public double StartX
        {
            get { return m_startX; }
            set { m_startX = value; Mark(LwPeakAttribute.StartX); }
        }

        public double EndX
        {
            get { return m_endX; }
            set { m_endX = value; Mark(LwPeakAttribute.EndX); }
        }

        /// <summary>
        /// StartY, EndY and the baseline values don't mark an attribute, so HasValue never reports
        /// them.
        /// </summary>
        public float StartY
        {
            get { return m_startY; }
            set { m_startY = value; }
        }

        public float EndY
        {
            get { return m_endY; }
            set { m_endY = value; }
        }

        public double BaseStartY
        {
            get { return m_baseStartY; }
            set { m_baseStartY = value; }
        }

        public double BaseEndY
        {
            get { return m_baseEndY; }
            set { m_baseEndY = value; }
        }

        /// <summary>
        /// The flags and baseline X values are plain properties with no HasValue key.
        /// </summary>
        public LwPeakEndFlags BaseStartFlag { get; set; }

        public LwPeakEndFlags BaseEndFlag { get; set; }

        public double Base1StartX { get; set; }

        public double Base1EndX { get; set; }

        public double Base2StartX { get; set; }

        public double Base2EndX { get; set; }

        internal override double SortValue(LwPeakAttribute attribute)
        {
            switch (attribute)
            {
                // Adds the chromatogram-only start and end positions; all other keys go to the
                // base.
                case LwPeakAttribute.StartX:
                    return m_startX;
                case LwPeakAttribute.EndX:
                    return m_endX;
                default:
                    return base.SortValue(attribute);
            }
        }
    }

    /// <summary>A list of light-weight chromatogram peaks.</summary>
    [Serializable]
    public class LwChromPeakList : ILwChromPeakList
    {
        private readonly List<ILwChromPeak> m_peaks = new List<ILwChromPeak>();

        public int Count
        {
            get { return m_peaks.Count; }
        }

        public ILwChromPeak this[int index]
        {
            get { return m_peaks[index]; }
        }

        public IEnumerable<ILwChromPeak> Peaks
        {
            get { return m_peaks; }
        }

        public void Add(ILwChromPeak peak)
        {
            m_peaks.Add(peak);
        }

        public void RemoveAt(int index)
        {
            m_peaks.RemoveAt(index);
        }

        public void Sort(LwPeakAttribute attribute, SortDirection direction)
        {
            // Sorts in place; the peaks must derive from LwPeakBase for the cast in
            // LwPeakBase.Sort.
            LwPeakBase.Sort(m_peaks, attribute, direction);
        }

        public void Truncate(int count)
        {
            if (count < m_peaks.Count)
            {
                // A negative count removes every peak, and a count at or above Count changes
                // nothing. Example: five peaks and count 3 remove indexes 3 and 4.
                m_peaks.RemoveRange(Math.Max(0, count), m_peaks.Count - Math.Max(0, count));
            }
        }

        public int ClosestPeakIndex(double x)
        {
            int best = -1;
            for (int i = 0; i < m_peaks.Count; i++)
            {
                // Linear scan by distance of CenterX from x, so the list need not be sorted;
                // strict less-than keeps the earliest peak on a tie. Example: centers 1.0 and 3.0
                // with x 2.0 give index 0.
                if (best < 0 || Math.Abs(m_peaks[i].CenterX - x) < Math.Abs(m_peaks[best].CenterX - x))
                {
                    best = i;
                }
            }
            // Stays -1 when the list is empty, which ClosestPeak turns into null.
            return best;
        }

        public ILwChromPeak ClosestPeak(double x)
        {
            int index = ClosestPeakIndex(x);
            return index < 0 ? null : m_peaks[index];
        }
    }

    /// <summary>A light-weight mass spectrum peak.</summary>
    [Serializable]
    public class LwMsPeak : LwPeakBase, ILwMsPeak
    {
        private double m_resolution;
        private short m_z;
        private string m_ionSpecies = string.Empty;
        private LwPeakWarning m_warning;

        public LwMsPeak()
        {
            // Peaks default to m/z on X; XIsMz has no HasValue key.
            XIsMz = true;
        }

        public double Resolution
        {
            get { return m_resolution; }
            // Marks MeasuredPeakResolution, the key SortValue below also reads for this field.
            set { m_resolution = value; Mark(LwPeakAttribute.MeasuredPeakResolution); }
        }

        public short Z
        {
            get { return m_z; }
            set { m_z = value; Mark(LwPeakAttribute.Z); }
        }

        /// <summary>
        /// ClusterId is not tracked by HasValue.
        /// </summary>
        public short ClusterId { get; set; }

        public string IonSpecies
        {
            get { return m_ionSpecies; }
            // Null becomes empty, so IonSpecies never returns null.
            set { m_ionSpecies = value ?? string.Empty; Mark(LwPeakAttribute.IonSpecies); }
        }

        public LwPeakWarning Warning
        {
            get { return m_warning; }
            set { m_warning = value; Mark(LwPeakAttribute.Warning); }
        }

        public bool XIsMz { get; set; }

        internal override double SortValue(LwPeakAttribute attribute)
        {
            switch (attribute)
            {
                case LwPeakAttribute.Z:
                    return m_z;
                case LwPeakAttribute.MeasuredPeakResolution:
                    return m_resolution;
                default:
                    return base.SortValue(attribute);
            }
        }
    }

    /// <summary>A list of light-weight mass spectrum peaks.</summary>
    [Serializable]
    public class LwMsPeakList : ILwMsPeakList
    {
        private readonly List<ILwMsPeak> m_peaks = new List<ILwMsPeak>();

        public int Count
        {
            get { return m_peaks.Count; }
        }

        public ILwMsPeak this[int index]
        {
            get { return m_peaks[index]; }
        }

        public void Add(ILwMsPeak peak)
        {
            m_peaks.Add(peak);
        }

        public void Sort(LwPeakAttribute attribute, SortDirection direction)
        {
            // Same sort as the chromatogram list, with the same need for peaks that derive from
            // LwPeakBase.
            LwPeakBase.Sort(m_peaks, attribute, direction);
        }

        public IEnumerator<ILwMsPeak> GetEnumerator()
        {
            // Enumerates the internal list directly; adding or sorting during enumeration makes
            // the enumerator throw.
            return m_peaks.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_peaks.GetEnumerator();
        }
    }
}
