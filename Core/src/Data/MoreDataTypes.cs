using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Enums
    /// <summary>How the precursors of MS/MS scans were fragmented (<see cref="IMSDetails.FragmentationMode"/>).</summary>
    public enum FragmentationMode
    {
        Unspecified = 0,
        CID = 1,
        ETD = 2,
        ECD = 3,
        HCD = 4,
        PSD = 5,
    }

    /// <summary>Polarity as the mzData export names it (values as <see cref="IonPolarity"/>).</summary>
    public enum SpectralPolarity
    {
        Positive = IonPolarity.Positive,
        Negative = IonPolarity.Negative,
        Mixed = IonPolarity.Mixed,
    }

    /// <summary>Where the RTE integrator places a peak: at its mass (center) or at its top abundance.</summary>
    public enum PeakLocationType
    {
        Mass = 0,
        Abundance = 1,
    }

    /// <summary>How the RTE integrator filters the signal before detecting peaks.</summary>
    public enum DetectionFilteringType
    {
        /// <summary>A smoothing filter.</summary>
        Filtered = 0,
        /// <summary>No filter (the signal as it is).</summary>
        Nonoise = 1,
        /// <summary>A Savitzky-Golay filter.</summary>
        Savgol = 2,
    }
    #endregion

    #region Descriptions and converters
    /// <summary>What a mass spectrum is (the MS part of its description).</summary>
    public interface IMassSpectrumDescription
    {
        IMSDetails MSDetails { get; }
    }

    /// <summary>What a UV (diode array) spectrum is.</summary>
    public interface IUVSpecDescription : ISpecDescription
    {
        /// <summary>The detector ("DAD1").</summary>
        string DeviceName { get; set; }

        /// <summary>Wavelength range (nm) of the spectrum.</summary>
        IRange WavelengthRange { get; set; }
    }

    /// <summary>A units converter whose times follow a device delay that can be changed for a while.</summary>
    public interface IUnitsConverterDelayed : IUnitsConverter
    {
        /// <summary>The delay (minutes) the converted times are shifted by.</summary>
        double CurrentDelayTime { get; set; }
    }

    /// <summary>Base of the X-Y data objects: the scan table behind them.</summary>
    [Serializable]
    public abstract class XYDataBase
    {
        /// <summary>Scan times of the data the object was read from.</summary>
        public abstract IAcqMetaData AcquisitionMetaData { get; set; }
    }

    public abstract partial class FXDataBase
    {
        /// <summary>
        /// Sets the delay a converter's times follow (when it can follow one) and returns the
        /// delay it had, for <see cref="UnitConverterDelayRestore"/>.
        /// </summary>
        public static double UnitConverterDelayChange(ref IUnitsConverter converter, double newDelay)
        {
            IUnitsConverterDelayed delayed = converter as IUnitsConverterDelayed;
            if (delayed == null)
            {
                return 0.0;
            }
            double old = delayed.CurrentDelayTime;
            delayed.CurrentDelayTime = newDelay;
            return old;
        }

        public static void UnitConverterDelayChange(ref IUnitsConverter converter, int newDelay)
        {
            UnitConverterDelayChange(ref converter, (double)newDelay);
        }

        /// <summary>
        /// Gives a data object a new description (of its own kind) and records the change as a
        /// processing step of the algorithm named.
        /// </summary>
        public static void UpdateFxDataDescription(IFXData data, IDescription description, string algorithmName, string variationName,
            string version, string author)
        {
            FXDataBase target = data as FXDataBase;
            if (target == null || description == null)
            {
                return;
            }
            if (!target.CheckDescriptionType(description))
            {
                throw new ArgumentException("The description does not fit the data.");
            }
            target.SetDescription(description);
            List<IFXData> inputs = new List<IFXData>();
            inputs.Add(data);
            DataAnalysis.XYProcessingHistory.CreateAndFillProcessingHistory(new AlgorithmInfo(algorithmName, variationName, version, author, new List<IParameterSet>()),
                inputs, data);
        }

        /// <summary>Gives a converter back the delay <see cref="UnitConverterDelayChange(ref IUnitsConverter, double)"/> returned.</summary>
        public static void UnitConverterDelayRestore(IUnitsConverter converter, double savedDelay)
        {
            IUnitsConverterDelayed delayed = converter as IUnitsConverterDelayed;
            if (delayed != null)
            {
                delayed.CurrentDelayTime = savedDelay;
            }
        }
    }
    #endregion

    public partial class Chromatogram
    {
        /// <summary>
        /// Tree order of chromatograms: by kind (TIC, BPC, EIC...), then MS stage, polarity,
        /// first m/z range and precursor; non-MS signals by device and signal name. When all of
        /// these agree and nextCheckOnZero is set, the collision energy and fragmentor voltage
        /// decide too.
        /// </summary>
        public static int Compare(IChromatogram a, IChromatogram b, bool nextCheckOnZero)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            IChromDescription da = a.Description, db = b.Description;
            int c = ((int)da.ChromType).CompareTo((int)db.ChromType);
            if (c != 0)
            {
                return c;
            }
            IMSChromDescription ma = da as IMSChromDescription, mb = db as IMSChromDescription;
            if (ma == null || mb == null)
            {
                if (ma != null || mb != null)
                {
                    return ma != null ? -1 : 1;
                }
                IAcqDataSource sa = da.DataSource as IAcqDataSource, sb = db.DataSource as IAcqDataSource;
                if (sa == null || sb == null)
                {
                    return 0;
                }
                c = string.Compare(sa.DeviceName, sb.DeviceName, StringComparison.Ordinal);
                if (c == 0)
                {
                    c = sa.DeviceNumber.CompareTo(sb.DeviceNumber);
                }
                return c != 0 ? c : string.Compare(sa.SignalName, sb.SignalName, StringComparison.Ordinal);
            }
            c = ma.MSDetails.MSStage.CompareTo(mb.MSDetails.MSStage);
            if (c == 0)
            {
                c = ma.MSDetails.IonPolarity.CompareTo(mb.MSDetails.IonPolarity);
            }
            if (c == 0)
            {
                c = FirstCenter(ma.SignalRanges).CompareTo(FirstCenter(mb.SignalRanges));
            }
            if (c == 0)
            {
                c = FirstCenter(ma.MSDetails.MZOfInterest).CompareTo(FirstCenter(mb.MSDetails.MZOfInterest));
            }
            if (c == 0 && nextCheckOnZero)
            {
                c = ma.MSDetails.CollisionEnergy.CompareTo(mb.MSDetails.CollisionEnergy);
                if (c == 0)
                {
                    c = ma.MSDetails.FragmentorVoltage.CompareTo(mb.MSDetails.FragmentorVoltage);
                }
            }
            return c;
        }

        private static double FirstCenter(RangeCollection ranges)
        {
            return ranges == null || ranges.Count == 0 || ranges[0].IsEmpty() ? 0.0 : ranges[0].Center;
        }
    }

    #region UV spectra
    /// <summary>What a UV spectrum is.</summary>
    [Serializable]
    public class UVSpecDescription : SpecDescription, IUVSpecDescription
    {
        public UVSpecDescription()
        {
            SpecType = SpecType.Uv;
            DeviceName = string.Empty;
        }

        public UVSpecDescription(UVSpecDescription source)
            : base(source)
        {
            DeviceName = source.DeviceName;
            WavelengthRange = source.WavelengthRange == null ? null : source.WavelengthRange.Clone();
        }

        public string DeviceName { get; set; }

        public IRange WavelengthRange { get; set; }

        public override object Clone()
        {
            return new UVSpecDescription(this);
        }
    }

    /// <summary>A UV (diode array) spectrum: absorbance over wavelength.</summary>
    [Serializable]
    public class UVSpectrum : Spectrum
    {
        public UVSpectrum()
            : base(new UVSpecDescription())
        {
        }

        public UVSpectrum(IUVSpecDescription description)
            : base(description)
        {
        }

        public UVSpectrum(UVSpectrum source)
            : base(source)
        {
        }

        /// <summary>Tree order of UV spectra: by detector, then acquisition time.</summary>
        public static int Compare(IUVSpecDescription a, IUVSpecDescription b, bool compoundObjects)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            int c = string.Compare(a.DeviceName, b.DeviceName, StringComparison.Ordinal);
            if (c == 0 && a.OverallAcqTimeRange != null && b.OverallAcqTimeRange != null)
            {
                c = a.OverallAcqTimeRange.Min.CompareTo(b.OverallAcqTimeRange.Min);
            }
            return c;
        }

        public override IFXData Clone()
        {
            return new UVSpectrum(this);
        }
    }
    #endregion

    #region Peaks
    /// <summary>A peak of a profile mass spectrum: it has a width and ends.</summary>
    public interface IProfileMsPeak : IMsPeak
    {
        /// <summary>Width at half height (m/z).</summary>
        double Width { get; set; }

        double StartX { get; set; }

        double EndX { get; set; }
    }

    /// <summary>A peak of a profile mass spectrum.</summary>
    [Serializable]
    public class ProfileMsPeak : MsPeak, IProfileMsPeak
    {
        private static readonly AttributeDefinitions s_profileDefinitions = MakeProfileDefinitions();

        public ProfileMsPeak()
            : this((IList<IUnitsAndPrecision>)null)
        {
        }

        public ProfileMsPeak(IList<IUnitsAndPrecision> units)
            : base(units)
        {
        }

        public ProfileMsPeak(ProfileMsPeak source)
            : base(source)
        {
        }

        private static AttributeDefinitions MakeProfileDefinitions()
        {
            AttributeDefinitions definitions = new AttributeDefinitions("ProfileMsPeak");
            foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> pair in ((AttributeDefinitions)new MsPeak().ResultAttributeDefinitions).Dictionary)
            {
                definitions.Dictionary[pair.Key] = pair.Value.Clone();
            }
            definitions.Add(ResultAttribute.Width, typeof(double), DataValueType.MassToChargeRatio, true, false, true);
            definitions.Add(ResultAttribute.WidthAtBase, typeof(double), DataValueType.MassToChargeRatio, false, false, true);
            definitions.Add(ResultAttribute.StartX, typeof(double), DataValueType.MassToChargeRatio, false, false, true);
            definitions.Add(ResultAttribute.EndX, typeof(double), DataValueType.MassToChargeRatio, false, false, true);
            return definitions;
        }

        protected override AttributeDefinitions Definitions
        {
            get { return s_profileDefinitions; }
        }

        public double Width
        {
            get { return GetDouble(ResultAttribute.Width); }
            set { SetValue(ResultAttribute.Width, value); }
        }

        public double StartX
        {
            get { return GetDouble(ResultAttribute.StartX); }
            set
            {
                SetValue(ResultAttribute.StartX, value);
                UpdateWidthAtBase();
            }
        }

        public double EndX
        {
            get { return GetDouble(ResultAttribute.EndX); }
            set
            {
                SetValue(ResultAttribute.EndX, value);
                UpdateWidthAtBase();
            }
        }

        private void UpdateWidthAtBase()
        {
            if (HasValue(ResultAttribute.StartX) && HasValue(ResultAttribute.EndX))
            {
                SetValue(ResultAttribute.WidthAtBase, EndX - StartX);
            }
        }

        public override object Clone()
        {
            return new ProfileMsPeak(this);
        }
    }

    /// <summary>A peak of a deconvoluted spectrum (a neutral mass): its area between its ends.</summary>
    public interface IDeconvolutedMsPeak : IProfileMsPeak
    {
    }

    /// <summary>A peak of a deconvoluted spectrum.</summary>
    [Serializable]
    public class DeconvolutedMsPeak : ProfileMsPeak, IDeconvolutedMsPeak
    {
        public DeconvolutedMsPeak()
        {
        }

        public DeconvolutedMsPeak(IList<IUnitsAndPrecision> units)
            : base(units)
        {
        }

        public DeconvolutedMsPeak(DeconvolutedMsPeak source)
            : base(source)
        {
        }

        public override object Clone()
        {
            return new DeconvolutedMsPeak(this);
        }
    }
    #endregion

    #region MS/MS scans and predicted spectra
    /// <summary>An MS/MS scan of a compound: its ID, collision energy and time.</summary>
    public interface IMsMsScanInfo
    {
        int ScanId { get; }

        double CollisionEnergy { get; }

        /// <summary>Retention time (minutes).</summary>
        double RetentionTime { get; }
    }

    /// <summary>An MS/MS scan of a compound.</summary>
    [Serializable]
    public class MsMsScanInfo : IMsMsScanInfo
    {
        public MsMsScanInfo(int scanId, double collisionEnergy, double retentionTime)
        {
            ScanId = scanId;
            CollisionEnergy = collisionEnergy;
            RetentionTime = retentionTime;
        }

        public int ScanId { get; private set; }

        public double CollisionEnergy { get; private set; }

        public double RetentionTime { get; private set; }

        public override string ToString()
        {
            return "Scan " + ScanId + " CE " + CollisionEnergy + " RT " + RetentionTime;
        }
    }

    /// <summary>A spectrum as plain m/z-abundance pairs (e.g. a predicted isotope pattern).</summary>
    public interface IMsXyData : ILwXyData
    {
        int Count { get; }

        double GetX(int index);

        float GetY(int index);
    }

    /// <summary>A spectrum as plain m/z-abundance pairs, ordered by m/z.</summary>
    [Serializable]
    public class MsXyData : IMsXyData
    {
        private readonly double[] m_x;
        private readonly float[] m_y;

        public MsXyData(double[] x, float[] y)
        {
            m_x = x ?? new double[0];
            m_y = y ?? new float[0];
        }

        /// <summary>The peaks' centroid m/z and heights, ordered by m/z.</summary>
        public MsXyData(IList<SpectralPeak> peaks)
        {
            List<SpectralPeak> sorted = peaks == null ? new List<SpectralPeak>() : new List<SpectralPeak>(peaks);
            sorted.Sort(delegate(SpectralPeak a, SpectralPeak b) { return a.CentroidMZ.CompareTo(b.CentroidMZ); });
            m_x = new double[sorted.Count];
            m_y = new float[sorted.Count];
            for (int i = 0; i < sorted.Count; i++)
            {
                m_x[i] = sorted[i].CentroidMZ;
                m_y[i] = (float)sorted[i].Height;
            }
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

        public int Count
        {
            get { return m_x.Length; }
        }

        public double GetX(int index)
        {
            return m_x[index];
        }

        public float GetY(int index)
        {
            return m_y[index];
        }
    }
    #endregion
}
