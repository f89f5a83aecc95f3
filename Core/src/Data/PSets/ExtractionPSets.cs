/*
 * Defines the parameter sets that say what to extract from a data file: chromatograms, spectra,
 * m/z values to exclude, chromatogram peak spectra, the peak a spectrum came from, and which
 * stored form of MS data to read. Each class registers its parameters in its constructor with Put
 * under a key, a default and a label, and each property reads or writes that entry with Get and
 * Set under the same key, so a key constant ties storage to property. Copy constructors let the
 * base copy the parameters and then copy any field held outside them; MakeClone builds such a copy
 * and a typed Clone casts it. The chromatogram set can also hold a file information object, from
 * which it derives its device type and lists devices, signals and MS settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Kind of a chromatogram peak's spectrum.</summary>
    public enum PeakSpectrumDataType
    {
        /// <summary>
        /// MS is 0 and MSStorageSpectra below is given the same value, so the two names are one
        /// value; converting it to text or parsing it may give either name.
        /// </summary>
        MS = 0,
        MSMS = 1,
        UV = 2,
        Raw = 3,
        /// <summary>The MS peak spectrum as the data stores it: the method's MS setting (find by formula asks for it so).</summary>
        MSStorageSpectra = MS,
    }

    /// <summary>Which m/z range saturation of TOF data is looked for in.</summary>
    public enum MzOperatingRange
    {
        SaturationMZRange = 0,
        ChromatogramScanningMzRange = 1,
        SpectrumScanWideMzRange = 2,
        MSProfileScanMZRange = 3,
        UserSpecifiedMzRange = 4,
    }

    #region Chromatogram extraction
    /// <summary>What chromatogram to extract from a data file.</summary>
    public interface IPSetExtractChrom : IParameterSet
    {
        /// <summary>
        /// In the class the choices are restricted to TIC, BPC, EIC, MRM and Signal, with TIC as
        /// the default.
        /// </summary>
        ChromType ChromatogramType { get; set; }

        /// <summary>
        /// Read-only text built from the type, the m/z ranges and, for a non-MS signal, the device
        /// and signal name.
        /// </summary>
        string Description { get; }

        /// <summary>The non-MS device ("DAD") and its number.</summary>
        string DeviceName { get; set; }

        long OrdinalNumber { get; set; }

        /// <summary>
        /// Read-only and not stored: derived from DeviceName each time it is read.
        /// </summary>
        DeviceType DeviceType { get; }

        string SignalName { get; set; }

        string SignalDescription { get; set; }

        /// <summary>The file the device lists come from (not stored).</summary>
        IBDAFileInformation FileInformation { get; set; }

        MSLevel MSLevelFilter { get; set; }

        MSScanType MSScanTypeFilter { get; set; }

        IonPolarity IonPolarityFilter { get; set; }

        IonizationMode IonizationMode { get; set; }

        /// <summary>m/z ranges of an extracted ion chromatogram.</summary>
        RangeCollection IncludeMassRanges { get; set; }

        /// <summary>Precursor m/z values (MS/MS).</summary>
        RangeCollection MzOfInterestFilter { get; set; }

        /// <summary>
        /// Filter ranges in volts in the class, empty by default, as are the fragmentor voltage and
        /// the two field ranges below.
        /// </summary>
        IRange CollisionEnergy { get; set; }

        IRange FragmentorVoltage { get; set; }

        /// <summary>
        /// The two field filters are ranges in volts; GetCompensationFieldValues and
        /// GetDispersionFieldValues offer no values for them.
        /// </summary>
        IRange CompensationField { get; set; }

        IRange DispersionField { get; set; }

        /// <summary>Retention time range (empty: all).</summary>
        IRange ScanRange { get; set; }

        SingleMzExpansionMode SingleMzExpansionMode { get; set; }

        /// <summary>
        /// Together with the ppm and asymmetric widths that follow, these are the half-widths
        /// ExpandMz chooses between by SingleMzExpansionMode.
        /// </summary>
        double SingleMzWidth { get; set; }

        double SinglePpmWidth { get; set; }

        double AsymmetricMzWidthLow { get; set; }

        double AsymmetricMzWidthHigh { get; set; }

        /// <summary>
        /// Which stored form of MS data this chromatogram is read from; profile-else-peak by
        /// default in the class.
        /// </summary>
        DesiredMSStorageType DesiredMSStorage { get; set; }

        bool DoCycleSum { get; set; }

        bool ExtractOneChromatogramPerScanSegment { get; set; }

        /// <summary>One chromatogram over all m/z ranges (else one per range).</summary>
        bool SingleChromatogram { get; set; }

        /// <summary>Integrate the chromatogram after extraction.</summary>
        bool Integrate { get; set; }

        /// <summary>
        /// Hides the base Clone so callers get the typed set without a cast.
        /// </summary>
        new IPSetExtractChrom Clone();
    }

    /// <summary>What chromatogram to extract from a data file.</summary>
    [Serializable]
    public class PSetExtractChrom : DataParameterSet, IPSetExtractChrom
    {
        /// <summary>
        /// Each key names one parameter entry; the constructor's Put and the property's Get and Set
        /// must use the same key, and Validate uses KeyChromatogramType to attach its message.
        /// </summary>
        public static readonly string KeyChromatogramType = "ChromatogramType";
        public static readonly string KeyDeviceName = "DeviceName";
        public static readonly string KeyOrdinalNumber = "OrdinalNumber";
        public static readonly string KeySignalName = "SignalName";
        public static readonly string KeySignalDescription = "SignalDescription";
        public static readonly string KeyMSLevelFilter = "MSLevelFilter";
        public static readonly string KeyMSScanTypeFilter = "MSScanTypeFilter";
        public static readonly string KeyIonPolarityFilter = "IonPolarityFilter";
        public static readonly string KeyIonizationMode = "IonizationMode";
        public static readonly string KeyIncludeMassRanges = "IncludeMassRanges";
        public static readonly string KeyMzOfInterestFilter = "MzOfInterestFilter";
        public static readonly string KeyCollisionEnergy = "CollisionEnergy";
        public static readonly string KeyFragmentorVoltage = "FragmentorVoltage";
        public static readonly string KeyCompensationField = "CompensationField";
        public static readonly string KeyDispersionField = "DispersionField";
        public static readonly string KeyScanRange = "ScanRange";
        public static readonly string KeySingleMzExpansionMode = "SingleMzExpansionMode";
        public static readonly string KeySingleMzWidth = "SingleMzWidth";
        public static readonly string KeySinglePpmWidth = "SinglePpmWidth";
        public static readonly string KeyAsymmetricMzWidthLow = "AsymmetricMzWidthLow";
        public static readonly string KeyAsymmetricMzWidthHigh = "AsymmetricMzWidthHigh";
        public static readonly string KeyDesiredMSStorage = "DesiredMSStorage";
        public static readonly string KeyDoCycleSum = "DoCycleSum";
        public static readonly string KeyExtractOneChromatogramPerScanSegment = "ExtractOneChromatogramPerScanSegment";
        public static readonly string KeySingleChromatogram = "SingleChromatogram";
        public static readonly string KeyIntegrate = "Integrate";
        /// <summary>
        /// No interface member reads this entry; the class property SignalWavelength is its only
        /// accessor.
        /// </summary>
        public static readonly string KeySignalWavelength = "SignalWavelength";

        /// <summary>The format MS chromatograms are extracted from (all extractions).</summary>
        public static DesiredMSStorageType ChromExtractionFormat = DesiredMSStorageType.ProfileElsePeak;

        /// <summary>
        /// Kept outside the parameters and not serialized, so a deserialized set has no file
        /// information: the device and signal lists then return null or false, and DeviceType gives
        /// Mass for an MS device, until it is set again.
        /// </summary>
        [NonSerialized]
        private IBDAFileInformation m_fileInformation;

        /// <summary>
        /// Registers every parameter with its default; the defaults describe a TIC of device MS
        /// number 1 with MSLevel.All and MSScanType.All, mixed polarity, unspecified ionization and
        /// no m/z, precursor or time ranges.
        /// </summary>
        public PSetExtractChrom()
        {
            // The extract dialog offers the choices (ExtractChromControl lists them only when restricted).
            EnumParameter<ChromType> type = new EnumParameter<ChromType>(ChromType.TIC);
            type.ValueChoices = new ChromType[] { ChromType.TIC, ChromType.BPC, ChromType.EIC, ChromType.MRM, ChromType.Signal };
            type.RestrictValueToChoices = true;
            Put(KeyChromatogramType, type, "Type");
            Put(KeyDeviceName, new StringParameter("MS"), "Device");
            Put(KeyOrdinalNumber, Whole(1, 0, 99), "Device number");
            Put(KeySignalName, new StringParameter(string.Empty), "Signal");
            Put(KeySignalDescription, new StringParameter(string.Empty), "Signal description");
            Put(KeyMSLevelFilter, new EnumParameter<MSLevel>(MSLevel.All), "MS level");
            Put(KeyMSScanTypeFilter, new EnumParameter<MSScanType>(MSScanType.All), "Scan type");
            Put(KeyIonPolarityFilter, new EnumParameter<IonPolarity>(IonPolarity.Mixed), "Polarity");
            Put(KeyIonizationMode, new EnumParameter<IonizationMode>(IonizationMode.Unspecified), "Ionization");
            // Starts empty, which Validate rejects once the type is set to EIC.
            Put(KeyIncludeMassRanges, Ranges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4), "m/z values");
            Put(KeyMzOfInterestFilter, Ranges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4), "Precursor m/z");
            Put(KeyCollisionEnergy, Range(DataValueType.Double, DataUnit.Volts, 1), "Collision energy");
            Put(KeyFragmentorVoltage, Range(DataValueType.Double, DataUnit.Volts, 1), "Fragmentor voltage");
            Put(KeyCompensationField, Range(DataValueType.Double, DataUnit.Volts, 1), "Compensation field");
            Put(KeyDispersionField, Range(DataValueType.Double, DataUnit.Volts, 1), "Dispersion field");
            Put(KeyScanRange, Range(DataValueType.RetentionTime, DataUnit.Minutes, 3), "Retention time");
            Put(KeySingleMzExpansionMode, new EnumParameter<SingleMzExpansionMode>(SingleMzExpansionMode.Symmetric), "Single m/z expansion");
            // Default half-widths: 0.5 m/z for symmetric, 20 ppm for ppm, and 0.3 below with 0.7
            // above for asymmetric; ExpandMz applies whichever the expansion mode selects.
            Put(KeySingleMzWidth, Number(0.5, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Exclusive), "m/z width (+/-)");
            Put(KeySinglePpmWidth, Number(20.0, DataValueType.Double, DataUnit.Ppm, 1, 0, LimitType.Exclusive), "ppm width (+/-)");
            Put(KeyAsymmetricMzWidthLow, Number(0.3, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Inclusive), "m/z below");
            Put(KeyAsymmetricMzWidthHigh, Number(0.7, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Inclusive), "m/z above");
            Put(KeyDesiredMSStorage, new EnumParameter<DesiredMSStorageType>(DesiredMSStorageType.ProfileElsePeak), "Data format");
            Put(KeyDoCycleSum, new BoolParameter(false), "Sum each cycle");
            Put(KeyExtractOneChromatogramPerScanSegment, new BoolParameter(false), "One chromatogram per scan segment");
            Put(KeySingleChromatogram, new BoolParameter(true), "One chromatogram for all m/z values");
            Put(KeyIntegrate, new BoolParameter(false), "Integrate after extraction");
            // The wavelength range gets inclusive limits of 190 and 950 before it is stored; the
            // interface has no member for it.
            RangeParameter wavelength = Range(DataValueType.Double, DataUnit.None, 1);
            wavelength.SetLimits(new DoubleParameterLimit(190, 950, LimitType.Inclusive, LimitType.Inclusive));
            Put(KeySignalWavelength, wavelength, "Signal wavelength (nm)");
        }

        /// <summary>
        /// The base copies the parameters; the file information reference is then shared with the
        /// source, not copied, so both sets read the same file.
        /// </summary>
        public PSetExtractChrom(PSetExtractChrom source)
            : base(source)
        {
            m_fileInformation = source.m_fileInformation;
        }

        /// <summary>
        /// Returns this class, so the typed Clone below can cast the result.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetExtractChrom(this);
        }

        /// <summary>
        /// The cast always holds because MakeClone returns a PSetExtractChrom, and the copy carries
        /// the shared file information.
        /// </summary>
        public new IPSetExtractChrom Clone()
        {
            return (IPSetExtractChrom)MakeClone();
        }

        public ChromType ChromatogramType
        {
            get { return Get<ChromType>(KeyChromatogramType); }
            set { Set(KeyChromatogramType, value); }
        }

        /// <summary>The type and, for an EIC, its m/z values; for a signal, device and signal.</summary>
        public string Description
        {
            get
            {
                string text = BaseUtilities.GetEnumString(ChromatogramType, true);
                // The ranges are appended for any type that has them, not only for EIC.
                if (IncludeMassRanges.Count > 0)
                {
                    text += "(" + IncludeMassRanges.ValueString(4) + ")";
                }
                // For a device other than MS with a signal name the text is replaced rather than
                // extended: DeviceName DAD, OrdinalNumber 1 and SignalName A give DAD1: A.
                if (DeviceName != "MS" && SignalName.Length > 0)
                {
                    text = DeviceName + OrdinalNumber.ToString(CultureInfo.InvariantCulture) + ": " + SignalName;
                }
                return text;
            }
        }

        public string DeviceName
        {
            get { return Get<string>(KeyDeviceName); }
            // Null is stored as an empty string, which DeviceType treats like MS.
            set { Set(KeyDeviceName, value ?? string.Empty); }
        }

        /// <summary>
        /// With DeviceName this forms the device key, so DAD and 1 give DAD1, the form SignalTable
        /// builds and GetDeviceDisplayStrings lists.
        /// </summary>
        public long OrdinalNumber
        {
            get { return Get<long>(KeyOrdinalNumber); }
            set { Set(KeyOrdinalNumber, value); }
        }

        /// <summary>The device type the device name stands for.</summary>
        public DeviceType DeviceType
        {
            get
            {
                // The name is upper-cased first, so dad and DAD match alike; any name not listed
                // gives Other.
                switch ((DeviceName ?? string.Empty).ToUpperInvariant())
                {
                    case "DAD":
                        return DeviceType.DiodeArrayDetector;
                    case "MWD":
                        return DeviceType.MultiWavelengthDetector;
                    case "VWD":
                        return DeviceType.VariableWavelengthDetector;
                    case "FLD":
                        return DeviceType.FluorescenceDetector;
                    case "ADC":
                        return DeviceType.ADC;
                    case "MS":
                    case "":
                        // MS or an empty name takes the device type from the file's MS scan
                        // information when a file is set, otherwise Mass.
                        return m_fileInformation == null ? DeviceType.Mass : m_fileInformation.MSScanFileInformation.DeviceType;
                    default:
                        return DeviceType.Other;
                }
            }
        }

        /// <summary>
        /// Null is stored as empty; an empty signal name keeps Description on the type text even
        /// for a non-MS device.
        /// </summary>
        public string SignalName
        {
            get { return Get<string>(KeySignalName); }
            set { Set(KeySignalName, value ?? string.Empty); }
        }

        public string SignalDescription
        {
            get { return Get<string>(KeySignalDescription); }
            set { Set(KeySignalDescription, value ?? string.Empty); }
        }

        /// <summary>
        /// Set this before calling the device and signal lists; each of them returns null or false
        /// while it is null.
        /// </summary>
        public IBDAFileInformation FileInformation
        {
            get { return m_fileInformation; }
            set { m_fileInformation = value; }
        }

        public MSLevel MSLevelFilter
        {
            get { return Get<MSLevel>(KeyMSLevelFilter); }
            set { Set(KeyMSLevelFilter, value); }
        }

        public MSScanType MSScanTypeFilter
        {
            get { return Get<MSScanType>(KeyMSScanTypeFilter); }
            set { Set(KeyMSScanTypeFilter, value); }
        }

        public IonPolarity IonPolarityFilter
        {
            get { return Get<IonPolarity>(KeyIonPolarityFilter); }
            set { Set(KeyIonPolarityFilter, value); }
        }

        public IonizationMode IonizationMode
        {
            get { return Get<IonizationMode>(KeyIonizationMode); }
            set { Set(KeyIonizationMode, value); }
        }

        public RangeCollection IncludeMassRanges
        {
            get { return Get<RangeCollection>(KeyIncludeMassRanges); }
            // Null is replaced by an empty m/z collection, so after any set the getter yields a
            // collection.
            set { Set(KeyIncludeMassRanges, value ?? EmptyRanges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4)); }
        }

        /// <summary>The m/z values, each a single m/z (widened as the single m/z expansion says).</summary>
        public void SetIncludeMassRanges(List<double> masses)
        {
            // Replaces any earlier ranges with one zero-width range per mass, in list order, so
            // 301.14 gives 301.14 to 301.14. The list must not be null, because foreach over null
            // throws.
            RangeCollection ranges = EmptyRanges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4);
            foreach (double mass in masses)
            {
                MinMaxRange range = EmptyRange(DataValueType.MassToChargeRatio, DataUnit.Mz, 4);
                range.Min = mass;
                range.Max = mass;
                ranges.Add(range);
            }
            IncludeMassRanges = ranges;
        }

        /// <summary>The wavelength (nm) of a wavelength chromatogram taken from UV spectra.</summary>
        public IRange SignalWavelength
        {
            get { return Get<IRange>(KeySignalWavelength); }
            set { Set(KeySignalWavelength, value); }
        }

        /// <summary>
        /// Null is replaced by an empty m/z collection, as for IncludeMassRanges.
        /// </summary>
        public RangeCollection MzOfInterestFilter
        {
            get { return Get<RangeCollection>(KeyMzOfInterestFilter); }
            set { Set(KeyMzOfInterestFilter, value ?? EmptyRanges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4)); }
        }

        public IRange CollisionEnergy
        {
            get { return Get<IRange>(KeyCollisionEnergy); }
            set { Set(KeyCollisionEnergy, value); }
        }

        public IRange FragmentorVoltage
        {
            get { return Get<IRange>(KeyFragmentorVoltage); }
            set { Set(KeyFragmentorVoltage, value); }
        }

        public IRange CompensationField
        {
            get { return Get<IRange>(KeyCompensationField); }
            set { Set(KeyCompensationField, value); }
        }

        public IRange DispersionField
        {
            get { return Get<IRange>(KeyDispersionField); }
            set { Set(KeyDispersionField, value); }
        }

        public IRange ScanRange
        {
            get { return Get<IRange>(KeyScanRange); }
            set { Set(KeyScanRange, value); }
        }

        /// <summary>
        /// Selects which of the widths below ExpandMz uses.
        /// </summary>
        public SingleMzExpansionMode SingleMzExpansionMode
        {
            get { return Get<SingleMzExpansionMode>(KeySingleMzExpansionMode); }
            set { Set(KeySingleMzExpansionMode, value); }
        }

        public double SingleMzWidth
        {
            get { return Get<double>(KeySingleMzWidth); }
            set { Set(KeySingleMzWidth, value); }
        }

        public double SinglePpmWidth
        {
            get { return Get<double>(KeySinglePpmWidth); }
            set { Set(KeySinglePpmWidth, value); }
        }

        public double AsymmetricMzWidthLow
        {
            get { return Get<double>(KeyAsymmetricMzWidthLow); }
            set { Set(KeyAsymmetricMzWidthLow, value); }
        }

        public double AsymmetricMzWidthHigh
        {
            get { return Get<double>(KeyAsymmetricMzWidthHigh); }
            set { Set(KeyAsymmetricMzWidthHigh, value); }
        }

        /// <summary>
        /// A per-set choice, separate from the static ChromExtractionFormat shared by every set.
        /// </summary>
        public DesiredMSStorageType DesiredMSStorage
        {
            get { return Get<DesiredMSStorageType>(KeyDesiredMSStorage); }
            set { Set(KeyDesiredMSStorage, value); }
        }

        public bool DoCycleSum
        {
            get { return Get<bool>(KeyDoCycleSum); }
            set { Set(KeyDoCycleSum, value); }
        }

        public bool ExtractOneChromatogramPerScanSegment
        {
            get { return Get<bool>(KeyExtractOneChromatogramPerScanSegment); }
            set { Set(KeyExtractOneChromatogramPerScanSegment, value); }
        }

        public bool SingleChromatogram
        {
            get { return Get<bool>(KeySingleChromatogram); }
            set { Set(KeySingleChromatogram, value); }
        }

        public bool Integrate
        {
            get { return Get<bool>(KeyIntegrate); }
            set { Set(KeyIntegrate, value); }
        }

        /// <summary>The m/z range of a single m/z value by the expansion settings.</summary>
        public IRange ExpandMz(double mz)
        {
            // Worked for m/z 500: ppm mode with 20 gives 500 × 20 × 1e-6 = 0.01, so 499.99 to
            // 500.01, a width that grows with m/z; asymmetric with 0.3 and 0.7 gives 499.7 to
            // 500.7; every other mode, Symmetric included, uses plus and minus SingleMzWidth, so
            // 0.5 gives 499.5 to 500.5.
            switch (SingleMzExpansionMode)
            {
                case SingleMzExpansionMode.PartsPerMillion:
                    return new MinMaxRange(mz - mz * SinglePpmWidth * 1e-6, mz + mz * SinglePpmWidth * 1e-6);
                case SingleMzExpansionMode.Asymmetric:
                    return new MinMaxRange(mz - AsymmetricMzWidthLow, mz + AsymmetricMzWidthHigh);
                default:
                    return new MinMaxRange(mz - SingleMzWidth, mz + SingleMzWidth);
            }
        }

        #region Device lists (from the file information)
        /// <summary>
        /// Guards every device and signal lookup below.
        /// </summary>
        private bool HasFile
        {
            get { return m_fileInformation != null; }
        }

        /// <summary>Device names with numbers ("DAD1") of the devices storing the data type.</summary>
        public string[] GetDeviceDisplayStrings(StoredDataType storedDataType)
        {
            // Null, not an empty array, when no file information is set.
            if (!HasFile)
            {
                return null;
            }
            List<string> names = new List<string>();
            foreach (DataRow row in m_fileInformation.GetDeviceTable(storedDataType).Rows)
            {
                // Name and ordinal are joined with no separator, the same form SignalTable builds
                // from DeviceName and OrdinalNumber, so a chosen string addresses that device's
                // signals.
                names.Add(row["Name"].ToString() + row["OrdinalNumber"].ToString());
            }
            return names.ToArray();
        }

        /// <summary>True when the file has more than one device of the name.</summary>
        public bool GetMultipleDevicesPresent(string deviceName)
        {
            if (!HasFile)
            {
                return false;
            }
            int count = 0;
            // Counts rows in the BDAData device table only; the name test is exact and
            // case-sensitive, unlike the match in DeviceType, so two DAD rows give true and one
            // gives false.
            foreach (DataRow row in m_fileInformation.GetDeviceTable(StoredDataType.BDAData).Rows)
            {
                if (row["Name"].ToString() == deviceName)
                {
                    count++;
                }
            }
            return count > 1;
        }

        /// <summary>
        /// Applies the check to the set's own device name.
        /// </summary>
        public bool MultipleDevicesPresent
        {
            get { return GetMultipleDevicesPresent(DeviceName); }
        }

        /// <summary>
        /// Sets both together so the name and number address one device; a null name becomes empty
        /// through DeviceName.
        /// </summary>
        public void UpdateDeviceNameOrdinalNumber(string deviceName, long ordinalNumber)
        {
            DeviceName = deviceName;
            OrdinalNumber = ordinalNumber;
        }

        /// <summary>
        /// Looks up the signals of the device this set names, so DeviceName and OrdinalNumber must
        /// be set first, for example through UpdateDeviceNameOrdinalNumber.
        /// </summary>
        private DataTable SignalTable(StoredDataType storedDataType)
        {
            // The key is the name followed by the invariant-culture ordinal, so DAD and 2 give
            // DAD2; null when no file is set.
            return HasFile ? m_fileInformation.GetSignalTable(DeviceName + OrdinalNumber.ToString(CultureInfo.InvariantCulture), storedDataType) : null;
        }

        /// <summary>
        /// Shared by the name and description lists; null when there is no table.
        /// </summary>
        private string[] SignalColumn(StoredDataType storedDataType, string column)
        {
            DataTable table = SignalTable(storedDataType);
            if (table == null)
            {
                return null;
            }
            // One string per row, in table order, so arrays taken from different columns of the
            // same table line up by index.
            string[] values = new string[table.Rows.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = table.Rows[i][column].ToString();
            }
            return values;
        }

        public string[] GetSignalName(StoredDataType storedDataType)
        {
            return SignalColumn(storedDataType, "SignalName");
        }

        public string[] GetSignalDescription(StoredDataType storedDataType)
        {
            return SignalColumn(storedDataType, "SignalDescription");
        }

        /// <summary>"name: description" of each signal.</summary>
        public string[] GetSignalNameDescription(StoredDataType storedDataType)
        {
            // Both arrays come from lookups of the same table, so index i is one signal in each; a
            // name A with description UV 254 gives A: UV 254.
            string[] names = GetSignalName(storedDataType);
            string[] descriptions = GetSignalDescription(storedDataType);
            // The check covers the case with no file, where both lookups give null.
            if (names == null)
            {
                return null;
            }
            string[] both = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                both[i] = names[i] + ": " + descriptions[i];
            }
            return both;
        }

        /// <summary>
        /// Null without file information; otherwise read from the file's MS scan information, as
        /// are the fragmentor voltages below.
        /// </summary>
        public ICoreList<double> GetCollisionEnergies()
        {
            return HasFile ? m_fileInformation.MSScanFileInformation.CollisionEnergies : null;
        }

        public ICoreList<double> GetFragmentorVolages()
        {
            return HasFile ? m_fileInformation.MSScanFileInformation.FragmentorVoltages : null;
        }

        /// <summary>The text form holds no ion mobility fields.</summary>
        public IList<float> GetCompensationFieldValues()
        {
            // A new empty list on every call, whether or not file information is set; the
            // dispersion values below behave the same.
            return new List<float>();
        }

        public IList<float> GetDispersionFieldValues()
        {
            return new List<float>();
        }
        #endregion

        public override bool Validate()
        {
            // Base checks run first and the EIC rule can only turn the result false, so a base
            // failure is kept; an EIC with no m/z ranges fails even when the base passed.
            bool valid = base.Validate();
            if (ChromatogramType == ChromType.EIC && IncludeMassRanges.Count == 0)
            {
                valid = false;
                // On the type's key, where the extract dialog's control reads its messages.
                this[KeyChromatogramType].IsValid = false;
                this[KeyChromatogramType].ValidationMessage = "An extracted ion chromatogram needs m/z values.";
            }
            // The combined result is also stored on the set itself.
            IsValid = valid;
            return valid;
        }
    }
    #endregion

    #region Spectrum extraction
    /// <summary>What spectra to extract from a data file.</summary>
    public interface IPSetExtractSpectrum : IParameterSet
    {
        SpecType SpectrumType { get; set; }

        MSLevel MSLevelFilter { get; set; }

        MSScanType MSScanTypeFilter { get; set; }

        IonPolarity IonPolarityFilter { get; set; }

        IonizationMode IonizationMode { get; set; }

        /// <summary>Retention time ranges the scans are taken from.</summary>
        RangeCollection ScanRange { get; set; }

        /// <summary>Precursor m/z values (MS/MS).</summary>
        RangeCollection MzOfInterestFilter { get; set; }

        /// <summary>
        /// Ranges in volts in the class, empty by default, as is the fragmentor voltage.
        /// </summary>
        IRange CollisionEnergy { get; set; }

        IRange FragmentorVoltage { get; set; }

        /// <summary>The m/z range kept (empty: all).</summary>
        IRange MassRange { get; set; }

        /// <summary>X in mass units (else time of flight).</summary>
        bool MassUnits { get; set; }

        DesiredMSStorageType DesiredMSStorage { get; set; }

        /// <summary>Averages the scans (else sums them).</summary>
        bool AverageSpectrum { get; set; }

        /// <summary>One spectrum per scan cycle.</summary>
        bool ExtractByCycle { get; set; }

        /// <summary>
        /// Held as a long parameter in the class and narrowed to int on reading.
        /// </summary>
        int ScanMethodNumber { get; set; }

        /// <summary>Scan ids to take (empty: all).</summary>
        ICoreList<int> ScanIds { get; }

        /// <summary>
        /// Hides the base Clone so callers get the typed set.
        /// </summary>
        new IPSetExtractSpectrum Clone();
    }

    /// <summary>What spectra to extract from a data file.</summary>
    [Serializable]
    public class PSetExtractSpectrum : DataParameterSet, IPSetExtractSpectrum
    {
        /// <summary>
        /// Keys shared between each Put in the constructor and the matching property.
        /// </summary>
        public static readonly string KeySpectrumType = "SpectrumType";
        public static readonly string KeyMSLevelFilter = "MSLevelFilter";
        public static readonly string KeyMSScanTypeFilter = "MSScanTypeFilter";
        public static readonly string KeyIonPolarityFilter = "IonPolarityFilter";
        public static readonly string KeyIonizationMode = "IonizationMode";
        public static readonly string KeyScanRange = "ScanRange";
        public static readonly string KeyMzOfInterestFilter = "MzOfInterestFilter";
        public static readonly string KeyCollisionEnergy = "CollisionEnergy";
        public static readonly string KeyFragmentorVoltage = "FragmentorVoltage";
        public static readonly string KeyMassRange = "MassRange";
        public static readonly string KeyMassUnits = "MassUnits";
        public static readonly string KeyDesiredMSStorage = "DesiredMSStorage";
        public static readonly string KeyAverageSpectrum = "AverageSpectrum";
        public static readonly string KeyExtractByCycle = "ExtractByCycle";
        public static readonly string KeyScanMethodNumber = "ScanMethodNumber";

        /// <summary>
        /// Held outside the parameters, so the copy constructor copies it by hand; ScanIds hands
        /// out this list itself, and callers add or remove ids through it.
        /// </summary>
        private CoreList<int> m_scanIds = new CoreList<int>();

        /// <summary>
        /// The defaults describe averaged mass spectra with MSLevel.All and MSScanType.All, mixed
        /// polarity, empty time and precursor ranges, an empty m/z range and X in mass units.
        /// </summary>
        public PSetExtractSpectrum()
        {
            Put(KeySpectrumType, new EnumParameter<SpecType>(SpecType.MassSpectrum), "Spectrum type");
            Put(KeyMSLevelFilter, new EnumParameter<MSLevel>(MSLevel.All), "MS level");
            Put(KeyMSScanTypeFilter, new EnumParameter<MSScanType>(MSScanType.All), "Scan type");
            Put(KeyIonPolarityFilter, new EnumParameter<IonPolarity>(IonPolarity.Mixed), "Polarity");
            Put(KeyIonizationMode, new EnumParameter<IonizationMode>(IonizationMode.Unspecified), "Ionization");
            // Unlike the chromatogram set's single range, the retention time here is a collection,
            // so several time windows can be given.
            Put(KeyScanRange, Ranges(DataValueType.RetentionTime, DataUnit.Minutes, 3), "Retention time");
            Put(KeyMzOfInterestFilter, Ranges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4), "Precursor m/z");
            Put(KeyCollisionEnergy, Range(DataValueType.Double, DataUnit.Volts, 1), "Collision energy");
            Put(KeyFragmentorVoltage, Range(DataValueType.Double, DataUnit.Volts, 1), "Fragmentor voltage");
            Put(KeyMassRange, Range(DataValueType.MassToChargeRatio, DataUnit.Mz, 4), "m/z range");
            Put(KeyMassUnits, new BoolParameter(true), "Mass units");
            Put(KeyDesiredMSStorage, new EnumParameter<DesiredMSStorageType>(DesiredMSStorageType.ProfileElsePeak), "Data format");
            Put(KeyAverageSpectrum, new BoolParameter(true), "Average scans");
            Put(KeyExtractByCycle, new BoolParameter(false), "One spectrum per cycle");
            // The scan method number starts at 0; the property reads it as long and narrows it to
            // int.
            Put(KeyScanMethodNumber, Whole(0, 0, 9999), "Scan method");
        }

        public PSetExtractSpectrum(PSetExtractSpectrum source)
            : base(source)
        {
            // A new list with the source's ids, so adding or removing ids in one set leaves the
            // other unchanged.
            m_scanIds = new CoreList<int>();
            foreach (int id in source.m_scanIds)
            {
                m_scanIds.Add(id);
            }
        }

        /// <summary>
        /// Used by the base cloning; the copy constructor also copies the scan ids.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetExtractSpectrum(this);
        }

        /// <summary>
        /// The copy from MakeClone carries its own list of scan ids.
        /// </summary>
        public new IPSetExtractSpectrum Clone()
        {
            return (IPSetExtractSpectrum)MakeClone();
        }

        public SpecType SpectrumType
        {
            get { return Get<SpecType>(KeySpectrumType); }
            set { Set(KeySpectrumType, value); }
        }

        public MSLevel MSLevelFilter
        {
            get { return Get<MSLevel>(KeyMSLevelFilter); }
            set { Set(KeyMSLevelFilter, value); }
        }

        public MSScanType MSScanTypeFilter
        {
            get { return Get<MSScanType>(KeyMSScanTypeFilter); }
            set { Set(KeyMSScanTypeFilter, value); }
        }

        public IonPolarity IonPolarityFilter
        {
            get { return Get<IonPolarity>(KeyIonPolarityFilter); }
            set { Set(KeyIonPolarityFilter, value); }
        }

        public IonizationMode IonizationMode
        {
            get { return Get<IonizationMode>(KeyIonizationMode); }
            set { Set(KeyIonizationMode, value); }
        }

        /// <summary>
        /// Null is replaced by an empty retention time collection in minutes.
        /// </summary>
        public RangeCollection ScanRange
        {
            get { return Get<RangeCollection>(KeyScanRange); }
            set { Set(KeyScanRange, value ?? EmptyRanges(DataValueType.RetentionTime, DataUnit.Minutes, 3)); }
        }

        public RangeCollection MzOfInterestFilter
        {
            get { return Get<RangeCollection>(KeyMzOfInterestFilter); }
            set { Set(KeyMzOfInterestFilter, value ?? EmptyRanges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4)); }
        }

        public IRange CollisionEnergy
        {
            get { return Get<IRange>(KeyCollisionEnergy); }
            set { Set(KeyCollisionEnergy, value); }
        }

        public IRange FragmentorVoltage
        {
            get { return Get<IRange>(KeyFragmentorVoltage); }
            set { Set(KeyFragmentorVoltage, value); }
        }

        public IRange MassRange
        {
            get { return Get<IRange>(KeyMassRange); }
            set { Set(KeyMassRange, value); }
        }

        public bool MassUnits
        {
            get { return Get<bool>(KeyMassUnits); }
            set { Set(KeyMassUnits, value); }
        }

        public DesiredMSStorageType DesiredMSStorage
        {
            get { return Get<DesiredMSStorageType>(KeyDesiredMSStorage); }
            set { Set(KeyDesiredMSStorage, value); }
        }

        /// <summary>
        /// True by default, so scans are averaged unless changed.
        /// </summary>
        public bool AverageSpectrum
        {
            get { return Get<bool>(KeyAverageSpectrum); }
            set { Set(KeyAverageSpectrum, value); }
        }

        public bool ExtractByCycle
        {
            get { return Get<bool>(KeyExtractByCycle); }
            set { Set(KeyExtractByCycle, value); }
        }

        public int ScanMethodNumber
        {
            // The parameter holds a long; the cast keeps the value while it fits in int.
            get { return (int)Get<long>(KeyScanMethodNumber); }
            set { Set(KeyScanMethodNumber, (long)value); }
        }

        public ICoreList<int> ScanIds
        {
            // No setter: the list is changed in place through the reference returned.
            get { return m_scanIds; }
        }
    }
    #endregion

    #region Excluded masses
    /// <summary>m/z values left out of extracted chromatograms.</summary>
    public interface IPSetExcludeMass : IParameterSet
    {
        /// <summary>
        /// The switch is a separate parameter, so the ranges and widths below keep their values
        /// whether it is on or off.
        /// </summary>
        bool ExcludeMasses { get; set; }

        RangeCollection ExcludeMassRanges { get; set; }

        /// <summary>
        /// Widening settings for single excluded m/z values, with the same keys and defaults as in
        /// PSetExtractChrom.
        /// </summary>
        SingleMzExpansionMode SingleMzExpansionMode { get; set; }

        double SingleMzWidth { get; set; }

        double SinglePpmWidth { get; set; }

        double AsymmetricMzWidthLow { get; set; }

        double AsymmetricMzWidthHigh { get; set; }
    }

    /// <summary>m/z values left out of extracted chromatograms.</summary>
    [Serializable]
    public class PSetExcludeMass : DataParameterSet, IPSetExcludeMass
    {
        public static readonly string KeyExcludeMasses = "ExcludeMasses";
        /// <summary>
        /// The key is singular while the property is ExcludeMassRanges; code that reads the entry
        /// by key must use this spelling.
        /// </summary>
        public static readonly string KeyExcludeMassRange = "ExcludeMassRange";
        public static readonly string KeySingleMzExpansionMode = "SingleMzExpansionMode";
        public static readonly string KeySingleMzWidth = "SingleMzWidth";
        public static readonly string KeySinglePpmWidth = "SinglePpmWidth";
        public static readonly string KeyAsymmetricMzWidthLow = "AsymmetricMzWidthLow";
        public static readonly string KeyAsymmetricMzWidthHigh = "AsymmetricMzWidthHigh";

        /// <summary>
        /// The expansion parameters repeat the chromatogram set's defaults, but this class has no
        /// method that applies them.
        /// </summary>
        public PSetExcludeMass()
        {
            Put(KeyExcludeMasses, new BoolParameter(false), "Exclude m/z values");
            Put(KeyExcludeMassRange, Ranges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4), "m/z values");
            Put(KeySingleMzExpansionMode, new EnumParameter<SingleMzExpansionMode>(SingleMzExpansionMode.Symmetric), "Single m/z expansion");
            Put(KeySingleMzWidth, Number(0.5, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Exclusive), "m/z width (+/-)");
            Put(KeySinglePpmWidth, Number(20.0, DataValueType.Double, DataUnit.Ppm, 1, 0, LimitType.Exclusive), "ppm width (+/-)");
            Put(KeyAsymmetricMzWidthLow, Number(0.3, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Inclusive), "m/z below");
            Put(KeyAsymmetricMzWidthHigh, Number(0.7, DataValueType.MassToChargeRatio, DataUnit.Mz, 4, 0, LimitType.Inclusive), "m/z above");
        }

        /// <summary>
        /// All state is in the base parameters, so the base copy is the whole copy.
        /// </summary>
        public PSetExcludeMass(PSetExcludeMass source)
            : base(source)
        {
        }

        /// <summary>
        /// This class adds no typed Clone; copies come from the base cloning through this method.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetExcludeMass(this);
        }

        public bool ExcludeMasses
        {
            get { return Get<bool>(KeyExcludeMasses); }
            set { Set(KeyExcludeMasses, value); }
        }

        public RangeCollection ExcludeMassRanges
        {
            get { return Get<RangeCollection>(KeyExcludeMassRange); }
            // Null is replaced by an empty m/z collection.
            set { Set(KeyExcludeMassRange, value ?? EmptyRanges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4)); }
        }

        public SingleMzExpansionMode SingleMzExpansionMode
        {
            get { return Get<SingleMzExpansionMode>(KeySingleMzExpansionMode); }
            set { Set(KeySingleMzExpansionMode, value); }
        }

        public double SingleMzWidth
        {
            get { return Get<double>(KeySingleMzWidth); }
            set { Set(KeySingleMzWidth, value); }
        }

        public double SinglePpmWidth
        {
            get { return Get<double>(KeySinglePpmWidth); }
            set { Set(KeySinglePpmWidth, value); }
        }

        public double AsymmetricMzWidthLow
        {
            get { return Get<double>(KeyAsymmetricMzWidthLow); }
            set { Set(KeyAsymmetricMzWidthLow, value); }
        }

        public double AsymmetricMzWidthHigh
        {
            get { return Get<double>(KeyAsymmetricMzWidthHigh); }
            set { Set(KeyAsymmetricMzWidthHigh, value); }
        }
    }
    #endregion

    #region Peak spectra
    /// <summary>How the spectra of chromatogram peaks are extracted.</summary>
    public interface IPSetPeakSpectrumExtraction : IParameterSet
    {
        /// <summary>
        /// MS by default in the class; MSStorageSpectra names the same value.
        /// </summary>
        PeakSpectrumDataType PeakSpectrumType { get; set; }

        /// <summary>Uses the apex scan only (else the scans above the height threshold).</summary>
        bool UseApexScan { get; set; }

        /// <summary>Percent of the peak height above which scans are averaged.</summary>
        double PeakHeightThreshold { get; set; }

        BackgroundSourceType MsBackgroundSource { get; set; }

        BackgroundSourceType MsMsBackgroundSource { get; set; }

        BackgroundSourceType UVBackgroundSource { get; set; }

        /// <summary>
        /// A single retention time range in minutes, empty by default.
        /// </summary>
        IRange DesignatedMinMaxTimeRange { get; set; }

        bool EvaluateNoBackground { get; set; }

        bool NeverReturnEmptySpectrum { get; set; }

        bool TofOptionsApplicable { get; set; }

        /// <summary>
        /// TOF saturation settings; the filter and the m/z range are off by default, with a 90
        /// percent threshold.
        /// </summary>
        bool UseTofSaturationFilter { get; set; }

        double TofSaturationThreshold { get; set; }

        bool UseTofSaturationMzRange { get; set; }

        MzOperatingRange TofSaturationMzRangeOption { get; set; }

        RangeCollection TofSaturationMzRanges { get; set; }

        /// <summary>
        /// Hides the base Clone so callers get the typed set.
        /// </summary>
        new IPSetPeakSpectrumExtraction Clone();
    }

    /// <summary>How the spectra of chromatogram peaks are extracted.</summary>
    [Serializable]
    public class PSetPeakSpectrumExtraction : DataParameterSet, IPSetPeakSpectrumExtraction
    {
        /// <summary>
        /// Keys linking each Put in the constructor to its property; KeyTofSaturationMzRange is
        /// singular while the property is TofSaturationMzRanges.
        /// </summary>
        public static readonly string KeyPeakSpectrumType = "PeakSpectrumType";
        public static readonly string KeyUseApexScan = "UseApexScan";
        public static readonly string KeyPeakHeightThreshold = "PeakHeightThreshold";
        public static readonly string KeyMsBackgroundSource = "MsBackgroundSource";
        public static readonly string KeyMsMsBackgroundSource = "MsMsBackgroundSource";
        public static readonly string KeyUVBackgroundSource = "UVBackgroundSource";
        public static readonly string KeyDesignatedMinMaxTimeRange = "DesignatedMinMaxTimeRange";
        public static readonly string KeyEvaluateNoBackground = "EvaluateNoBackground";
        public static readonly string KeyNeverReturnEmptySpectrum = "NeverReturnEmptySpectrum";
        public static readonly string KeyTofOptionsApplicable = "TofOptionsApplicable";
        public static readonly string KeyUseTofSaturationFilter = "UseTofSaturationFilter";
        public static readonly string KeyTofSaturationThreshold = "TofSaturationThreshold";
        public static readonly string KeyUseTofSaturationMzRange = "UseTofSaturationMzRange";
        public static readonly string KeyTofSaturationMzRangeOption = "TofSaturationMzRangeOption";
        public static readonly string KeyTofSaturationMzRange = "TofSaturationMzRange";

        public PSetPeakSpectrumExtraction()
        {
            Put(KeyPeakSpectrumType, new EnumParameter<PeakSpectrumDataType>(PeakSpectrumDataType.MS), "Peak spectrum");
            Put(KeyUseApexScan, new BoolParameter(false), "Apex scan only");
            // The peak height threshold starts at 20 percent.
            Put(KeyPeakHeightThreshold, Number(20.0, DataValueType.Percent, DataUnit.Percent, 1, 0, 100), "Above percent of peak height");
            // Each background parameter has its own choices: only MS offers a custom scan range,
            // only MS/MS can reuse the MS background, and UV offers just none or average. All
            // three start at None.
            EnumParameter<BackgroundSourceType> ms = new EnumParameter<BackgroundSourceType>(BackgroundSourceType.None);
            ms.ValueChoices = new BackgroundSourceType[] { BackgroundSourceType.None, BackgroundSourceType.Average, BackgroundSourceType.CustomScanRange };
            Put(KeyMsBackgroundSource, ms, "MS background");
            EnumParameter<BackgroundSourceType> msms = new EnumParameter<BackgroundSourceType>(BackgroundSourceType.None);
            msms.ValueChoices = new BackgroundSourceType[] { BackgroundSourceType.None, BackgroundSourceType.Average, BackgroundSourceType.UseMsBackground };
            Put(KeyMsMsBackgroundSource, msms, "MS/MS background");
            EnumParameter<BackgroundSourceType> uv = new EnumParameter<BackgroundSourceType>(BackgroundSourceType.None);
            uv.ValueChoices = new BackgroundSourceType[] { BackgroundSourceType.None, BackgroundSourceType.Average };
            Put(KeyUVBackgroundSource, uv, "UV background");
            Put(KeyDesignatedMinMaxTimeRange, Range(DataValueType.RetentionTime, DataUnit.Minutes, 3), "Background time range");
            Put(KeyEvaluateNoBackground, new BoolParameter(false), "Also without background subtraction");
            // Starts true; every other flag of the set starts false.
            Put(KeyNeverReturnEmptySpectrum, new BoolParameter(true), "Never return an empty spectrum");
            Put(KeyTofOptionsApplicable, new BoolParameter(false), "TOF options apply");
            Put(KeyUseTofSaturationFilter, new BoolParameter(false), "Exclude saturated scans");
            Put(KeyTofSaturationThreshold, Number(90.0, DataValueType.Percent, DataUnit.Percent, 1, 0, 100), "Saturation threshold (%)");
            Put(KeyUseTofSaturationMzRange, new BoolParameter(false), "Saturation m/z range");
            // The m/z range kind starts at the saturation range, and the list of saturation ranges
            // starts empty.
            Put(KeyTofSaturationMzRangeOption, new EnumParameter<MzOperatingRange>(MzOperatingRange.SaturationMZRange), "Saturation m/z range kind");
            Put(KeyTofSaturationMzRange, Ranges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4), "Saturation m/z ranges");
        }

        /// <summary>
        /// All state is in the base parameters.
        /// </summary>
        public PSetPeakSpectrumExtraction(PSetPeakSpectrumExtraction source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetPeakSpectrumExtraction(this);
        }

        public new IPSetPeakSpectrumExtraction Clone()
        {
            return (IPSetPeakSpectrumExtraction)MakeClone();
        }

        public PeakSpectrumDataType PeakSpectrumType
        {
            get { return Get<PeakSpectrumDataType>(KeyPeakSpectrumType); }
            set { Set(KeyPeakSpectrumType, value); }
        }

        public bool UseApexScan
        {
            get { return Get<bool>(KeyUseApexScan); }
            set { Set(KeyUseApexScan, value); }
        }

        public double PeakHeightThreshold
        {
            get { return Get<double>(KeyPeakHeightThreshold); }
            set { Set(KeyPeakHeightThreshold, value); }
        }

        public BackgroundSourceType MsBackgroundSource
        {
            get { return Get<BackgroundSourceType>(KeyMsBackgroundSource); }
            set { Set(KeyMsBackgroundSource, value); }
        }

        public BackgroundSourceType MsMsBackgroundSource
        {
            get { return Get<BackgroundSourceType>(KeyMsMsBackgroundSource); }
            set { Set(KeyMsMsBackgroundSource, value); }
        }

        public BackgroundSourceType UVBackgroundSource
        {
            get { return Get<BackgroundSourceType>(KeyUVBackgroundSource); }
            set { Set(KeyUVBackgroundSource, value); }
        }

        public IRange DesignatedMinMaxTimeRange
        {
            get { return Get<IRange>(KeyDesignatedMinMaxTimeRange); }
            set { Set(KeyDesignatedMinMaxTimeRange, value); }
        }

        public bool EvaluateNoBackground
        {
            get { return Get<bool>(KeyEvaluateNoBackground); }
            set { Set(KeyEvaluateNoBackground, value); }
        }

        public bool NeverReturnEmptySpectrum
        {
            get { return Get<bool>(KeyNeverReturnEmptySpectrum); }
            set { Set(KeyNeverReturnEmptySpectrum, value); }
        }

        public bool TofOptionsApplicable
        {
            get { return Get<bool>(KeyTofOptionsApplicable); }
            set { Set(KeyTofOptionsApplicable, value); }
        }

        public bool UseTofSaturationFilter
        {
            get { return Get<bool>(KeyUseTofSaturationFilter); }
            set { Set(KeyUseTofSaturationFilter, value); }
        }

        public double TofSaturationThreshold
        {
            get { return Get<double>(KeyTofSaturationThreshold); }
            set { Set(KeyTofSaturationThreshold, value); }
        }

        public bool UseTofSaturationMzRange
        {
            get { return Get<bool>(KeyUseTofSaturationMzRange); }
            set { Set(KeyUseTofSaturationMzRange, value); }
        }

        public MzOperatingRange TofSaturationMzRangeOption
        {
            get { return Get<MzOperatingRange>(KeyTofSaturationMzRangeOption); }
            set { Set(KeyTofSaturationMzRangeOption, value); }
        }

        public RangeCollection TofSaturationMzRanges
        {
            get { return Get<RangeCollection>(KeyTofSaturationMzRange); }
            // Null is replaced by an empty m/z collection.
            set { Set(KeyTofSaturationMzRange, value ?? EmptyRanges(DataValueType.MassToChargeRatio, DataUnit.Mz, 4)); }
        }
    }

    /// <summary>Which chromatogram peak a peak spectrum was taken from (for rebuilding it).</summary>
    [Serializable]
    public class PSetPeakID : DataParameterSet
    {
        public static readonly string KeyPeakID = "PeakID";
        public static readonly string KeyStartX = "StartX";
        public static readonly string KeyCenterX = "CenterX";
        public static readonly string KeyEndX = "EndX";

        /// <summary>
        /// The id starts at 0 and the three times at 0 minutes; the times are retention times of
        /// the peak's start, apex and end.
        /// </summary>
        public PSetPeakID()
        {
            Put(KeyPeakID, Whole(0, 0, long.MaxValue), "Peak");
            Put(KeyStartX, Number(0, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.None), "Start");
            Put(KeyCenterX, Number(0, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.None), "Apex");
            Put(KeyEndX, Number(0, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.None), "End");
        }

        public PSetPeakID(PSetPeakID source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetPeakID(this);
        }

        public int PeakID
        {
            // The parameter holds a long; the cast keeps the id while it fits in int.
            get { return (int)Get<long>(KeyPeakID); }
            set { Set(KeyPeakID, (long)value); }
        }

        public double StartX
        {
            get { return Get<double>(KeyStartX); }
            set { Set(KeyStartX, value); }
        }

        public double CenterX
        {
            get { return Get<double>(KeyCenterX); }
            set { Set(KeyCenterX, value); }
        }

        public double EndX
        {
            get { return Get<double>(KeyEndX); }
            set { Set(KeyEndX, value); }
        }
    }
    #endregion

    #region Stored data options
    /// <summary>Which stored form of MS data spectra and chromatograms are read from.</summary>
    public interface IPSetStoredDataOptions : IParameterSet
    {
        /// <summary>
        /// The stored form spectra are read from; the chromatogram form below is set separately.
        /// </summary>
        DesiredMSStorageType ExtractionMode { get; set; }

        DesiredMSStorageType ChromExtractionMode { get; set; }
    }

    /// <summary>Which stored form of MS data spectra and chromatograms are read from.</summary>
    [Serializable]
    public class PSetStoredDataOptions : DataParameterSet, IPSetStoredDataOptions
    {
        public static readonly string KeyExtractionMode = "ExtractionMode";
        public static readonly string KeyChromExtractionMode = "ChromExtractionMode";

        public PSetStoredDataOptions()
        {
            // One array of the four forms serves as the choices of both parameters, and both start
            // at profile-else-peak.
            DesiredMSStorageType[] choices = new DesiredMSStorageType[] {
                DesiredMSStorageType.ProfileElsePeak, DesiredMSStorageType.PeakElseProfile,
                DesiredMSStorageType.Profile, DesiredMSStorageType.Peak };
            EnumParameter<DesiredMSStorageType> spectra = new EnumParameter<DesiredMSStorageType>(DesiredMSStorageType.ProfileElsePeak);
            spectra.ValueChoices = choices;
            Put(KeyExtractionMode, spectra, "Spectra from");
            EnumParameter<DesiredMSStorageType> chroms = new EnumParameter<DesiredMSStorageType>(DesiredMSStorageType.ProfileElsePeak);
            chroms.ValueChoices = choices;
            Put(KeyChromExtractionMode, chroms, "Chromatograms from");
        }

        /// <summary>
        /// All state is in the base parameters.
        /// </summary>
        public PSetStoredDataOptions(PSetStoredDataOptions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetStoredDataOptions(this);
        }

        public DesiredMSStorageType ExtractionMode
        {
            get { return Get<DesiredMSStorageType>(KeyExtractionMode); }
            set { Set(KeyExtractionMode, value); }
        }

        public DesiredMSStorageType ChromExtractionMode
        {
            get { return Get<DesiredMSStorageType>(KeyChromExtractionMode); }
            set { Set(KeyChromExtractionMode, value); }
        }
    }
    #endregion
}
