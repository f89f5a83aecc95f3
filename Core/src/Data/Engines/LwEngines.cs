/*
 * Adapts the program's chromatogram integrators and a spectrum peak picker to light-weight peak
 * lists, and builds isotope clusters from spectra. For chromatograms, device X/Y arrays are
 * wrapped as a minutes-and-counts chromatogram, handed to a new integrator made by each subclass,
 * and the result is copied back into light-weight peaks with signal values read from the original
 * arrays. For spectra, parameters of several kinds are first normalised to one parameter object,
 * then peaks are picked, filtered by X range, height and count, optionally charge-grouped, and
 * copied to light-weight MS peaks. The cluster utilities re-run that finder on a narrow m/z window
 * with filters cleared, then match observed peaks to predicted or evenly spaced isotope positions.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Light-weight chromatogram integrators
    /// <summary>
    /// A light-weight integrator: runs a chromatogram integrator on device data (X in minutes)
    /// and gives its peaks as light-weight peaks.
    /// </summary>
    public abstract class LwIntegratorAdapter : ILwIntegrator
    {
        /// <summary>The chromatogram integrator behind this one.</summary>
        protected abstract IFindPeaks CreateIntegrator();

        private static Chromatogram ToChromatogram(ILwXyData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("chromatogram");
            }
            Chromatogram chrom = new Chromatogram();
            // Null X or Y arrays become empty arrays, so the store always exists and
            // FindChromPeaks sees a count of zero rather than a null store.
            chrom.XYStore = new FXArrayStore(data.XArray ?? new double[0], data.YArray ?? new float[0],
                new DataUnits(DataValueType.RetentionTime, DataUnit.Minutes, DataValueType.AbsoluteAbundance, DataUnit.Counts));
            return chrom;
        }

        public ILwChromPeakList FindChromPeaks(IFindPeaksParameters parameters, ILwXyData chromatogram)
        {
            Chromatogram chrom = ToChromatogram(chromatogram);
            LwChromPeakList result = new LwChromPeakList();
            // With fewer than three points no integrator is created or called, and the caller gets
            // an empty, non-null list.
            if (chrom.XYStore.Count < 3)
            {
                return result;
            }
            IPeakList peaks = null;
            // A new integrator is created for every call, so no integrator state carries over
            // between calls or between this and ManualPeak.
            CreateIntegrator().FindPeaks(chrom, parameters, ref peaks);
            if (peaks != null)
            {
                foreach (IPeak peak in peaks)
                {
                    // Peaks that are not chromatogram peaks are dropped without notice, since ToLw
                    // needs the chromatogram peak's start and end values.
                    IChromPeak chromPeak = peak as IChromPeak;
                    if (chromPeak != null)
                    {
                        result.Add(ToLw(chromatogram, chromPeak));
                    }
                }
            }
            return result;
        }

        public bool SupportsManualIntegration
        {
            // Asks a freshly created integrator, so the answer depends only on the subclass's
            // integrator type.
            get { return CreateIntegrator().SupportsManualPeakFinding; }
        }

        public ILwChromPeak ManualPeak(ILwXyData chromatogram, IFindPeaksParameters parameters, double base1X, double base2X, double base1Y,
            double base2Y, ref ILwChromPeakList peakList)
        {
            Chromatogram chrom = ToChromatogram(chromatogram);
            // Parameters that do not derive from the common base cannot carry manual baseline
            // settings, so a new set of general chromatogram parameters is used instead and the
            // caller's object is ignored.
            FindPeaksParametersBase common = parameters as FindPeaksParametersBase;
            if (common == null)
            {
                common = new FindPeaksGeneralChromParameters();
            }
            // The caller's manual settings are saved here and restored in the finally block, so
            // the caller's parameter object holds the given baseline only for the duration of this
            // call, even on an exception or a null result.
            IPSetManualIntegration saved = common.ManualPeakParameters;
            PSetManualIntegration manual = new PSetManualIntegration();
            manual.Baseline1X = base1X;
            manual.Baseline1Y = base1Y;
            manual.Baseline2X = base2X;
            manual.Baseline2Y = base2Y;
            common.ManualPeakParameters = manual;
            try
            {
                IPeakList peaks = null;
                IChromPeak peak = CreateIntegrator().ManualPeak(chrom, common, ref peaks) as IChromPeak;
                if (peak == null)
                {
                    // When the integrator gives no chromatogram peak, the caller's peak list is
                    // left exactly as it was.
                    return null;
                }
                ILwChromPeak lw = ToLw(chromatogram, peak);
                if (peakList == null)
                {
                    peakList = new LwChromPeakList();
                }
                // Walks backwards so RemoveAt does not shift the indexes still to be visited. Any
                // existing peak whose center lies inside the new peak's range, ends included, is
                // replaced; for a new peak from 2.0 to 2.5 minutes, old peaks centred at 2.0 and
                // 2.3 go while one at 2.6 stays.
                for (int i = peakList.Count - 1; i >= 0; i--)
                {
                    if (peakList[i].CenterX >= lw.StartX && peakList[i].CenterX <= lw.EndX)
                    {
                        peakList.RemoveAt(i);
                    }
                }
                peakList.Add(lw);
                // Re-sorting keeps the list ordered by center after the new peak is appended at
                // the end.
                peakList.Sort(LwPeakAttribute.CenterX, SortDirection.Ascending);
                return lw;
            }
            finally
            {
                common.ManualPeakParameters = saved;
            }
        }

        /// <summary>The program's chromatogram peaks of light-weight peaks (times in minutes).</summary>
        public static IChromPeakList ConvertToHwChromPeakList(ILwChromPeakList peaks)
        {
            // The two units describe X as retention time in minutes and Y as counts, matching what
            // ToChromatogram assumes of the device data.
            List<IUnitsAndPrecision> units = new List<IUnitsAndPrecision>();
            units.Add(new DvTypeAndUnits(DataValueType.RetentionTime, DataUnit.Minutes));
            units.Add(new DvTypeAndUnits(DataValueType.AbsoluteAbundance, DataUnit.Counts));
            ChromPeakList<ChromPeak> list = new ChromPeakList<ChromPeak>(units);
            if (peaks == null)
            {
                // A null input gives an empty list that still carries the units.
                return list;
            }
            foreach (ILwChromPeak lw in peaks.Peaks)
            {
                ChromPeak peak = new ChromPeak(units);
                peak.CenterX = lw.CenterX;
                peak.Height = lw.Height;
                peak.Area = lw.Area;
                peak.MaxY = lw.ApexY;
                peak.StartX = lw.StartX;
                peak.EndX = lw.EndX;
                peak.StartY = lw.BaseStartY;
                peak.EndY = lw.BaseEndY;
                // Coefficients are the baseline value at the peak start and the baseline slope per
                // minute. For BaseStartY 100, BaseEndY 160, StartX 2.0 and EndX 2.5 the slope is
                // 60 / 0.5 = 120; a zero-width peak gets slope 0 instead of dividing by zero.
                peak.BaselineCoefficients = new double[] { lw.BaseStartY,
                    lw.EndX == lw.StartX ? 0.0 : (lw.BaseEndY - lw.BaseStartY) / (lw.EndX - lw.StartX) };
                peak.StartIndex = lw.StartIndex;
                peak.EndIndex = lw.EndIndex;
                // Width is copied only when the light-weight peak actually holds a width, so an
                // unset width leaves the peak's own default.
                if (lw.HasValue(LwPeakAttribute.Fwhm))
                {
                    peak.Width = lw.Fwhm;
                }
                list.Add(peak);
            }
            return list;
        }

        /// <summary>The light-weight form of a chromatogram peak (signal values at its ends and apex from the data).</summary>
        internal static ILwChromPeak ToLw(ILwXyData data, IChromPeak peak)
        {
            LwChromPeak lw = new LwChromPeak();
            float[] y = data.YArray;
            // With an empty Y array last is -1; the clamps below then give index 0 and the signal
            // values are skipped.
            int last = y.Length - 1;
            lw.CenterX = peak.CenterX;
            lw.Height = peak.Height;
            lw.Area = peak.Area;
            lw.StartX = peak.StartX;
            lw.EndX = peak.EndX;
            // Indexes are clamped to the array so the reads below stay in range; with 10 points a
            // start of -2 becomes 0 and an end of 15 becomes 9.
            lw.StartIndex = Math.Max(0, Math.Min(last, peak.StartIndex));
            lw.EndIndex = Math.Max(0, Math.Min(last, peak.EndIndex));
            if (last >= 0)
            {
                lw.StartY = y[lw.StartIndex];
                lw.EndY = y[lw.EndIndex];
                int apex = lw.StartIndex;
                // Finds the highest signal point between the ends. The strict comparison keeps the
                // earliest point on ties, and if the start index is past the end index the loop
                // does not run and the apex stays at the start.
                for (int i = lw.StartIndex; i <= lw.EndIndex; i++)
                {
                    if (y[i] > y[apex])
                    {
                        apex = i;
                    }
                }
                lw.ApexY = y[apex];
            }
            lw.Fwhm = peak.Width;
            // BaseStartY and BaseEndY take the integrator's start and end values, while StartY and
            // EndY above are the raw signal at the end indexes; ConvertToHwChromPeakList reads the
            // Base values back as the peak's start and end.
            lw.BaseStartY = peak.StartY;
            lw.BaseEndY = peak.EndY;
            // Both baseline segments are set to the whole peak range, since the integrator's peak
            // gives only one start and end.
            lw.Base1StartX = peak.StartX;
            lw.Base1EndX = peak.EndX;
            lw.Base2StartX = peak.StartX;
            lw.Base2EndX = peak.EndX;
            return lw;
        }
    }

    /// <summary>The light-weight general (RTE) integrator.</summary>
    public class LwIntegratorGeneral : LwIntegratorAdapter
    {
        protected override IFindPeaks CreateIntegrator()
        {
            return new FindPeaksGeneralChrom();
        }
    }

    /// <summary>The light-weight Genie integrator.</summary>
    public class LwGenieFindPeaks : LwIntegratorAdapter
    {
        protected override IFindPeaks CreateIntegrator()
        {
            return new GenieFindPeaks();
        }
    }

    /// <summary>The light-weight Agile integrator (of a version).</summary>
    public class LwAgileIntegratorWrapper : LwIntegratorAdapter
    {
        /// <summary>
        /// The version is stored once and passed to every integrator this wrapper creates.
        /// </summary>
        private readonly AgileIntegratorVersion m_version;

        public LwAgileIntegratorWrapper(AgileIntegratorVersion version)
        {
            m_version = version;
        }

        protected override IFindPeaks CreateIntegrator()
        {
            return new CoreAgileIntegratorWrapper(m_version);
        }
    }

    /// <summary>The light-weight original MS/MS integrator.</summary>
    public class LwOriginalMsMsInt : LwIntegratorAdapter
    {
        protected override IFindPeaks CreateIntegrator()
        {
            return new OriginalMsMsInt();
        }
    }

    /// <summary>The light-weight LC/MS/MS integrator, flat baseline.</summary>
    public class LwLcMsMsIntFlatBase : LwIntegratorAdapter
    {
        protected override IFindPeaks CreateIntegrator()
        {
            return new LcMsMsIntFlatBase();
        }
    }

    /// <summary>The light-weight LC/MS/MS integrator, curved baseline.</summary>
    public class LwLcMsMsIntCurvedBase : LwIntegratorAdapter
    {
        protected override IFindPeaks CreateIntegrator()
        {
            return new LcMsMsIntCurvedBase();
        }
    }

    /// <summary>The light-weight GC/MS integrator, flat baseline.</summary>
    public class LwGcMsIntFlatBase : LwIntegratorAdapter
    {
        protected override IFindPeaks CreateIntegrator()
        {
            return new GcMsIntFlatBase();
        }
    }

    /// <summary>The light-weight GC/MS integrator, curved baseline.</summary>
    public class LwGcMsIntCurvedBase : LwIntegratorAdapter
    {
        protected override IFindPeaks CreateIntegrator()
        {
            return new GcMsIntCurvedBase();
        }
    }
    #endregion

    #region Light-weight MS peak finder
    /// <summary>Finds the peaks of device spectra.</summary>
    public interface ILwMsPeakFinder
    {
        ILwMsPeakList FindMsPeaks(IFindPeaksParameters parameters, IBDASpecData spectrum);
    }

    /// <summary>The height filters of the light-weight MS peak finder (none set: no filtering).</summary>
    [Serializable]
    public class PeakFilterParamWrapper
    {
        public PeakFilterParamWrapper()
        {
            // Clear sets every filter to zero, which the finder reads as no filtering.
            Clear();
        }

        /// <summary>Keeps this many of the highest peaks (0: all).</summary>
        public int MaxPeakCount { get; set; }

        /// <summary>Drops peaks lower than this (0: none).</summary>
        public double PkHtThresholdAbs { get; set; }

        /// <summary>Drops peaks lower than this percentage of the highest (0: none).</summary>
        public double PkHtThresholdPct { get; set; }

        public void Clear()
        {
            MaxPeakCount = 0;
            PkHtThresholdAbs = 0;
            PkHtThresholdPct = 0;
        }

        public PeakFilterParamWrapper Clone()
        {
            // All fields are value types, so the memberwise copy is fully independent of the
            // original.
            return (PeakFilterParamWrapper)MemberwiseClone();
        }
    }

    /// <summary>What the light-weight MS peak finder knows of the spectra it reads.</summary>
    [Serializable]
    public class LwSpectrumParameters
    {
        public LwSpectrumParameters()
        {
            // With these defaults the saturation fraction is the whole detector range, two profile
            // peaks are split at a valley of 0.7, and peaks of two points or fewer are dropped.
            SaturationThreshold = 1.0;
            RequiredValley = 0.7;
            MaximumSpikeWidth = 2;
        }

        /// <summary>
        /// Fraction of the detector's largest value above which a peak is flagged saturated
        /// (the text data form has no detector limit, so nothing is flagged).
        /// </summary>
        public double SaturationThreshold { get; set; }

        /// <summary>Valley (fraction of the smaller apex) that separates two profile peaks.</summary>
        public double RequiredValley { get; set; }

        /// <summary>Peaks of this many points or fewer are spikes and dropped.</summary>
        public int MaximumSpikeWidth { get; set; }

        public LwSpectrumParameters Clone()
        {
            // All fields are value types, so the copy shares nothing with the original.
            return (LwSpectrumParameters)MemberwiseClone();
        }
    }

    /// <summary>Parameters of the light-weight MS peak finder.</summary>
    [Serializable]
    public class LwMsPeakFinderParameters : FindPeaksParametersBase
    {
        private PeakFilterParamWrapper m_filters = new PeakFilterParamWrapper();
        private LwSpectrumParameters m_spectrum = new LwSpectrumParameters();

        public LwMsPeakFinderParameters()
        {
            ComputeArea = true;
            ComputeWidth = true;
            // The X range defaults to everything, but it is applied only when LimitPeakXRange is
            // set, which starts false.
            MinPeakX = 0;
            MaxPeakX = double.MaxValue;
        }

        /// <summary>
        /// Parameters from the TOF peak finder, the peak filter (may be null) and the charge
        /// state settings (isotope grouping when given).
        /// </summary>
        public static LwMsPeakFinderParameters LwTofPfParameters(IPSetTofPeakFinder tof, IPSetPeakFilter filter, IPSetChargeStateAssignment charges)
        {
            LwMsPeakFinderParameters p = new LwMsPeakFinderParameters();
            if (tof != null)
            {
                p.Spectrum.RequiredValley = tof.DetectRequiredValley;
                // The spike width is truncated to a whole number of points by the cast.
                p.Spectrum.MaximumSpikeWidth = (int)tof.DetectMaximumSpikeWidth;
                // The X range is limited only when the TOF settings ask for it and give a
                // non-empty range; otherwise the constructor's open range stays and
                // LimitPeakXRange stays false.
                if (tof.DoRestrictXRange && tof.RestrictedXRange != null && !tof.RestrictedXRange.IsEmpty())
                {
                    p.LimitPeakXRange = true;
                    p.MinPeakX = tof.RestrictedXRange.Min;
                    p.MaxPeakX = tof.RestrictedXRange.Max;
                }
            }
            if (filter != null)
            {
                // The filter set itself is kept so it is returned by Sets; the thresholds below
                // are copied only for the filter kinds whose flag bits are set, the others staying
                // at zero.
                p.PeakFilterParameters = filter;
                if ((filter.PeakFilter & PeakFilterType.AbsoluteHeight) != 0)
                {
                    p.PeakFilters.PkHtThresholdAbs = filter.PeakHeightAbsThreshold;
                }
                if ((filter.PeakFilter & PeakFilterType.RelativeHeight) != 0)
                {
                    p.PeakFilters.PkHtThresholdPct = filter.PeakHeightPctThreshold;
                }
                if ((filter.PeakFilter & PeakFilterType.MaximumPeakCount) != 0)
                {
                    p.PeakFilters.MaxPeakCount = (int)filter.MaximumPeakCount;
                }
            }
            if (charges != null)
            {
                // Giving charge state settings alone turns grouping on.
                p.DoIsotopeGrouping = true;
                p.IsotopeGrouping = charges;
            }
            return p;
        }

        public bool ComputeArea { get; set; }

        public bool ComputeWidth { get; set; }

        public bool EnableHtCorrections { get; set; }

        /// <summary>Light-bleed filters (kept for the callers; the finder has none).</summary>
        public bool EnableLbFilters { get; set; }

        /// <summary>Peak-shape filters (kept for the callers; the finder has none).</summary>
        public bool EnablePsFilters { get; set; }

        public bool DoIsotopeGrouping { get; set; }

        /// <summary>Charge state settings the isotope clusters are grouped with.</summary>
        public IPSetChargeStateAssignment IsotopeGrouping { get; set; }

        public bool LimitPeakXRange { get; set; }

        public double MinPeakX { get; set; }

        public double MaxPeakX { get; set; }

        public PeakFilterParamWrapper PeakFilters
        {
            get { return m_filters; }
        }

        public LwSpectrumParameters Spectrum
        {
            get { return m_spectrum; }
        }

        protected override IParameterSet[] Sets
        {
            // Entries may be null when no filter or charge state set was given.
            get { return new IParameterSet[] { PeakFilterParameters, IsotopeGrouping }; }
        }

        protected override bool Store(IParameterSet pset)
        {
            // Sets are routed by type; a charge state set also turns grouping on, and a set of any
            // other type is refused with false.
            if (pset is IPSetPeakFilter)
            {
                PeakFilterParameters = (IPSetPeakFilter)pset;
            }
            else if (pset is IPSetChargeStateAssignment)
            {
                IsotopeGrouping = (IPSetChargeStateAssignment)pset;
                DoIsotopeGrouping = true;
            }
            else
            {
                return false;
            }
            return true;
        }

        public LwMsPeakFinderParameters Clone()
        {
            LwMsPeakFinderParameters copy = (LwMsPeakFinderParameters)MemberwiseClone();
            // The filter and spectrum objects are copied too, so a clone can clear its filters or
            // change its spectrum settings without touching the original; the peak filter and
            // charge state sets are still shared.
            copy.m_filters = m_filters.Clone();
            copy.m_spectrum = m_spectrum.Clone();
            return copy;
        }
    }

    /// <summary>
    /// The light-weight MS peak finder: the peaks (centroids) of a device spectrum, in the X
    /// range, filtered by height and count, grouped into isotope clusters with charges when
    /// the parameters ask. Other parameters than <see cref="LwMsPeakFinderParameters"/> are read
    /// as those of <see cref="FindPeaksMS"/> (TOF settings, filter, charge states).
    /// </summary>
    public class LwMsPeakFinder : ILwMsPeakFinder
    {
        public ILwMsPeakList FindMsPeaks(IFindPeaksParameters parameters, IBDASpecData spectrum)
        {
            // Parameters of another kind are converted from their TOF, filter and charge state
            // sets; anything else, including null, falls back to the defaults, which find all
            // peaks with no range or filters.
            LwMsPeakFinderParameters p = parameters as LwMsPeakFinderParameters;
            if (p == null)
            {
                FindPeaksMSParameters ms = parameters as FindPeaksMSParameters;
                p = ms == null ? new LwMsPeakFinderParameters()
                    : LwMsPeakFinderParameters.LwTofPfParameters(ms.TOFParameters, ms.PeakFilterParameters, ms.ChargeStateParameters);
            }
            LwMsPeakList result = new LwMsPeakList();
            if (spectrum == null || spectrum.XArray == null || spectrum.XArray.Length == 0)
            {
                return result;
            }
            // Any spectrum not stored as peak-detected is treated as profile data; only profile
            // data gets area and width below.
            bool profile = spectrum.MSStorageMode != MSStorageMode.PeakDetectedSpectrum;
            List<PickedPeak> picked = MsPeakPicker.Pick(spectrum.XArray, spectrum.YArray, profile, p.Spectrum.RequiredValley, p.Spectrum.MaximumSpikeWidth);
            List<IUnitsAndPrecision> units = new List<IUnitsAndPrecision>();
            MsPeakList<MsPeak> peaks = new MsPeakList<MsPeak>(units);
            Dictionary<IPeak, PickedPeak> source = new Dictionary<IPeak, PickedPeak>();
            double tallest = 0;
            // The first pass finds the tallest peak inside the X range, before any height filter,
            // so the percentage threshold is relative to the tallest in-range peak; for a tallest
            // peak of 10000 and 5 percent, peaks below 500 are dropped.
            foreach (PickedPeak pick in picked)
            {
                if (p.LimitPeakXRange && (pick.CenterX < p.MinPeakX || pick.CenterX > p.MaxPeakX))
                {
                    continue;
                }
                tallest = Math.Max(tallest, pick.Height);
            }
            foreach (PickedPeak pick in picked)
            {
                if (p.LimitPeakXRange && (pick.CenterX < p.MinPeakX || pick.CenterX > p.MaxPeakX))
                {
                    continue;
                }
                if (p.PeakFilters.PkHtThresholdAbs > 0 && pick.Height < p.PeakFilters.PkHtThresholdAbs)
                {
                    continue;
                }
                if (p.PeakFilters.PkHtThresholdPct > 0 && pick.Height < tallest * p.PeakFilters.PkHtThresholdPct / 100.0)
                {
                    continue;
                }
                MsPeak peak = new MsPeak(units);
                peak.CenterX = pick.CenterX;
                peak.Height = pick.Height;
                peak.MaxY = pick.Height;
                peak.StartIndex = pick.StartIndex;
                peak.EndIndex = pick.EndIndex;
                peaks.Add(peak);
                // Each program peak is mapped back to the picked peak it came from, because the
                // final light-weight values are read from the picked peak while charge and cluster
                // come from the program peak.
                source[peak] = pick;
            }
            // Keeps the highest MaxPeakCount peaks; with five peaks and a limit of three the two
            // lowest are removed. The sort is not stable, so among equal heights which one
            // survives is not fixed.
            if (p.PeakFilters.MaxPeakCount > 0 && peaks.Count > p.PeakFilters.MaxPeakCount)
            {
                List<IPeak> byHeight = new List<IPeak>(peaks.Peaks);
                byHeight.Sort(delegate(IPeak a, IPeak b) { return b.Height.CompareTo(a.Height); });
                for (int i = p.PeakFilters.MaxPeakCount; i < byHeight.Count; i++)
                {
                    peaks.Remove(byHeight[i]);
                }
            }
            if (p.DoIsotopeGrouping && p.IsotopeGrouping != null)
            {
                // Charge assignment works on the program peak list and sets the charge state and
                // isotope cluster read back in the loop below.
                ChargeStateAssignment.AssignChargeStates(p.IsotopeGrouping, peaks);
            }
            foreach (IPeak peak in peaks)
            {
                PickedPeak pick = source[peak];
                IMsPeak ms = (IMsPeak)peak;
                LwMsPeak lw = new LwMsPeak();
                lw.CenterX = pick.CenterX;
                lw.Height = pick.Height;
                lw.ApexY = (float)pick.Height;
                lw.StartIndex = pick.StartIndex;
                lw.EndIndex = pick.EndIndex;
                if (p.ComputeArea && profile)
                {
                    lw.Area = pick.Area;
                }
                // Width and resolution need profile data and a positive width; a center of 500
                // with width 0.01 gives a resolution of 50000.
                if (p.ComputeWidth && profile && pick.Width > 0)
                {
                    lw.Fwhm = pick.Width;
                    lw.Resolution = pick.CenterX / pick.Width;
                }
                // A charge is copied only when assignment gave a positive one, so unassigned peaks
                // keep the light-weight default.
                if (ms.ChargeState > 0)
                {
                    lw.Z = (short)ms.ChargeState;
                }
                lw.ClusterId = (short)ms.IsotopeCluster;
                lw.XIsMz = true;
                result.Add(lw);
            }
            // The output is ordered by center regardless of the order the filters and grouping
            // left.
            result.Sort(LwPeakAttribute.CenterX, SortDirection.Ascending);
            return result;
        }
    }

    /// <summary>Isotope clusters and conversions of light-weight MS peaks.</summary>
    public class LwMsUtilities
    {
        private const double IsotopeSpacing = 1.0033548;
        /// <summary>
        /// Used only by PeaksAround, as the base settings for finding peaks near a cluster.
        /// </summary>
        private readonly IFindPeaksParameters m_parameters;

        public LwMsUtilities(IFindPeaksParameters parameters)
        {
            m_parameters = parameters;
        }

        /// <summary>The peak nearest to an m/z (null for an empty list).</summary>
        public static ILwMsPeak ClosestExistingPeak(ILwMsPeakList peaks, double mz)
        {
            ILwMsPeak best = null;
            if (peaks == null)
            {
                return null;
            }
            // The strict comparison keeps the earlier peak when two are equally near; an empty
            // list gives null.
            foreach (ILwMsPeak peak in peaks)
            {
                if (best == null || Math.Abs(peak.CenterX - mz) < Math.Abs(best.CenterX - mz))
                {
                    best = peak;
                }
            }
            return best;
        }

        /// <summary>The program's peak list of light-weight MS peaks.</summary>
        public static IMsPeakList ConvertLwPeakList(ILwMsPeakList peaks)
        {
            List<IUnitsAndPrecision> units = new List<IUnitsAndPrecision>();
            units.Add(new DvTypeAndUnits(DataValueType.MassToChargeRatio, DataUnit.Mz));
            units.Add(new DvTypeAndUnits(DataValueType.AbsoluteAbundance, DataUnit.Counts));
            MsPeakList<MsPeak> list = new MsPeakList<MsPeak>(units);
            if (peaks == null)
            {
                return list;
            }
            foreach (ILwMsPeak lw in peaks)
            {
                MsPeak peak = new MsPeak(units);
                peak.CenterX = lw.CenterX;
                peak.Height = lw.Height;
                peak.MaxY = lw.ApexY;
                // Area is copied only when the light-weight peak holds one, which the finder sets
                // only for profile data.
                if (lw.HasValue(LwPeakAttribute.Area))
                {
                    peak.Area = lw.Area;
                }
                peak.StartIndex = lw.StartIndex;
                peak.EndIndex = lw.EndIndex;
                // Charge is copied only when positive, and ion species only when non-empty, so
                // unset values leave the program peak's defaults.
                if (lw.Z > 0)
                {
                    peak.ChargeState = lw.Z;
                }
                peak.IsotopeCluster = lw.ClusterId;
                if (!string.IsNullOrEmpty(lw.IonSpecies))
                {
                    peak.IonSpecies = lw.IonSpecies;
                }
                // The saturation flag is set from the Saturated bit alone; other warning bits are
                // ignored.
                peak.SaturationWarning = (lw.Warning & LwPeakWarning.Saturated) != 0;
                list.Add(peak);
            }
            return list;
        }

        private ILwMsPeakList PeaksAround(IBDASpecData spectrum, double min, double max)
        {
            // Works on a copy, so the stored parameters are never changed by the overrides below.
            LwMsPeakFinderParameters p = m_parameters is LwMsPeakFinderParameters
                ? ((LwMsPeakFinderParameters)m_parameters).Clone() : new LwMsPeakFinderParameters();
            // Grouping is off and all height and count filters are cleared so that small isotope
            // peaks in the window survive; only the X range is applied.
            p.DoIsotopeGrouping = false;
            p.LimitPeakXRange = true;
            p.MinPeakX = min;
            p.MaxPeakX = max;
            p.PeakFilters.Clear();
            return new LwMsPeakFinder().FindMsPeaks(p, spectrum);
        }

        private static int ChargeOf(string ionSpecies)
        {
            try
            {
                // The charge is the absolute electron count of the parsed species, at least 1; a
                // count of -2 gives 2, a count of 0 gives 1, and a species that fails to parse
                // also gives 1.
                return Math.Max(1, Math.Abs(SpeciesDefinition.Parse(ionSpecies).ElectronCount));
            }
            catch (Exception)
            {
                return 1;
            }
        }

        private static ILwMsPeak Nearest(ILwMsPeakList peaks, double mz, double tolerance, List<ILwMsPeak> taken)
        {
            ILwMsPeak best = null;
            foreach (ILwMsPeak peak in peaks)
            {
                double d = Math.Abs(peak.CenterX - mz);
                // The tolerance bound is inclusive, and peaks already taken are skipped so one
                // observed peak never fills two positions in a cluster.
                if (d <= tolerance && !taken.Contains(peak) && (best == null || d < Math.Abs(best.CenterX - mz)))
                {
                    best = peak;
                }
            }
            return best;
        }

        private static LwMsPeakList Cluster(List<ILwMsPeak> members, int z, string ionSpecies)
        {
            LwMsPeakList cluster = new LwMsPeakList();
            foreach (ILwMsPeak peak in members)
            {
                // The observed peaks are changed in place; they come from the fresh list
                // PeaksAround made, so the caller's own peaks are not touched. Every member gets
                // cluster id 1 and the same charge and species.
                peak.Z = (short)z;
                peak.ClusterId = 1;
                peak.IonSpecies = ionSpecies;
                cluster.Add(peak);
            }
            cluster.Sort(LwPeakAttribute.CenterX, SortDirection.Ascending);
            return cluster;
        }

        /// <summary>
        /// The observed peaks of the isotope cluster the formula predicts for the species, the
        /// pattern moved so that its most abundant peak sits on the key peak: each predicted
        /// isotope takes the nearest observed peak within 20 ppm (at least 0.005 m/z).
        /// </summary>
        public ILwMsPeakList GetClusterForFormula(IBDASpecData spectrum, double keyMz, double keyHeight, string ionSpecies, string neutralFormula)
        {
            IsotopePattern pattern = MSCalculator.CalculateIsotopePattern(neutralFormula, SpeciesDefinition.Parse(ionSpecies));
            SpectralPeak[] predicted = pattern.Peaks;
            if (predicted == null || predicted.Length == 0)
            {
                return new LwMsPeakList();
            }
            // The most abundant predicted peak is the anchor; on equal heights the first one wins.
            SpectralPeak basePeak = predicted[0];
            foreach (SpectralPeak peak in predicted)
            {
                if (peak.Height > basePeak.Height)
                {
                    basePeak = peak;
                }
            }
            // Every predicted position is moved by this offset, so the base peak lands exactly on
            // the key m/z.
            double offset = keyMz - basePeak.CentroidMZ;
            // Peaks are searched from the first to the last predicted position, shifted, with 1.0
            // m/z added on each side.
            ILwMsPeakList observed = PeaksAround(spectrum, predicted[0].CentroidMZ + offset - 1.0, predicted[predicted.Length - 1].CentroidMZ + offset + 1.0);
            List<ILwMsPeak> members = new List<ILwMsPeak>();
            foreach (SpectralPeak peak in predicted)
            {
                double mz = peak.CentroidMZ + offset;
                // The tolerance is 20 ppm of the position but never below 0.005 m/z: at 500 m/z it
                // is 0.01, at 200 m/z 20 ppm would be 0.004 so 0.005 is used, the two meeting at
                // 250 m/z. Predicted isotopes with no match are left out, so the cluster can have
                // gaps.
                ILwMsPeak match = Nearest(observed, mz, Math.Max(0.005, mz * 20e-6), members);
                if (match != null)
                {
                    members.Add(match);
                }
            }
            return Cluster(members, ChargeOf(ionSpecies), ionSpecies);
        }

        /// <summary>
        /// The observed isotope cluster around the key peak for a species of known charge: peaks
        /// spaced by the carbon-13 difference over the charge, walking down and up from the key
        /// peak while peaks are found (within 20 ppm, at least 0.005 m/z).
        /// </summary>
        public ILwMsPeakList GetClusterForMass(IBDASpecData spectrum, double keyMz, double keyHeight, string ionSpecies, double neutralMass)
        {
            int z = ChargeOf(ionSpecies);
            // The spacing shrinks with charge; a charge of 2 gives about 0.5017 m/z between
            // neighbouring isotopes.
            double step = IsotopeSpacing / z;
            // The window reaches five steps below and ten above the key, plus 0.5 m/z on each
            // side; it, not the loop count, bounds how far down the walk can go.
            ILwMsPeakList observed = PeaksAround(spectrum, keyMz - 5 * step - 0.5, keyMz + 10 * step + 0.5);
            List<ILwMsPeak> members = new List<ILwMsPeak>();
            ILwMsPeak key = Nearest(observed, keyMz, Math.Max(0.005, keyMz * 20e-6), members);
            // Without an observed peak at the key position no cluster is built.
            if (key == null)
            {
                return new LwMsPeakList();
            }
            members.Add(key);
            // Walks down first, then up, each direction starting again from the key peak's
            // observed center.
            foreach (int direction in new int[] { -1, 1 })
            {
                double mz = key.CenterX;
                for (int k = 0; k < 10; k++)
                {
                    mz += direction * step;
                    ILwMsPeak next = Nearest(observed, mz, Math.Max(0.005, mz * 20e-6), members);
                    if (next == null)
                    {
                        // The walk in a direction stops at the first missing isotope, so peaks
                        // beyond a gap are not included.
                        break;
                    }
                    members.Add(next);
                    // The next expected position is measured from the peak just found rather than
                    // from the key, so small spacing errors do not add up over many steps.
                    mz = next.CenterX;
                }
            }
            return Cluster(members, z, ionSpecies);
        }
    }
    #endregion
}
