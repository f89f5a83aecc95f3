// Device-layer stand-in: the reader of the instrument's data files can't be
// had, so this reads a plain text form of a ".d" data folder that a person can write by hand,
// and computes from its scans what the program asks of the device layer (TIC, base peak and
// extracted ion chromatograms, summed or averaged spectra, scan records, time segments).
//
// The text form of a data folder "Name.d":
//
//   Name.d/AcqData/MSScan.txt    the scans (the scan file; required)
//   Name.d/AcqData/Signals.txt   non-MS signals, e.g. UV traces (optional)
//   Name.d/AcqData/Sample.txt    sample information (optional)
//   Name.d/AcqData/Devices.txt   the instrument's device configuration (optional)
//   Name.d/AcqData/UserCalibration.txt   a mass recalibration the program saved (optional)
//
// In every file, text after '#' is a comment and blank lines are ignored; numbers use '.' as
// decimal point; key=value pairs are separated by blanks (quote values that hold blanks).
//
// MSScan.txt starts with file settings, one "key = value" per line:
//   Instrument = QTOF        the MS device (a DeviceType name: QTOF, TOF, QQQ, Quadrupole, IonTrap; default QTOF)
//   Ionization = ESI         the ion source (an IonizationMode name; default ESI)
//   Storage = Profile        Profile or Centroid: how the scans' points are stored (default Profile)
//   Separation = LC          LC, GC, CE or None (default LC)
//   Complete = yes           whether the acquisition finished (default yes)
// then the scans, each a header line followed by one "m/z abundance" pair per line:
//   Scan RT=1.25 Level=1 Polarity=+ Type=Scan
//   Scan RT=1.26 Level=2 Polarity=+ Type=ProductIon Precursor=301.14 CE=20 Fragmentor=120 Charge=1
// Scan keys: RT (retention time in minutes, required), Level (1 or 2; default 1), Polarity
// (+ or -; default +), Type (an MSScanType name; default Scan for level 1, ProductIon for
// level 2), Precursor (m/z), Charge (of the precursor), CE (collision energy, V), Fragmentor
// (V), Segment (time segment number; default 1), Range=low-high (the scan's m/z range; default
// the range of its points), ID (scan id; default the running number from 1).
//
// Signals.txt holds signal blocks, a header line followed by one "time value" pair per line:
//   Signal Device=DAD Name="DAD1 A" Description="Sig=254,4 Ref=off" Unit=mAU
// Signal keys: Device (a DeviceType name, default DAD), Name (required), Description, Unit,
// Ordinal (device number; default 1). The device gives the signal its kind: a signal of a UV
// detector (DAD, MWD, VariableWavelengthDetector, UltraVioletDetector) is a UV chromatogram, one
// of any other device (ADC, FluorescenceDetector, Other, ...) a plain signal. The program names a
// signal by device label and number ("DAD", 1) and its Name ("DAD1 A").
//
// Sample.txt holds one "Name = Value" per line (the name is both internal and display name; a value
// written yyyy-MM-ddTHH:mm:ss, e.g. AcqTime = 2024-05-01T10:30:00, is a date and time),
// optionally grouped under category lines "[Acquisition]", "[Analysis]", "[InformationText]"
// (default category: Default).
//
// Devices.txt holds device blocks, a header line followed by one "Parameter = Value" per line,
// the value's unit (if any) in square brackets at its end:
//   Device ID=G1315D Name="DAD"
//   Wavelength A = 254 [nm]
// Device keys: ID (the module's id, required), Name (display name; default the id). Without
// the file, the configuration lists the devices the folder's data comes from (MS, signals)
// without parameters.
//
// UserCalibration.txt holds one line per calibration the program saved (recalibration):
//   Calibration A=0.00049999 T0=20.0001 Polarity=+ From=1.2 To=1.4
// The scans' m/z values are those of the acquisition's calibration, the traditional TOF formula
// sqrt(m/z) = A (t - T0) with A = 0.0005 and T0 = 20 (t: flight time in ns). A line takes each
// m/z back to its flight time (t = sqrt(m/z) / 0.0005 + 20) and converts it with its own A and
// T0: m/z = (A (t - T0))^2. Polarity (+, - or both when left out) and From/To (retention time
// range in minutes; all scans when left out) choose the scans a line applies to; the first line
// that fits a scan applies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAccess
{
    /// <summary>One MS scan of a data folder.</summary>
    public sealed class ScanRecord
    {
        /// <summary>Position of the scan in the file (0-based).</summary>
        public int Index { get; internal set; }

        public int ScanId { get; internal set; }

        public double RetentionTime { get; internal set; }

        public MSLevel Level { get; internal set; }

        public IonPolarity Polarity { get; internal set; }

        public MSScanType ScanType { get; internal set; }

        /// <summary>Precursor m/z (0 for MS1 scans).</summary>
        public double PrecursorMz { get; internal set; }

        public int PrecursorCharge { get; internal set; }

        public double CollisionEnergy { get; internal set; }

        public double FragmentorVoltage { get; internal set; }

        public int TimeSegment { get; internal set; }

        /// <summary>Id of the last MS1 scan before this MS/MS scan (0 for MS1 scans).</summary>
        public int ParentScanId { get; internal set; }

        public double MzRangeLow { get; internal set; }

        public double MzRangeHigh { get; internal set; }

        public double[] Mz { get; internal set; }

        public float[] Abundance { get; internal set; }

        /// <summary>Sum of the abundances.</summary>
        public double Tic { get; internal set; }

        public double BasePeakMz { get; internal set; }

        public double BasePeakAbundance { get; internal set; }
    }

    /// <summary>One non-MS signal (e.g. a UV trace) of a data folder.</summary>
    public sealed class SignalTrace
    {
        public DeviceType DeviceType { get; internal set; }

        /// <summary>Device name as the program shows it (e.g. "DAD1").</summary>
        public string DeviceName { get; internal set; }

        public int Ordinal { get; internal set; }

        public string Name { get; internal set; }

        public string Description { get; internal set; }

        public string Unit { get; internal set; }

        public double[] Times { get; internal set; }

        public float[] Values { get; internal set; }
    }

    /// <summary>
    /// A mass recalibration of (some of) the scans: m/z = (A (t - T0))^2, t the flight time of the
    /// acquired m/z by the acquisition's calibration.
    /// </summary>
    public sealed class UserCalibration
    {
        /// <summary>The acquisition's calibration, sqrt(m/z) = A (t - T0) (t in ns).</summary>
        public const double AcquisitionA = 0.0005;
        public const double AcquisitionT0 = 20.0;

        public UserCalibration()
        {
            A = AcquisitionA;
            T0 = AcquisitionT0;
            Polarity = IonPolarity.Mixed;
            From = double.NaN;
            To = double.NaN;
        }

        public double A { get; set; }

        public double T0 { get; set; }

        /// <summary>The scans' polarity it applies to (Mixed: both).</summary>
        public IonPolarity Polarity { get; set; }

        /// <summary>Retention time range (minutes) of the scans it applies to (NaN: all).</summary>
        public double From { get; set; }

        public double To { get; set; }

        public bool Applies(ScanRecord scan)
        {
            if ((Polarity == IonPolarity.Positive || Polarity == IonPolarity.Negative) && scan.Polarity != Polarity)
            {
                return false;
            }
            return double.IsNaN(From) || double.IsNaN(To) || (scan.RetentionTime >= From - 1e-9 && scan.RetentionTime <= To + 1e-9);
        }

        /// <summary>The recalibrated m/z of an acquired m/z.</summary>
        public double Convert(double mz)
        {
            double root = A * (Math.Sqrt(Math.Max(0, mz)) / AcquisitionA + AcquisitionT0 - T0);
            return root * root;
        }
    }

    /// <summary>One device of the instrument's configuration, with its settings.</summary>
    public sealed class DeviceConfig
    {
        private readonly List<DeviceSetting> m_settings = new List<DeviceSetting>();

        public string Id { get; internal set; }

        public string Name { get; internal set; }

        public IList<DeviceSetting> Settings
        {
            get { return m_settings; }
        }
    }

    /// <summary>One setting of a device.</summary>
    public sealed class DeviceSetting
    {
        public string Name { get; internal set; }

        public string Value { get; internal set; }

        /// <summary>The value's unit (empty when none).</summary>
        public string Unit { get; internal set; }
    }

    /// <summary>One sample information item.</summary>
    public sealed class SampleItem
    {
        public SampleCategory Category { get; internal set; }

        public string Name { get; internal set; }

        public string Value { get; internal set; }
    }

    /// <summary>
    /// Which scans to use. Unset criteria take every scan: Level All, Polarity Mixed, ScanTypes
    /// None, empty time ranges, NaN bounds.
    /// </summary>
    public sealed class ScanSelection
    {
        public ScanSelection()
        {
            Level = MSLevel.All;
            Polarity = IonPolarity.Mixed;
            ScanTypes = MSScanType.None;
            TimeRanges = new List<double[]>();
            PrecursorMin = PrecursorMax = double.NaN;
            CollisionEnergyMin = CollisionEnergyMax = double.NaN;
            FragmentorMin = FragmentorMax = double.NaN;
        }

        public MSLevel Level { get; set; }

        public IonPolarity Polarity { get; set; }

        /// <summary>Scan types to take (flags); None takes every type.</summary>
        public MSScanType ScanTypes { get; set; }

        /// <summary>Retention time ranges {low, high} in minutes; a scan inside any of them is taken.</summary>
        public List<double[]> TimeRanges { get; private set; }

        /// <summary>Scan ids to take; null takes every id.</summary>
        public ICollection<int> ScanIds { get; set; }

        public double PrecursorMin { get; set; }

        public double PrecursorMax { get; set; }

        public double CollisionEnergyMin { get; set; }

        public double CollisionEnergyMax { get; set; }

        public double FragmentorMin { get; set; }

        public double FragmentorMax { get; set; }

        /// <summary>True when the scan meets every set criterion.</summary>
        public bool Accepts(ScanRecord scan)
        {
            if (Level == MSLevel.MS && scan.Level != MSLevel.MS)
            {
                return false;
            }
            if (Level == MSLevel.MSMS && scan.Level == MSLevel.MS)
            {
                return false;
            }
            if ((Polarity == IonPolarity.Positive || Polarity == IonPolarity.Negative) && scan.Polarity != Polarity)
            {
                return false;
            }
            if (ScanTypes != MSScanType.None && (ScanTypes & scan.ScanType) == 0)
            {
                return false;
            }
            if (TimeRanges.Count > 0)
            {
                bool inside = false;
                foreach (double[] range in TimeRanges)
                {
                    if (scan.RetentionTime >= range[0] && scan.RetentionTime <= range[1])
                    {
                        inside = true;
                        break;
                    }
                }
                if (!inside)
                {
                    return false;
                }
            }
            if (ScanIds != null && !ScanIds.Contains(scan.ScanId))
            {
                return false;
            }
            return Within(scan.PrecursorMz, PrecursorMin, PrecursorMax)
                && Within(scan.CollisionEnergy, CollisionEnergyMin, CollisionEnergyMax)
                && Within(scan.FragmentorVoltage, FragmentorMin, FragmentorMax);
        }

        private static bool Within(double value, double min, double max)
        {
            return (double.IsNaN(min) || value >= min) && (double.IsNaN(max) || value <= max);
        }
    }

    /// <summary>A data folder in the text form described at the top of this file.</summary>
    public sealed class DataFolder
    {
        /// <summary>The scan file, relative to the data folder.</summary>
        public const string ScanFileName = "AcqData/MSScan.txt";
        public const string SignalFileName = "AcqData/Signals.txt";
        public const string SampleFileName = "AcqData/Sample.txt";
        public const string DeviceFileName = "AcqData/Devices.txt";
        public const string UserCalibrationFileName = "AcqData/UserCalibration.txt";

        private readonly List<ScanRecord> m_scans = new List<ScanRecord>();
        private readonly List<SignalTrace> m_signals = new List<SignalTrace>();
        private readonly List<SampleItem> m_sample = new List<SampleItem>();

        private DataFolder(string path)
        {
            Path = path;
            Instrument = DeviceType.QuadrupoleTimeOfFlight;
            Ionization = IonizationMode.ESI;
            Separation = SeparationTechnique.LC;
            AcquisitionComplete = true;
        }

        /// <summary>Full path of the data folder.</summary>
        public string Path { get; private set; }

        public DeviceType Instrument { get; private set; }

        public IonizationMode Ionization { get; private set; }

        /// <summary>True when the scans hold centroided peaks, false for profile points.</summary>
        public bool Centroided { get; private set; }

        public SeparationTechnique Separation { get; private set; }

        public bool AcquisitionComplete { get; private set; }

        /// <summary>The scans in time order.</summary>
        public IList<ScanRecord> Scans
        {
            get { return m_scans.AsReadOnly(); }
        }

        public IList<SignalTrace> Signals
        {
            get { return m_signals.AsReadOnly(); }
        }

        public IList<SampleItem> SampleItems
        {
            get { return m_sample.AsReadOnly(); }
        }

        /// <summary>
        /// Reads a data folder. A missing folder throws DirectoryNotFoundException, a missing scan
        /// file FileNotFoundException (both IOExceptions), a malformed line InvalidDataException
        /// naming the file and line.
        /// </summary>
        public static DataFolder Open(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("No data file path given.");
            }
            string full = System.IO.Path.GetFullPath(path.Replace('\\', '/').TrimEnd('/'));
            if (!Directory.Exists(full))
            {
                throw new DirectoryNotFoundException("Data file not found: " + full);
            }
            string scanFile = System.IO.Path.Combine(full, ScanFileName);
            if (!File.Exists(scanFile))
            {
                throw new FileNotFoundException("The data file has no scan file (" + ScanFileName + "): " + full, scanFile);
            }
            DataFolder folder = new DataFolder(full);
            folder.ReadScans(scanFile);
            string signalFile = System.IO.Path.Combine(full, SignalFileName);
            if (File.Exists(signalFile))
            {
                folder.ReadSignals(signalFile);
            }
            string sampleFile = System.IO.Path.Combine(full, SampleFileName);
            if (File.Exists(sampleFile))
            {
                folder.ReadSample(sampleFile);
            }
            folder.m_calibrations.AddRange(ReadUserCalibrations(full));
            folder.ApplyUserCalibrations();
            return folder;
        }

        #region User calibration
        private readonly List<UserCalibration> m_calibrations = new List<UserCalibration>();

        /// <summary>The mass recalibrations applied to the scans (none: the acquisition's calibration).</summary>
        public IList<UserCalibration> UserCalibrations
        {
            get { return m_calibrations.AsReadOnly(); }
        }

        /// <summary>The recalibrations saved in a data folder.</summary>
        public static List<UserCalibration> ReadUserCalibrations(string path)
        {
            List<UserCalibration> result = new List<UserCalibration>();
            string file = System.IO.Path.Combine(path, UserCalibrationFileName);
            if (!File.Exists(file))
            {
                return result;
            }
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = StripComment(lines[n]);
                if (line.Length == 0)
                {
                    continue;
                }
                if (!StartsWithWord(line, "Calibration"))
                {
                    throw Malformed(file, n + 1, "Calibration line expected");
                }
                Dictionary<string, string> keys = ParseKeys(line.Substring("Calibration".Length), file, n + 1);
                UserCalibration calibration = new UserCalibration();
                string value;
                if (!keys.TryGetValue("A", out value))
                {
                    throw Malformed(file, n + 1, "A= expected");
                }
                calibration.A = Number(value, file, n + 1);
                calibration.T0 = keys.TryGetValue("T0", out value) ? Number(value, file, n + 1) : UserCalibration.AcquisitionT0;
                calibration.Polarity = IonPolarity.Mixed;
                if (keys.TryGetValue("Polarity", out value))
                {
                    calibration.Polarity = value == "-" ? IonPolarity.Negative : value == "+" ? IonPolarity.Positive : IonPolarity.Mixed;
                }
                calibration.From = keys.TryGetValue("From", out value) ? Number(value, file, n + 1) : double.NaN;
                calibration.To = keys.TryGetValue("To", out value) ? Number(value, file, n + 1) : double.NaN;
                result.Add(calibration);
            }
            return result;
        }

        /// <summary>Saves recalibrations into a data folder (replacing those it had); none removes the file.</summary>
        public static void WriteUserCalibrations(string path, IList<UserCalibration> calibrations)
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetFullPath(path), UserCalibrationFileName);
            if (calibrations == null || calibrations.Count == 0)
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                return;
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("# Mass recalibrations saved by the program");
            foreach (UserCalibration c in calibrations)
            {
                sb.Append("Calibration A=").Append(c.A.ToString("R", CultureInfo.InvariantCulture));
                sb.Append(" T0=").Append(c.T0.ToString("R", CultureInfo.InvariantCulture));
                if (c.Polarity == IonPolarity.Positive || c.Polarity == IonPolarity.Negative)
                {
                    sb.Append(" Polarity=").Append(c.Polarity == IonPolarity.Positive ? "+" : "-");
                }
                if (!double.IsNaN(c.From) && !double.IsNaN(c.To))
                {
                    sb.Append(" From=").Append(c.From.ToString("R", CultureInfo.InvariantCulture));
                    sb.Append(" To=").Append(c.To.ToString("R", CultureInfo.InvariantCulture));
                }
                sb.AppendLine();
            }
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, sb.ToString());
        }

        private void ApplyUserCalibrations()
        {
            if (m_calibrations.Count == 0)
            {
                return;
            }
            foreach (ScanRecord scan in m_scans)
            {
                UserCalibration calibration = m_calibrations.Find(delegate(UserCalibration c) { return c.Applies(scan); });
                if (calibration == null)
                {
                    continue;
                }
                double[] mz = scan.Mz;
                for (int i = 0; i < mz.Length; i++)
                {
                    mz[i] = calibration.Convert(mz[i]);
                }
                if (scan.BasePeakMz > 0)
                {
                    scan.BasePeakMz = calibration.Convert(scan.BasePeakMz);
                }
            }
        }
        #endregion

        #region Reading
        private static string StripComment(string line)
        {
            int hash = line.IndexOf('#');
            return (hash >= 0 ? line.Substring(0, hash) : line).Trim();
        }

        private static Dictionary<string, string> ParseKeys(string text, string file, int lineNumber)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int i = 0;
            while (i < text.Length)
            {
                while (i < text.Length && char.IsWhiteSpace(text[i]))
                {
                    i++;
                }
                if (i >= text.Length)
                {
                    break;
                }
                int eq = text.IndexOf('=', i);
                if (eq < 0)
                {
                    throw Malformed(file, lineNumber, "key=value expected");
                }
                string key = text.Substring(i, eq - i).Trim();
                i = eq + 1;
                string value;
                if (i < text.Length && text[i] == '"')
                {
                    int close = text.IndexOf('"', i + 1);
                    if (close < 0)
                    {
                        throw Malformed(file, lineNumber, "closing quote missing");
                    }
                    value = text.Substring(i + 1, close - i - 1);
                    i = close + 1;
                }
                else
                {
                    int end = i;
                    while (end < text.Length && !char.IsWhiteSpace(text[end]))
                    {
                        end++;
                    }
                    value = text.Substring(i, end - i);
                    i = end;
                }
                keys[key] = value;
            }
            return keys;
        }

        private static InvalidDataException Malformed(string file, int lineNumber, string what)
        {
            return new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "{0}, line {1}: {2}", file, lineNumber, what));
        }

        private static double Number(string text, string file, int lineNumber)
        {
            double value;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw Malformed(file, lineNumber, "not a number: " + text);
            }
            return value;
        }

        private static T EnumValue<T>(string text, string file, int lineNumber) where T : struct
        {
            T value;
            if (!Enum.TryParse<T>(text, true, out value))
            {
                throw Malformed(file, lineNumber, "unknown " + typeof(T).Name + ": " + text);
            }
            return value;
        }

        private static bool StartsWithWord(string line, string word)
        {
            return line.Length >= word.Length && string.Compare(line, 0, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0
                && (line.Length == word.Length || char.IsWhiteSpace(line[word.Length]));
        }

        private static void ReadPair(string line, string file, int lineNumber, List<double> xs, List<float> ys)
        {
            string[] parts = line.Split(new char[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2)
            {
                throw Malformed(file, lineNumber, "two numbers expected");
            }
            xs.Add(Number(parts[0], file, lineNumber));
            ys.Add((float)Number(parts[1], file, lineNumber));
        }

        private void ReadScans(string file)
        {
            string[] lines = File.ReadAllLines(file);
            ScanRecord scan = null;
            List<double> mz = new List<double>();
            List<float> ab = new List<float>();
            bool rangeGiven = false;
            int lastMs1 = 0;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = StripComment(lines[n]);
                if (line.Length == 0)
                {
                    continue;
                }
                if (StartsWithWord(line, "Scan"))
                {
                    if (scan != null)
                    {
                        FinishScan(scan, mz, ab, rangeGiven);
                    }
                    Dictionary<string, string> keys = ParseKeys(line.Substring(4), file, n + 1);
                    scan = new ScanRecord();
                    scan.Index = m_scans.Count;
                    string value;
                    if (!keys.TryGetValue("RT", out value))
                    {
                        throw Malformed(file, n + 1, "RT missing");
                    }
                    scan.RetentionTime = Number(value, file, n + 1);
                    scan.Level = keys.TryGetValue("Level", out value) && Number(value, file, n + 1) >= 2 ? MSLevel.MSMS : MSLevel.MS;
                    scan.Polarity = keys.TryGetValue("Polarity", out value) && (value == "-" || value.StartsWith("neg", StringComparison.OrdinalIgnoreCase))
                        ? IonPolarity.Negative : IonPolarity.Positive;
                    scan.ScanType = keys.TryGetValue("Type", out value) ? EnumValue<MSScanType>(value, file, n + 1)
                        : (scan.Level == MSLevel.MS ? MSScanType.Scan : MSScanType.ProductIon);
                    scan.PrecursorMz = keys.TryGetValue("Precursor", out value) ? Number(value, file, n + 1) : 0.0;
                    scan.PrecursorCharge = keys.TryGetValue("Charge", out value) ? (int)Number(value, file, n + 1) : 0;
                    scan.CollisionEnergy = keys.TryGetValue("CE", out value) ? Number(value, file, n + 1) : 0.0;
                    scan.FragmentorVoltage = keys.TryGetValue("Fragmentor", out value) ? Number(value, file, n + 1) : 0.0;
                    scan.TimeSegment = keys.TryGetValue("Segment", out value) ? (int)Number(value, file, n + 1) : 1;
                    scan.ScanId = keys.TryGetValue("ID", out value) ? (int)Number(value, file, n + 1) : m_scans.Count + 1;
                    rangeGiven = keys.TryGetValue("Range", out value);
                    if (rangeGiven)
                    {
                        int dash = value.IndexOf('-', 1);
                        if (dash < 0)
                        {
                            throw Malformed(file, n + 1, "Range=low-high expected");
                        }
                        scan.MzRangeLow = Number(value.Substring(0, dash), file, n + 1);
                        scan.MzRangeHigh = Number(value.Substring(dash + 1), file, n + 1);
                    }
                    if (scan.Level == MSLevel.MS)
                    {
                        lastMs1 = scan.ScanId;
                    }
                    else
                    {
                        scan.ParentScanId = lastMs1;
                    }
                    m_scans.Add(scan);
                    mz.Clear();
                    ab.Clear();
                }
                else if (scan != null)
                {
                    ReadPair(line, file, n + 1, mz, ab);
                }
                else
                {
                    int eq = line.IndexOf('=');
                    if (eq < 0)
                    {
                        throw Malformed(file, n + 1, "setting (key = value) or Scan line expected");
                    }
                    string key = line.Substring(0, eq).Trim();
                    string value = line.Substring(eq + 1).Trim();
                    switch (key.ToLowerInvariant())
                    {
                        case "instrument":
                            Instrument = EnumValue<DeviceType>(value, file, n + 1);
                            break;
                        case "ionization":
                            Ionization = EnumValue<IonizationMode>(value, file, n + 1);
                            break;
                        case "storage":
                            Centroided = value.StartsWith("c", StringComparison.OrdinalIgnoreCase)
                                || value.StartsWith("peak", StringComparison.OrdinalIgnoreCase);
                            break;
                        case "separation":
                            Separation = EnumValue<SeparationTechnique>(value, file, n + 1);
                            break;
                        case "complete":
                            AcquisitionComplete = !(value.StartsWith("n", StringComparison.OrdinalIgnoreCase) || value == "0"
                                || value.StartsWith("f", StringComparison.OrdinalIgnoreCase));
                            break;
                        default:
                            throw Malformed(file, n + 1, "unknown setting: " + key);
                    }
                }
            }
            if (scan != null)
            {
                FinishScan(scan, mz, ab, rangeGiven);
            }
            m_scans.Sort(delegate(ScanRecord a, ScanRecord b)
            {
                int c = a.RetentionTime.CompareTo(b.RetentionTime);
                return c != 0 ? c : a.Index.CompareTo(b.Index);
            });
            for (int i = 0; i < m_scans.Count; i++)
            {
                m_scans[i].Index = i;
            }
        }

        private static void FinishScan(ScanRecord scan, List<double> mz, List<float> ab, bool rangeGiven)
        {
            // Points in m/z order.
            int[] order = new int[mz.Count];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            Array.Sort(order, delegate(int a, int b) { return mz[a].CompareTo(mz[b]); });
            double[] x = new double[order.Length];
            float[] y = new float[order.Length];
            double tic = 0, bpMz = 0, bpAb = 0;
            for (int i = 0; i < order.Length; i++)
            {
                x[i] = mz[order[i]];
                y[i] = ab[order[i]];
                tic += y[i];
                if (y[i] > bpAb)
                {
                    bpAb = y[i];
                    bpMz = x[i];
                }
            }
            scan.Mz = x;
            scan.Abundance = y;
            scan.Tic = tic;
            scan.BasePeakMz = bpMz;
            scan.BasePeakAbundance = bpAb;
            if (!rangeGiven && x.Length > 0)
            {
                scan.MzRangeLow = x[0];
                scan.MzRangeHigh = x[x.Length - 1];
            }
        }

        private void ReadSignals(string file)
        {
            string[] lines = File.ReadAllLines(file);
            SignalTrace signal = null;
            List<double> times = new List<double>();
            List<float> values = new List<float>();
            for (int n = 0; n < lines.Length; n++)
            {
                string line = StripComment(lines[n]);
                if (line.Length == 0)
                {
                    continue;
                }
                if (StartsWithWord(line, "Signal"))
                {
                    FinishSignal(signal, times, values);
                    Dictionary<string, string> keys = ParseKeys(line.Substring(6), file, n + 1);
                    signal = new SignalTrace();
                    string value;
                    signal.DeviceType = keys.TryGetValue("Device", out value) ? EnumValue<DeviceType>(value, file, n + 1) : DeviceType.DiodeArrayDetector;
                    signal.Ordinal = keys.TryGetValue("Ordinal", out value) ? (int)Number(value, file, n + 1) : 1;
                    if (!keys.TryGetValue("Name", out value))
                    {
                        throw Malformed(file, n + 1, "Name missing");
                    }
                    signal.Name = value;
                    signal.Description = keys.TryGetValue("Description", out value) ? value : signal.Name;
                    signal.Unit = keys.TryGetValue("Unit", out value) ? value : string.Empty;
                    signal.DeviceName = DeviceLabel(signal.DeviceType) + signal.Ordinal.ToString(CultureInfo.InvariantCulture);
                    m_signals.Add(signal);
                }
                else if (signal != null)
                {
                    ReadPair(line, file, n + 1, times, values);
                }
                else
                {
                    throw Malformed(file, n + 1, "Signal line expected");
                }
            }
            FinishSignal(signal, times, values);
        }

        private static void FinishSignal(SignalTrace signal, List<double> times, List<float> values)
        {
            if (signal == null)
            {
                return;
            }
            signal.Times = times.ToArray();
            signal.Values = values.ToArray();
            Array.Sort(signal.Times, signal.Values);
            times.Clear();
            values.Clear();
        }

        /// <summary>
        /// The device configuration of a data folder (Devices.txt); without that file, the
        /// devices its data comes from. A folder that does not exist has none.
        /// </summary>
        public static List<DeviceConfig> ReadDevices(string path)
        {
            List<DeviceConfig> devices = new List<DeviceConfig>();
            if (string.IsNullOrEmpty(path))
            {
                return devices;
            }
            string full = System.IO.Path.GetFullPath(path.Replace('\\', '/').TrimEnd('/'));
            string file = System.IO.Path.Combine(full, DeviceFileName);
            if (File.Exists(file))
            {
                string[] lines = File.ReadAllLines(file);
                DeviceConfig current = null;
                for (int n = 0; n < lines.Length; n++)
                {
                    string line = StripComment(lines[n]);
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    if (StartsWithWord(line, "Device"))
                    {
                        Dictionary<string, string> keys = ParseKeys(line.Substring("Device".Length), file, n + 1);
                        current = new DeviceConfig();
                        string id;
                        if (!keys.TryGetValue("ID", out id) || id.Length == 0)
                        {
                            throw Malformed(file, n + 1, "Device ID= expected");
                        }
                        current.Id = id;
                        string name;
                        current.Name = keys.TryGetValue("Name", out name) && name.Length > 0 ? name : id;
                        devices.Add(current);
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    if (current == null || eq <= 0)
                    {
                        throw Malformed(file, n + 1, current == null ? "Device line expected first" : "Parameter = Value expected");
                    }
                    DeviceSetting setting = new DeviceSetting();
                    setting.Name = line.Substring(0, eq).Trim();
                    string value = line.Substring(eq + 1).Trim();
                    setting.Unit = string.Empty;
                    if (value.EndsWith("]") && value.LastIndexOf('[') >= 0)
                    {
                        int open = value.LastIndexOf('[');
                        setting.Unit = value.Substring(open + 1, value.Length - open - 2).Trim();
                        value = value.Substring(0, open).Trim();
                    }
                    setting.Value = value;
                    current.Settings.Add(setting);
                }
                return devices;
            }
            if (!Directory.Exists(full))
            {
                return devices;
            }
            if (File.Exists(System.IO.Path.Combine(full, ScanFileName)))
            {
                DataFolder folder = Open(full);
                DeviceConfig ms = new DeviceConfig();
                ms.Id = folder.Instrument.ToString();
                ms.Name = "MS";
                devices.Add(ms);
                List<string> seen = new List<string>();
                foreach (SignalTrace signal in folder.Signals)
                {
                    if (!seen.Contains(signal.DeviceName))
                    {
                        seen.Add(signal.DeviceName);
                        DeviceConfig device = new DeviceConfig();
                        device.Id = signal.DeviceType.ToString();
                        device.Name = signal.DeviceName;
                        devices.Add(device);
                    }
                }
            }
            return devices;
        }

        /// <summary>The short name the program shows for a device type.</summary>
        public static string DeviceLabel(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.DiodeArrayDetector:
                    return "DAD";
                case DeviceType.MultiWavelengthDetector:
                    return "MWD";
                case DeviceType.VariableWavelengthDetector:
                    return "VWD";
                case DeviceType.FluorescenceDetector:
                    return "FLD";
                case DeviceType.ADC:
                    return "ADC";
                default:
                    return deviceType.ToString();
            }
        }

        private void ReadSample(string file)
        {
            string[] lines = File.ReadAllLines(file);
            SampleCategory category = SampleCategory.Default;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = StripComment(lines[n]);
                if (line.Length == 0)
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    category = EnumValue<SampleCategory>(line.Substring(1, line.Length - 2), file, n + 1);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq <= 0)
                {
                    throw Malformed(file, n + 1, "Name = Value expected");
                }
                SampleItem item = new SampleItem();
                item.Category = category;
                item.Name = line.Substring(0, eq).Trim();
                item.Value = line.Substring(eq + 1).Trim();
                m_sample.Add(item);
            }
        }
        #endregion

        #region Computing
        /// <summary>The scans a selection takes, in time order.</summary>
        public List<ScanRecord> Select(ScanSelection selection)
        {
            List<ScanRecord> result = new List<ScanRecord>();
            foreach (ScanRecord scan in m_scans)
            {
                if (selection == null || selection.Accepts(scan))
                {
                    result.Add(scan);
                }
            }
            return result;
        }

        /// <summary>Total ion chromatogram of the selected scans: the sum of each scan's abundances.</summary>
        public void Tic(ScanSelection selection, out double[] times, out float[] values, out int[] scanIds)
        {
            Chromatogram(selection, null, null, false, out times, out values, out scanIds);
        }

        /// <summary>Base peak chromatogram of the selected scans: each scan's largest abundance.</summary>
        public void Bpc(ScanSelection selection, out double[] times, out float[] values, out int[] scanIds)
        {
            Chromatogram(selection, null, null, true, out times, out values, out scanIds);
        }

        /// <summary>
        /// Extracted ion chromatogram: per selected scan, the sum of the abundances whose m/z lies
        /// in any of the ranges [low[i], high[i]] (bounds included).
        /// </summary>
        public void Eic(ScanSelection selection, double[] low, double[] high, out double[] times, out float[] values, out int[] scanIds)
        {
            if (low == null || high == null || low.Length != high.Length)
            {
                throw new ArgumentException("m/z ranges: low and high bounds of equal number expected.");
            }
            Chromatogram(selection, low, high, false, out times, out values, out scanIds);
        }

        private void Chromatogram(ScanSelection selection, double[] low, double[] high, bool basePeak,
            out double[] times, out float[] values, out int[] scanIds)
        {
            List<ScanRecord> scans = Select(selection);
            times = new double[scans.Count];
            values = new float[scans.Count];
            scanIds = new int[scans.Count];
            for (int i = 0; i < scans.Count; i++)
            {
                ScanRecord scan = scans[i];
                times[i] = scan.RetentionTime;
                scanIds[i] = scan.ScanId;
                double v = 0;
                if (low == null)
                {
                    v = basePeak ? scan.BasePeakAbundance : scan.Tic;
                }
                else
                {
                    for (int k = 0; k < scan.Mz.Length; k++)
                    {
                        double m = scan.Mz[k];
                        for (int r = 0; r < low.Length; r++)
                        {
                            if (m >= low[r] && m <= high[r])
                            {
                                v += scan.Abundance[k];
                                break;
                            }
                        }
                    }
                }
                values[i] = (float)v;
            }
        }

        /// <summary>
        /// Sums (average false) or averages the given scans into one spectrum. Points of
        /// different scans whose m/z differ by no more than 5 ppm (at least 0.0001) are one point,
        /// at their abundance-weighted m/z.
        /// </summary>
        public static void Combine(IList<ScanRecord> scans, bool average, out double[] mz, out float[] abundance)
        {
            if (scans.Count == 1)
            {
                mz = (double[])scans[0].Mz.Clone();
                abundance = (float[])scans[0].Abundance.Clone();
                return;
            }
            List<KeyValuePair<double, double>> points = new List<KeyValuePair<double, double>>();
            foreach (ScanRecord scan in scans)
            {
                for (int k = 0; k < scan.Mz.Length; k++)
                {
                    points.Add(new KeyValuePair<double, double>(scan.Mz[k], scan.Abundance[k]));
                }
            }
            points.Sort(delegate(KeyValuePair<double, double> a, KeyValuePair<double, double> b) { return a.Key.CompareTo(b.Key); });
            List<double> xs = new List<double>();
            List<float> ys = new List<float>();
            int i = 0;
            double divisor = average && scans.Count > 0 ? scans.Count : 1.0;
            while (i < points.Count)
            {
                double first = points[i].Key;
                double tolerance = Math.Max(1e-4, first * 5e-6);
                double sum = 0, weighted = 0;
                int j = i;
                while (j < points.Count && points[j].Key - first <= tolerance)
                {
                    sum += points[j].Value;
                    weighted += points[j].Key * points[j].Value;
                    j++;
                }
                xs.Add(sum != 0 ? weighted / sum : first);
                ys.Add((float)(sum / divisor));
                i = j;
            }
            mz = xs.ToArray();
            abundance = ys.ToArray();
        }

        /// <summary>Time segments: number and {first, last} retention time of their scans.</summary>
        public SortedDictionary<int, double[]> TimeSegments()
        {
            SortedDictionary<int, double[]> segments = new SortedDictionary<int, double[]>();
            foreach (ScanRecord scan in m_scans)
            {
                double[] range;
                if (segments.TryGetValue(scan.TimeSegment, out range))
                {
                    range[0] = Math.Min(range[0], scan.RetentionTime);
                    range[1] = Math.Max(range[1], scan.RetentionTime);
                }
                else
                {
                    segments[scan.TimeSegment] = new double[] { scan.RetentionTime, scan.RetentionTime };
                }
            }
            return segments;
        }
        #endregion
    }
}
