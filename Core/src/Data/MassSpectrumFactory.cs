/*
 * Holds the values of one mass spectrum in plain settable properties, so a spectrum can be made
 * from data that did not come from a scan, such as a peak list or values set one by one.
 * Initialize(IFXData) copies the arrays, description and MS details out of an existing spectrum.
 * Initialize(IMsPeakList) turns peaks into m/z-sorted centroid points. Either may be followed by
 * changes to single properties, and CreateMassSpectrum then builds a new description, MS details
 * and array store from whatever the properties hold and starts the spectrum's processing history.
 * The static MakeLwMsPeakList reads any factory through its interface and turns its peak list, or
 * else its points, into light-weight peaks.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Makes mass spectra from values (library records, exchange files, computed peaks).</summary>
    public interface IMassSpectrumFactory
    {
        DataSourceType DataSourceType { get; set; }

        string DataSourcePath { get; set; }

        DeviceType DeviceType { get; set; }

        IonizationMode IonizationMode { get; set; }

        SpecType SpecType { get; set; }

        SpecSubType SpecSubType { get; set; }

        CpdMiningAlgorithm CpdMiningAlgorithm { get; set; }

        IonPolarity IonPolarity { get; set; }

        MSScanType MSScanType { get; set; }

        /// <summary>1 for MS, 2 for MS/MS.</summary>
        int MSStage { get; set; }

        MSStorageMode MSStorageMode { get; set; }

        /// <summary>Precursor m/z values (MS/MS).</summary>
        List<double> MzOfInterest { get; set; }

        double CollisionEnergy { get; set; }

        double FragmentorVoltage { get; set; }

        /// <summary>Retention time range of the scans (minutes; NaN: unknown).</summary>
        double MinRtInMinutes { get; set; }

        /// <summary>
        /// Paired with MinRtInMinutes: CreateMassSpectrum writes a retention time range only when
        /// neither end is NaN, and it orders the two ends itself, so they may be given in either
        /// order.
        /// </summary>
        double MaxRtInMinutes { get; set; }

        /// <summary>Retention time ranges of the background subtracted (none: no background).</summary>
        RangeCollection BackgroundAcqTimeRanges { get; set; }

        XSamplingType XSamplingType { get; set; }

        DataUnit XUnits { get; set; }

        double[] XArray { get; set; }

        float[] YArray { get; set; }

        /// <summary>The peaks of the spectrum (when it is made from peaks).</summary>
        IMsPeakList PeakList { get; set; }

        string Title { get; set; }

        string ShortTitle { get; set; }

        /// <summary>Takes the values of a mass spectrum (its points, description and peaks).</summary>
        void Initialize(IFXData data);

        /// <summary>Takes a peak list: the spectrum is its peaks as sticks (centroided).</summary>
        void Initialize(IMsPeakList peaks);

        /// <summary>
        /// Builds a new spectrum from the current property values; the class below throws
        /// InvalidOperationException when XArray and YArray differ in length.
        /// </summary>
        IMassSpectrum CreateMassSpectrum();
    }

    /// <summary>Makes mass spectra from values.</summary>
    [Serializable]
    public class MassSpectrumFactory : IMassSpectrumFactory
    {
        /// <summary>
        /// Never null: the property setter turns null into an empty list, and both
        /// Initialize(IFXData) and CreateMassSpectrum work on this field directly.
        /// </summary>
        private List<double> m_mzOfInterest = new List<double>();
        /// <summary>
        /// Never null for the same reason; CreateMassSpectrum reads only its count, to set the
        /// spectrum's background indicator.
        /// </summary>
        private RangeCollection m_background = new RangeCollection();

        /// <summary>
        /// Gives every property a usable starting value, so CreateMassSpectrum works on a fresh
        /// factory: empty arrays make an empty spectrum, NaN times leave out the time range, and
        /// stage, polarity and storage mode describe profile MS data. IonizationMode, SpecSubType,
        /// CpdMiningAlgorithm, the two energies and PeakList keep their type defaults.
        /// </summary>
        public MassSpectrumFactory()
        {
            DataSourceType = DataSourceType.Unknown;
            DataSourcePath = string.Empty;
            DeviceType = DeviceType.Unknown;
            SpecType = SpecType.MassSpectrum;
            IonPolarity = IonPolarity.Positive;
            MSScanType = MSScanType.Scan;
            MSStage = 1;
            MSStorageMode = MSStorageMode.ProfileSpectrum;
            MinRtInMinutes = double.NaN;
            MaxRtInMinutes = double.NaN;
            XSamplingType = XSamplingType.Arbitrary;
            XUnits = DataUnit.Mz;
            XArray = new double[0];
            YArray = new float[0];
            Title = string.Empty;
            ShortTitle = string.Empty;
        }

        public DataSourceType DataSourceType { get; set; }

        public string DataSourcePath { get; set; }

        public DeviceType DeviceType { get; set; }

        public IonizationMode IonizationMode { get; set; }

        public SpecType SpecType { get; set; }

        public SpecSubType SpecSubType { get; set; }

        public CpdMiningAlgorithm CpdMiningAlgorithm { get; set; }

        public IonPolarity IonPolarity { get; set; }

        public MSScanType MSScanType { get; set; }

        public int MSStage { get; set; }

        public MSStorageMode MSStorageMode { get; set; }

        public List<double> MzOfInterest
        {
            get { return m_mzOfInterest; }
            // A list given here is kept by reference, so later changes the caller makes to it are
            // seen by CreateMassSpectrum; null stores a fresh empty list instead.
            set { m_mzOfInterest = value ?? new List<double>(); }
        }

        public double CollisionEnergy { get; set; }

        public double FragmentorVoltage { get; set; }

        public double MinRtInMinutes { get; set; }

        public double MaxRtInMinutes { get; set; }

        public RangeCollection BackgroundAcqTimeRanges
        {
            get { return m_background; }
            set { m_background = value ?? new RangeCollection(); }
        }

        public XSamplingType XSamplingType { get; set; }

        public DataUnit XUnits { get; set; }

        public double[] XArray { get; set; }

        public float[] YArray { get; set; }

        public IMsPeakList PeakList { get; set; }

        /// <summary>Kept with the values (the spectrum's own title is made from its description).</summary>
        public string Title { get; set; }

        public string ShortTitle { get; set; }

        public void Initialize(IFXData data)
        {
            // Only a mass spectrum is accepted; anything else throws ArgumentException before any
            // property has been changed.
            IMassSpectrum spectrum = data as IMassSpectrum;
            if (spectrum == null)
            {
                throw new ArgumentException("The data is not a mass spectrum.");
            }
            // An XY store that is not an array store gives empty arrays with m/z units and
            // arbitrary sampling. The arrays are cloned, so editing XArray or YArray later leaves
            // the source spectrum's arrays alone.
            IFXArrayStore store = spectrum.XYStore as IFXArrayStore;
            XArray = store == null ? new double[0] : (double[])store.GetXArray().Clone();
            YArray = store == null ? new float[0] : (float[])store.GetYArray().Clone();
            XUnits = store == null ? DataUnit.Mz : store.DataUnits.XUnit;
            XSamplingType = store == null ? XSamplingType.Arbitrary : store.XSamplingType;
            IMassSpecDescription description = spectrum.Description;
            SpecType = description.SpecType;
            SpecSubType = description.SpecSubType;
            CpdMiningAlgorithm = description.CpdMiningAlgorithm;
            // Type and path come from any data source, the device type only from an acquisition
            // source; when either is missing, those properties keep the values they held before
            // the call.
            IAcqDataSource source = description.DataSource as IAcqDataSource;
            if (description.DataSource != null)
            {
                DataSourceType = description.DataSource.DataSourceType;
                DataSourcePath = description.DataSource.SourcePath;
            }
            if (source != null)
            {
                DeviceType = source.DeviceType;
            }
            IMSDetails details = description.MSDetails;
            IonPolarity = details.IonPolarity;
            IonizationMode = details.IonizationMode;
            MSScanType = details.MSScanType;
            MSStage = details.MSStage;
            MSStorageMode = details.MSStorageMode;
            CollisionEnergy = details.CollisionEnergy;
            FragmentorVoltage = details.FragmentorVoltage;
            // A new list replaces the old one, and each precursor range is reduced to its centre;
            // CreateMassSpectrum turns a centre back into a zero-width range, so a range from
            // 300.1 to 300.3 returns as 300.2 to 300.2.
            m_mzOfInterest = new List<double>();
            foreach (IRange range in details.MZOfInterest)
            {
                m_mzOfInterest.Add(range.Center);
            }
            IRange overall = description.OverallAcqTimeRange;
            // A missing or empty overall range gives NaN at both ends, which makes
            // CreateMassSpectrum write no time range.
            MinRtInMinutes = overall == null || overall.IsEmpty() ? double.NaN : overall.Min;
            MaxRtInMinutes = overall == null || overall.IsEmpty() ? double.NaN : overall.Max;
            // A peak list of another type leaves PeakList null, and MakeLwMsPeakList then reads
            // the arrays instead.
            PeakList = spectrum.PeakList as IMsPeakList;
            Title = spectrum.Title;
            ShortTitle = spectrum.Title;
        }

        public void Initialize(IMsPeakList peaks)
        {
            // The list is kept as given; a null list yields empty arrays and a null PeakList, and
            // every property other than the arrays, storage mode and sampling keeps its earlier
            // value.
            PeakList = peaks;
            List<KeyValuePair<double, double>> points = new List<KeyValuePair<double, double>>();
            if (peaks != null)
            {
                foreach (IPeak peak in peaks)
                {
                    points.Add(new KeyValuePair<double, double>(peak.CenterX, peak.Height));
                }
            }
            // Sorting by m/z puts the points in ascending x order whatever order the list yields:
            // peaks at 500, 200 and 350 give XArray 200, 350, 500 with their heights beside them.
            // List.Sort is not stable, so peaks at the same m/z may swap.
            points.Sort(delegate(KeyValuePair<double, double> a, KeyValuePair<double, double> b) { return a.Key.CompareTo(b.Key); });
            XArray = new double[points.Count];
            YArray = new float[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                XArray[i] = points[i].Key;
                // Heights are narrowed from double to float, keeping about seven significant
                // digits.
                YArray[i] = (float)points[i].Value;
            }
            MSStorageMode = MSStorageMode.PeakDetectedSpectrum;
            XSamplingType = XSamplingType.Arbitrary;
        }

        public IMassSpectrum CreateMassSpectrum()
        {
            // Null arrays count as empty; arrays of unequal length throw before anything is built,
            // so a failed call leaves no partial spectrum.
            double[] x = XArray ?? new double[0];
            float[] y = YArray ?? new float[0];
            if (x.Length != y.Length)
            {
                throw new InvalidOperationException("The X and Y arrays differ in length.");
            }
            MassSpecDescription description = new MassSpecDescription();
            description.SpecType = SpecType;
            description.SpecSubType = SpecSubType;
            description.CpdMiningAlgorithm = CpdMiningAlgorithm;
            // Only the path, device type and source type come from properties; the name and number
            // passed to this constructor are fixed.
            AcqDataSource source = new AcqDataSource(DataSourcePath ?? string.Empty, DeviceType, "MS", 1);
            source.DataSourceType = DataSourceType;
            description.DataSource = source;
            MSDetails details = new MSDetails();
            details.IonPolarity = IonPolarity;
            details.IonizationMode = IonizationMode;
            details.MSScanType = MSScanType;
            details.MSStage = MSStage;
            details.MSStorageMode = MSStorageMode;
            details.CollisionEnergy = CollisionEnergy;
            details.FragmentorVoltage = FragmentorVoltage;
            foreach (double mz in m_mzOfInterest)
            {
                details.MZOfInterest.Add(new MinMaxRange(mz, mz));
            }
            description.MSDetails = details;
            // The ends are ordered first, so MinRtInMinutes 5 and MaxRtInMinutes 2 give a range
            // from 2 to 5; that range fills the acquisition time ranges and a clone of it the
            // overall range.
            if (!double.IsNaN(MinRtInMinutes) && !double.IsNaN(MaxRtInMinutes))
            {
                MinMaxRange rt = new MinMaxRange(Math.Min(MinRtInMinutes, MaxRtInMinutes), Math.Max(MinRtInMinutes, MaxRtInMinutes));
                rt.DataValueType = DataValueType.RetentionTime;
                rt.DataUnit = DataUnit.Minutes;
                description.AcqTimeRanges.Add(rt);
                description.OverallAcqTimeRange = (IRange)rt.Clone();
            }
            MassSpectrum spectrum = new MassSpectrum(description);
            // X is labelled as m/z, with a unit of None replaced by m/z; Y is always labelled as
            // absolute abundance in counts, whatever the source spectrum used.
            FXArrayStore store = new FXArrayStore(x, y, new DataUnits(DataValueType.MassToChargeRatio, XUnits == DataUnit.None ? DataUnit.Mz : XUnits,
                DataValueType.AbsoluteAbundance, DataUnit.Counts));
            store.XSamplingType = XSamplingType;
            spectrum.XYStore = store;
            // Only whether any background range exists reaches the spectrum; the ranges themselves
            // are not passed on.
            spectrum.BkgrndIndicator = m_background.Count > 0;
            if (PeakList != null)
            {
                // The spectrum receives the result of the peak list's Clone rather than the
                // factory's own list.
                spectrum.PeakList = PeakList.Clone();
            }
            // The spectrum made here (read from a compound exchange file, say) starts its history.
            XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo("Create Spectrum", string.Empty, "1.0", "Agilent Technologies, Inc.",
                new List<IParameterSet>()), null, spectrum);
            return spectrum;
        }

        /// <summary>The light-weight peaks of the factory's spectrum: its peak list, else its points.</summary>
        public static ILwMsPeakList MakeLwMsPeakList(IMassSpectrumFactory factory)
        {
            // A null factory yields an empty list rather than an exception.
            LwMsPeakList list = new LwMsPeakList();
            if (factory == null)
            {
                return list;
            }
            // A peak list, when present, is used alone and the arrays are ignored.
            if (factory.PeakList != null)
            {
                foreach (IPeak peak in factory.PeakList)
                {
                    LwMsPeak lw = new LwMsPeak();
                    lw.CenterX = peak.CenterX;
                    lw.Height = peak.Height;
                    lw.ApexY = (float)peak.Height;
                    IMsPeak ms = peak as IMsPeak;
                    // Charge and isotope cluster are taken only from MS peaks with a positive
                    // charge and are narrowed to short; other peaks keep the LwMsPeak defaults for
                    // both.
                    if (ms != null && ms.ChargeState > 0)
                    {
                        lw.Z = (short)ms.ChargeState;
                        lw.ClusterId = (short)ms.IsotopeCluster;
                    }
                    // X is marked as m/z whatever the factory's XUnits holds.
                    lw.XIsMz = true;
                    list.Add(lw);
                }
                return list;
            }
            double[] x = factory.XArray ?? new double[0];
            float[] y = factory.YArray ?? new float[0];
            // The loop stops at the shorter array, so unequal lengths drop the extra points
            // instead of throwing as CreateMassSpectrum does: five x values and three y values
            // give three peaks.
            for (int i = 0; i < x.Length && i < y.Length; i++)
            {
                LwMsPeak lw = new LwMsPeak();
                lw.CenterX = x[i];
                lw.Height = y[i];
                lw.ApexY = y[i];
                lw.XIsMz = true;
                list.Add(lw);
            }
            return list;
        }
    }
}
