/*
 * Declares the contracts through which the program reads mass spectrometry and other detector
 * data, and implements them over a DataFolder. A caller fills a chromatogram filter, a spectrum
 * filter or a peak spectrum request and passes it to BDADataAccess. BDADataAccess turns the filter
 * into a ScanSelection and asks the folder for TIC, BPC or EIC traces or for scans. It wraps the
 * results in BDAChromData or BDASpecData, each holding a clone of the filter and a record of the
 * scans used. File information is computed once, when the reader is built, by walking every scan
 * record. Peak spectra go through ReadSpectrumPair, which narrows the time range from the
 * chromatogram, calls ReadSpectrum, and may subtract a background taken from scans next to the
 * peak.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Contracts
    /// <summary>Light-weight X-Y data (device chromatograms and spectra).</summary>
    public interface ILwXyData
    {
        /// <summary>
        /// True for chromatograms, whose X values are retention times, and false for spectra, whose
        /// X values are m/z; BDAChromData and BDASpecData return constants.
        /// </summary>
        bool IsChromatogram { get; }

        double[] XArray { get; }

        float[] YArray { get; }

        /// <summary>
        /// The implementations count XArray, so the Y array is expected to have the same length.
        /// </summary>
        int TotalDataPoints { get; }
    }

    /// <summary>A chromatogram as the device layer returns it.</summary>
    public interface IBDAChromData : ILwXyData
    {
        DeviceType DeviceType { get; }

        MSScanType MSScanType { get; }

        IonPolarity IonPolarity { get; }

        bool IsCycleSummed { get; }

        /// <summary>m/z ranges the chromatogram was extracted over (null for TIC/BPC).</summary>
        IRange[] MeasuredMassRange { get; }

        /// <summary>Largest abundance a scan point can take (saturation).</summary>
        double AbundanceLimit { get; }

        /// <summary>Scan ids of the points (null for non-MS signals).</summary>
        int[] ScanIds { get; }
    }

    /// <summary>A spectrum as the device layer returns it.</summary>
    public interface IBDASpecData : ILwXyData
    {
        IonPolarity IonPolarity { get; }

        MSStorageMode MSStorageMode { get; }

        /// <summary>Retention time ranges of the scans the spectrum was made of.</summary>
        IRange[] AcquiredTimeRange { get; }

        IBDASpecFilter SpecFilter { get; }

        /// <summary>Keeps only the points within the ranges; profile adds zero points at the cuts.</summary>
        void TrimXRange(IRange[] ranges, bool profile);
    }

    /// <summary>Which chromatogram(s) to read.</summary>
    public interface IBDAChromFilter : ICloneable
    {
        ChromType ChromatogramType { get; set; }

        ChromSubType ChromatogramSubType { get; set; }

        MSLevel MSLevelFilter { get; set; }

        MSScanType MSScanTypeFilter { get; set; }

        IonPolarity IonPolarityFilter { get; set; }

        IonizationMode IonizationMode { get; set; }

        /// <summary>m/z ranges of an extracted ion chromatogram.</summary>
        IRange[] IncludeMassRanges { get; set; }

        /// <summary>Precursor m/z ranges (MS/MS).</summary>
        IRange[] MzOfInterestRanges { get; set; }

        IRange CollisionEnergy { get; set; }

        IRange FragmentorVoltage { get; set; }

        /// <summary>Retention time range (null: all).</summary>
        IRange ScanRange { get; set; }

        DesiredMSStorageType DesiredMSStorageType { get; set; }

        bool DoCycleSum { get; set; }

        bool ExtractOneChromatogramPerScanSegment { get; set; }

        /// <summary>One chromatogram over all include ranges (else one per range).</summary>
        bool SingleChromatogramForAllMasses { get; set; }

        /// <summary>
        /// Hides ICloneable.Clone with a typed copy; the implementation replaces every range and
        /// range array with its own clone, so the copy and the original never share those arrays.
        /// </summary>
        new IBDAChromFilter Clone();
    }

    /// <summary>Which spectra to read.</summary>
    public interface IBDASpecFilter : ICloneable
    {
        SpecType SpectrumType { get; set; }

        SpecSubType SpectrumSubType { get; set; }

        MSLevel MSLevelFilter { get; set; }

        MSScanType MSScanTypeFilter { get; set; }

        IonPolarity IonPolarityFilter { get; set; }

        /// <summary>Retention time ranges of the scans.</summary>
        IRange[] ScanRange { get; set; }

        /// <summary>Retention time ranges of background scans subtracted (null: none).</summary>
        IRange[] BackgroundScanRanges { get; set; }

        IRange CollisionEnergy { get; set; }

        IRange FragmentorVoltage { get; set; }

        /// <summary>Precursor m/z ranges (MS/MS).</summary>
        IRange[] MzOfInterestRanges { get; set; }

        /// <summary>Scan ids (null: all).</summary>
        int[] ScanIds { get; set; }

        DesiredMSStorageType DesiredMSStorageType { get; set; }

        /// <summary>Averages the scans (else sums them).</summary>
        bool AverageSpectrum { get; set; }

        /// <summary>One spectrum per scan cycle (else one over all scans).</summary>
        bool ExtractByCycle { get; set; }

        new IBDASpecFilter Clone();
    }

    /// <summary>How a chromatogram peak's spectrum is read.</summary>
    public interface IBDAPeakSpecFilter : ICloneable
    {
        BackgroundSourceType BackgroundSource { get; set; }

        /// <summary>
        /// When set, ReadSpectrumPair retries with the apex scan alone if the scans chosen for the
        /// peak give no spectrum.
        /// </summary>
        bool AvoidReturningEmtpySpectrum { get; set; }

        bool GetSaturationMzRangesFromChromatogram { get; set; }

        /// <summary>Uses the apex scan only (else the scans above the height threshold).</summary>
        bool UseApexScan { get; set; }

        /// <summary>Percent of the peak height above which scans are used.</summary>
        double PeakHeightThreshold { get; set; }
    }

    /// <summary>A chromatogram peak's spectrum request.</summary>
    public interface IBDAPeakSpectrumParameters
    {
        IBDAPeakSpecFilter PeakFilter { get; }

        IBDASpecFilter SpecFilter { get; }

        IBDAChromData Chromatogram { get; }

        /// <summary>
        /// PeakStart, PeakApex and PeakEnd are retention times, compared directly with the
        /// chromatogram's X values.
        /// </summary>
        double PeakStart { get; }

        double PeakApex { get; }

        double PeakEnd { get; }
    }

    /// <summary>A peak spectrum before and after background subtraction.</summary>
    public interface IBDASpecPair
    {
        IBDASpecData Foreground { get; }

        IBDASpecData Final { get; }
    }

    /// <summary>One extracted ion chromatogram of a multiple EIC request.</summary>
    public interface IEicRtMzRanges
    {
        /// <summary>
        /// IdComparer orders ranges by this value; GetMultipleEicChromatograms does not copy it
        /// onto the chromatograms it returns.
        /// </summary>
        int ID { get; set; }

        List<double> MzList { get; set; }

        /// <summary>
        /// NaN in RtMin or RtMax means no retention time limit; both must be numbers before
        /// GetMultipleEicChromatograms restricts the scans.
        /// </summary>
        double RtMin { get; set; }

        double RtMax { get; set; }

        void Clear();
    }

    /// <summary>Many extracted ion chromatograms read in one pass.</summary>
    public interface IBDAMultiEicParameters
    {
        IBDAChromFilter ChromFilter { get; set; }

        List<IEicRtMzRanges> EicRtMzList { get; set; }

        /// <summary>
        /// Chooses which of the widths below Expand uses to turn one m/z of an EIC list into a
        /// range.
        /// </summary>
        SingleMzExpansionMode MzExpansionMode { get; set; }

        double SingleMzExpansionWidth { get; set; }

        double SinglePpmExpansionWidth { get; set; }

        double AsymmetricMzWidthLow { get; set; }

        double AsymmetricMzWidthHigh { get; set; }
    }

    /// <summary>The record of one MS scan.</summary>
    public interface IBdaMsScanRecInfo
    {
        long ScanId { get; }

        double ScanTime { get; }

        MSLevel MSLevel { get; }

        IonPolarity IonPolarity { get; }

        MSScanType MSScanType { get; }

        double MzOfInterest { get; }

        int ChargeState { get; }

        double CollisionEnergy { get; }

        bool CollisionEnergyIsDynamic { get; }

        double FragmentorVoltage { get; }

        double TIC { get; }

        double BasePeakMz { get; }

        double BasePeakAbundance { get; }

        /// <summary>Id of the MS scan a data-dependent MS/MS scan followed.</summary>
        long DdScanId1 { get; }

        /// <summary>
        /// BdaMsScanRecInfo always sets this to 1.0.
        /// </summary>
        double ChromScaleFactor { get; }
    }

    /// <summary>Scan records.</summary>
    public interface IBdaMsScanRecordCollection : IEnumerable<IBdaMsScanRecInfo>
    {
        int Count { get; }

        IBdaMsScanRecInfo this[int index] { get; }

        /// <summary>The records of a polarity and MS level whose precursor lies in a range (null: any).</summary>
        List<IBdaMsScanRecInfo> Select(IonPolarity polarity, MSLevel level, IRange[] precursorRanges);
    }

    /// <summary>What a file holds of one scan type.</summary>
    public interface IBDAMSScanTypeInformation
    {
        MSScanType MSScanType { get; }

        /// <summary>
        /// Mixed when scans of the type were seen with more than one polarity.
        /// </summary>
        IonPolarity IonPolarities { get; }

        /// <summary>
        /// The distinct positive precursor m/z values of the scans of this type, in the order the
        /// scans were read.
        /// </summary>
        double[] MzOfInterest { get; }
    }

    /// <summary>What the MS scans of a file are.</summary>
    public interface IBDAMSScanFileInformation
    {
        DeviceType DeviceType { get; }

        MSLevel MSLevel { get; }

        MSScanType ScanTypes { get; }

        IonPolarity IonPolarity { get; }

        IonizationMode IonModes { get; }

        MSStorageMode SpectraFormat { get; }

        /// <summary>
        /// The distinct collision energies of the scans above MS level, in the order first seen; a
        /// zero energy is kept if such a scan has one.
        /// </summary>
        ICoreList<double> CollisionEnergies { get; }

        /// <summary>
        /// The distinct non-zero fragmentor voltages of all scans, in the order first seen.
        /// </summary>
        ICoreList<double> FragmentorVoltages { get; }

        /// <summary>The collision energies of the MS/MS scans.</summary>
        double[] CollisionEnergy { get; }

        /// <summary>The fragmentor voltages of the scans.</summary>
        double[] FragmentorVoltage { get; }

        /// <summary>The m/z range the scans cover (their stated ranges, else their data).</summary>
        IRange MassRange { get; }

        /// <summary>Precursor/product m/z pairs of MRM scans.</summary>
        double[][] MRMTransitions { get; }

        /// <summary>
        /// The number of distinct scan types found among the scans.
        /// </summary>
        int ScanTypesInformationCount { get; }

        IBDAMSScanTypeInformation GetMSScanTypeInformation(MSScanType scanType);

        bool IsFixedCycleLengthDataPresent();
    }

    /// <summary>What a data file holds.</summary>
    public interface IBDAFileInformation
    {
        string DataFileName { get; }

        IBDAMSScanFileInformation MSScanFileInformation { get; }

        SeparationTechnique SeparationTechnique { get; }

        bool IsMSDataPresent();

        bool IsNonMSDataPresent();

        bool IsUVSpectralDataPresent();

        /// <summary>True when the device has a signal of the name; the signal's description is returned.</summary>
        bool IsUVSignalPresent(DeviceType deviceType, string signalName, ref string description);

        /// <summary>
        /// The implementation returns a label for a device type that has signals, "MS" for the MS
        /// device when there are scans, and an empty string otherwise.
        /// </summary>
        string GetDeviceName(DeviceType deviceType);

        /// <summary>The devices storing a kind of data: Name, OrdinalNumber, Type, ModelNumber, StoredDataType.</summary>
        DataTable GetDeviceTable(StoredDataType storedDataType);

        /// <summary>The signals of a device (name and number, e.g. "DAD1"): SignalName, SignalDescription, Unit, DeviceName.</summary>
        DataTable GetSignalTable(string deviceName, StoredDataType storedDataType);
    }

    /// <summary>One sample information item.</summary>
    public interface IBDASampleData
    {
        string InternalName { get; set; }

        string DisplayName { get; set; }

        object DataValue { get; set; }

        string DisplayValue { get; set; }
    }

    /// <summary>The device layer's reader of a data file.</summary>
    public interface IBDADataAccess
    {
        IBDAFileInformation FileInformation { get; }

        IBDAChromData[] ReadChromatogram(IBDAChromFilter filter);

        IBDAChromData[] GetMultipleEicChromatograms(IBDAMultiEicParameters parameters);

        IBDASpecData[] ReadSpectrum(IBDASpecFilter filter);

        IBDASpecData[] ReadSpectrum(IBDAPeakSpectrumParameters parameters);

        IBDASpecPair[] ReadSpectrumPair(IBDAPeakSpectrumParameters parameters);

        IBdaMsScanRecordCollection GetScanRecordsInfo(MSScanType scanType);
    }

    /// <summary>Converts between the device layer's data and the program's data objects.</summary>
    public interface IBDAConversion
    {
        IChromatogram FromBdaChromData(IBDAChromData chromData);

        ISpectrum FromBdaSpecData(IBDASpecData specData);

        IBDAPeakSpecFilter ToBdaPeakSpecFilter(IPSetPeakSpectrumExtraction parameters, IPSetExtractSpectrum specRequest, MSLevel level);

        IBDAPeakSpectrumParameters ToBdaPeakSpectrumParameters(IBDAPeakSpecFilter peakFilter, IBDASpecFilter specFilter,
            IBDAChromData chromatogram, ILwChromPeakList peaks, int peakIndex);

        /// <summary>The peak spectrum filter of the settings for spectra of a kind (profile or peak) and MS level.</summary>
        IBDAPeakSpecFilter ToBdaPeakSpecFilter(IPSetPeakSpectrumExtraction parameters, SpecType specType, MSLevel level);

        /// <summary>As above, the spectra asked for by a spectrum request.</summary>
        IBDAPeakSpectrumParameters ToBdaPeakSpectrumParameters(IBDAPeakSpecFilter peakFilter, IPSetExtractSpectrum specRequest,
            IBDAChromData chromatogram, ILwChromPeakList peaks, int peakIndex);
    }
    #endregion

    #region Filters and parameters
    /// <summary>Which chromatogram(s) to read.</summary>
    [Serializable]
    public class BDAChromFilter : IBDAChromFilter
    {
        public BDAChromFilter()
        {
            // Defaults give one TIC over all MS levels and both polarities; every other enum
            // property keeps its zero value and every range is null, which means no limit.
            ChromatogramType = ChromType.TIC;
            MSLevelFilter = MSLevel.All;
            IonPolarityFilter = IonPolarity.Mixed;
            // With this set, ReadChromatogram reads an EIC with several include ranges as one
            // chromatogram rather than one per range.
            SingleChromatogramForAllMasses = true;
        }

        public ChromType ChromatogramType { get; set; }

        public ChromSubType ChromatogramSubType { get; set; }

        public MSLevel MSLevelFilter { get; set; }

        public MSScanType MSScanTypeFilter { get; set; }

        public IonPolarity IonPolarityFilter { get; set; }

        public IonizationMode IonizationMode { get; set; }

        public IRange[] IncludeMassRanges { get; set; }

        public IRange[] MzOfInterestRanges { get; set; }

        public IRange CollisionEnergy { get; set; }

        public IRange FragmentorVoltage { get; set; }

        public IRange ScanRange { get; set; }

        public DesiredMSStorageType DesiredMSStorageType { get; set; }

        public bool DoCycleSum { get; set; }

        public bool ExtractOneChromatogramPerScanSegment { get; set; }

        public bool SingleChromatogramForAllMasses { get; set; }

        public IBDAChromFilter Clone()
        {
            // MemberwiseClone copies the plain settings; the range references are then replaced
            // with clones so that changing a range of the copy leaves the original as it was.
            BDAChromFilter clone = (BDAChromFilter)MemberwiseClone();
            clone.IncludeMassRanges = Bda.CloneRanges(IncludeMassRanges);
            clone.MzOfInterestRanges = Bda.CloneRanges(MzOfInterestRanges);
            clone.CollisionEnergy = Bda.CloneRange(CollisionEnergy);
            clone.FragmentorVoltage = Bda.CloneRange(FragmentorVoltage);
            clone.ScanRange = Bda.CloneRange(ScanRange);
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>Which spectra to read.</summary>
    [Serializable]
    public class BDASpecFilter : IBDASpecFilter
    {
        public BDASpecFilter()
        {
            // Defaults read one averaged mass spectrum over all MS levels and both polarities;
            // null ScanRange and ScanIds mean all scans.
            SpectrumType = SpecType.MassSpectrum;
            MSLevelFilter = MSLevel.All;
            IonPolarityFilter = IonPolarity.Mixed;
            AverageSpectrum = true;
        }

        public SpecType SpectrumType { get; set; }

        public SpecSubType SpectrumSubType { get; set; }

        public MSLevel MSLevelFilter { get; set; }

        public MSScanType MSScanTypeFilter { get; set; }

        public IonPolarity IonPolarityFilter { get; set; }

        public IRange[] ScanRange { get; set; }

        public IRange[] BackgroundScanRanges { get; set; }

        public IRange CollisionEnergy { get; set; }

        public IRange FragmentorVoltage { get; set; }

        public IRange[] MzOfInterestRanges { get; set; }

        public int[] ScanIds { get; set; }

        public DesiredMSStorageType DesiredMSStorageType { get; set; }

        public bool AverageSpectrum { get; set; }

        public bool ExtractByCycle { get; set; }

        public IBDASpecFilter Clone()
        {
            BDASpecFilter clone = (BDASpecFilter)MemberwiseClone();
            clone.ScanRange = Bda.CloneRanges(ScanRange);
            clone.BackgroundScanRanges = Bda.CloneRanges(BackgroundScanRanges);
            clone.MzOfInterestRanges = Bda.CloneRanges(MzOfInterestRanges);
            clone.CollisionEnergy = Bda.CloneRange(CollisionEnergy);
            clone.FragmentorVoltage = Bda.CloneRange(FragmentorVoltage);
            // A fresh int array suffices, since its elements are values.
            clone.ScanIds = ScanIds == null ? null : (int[])ScanIds.Clone();
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>How a chromatogram peak's spectrum is read.</summary>
    [Serializable]
    public class BDAPeakSpecFilter : IBDAPeakSpecFilter
    {
        public BDAPeakSpecFilter()
        {
            // By default the peak spectrum averages the scans whose chromatogram value is at least
            // 20 percent of the peak's height, and no background is subtracted.
            BackgroundSource = BackgroundSourceType.None;
            UseApexScan = false;
            PeakHeightThreshold = 20.0;
        }

        public BackgroundSourceType BackgroundSource { get; set; }

        public bool AvoidReturningEmtpySpectrum { get; set; }

        public bool GetSaturationMzRangesFromChromatogram { get; set; }

        public bool UseApexScan { get; set; }

        public double PeakHeightThreshold { get; set; }

        public object Clone()
        {
            // A shallow copy of the settings, which are all enum, bool and double values.
            return MemberwiseClone();
        }
    }

    /// <summary>A chromatogram peak's spectrum request.</summary>
    public class BDAPeakSpectrumParameters : IBDAPeakSpectrumParameters
    {
        public BDAPeakSpectrumParameters(IBDAPeakSpecFilter peakFilter, IBDASpecFilter specFilter, IBDAChromData chromatogram,
            double peakStart, double peakApex, double peakEnd)
        {
            // Null filters are replaced with defaults, so ReadSpectrumPair can clone SpecFilter
            // and read PeakFilter without null checks.
            PeakFilter = peakFilter ?? new BDAPeakSpecFilter();
            SpecFilter = specFilter ?? new BDASpecFilter();
            // May be null; ReadSpectrumPair then uses the whole PeakStart to PeakEnd time range
            // for the scans.
            Chromatogram = chromatogram;
            PeakStart = peakStart;
            PeakApex = peakApex;
            PeakEnd = peakEnd;
        }

        public IBDAPeakSpecFilter PeakFilter { get; private set; }

        public IBDASpecFilter SpecFilter { get; private set; }

        public IBDAChromData Chromatogram { get; private set; }

        public double PeakStart { get; private set; }

        public double PeakApex { get; private set; }

        public double PeakEnd { get; private set; }
    }

    /// <summary>A peak spectrum before and after background subtraction.</summary>
    public class BDASpecPair : IBDASpecPair
    {
        public BDASpecPair(IBDASpecData foreground, IBDASpecData final)
        {
            Foreground = foreground;
            Final = final;
        }

        public IBDASpecData Foreground { get; private set; }

        public IBDASpecData Final { get; private set; }
    }

    /// <summary>One extracted ion chromatogram of a multiple EIC request.</summary>
    [Serializable]
    public class EicRtMzRanges : IEicRtMzRanges
    {
        /// <summary>
        /// Never null: the setter replaces null with an empty list, so callers can enumerate MzList
        /// without checks.
        /// </summary>
        private List<double> m_mzList = new List<double>();

        public EicRtMzRanges()
        {
            // NaN in both bounds marks a range with no retention time limit.
            RtMin = double.NaN;
            RtMax = double.NaN;
        }

        public int ID { get; set; }

        public List<double> MzList
        {
            get { return m_mzList; }
            set { m_mzList = value ?? new List<double>(); }
        }

        public double RtMin { get; set; }

        public double RtMax { get; set; }

        public void Clear()
        {
            // Clear empties the m/z list and removes the time limit, but keeps ID.
            m_mzList.Clear();
            RtMin = double.NaN;
            RtMax = double.NaN;
        }

        /// <summary>Orders ranges by ID.</summary>
        public static readonly IComparer<IEicRtMzRanges> IdComparer = new ById();

        [Serializable]
        private class ById : IComparer<IEicRtMzRanges>
        {
            public int Compare(IEicRtMzRanges a, IEicRtMzRanges b)
            {
                // Null entries sort before non-null ones, and two nulls compare equal.
                if (a == null || b == null)
                {
                    return a == null ? (b == null ? 0 : -1) : 1;
                }
                return a.ID.CompareTo(b.ID);
            }
        }

        /// <summary>
        /// Groups the ranges by their retention time range (ranges with the same RT range can be
        /// read in one pass over the same scans); the widest RT range (a full-run range) comes first.
        /// </summary>
        public static List<List<IEicRtMzRanges>> PartitionByRtRanges(List<IEicRtMzRanges> ranges)
        {
            // Groups stay in the order their retention time range was first met until the sort
            // below reorders them.
            List<List<IEicRtMzRanges>> groups = new List<List<IEicRtMzRanges>>();
            Dictionary<string, List<IEicRtMzRanges>> byRt = new Dictionary<string, List<IEicRtMzRanges>>();
            // A null list gives no groups, and null entries in the list are skipped.
            if (ranges == null)
            {
                return groups;
            }
            foreach (IEicRtMzRanges range in ranges)
            {
                if (range == null)
                {
                    continue;
                }
                // The key is the round-trip text of both bounds in the invariant culture, so only
                // ranges with exactly equal bounds share a group; for example, 1.5 and 3 give the
                // key "1.5|3", and every unlimited range gives "NaN|NaN".
                string key = range.RtMin.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "|"
                    + range.RtMax.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                List<IEicRtMzRanges> group;
                if (!byRt.TryGetValue(key, out group))
                {
                    // A new group goes both into the lookup and into the ordered result, so later
                    // members with the same key join the same list.
                    byRt[key] = group = new List<IEicRtMzRanges>();
                    groups.Add(group);
                }
                group.Add(range);
            }
            // Every member of a group has the same bounds, so the first member's width stands for
            // the group; sorting widest first puts unlimited ranges first. For example, widths
            // MaxValue, 4 and 1 keep that order. Groups of equal width have no guaranteed order,
            // because List.Sort is not stable.
            groups.Sort(delegate(List<IEicRtMzRanges> a, List<IEicRtMzRanges> b) { return Width(b[0]).CompareTo(Width(a[0])); });
            return groups;
        }

        private static double Width(IEicRtMzRanges range)
        {
            // A range missing either bound counts as unlimited and gets the largest width;
            // otherwise the width is RtMax minus RtMin.
            return double.IsNaN(range.RtMin) || double.IsNaN(range.RtMax) ? double.MaxValue : range.RtMax - range.RtMin;
        }
    }

    /// <summary>Many extracted ion chromatograms read in one pass.</summary>
    [Serializable]
    public class BDAMultiEicParameters : IBDAMultiEicParameters
    {
        /// <summary>
        /// The default filter is switched to EIC by the constructor; the setters below replace null
        /// with a new default object.
        /// </summary>
        private IBDAChromFilter m_filter = new BDAChromFilter();
        private List<IEicRtMzRanges> m_list = new List<IEicRtMzRanges>();

        public BDAMultiEicParameters()
        {
            // By default each m/z stands for a window of 20 ppm on each side; at m/z 500 that is
            // plus or minus 0.01.
            MzExpansionMode = SingleMzExpansionMode.PartsPerMillion;
            SinglePpmExpansionWidth = 20.0;
            SingleMzExpansionWidth = 0.5;
            m_filter.ChromatogramType = ChromType.EIC;
        }

        public IBDAChromFilter ChromFilter
        {
            get { return m_filter; }
            set { m_filter = value ?? new BDAChromFilter(); }
        }

        public List<IEicRtMzRanges> EicRtMzList
        {
            get { return m_list; }
            set { m_list = value ?? new List<IEicRtMzRanges>(); }
        }

        public SingleMzExpansionMode MzExpansionMode { get; set; }

        public double SingleMzExpansionWidth { get; set; }

        public double SinglePpmExpansionWidth { get; set; }

        public double AsymmetricMzWidthLow { get; set; }

        public double AsymmetricMzWidthHigh { get; set; }

        /// <summary>The m/z range an m/z of the list stands for.</summary>
        public void Expand(double mz, out double low, out double high)
        {
            // The m/z itself is at the centre for the ppm and fixed-width modes, and the
            // asymmetric mode takes separate low and high widths. For example, at m/z 500: 20 ppm
            // gives 499.99 to 500.01; low 0.2 and high 0.3 give 499.8 to 500.3. Any other mode
            // adds plus or minus SingleMzExpansionWidth, so 0.5 gives 499.5 to 500.5.
            switch (MzExpansionMode)
            {
                case SingleMzExpansionMode.PartsPerMillion:
                    low = mz - mz * SinglePpmExpansionWidth * 1e-6;
                    high = mz + mz * SinglePpmExpansionWidth * 1e-6;
                    break;
                case SingleMzExpansionMode.Asymmetric:
                    low = mz - AsymmetricMzWidthLow;
                    high = mz + AsymmetricMzWidthHigh;
                    break;
                default:
                    low = mz - SingleMzExpansionWidth;
                    high = mz + SingleMzExpansionWidth;
                    break;
            }
        }
    }
    #endregion

    #region Data
    /// <summary>The overall record of the scans behind device data.</summary>
    [Serializable]
    public class MSOverallScanRecordInfo : ICloneable
    {
        public MSOverallScanRecordInfo(int[] scanIds, double[] scanTimes)
        {
            // Null arrays become empty ones, so Clone and the readers of ScanIds and ScanTimes
            // never meet null.
            ScanIds = scanIds ?? new int[0];
            ScanTimes = scanTimes ?? new double[0];
        }

        public int[] ScanIds { get; private set; }

        public double[] ScanTimes { get; private set; }

        /// <summary>The time segment the (first) scan was acquired in.</summary>
        public int TimeSegmentID { get; set; }

        /// <summary>The acquisition method number of the scans (1: one method per file).</summary>
        public int MethodNumber { get; set; }

        public object Clone()
        {
            // Both arrays are copied, so the copy can be changed without changing this record.
            MSOverallScanRecordInfo copy = new MSOverallScanRecordInfo((int[])ScanIds.Clone(), (double[])ScanTimes.Clone());
            copy.TimeSegmentID = TimeSegmentID;
            copy.MethodNumber = MethodNumber;
            return copy;
        }
    }

    /// <summary>A chromatogram as the device layer returns it.</summary>
    [Serializable]
    public class BDAChromData : IBDAChromData
    {
        private double[] m_x;
        private float[] m_y;

        public BDAChromData(double[] x, float[] y, int[] scanIds, IBDAChromFilter filter, DeviceType deviceType, MSScanType scanType, IonPolarity polarity)
        {
            // Null arrays become empty, so TotalDataPoints is 0 rather than failing.
            m_x = x ?? new double[0];
            m_y = y ?? new float[0];
            ScanIds = scanIds;
            ChromFilter = filter;
            DeviceType = deviceType;
            MSScanType = scanType;
            IonPolarity = polarity;
            // The default saturation limit is the largest float, so no point counts as saturated
            // unless a caller lowers it.
            AbundanceLimit = float.MaxValue;
            // The scan record takes the chromatogram's own X array as its scan times, so ScanTimes
            // and XArray are the same array instance. ScanIds stays null when none were given,
            // while the record holds an empty array.
            MSOverallScanRecordInformation = new MSOverallScanRecordInfo(scanIds, m_x);
        }

        /// <summary>
        /// An MS chromatogram of values computed elsewhere (e.g. a fragment ion's abundances over a
        /// compound's scans): the filter says what it is, the scan record (an
        /// <see cref="MSOverallScanRecordInfo"/>, may be null) which scans it came from.
        /// </summary>
        public static IBDAChromData CreateBDAChromData(double[] x, IList<float> y, BDAChromFilter filter, object scanRecordInfo)
        {
            // A float array is used as it is, null becomes empty, and any other list is copied
            // into a new array.
            float[] values = y as float[] ?? (y == null ? new float[0] : new List<float>(y).ToArray());
            MSOverallScanRecordInfo record = scanRecordInfo as MSOverallScanRecordInfo;
            // Without a filter the chromatogram is marked as all scan types and positive polarity;
            // its device type is always Unknown.
            BDAChromData data = new BDAChromData(x, values, record == null ? null : record.ScanIds, filter, DeviceType.Unknown,
                filter == null ? MSScanType.All : filter.MSScanTypeFilter, filter == null ? IonPolarity.Positive : filter.IonPolarityFilter);
            if (record != null)
            {
                // The caller's record replaces the one the constructor built, so its TimeSegmentID
                // and MethodNumber are kept.
                data.MSOverallScanRecordInformation = record;
            }
            return data;
        }

        public bool IsChromatogram
        {
            get { return true; }
        }

        public double[] XArray
        {
            get { return m_x; }
        }

        public float[] YArray
        {
            get { return m_y; }
        }

        public int TotalDataPoints
        {
            get { return m_x.Length; }
        }

        public DeviceType DeviceType { get; private set; }

        public MSScanType MSScanType { get; private set; }

        public IonPolarity IonPolarity { get; private set; }

        public bool IsCycleSummed { get; set; }

        public IRange[] MeasuredMassRange { get; set; }

        public double AbundanceLimit { get; set; }

        public int[] ScanIds { get; private set; }

        /// <summary>The filter the chromatogram was read with.</summary>
        public IBDAChromFilter ChromFilter { get; set; }

        /// <summary>Name of the signal (non-MS data).</summary>
        public string SignalName { get; set; }

        /// <summary>Device name (non-MS data) as the device tables give it, e.g. "DAD"; its number is <see cref="DeviceNumber"/>.</summary>
        public string DeviceName { get; set; }

        public int DeviceNumber { get; set; }

        public MSOverallScanRecordInfo MSOverallScanRecordInformation { get; set; }

        /// <summary>The point-by-point sum of this chromatogram and another of the same times.</summary>
        public IBDAChromData Add(BDAChromData other)
        {
            // Adds the other chromatogram's Y values point by point, up to the shorter of the two
            // lengths. Points beyond the other's length keep this chromatogram's values, and extra
            // points of the other are dropped; for example, [1, 2, 3] plus [10, 20] gives [11, 22,
            // 3]. The times and scan ids come from this chromatogram and are not compared with the
            // other's.
            float[] sum = (float[])m_y.Clone();
            for (int i = 0; i < sum.Length && i < other.m_y.Length; i++)
            {
                sum[i] += other.m_y[i];
            }
            BDAChromData result = new BDAChromData((double[])m_x.Clone(), sum, ScanIds, ChromFilter == null ? null : ChromFilter.Clone(), DeviceType, MSScanType, IonPolarity);
            // The result's measured ranges are this chromatogram's ranges followed by the other's,
            // or null when neither has any.
            List<IRange> ranges = new List<IRange>();
            if (MeasuredMassRange != null)
            {
                ranges.AddRange(MeasuredMassRange);
            }
            if (other.MeasuredMassRange != null)
            {
                ranges.AddRange(other.MeasuredMassRange);
            }
            result.MeasuredMassRange = ranges.Count > 0 ? ranges.ToArray() : null;
            return result;
        }

        /// <summary>Smooths the points in place (see Smoothing).</summary>
        public void Smooth(SmoothingFunctionType function, int functionWidth, double gaussianWidth)
        {
            // Only the Y array is replaced; the times and the scan record stay as they were.
            m_y = Smoothing.Smooth(m_y, function, functionWidth, gaussianWidth);
        }
    }

    /// <summary>A spectrum as the device layer returns it.</summary>
    [Serializable]
    public class BDASpecData : IBDASpecData
    {
        private double[] m_x;
        private float[] m_y;

        public BDASpecData(double[] x, float[] y, IBDASpecFilter filter, IonPolarity polarity, MSStorageMode storageMode, IRange[] acquiredTimeRange)
        {
            m_x = x ?? new double[0];
            m_y = y ?? new float[0];
            SpecFilter = filter;
            IonPolarity = polarity;
            MSStorageMode = storageMode;
            // A null time range list becomes empty.
            AcquiredTimeRange = acquiredTimeRange ?? new IRange[0];
        }

        public bool IsChromatogram
        {
            get { return false; }
        }

        public double[] XArray
        {
            get { return m_x; }
        }

        public float[] YArray
        {
            get { return m_y; }
        }

        public int TotalDataPoints
        {
            get { return m_x.Length; }
        }

        public IonPolarity IonPolarity { get; private set; }

        public MSStorageMode MSStorageMode { get; private set; }

        public IRange[] AcquiredTimeRange { get; private set; }

        public IBDASpecFilter SpecFilter { get; private set; }

        /// <summary>The MS acquisition settings of the scans (MS level, scan type, precursor...).</summary>
        public MSDetails MSDetails { get; set; }

        public MSOverallScanRecordInfo MSOverallScanRecordInformation { get; set; }

        public double SaturationThreshold { get; set; }

        public void TrimXRange(IRange[] ranges, bool profile)
        {
            // Null ranges leave the spectrum unchanged; an empty array removes every point.
            if (ranges == null)
            {
                return;
            }
            List<double> xs = new List<double>();
            List<float> ys = new List<float>();
            bool inside = false;
            // Walks the points in order and keeps those inside any range, bounds included. inside
            // remembers whether the previous point was kept, so that in profile mode a zero point
            // is added at each edge where kept points start or stop.
            for (int i = 0; i < m_x.Length; i++)
            {
                bool within = false;
                foreach (IRange range in ranges)
                {
                    if (range != null && m_x[i] >= range.Min && m_x[i] <= range.Max)
                    {
                        within = true;
                        break;
                    }
                }
                if (within)
                {
                    // Entering a kept run after the first point adds the previous point's m/z with
                    // zero abundance, so the profile starts from the baseline.
                    if (profile && !inside && i > 0)
                    {
                        xs.Add(m_x[i - 1]);
                        ys.Add(0f);
                    }
                    xs.Add(m_x[i]);
                    ys.Add(m_y[i]);
                }
                else if (profile && inside)
                {
                    // The first point after a kept run is added with zero abundance, so the
                    // profile closes at the baseline. For example, with m/z 1 to 5, all at 10, and
                    // a range of 2 to 3, profile mode gives m/z [1, 2, 3, 4] with abundances [0,
                    // 10, 10, 0], while centroid mode gives [2, 3].
                    xs.Add(m_x[i]);
                    ys.Add(0f);
                }
                inside = within;
            }
            m_x = xs.ToArray();
            m_y = ys.ToArray();
        }
    }

    /// <summary>The record of one MS scan.</summary>
    [Serializable]
    public class BdaMsScanRecInfo : IBdaMsScanRecInfo
    {
        /// <summary>
        /// Copies one scan's fields; the parent scan id becomes DdScanId1 and the scale factor is
        /// fixed at 1.0.
        /// </summary>
        internal BdaMsScanRecInfo(ScanRecord scan)
        {
            ScanId = scan.ScanId;
            ScanTime = scan.RetentionTime;
            MSLevel = scan.Level;
            IonPolarity = scan.Polarity;
            MSScanType = scan.ScanType;
            MzOfInterest = scan.PrecursorMz;
            ChargeState = scan.PrecursorCharge;
            CollisionEnergy = scan.CollisionEnergy;
            FragmentorVoltage = scan.FragmentorVoltage;
            TIC = scan.Tic;
            BasePeakMz = scan.BasePeakMz;
            BasePeakAbundance = scan.BasePeakAbundance;
            DdScanId1 = scan.ParentScanId;
            ChromScaleFactor = 1.0;
        }

        public long ScanId { get; private set; }

        public double ScanTime { get; private set; }

        public MSLevel MSLevel { get; private set; }

        public IonPolarity IonPolarity { get; private set; }

        public MSScanType MSScanType { get; private set; }

        public double MzOfInterest { get; private set; }

        public int ChargeState { get; private set; }

        public double CollisionEnergy { get; private set; }

        public bool CollisionEnergyIsDynamic
        {
            // Always false for these records.
            get { return false; }
        }

        public double FragmentorVoltage { get; private set; }

        public double TIC { get; private set; }

        public double BasePeakMz { get; private set; }

        public double BasePeakAbundance { get; private set; }

        public long DdScanId1 { get; private set; }

        public double ChromScaleFactor { get; private set; }
    }

    /// <summary>Scan records.</summary>
    [Serializable]
    public class BdaMsScanRecordCollection : IBdaMsScanRecordCollection
    {
        private readonly List<IBdaMsScanRecInfo> m_records = new List<IBdaMsScanRecInfo>();

        internal BdaMsScanRecordCollection(IEnumerable<ScanRecord> scans)
        {
            // Keeps the scans in the order the enumeration yields them.
            foreach (ScanRecord scan in scans)
            {
                m_records.Add(new BdaMsScanRecInfo(scan));
            }
        }

        public int Count
        {
            get { return m_records.Count; }
        }

        public IBdaMsScanRecInfo this[int index]
        {
            get { return m_records[index]; }
        }

        public List<IBdaMsScanRecInfo> Select(IonPolarity polarity, MSLevel level, IRange[] precursorRanges)
        {
            List<IBdaMsScanRecInfo> result = new List<IBdaMsScanRecInfo>();
            foreach (IBdaMsScanRecInfo record in m_records)
            {
                // Polarity limits the records only when it is Positive or Negative; any other
                // value, such as Mixed, accepts both.
                if ((polarity == IonPolarity.Positive || polarity == IonPolarity.Negative) && record.IonPolarity != polarity)
                {
                    continue;
                }
                // MS keeps only MS-level records, and MSMS keeps every record above MS level; any
                // other level, such as All, keeps all.
                if (level == MSLevel.MS && record.MSLevel != MSLevel.MS)
                {
                    continue;
                }
                if (level == MSLevel.MSMS && record.MSLevel == MSLevel.MS)
                {
                    continue;
                }
                // With precursor ranges, a record is kept only when its m/z of interest lies
                // inside a non-null range, bounds included. MS-level records with a precursor of 0
                // therefore drop out unless a range covers 0. A null or empty array applies no
                // precursor limit.
                if (precursorRanges != null && precursorRanges.Length > 0)
                {
                    bool inside = false;
                    foreach (IRange range in precursorRanges)
                    {
                        if (range != null && record.MzOfInterest >= range.Min && record.MzOfInterest <= range.Max)
                        {
                            inside = true;
                            break;
                        }
                    }
                    if (!inside)
                    {
                        continue;
                    }
                }
                result.Add(record);
            }
            return result;
        }

        public IEnumerator<IBdaMsScanRecInfo> GetEnumerator()
        {
            return m_records.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_records.GetEnumerator();
        }
    }

    /// <summary>What a file holds of one scan type.</summary>
    [Serializable]
    public class BDAMSScanTypeInformation : IBDAMSScanTypeInformation
    {
        internal BDAMSScanTypeInformation(MSScanType scanType, IonPolarity polarities, double[] mzOfInterest)
        {
            MSScanType = scanType;
            IonPolarities = polarities;
            MzOfInterest = mzOfInterest;
        }

        public MSScanType MSScanType { get; private set; }

        public IonPolarity IonPolarities { get; private set; }

        public double[] MzOfInterest { get; private set; }
    }

    /// <summary>What the MS scans of a data folder are.</summary>
    [Serializable]
    public class BDAMSScanFileInformation : IBDAMSScanFileInformation
    {
        private readonly Dictionary<MSScanType, BDAMSScanTypeInformation> m_types = new Dictionary<MSScanType, BDAMSScanTypeInformation>();

        internal BDAMSScanFileInformation(DataFolder folder)
        {
            // A folder with no scans reports an Unknown device type.
            DeviceType = folder.Scans.Count > 0 ? folder.Instrument : DeviceType.Unknown;
            IonModes = folder.Ionization;
            SpectraFormat = folder.Centroided ? MSStorageMode.PeakDetectedSpectrum : MSStorageMode.ProfileSpectrum;
            CollisionEnergies = new CoreList<double>();
            FragmentorVoltages = new CoreList<double>();
            // The flags and the low and high values collect facts over all scans; the scan-level
            // results are derived from them after the loop.
            bool ms1 = false, ms2 = false, positive = false, negative = false;
            // The sentinels start inverted, so low greater than high after the loop means no scan
            // gave an m/z range.
            double low = double.MaxValue, high = double.MinValue;
            Dictionary<MSScanType, List<double>> precursors = new Dictionary<MSScanType, List<double>>();
            Dictionary<MSScanType, IonPolarity> polarities = new Dictionary<MSScanType, IonPolarity>();
            List<double[]> mrm = new List<double[]>();
            foreach (ScanRecord scan in folder.Scans)
            {
                ms1 |= scan.Level == MSLevel.MS;
                ms2 |= scan.Level != MSLevel.MS;
                positive |= scan.Polarity == IonPolarity.Positive;
                negative |= scan.Polarity == IonPolarity.Negative;
                ScanTypes |= scan.ScanType;
                // The scan's stated range is used when it is valid (high above low); otherwise the
                // first and last m/z of its data are used, which are the extremes only when the
                // data are in ascending order.
                if (scan.MzRangeHigh > scan.MzRangeLow)
                {
                    low = Math.Min(low, scan.MzRangeLow);
                    high = Math.Max(high, scan.MzRangeHigh);
                }
                else if (scan.Mz.Length > 0)
                {
                    low = Math.Min(low, scan.Mz[0]);
                    high = Math.Max(high, scan.Mz[scan.Mz.Length - 1]);
                }
                // Only scans above MS level add a collision energy, and each value is added once.
                if (scan.Level != MSLevel.MS && !CollisionEnergies.Contains(scan.CollisionEnergy))
                {
                    CollisionEnergies.Add(scan.CollisionEnergy);
                }
                if (scan.FragmentorVoltage != 0 && !FragmentorVoltages.Contains(scan.FragmentorVoltage))
                {
                    FragmentorVoltages.Add(scan.FragmentorVoltage);
                }
                List<double> list;
                // The first scan of a type sets that type's polarity; a later scan of a different
                // polarity makes it Mixed, and the type stays Mixed after that.
                if (!precursors.TryGetValue(scan.ScanType, out list))
                {
                    precursors[scan.ScanType] = list = new List<double>();
                    polarities[scan.ScanType] = scan.Polarity;
                }
                else if (polarities[scan.ScanType] != scan.Polarity)
                {
                    polarities[scan.ScanType] = IonPolarity.Mixed;
                }
                // A precursor is recorded once per scan type. An MRM scan adds a transition only
                // when its precursor is first seen, using its first m/z as the product, so only
                // one transition is kept per distinct precursor.
                if (scan.PrecursorMz > 0 && !list.Contains(scan.PrecursorMz))
                {
                    list.Add(scan.PrecursorMz);
                    if (scan.ScanType == MSScanType.MRM && scan.Mz.Length > 0)
                    {
                        mrm.Add(new double[] { scan.PrecursorMz, scan.Mz[0] });
                    }
                }
            }
            // Scans at MS and higher levels give All, only higher levels give MSMS, and anything
            // else (including no scans) gives MS; polarity likewise gives Mixed, Negative or
            // Positive, with Positive when there are no scans.
            MSLevel = ms1 && ms2 ? MSLevel.All : ms2 ? MSLevel.MSMS : MSLevel.MS;
            IonPolarity = positive && negative ? IonPolarity.Mixed : negative ? IonPolarity.Negative : IonPolarity.Positive;
            foreach (KeyValuePair<MSScanType, List<double>> pair in precursors)
            {
                m_types[pair.Key] = new BDAMSScanTypeInformation(pair.Key, polarities[pair.Key], pair.Value.ToArray());
            }
            MRMTransitions = mrm.ToArray();
            // When no scan gave an m/z range, the mass range is an empty MinMaxRange; its value
            // type and unit are set in both cases.
            MinMaxRange range = low <= high ? new MinMaxRange(low, high) : new MinMaxRange();
            range.DataValueType = DataValueType.MassToChargeRatio;
            range.DataUnit = DataUnit.Mz;
            MassRange = range;
        }

        public double[] CollisionEnergy
        {
            // Each read returns a new array copied from the list.
            get { return new List<double>(CollisionEnergies).ToArray(); }
        }

        public double[] FragmentorVoltage
        {
            get { return new List<double>(FragmentorVoltages).ToArray(); }
        }

        public IRange MassRange { get; private set; }

        public DeviceType DeviceType { get; private set; }

        public MSLevel MSLevel { get; private set; }

        public MSScanType ScanTypes { get; private set; }

        public IonPolarity IonPolarity { get; private set; }

        public IonizationMode IonModes { get; private set; }

        public MSStorageMode SpectraFormat { get; private set; }

        public ICoreList<double> CollisionEnergies { get; private set; }

        public ICoreList<double> FragmentorVoltages { get; private set; }

        public double[][] MRMTransitions { get; private set; }

        public int ScanTypesInformationCount
        {
            get { return m_types.Count; }
        }

        public IBDAMSScanTypeInformation GetMSScanTypeInformation(MSScanType scanType)
        {
            BDAMSScanTypeInformation info;
            return m_types.TryGetValue(scanType, out info) ? info : null;
        }

        /// <summary>The stand-in's scans do not record cycle lengths.</summary>
        public bool IsFixedCycleLengthDataPresent()
        {
            // Always false here.
            return false;
        }
    }

    /// <summary>What a data folder holds.</summary>
    [Serializable]
    public partial class BDAFileInformation : IBDAFileInformation
    {
        /// <summary>
        /// The folder is not serialized; DataFileName, SeparationTechnique and the MS information
        /// go with the object, while the methods below read the folder and need an instance built
        /// from one.
        /// </summary>
        [NonSerialized]
        private DataFolder m_folder;
        private BDAMSScanFileInformation m_msInfo;

        internal BDAFileInformation(DataFolder folder)
        {
            m_folder = folder;
            // The MS scan information is computed once, here, from every scan of the folder.
            m_msInfo = new BDAMSScanFileInformation(folder);
            DataFileName = folder.Path;
            SeparationTechnique = folder.Separation;
        }

        public string DataFileName { get; private set; }

        public IBDAMSScanFileInformation MSScanFileInformation
        {
            get { return m_msInfo; }
        }

        public SeparationTechnique SeparationTechnique { get; private set; }

        public bool IsMSDataPresent()
        {
            return m_folder.Scans.Count > 0;
        }

        public bool IsNonMSDataPresent()
        {
            return m_folder.Signals.Count > 0;
        }

        /// <summary>The stand-in's text form holds no UV spectra.</summary>
        public bool IsUVSpectralDataPresent()
        {
            return false;
        }

        public bool IsUVSignalPresent(DeviceType deviceType, string signalName, ref string description)
        {
            foreach (SignalTrace signal in m_folder.Signals)
            {
                // The first signal of the device type whose name matches wins; an empty or null
                // name takes the first signal of that device type.
                if (signal.DeviceType == deviceType && (string.IsNullOrEmpty(signalName) || signal.Name == signalName))
                {
                    description = signal.Description;
                    return true;
                }
            }
            return false;
        }

        public string GetDeviceName(DeviceType deviceType)
        {
            foreach (SignalTrace signal in m_folder.Signals)
            {
                if (signal.DeviceType == deviceType)
                {
                    // The name is the label of the device type, not the signal's own DeviceName.
                    return DataFolder.DeviceLabel(deviceType);
                }
            }
            // Falls back to "MS" only when the folder has scans and the type is the MS device's
            // type.
            return m_folder.Scans.Count > 0 && deviceType == m_msInfo.DeviceType ? "MS" : string.Empty;
        }

        private static bool Stores(SignalTrace signal, StoredDataType storedDataType)
        {
            // DEFAULT, BDAData and Chromatogram accept every signal. UVData accepts the four
            // wavelength detector types, and AnalogSignals accepts ADC, fluorescence and Other.
            // The tests use equality, so any other value, including a combination of flags,
            // accepts none.
            if (storedDataType == StoredDataType.DEFAULT || storedDataType == StoredDataType.BDAData || storedDataType == StoredDataType.Chromatogram)
            {
                return true;
            }
            if (storedDataType == StoredDataType.UVData)
            {
                return signal.DeviceType == DeviceType.DiodeArrayDetector || signal.DeviceType == DeviceType.MultiWavelengthDetector
                    || signal.DeviceType == DeviceType.VariableWavelengthDetector || signal.DeviceType == DeviceType.UltraVioletDetector;
            }
            if (storedDataType == StoredDataType.AnalogSignals)
            {
                return signal.DeviceType == DeviceType.ADC || signal.DeviceType == DeviceType.FluorescenceDetector || signal.DeviceType == DeviceType.Other;
            }
            return false;
        }

        public DataTable GetDeviceTable(StoredDataType storedDataType)
        {
            DataTable table = new DataTable("Devices");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("OrdinalNumber", typeof(int));
            table.Columns.Add("Type", typeof(DeviceType));
            table.Columns.Add("ModelNumber", typeof(string));
            table.Columns.Add("StoredDataType", typeof(StoredDataType));
            // The MS row is listed for DEFAULT, BDAData or any value that includes the
            // MassSpecDevice flag.
            bool ms = storedDataType == StoredDataType.DEFAULT || storedDataType == StoredDataType.BDAData
                || (storedDataType & StoredDataType.MassSpecDevice) != 0;
            if (ms && m_folder.Scans.Count > 0)
            {
                // One MS row: name "MS", ordinal 1, and the device type's name as the model
                // number.
                table.Rows.Add("MS", 1, m_msInfo.DeviceType, m_msInfo.DeviceType.ToString(), StoredDataType.MassSpecDevice);
            }
            // Signals are grouped by DeviceName, so each device appears once, with the ordinal and
            // type of its first signal.
            List<string> seen = new List<string>();
            foreach (SignalTrace signal in m_folder.Signals)
            {
                if (!Stores(signal, storedDataType) || seen.Contains(signal.DeviceName))
                {
                    continue;
                }
                seen.Add(signal.DeviceName);
                table.Rows.Add(DataFolder.DeviceLabel(signal.DeviceType), signal.Ordinal, signal.DeviceType, DataFolder.DeviceLabel(signal.DeviceType),
                    StoredDataType.Chromatogram);
            }
            return table;
        }

        public DataTable GetSignalTable(string deviceName, StoredDataType storedDataType)
        {
            DataTable table = new DataTable("Signals");
            table.Columns.Add("SignalName", typeof(string));
            table.Columns.Add("SignalDescription", typeof(string));
            table.Columns.Add("Unit", typeof(string));
            table.Columns.Add("DeviceName", typeof(string));
            foreach (SignalTrace signal in m_folder.Signals)
            {
                // The device name matches without regard to case; the signal must also pass the
                // same stored data test as the device table.
                if (string.Equals(signal.DeviceName, deviceName, StringComparison.OrdinalIgnoreCase) && Stores(signal, storedDataType))
                {
                    table.Rows.Add(signal.Name, signal.Description, signal.Unit, signal.DeviceName);
                }
            }
            return table;
        }
    }

    /// <summary>One sample information item.</summary>
    [Serializable]
    public class BDASampleData : IBDASampleData
    {
        public string InternalName { get; set; }

        public string DisplayName { get; set; }

        public object DataValue { get; set; }

        public string DisplayValue { get; set; }
    }
    #endregion

    /// <summary>
    /// The device layer's reader of a data file: answers the program's requests from the data
    /// folder the stand-in reads (stubs/DataAccess).
    /// </summary>
    public class BDADataAccess : IBDADataAccess
    {
        private readonly DataFolder m_folder;
        private readonly BDAFileInformation m_fileInformation;

        /// <summary>Opens a data folder (IOException when it or its scan file is missing).</summary>
        public BDADataAccess(string path)
        {
            // The folder is read once here; everything else this object returns comes from it.
            m_folder = DataFolder.Open(path);
            m_fileInformation = new BDAFileInformation(m_folder);
        }

        /// <summary>The data folder read.</summary>
        public DataFolder Folder
        {
            get { return m_folder; }
        }

        public IBDAFileInformation FileInformation
        {
            get { return m_fileInformation; }
        }

        #region Sample information
        /// <summary>The sample information of a data folder in a category: one table, Table1 (FileName, InternalName, DisplayName, DataValue, DisplayValue).</summary>
        public static DataSet GetSampleData(string path, SampleCategory category)
        {
            // Opens the folder again on every call.
            return SampleData(DataFolder.Open(path), category);
        }

        /// <summary>The sample information of a data folder in a category as names, units and values.</summary>
        public static void GetSampleData(string path, SampleCategory category, out string[] attributes, out string[] units, out string[] values)
        {
            List<string> names = new List<string>();
            List<string> texts = new List<string>();
            foreach (SampleItem item in DataFolder.Open(path).SampleItems)
            {
                // The Default category selects every item; any other category selects only items
                // of that category.
                if (category == SampleCategory.Default || item.Category == category)
                {
                    names.Add(item.Name);
                    texts.Add(item.Value);
                }
            }
            attributes = names.ToArray();
            values = texts.ToArray();
            // Every unit is an empty string, one for each attribute, so the three arrays have the
            // same length.
            units = new string[attributes.Length];
            for (int i = 0; i < units.Length; i++)
            {
                units[i] = string.Empty;
            }
        }

        internal static DataSet SampleData(DataFolder folder, SampleCategory category)
        {
            DataSet dataSet = new DataSet("SampleInfo");
            DataTable table = dataSet.Tables.Add("Table1");
            table.Columns.Add("FileName", typeof(string));
            table.Columns.Add("InternalName", typeof(string));
            table.Columns.Add("DisplayName", typeof(string));
            table.Columns.Add("DataValue", typeof(object));
            table.Columns.Add("DisplayValue", typeof(string));
            foreach (SampleItem item in folder.SampleItems)
            {
                if (category == SampleCategory.Default || item.Category == category)
                {
                    // A date and time (e.g. AcqTime = 2024-05-01T10:30:00) is held as a DateTime.
                    DateTime time;
                    // Only text in the sortable "s" format becomes a DateTime in DataValue; other
                    // text stays a string, and DisplayValue always keeps the original text.
                    object value = DateTime.TryParseExact(item.Value, "s", CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ? (object)time : item.Value;
                    // InternalName and DisplayName both hold the item's name, and FileName is the
                    // last segment of the folder path.
                    table.Rows.Add(Path.GetFileName(folder.Path), item.Name, item.Name, value, item.Value);
                }
            }
            return dataSet;
        }

        /// <summary>The sample information whose internal names start with the prefix (all for an empty one).</summary>
        public DataSet GetSampleData(string prefix)
        {
            DataSet all = SampleData(m_folder, SampleCategory.Default);
            // A null or empty prefix returns every item.
            if (string.IsNullOrEmpty(prefix))
            {
                return all;
            }
            DataTable table = all.Tables[0];
            // Rows are removed from the end backwards, so a removal never shifts a row that has
            // not yet been checked; the prefix is compared without regard to case.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                if (!table.Rows[i]["InternalName"].ToString().StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    table.Rows.RemoveAt(i);
                }
            }
            return all;
        }
        #endregion

        #region Selections
        /// <summary>The scan selection of a chromatogram filter.</summary>
        internal static ScanSelection Selection(IBDAChromFilter filter)
        {
            // Copies the level, polarity and scan type limits; a retention time limit is added
            // only when ScanRange is set and not empty.
            ScanSelection selection = new ScanSelection();
            selection.Level = filter.MSLevelFilter;
            selection.Polarity = filter.IonPolarityFilter;
            selection.ScanTypes = filter.MSScanTypeFilter;
            if (filter.ScanRange != null && !filter.ScanRange.IsEmpty())
            {
                selection.TimeRanges.Add(new double[] { filter.ScanRange.Min, filter.ScanRange.Max });
            }
            SetRange(filter.CollisionEnergy, delegate(double min, double max) { selection.CollisionEnergyMin = min; selection.CollisionEnergyMax = max; });
            SetRange(filter.FragmentorVoltage, delegate(double min, double max) { selection.FragmentorMin = min; selection.FragmentorMax = max; });
            SetPrecursor(filter.MzOfInterestRanges, selection);
            return selection;
        }

        /// <summary>The scan selection of a spectrum filter (without its time ranges).</summary>
        internal static ScanSelection Selection(IBDASpecFilter filter)
        {
            // Time ranges are left out here, because SelectInRanges fills them for each request;
            // scan ids, when given, are copied into a new list.
            ScanSelection selection = new ScanSelection();
            selection.Level = filter.MSLevelFilter;
            selection.Polarity = filter.IonPolarityFilter;
            selection.ScanTypes = filter.MSScanTypeFilter;
            if (filter.ScanIds != null)
            {
                selection.ScanIds = new List<int>(filter.ScanIds);
            }
            SetRange(filter.CollisionEnergy, delegate(double min, double max) { selection.CollisionEnergyMin = min; selection.CollisionEnergyMax = max; });
            SetRange(filter.FragmentorVoltage, delegate(double min, double max) { selection.FragmentorMin = min; selection.FragmentorMax = max; });
            SetPrecursor(filter.MzOfInterestRanges, selection);
            return selection;
        }

        private delegate void RangeSetter(double min, double max);

        /// <summary>
        /// A null or empty range sets no limit.
        /// </summary>
        private static void SetRange(IRange range, RangeSetter setter)
        {
            if (range != null && !range.IsEmpty())
            {
                // A single value is widened by 0.05 on each side so that stored values near it
                // still match; for example, a collision energy of 20 selects 19.95 to 20.05, while
                // a range with width keeps its exact bounds.
                double tolerance = range.Min == range.Max ? 0.05 : 0.0;
                setter(range.Min - tolerance, range.Max + tolerance);
            }
        }

        /// <summary>
        /// All usable precursor ranges are merged into one span from the lowest minimum to the
        /// highest maximum, so gaps between ranges are included; for example, 100 to 101 and 300 to
        /// 301 select 100 to 301.
        /// </summary>
        private static void SetPrecursor(IRange[] ranges, ScanSelection selection)
        {
            if (ranges == null || ranges.Length == 0)
            {
                return;
            }
            double min = double.MaxValue, max = double.MinValue;
            foreach (IRange range in ranges)
            {
                if (range != null && !range.IsEmpty())
                {
                    min = Math.Min(min, range.Min);
                    max = Math.Max(max, range.Max);
                }
            }
            // When every range was null or empty, min stays above max and no precursor limit is
            // set.
            if (min <= max)
            {
                // A single m/z is widened by the larger of 0.01 and 10e-6 times the value; for
                // example, 500 gives 0.005, so 0.01 applies and the span is 499.99 to 500.01,
                // while 2000 gives 2000 plus or minus 0.02.
                double tolerance = min == max ? Math.Max(0.01, min * 10e-6) : 0.0;
                selection.PrecursorMin = min - tolerance;
                selection.PrecursorMax = max + tolerance;
            }
        }
        #endregion

        #region Chromatograms
        public IBDAChromData[] ReadChromatogram(IBDAChromFilter filter)
        {
            if (filter == null)
            {
                // A null filter reads the default TIC.
                filter = new BDAChromFilter();
            }
            List<IBDAChromData> result = new List<IBDAChromData>();
            ScanSelection selection = Selection(filter);
            double[] times;
            float[] values;
            int[] ids;
            // MRM is handled before the switch; a file with no transitions gives an empty array.
            if (filter.ChromatogramType == ChromType.MRM)
            {
                // One chromatogram per MRM transition: the product ion's abundance in the MRM scans
                // of its precursor. Its m/z of interest is the precursor, its signal range the product.
                foreach (double[] transition in m_fileInformation.MSScanFileInformation.MRMTransitions)
                {
                    // Each transition gets its own selection, because the precursor limits are set
                    // on it.
                    ScanSelection one = Selection(filter);
                    one.PrecursorMin = transition[0] - 0.05;
                    one.PrecursorMax = transition[0] + 0.05;
                    // The precursor is matched within plus or minus 0.05 and the product within
                    // plus or minus 0.5; for example, transition (300.1, 150.2) reads precursors
                    // 300.05 to 300.15 and product m/z 149.7 to 150.7.
                    m_folder.Eic(one, new double[] { transition[1] - 0.5 }, new double[] { transition[1] + 0.5 }, out times, out values, out ids);
                    BDAChromData chrom = MSChrom(times, values, ids, filter, new IRange[] { new CenterWidthRange(transition[1], 0.0) });
                    // This changes the filter clone that MSChrom stored in the chromatogram, not
                    // the caller's filter.
                    chrom.ChromFilter.MzOfInterestRanges = new IRange[] { new MinMaxRange(transition[0], transition[0]) };
                    result.Add(chrom);
                }
                return result.ToArray();
            }
            // Types other than BPC and EIC (TIC among them) read the TIC.
            switch (filter.ChromatogramType)
            {
                case ChromType.BPC:
                    m_folder.Bpc(selection, out times, out values, out ids);
                    result.Add(MSChrom(times, values, ids, filter, null));
                    break;
                case ChromType.EIC:
                    // Without include ranges the EIC is read with empty bound arrays.
                    IRange[] ranges = filter.IncludeMassRanges ?? new IRange[0];
                    // One read covers all ranges when asked, or when there is at most one range;
                    // otherwise each range gives its own chromatogram, in the order of the ranges.
                    if (filter.SingleChromatogramForAllMasses || ranges.Length <= 1)
                    {
                        m_folder.Eic(selection, Lows(ranges), Highs(ranges), out times, out values, out ids);
                        result.Add(MSChrom(times, values, ids, filter, ranges));
                    }
                    else
                    {
                        foreach (IRange range in ranges)
                        {
                            IRange[] one = new IRange[] { range };
                            m_folder.Eic(selection, Lows(one), Highs(one), out times, out values, out ids);
                            result.Add(MSChrom(times, values, ids, filter, one));
                        }
                    }
                    break;
                default:
                    m_folder.Tic(selection, out times, out values, out ids);
                    result.Add(MSChrom(times, values, ids, filter, null));
                    break;
            }
            return result.ToArray();
        }

        /// <summary>
        /// Lows and Highs give parallel arrays of the ranges' bounds, index for index; every
        /// element must be non-null.
        /// </summary>
        private static double[] Lows(IRange[] ranges)
        {
            double[] lows = new double[ranges.Length];
            for (int i = 0; i < ranges.Length; i++)
            {
                lows[i] = ranges[i].Min;
            }
            return lows;
        }

        private static double[] Highs(IRange[] ranges)
        {
            double[] highs = new double[ranges.Length];
            for (int i = 0; i < ranges.Length; i++)
            {
                highs[i] = ranges[i].Max;
            }
            return highs;
        }

        private BDAChromData MSChrom(double[] times, float[] values, int[] ids, IBDAChromFilter filter, IRange[] massRanges)
        {
            // Scan types and polarity come from the filter's own selection, so they describe every
            // scan the filter matches, not only those the trace was built from. Polarity takes the
            // first scan's value and becomes Mixed, for good, when another value appears; with no
            // scans it stays Unspecified and the types stay None.
            MSScanType scanTypes = MSScanType.None;
            IonPolarity polarity = IonPolarity.Unspecified;
            ScanSelection selection = Selection(filter);
            foreach (ScanRecord scan in m_folder.Select(selection))
            {
                scanTypes |= scan.ScanType;
                polarity = polarity == IonPolarity.Unspecified || polarity == scan.Polarity ? scan.Polarity : IonPolarity.Mixed;
            }
            // The chromatogram keeps a clone of the filter, so later changes to the caller's
            // filter do not alter it.
            BDAChromData chrom = new BDAChromData(times, values, ids, filter.Clone(), m_fileInformation.MSScanFileInformation.DeviceType, scanTypes, polarity);
            chrom.MeasuredMassRange = massRanges;
            // Only records the filter's DoCycleSum flag.
            chrom.IsCycleSummed = filter.DoCycleSum;
            return chrom;
        }

        /// <summary>A non-MS signal (e.g. a UV trace) of a device ("DAD1") by name; null when there is none.</summary>
        public IBDAChromData ReadSignal(string deviceName, string signalName)
        {
            foreach (SignalTrace signal in m_folder.Signals)
            {
                // The device name matches without regard to case; an empty signal name takes the
                // device's first signal, and the first match is returned.
                if (string.Equals(signal.DeviceName, deviceName, StringComparison.OrdinalIgnoreCase)
                    && (string.IsNullOrEmpty(signalName) || signal.Name == signalName))
                {
                    // The signal's arrays are copied, so changing the result does not change the
                    // folder's trace; the chromatogram has no scan ids and no filter.
                    BDAChromData chrom = new BDAChromData((double[])signal.Times.Clone(), (float[])signal.Values.Clone(), null, null,
                        signal.DeviceType, MSScanType.None, IonPolarity.Unspecified);
                    chrom.SignalName = signal.Name;
                    chrom.DeviceName = DataFolder.DeviceLabel(signal.DeviceType);
                    chrom.DeviceNumber = signal.Ordinal;
                    return chrom;
                }
            }
            return null;
        }

        public IBDAChromData[] GetMultipleEicChromatograms(IBDAMultiEicParameters parameters)
        {
            List<IBDAChromData> result = new List<IBDAChromData>();
            BDAMultiEicParameters expansion = parameters as BDAMultiEicParameters ?? new BDAMultiEicParameters();
            // Each entry of the list becomes one EIC read, and the results are returned in list
            // order.
            foreach (IEicRtMzRanges eic in parameters.EicRtMzList)
            {
                // Each entry starts from a clone of the shared filter, so the changes below never
                // reach parameters.ChromFilter or another entry.
                IBDAChromFilter filter = parameters.ChromFilter.Clone();
                filter.ChromatogramType = ChromType.EIC;
                // With either bound NaN, the time limit of the shared filter, if any, stays.
                if (!double.IsNaN(eic.RtMin) && !double.IsNaN(eic.RtMax))
                {
                    filter.ScanRange = new MinMaxRange(eic.RtMin, eic.RtMax);
                }
                List<IRange> ranges = new List<IRange>();
                foreach (double mz in eic.MzList)
                {
                    double low, high;
                    // The expansion settings are copied into a new BDAMultiEicParameters, because
                    // Expand is not part of the interface, so any implementation of the parameters
                    // can be expanded.
                    BDAMultiEicParameters local = new BDAMultiEicParameters();
                    local.MzExpansionMode = parameters.MzExpansionMode;
                    local.SingleMzExpansionWidth = parameters.SingleMzExpansionWidth;
                    local.SinglePpmExpansionWidth = parameters.SinglePpmExpansionWidth;
                    local.AsymmetricMzWidthLow = parameters.AsymmetricMzWidthLow;
                    local.AsymmetricMzWidthHigh = parameters.AsymmetricMzWidthHigh;
                    local.Expand(mz, out low, out high);
                    ranges.Add(new MinMaxRange(low, high));
                }
                // An entry with no m/z values gets an empty include array.
                filter.IncludeMassRanges = ranges.ToArray();
                // Forcing a single chromatogram makes ReadChromatogram return exactly one trace
                // per entry.
                filter.SingleChromatogramForAllMasses = true;
                IBDAChromData[] chroms = ReadChromatogram(filter);
                result.AddRange(chroms);
            }
            return result.ToArray();
        }
        #endregion

        #region Spectra
        /// <summary>Spectra of the scans the filter selects (one per time range, or per scan cycle).</summary>
        public IBDASpecData[] ReadSpectrum(IBDASpecFilter filter)
        {
            if (filter == null)
            {
                // A null filter reads the default: one averaged spectrum over all scans.
                filter = new BDASpecFilter();
            }
            List<IBDASpecData> result = new List<IBDASpecData>();
            ScanSelection selection = Selection(filter);
            List<List<ScanRecord>> groups = new List<List<ScanRecord>>();
            List<IRange[]> groupRanges = new List<IRange[]>();
            // With ExtractByCycle, every selected scan forms its own group, with its own retention
            // time as its time range.
            if (filter.ExtractByCycle)
            {
                foreach (ScanRecord scan in SelectInRanges(selection, filter.ScanRange))
                {
                    groups.Add(new List<ScanRecord>(new ScanRecord[] { scan }));
                    groupRanges.Add(new IRange[] { new MinMaxRange(scan.RetentionTime, scan.RetentionTime) });
                }
            }
            else
            {
                // Otherwise all selected scans form one group; without filter time ranges, the
                // group's range spans the first and last scans returned. A selection with no scans
                // gives no spectrum.
                List<ScanRecord> scans = SelectInRanges(selection, filter.ScanRange);
                if (scans.Count > 0)
                {
                    groups.Add(scans);
                    groupRanges.Add(filter.ScanRange ?? new IRange[] { new MinMaxRange(scans[0].RetentionTime, scans[scans.Count - 1].RetentionTime) });
                }
            }
            for (int g = 0; g < groups.Count; g++)
            {
                // Spectra of different polarity, MS level or precursor are not combined.
                foreach (List<ScanRecord> part in SplitByKind(groups[g]))
                {
                    BDASpecData spec = Combine(part, filter, groupRanges[g]);
                    if (filter.BackgroundScanRanges != null && filter.BackgroundScanRanges.Length > 0)
                    {
                        // The background uses the filter's selection with the polarity of this
                        // part, so a mixed-polarity request subtracts background of the same
                        // polarity from each part.
                        ScanSelection background = Selection(filter);
                        background.Polarity = part[0].Polarity;
                        List<ScanRecord> backgroundScans = SelectInRanges(background, filter.BackgroundScanRanges);
                        if (backgroundScans.Count > 0)
                        {
                            // The background is always averaged, whatever the filter asks for.
                            BDASpecFilter averaged = (BDASpecFilter)filter.Clone();
                            averaged.AverageSpectrum = true;
                            spec = Subtract(spec, Combine(backgroundScans, averaged, filter.BackgroundScanRanges));
                        }
                    }
                    result.Add(spec);
                }
            }
            return result.ToArray();
        }

        private List<ScanRecord> SelectInRanges(ScanSelection selection, IRange[] ranges)
        {
            // The selection is reused for several calls, so old time ranges are cleared first.
            selection.TimeRanges.Clear();
            if (ranges != null)
            {
                foreach (IRange range in ranges)
                {
                    if (range != null && !range.IsEmpty())
                    {
                        // A single time takes the scan nearest to it.
                        if (range.Min == range.Max)
                        {
                            // A point range becomes the exact time of the nearest scan that passes
                            // the selection's other limits.
                            ScanRecord nearest = Nearest(selection, range.Min);
                            if (nearest != null)
                            {
                                selection.TimeRanges.Add(new double[] { nearest.RetentionTime, nearest.RetentionTime });
                            }
                        }
                        else
                        {
                            selection.TimeRanges.Add(new double[] { range.Min, range.Max });
                        }
                    }
                }
                // When ranges were given but none gave a usable time (all null, empty, or no
                // nearest scan), no scans are returned, rather than all scans. A null array, or an
                // empty one, selects every scan.
                if (selection.TimeRanges.Count == 0 && ranges.Length > 0)
                {
                    return new List<ScanRecord>();
                }
            }
            return m_folder.Select(selection);
        }

        private ScanRecord Nearest(ScanSelection selection, double time)
        {
            ScanRecord best = null;
            // The time ranges are set aside so that the search covers every scan passing the other
            // limits, then put back. Ties keep the earlier scan returned, because only a strictly
            // smaller distance replaces it.
            List<double[]> saved = new List<double[]>(selection.TimeRanges);
            selection.TimeRanges.Clear();
            foreach (ScanRecord scan in m_folder.Select(selection))
            {
                if (best == null || Math.Abs(scan.RetentionTime - time) < Math.Abs(best.RetentionTime - time))
                {
                    best = scan;
                }
            }
            selection.TimeRanges.AddRange(saved);
            return best;
        }

        private static List<List<ScanRecord>> SplitByKind(List<ScanRecord> scans)
        {
            Dictionary<string, List<ScanRecord>> kinds = new Dictionary<string, List<ScanRecord>>();
            List<List<ScanRecord>> ordered = new List<List<ScanRecord>>();
            foreach (ScanRecord scan in scans)
            {
                // Scans share a group only when polarity, level, precursor m/z and collision
                // energy all match; scan type and fragmentor voltage are not part of the key.
                // Groups keep the order in which their first scan was met.
                string key = scan.Polarity + "|" + scan.Level + "|" + scan.PrecursorMz.ToString("R", CultureInfo.InvariantCulture) + "|"
                    + scan.CollisionEnergy.ToString("R", CultureInfo.InvariantCulture);
                List<ScanRecord> list;
                if (!kinds.TryGetValue(key, out list))
                {
                    kinds[key] = list = new List<ScanRecord>();
                    ordered.Add(list);
                }
                list.Add(scan);
            }
            return ordered;
        }

        private BDASpecData Combine(List<ScanRecord> scans, IBDASpecFilter filter, IRange[] timeRanges)
        {
            double[] mz;
            float[] abundance;
            // Sums or averages the scans according to AverageSpectrum; scans must not be empty,
            // which both callers ensure.
            DataFolder.Combine(scans, filter.AverageSpectrum, out mz, out abundance);
            ScanRecord first = scans[0];
            List<IRange> acquired = new List<IRange>();
            if (timeRanges != null)
            {
                foreach (IRange range in timeRanges)
                {
                    if (range != null && !range.IsEmpty())
                    {
                        acquired.Add(new MinMaxRange(range.Min, range.Max));
                    }
                }
            }
            // With no usable time range, or a single point range for a single scan, the acquired
            // range becomes the span from the first to the last scan's retention time.
            if (acquired.Count == 0 || (acquired.Count == 1 && acquired[0].Min == acquired[0].Max && scans.Count == 1))
            {
                acquired.Clear();
                acquired.Add(new MinMaxRange(first.RetentionTime, scans[scans.Count - 1].RetentionTime));
            }
            MSStorageMode storage = m_folder.Centroided ? MSStorageMode.PeakDetectedSpectrum : MSStorageMode.ProfileSpectrum;
            BDASpecData spec = new BDASpecData(mz, abundance, filter.Clone(), first.Polarity, storage, acquired.ToArray());
            MSDetails details = new MSDetails();
            details.IonPolarity = first.Polarity;
            details.IonizationMode = m_folder.Ionization;
            // Every level above MS is reported as stage 2.
            details.MSStage = first.Level == MSLevel.MS ? 1 : 2;
            details.MSStorageMode = storage;
            details.ScanID = first.ScanId;
            details.ParentScanID = first.ParentScanId;
            details.CollisionEnergy = first.CollisionEnergy;
            details.FragmentorVoltage = first.FragmentorVoltage;
            details.ChargeState = first.PrecursorCharge;
            details.NumScanForExtractSpectrum = scans.Count;
            MSScanType scanTypes = MSScanType.None;
            foreach (ScanRecord scan in scans)
            {
                scanTypes |= scan.ScanType;
            }
            details.MSScanType = scanTypes;
            // A precursor is recorded only when the first scan has one above 0.
            if (first.PrecursorMz > 0)
            {
                details.MZOfInterest.Add(new MinMaxRange(first.PrecursorMz, first.PrecursorMz));
            }
            spec.MSDetails = details;
            // The scan record lists every combined scan in order; the method number is always 1,
            // and the time segment is the first scan's.
            int[] ids = new int[scans.Count];
            double[] times = new double[scans.Count];
            for (int i = 0; i < scans.Count; i++)
            {
                ids[i] = scans[i].ScanId;
                times[i] = scans[i].RetentionTime;
            }
            spec.MSOverallScanRecordInformation = new MSOverallScanRecordInfo(ids, times);
            spec.MSOverallScanRecordInformation.TimeSegmentID = first.TimeSegment;
            spec.MSOverallScanRecordInformation.MethodNumber = 1;
            return spec;
        }

        /// <summary>The spectrum minus the background (points at equal m/z; negative results are 0).</summary>
        private static BDASpecData Subtract(BDASpecData spec, BDASpecData background)
        {
            // Works on copies, so the input spectrum is unchanged.
            double[] x = (double[])spec.XArray.Clone();
            float[] y = (float[])spec.YArray.Clone();
            double[] bx = background.XArray;
            float[] by = background.YArray;
            // Both X arrays must be in ascending m/z order. j only moves forward, skipping
            // background points below the tolerance window of the current point.
            int j = 0;
            for (int i = 0; i < x.Length; i++)
            {
                // The tolerance is 5 ppm with a floor of 0.0001; for example, m/z 500 gives
                // 0.0025, while m/z 10 gives 5e-5, so 0.0001 applies.
                double tolerance = Math.Max(1e-4, x[i] * 5e-6);
                while (j < bx.Length && bx[j] < x[i] - tolerance)
                {
                    j++;
                }
                // A point with no background point within tolerance keeps its value. j is not
                // advanced after a match, so one background point can be subtracted from several
                // neighbouring points.
                if (j < bx.Length && Math.Abs(bx[j] - x[i]) <= tolerance)
                {
                    y[i] = Math.Max(0f, y[i] - by[j]);
                }
            }
            // The result shares the spectrum's filter, details and scan record objects.
            BDASpecData result = new BDASpecData(x, y, spec.SpecFilter, spec.IonPolarity, spec.MSStorageMode, spec.AcquiredTimeRange);
            result.MSDetails = spec.MSDetails;
            result.MSOverallScanRecordInformation = spec.MSOverallScanRecordInformation;
            return result;
        }

        /// <summary>
        /// The spectrum of a chromatogram peak: the apex scan, or the average of the scans whose
        /// chromatogram value is above the height threshold (percent of the peak's height); the
        /// background (average of the scans just before the start and after the end) subtracted
        /// when asked.
        /// </summary>
        public IBDASpecData[] ReadSpectrum(IBDAPeakSpectrumParameters parameters)
        {
            // Only the final (background-subtracted when asked) spectrum of each pair is returned.
            IBDASpecPair[] pairs = ReadSpectrumPair(parameters);
            List<IBDASpecData> result = new List<IBDASpecData>();
            foreach (IBDASpecPair pair in pairs)
            {
                result.Add(pair.Final);
            }
            return result.ToArray();
        }

        public IBDASpecPair[] ReadSpectrumPair(IBDAPeakSpectrumParameters parameters)
        {
            // The spectrum filter is cloned, so the overrides below never reach the caller's
            // filter.
            IBDASpecFilter filter = parameters.SpecFilter.Clone();
            IBDAPeakSpecFilter peak = parameters.PeakFilter;
            double start = parameters.PeakStart, end = parameters.PeakEnd, apex = parameters.PeakApex;
            List<IRange> ranges = new List<IRange>();
            // A point range at the apex makes ReadSpectrum take the single scan nearest to it.
            if (peak.UseApexScan)
            {
                ranges.Add(new MinMaxRange(apex, apex));
            }
            else
            {
                IBDAChromData chrom = parameters.Chromatogram;
                if (chrom != null && chrom.TotalDataPoints > 0)
                {
                    double[] x = chrom.XArray;
                    float[] y = chrom.YArray;
                    // The peak's height is the highest chromatogram value between PeakStart and
                    // PeakEnd, or 0 when no point falls inside.
                    double max = 0;
                    for (int i = 0; i < x.Length; i++)
                    {
                        if (x[i] >= start && x[i] <= end)
                        {
                            max = Math.Max(max, y[i]);
                        }
                    }
                    double threshold = max * peak.PeakHeightThreshold / 100.0;
                    double low = double.NaN, high = double.NaN;
                    // The time range spans the first and last points at or above the threshold, so
                    // dips below it inside that span are still included. For example, values 100,
                    // 400, 1000, 600, 150 at a 20 percent threshold (200) keep the times of 400
                    // through 600. With a height of 0 every point in the window passes.
                    for (int i = 0; i < x.Length; i++)
                    {
                        if (x[i] >= start && x[i] <= end && y[i] >= threshold)
                        {
                            low = double.IsNaN(low) ? x[i] : Math.Min(low, x[i]);
                            high = double.IsNaN(high) ? x[i] : Math.Max(high, x[i]);
                        }
                    }
                    // When no point qualifies, the whole peak window is used.
                    ranges.Add(double.IsNaN(low) ? new MinMaxRange(start, end) : new MinMaxRange(low, high));
                }
                else
                {
                    ranges.Add(new MinMaxRange(start, end));
                }
            }
            filter.ScanRange = ranges.ToArray();
            // Background subtraction inside ReadSpectrum is switched off; the peak's own
            // background is handled below. One averaged spectrum per kind is forced.
            filter.BackgroundScanRanges = null;
            filter.ExtractByCycle = false;
            filter.AverageSpectrum = true;
            IBDASpecData[] foreground = ReadSpectrum(filter);
            // With AvoidReturningEmtpySpectrum, an empty result is retried with the scan nearest
            // the apex.
            if (foreground.Length == 0 && peak.AvoidReturningEmtpySpectrum)
            {
                filter.ScanRange = new IRange[] { new MinMaxRange(apex, apex) };
                foreground = ReadSpectrum(filter);
            }
            List<IBDASpecPair> result = new List<IBDASpecPair>();
            foreach (IBDASpecData spec in foreground)
            {
                IBDASpecData final = spec;
                // Any background source other than None uses the same windows next to the peak.
                if (peak.BackgroundSource != BackgroundSourceType.None)
                {
                    // The windows are each half the peak's width, with a floor of 1e-6 on the full
                    // width, and lie directly before the start and after the end; for example, a
                    // peak from 5.0 to 5.4 gives 4.8 to 5.0 and 5.4 to 5.6.
                    double width = Math.Max(end - start, 1e-6) / 2.0;
                    IBDASpecFilter background = filter.Clone();
                    background.IonPolarityFilter = spec.IonPolarity;
                    background.ScanRange = new IRange[] { new MinMaxRange(start - width, start), new MinMaxRange(end, end + width) };
                    IBDASpecData[] backgroundSpectra = ReadSpectrum(background);
                    if (backgroundSpectra.Length > 0)
                    {
                        // Only the first background spectrum is used; ReadSpectrum returns
                        // BDASpecData, which the casts rely on.
                        final = Subtract((BDASpecData)spec, (BDASpecData)backgroundSpectra[0]);
                    }
                }
                // Foreground is the spectrum before subtraction; it equals Final when no
                // background was subtracted.
                result.Add(new BDASpecPair(spec, final));
            }
            return result.ToArray();
        }
        #endregion

        #region Scan records
        public IBdaMsScanRecordCollection GetScanRecordsInfo(MSScanType scanType)
        {
            ScanSelection selection = new ScanSelection();
            // All leaves the selection's scan type limit at its default, so every scan type is
            // returned.
            if (scanType != MSScanType.All)
            {
                selection.ScanTypes = scanType;
            }
            return new BdaMsScanRecordCollection(m_folder.Select(selection));
        }

        /// <summary>The records of the MS/MS scans.</summary>
        public IBdaMsScanRecordCollection GetDataDependentScanInfo()
        {
            ScanSelection selection = new ScanSelection();
            // Selects every scan above MS level, as ScanSelection treats MSMS.
            selection.Level = MSLevel.MSMS;
            return new BdaMsScanRecordCollection(m_folder.Select(selection));
        }

        /// <summary>Time segments: number and retention time range.</summary>
        public SortedDictionary<int, double[]> TimeSegments()
        {
            return m_folder.TimeSegments();
        }
        #endregion
    }

    /// <summary>Helpers of the device data contracts.</summary>
    internal static class Bda
    {
        public static IRange CloneRange(IRange range)
        {
            // Null stays null; otherwise the range's own Clone makes the copy.
            return range == null ? null : (IRange)range.Clone();
        }

        public static IRange[] CloneRanges(IRange[] ranges)
        {
            // A null array stays null, and null elements stay null in the new array.
            if (ranges == null)
            {
                return null;
            }
            IRange[] clone = new IRange[ranges.Length];
            for (int i = 0; i < ranges.Length; i++)
            {
                clone[i] = CloneRange(ranges[i]);
            }
            return clone;
        }
    }
}
