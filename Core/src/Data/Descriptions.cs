/*
 * Describes where a chromatogram or spectrum came from and what it contains, and turns that into
 * short display text. AcqDataSource names the data file and the recording device, and MSDetails
 * holds MS acquisition settings. DescriptionBase holds the data source shared by ChromDescription
 * and SpecDescription, and their MS subclasses each own an MSDetails. Every class copies itself
 * through a copy constructor or MemberwiseClone that also clones nested ranges, lists and details,
 * so a copy can be edited without touching the original. Setters turn null collections and details
 * into fresh empty objects, and the ToString methods rely on that.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Acquired data: the data file and the device that recorded it.</summary>
    [Serializable]
    public class AcqDataSource : IAcqDataSource
    {
        /// <summary>
        /// Strings start empty rather than null, so text built from them never shows a null, and
        /// the device number defaults to 1.
        /// </summary>
        public AcqDataSource()
        {
            DataSourceType = DataSourceType.AcquisitionData;
            DeviceNumber = 1;
            DeviceName = string.Empty;
            SignalName = string.Empty;
            SourcePath = string.Empty;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so DataSourceType and SignalName keep their
        /// defaults. A null path or device name is stored as an empty string.
        /// </summary>
        public AcqDataSource(string sourcePath, DeviceType deviceType, string deviceName, int deviceNumber)
            : this()
        {
            SourcePath = sourcePath ?? string.Empty;
            DeviceType = deviceType;
            DeviceName = deviceName ?? string.Empty;
            DeviceNumber = deviceNumber;
        }

        public DataSourceType DataSourceType { get; set; }

        public string SourcePath { get; set; }

        public string SourceTitle
        {
            get
            {
                // Backslashes become forward slashes and trailing slashes are dropped, so
                // Path.GetFileName returns the last path element even for a folder path:
                // "D:\Data\Run1.d\" gives "Run1.d". A null path gives an empty title.
                string path = (SourcePath ?? string.Empty).Replace('\\', '/').TrimEnd('/');
                return Path.GetFileName(path);
            }
        }

        public DeviceType DeviceType { get; set; }

        public int DeviceNumber { get; set; }

        public string DeviceName { get; set; }

        public string SignalName { get; set; }

        public object Clone()
        {
            // A shallow copy is enough because every field is a string, enum or int, so the copy
            // shares nothing that can be changed in place.
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return SourceTitle;
        }
    }

    /// <summary>The MS acquisition settings behind MS data.</summary>
    [Serializable]
    public class MSDetails : IMSDetails
    {
        /// <summary>
        /// Each instance owns this collection. Clone gives the copy its own, and the setter never
        /// stores null, so ToString can read Count without a check.
        /// </summary>
        private RangeCollection m_mzOfInterest = new RangeCollection();

        public MSDetails()
        {
            MSScanType = MSScanType.Scan;
            IonPolarity = IonPolarity.Positive;
            MSStage = 1;
            IsPrimary = true;
            NumScanForExtractSpectrum = 1;
            m_mzOfInterest.DataValueType = DataValueType.MassToChargeRatio;
            m_mzOfInterest.DataUnit = DataUnit.Mz;
        }

        public MSScanType MSScanType { get; set; }

        public IonPolarity IonPolarity { get; set; }

        public IonizationMode IonizationMode { get; set; }

        public int MSStage { get; set; }

        public MSStorageMode MSStorageMode { get; set; }

        public RangeCollection MZOfInterest
        {
            get { return m_mzOfInterest; }
            set { m_mzOfInterest = value ?? new RangeCollection(); }
        }

        public double CollisionEnergy { get; set; }

        public bool CollisionEnergyIsDynamic { get; set; }

        public bool IsCollisionEnergyFromAcqMethod { get; set; }

        public double FragmentorVoltage { get; set; }

        public bool IsFragmentorVoltageFromAcqMethod { get; set; }

        public int ChargeState { get; set; }

        public int ScanID { get; set; }

        public int ParentScanID { get; set; }

        public bool IsPrimary { get; set; }

        public int FragmentationMode { get; set; }

        public int NumScanForExtractSpectrum { get; set; }

        /// <summary>True when the data was taken at one collision energy out of several.</summary>
        public bool FilteredOnCollisionEnergy { get; set; }

        public IMSDetails Clone()
        {
            // MemberwiseClone copies the value fields, and the range collection is then cloned so
            // edits to the copy's m/z ranges do not reach this object.
            MSDetails clone = (MSDetails)MemberwiseClone();
            clone.m_mzOfInterest = m_mzOfInterest.Clone();
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>Text such as "+ESI Scan" or "+ESI Product Ion (301.14) CE=20".</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Any polarity other than positive or negative adds no sign.
            sb.Append(IonPolarity == IonPolarity.Negative ? "-" : IonPolarity == IonPolarity.Positive ? "+" : string.Empty);
            if (IonizationMode != IonizationMode.Unspecified)
            {
                sb.Append(BaseUtilities.GetEnumString(IonizationMode, true));
            }
            sb.Append(' ').Append(BaseUtilities.GetEnumString(MSScanType, true));
            if (m_mzOfInterest.Count > 0)
            {
                // Only the first m/z range is shown, as its center with up to four decimals in
                // invariant culture: a range from 301.1 to 301.2 prints " (301.15)".
                sb.Append(" (").Append(m_mzOfInterest[0].Center.ToString("0.####", CultureInfo.InvariantCulture)).Append(')');
            }
            // Collision energy is shown only beyond the first MS stage, to one decimal: MSStage 2
            // with CollisionEnergy 20.04 adds " CE=20".
            if (MSStage > 1)
            {
                sb.Append(" CE=").Append(CollisionEnergy.ToString("0.#", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }
    }

    /// <summary>The common part of descriptions: data source and mining algorithm.</summary>
    [Serializable]
    public abstract class DescriptionBase : IDescription
    {
        /// <summary>
        /// Defaults to an empty acquisition source, so a new description has a data source until a
        /// caller sets null.
        /// </summary>
        private IDataSource m_dataSource = new AcqDataSource();

        protected DescriptionBase()
        {
        }

        protected DescriptionBase(DescriptionBase source)
        {
            // The data source is cloned rather than shared, so a copy can point at another source
            // without changing the original. A null source stays null.
            m_dataSource = source.m_dataSource == null ? null : (IDataSource)source.m_dataSource.Clone();
            CpdMiningAlgorithm = source.CpdMiningAlgorithm;
        }

        public IDataSource DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; }
        }

        public CpdMiningAlgorithm CpdMiningAlgorithm { get; set; }

        public abstract object Clone();

        protected static string RangeText(IRange range)
        {
            // A null or empty range gives empty text and a single point gives one value. Otherwise
            // the text is "min-max", each with up to three decimals in invariant culture: 1.5 to
            // 2.25 gives "1.5-2.25".
            if (range == null || range.IsEmpty())
            {
                return string.Empty;
            }
            if (range.Min == range.Max)
            {
                return range.Min.ToString("0.###", CultureInfo.InvariantCulture);
            }
            return range.Min.ToString("0.###", CultureInfo.InvariantCulture) + "-" + range.Max.ToString("0.###", CultureInfo.InvariantCulture);
        }

        protected static string RangesText(RangeCollection ranges)
        {
            StringBuilder sb = new StringBuilder();
            if (ranges != null)
            {
                for (int i = 0; i < ranges.Count; i++)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    IRange range = ranges[i];
                    // A point or a range narrower than 1.0 is shown as its center with up to four
                    // decimals, and wider ones go through RangeText: 300.5-301.0 gives "300.75",
                    // 100-200 gives "100-200", and the two together give "300.75, 100-200".
                    sb.Append(range.Min == range.Max || range.Width < 1.0
                        ? range.Center.ToString("0.####", CultureInfo.InvariantCulture)
                        : RangeText(range));
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>What a chromatogram is.</summary>
    [Serializable]
    public class ChromDescription : DescriptionBase, IChromDescription
    {
        public ChromDescription()
        {
        }

        public ChromDescription(ChromDescription source)
            : base(source)
        {
            ChromType = source.ChromType;
            ChromSubType = source.ChromSubType;
        }

        public ChromType ChromType { get; set; }

        public ChromSubType ChromSubType { get; set; }

        /// <summary>True for a chromatogram of a UV detector signal (false for none).</summary>
        public static bool IsUVChromatogram(IChromDescription description)
        {
            return description != null && description.IsUVChromatogram();
        }

        /// <summary>True for a chromatogram of a UV detector signal.</summary>
        public bool IsUVChromatogram()
        {
            // Only acquired data carries a device type, so any other kind of data source never
            // counts as a UV chromatogram.
            IAcqDataSource source = DataSource as IAcqDataSource;
            if (source == null)
            {
                return false;
            }
            switch (source.DeviceType)
            {
                case DeviceType.DiodeArrayDetector:
                case DeviceType.MultiWavelengthDetector:
                case DeviceType.VariableWavelengthDetector:
                case DeviceType.UltraVioletDetector:
                    return true;
                default:
                    return false;
            }
        }

        public override object Clone()
        {
            return new ChromDescription(this);
        }

        /// <summary>Text such as "DAD1: DAD1 A".</summary>
        public override string ToString()
        {
            IAcqDataSource source = DataSource as IAcqDataSource;
            // A named signal takes precedence over the chromatogram type. With no signal name, the
            // type text is used.
            if (source != null && !string.IsNullOrEmpty(source.SignalName))
            {
                return source.DeviceName + ": " + source.SignalName;
            }
            return BaseUtilities.GetEnumString(ChromType, true);
        }
    }

    /// <summary>What an MS chromatogram is.</summary>
    [Serializable]
    public class MSChromDescription : ChromDescription, IMSChromDescription
    {
        private IMSDetails m_msDetails = new MSDetails();
        private RangeCollection m_signalRanges = new RangeCollection();
        private ICoreList<int> m_compoundNumbers = new CoreList<int>();

        public MSChromDescription()
        {
            // New MS chromatograms default to TIC, and their signal ranges are tagged as m/z like
            // the MSDetails ranges.
            ChromType = ChromType.TIC;
            m_signalRanges.DataValueType = DataValueType.MassToChargeRatio;
            m_signalRanges.DataUnit = DataUnit.Mz;
        }

        public MSChromDescription(MSChromDescription source)
            : base(source)
        {
            // Deep copy: the MS details, signal ranges, every optional range and the compound
            // numbers are duplicated, so nothing mutable is shared with the source. Null optional
            // ranges stay null.
            m_msDetails = (IMSDetails)source.m_msDetails.Clone();
            m_signalRanges = source.m_signalRanges.Clone();
            ReferenceRange = source.ReferenceRange == null ? null : (IRange)source.ReferenceRange.Clone();
            ScanRange = source.ScanRange == null ? null : (IRange)source.ScanRange.Clone();
            ScanSegmentNumber = source.ScanSegmentNumber == null ? null : (IRange)source.ScanSegmentNumber.Clone();
            TimeSegmentNumber = source.TimeSegmentNumber == null ? null : (IRange)source.TimeSegmentNumber.Clone();
            DriftTimeRange = source.DriftTimeRange == null ? null : (IRange)source.DriftTimeRange.Clone();
            FrameRegionShape = source.FrameRegionShape;
            IsCycleSummed = source.IsCycleSummed;
            MzRegionsWereExcluded = source.MzRegionsWereExcluded;
            // Built as a new list filled element by element, so adding or removing compound
            // numbers on the copy leaves the source list alone.
            m_compoundNumbers = new CoreList<int>();
            foreach (int number in source.m_compoundNumbers)
            {
                m_compoundNumbers.Add(number);
            }
        }

        public IMSDetails MSDetails
        {
            get { return m_msDetails; }
            // Null becomes fresh default details, so ToString can always read polarity, ionization
            // and scan type.
            set { m_msDetails = value ?? new MSDetails(); }
        }

        public RangeCollection SignalRanges
        {
            get { return m_signalRanges; }
            set { m_signalRanges = value ?? new RangeCollection(); }
        }

        public IRange ReferenceRange { get; set; }

        public IRange ScanRange { get; set; }

        public IRange ScanSegmentNumber { get; set; }

        public IRange TimeSegmentNumber { get; set; }

        public IRange DriftTimeRange { get; set; }

        public FrameRegionShape FrameRegionShape { get; set; }

        public bool IsCycleSummed { get; set; }

        public bool MzRegionsWereExcluded { get; set; }

        public ICoreList<int> CompoundNumbers
        {
            get { return m_compoundNumbers; }
            set { m_compoundNumbers = value ?? new CoreList<int>(); }
        }

        public override object Clone()
        {
            return new MSChromDescription(this);
        }

        /// <summary>Text such as "+ESI TIC Scan" or "+ESI EIC(301.1400) Scan".</summary>
        public override string ToString()
        {
            string polarity = m_msDetails.IonPolarity == IonPolarity.Negative ? "-" : m_msDetails.IonPolarity == IonPolarity.Positive ? "+" : string.Empty;
            string ionization = m_msDetails.IonizationMode == IonizationMode.Unspecified ? string.Empty : BaseUtilities.GetEnumString(m_msDetails.IonizationMode, true);
            StringBuilder sb = new StringBuilder();
            // Sign, ionization text and chromatogram type come first, then the signal ranges in
            // parentheses with no space before them. A signal range of 301.1-301.2 adds "(301.15)"
            // directly after the type text.
            sb.Append(polarity).Append(ionization).Append(' ').Append(BaseUtilities.GetEnumString(ChromType, true));
            if (m_signalRanges.Count > 0)
            {
                sb.Append('(').Append(RangesText(m_signalRanges)).Append(')');
            }
            // The scan type follows, and then any m/z of interest from the MS details, formatted
            // the same way but after a space.
            sb.Append(' ').Append(BaseUtilities.GetEnumString(m_msDetails.MSScanType, true));
            if (m_msDetails.MZOfInterest.Count > 0)
            {
                sb.Append(" (").Append(RangesText(m_msDetails.MZOfInterest)).Append(')');
            }
            return sb.ToString();
        }
    }

    /// <summary>What a spectrum is.</summary>
    [Serializable]
    public class SpecDescription : DescriptionBase, ISpecDescription
    {
        private RangeCollection m_acqTimeRanges = new RangeCollection();

        public SpecDescription()
        {
            // Acquisition times are in minutes, which matches the " min" suffix that ToString
            // adds.
            m_acqTimeRanges.DataValueType = DataValueType.RetentionTime;
            m_acqTimeRanges.DataUnit = DataUnit.Minutes;
        }

        public SpecDescription(SpecDescription source)
            : base(source)
        {
            SpecType = source.SpecType;
            SpecSubType = source.SpecSubType;
            // Time ranges and the overall range are cloned, so a copy's times can change on their
            // own.
            m_acqTimeRanges = source.m_acqTimeRanges.Clone();
            OverallAcqTimeRange = source.OverallAcqTimeRange == null ? null : (IRange)source.OverallAcqTimeRange.Clone();
        }

        public SpecType SpecType { get; set; }

        public SpecSubType SpecSubType { get; set; }

        public RangeCollection AcqTimeRanges
        {
            get { return m_acqTimeRanges; }
            set { m_acqTimeRanges = value ?? new RangeCollection(); }
        }

        public IRange OverallAcqTimeRange { get; set; }

        public override object Clone()
        {
            return new SpecDescription(this);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(BaseUtilities.GetEnumString(SpecType, true));
            if (m_acqTimeRanges.Count > 0)
            {
                // Times go through RangesText, so a window shorter than one minute shows as its
                // center: 2.0-2.5 gives " (2.25 min)".
                sb.Append(" (").Append(RangesText(m_acqTimeRanges)).Append(" min)");
            }
            return sb.ToString();
        }
    }

    /// <summary>What a mass spectrum is.</summary>
    [Serializable]
    public class MassSpecDescription : SpecDescription, IMassSpecDescription
    {
        private IMSDetails m_msDetails = new MSDetails();

        public MassSpecDescription()
        {
            SpecType = SpecType.MassSpectrum;
        }

        public MassSpecDescription(IMassSpecDescription source)
            : base((SpecDescription)source)
        {
            // The source must be a MassSpecDescription. Both this cast and the one passed to the
            // base constructor throw InvalidCastException for any other IMassSpecDescription.
            MassSpecDescription other = (MassSpecDescription)source;
            m_msDetails = (IMSDetails)other.m_msDetails.Clone();
            CompoundNumber = other.CompoundNumber;
            FrameRegionShape = other.FrameRegionShape;
            DriftTimeRange = other.DriftTimeRange == null ? null : (IRange)other.DriftTimeRange.Clone();
        }

        public IMSDetails MSDetails
        {
            get { return m_msDetails; }
            set { m_msDetails = value ?? new MSDetails(); }
        }

        public int CompoundNumber { get; set; }

        public FrameRegionShape FrameRegionShape { get; set; }

        public IRange DriftTimeRange { get; set; }

        public override object Clone()
        {
            return new MassSpecDescription(this);
        }

        /// <summary>Text such as "+ESI Scan (1.234-1.456 min)".</summary>
        public override string ToString()
        {
            // Starts from the MS details text instead of the spectrum type, then adds the
            // acquisition times: a range from 1.5 to 3.25 appends " (1.5-3.25 min)".
            StringBuilder sb = new StringBuilder(m_msDetails.ToString());
            if (AcqTimeRanges.Count > 0)
            {
                sb.Append(" (").Append(RangesText(AcqTimeRanges)).Append(" min)");
            }
            return sb.ToString();
        }
    }
}
