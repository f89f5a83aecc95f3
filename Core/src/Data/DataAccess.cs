/*
 * Gives the rest of the program read access to one acquisition data file through BDADataAccess and
 * turns what it reads into chromatograms and spectra, with descriptions, units, processing
 * histories and device delays applied. OpenDataFile creates the device reader and builds the
 * file-wide scan-time metadata. Every later read goes through Bda, which throws while no file is
 * open. Chromatogram reads map a parameter set to a BDAChromFilter, read, and convert with
 * FromBdaChromData, which moves times back by the delay. Spectrum reads map the request to a
 * BDASpecFilter, moving times forward by the delay, read, and pass the result through Finish.
 * SetUnitValue and UpdateDelayInformation change how later reads are converted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Reads chromatograms.</summary>
    public interface IReadChromatogram
    {
        /// <summary>
        /// DataAccess returns an empty array rather than null when the file holds no MS data or a
        /// named device signal is not found.
        /// </summary>
        IChromatogram[] ReadChromatogram(IPSetExtractChrom parameters);
    }

    /// <summary>Reads spectra.</summary>
    public interface IReadSpectra
    {
        ISpectrum[] ReadSpectrum(IPSetExtractSpectrum parameters);
    }

    /// <summary>Reads the sample information of a data file.</summary>
    public interface ISample
    {
        /// <summary>
        /// DataAccess answers this by handing the open file's folder and the category to
        /// BDADataAccess.SampleData.
        /// </summary>
        DataSet GetSampleData(SampleCategory category);
    }

    /// <summary>The program's access to one data file: data objects made from what the device layer reads.</summary>
    public interface IDataAccess : IReadChromatogram, IReadSpectra
    {
        /// <summary>Opens a data file (IOException when it can't be read).</summary>
        bool OpenDataFile(string dataFileName);

        /// <summary>
        /// In DataAccess this only drops the device reader, so later reads that go through Bda
        /// throw, while DataFileName and AcquisitionMetaData keep the last file's values.
        /// </summary>
        void CloseDataFile();

        string DataFileName { get; }

        IBDAFileInformation FileInformation { get; }

        /// <summary>Scan times of the file; converts between time units.</summary>
        IAcqMetaData AcquisitionMetaData { get; }

        /// <summary>The device layer's reader.</summary>
        IBDADataAccess BaseDataAccess { get; }

        /// <summary>The X units data objects are made in.</summary>
        IPSetUnits DataUnit { get; }

        /// <summary>
        /// DataAccess ignores null and keeps its own clone, so later edits to the caller's set do
        /// not change chromatograms made afterwards.
        /// </summary>
        void SetUnitValue(IPSetUnits units);

        /// <summary>Which stored form spectra are read from.</summary>
        DesiredMSStorageType DesiredMSStorageTypeToUse { get; set; }

        /// <summary>
        /// DataAccess keeps a clone, or null for no delays. The MS delay comes from the set's
        /// parameter named "MS1" and the delays of other devices come from GetDelay.
        /// </summary>
        void UpdateDelayInformation(IPSetDeviceDelayInfo delays);

        /// <summary>The delay of the MS device; false when it has none.</summary>
        bool GetMsDeviceDelayTime(out double delayTime);

        /// <summary>
        /// Exclusion is applied only when the device-level type is TIC: the excluded m/z ranges are
        /// read as one EIC and subtracted point by point.
        /// </summary>
        IChromatogram[] ReadChromatogram(IPSetExtractChrom parameters, IPSetExcludeMass excludeMasses);

        /// <summary>Spectra with the background spectra (their scan ranges) subtracted.</summary>
        ISpectrum[] ReadSpectrum(IPSetExtractSpectrum parameters, ISpectrum[] backgroundSpectra);

        /// <summary>One spectrum per scan id.</summary>
        ISpectrum[] ReadSpectrum(SpecType spectrumType, int[] scanIds, DesiredMSStorageType storageType);

        /// <summary>The spectrum of the peak at peakIndex of the chromatogram's peak list.</summary>
        ISpectrum[] ReadSpectrum(IPSetPeakSpectrumExtraction peakParameters, IPSetExtractSpectrum parameters, IChromatogram chromatogram,
            ISpectrum[] backgroundSpectra, int peakIndex);

        /// <summary>The spectrum of the peak a peak-ID set names.</summary>
        ISpectrum[] ReadSpectrum(IPSetExtractSpectrum parameters, IPSetPeakSpectrumExtraction peakParameters, PSetPeakID peakID);

        /// <summary>The background of the peak a peak-ID set names (the given time ranges).</summary>
        ISpectrum[] ReadSpectrum(IPSetExtractSpectrum parameters, IPSetPeakSpectrumExtraction peakParameters, PSetPeakID peakID,
            IPSetRangeCollection backgroundRanges);

        RangeCollection GetTimeSegmentRanges();

        int[] GetTimeSegmentsIDArray();

        /// <summary>
        /// DataAccess returns an empty range when the id is unknown, and a scan count of zero when
        /// no scan carries that segment.
        /// </summary>
        IRange GetTimeSegmentDetails(int timeSegmentId, out int scanCount);

        IBdaMsScanRecordCollection GetScanRecordsInfo(MSScanType scanType);

        IBdaMsScanRecordCollection GetDataDependentScanInfo();

        /// <summary>
        /// True when the device layer's data-dependent record collection is not empty.
        /// </summary>
        bool IsDataDependentScanInfoPresent();

        bool IsAcquisitionStatusComplete();

        DataSet GetSampleData(string internalNamePrefix);

        /// <summary>The instrument readings at a time (the text form holds none: an empty table).</summary>
        DataSet GetActuals(double time);
    }

    /// <summary>MS actuals (instrument readings) that go with a spectrum.</summary>
    [Serializable]
    public class MSActualsInfo : IMSActualsInfo
    {
        public DataSet MSActuals { get; set; }

        public double AcquisitionTime { get; set; }

        public DataUnit DataUnit { get; set; }

        public DataValueType DataValueType { get; set; }

        public int PrecisionDigits { get; set; }

        public DisplayPrecisionType PrecisionType { get; set; }

        /// <summary>
        /// MemberwiseClone copies the value properties; the DataSet is then replaced with
        /// DataSet.Copy, which copies schema and rows, so edits to the clone's tables do not reach
        /// the original. A null DataSet stays null.
        /// </summary>
        public object Clone()
        {
            MSActualsInfo clone = (MSActualsInfo)MemberwiseClone();
            clone.MSActuals = MSActuals == null ? null : MSActuals.Copy();
            return clone;
        }
    }

    /// <summary>
    /// The program's access to one data file: reads through the device layer (BDADataAccess)
    /// and makes chromatograms and spectra with their descriptions, processing histories, units
    /// and the device delay applied.
    /// </summary>
    public partial class DataAccess : IDataAccess, IBDAConversion, ISample
    {
        /// <summary>
        /// Recorded as the author in every AlgorithmInfo this class puts into a processing history.
        /// </summary>
        private const string Author = "Agilent Technologies, Inc.";
        /// <summary>
        /// Null before OpenDataFile and after CloseDataFile. Public reads go through Bda, which
        /// throws then, while the conversion methods test this field directly and fall back to
        /// defaults.
        /// </summary>
        private BDADataAccess m_bda;
        private string m_fileName = string.Empty;
        /// <summary>
        /// Starts as a default PSetUnits and is replaced only by a clone in SetUnitValue.
        /// FromBdaChromData reads its ChromXValueUnitType to decide whether chromatogram times are
        /// converted.
        /// </summary>
        private IPSetUnits m_units = new PSetUnits();
        /// <summary>
        /// Null means no delays: DelayOf then gives 0 for every device, and GetMsDeviceDelayTime
        /// gives false.
        /// </summary>
        private IPSetDeviceDelayInfo m_delays;
        /// <summary>
        /// Scan times and base peak m/z of the open file, rebuilt on every open. It starts empty
        /// and survives CloseDataFile. ToSpecFilter uses it to turn scan numbers into minutes, and
        /// every spectrum carries it with the delay applied.
        /// </summary>
        private AcqMetaData m_metaData = new AcqMetaData();

        public DataAccess()
        {
            // ToSpecFilter copies this storage choice into every spectrum filter.
            DesiredMSStorageTypeToUse = DesiredMSStorageType.ProfileElsePeak;
        }

        #region File
        /// <summary>
        /// Returns true whenever the reader can be built and its scans walked. Failures surface as
        /// exceptions, and the previous reader is simply replaced.
        /// </summary>
        public bool OpenDataFile(string dataFileName)
        {
            m_bda = new BDADataAccess(dataFileName);
            m_fileName = dataFileName;
            List<double> times = new List<double>();
            List<double> bpm = new List<double>();
            foreach (Agilent.MassSpectrometry.DataAccess.ScanRecord scan in m_bda.Folder.Scans)
            {
                // A scan adds a point if it is an MS1 scan, or if it is the first scan, or if its
                // retention time differs from the last time added. For example, scans MS at 1.00,
                // MSMS at 1.00 and MSMS at 1.01 give times [1.00, 1.01], because the MSMS scan at
                // 1.00 repeats the previous time.
                if (scan.Level == MSLevel.MS || times.Count == 0 || times[times.Count - 1] != scan.RetentionTime)
                {
                    times.Add(scan.RetentionTime);
                    bpm.Add(scan.BasePeakMz);
                }
            }
            // Both arrays grow together, so bpm[i] is the base peak m/z of the scan at times[i].
            m_metaData = new AcqMetaData(times.ToArray(), bpm.ToArray());
            return true;
        }

        public void CloseDataFile()
        {
            m_bda = null;
        }

        /// <summary>
        /// The single guard used by the public reads: calling them before OpenDataFile or after
        /// CloseDataFile throws InvalidOperationException.
        /// </summary>
        private BDADataAccess Bda
        {
            get
            {
                if (m_bda == null)
                {
                    throw new InvalidOperationException("No data file is open.");
                }
                return m_bda;
            }
        }

        public string DataFileName
        {
            get { return m_fileName; }
        }

        public IBDAFileInformation FileInformation
        {
            get { return Bda.FileInformation; }
        }

        public IAcqMetaData AcquisitionMetaData
        {
            get { return m_metaData; }
        }

        public IBDADataAccess BaseDataAccess
        {
            get { return Bda; }
        }

        public IPSetUnits DataUnit
        {
            get { return m_units; }
        }

        public void SetUnitValue(IPSetUnits units)
        {
            // Null leaves the current units in place.
            if (units != null)
            {
                m_units = (IPSetUnits)units.Clone();
            }
        }

        public DesiredMSStorageType DesiredMSStorageTypeToUse { get; set; }

        public bool IsAcquisitionStatusComplete()
        {
            return Bda.Folder.AcquisitionComplete;
        }

        public DataSet GetSampleData(string internalNamePrefix)
        {
            return Bda.GetSampleData(internalNamePrefix);
        }

        public DataSet GetSampleData(SampleCategory category)
        {
            // The static reader is given the open file's folder, so this also throws when no file
            // is open.
            return BDADataAccess.SampleData(Bda.Folder, category);
        }

        /// <summary>
        /// Always returns a DataSet with one empty table named "Actuals" whose three string columns
        /// Name, Value and Unit give callers a fixed schema, whatever the time.
        /// </summary>
        public DataSet GetActuals(double time)
        {
            DataSet actuals = new DataSet("Actuals");
            DataTable table = actuals.Tables.Add("Actuals");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Value", typeof(string));
            table.Columns.Add("Unit", typeof(string));
            return actuals;
        }
        #endregion

        #region Delays
        public void UpdateDelayInformation(IPSetDeviceDelayInfo delays)
        {
            // A private clone, so later edits to the caller's set do not shift chromatograms or
            // spectra read afterwards.
            m_delays = delays == null ? null : (IPSetDeviceDelayInfo)delays.Clone();
        }

        public bool GetMsDeviceDelayTime(out double delayTime)
        {
            delayTime = 0;
            // Without an open file, the MS delay is reported as absent even when delays are set.
            if (m_delays == null || m_bda == null)
            {
                return false;
            }
            // The MS device's delay is the parameter named "MS1". The cast requires the delay set
            // to be a ParameterSet and throws otherwise. A missing parameter, or one not marked
            // Used, gives false.
            IDeviceDelayInfoParameter p = ((ParameterSet)m_delays).GetParameter("MS1") as IDeviceDelayInfoParameter;
            if (p == null || !p.Used)
            {
                return false;
            }
            delayTime = p.Delay;
            return true;
        }

        /// <summary>
        /// Gives the delay, in minutes, that is subtracted from a device's acquisition times to get
        /// display times and added back to display times in requests. The MS path ignores the type
        /// and ordinal and uses the "MS1" parameter, and every path gives 0 when no delays are set.
        /// </summary>
        private double DelayOf(DeviceType deviceType, int ordinal, bool ms)
        {
            if (m_delays == null)
            {
                return 0.0;
            }
            if (ms)
            {
                double delay;
                return GetMsDeviceDelayTime(out delay) ? delay : 0.0;
            }
            return m_delays.GetDelay(deviceType, ordinal);
        }
        #endregion

        #region Time segments and scan records
        public RangeCollection GetTimeSegmentRanges()
        {
            RangeCollection ranges = new RangeCollection();
            // Segment bounds are retention times in minutes, shown with three decimals.
            ranges.InitializeUnitsAndPrecision(DataAnalysis.DataUnit.Minutes, DataValueType.RetentionTime, DisplayPrecisionType.DecimalPlaces, 3);
            foreach (KeyValuePair<int, double[]> segment in Bda.TimeSegments())
            {
                // Each segment's array holds its start at index 0 and its end at index 1. For
                // example, {0.5, 4.2} becomes the range 0.5–4.2.
                ranges.Add(new MinMaxRange(segment.Value[0], segment.Value[1]));
            }
            return ranges;
        }

        public int[] GetTimeSegmentsIDArray()
        {
            // The ids are copied from the keys of the device layer's segment map, in its
            // enumeration order.
            return new List<int>(Bda.TimeSegments().Keys).ToArray();
        }

        public IRange GetTimeSegmentDetails(int timeSegmentId, out int scanCount)
        {
            scanCount = 0;
            // Counts the scans by walking every scan record of the file, so the cost grows with
            // the file's scan count.
            foreach (Agilent.MassSpectrometry.DataAccess.ScanRecord scan in Bda.Folder.Scans)
            {
                if (scan.TimeSegment == timeSegmentId)
                {
                    scanCount++;
                }
            }
            double[] range;
            // An unknown id gives a default MinMaxRange rather than an exception.
            return Bda.TimeSegments().TryGetValue(timeSegmentId, out range) ? new MinMaxRange(range[0], range[1]) : new MinMaxRange();
        }

        public IBdaMsScanRecordCollection GetScanRecordsInfo(MSScanType scanType)
        {
            return Bda.GetScanRecordsInfo(scanType);
        }

        public IBdaMsScanRecordCollection GetDataDependentScanInfo()
        {
            return Bda.GetDataDependentScanInfo();
        }

        public bool IsDataDependentScanInfoPresent()
        {
            // Reads the whole data-dependent collection just to test whether it is empty.
            return Bda.GetDataDependentScanInfo().Count > 0;
        }
        #endregion

        #region Chromatograms
        public IChromatogram[] ReadChromatogram(IPSetExtractChrom parameters)
        {
            // The same as the full overload with no mass exclusion.
            return ReadChromatogram(parameters, null);
        }

        /// <summary>
        /// Reads the chromatograms the set asks for: MS chromatograms (TIC, BPC, EIC over the
        /// m/z values, widened by the single m/z expansion; excluded m/z values are taken out of a
        /// TIC) or a non-MS signal of a device.
        /// </summary>
        public IChromatogram[] ReadChromatogram(IPSetExtractChrom parameters, IPSetExcludeMass excludeMasses)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            List<IChromatogram> result = new List<IChromatogram>();
            // A null device name counts as empty, and so as MS.
            string device = parameters.DeviceName ?? string.Empty;
            // Any name other than empty or "MS", in any case, reads one device signal. For
            // example, "DAD" goes to ReadSignal, while "ms" stays on the MS path.
            if (device.Length > 0 && !string.Equals(device, "MS", StringComparison.OrdinalIgnoreCase))
            {
                IChromatogram signal = ReadSignal(parameters);
                if (signal != null)
                {
                    result.Add(signal);
                }
                // A missing signal gives an empty array, not null.
                return result.ToArray();
            }
            // A file without MS data gives an empty array instead of asking the device layer for
            // MS chromatograms.
            if (!Bda.FileInformation.IsMSDataPresent())
            {
                return result.ToArray();
            }
            IBDAChromFilter filter = ToChromFilter(parameters);
            IBDAChromData[] chroms = Bda.ReadChromatogram(filter);
            // Subtraction needs exclusion switched on, at least one range, and a device-level type
            // of TIC. Since DeviceChromType maps every type outside the BPC, MRM and EIC families
            // to TIC, those requests qualify as well.
            if (excludeMasses != null && excludeMasses.ExcludeMasses && excludeMasses.ExcludeMassRanges.Count > 0
                && filter.ChromatogramType == ChromType.TIC)
            {
                // The clone keeps every other filter setting and reads one summed EIC over the
                // widened excluded ranges, which is the intensity that lies inside them.
                IBDAChromFilter excluded = filter.Clone();
                excluded.ChromatogramType = ChromType.EIC;
                excluded.SingleChromatogramForAllMasses = true;
                excluded.IncludeMassRanges = Expand(excludeMasses.ExcludeMassRanges, excludeMasses.SingleMzExpansionMode,
                    excludeMasses.SingleMzWidth, excludeMasses.SinglePpmWidth, excludeMasses.AsymmetricMzWidthLow, excludeMasses.AsymmetricMzWidthHigh);
                IBDAChromData[] minus = Bda.ReadChromatogram(excluded);
                // Chromatograms are paired by index. The inner loop walks the TIC's length, so
                // each paired EIC must have at least as many points.
                for (int c = 0; c < chroms.Length && c < minus.Length; c++)
                {
                    for (int i = 0; i < chroms[c].YArray.Length; i++)
                    {
                        // Subtracts in place in the device data. For example, a TIC point of 1000
                        // counts with 150 counts in the excluded ranges becomes 850.
                        // FromBdaChromData clones the arrays afterwards, and MS chromatograms
                        // suppress negative values by default.
                        chroms[c].YArray[i] -= minus[c].YArray[i];
                    }
                }
            }
            foreach (IBDAChromData chromData in chroms)
            {
                IChromatogram chrom = FromBdaChromData(chromData);
                IMSChromDescription description = (IMSChromDescription)chrom.Description;
                // The description gets the requested type, not the device-level one. For example,
                // an EICTIC request read as EIC is described as EICTIC.
                description.ChromType = parameters.ChromatogramType == ChromType.TIC && excludeMasses != null && excludeMasses.ExcludeMasses
                    ? ChromType.TIC : parameters.ChromatogramType;
                description.MzRegionsWereExcluded = excludeMasses != null && excludeMasses.ExcludeMasses;
                // The history records the extraction set, plus the exclusion set whenever one was
                // passed, even when its exclusion is switched off.
                List<IParameterSet> psets = new List<IParameterSet>();
                psets.Add(parameters);
                if (excludeMasses != null)
                {
                    psets.Add(excludeMasses);
                }
                // The history keeps a clone of the description, so later edits to the
                // chromatogram's description do not rewrite its history.
                chrom.XYProcessingHistory = new XYProcessingHistory(new AlgorithmInfo("ReadChromatogram", string.Empty, "1.0", Author, psets),
                    (IDescription)description.Clone(), null, null, false);
                result.Add(chrom);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Turns m/z ranges into device ranges. Empty ranges are dropped, and ranges wider than
        /// 1e-9 are kept as they stand. A single m/z is widened around its center according to the
        /// mode; the mode's width parameters not chosen are ignored.
        /// </summary>
        private static IRange[] Expand(RangeCollection ranges, SingleMzExpansionMode mode, double mzWidth, double ppmWidth, double low, double high)
        {
            List<IRange> expanded = new List<IRange>();
            for (int i = 0; i < ranges.Count; i++)
            {
                IRange range = ranges[i];
                if (range.IsEmpty())
                {
                    continue;
                }
                if (range.Max - range.Min > 1e-9)
                {
                    expanded.Add(new MinMaxRange(range.Min, range.Max));
                    continue;
                }
                double mz = range.Center;
                switch (mode)
                {
                    case SingleMzExpansionMode.PartsPerMillion:
                        // For example, at m/z 500 with 20 ppm the half width is 500 × 20 × 1e-6 =
                        // 0.01, which gives 499.99–500.01.
                        expanded.Add(new MinMaxRange(mz - mz * ppmWidth * 1e-6, mz + mz * ppmWidth * 1e-6));
                        break;
                    case SingleMzExpansionMode.Asymmetric:
                        // For example, at m/z 100 with low 0.3 and high 0.7 this gives 99.7–100.7.
                        expanded.Add(new MinMaxRange(mz - low, mz + high));
                        break;
                    default:
                        // The width is added on each side. For example, at m/z 100 with a width of
                        // 0.5 this gives 99.5–100.5.
                        expanded.Add(new MinMaxRange(mz - mzWidth, mz + mzWidth));
                        break;
                }
            }
            return expanded.ToArray();
        }

        /// <summary>
        /// Maps a requested type to the four types the device filter takes: BPC, MRM, EIC for every
        /// extracted family, and TIC for everything else.
        /// </summary>
        private static ChromType DeviceChromType(ChromType type)
        {
            switch (type)
            {
                case ChromType.BPC:
                    return ChromType.BPC;
                case ChromType.MRM:
                    return ChromType.MRM;
                case ChromType.EIC:
                case ChromType.EICTIC:
                case ChromType.EICChromatograms:
                case ChromType.ExtractedCompoundChromatogram:
                    return ChromType.EIC;
                default:
                    return ChromType.TIC;
            }
        }

        private IBDAChromFilter ToChromFilter(IPSetExtractChrom parameters)
        {
            BDAChromFilter filter = new BDAChromFilter();
            filter.ChromatogramType = DeviceChromType(parameters.ChromatogramType);
            filter.MSLevelFilter = parameters.MSLevelFilter;
            // The device filter gets None where the request says All.
            filter.MSScanTypeFilter = parameters.MSScanTypeFilter == MSScanType.All ? MSScanType.None : parameters.MSScanTypeFilter;
            filter.IonPolarityFilter = parameters.IonPolarityFilter;
            filter.IonizationMode = parameters.IonizationMode;
            // An MRM request forces the MRM scan-type filter, overriding the requested scan type.
            if (parameters.ChromatogramType == ChromType.MRM)
            {
                filter.MSScanTypeFilter = MSScanType.MRM;
            }
            // Mass ranges reach the filter only when the device-level type is EIC, so TIC, BPC and
            // MRM reads ignore the request's include ranges.
            if (filter.ChromatogramType == ChromType.EIC)
            {
                filter.IncludeMassRanges = Expand(parameters.IncludeMassRanges, parameters.SingleMzExpansionMode, parameters.SingleMzWidth,
                    parameters.SinglePpmWidth, parameters.AsymmetricMzWidthLow, parameters.AsymmetricMzWidthHigh);
            }
            if (parameters.MzOfInterestFilter.Count > 0)
            {
                filter.MzOfInterestRanges = parameters.MzOfInterestFilter.ToArray();
            }
            filter.CollisionEnergy = parameters.CollisionEnergy;
            filter.FragmentorVoltage = parameters.FragmentorVoltage;
            filter.ScanRange = parameters.ScanRange;
            filter.DoCycleSum = parameters.DoCycleSum;
            filter.ExtractOneChromatogramPerScanSegment = parameters.ExtractOneChromatogramPerScanSegment;
            filter.SingleChromatogramForAllMasses = parameters.SingleChromatogram;
            // Chromatograms take their storage form from the static
            // PSetExtractChrom.ChromExtractionFormat, not from DesiredMSStorageTypeToUse.
            filter.DesiredMSStorageType = PSetExtractChrom.ChromExtractionFormat;
            return filter;
        }

        private IChromatogram ReadSignal(IPSetExtractChrom parameters)
        {
            // The device key is the name followed by the ordinal, formatted with the invariant
            // culture. For example, "DAD" with ordinal 1 gives "DAD1".
            string device = parameters.DeviceName + parameters.OrdinalNumber.ToString(CultureInfo.InvariantCulture);
            BDAChromData data = Bda.ReadSignal(device, parameters.SignalName) as BDAChromData;
            // For a total-wavelength request, a missing named signal is retried with a null signal
            // name.
            if (data == null && parameters.ChromatogramType == ChromType.TotalWavelength)
            {
                data = Bda.ReadSignal(device, null) as BDAChromData;
            }
            if (data == null)
            {
                return null;
            }
            IChromatogram chrom = FromBdaChromData(data);
            // A request for a device's signal keeps the kind the device gives it (UV or signal).
            if (parameters.ChromatogramType != ChromType.Signal)
            {
                ((IChromDescription)chrom.Description).ChromType = parameters.ChromatogramType;
            }
            // Signal chromatograms record only the extraction set in their history.
            List<IParameterSet> psets = new List<IParameterSet>();
            psets.Add(parameters);
            chrom.XYProcessingHistory = new XYProcessingHistory(new AlgorithmInfo("ReadChromatogram", string.Empty, "1.0", Author, psets),
                (IDescription)chrom.Description.Clone(), null, null, false);
            return chrom;
        }
        #endregion

        #region Conversion
        /// <summary>A chromatogram of the device data (MS or signal), times shifted by the device's delay.</summary>
        public IChromatogram FromBdaChromData(IBDAChromData chromData)
        {
            BDAChromData data = chromData as BDAChromData;
            // Data that is not a BDAChromData, or that has no signal name, is treated as MS.
            // Everything else is treated as a device signal.
            bool ms = data == null || data.SignalName == null;
            // The device arrays are cloned so that the delay shift below does not change the
            // device layer's data.
            double[] x = (double[])chromData.XArray.Clone();
            float[] y = (float[])chromData.YArray.Clone();
            Chromatogram chrom;
            double delay;
            if (ms)
            {
                MSChromDescription description = new MSChromDescription();
                IBDAChromFilter filter = data == null ? null : data.ChromFilter;
                // Without a filter, the chromatogram is described as a TIC.
                description.ChromType = filter == null ? ChromType.TIC : filter.ChromatogramType;
                description.DataSource = new AcqDataSource(m_fileName, chromData.DeviceType, "MS", 1);
                description.IsCycleSummed = chromData.IsCycleSummed;
                MSDetails details = new MSDetails();
                details.IonPolarity = chromData.IonPolarity;
                details.MSScanType = chromData.MSScanType;
                // Ionization and storage mode come from the file's folder, with defaults when no
                // file is open.
                details.IonizationMode = m_bda == null ? IonizationMode.Unspecified : m_bda.Folder.Ionization;
                // The MS stage is 2 only when the filter selects MSMS; every other case, including
                // no filter, gives 1.
                details.MSStage = filter != null && filter.MSLevelFilter == MSLevel.MSMS ? 2 : 1;
                details.MSStorageMode = m_bda != null && m_bda.Folder.Centroided ? MSStorageMode.PeakDetectedSpectrum : MSStorageMode.ProfileSpectrum;
                if (filter != null && filter.MzOfInterestRanges != null)
                {
                    foreach (IRange range in filter.MzOfInterestRanges)
                    {
                        details.MZOfInterest.Add((IRange)range.Clone());
                    }
                }
                description.MSDetails = details;
                if (chromData.MeasuredMassRange != null)
                {
                    foreach (IRange range in chromData.MeasuredMassRange)
                    {
                        description.SignalRanges.Add((IRange)range.Clone());
                    }
                }
                if (filter != null && filter.ScanRange != null && !filter.ScanRange.IsEmpty())
                {
                    description.ScanRange = (IRange)filter.ScanRange.Clone();
                }
                MSChromatogram msChrom = new MSChromatogram(description);
                // Time segments are attached only while a file is open, because
                // GetTimeSegmentRanges goes through Bda.
                msChrom.TimeSegments = m_bda == null ? null : GetTimeSegmentRanges();
                chrom = msChrom;
                // The MS delay always uses ordinal 1.
                delay = DelayOf(chromData.DeviceType, 1, true);
                // Base peak m/z of the scans behind the points, for peaks' base peak m/z.
                double[] bpm = new double[x.Length];
                if (m_bda != null && chromData.ScanIds != null)
                {
                    // Both maps are rebuilt from every scan record on each conversion. A repeated
                    // scan id keeps the last record.
                    Dictionary<int, double> byId = new Dictionary<int, double>();
                    Dictionary<int, int> segments = new Dictionary<int, int>();
                    foreach (Agilent.MassSpectrometry.DataAccess.ScanRecord scan in m_bda.Folder.Scans)
                    {
                        byId[scan.ScanId] = scan.BasePeakMz;
                        segments[scan.ScanId] = scan.TimeSegment;
                    }
                    // The first and last segments start inverted, so they stay inverted when no
                    // scan id is found.
                    int firstSegment = int.MaxValue, lastSegment = int.MinValue, segment;
                    for (int i = 0; i < x.Length && i < chromData.ScanIds.Length; i++)
                    {
                        // An id not found, or a point beyond the ScanIds array, leaves base peak
                        // m/z at 0.
                        byId.TryGetValue(chromData.ScanIds[i], out bpm[i]);
                        if (segments.TryGetValue(chromData.ScanIds[i], out segment))
                        {
                            firstSegment = Math.Min(firstSegment, segment);
                            lastSegment = Math.Max(lastSegment, segment);
                        }
                    }
                    // The time segments of the scans behind the points; the text form has one scan
                    // segment per time segment.
                    if (firstSegment <= lastSegment)
                    {
                        // For example, points from scans in segments 2 and 3 give a
                        // TimeSegmentNumber of 2–3.
                        description.TimeSegmentNumber = new MinMaxRange(firstSegment, lastSegment);
                        description.ScanSegmentNumber = new MinMaxRange(1, 1);
                    }
                }
                // The metadata keeps the undelayed acquisition times, because x is cloned before
                // the shift, together with the delay, so ConvertX can map times through it.
                AcqMetaData scans = new AcqMetaData((double[])x.Clone(), bpm);
                scans.DelayTime = delay;
                chrom.AcquisitionMetaData = scans;
            }
            else
            {
                ChromDescription description = new ChromDescription();
                // Diode-array, multi-wavelength, variable-wavelength and UV detectors give UV
                // chromatograms; other devices give Signal.
                description.ChromType = IsUVDevice(data.DeviceType) ? ChromType.UV : ChromType.Signal;
                AcqDataSource source = new AcqDataSource(m_fileName, data.DeviceType, data.DeviceName, data.DeviceNumber);
                source.SignalName = data.SignalName;
                description.DataSource = source;
                chrom = new Chromatogram(description);
                // Non-MS delays are looked up by device type and device number.
                delay = DelayOf(data.DeviceType, data.DeviceNumber, false);
                AcqMetaData scans = new AcqMetaData((double[])x.Clone(), null);
                scans.DelayTime = delay;
                chrom.AcquisitionMetaData = scans;
            }
            // Display time is acquisition time minus the delay. For example, 5.20 min with a delay
            // of 0.15 becomes 5.05 min.
            for (int i = 0; i < x.Length; i++)
            {
                x[i] -= delay;
            }
            // X is always in minutes here. Intensity is in counts for MS and has no unit for
            // signals.
            FXArrayStore store = new FXArrayStore(x, y, new DataUnits(DataValueType.RetentionTime, DataAnalysis.DataUnit.Minutes,
                DataValueType.Intensity, ms ? DataAnalysis.DataUnit.Counts : DataAnalysis.DataUnit.None));
            store.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            store.PrecisionDigits = 3;
            chrom.XYStore = store;
            // The mean spacing of the points. For example, 11 points from 1.0 to 2.0 give (2.0 −
            // 1.0) / 10 = 0.1. A chromatogram with fewer than two points gives 0.
            chrom.SamplingPeriod = x.Length > 1 ? (x[x.Length - 1] - x[0]) / (x.Length - 1) : 0.0;
            chrom.DefaultDrawingMode = DrawingMode.Line;
            // Only MS chromatograms hide negative values by default, and those values can arise
            // from the mass exclusion subtraction.
            chrom.DefaultSuppressNegativeYValues = ms;
            chrom.SetDelayTime(delay);
            // Runs last, after the store and metadata are set, because the conversion reads both.
            ConvertX(chrom, m_units.ChromXValueUnitType);
            return chrom;
        }

        /// <summary>A UV detector, whose signals are UV chromatograms.</summary>
        private static bool IsUVDevice(DeviceType deviceType)
        {
            return deviceType == DeviceType.DiodeArrayDetector || deviceType == DeviceType.MultiWavelengthDetector
                || deviceType == DeviceType.VariableWavelengthDetector || deviceType == DeviceType.UltraVioletDetector;
        }

        /// <summary>Converts a chromatogram's times to seconds or scan numbers when the units ask for them.</summary>
        private void ConvertX(Chromatogram chrom, DataUnit unit)
        {
            // Any other unit leaves the times in minutes.
            if (unit == DataAnalysis.DataUnit.Seconds || unit == DataAnalysis.DataUnit.ScanNumber)
            {
                FXArrayStore store = (FXArrayStore)chrom.XYStore;
                // The chromatogram's own metadata serves as the converter, so it must implement
                // IUnitsConverter.
                store.ConvertX((IUnitsConverter)chrom.AcquisitionMetaData, unit);
            }
        }

        /// <summary>A mass spectrum of the device data.</summary>
        public ISpectrum FromBdaSpecData(IBDASpecData specData)
        {
            BDASpecData data = specData as BDASpecData;
            MassSpecDescription description = new MassSpecDescription();
            // Without a spectrum filter, the type defaults to MassSpectrum.
            description.SpecType = data != null && data.SpecFilter != null ? data.SpecFilter.SpectrumType : SpecType.MassSpectrum;
            // The device type comes from the open file's MS scan information, and defaults to Mass
            // when no file is open.
            DeviceType deviceType = m_bda == null ? DeviceType.Mass : m_bda.FileInformation.MSScanFileInformation.DeviceType;
            description.DataSource = new AcqDataSource(m_fileName, deviceType, "MS", 1);
            description.MSDetails = data != null && data.MSDetails != null ? (IMSDetails)data.MSDetails.Clone() : new MSDetails();
            // The storage mode of the data read overrides whatever the cloned details held.
            description.MSDetails.MSStorageMode = specData.MSStorageMode;
            IRange energy = data != null && data.SpecFilter != null ? data.SpecFilter.CollisionEnergy : null;
            // True only when the request carried a non-empty collision energy range.
            description.MSDetails.FilteredOnCollisionEnergy = energy != null && !energy.IsEmpty();
            double delay = DelayOf(deviceType, 1, true);
            double min = double.MaxValue, max = double.MinValue;
            foreach (IRange range in specData.AcquiredTimeRange)
            {
                // Each acquired range is moved to display time. For example, 2.00–2.10 with a
                // delay of 0.05 becomes 1.95–2.05. The overall range spans the lowest and highest
                // shifted bounds.
                MinMaxRange shifted = new MinMaxRange(range.Min - delay, range.Max - delay);
                shifted.DataValueType = DataValueType.RetentionTime;
                shifted.DataUnit = DataAnalysis.DataUnit.Minutes;
                shifted.PrecisionType = DisplayPrecisionType.DecimalPlaces;
                shifted.PrecisionDigits = 3;
                description.AcqTimeRanges.Add(shifted);
                min = Math.Min(min, shifted.Min);
                max = Math.Max(max, shifted.Max);
            }
            // When no range was acquired, the bounds stay inverted and no overall range is set.
            if (min <= max)
            {
                description.OverallAcqTimeRange = new MinMaxRange(min, max);
            }
            MassSpectrum spectrum;
            if (deviceType == DeviceType.TimeOfFlight || deviceType == DeviceType.QuadrupoleTimeOfFlight)
            {
                TofSpectrum tof = new TofSpectrum(description);
                // The calibration is looked up at the first acquired range's undelayed start time,
                // or at 0 when no range was acquired.
                double acquired = specData.AcquiredTimeRange != null && specData.AcquiredTimeRange.Length > 0 ? specData.AcquiredTimeRange[0].Min : 0.0;
                tof.Calibration = CalibrationAt(description.MSDetails.IonPolarity, acquired);
                spectrum = tof;
            }
            else
            {
                spectrum = new MassSpectrum(description);
            }
            FXArrayStore store = new FXArrayStore((double[])specData.XArray.Clone(), (float[])specData.YArray.Clone(),
                new DataUnits(DataValueType.MassToChargeRatio, DataAnalysis.DataUnit.Mz, DataValueType.Intensity, DataAnalysis.DataUnit.Counts));
            store.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            // m/z values are shown with four decimals.
            store.PrecisionDigits = 4;
            spectrum.XYStore = store;
            // Peak-detected data is drawn as sticks and profile data as a line.
            spectrum.DefaultDrawingMode = specData.MSStorageMode == MSStorageMode.PeakDetectedSpectrum ? DrawingMode.Sticks : DrawingMode.Line;
            // Every spectrum gets the file-wide scan metadata from OpenDataFile, passed through
            // WithDelay with this spectrum's delay.
            spectrum.AcquisitionMetaData = m_metaData.WithDelay(delay);
            spectrum.SetDelayTime(delay);
            return spectrum;
        }

        public IBDAPeakSpecFilter ToBdaPeakSpecFilter(IPSetPeakSpectrumExtraction parameters, IPSetExtractSpectrum specRequest, MSLevel level)
        {
            BDAPeakSpecFilter filter = new BDAPeakSpecFilter();
            // Null parameters give a default filter.
            if (parameters != null)
            {
                filter.UseApexScan = parameters.UseApexScan;
                filter.PeakHeightThreshold = parameters.PeakHeightThreshold;
                filter.AvoidReturningEmtpySpectrum = parameters.NeverReturnEmptySpectrum;
                // MSMS requests take the MS/MS background source. If that source says
                // UseMsBackground, the MS background source replaces it.
                filter.BackgroundSource = level == MSLevel.MSMS ? parameters.MsMsBackgroundSource : parameters.MsBackgroundSource;
                if (filter.BackgroundSource == BackgroundSourceType.UseMsBackground)
                {
                    filter.BackgroundSource = parameters.MsBackgroundSource;
                }
            }
            return filter;
        }

        public IBDAPeakSpecFilter ToBdaPeakSpecFilter(IPSetPeakSpectrumExtraction parameters, SpecType specType, MSLevel level)
        {
            // Delegates with no spectrum request, so only the level decides the background source.
            return ToBdaPeakSpecFilter(parameters, (IPSetExtractSpectrum)null, level);
        }

        public IBDAPeakSpectrumParameters ToBdaPeakSpectrumParameters(IBDAPeakSpecFilter peakFilter, IPSetExtractSpectrum specRequest,
            IBDAChromData chromatogram, ILwChromPeakList peaks, int peakIndex)
        {
            // A null request passes a null spectrum filter.
            return ToBdaPeakSpectrumParameters(peakFilter, specRequest == null ? null : ToSpecFilter(specRequest), chromatogram, peaks, peakIndex);
        }

        public IBDAPeakSpectrumParameters ToBdaPeakSpectrumParameters(IBDAPeakSpecFilter peakFilter, IBDASpecFilter specFilter,
            IBDAChromData chromatogram, ILwChromPeakList peaks, int peakIndex)
        {
            // The peak's start, center and end X are passed as they stand, with no delay added,
            // unlike ReadPeakSpectrum.
            ILwChromPeak peak = peaks[peakIndex];
            return new BDAPeakSpectrumParameters(peakFilter, specFilter, chromatogram, peak.StartX, peak.CenterX, peak.EndX);
        }
        #endregion

        #region Spectra
        private IBDASpecFilter ToSpecFilter(IPSetExtractSpectrum parameters)
        {
            BDASpecFilter filter = new BDASpecFilter();
            filter.SpectrumType = parameters.SpectrumType;
            filter.MSLevelFilter = parameters.MSLevelFilter;
            filter.MSScanTypeFilter = parameters.MSScanTypeFilter == MSScanType.All ? MSScanType.None : parameters.MSScanTypeFilter;
            filter.IonPolarityFilter = parameters.IonPolarityFilter;
            filter.AverageSpectrum = parameters.AverageSpectrum;
            filter.ExtractByCycle = parameters.ExtractByCycle;
            filter.CollisionEnergy = parameters.CollisionEnergy;
            filter.FragmentorVoltage = parameters.FragmentorVoltage;
            // Every spectrum read uses this object's storage choice.
            filter.DesiredMSStorageType = DesiredMSStorageTypeToUse;
            if (parameters.MzOfInterestFilter.Count > 0)
            {
                filter.MzOfInterestRanges = parameters.MzOfInterestFilter.ToArray();
            }
            if (parameters.ScanIds.Count > 0)
            {
                // The scan ids are copied, so later edits to the request do not change the filter.
                filter.ScanIds = new List<int>(parameters.ScanIds).ToArray();
            }
            // Requested times are display times (acquisition time minus delay).
            double delay = DelayOf(DeviceType.Mass, 1, true);
            List<IRange> ranges = new List<IRange>();
            // Empty ranges are skipped. If no range remains, ScanRange is null and all scans are
            // read.
            for (int i = 0; i < parameters.ScanRange.Count; i++)
            {
                IRange range = parameters.ScanRange[i];
                if (!range.IsEmpty())
                {
                    double min = range.Min, max = range.Max;
                    if (range.DataUnit == DataAnalysis.DataUnit.Seconds)
                    {
                        // Seconds become minutes. For example, 90–120 s becomes 1.5–2.0 min.
                        min /= 60.0;
                        max /= 60.0;
                    }
                    else if (range.DataUnit == DataAnalysis.DataUnit.ScanNumber)
                    {
                        // Scan numbers are turned into minutes through the metadata built at open.
                        min = m_metaData.Convert(DataAnalysis.DataUnit.ScanNumber, DataAnalysis.DataUnit.Minutes, min);
                        max = m_metaData.Convert(DataAnalysis.DataUnit.ScanNumber, DataAnalysis.DataUnit.Minutes, max);
                    }
                    // For example, 1.5–2.0 min with a delay of 0.1 becomes the acquisition range
                    // 1.6–2.1 min.
                    ranges.Add(new MinMaxRange(min + delay, max + delay));
                }
            }
            filter.ScanRange = ranges.Count > 0 ? ranges.ToArray() : null;
            return filter;
        }

        /// <summary>
        /// Builds spectra from device data. When the request has a non-empty mass range, each
        /// spectrum is trimmed to it before conversion. Each spectrum's history gets a clone of the
        /// request, plus the extra sets that are not null.
        /// </summary>
        private ISpectrum[] Finish(IBDASpecData[] specs, IPSetExtractSpectrum parameters, string variation, params IParameterSet[] more)
        {
            List<ISpectrum> result = new List<ISpectrum>();
            foreach (IBDASpecData data in specs)
            {
                if (parameters != null && parameters.MassRange != null && !parameters.MassRange.IsEmpty())
                {
                    data.TrimXRange(new IRange[] { parameters.MassRange }, data.MSStorageMode != MSStorageMode.PeakDetectedSpectrum);
                }
                ISpectrum spectrum = FromBdaSpecData(data);
                List<IParameterSet> psets = new List<IParameterSet>();
                if (parameters != null)
                {
                    IPSetExtractSpectrum request = parameters.Clone();
                    // The recorded request is rewritten to the spectrum's own display-time ranges
                    // and polarity, so the history shows what was actually read rather than what
                    // was asked for.
                    request.ScanRange = new RangeCollection(spectrum.Description.AcqTimeRanges);
                    request.IonPolarityFilter = ((IMassSpecDescription)spectrum.Description).MSDetails.IonPolarity;
                    psets.Add(request);
                }
                foreach (IParameterSet pset in more)
                {
                    if (pset != null)
                    {
                        psets.Add(pset);
                    }
                }
                spectrum.XYProcessingHistory = new XYProcessingHistory(new AlgorithmInfo("ReadSpectrum", variation, "1.0", Author, psets),
                    (IDescription)spectrum.Description.Clone(), null, null, false);
                result.Add(spectrum);
            }
            return result.ToArray();
        }

        /// <summary>
        /// The spectra of the scans in the set's time ranges (all scans when it has none),
        /// averaged or summed, one per polarity, MS level and precursor (or one per scan cycle).
        /// </summary>
        public ISpectrum[] ReadSpectrum(IPSetExtractSpectrum parameters)
        {
            return ReadSpectrum(parameters, (ISpectrum[])null);
        }

        /// <summary>
        /// UV requests and files without MS data give an empty array.
        /// </summary>
        public ISpectrum[] ReadSpectrum(IPSetExtractSpectrum parameters, ISpectrum[] backgroundSpectra)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            if (parameters.SpectrumType == SpecType.UV || !Bda.FileInformation.IsMSDataPresent())
            {
                return new ISpectrum[0];
            }
            IBDASpecFilter filter = ToSpecFilter(parameters);
            if (backgroundSpectra != null && backgroundSpectra.Length > 0)
            {
                // Background spectra carry display times, so the delay is added back to get
                // acquisition scan ranges. Null background spectra are skipped by the loop
                // condition.
                double delay = DelayOf(DeviceType.Mass, 1, true);
                List<IRange> ranges = new List<IRange>();
                foreach (ISpectrum background in backgroundSpectra)
                {
                    for (int i = 0; background != null && i < background.Description.AcqTimeRanges.Count; i++)
                    {
                        IRange range = background.Description.AcqTimeRanges[i];
                        ranges.Add(new MinMaxRange(range.Min + delay, range.Max + delay));
                    }
                }
                filter.BackgroundScanRanges = ranges.ToArray();
            }
            // A spectrum read records an empty variation in its history.
            return Finish(Bda.ReadSpectrum(filter), parameters, string.Empty);
        }

        /// <summary>
        /// Reads each id on its own through a fresh request, so one id may add several spectra and
        /// a null array gives an empty result.
        /// </summary>
        public ISpectrum[] ReadSpectrum(SpecType spectrumType, int[] scanIds, DesiredMSStorageType storageType)
        {
            List<ISpectrum> result = new List<ISpectrum>();
            if (scanIds == null)
            {
                return result.ToArray();
            }
            foreach (int id in scanIds)
            {
                PSetExtractSpectrum parameters = new PSetExtractSpectrum();
                parameters.SpectrumType = spectrumType;
                parameters.DesiredMSStorage = storageType;
                parameters.ScanIds.Add(id);
                result.AddRange(ReadSpectrum(parameters));
            }
            return result.ToArray();
        }

        public ISpectrum[] ReadSpectrum(IPSetPeakSpectrumExtraction peakParameters, IPSetExtractSpectrum parameters, IChromatogram chromatogram,
            ISpectrum[] backgroundSpectra, int peakIndex)
        {
            // A null chromatogram or peak list, an index out of range, or an entry that is not an
            // IChromPeak all give an empty array.
            IChromPeak peak = chromatogram == null || chromatogram.PeakList == null || peakIndex < 0 || peakIndex >= chromatogram.PeakList.Count
                ? null : chromatogram.PeakList[peakIndex] as IChromPeak;
            if (peak == null)
            {
                return new ISpectrum[0];
            }
            // The peak's id and start, center and end times are copied into a peak-ID set, and the
            // chromatogram is passed on so its trace reaches the peak extraction.
            PSetPeakID peakID = new PSetPeakID();
            peakID.PeakID = peak.ID;
            peakID.StartX = peak.StartX;
            peakID.CenterX = peak.CenterX;
            peakID.EndX = peak.EndX;
            return ReadPeakSpectrum(parameters, peakParameters, peakID, chromatogram, backgroundSpectra);
        }

        public ISpectrum[] ReadSpectrum(IPSetExtractSpectrum parameters, IPSetPeakSpectrumExtraction peakParameters, PSetPeakID peakID)
        {
            // No chromatogram trace and no background spectra are passed.
            return ReadPeakSpectrum(parameters, peakParameters, peakID, null, null);
        }

        public ISpectrum[] ReadSpectrum(IPSetExtractSpectrum parameters, IPSetPeakSpectrumExtraction peakParameters, PSetPeakID peakID,
            IPSetRangeCollection backgroundRanges)
        {
            // The background is an ordinary read over a clone of the request whose time ranges are
            // the given background ranges. Null ranges give an empty collection, which
            // ToSpecFilter turns into all scans.
            IPSetExtractSpectrum request = parameters.Clone();
            request.ScanRange = backgroundRanges == null ? new RangeCollection() : backgroundRanges.Ranges;
            ISpectrum[] spectra = ReadSpectrum(request);
            List<IParameterSet> psets = new List<IParameterSet>();
            foreach (ISpectrum spectrum in spectra)
            {
                // The history written by Finish is replaced by one that names the request, the
                // peak parameters, the peak ID and the background ranges.
                psets.Clear();
                psets.Add(request);
                psets.Add(peakParameters);
                psets.Add(peakID);
                psets.Add(backgroundRanges);
                spectrum.XYProcessingHistory = new XYProcessingHistory(
                    new AlgorithmInfo("ReadSpectrum", "PeakSpectrumBackgroundExtraction", "1.0", Author, psets),
                    (IDescription)spectrum.Description.Clone(), null, null, false);
            }
            return spectra;
        }

        private ISpectrum[] ReadPeakSpectrum(IPSetExtractSpectrum parameters, IPSetPeakSpectrumExtraction peakParameters, PSetPeakID peakID,
            IChromatogram chromatogram, ISpectrum[] backgroundSpectra)
        {
            if (parameters == null)
            {
                // A null request is replaced by a default PSetExtractSpectrum.
                parameters = new PSetExtractSpectrum();
            }
            if (!Bda.FileInformation.IsMSDataPresent())
            {
                return new ISpectrum[0];
            }
            IBDASpecFilter filter = ToSpecFilter(parameters);
            // The request's own time ranges are dropped, so the peak's start and end decide which
            // scans are read.
            filter.ScanRange = null;
            MSLevel level = parameters.MSLevelFilter;
            IBDAPeakSpecFilter peakFilter = ToBdaPeakSpecFilter(peakParameters, parameters, level);
            double delay = DelayOf(DeviceType.Mass, 1, true);
            BDAChromData chromData = null;
            // The chromatogram's display times are moved back to acquisition times by adding the
            // delay, and the trace is wrapped as MS data of unspecified scan type and mixed
            // polarity for the device layer.
            if (chromatogram != null && chromatogram.XYStore is IFXArrayStore)
            {
                IFXArrayStore store = (IFXArrayStore)chromatogram.XYStore;
                double[] x = (double[])store.GetXArray().Clone();
                for (int i = 0; i < x.Length; i++)
                {
                    x[i] += delay;
                }
                chromData = new BDAChromData(x, (float[])store.GetYArray().Clone(), null, null, DeviceType.Mass, MSScanType.None, IonPolarity.Mixed);
                IMSChromDescription msDescription = chromatogram.Description as IMSChromDescription;
                // A request for mixed polarity takes the polarity of the MS chromatogram the peak
                // came from.
                if (msDescription != null && parameters.IonPolarityFilter == IonPolarity.Mixed)
                {
                    filter.IonPolarityFilter = msDescription.MSDetails.IonPolarity;
                }
            }
            // The peak times are display times, so the delay is added to each. For example, with a
            // delay of 0.1, a center of 3.40 is sent as 3.50.
            IBDAPeakSpectrumParameters request = new BDAPeakSpectrumParameters(peakFilter, filter, chromData,
                peakID.StartX + delay, peakID.CenterX + delay, peakID.EndX + delay);
            IBDASpecData[] specs = Bda.ReadSpectrum(request);
            // The history records the peak parameters and the peak ID under the variation
            // "PeakSpectrumExtraction".
            ISpectrum[] spectra = Finish(specs, parameters, "PeakSpectrumExtraction", peakParameters, peakID);
            foreach (ISpectrum spectrum in spectra)
            {
                spectrum.Description.SpecType = SpecType.ChromPeakSpectrum;
            }
            return spectra;
        }
        #endregion
    }
}
