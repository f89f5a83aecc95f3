using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Bits of a peak filter's kinds (the same bits as PeakFilterType).</summary>
    [Flags]
    public enum PeakFilterMask
    {
        PEAK_ABS_HEIGHT = 0x0001,
        PEAK_PCT_HEIGHT = 0x0002,
        PEAK_ABS_AREA = 0x0004,
        PEAK_PCT_AREA = 0x0008,
        PEAK_MAX_PEAK_COUNT = 0x0010,
    }

    /// <summary>The parameters of a peak finder.</summary>
    public interface IFindPeaksParameters
    {
        /// <summary>The held set of exactly the type (null when none).</summary>
        IParameterSet ParameterSetByType(Type desiredType);

        List<IParameterSet> ParameterSets { get; set; }

        IPSetPeakFilter PeakFilterParameters { get; set; }
    }

    /// <summary>Finds the peaks of a chromatogram or spectrum.</summary>
    public interface IFindPeaks
    {
        void FindPeaks(IFXData data, IFindPeaksParameters parameters, ref IPeakList peakList);

        bool SupportsManualPeakFinding { get; }

        /// <summary>Adds a peak between the parameters' start and end; returns it.</summary>
        IPeak ManualPeak(IFXData data, IFindPeaksParameters parameters, ref IPeakList peakList);
    }

    /// <summary>
    /// The common part of chromatogram peak finders: the chromatogram and time ranges in the
    /// program's units and in standard units (minutes, which integrators work in), and the
    /// filtering of the peaks found.
    /// </summary>
    public abstract class FindPeaksChromBase
    {
        private readonly DataUnit m_keyUnit;
        private readonly double m_basePeakValue;
        private IFXData m_chromApp;
        private IFXData m_chromStd;
        private RangeCollection m_rangesApp;
        private RangeCollection m_rangesStd;

        /// <param name="keyUnit">Unit of the peaks' keys.</param>
        /// <param name="basePeakValue">Value given to peaks' base when an integrator reports none.</param>
        protected FindPeaksChromBase(DataUnit keyUnit, double basePeakValue)
        {
            m_keyUnit = keyUnit;
            m_basePeakValue = basePeakValue;
        }

        protected DataUnit KeyUnit
        {
            get { return m_keyUnit; }
        }

        protected double BasePeakValue
        {
            get { return m_basePeakValue; }
        }

        /// <summary>The chromatogram as the program holds it; setting it makes the standard-unit copy.</summary>
        protected IFXData Chrom_AppUnits
        {
            get { return m_chromApp; }
            set
            {
                m_chromApp = value;
                m_chromStd = ToStandardUnits(value);
            }
        }

        /// <summary>The chromatogram with X in minutes.</summary>
        protected IFXData Chrom_StandardUnits
        {
            get { return m_chromStd; }
        }

        /// <summary>Time ranges in the program's units; setting them makes the minute copy.</summary>
        protected RangeCollection RtRangeLimits_AppUnits
        {
            get { return m_rangesApp; }
            set
            {
                m_rangesApp = value;
                m_rangesStd = value == null ? null : value.Clone();
                DataUnit unit = AppXUnit;
                if (m_rangesStd != null && unit != DataUnit.Minutes && unit != DataUnit.None && m_chromApp != null)
                {
                    m_chromApp.AcquisitionMetaData.Convert(unit, DataUnit.Minutes, m_rangesStd);
                }
            }
        }

        protected RangeCollection RtRangeLimits_StdUnits
        {
            get { return m_rangesStd; }
        }

        private DataUnit AppXUnit
        {
            get { return m_chromApp == null || m_chromApp.XYStore == null ? DataUnit.Minutes : m_chromApp.XYStore.DataUnits.XUnit; }
        }

        private static IFXData ToStandardUnits(IFXData chrom)
        {
            if (chrom == null || chrom.XYStore == null)
            {
                return chrom;
            }
            DataUnit unit = chrom.XYStore.DataUnits.XUnit;
            if (unit == DataUnit.Minutes || unit == DataUnit.None)
            {
                return chrom;
            }
            IFXData copy = chrom.Clone();
            FXArrayStore store = copy.XYStore as FXArrayStore;
            if (store != null)
            {
                store.ConvertX(chrom.AcquisitionMetaData, DataUnit.Minutes);
            }
            return copy;
        }

        /// <summary>
        /// Keeps the peaks the filter lets through (absolute and percent height and area,
        /// largest first up to the maximum count; percent of the largest peak), in time order,
        /// and gives their times in the program's units.
        /// </summary>
        protected void FilterAndPostProcessPeakList(ref IPeakList peakList, IPSetPeakFilter filter)
        {
            if (peakList == null)
            {
                return;
            }
            PeakFiltering.Apply(peakList, filter);
            DataUnit unit = AppXUnit;
            if (unit != DataUnit.Minutes && unit != DataUnit.None && m_chromApp != null)
            {
                IUnitsConverter converter = m_chromApp.AcquisitionMetaData;
                foreach (IPeak peak in peakList)
                {
                    peak.CenterX = converter.Interpolate(DataUnit.Minutes, unit, peak.CenterX);
                    IChromPeak chromPeak = peak as IChromPeak;
                    if (chromPeak != null)
                    {
                        chromPeak.StartX = converter.Interpolate(DataUnit.Minutes, unit, chromPeak.StartX);
                        chromPeak.EndX = converter.Interpolate(DataUnit.Minutes, unit, chromPeak.EndX);
                    }
                }
            }
        }
    }

    /// <summary>The peak filter applied to the peaks of a list.</summary>
    public static class PeakFiltering
    {
        /// <summary>
        /// Removes the peaks below the filter's thresholds (the larger of an absolute and a
        /// percent threshold of the largest peak counts), keeps the largest peaks up to the
        /// maximum count, and leaves the rest in the order of their X.
        /// </summary>
        public static void Apply(IPeakList peakList, IPSetPeakFilter filter)
        {
            if (peakList == null || filter == null || peakList.Count == 0)
            {
                return;
            }
            double maxHeight = 0, maxArea = 0;
            foreach (IPeak peak in peakList)
            {
                maxHeight = Math.Max(maxHeight, peak.Height);
                maxArea = Math.Max(maxArea, peak.Area);
            }
            double heightThreshold = double.MinValue, areaThreshold = double.MinValue;
            if (filter.FilterTypeIsEnabled(PeakFilterType.AbsoluteHeight))
            {
                heightThreshold = Math.Max(heightThreshold, filter.PeakHeightAbsThreshold);
            }
            if (filter.FilterTypeIsEnabled(PeakFilterType.RelativeHeight))
            {
                heightThreshold = Math.Max(heightThreshold, maxHeight * filter.PeakHeightPctThreshold / 100.0);
            }
            if (filter.FilterTypeIsEnabled(PeakFilterType.AbsoluteArea))
            {
                areaThreshold = Math.Max(areaThreshold, filter.PeakAreaAbsThreshold);
            }
            if (filter.FilterTypeIsEnabled(PeakFilterType.RelativeArea))
            {
                areaThreshold = Math.Max(areaThreshold, maxArea * filter.PeakAreaPctThreshold / 100.0);
            }
            List<IPeak> kept = new List<IPeak>();
            foreach (IPeak peak in peakList)
            {
                if (peak.Height >= heightThreshold && (!peak.HasValue(ResultAttribute.Area) || peak.Area >= areaThreshold))
                {
                    kept.Add(peak);
                }
            }
            if (filter.FilterTypeIsEnabled(PeakFilterType.MaximumPeakCount) && kept.Count > filter.MaximumPeakCount)
            {
                bool byHeight = filter.FilterOnHeight || !filter.AllowAreaFilters;
                kept.Sort(delegate(IPeak a, IPeak b) { return byHeight ? b.Height.CompareTo(a.Height) : b.Area.CompareTo(a.Area); });
                kept.RemoveRange((int)Math.Max(0, filter.MaximumPeakCount), kept.Count - (int)Math.Max(0, filter.MaximumPeakCount));
                kept.Sort(delegate(IPeak a, IPeak b) { return a.CenterX.CompareTo(b.CenterX); });
            }
            for (int i = peakList.Count - 1; i >= 0; i--)
            {
                if (!kept.Contains(peakList[i]))
                {
                    peakList.RemoveAt(i);
                }
            }
        }
    }
}
