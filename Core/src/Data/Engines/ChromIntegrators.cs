/*
 * Holds each integrator's parameter sets in typed slots and runs the shared chromatogram
 * peak-finding path over them. A parameters object exposes its slots through Sets and accepts
 * incoming sets through Store. An integrator reads those slots into ChromDetectorSettings through
 * its own Settings override. ChromIntegratorBase then detects peaks on the chromatogram in
 * standard units, converts them to peak objects, keeps those inside the time ranges and the peak
 * filter, and records the run in the chromatogram's processing history. The manual path builds one
 * peak from two baseline points and swaps it in for the peaks whose apex it covers.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The common part of the parameters of the program's own integrators.</summary>
    [Serializable]
    public abstract class FindPeaksParametersBase : IFindPeaksParameters
    {
        /// <summary>The sets held, in order (null entries for sets not given).</summary>
        protected abstract IParameterSet[] Sets { get; }

        /// <summary>Stores a set given through ParameterSets; false when this kind of set is not held.</summary>
        protected abstract bool Store(IParameterSet pset);

        /// <summary>
        /// Walks Sets in slot order and returns the first non-null set that is an instance of
        /// desiredType, so a base interface or base class also matches. Returns null when no slot
        /// matches.
        /// </summary>
        public IParameterSet ParameterSetByType(Type desiredType)
        {
            foreach (IParameterSet pset in Sets)
            {
                // Null slots are skipped, so a missing set never matches any type.
                if (pset != null && desiredType.IsInstanceOfType(pset))
                {
                    return pset;
                }
            }
            return null;
        }

        /// <summary>
        /// Reading builds a new list from Sets on each call, null slots included, so changing the
        /// returned list does not change this object.
        /// </summary>
        public List<IParameterSet> ParameterSets
        {
            get { return new List<IParameterSet>(Sets); }
            // Assigning does not clear slots that the incoming list leaves out; they keep their
            // earlier sets.
            set
            {
                foreach (IParameterSet pset in value)
                {
                    // Null entries are ignored. A set that Store refuses throws here, and the sets
                    // before it in the list stay stored.
                    if (pset != null && !Store(pset))
                    {
                        throw new ArgumentException("Unexpected type of ParameterSet: " + pset.GetType());
                    }
                }
            }
        }

        /// <summary>
        /// One slot shared by every parameters class; CoreAgileParameters and
        /// GenieFindPeaksParameters also reach it through their Filter alias.
        /// </summary>
        public IPSetPeakFilter PeakFilterParameters { get; set; }

        /// <summary>
        /// FindPeaks reads this slot only when UseRanges is true.
        /// </summary>
        public IPSetRangeCollection TimeRangeRestrictions { get; set; }

        /// <summary>The user's peak (manual integration), when given.</summary>
        public IPSetManualIntegration ManualPeakParameters { get; set; }
    }

    /// <summary>Parameters of the MS/MS chromatogram integrators.</summary>
    [Serializable]
    public class FindPeaksMsMsChromParameters : FindPeaksParametersBase
    {
        /// <summary>
        /// Typed loosely as IParameterSet. Store fills it only with an IPSetPeakFind, and each
        /// integrator's Settings casts or key-reads it in its own way.
        /// </summary>
        public IParameterSet PeakFinderParameters { get; set; }

        protected override IParameterSet[] Sets
        {
            // The slot order decides which set ParameterSetByType returns when more than one would
            // match.
            get { return new IParameterSet[] { PeakFinderParameters, PeakFilterParameters, TimeRangeRestrictions }; }
        }

        /// <summary>
        /// The checks run in order, so a set implementing more than one of these interfaces goes
        /// only to the first matching slot. Manual integration sets are not accepted here.
        /// </summary>
        protected override bool Store(IParameterSet pset)
        {
            if (pset is IPSetPeakFilter)
            {
                PeakFilterParameters = (IPSetPeakFilter)pset;
            }
            else if (pset is IPSetRangeCollection)
            {
                TimeRangeRestrictions = (IPSetRangeCollection)pset;
            }
            else if (pset is IPSetPeakFind)
            {
                PeakFinderParameters = pset;
            }
            else
            {
                // Makes the ParameterSets setter throw for this set.
                return false;
            }
            return true;
        }
    }

    /// <summary>Parameters of the general (RTE) integrator.</summary>
    [Serializable]
    public class FindPeaksGeneralChromParameters : FindPeaksMsMsChromParameters
    {
    }

    /// <summary>Parameters of a manual peak of the general (RTE) integrator.</summary>
    [Serializable]
    public class FindPeaksManualGeneralChromParameters : FindPeaksGeneralChromParameters
    {
        protected override IParameterSet[] Sets
        {
            // Same slots as the base, plus the manual peak slot at the end, so ParameterSetByType
            // and ParameterSets also return the manual set.
            get { return new IParameterSet[] { PeakFinderParameters, PeakFilterParameters, TimeRangeRestrictions, ManualPeakParameters }; }
        }
    }

    /// <summary>Parameters of the Agile integrator.</summary>
    public interface ICoreAgileFindPeaksParameters : IFindPeaksParameters
    {
        /// <summary>
        /// Implemented by CoreAgileParameters; CoreAgileIntegratorWrapper.Settings reads this
        /// property through the interface.
        /// </summary>
        IPSetCoreAgile AgileIntegratorSettings { get; set; }

        IPSetPeakFilter Filter { get; set; }

        IPSetRangeCollection TimeRangeRestrictions { get; set; }
    }

    /// <summary>Parameters of the Agile integrator.</summary>
    [Serializable]
    public class CoreAgileParameters : FindPeaksParametersBase, ICoreAgileFindPeaksParameters
    {
        public IPSetCoreAgile AgileIntegratorSettings { get; set; }

        /// <summary>
        /// Alias of PeakFilterParameters: both names read and write one slot, so FindPeaks sees a
        /// filter set through either of them.
        /// </summary>
        public IPSetPeakFilter Filter
        {
            get { return PeakFilterParameters; }
            set { PeakFilterParameters = value; }
        }

        /// <summary>
        /// Unlike the MS/MS classes, this list always includes the manual peak slot, because Store
        /// below accepts manual integration sets.
        /// </summary>
        protected override IParameterSet[] Sets
        {
            get { return new IParameterSet[] { AgileIntegratorSettings, PeakFilterParameters, TimeRangeRestrictions, ManualPeakParameters }; }
        }

        /// <summary>
        /// The checks run in order, so a set implementing several interfaces lands in the first
        /// matching slot only.
        /// </summary>
        protected override bool Store(IParameterSet pset)
        {
            if (pset is IPSetCoreAgile)
            {
                AgileIntegratorSettings = (IPSetCoreAgile)pset;
            }
            else if (pset is IPSetPeakFilter)
            {
                PeakFilterParameters = (IPSetPeakFilter)pset;
            }
            else if (pset is IPSetRangeCollection)
            {
                TimeRangeRestrictions = (IPSetRangeCollection)pset;
            }
            else if (pset is IPSetManualIntegration)
            {
                ManualPeakParameters = (IPSetManualIntegration)pset;
            }
            else
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>Parameters of a manual peak of the Agile integrator.</summary>
    [Serializable]
    public class FindPeaksManualAgileParameters : CoreAgileParameters
    {
        /// <summary>
        /// Alias of AgileIntegratorSettings, giving the manual class the same property name the
        /// general classes use.
        /// </summary>
        public IPSetCoreAgile PeakFinderParameters
        {
            get { return AgileIntegratorSettings; }
            set { AgileIntegratorSettings = value; }
        }
    }

    /// <summary>Parameters of the layered (Genie) integrator.</summary>
    public interface IGenieFindPeaksParameters : IFindPeaksParameters
    {
        IPSetGenieIntegrator Parameters { get; set; }

        IPSetPeakFilter Filter { get; set; }

        IPSetRangeCollection TimeRangeRestrictions { get; set; }
    }

    /// <summary>Parameters of the layered (Genie) integrator.</summary>
    [Serializable]
    public class GenieFindPeaksParameters : FindPeaksParametersBase, IGenieFindPeaksParameters
    {
        /// <summary>
        /// GenieFindPeaks.Settings reads this through IGenieFindPeaksParameters.
        /// </summary>
        public IPSetGenieIntegrator Parameters { get; set; }

        /// <summary>
        /// Alias of PeakFilterParameters, the slot FindPeaks passes to the peak filter.
        /// </summary>
        public IPSetPeakFilter Filter
        {
            get { return PeakFilterParameters; }
            set { PeakFilterParameters = value; }
        }

        /// <summary>
        /// No manual slot is listed, and Store does not accept a manual set either.
        /// </summary>
        protected override IParameterSet[] Sets
        {
            get { return new IParameterSet[] { Parameters, PeakFilterParameters, TimeRangeRestrictions }; }
        }

        /// <summary>
        /// The checks run in order: a set implementing more than one interface goes only to the
        /// first matching slot.
        /// </summary>
        protected override bool Store(IParameterSet pset)
        {
            if (pset is IPSetGenieIntegrator)
            {
                Parameters = (IPSetGenieIntegrator)pset;
            }
            else if (pset is IPSetPeakFilter)
            {
                PeakFilterParameters = (IPSetPeakFilter)pset;
            }
            else if (pset is IPSetRangeCollection)
            {
                TimeRangeRestrictions = (IPSetRangeCollection)pset;
            }
            else
            {
                // Makes the ParameterSets setter throw for this set.
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The common part of the program's own chromatogram integrators (all but the ChemStation
    /// one): the peaks of ChromPeakDetector with the integrator's settings, kept within the time
    /// ranges and the peak filter, recorded in the processing history; manual peaks between
    /// two baseline points.
    /// </summary>
    public abstract class ChromIntegratorBase : FindPeaksChromBase, IFindPeaks
    {
        /// <summary>
        /// Author string written into each processing history record by Record.
        /// </summary>
        private const string Author = "Agilent Technologies, Inc.";

        protected ChromIntegratorBase()
            : base(DataUnit.DateTime, 0.0)
        {
        }

        /// <summary>The name the processing history records for the integrator.</summary>
        protected abstract string VariationName { get; }

        /// <summary>The detector settings the integrator's parameters give.</summary>
        protected abstract ChromDetectorSettings Settings(IFindPeaksParameters parameters);

        /// <summary>
        /// Widens the store's float Y values into a new double array for the detector. The store
        /// itself is not changed.
        /// </summary>
        private static double[] Y(IFXArrayStore store)
        {
            float[] y = store.GetYArray();
            double[] d = new double[y.Length];
            for (int i = 0; i < y.Length; i++)
            {
                d[i] = y[i];
            }
            return d;
        }

        /// <summary>
        /// MS chromatograms get a list of MsChromPeak so each peak can carry a base peak m/z; every
        /// other chromatogram gets ChromPeak.
        /// </summary>
        private IPeakList NewList(IFXData chrom)
        {
            if (chrom is MSChromatogram)
            {
                return new ChromPeakList<MsChromPeak>();
            }
            return new ChromPeakList<ChromPeak>();
        }

        /// <summary>
        /// Must choose the same peak type as NewList so that the peak fits the list it is added to.
        /// </summary>
        private static IChromPeak NewPeak(IFXData chrom)
        {
            return chrom is MSChromatogram ? (IChromPeak)new MsChromPeak() : new ChromPeak();
        }

        /// <summary>
        /// Copies the detector's values onto a new peak of the type matching the chromatogram. The
        /// apex height comes from the chromatogram passed in, so ApexIndex must index that same
        /// chromatogram's store.
        /// </summary>
        private static IChromPeak ToPeak(IFXData chrom, DetectedPeak detected)
        {
            IChromPeak peak = NewPeak(chrom);
            peak.CenterX = detected.ApexX;
            peak.Height = detected.Height;
            peak.Area = detected.Area;
            peak.StartX = detected.StartX;
            peak.EndX = detected.EndX;
            peak.StartY = detected.StartY;
            peak.EndY = detected.EndY;
            peak.Width = detected.Width;
            peak.StartIndex = detected.StartIndex;
            peak.EndIndex = detected.EndIndex;
            peak.ValidIndices = true;
            // The Y value at the apex point, read from the chromatogram rather than from the
            // detector's result.
            peak.MaxY = chrom.XYStore.GetY(detected.ApexIndex);
            // Baseline as [intercept, slope]: the baseline Y at the peak start and the rise per X
            // unit across the peak. For example, a baseline going from 100 at X 2.0 to 130 at X
            // 2.5 gives [100, 60]. A zero-width peak gets slope 0, which avoids dividing by zero.
            peak.BaselineCoefficients = new double[] { detected.BaseStartY,
                detected.EndX == detected.StartX ? 0.0 : (detected.BaseEndY - detected.BaseStartY) / (detected.EndX - detected.StartX) };
            // A valley on either side marks the peak as unresolved; a peak with neither is a
            // baseline-to-baseline peak.
            peak.PeakType = detected.ValleyStart || detected.ValleyEnd ? PeakFlags.UnResolved : PeakFlags.Baseline;
            ChromPeak chromPeak = peak as ChromPeak;
            if (chromPeak != null)
            {
                // Start and end flags follow the valleys one by one: a drop line where the peak
                // meets a neighbour, a detected edge otherwise.
                chromPeak.StartFlags = detected.ValleyStart ? StartEndFlags.DropLine : StartEndFlags.PeakDetected;
                chromPeak.EndFlags = detected.ValleyEnd ? StartEndFlags.DropLine : StartEndFlags.PeakDetected;
                chromPeak.InitialWidthInMinutes = detected.Width;
            }
            IMsChromPeak msPeak = peak as IMsChromPeak;
            if (msPeak != null)
            {
                IAcqMetaData meta = chrom.AcquisitionMetaData;
                // Looks up the scan closest to the apex time. A negative index means there is no
                // scan, and BasePeakMz is then left unset.
                int scan = meta.GetClosestIndexAtRT(detected.ApexX);
                if (scan >= 0)
                {
                    msPeak.BasePeakMz = meta.GetBPM(scan);
                }
            }
            return peak;
        }

        /// <summary>
        /// Adds a processing history entry under the given algorithm name and this integrator's
        /// VariationName. The chromatogram is passed as both the single input and the output.
        /// </summary>
        private void Record(IFXData chrom, string name, IFindPeaksParameters parameters)
        {
            List<IParameterSet> psets = new List<IParameterSet>();
            if (parameters != null)
            {
                foreach (IParameterSet pset in parameters.ParameterSets)
                {
                    // Null slots from the parameters' Sets are dropped, so the history lists only
                    // the sets that were given.
                    if (pset != null)
                    {
                        psets.Add(pset);
                    }
                }
            }
            List<IFXData> inputs = new List<IFXData>();
            inputs.Add(chrom);
            XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo(name, VariationName, "1.0.0.0", Author, psets), inputs, chrom);
        }

        /// <summary>
        /// Peaks are found on the chromatogram in standard units. Parameters that are not a
        /// FindPeaksParametersBase give no time ranges and no peak filter, and each Settings
        /// override turns them into detector defaults. The caller's peakList is replaced only after
        /// every step has finished.
        /// </summary>
        public void FindPeaks(IFXData data, IFindPeaksParameters parameters, ref IPeakList peakList)
        {
            // Only chromatograms are accepted; any other data throws before any state is set.
            if (!(data is IChromatogram))
            {
                throw new ArgumentException(BaseUtilities.GetResourceString("Input_Is_Not_Chromatogram"));
            }
            FindPeaksParametersBase common = parameters as FindPeaksParametersBase;
            // Keep this order: the standard-unit chromatogram and range limits are read below only
            // after the app-unit values have been assigned here.
            Chrom_AppUnits = data;
            IPSetRangeCollection ranges = common == null ? null : common.TimeRangeRestrictions;
            // Ranges are assigned only when they exist and are switched on. Otherwise the ranges
            // from any earlier call on this instance stay assigned, but they are not applied,
            // because limits below is null.
            if (ranges != null && ranges.UseRanges)
            {
                RtRangeLimits_AppUnits = ranges.Ranges;
            }
            IFXData std = Chrom_StandardUnits;
            IFXArrayStore store = (IFXArrayStore)std.XYStore;
            // Each integrator maps its own parameter sets to detector settings. Only the area
            // factor is then set to the same value for all of them.
            ChromDetectorSettings settings = Settings(parameters);
            settings.AreaFactor = 60.0;
            List<DetectedPeak> detected = ChromPeakDetector.Detect(store.GetXArray(), Y(store), settings);
            IPeakList list = NewList(data);
            // An empty range collection filters nothing, because the loop below also requires
            // Count > 0.
            RangeCollection limits = ranges != null && ranges.UseRanges ? RtRangeLimits_StdUnits : null;
            foreach (DetectedPeak peak in detected)
            {
                if (limits != null && limits.Count > 0)
                {
                    bool inside = false;
                    for (int i = 0; i < limits.Count; i++)
                    {
                        // A peak is kept when its apex lies inside any one of the ranges, ends
                        // included. For ranges 1–2 and 5–6, an apex at 2.0 is kept and one at 3.0
                        // is dropped.
                        inside |= peak.ApexX >= limits[i].Min && peak.ApexX <= limits[i].Max;
                    }
                    if (!inside)
                    {
                        continue;
                    }
                }
                // Converted from the standard-unit chromatogram, whose store the detected indices
                // refer to.
                list.Add(ToPeak(std, peak));
            }
            // The peak filter runs after the time-range cut, so it sees only the peaks inside the
            // ranges. A null filter set is passed on as null.
            FilterAndPostProcessPeakList(ref list, common == null ? null : common.PeakFilterParameters);
            // The history is written to the chromatogram as it was passed in, not to its
            // standard-unit form.
            Record(data, "Integrate", parameters);
            peakList = list;
        }

        /// <summary>
        /// Always true: ManualPeak and FindManualPeak are implemented by every integrator derived
        /// from this class.
        /// </summary>
        public bool SupportsManualPeakFinding
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the added peak looked up by its key, or null when no peak was made or the list
        /// ended up null. Data that is not an IChromatogram fails at the cast.
        /// </summary>
        public IPeak ManualPeak(IFXData data, IFindPeaksParameters parameters, ref IPeakList peakList)
        {
            int key = -1;
            FindManualPeak((IChromatogram)data, parameters, ref peakList, ref key);
            return peakList == null || key < 0 ? null : peakList.PeakWithID(key);
        }

        /// <summary>
        /// Adds the peak between the manual integration's baseline points; peaks whose apex lies
        /// in its range are replaced. Returns the keys of the replaced peaks and the new one;
        /// newlyAddedPeakKey is the new peak's key (-1 when none).
        /// </summary>
        public int[] FindManualPeak(IChromatogram chromatogram, IFindPeaksParameters parameters, ref IPeakList peakList, ref int newlyAddedPeakKey)
        {
            // Only FindPeaksParametersBase objects can carry a manual set. Any other parameters,
            // or a missing set, throw before the list is touched.
            FindPeaksParametersBase common = parameters as FindPeaksParametersBase;
            IPSetManualIntegration manual = common == null ? null : common.ManualPeakParameters;
            if (manual == null)
            {
                throw new ArgumentException("Manual integration needs the baseline points (IPSetManualIntegration).");
            }
            // Reset first, so every early return below leaves the key at -1.
            newlyAddedPeakKey = -1;
            IFXArrayStore store = (IFXArrayStore)chromatogram.XYStore;
            // The detector works on the chromatogram in its own units. The factor passed is 1.0
            // when X is in seconds and 60.0 otherwise, the same 60.0 that FindPeaks sets as
            // AreaFactor.
            DetectedPeak detected = ChromPeakDetector.Manual(store.GetXArray(), Y(store), manual.Baseline1X, manual.Baseline1Y,
                manual.Baseline2X, manual.Baseline2Y, chromatogram.XYStore.DataUnits.XUnit == DataUnit.Seconds ? 1.0 : 60.0);
            // No peak between the baseline points: an empty key array is returned and the list and
            // history stay unchanged.
            if (detected == null)
            {
                return new int[0];
            }
            // A peak that does not rise above its baseline is refused only when the manual set
            // asks for the check. Otherwise it is added as it is.
            if (manual.TestForBadBaselines && detected.Height <= 0)
            {
                throw new ArgumentException("The baseline lies above the signal.");
            }
            // A caller without a list gets a new one of the type matching the chromatogram.
            if (peakList == null)
            {
                peakList = NewList(chromatogram);
            }
            List<int> modified = new List<int>();
            // Walks backwards so that RemoveAt does not shift peaks that have not been visited
            // yet.
            for (int i = peakList.Count - 1; i >= 0; i--)
            {
                IPeak old = peakList[i];
                // Peaks are replaced by apex position only, ends included: a peak whose apex lies
                // outside the new start–end span stays, even if its edges overlap the new peak.
                if (old.CenterX >= detected.StartX && old.CenterX <= detected.EndX)
                {
                    modified.Add(old.ID);
                    peakList.RemoveAt(i);
                }
            }
            IChromPeak peak = ToPeak(chromatogram, detected);
            // Overrides the baseline or unresolved type that ToPeak gave, so the manual peak
            // carries no automatic peak type.
            peak.PeakType = PeakFlags.None;
            peakList.Add(peak);
            // Only the two known list types are re-sorted by apex X. Any other IPeakList keeps the
            // new peak at its end.
            PeakListBase<ChromPeak> chromList = peakList as PeakListBase<ChromPeak>;
            if (chromList != null)
            {
                chromList.SortByCenterX();
            }
            PeakListBase<MsChromPeak> msList = peakList as PeakListBase<MsChromPeak>;
            if (msList != null)
            {
                msList.SortByCenterX();
            }
            // The returned array holds the keys of the removed peaks first, in reverse list order,
            // and the new peak's key last.
            newlyAddedPeakKey = peak.ID;
            modified.Add(peak.ID);
            Record(chromatogram, "Manual Integrate", parameters);
            return modified.ToArray();
        }
    }

    /// <summary>The general chromatogram integrator (RTE): thresholds from its settings' start threshold.</summary>
    public class FindPeaksGeneralChrom : ChromIntegratorBase
    {
        protected override string VariationName
        {
            get { return "RTE"; }
        }

        /// <summary>
        /// Reads the RTE set by key, since PeakFinderParameters is only typed as IParameterSet. A
        /// missing key, or a value of another parameter type, leaves the detector default.
        /// </summary>
        protected override ChromDetectorSettings Settings(IFindPeaksParameters parameters)
        {
            ChromDetectorSettings settings = new ChromDetectorSettings();
            FindPeaksMsMsChromParameters p = parameters as FindPeaksMsMsChromParameters;
            IParameterSet rte = p == null ? null : p.PeakFinderParameters;
            // StartThreshold becomes the detector's relative threshold as it stands, with no
            // scaling.
            IDoubleParameter threshold = rte != null && rte.ContainsKey("StartThreshold") ? rte["StartThreshold"] as IDoubleParameter : null;
            if (threshold != null)
            {
                settings.RelativeThreshold = threshold.Value;
            }
            IBoolParameter smoothing = rte != null && rte.ContainsKey("Smoothing") ? rte["Smoothing"] as IBoolParameter : null;
            if (smoothing != null && smoothing.Value)
            {
                // Smoothing is only on or off here; when on, the window is always 5 points.
                settings.SmoothingPoints = 5;
            }
            return settings;
        }
    }

    /// <summary>The Agile integrator: relative threshold, smoothing width and time segments of its settings.</summary>
    public class CoreAgileIntegratorWrapper : ChromIntegratorBase
    {
        /// <summary>
        /// Chooses the history name and whether shoulders are separated.
        /// </summary>
        private readonly AgileIntegratorVersion m_version;

        public CoreAgileIntegratorWrapper(AgileIntegratorVersion version)
        {
            m_version = version;
        }

        protected override string VariationName
        {
            get { return m_version == AgileIntegratorVersion.CoreAgileIntegrator2 ? "Agile2" : "Agile"; }
        }

        protected override ChromDetectorSettings Settings(IFindPeaksParameters parameters)
        {
            ChromDetectorSettings settings = new ChromDetectorSettings();
            ICoreAgileFindPeaksParameters p = parameters as ICoreAgileFindPeaksParameters;
            IPSetCoreAgile agile = p == null ? null : p.AgileIntegratorSettings;
            if (agile != null)
            {
                settings.RelativeThreshold = agile.PeakThreshold;
                // The smoothing width is truncated to a whole number of points, so 4.9 becomes 4.
                settings.SmoothingPoints = (int)agile.SmoothFunctionWidth;
                // Null when fewer than two start times are given, which leaves the detector
                // without segments.
                settings.Segments = SegmentRanges(agile.TimeSegments);
            }
            // The second version also separates shoulders.
            settings.Shoulders = m_version == AgileIntegratorVersion.CoreAgileIntegrator2;
            // Shoulders are set from the version even when no Agile set was given.
            return settings;
        }

        /// <summary>The segments between successive start times (the last one open-ended); null for none.</summary>
        private static RangeCollection SegmentRanges(ICoreList<double> starts)
        {
            // A single start time would make only one open-ended segment, so it is treated the
            // same as none.
            if (starts == null || starts.Count < 2)
            {
                return null;
            }
            // Copied before sorting, so the caller's list keeps its order.
            List<double> sorted = new List<double>(starts);
            sorted.Sort();
            RangeCollection ranges = new RangeCollection();
            for (int i = 0; i < sorted.Count; i++)
            {
                // Each segment ends just below the next start time, so a boundary time belongs
                // only to the later segment. For example, starts 5, 1 and 3 give [1, 3−1e-9], [3,
                // 5−1e-9] and [5, MaxValue]. Repeated start times give a segment that ends just
                // below where it begins.
                double end = i + 1 < sorted.Count ? sorted[i + 1] - 1e-9 : double.MaxValue;
                ranges.Add(new MinMaxRange(sorted[i], end));
            }
            return ranges;
        }
    }

    /// <summary>The layered (Genie) integrator: threshold, peak width, area reject and shoulders of its settings.</summary>
    public class GenieFindPeaks : ChromIntegratorBase
    {
        protected override string VariationName
        {
            get { return "Layered"; }
        }

        /// <summary>
        /// Without a Genie set the detector keeps all its defaults. With one, its initial values
        /// are copied as they stand.
        /// </summary>
        protected override ChromDetectorSettings Settings(IFindPeaksParameters parameters)
        {
            ChromDetectorSettings settings = new ChromDetectorSettings();
            IGenieFindPeaksParameters p = parameters as IGenieFindPeaksParameters;
            IPSetGenieIntegrator genie = p == null ? null : p.Parameters;
            if (genie != null)
            {
                // An absolute threshold, where the RTE and Agile integrators set a relative one.
                settings.AbsoluteThreshold = genie.InitialThreshold;
                settings.PeakWidth = genie.InitialPeakWidth;
                settings.AreaReject = genie.InitialAreaReject;
                settings.Shoulders = genie.InitialEnableShoulders;
            }
            return settings;
        }
    }

    /// <summary>The MS/MS chromatogram integrators: flat or curved (straight-line) baselines.</summary>
    public abstract class MsMsIntegratorBase : ChromIntegratorBase
    {
        /// <summary>
        /// The only setting, besides the history name, in which the MS/MS variants below differ.
        /// </summary>
        protected abstract bool Flat { get; }

        protected override ChromDetectorSettings Settings(IFindPeaksParameters parameters)
        {
            ChromDetectorSettings settings = new ChromDetectorSettings();
            // Set before the parameters are read, so it applies even when no MS/MS set was given.
            settings.FlatBaseline = Flat;
            FindPeaksMsMsChromParameters p = parameters as FindPeaksMsMsChromParameters;
            // PeakFinderParameters must hold a PSetMsMsIntegrator. Any other set leaves the width
            // and threshold at their detector defaults.
            PSetMsMsIntegrator msms = p == null ? null : p.PeakFinderParameters as PSetMsMsIntegrator;
            if (msms != null)
            {
                settings.PeakWidth = msms.PeakWidth;
                settings.AbsoluteThreshold = msms.Threshold;
            }
            return settings;
        }
    }

    /// <summary>The original MS/MS integrator (straight baselines).</summary>
    public class OriginalMsMsInt : MsMsIntegratorBase
    {
        /// <summary>
        /// Not flat, like the curved LC, GC and playground variants; only VariationName tells these
        /// four apart in the history.
        /// </summary>
        protected override bool Flat
        {
            get { return false; }
        }

        protected override string VariationName
        {
            get { return "OriginalMsMs"; }
        }
    }

    /// <summary>The LC MS/MS integrator with flat baselines.</summary>
    public class LcMsMsIntFlatBase : MsMsIntegratorBase
    {
        /// <summary>
        /// Flat, like the GC flat variant; the two differ only in VariationName.
        /// </summary>
        protected override bool Flat
        {
            get { return true; }
        }

        protected override string VariationName
        {
            get { return "LcMsMsFlat"; }
        }
    }

    /// <summary>The GC MS/MS integrator with flat baselines.</summary>
    public class GcMsIntFlatBase : MsMsIntegratorBase
    {
        /// <summary>
        /// Same detector settings as LcMsMsIntFlatBase; only the history name differs.
        /// </summary>
        protected override bool Flat
        {
            get { return true; }
        }

        protected override string VariationName
        {
            get { return "GcMsFlat"; }
        }
    }

    /// <summary>The LC MS/MS integrator with baselines following the signal.</summary>
    public class LcMsMsIntCurvedBase : MsMsIntegratorBase
    {
        /// <summary>
        /// Same detector settings as OriginalMsMsInt, GcMsIntCurvedBase and MsMsIntPlayground.
        /// </summary>
        protected override bool Flat
        {
            get { return false; }
        }

        protected override string VariationName
        {
            get { return "LcMsMs"; }
        }
    }

    /// <summary>The GC MS/MS integrator with baselines following the signal.</summary>
    public class GcMsIntCurvedBase : MsMsIntegratorBase
    {
        /// <summary>
        /// Not flat; identical to the LC curved variant except for VariationName.
        /// </summary>
        protected override bool Flat
        {
            get { return false; }
        }

        protected override string VariationName
        {
            get { return "GcMs"; }
        }
    }

    /// <summary>The MS/MS integrator of the NIST setting.</summary>
    public class MsMsIntPlayground : MsMsIntegratorBase
    {
        /// <summary>
        /// Not flat; the history name is the only thing separating it from the other non-flat MS/MS
        /// variants.
        /// </summary>
        protected override bool Flat
        {
            get { return false; }
        }

        protected override string VariationName
        {
            get { return "NIST"; }
        }
    }
}
