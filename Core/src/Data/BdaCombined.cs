/*
 * Builds one file-information view over several data files by taking their union.
 * CombineFileInformation returns null for no files and the file itself for one; otherwise it wraps
 * a copy of the array. The wrapper answers each question by asking the files in order: flags are
 * true when any file says so, names come from the first file that gives one, and device and signal
 * tables are merged with duplicates dropped. The MS scan information is combined once, in the
 * wrapper's constructor, from the files that report MS data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Agilent.MassSpectrometry.DataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class BDAFileInformation
    {
        /// <summary>
        /// What several data files hold together (the union): data present in any file is
        /// present; devices, signals, scan types, energies and voltages of all files are listed.
        /// </summary>
        public static IBDAFileInformation CombineFileInformation(IBDAFileInformation[] files)
        {
            if (files == null || files.Length == 0)
            {
                return null;
            }
            // A single file is returned as it is, not wrapped, so the caller gets back the same
            // object it passed in.
            if (files.Length == 1)
            {
                return files[0];
            }
            return new CombinedFileInformation(files);
        }
    }

    /// <summary>The union of several files' information (<see cref="BDAFileInformation.CombineFileInformation"/>).</summary>
    [Serializable]
    internal class CombinedFileInformation : IBDAFileInformation
    {
        private readonly IBDAFileInformation[] m_files;
        private readonly CombinedMSScanFileInformation m_ms;

        internal CombinedFileInformation(IBDAFileInformation[] files)
        {
            // Cloning the array means later changes to the caller's array do not reach this
            // object. The files themselves are still shared.
            m_files = (IBDAFileInformation[])files.Clone();
            List<IBDAMSScanFileInformation> ms = new List<IBDAMSScanFileInformation>();
            foreach (IBDAFileInformation file in m_files)
            {
                // Only non-null files that report MS data and give scan information take part, so
                // the combined MS values ignore files without MS data.
                if (file != null && file.IsMSDataPresent() && file.MSScanFileInformation != null)
                {
                    ms.Add(file.MSScanFileInformation);
                }
            }
            m_ms = new CombinedMSScanFileInformation(ms);
        }

        public string DataFileName
        {
            get
            {
                // Null files are skipped, so two files give "a.d;b.d" with no empty entry between
                // the names.
                List<string> names = new List<string>();
                foreach (IBDAFileInformation file in m_files)
                {
                    if (file != null)
                    {
                        names.Add(file.DataFileName);
                    }
                }
                return string.Join(";", names.ToArray());
            }
        }

        public IBDAMSScanFileInformation MSScanFileInformation
        {
            get { return m_ms; }
        }

        /// <summary>The files' technique when they agree, else unspecified.</summary>
        public SeparationTechnique SeparationTechnique
        {
            get
            {
                // Stays null until the first non-null file sets it, so null files can't cause a
                // mismatch. If every file is null, the result is the default value.
                SeparationTechnique? technique = null;
                foreach (IBDAFileInformation file in m_files)
                {
                    if (file == null)
                    {
                        continue;
                    }
                    if (technique == null)
                    {
                        technique = file.SeparationTechnique;
                    }
                    else if (technique.Value != file.SeparationTechnique)
                    {
                        // On the first file that disagrees, the default is returned without asking
                        // the remaining files.
                        return default(SeparationTechnique);
                    }
                }
                return technique ?? default(SeparationTechnique);
            }
        }

        /// <summary>
        /// Shared test for the Is...Present methods: null files are skipped, and it stops at the
        /// first file that passes.
        /// </summary>
        private bool Any(Predicate<IBDAFileInformation> test)
        {
            foreach (IBDAFileInformation file in m_files)
            {
                if (file != null && test(file))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsMSDataPresent()
        {
            return Any(delegate(IBDAFileInformation f) { return f.IsMSDataPresent(); });
        }

        public bool IsNonMSDataPresent()
        {
            return Any(delegate(IBDAFileInformation f) { return f.IsNonMSDataPresent(); });
        }

        public bool IsUVSpectralDataPresent()
        {
            return Any(delegate(IBDAFileInformation f) { return f.IsUVSpectralDataPresent(); });
        }

        public bool IsUVSignalPresent(DeviceType deviceType, string signalName, ref string description)
        {
            // The same description reference goes to each file in turn. The search stops at the
            // first file that reports the signal, so later files are not asked.
            foreach (IBDAFileInformation file in m_files)
            {
                if (file != null && file.IsUVSignalPresent(deviceType, signalName, ref description))
                {
                    return true;
                }
            }
            return false;
        }

        public string GetDeviceName(DeviceType deviceType)
        {
            foreach (IBDAFileInformation file in m_files)
            {
                // A null file counts the same as a file with no name for the device. If no file
                // gives a name, the result is an empty string rather than null.
                string name = file == null ? null : file.GetDeviceName(deviceType);
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
            }
            return string.Empty;
        }

        /// <summary>The rows of all files, each device (name and number) once.</summary>
        private static DataTable Merge(List<DataTable> tables, params string[] keyColumns)
        {
            // The merged table takes the column layout of the first non-null table. Rows of later
            // tables are imported into that layout.
            DataTable merged = null;
            HashSet<string> seen = new HashSet<string>();
            foreach (DataTable table in tables)
            {
                if (table == null)
                {
                    continue;
                }
                if (merged == null)
                {
                    merged = table.Clone();
                }
                foreach (DataRow row in table.Rows)
                {
                    List<string> key = new List<string>();
                    foreach (string column in keyColumns)
                    {
                        // A table that lacks a key column contributes an empty string for it, so
                        // those rows are matched on the other key columns only.
                        key.Add(table.Columns.Contains(column) ? Convert.ToString(row[column]) : string.Empty);
                    }
                    // The key parts are joined with a control character that names are unlikely to
                    // contain, so ("ab","c") and ("a","bc") stay distinct. A row is imported only
                    // the first time its key is seen, so on duplicates the earlier file's row
                    // wins.
                    if (seen.Add(string.Join("\u0001", key.ToArray())))
                    {
                        merged.ImportRow(row);
                    }
                }
            }
            // When every table is null, an empty table is returned instead of null.
            return merged ?? new DataTable();
        }

        public DataTable GetDeviceTable(StoredDataType storedDataType)
        {
            List<DataTable> tables = new List<DataTable>();
            foreach (IBDAFileInformation file in m_files)
            {
                if (file != null)
                {
                    tables.Add(file.GetDeviceTable(storedDataType));
                }
            }
            // Devices count as the same when both their name and ordinal number match, so two
            // devices of one name with different numbers are both kept.
            return Merge(tables, "Name", "OrdinalNumber");
        }

        public DataTable GetSignalTable(string deviceName, StoredDataType storedDataType)
        {
            List<DataTable> tables = new List<DataTable>();
            foreach (IBDAFileInformation file in m_files)
            {
                if (file != null)
                {
                    tables.Add(file.GetSignalTable(deviceName, storedDataType));
                }
            }
            // Signals are matched on signal name together with device name, so equal signal names
            // on different devices are both listed.
            return Merge(tables, "SignalName", "DeviceName");
        }
    }

    /// <summary>The union of several files' MS scan information.</summary>
    [Serializable]
    internal class CombinedMSScanFileInformation : IBDAMSScanFileInformation
    {
        private readonly List<IBDAMSScanFileInformation> m_parts;

        internal CombinedMSScanFileInformation(List<IBDAMSScanFileInformation> parts)
        {
            // The list is kept, not copied, for the scan-type lookups made after construction.
            m_parts = parts;
            CollisionEnergies = new CoreList<double>();
            FragmentorVoltages = new CoreList<double>();
            List<double[]> mrm = new List<double[]>();
            // The bounds start inverted, so if no part has a non-empty mass range, low stays above
            // high and an empty range is built.
            double low = double.MaxValue, high = double.MinValue;
            bool ms1 = false, ms2 = false, positive = false, negative = false;
            foreach (IBDAMSScanFileInformation part in parts)
            {
                // A part's type replaces the current one only while the current one is Unknown or
                // already the same type. Once a known type is held, parts of another type don't
                // change it.
                DeviceType = DeviceType == DeviceType.Unknown || DeviceType == part.DeviceType ? part.DeviceType : DeviceType;
                // The scan-type and ion-mode flags of all parts are OR-ed together, so each flag
                // set in any file is set here.
                ScanTypes |= part.ScanTypes;
                IonModes |= part.IonModes;
                ms1 |= part.MSLevel == MSLevel.MS || part.MSLevel == MSLevel.All;
                ms2 |= part.MSLevel == MSLevel.MSMS || part.MSLevel == MSLevel.All;
                positive |= part.IonPolarity == IonPolarity.Positive || part.IonPolarity == IonPolarity.Mixed;
                negative |= part.IonPolarity == IonPolarity.Negative || part.IonPolarity == IonPolarity.Mixed;
                // The last part's storage mode is the one kept.
                SpectraFormat = part.SpectraFormat;
                foreach (double energy in part.CollisionEnergies)
                {
                    // Exact double equality removes repeated energies. The energies stay in the
                    // order they are first seen across the parts.
                    if (!CollisionEnergies.Contains(energy))
                    {
                        CollisionEnergies.Add(energy);
                    }
                }
                foreach (double voltage in part.FragmentorVoltages)
                {
                    if (!FragmentorVoltages.Contains(voltage))
                    {
                        FragmentorVoltages.Add(voltage);
                    }
                }
                if (part.MRMTransitions != null)
                {
                    // Transitions from all parts are appended one after another, with no removal
                    // of repeats.
                    mrm.AddRange(part.MRMTransitions);
                }
                IRange range = part.MassRange;
                if (range != null && !range.IsEmpty())
                {
                    low = Math.Min(low, range.Min);
                    // Example: ranges 100–500 and 50–300 give 50–500.
                    high = Math.Max(high, range.Max);
                }
            }
            // Both levels seen gives All, only MS/MS gives MSMS, and otherwise the result is MS.
            // That includes having no parts at all.
            MSLevel = ms1 && ms2 ? MSLevel.All : ms2 ? MSLevel.MSMS : MSLevel.MS;
            // With no parts, or no negative data, the polarity falls back to Positive.
            IonPolarity = positive && negative ? IonPolarity.Mixed : negative ? IonPolarity.Negative : IonPolarity.Positive;
            MRMTransitions = mrm.ToArray();
            MinMaxRange mass = low <= high ? new MinMaxRange(low, high) : new MinMaxRange();
            mass.DataValueType = DataValueType.MassToChargeRatio;
            mass.DataUnit = DataUnit.Mz;
            MassRange = mass;
        }

        public DeviceType DeviceType { get; private set; }

        public MSLevel MSLevel { get; private set; }

        public MSScanType ScanTypes { get; private set; }

        public IonPolarity IonPolarity { get; private set; }

        public IonizationMode IonModes { get; private set; }

        public MSStorageMode SpectraFormat { get; private set; }

        public ICoreList<double> CollisionEnergies { get; private set; }

        public ICoreList<double> FragmentorVoltages { get; private set; }

        public double[] CollisionEnergy
        {
            // Each read returns a new array copy of the combined list.
            get { return new List<double>(CollisionEnergies).ToArray(); }
        }

        public double[] FragmentorVoltage
        {
            get { return new List<double>(FragmentorVoltages).ToArray(); }
        }

        public IRange MassRange { get; private set; }

        public double[][] MRMTransitions { get; private set; }

        public int ScanTypesInformationCount
        {
            get
            {
                int count = 0;
                // Every value of the enum is tried, and each one counts if any part has
                // information for it.
                foreach (MSScanType type in Enum.GetValues(typeof(MSScanType)))
                {
                    if (GetMSScanTypeInformation(type) != null)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>The first file's information of the scan type (null when no file has it).</summary>
        public IBDAMSScanTypeInformation GetMSScanTypeInformation(MSScanType scanType)
        {
            foreach (IBDAMSScanFileInformation part in m_parts)
            {
                IBDAMSScanTypeInformation info = part.GetMSScanTypeInformation(scanType);
                if (info != null)
                {
                    return info;
                }
            }
            return null;
        }

        public bool IsFixedCycleLengthDataPresent()
        {
            // True as soon as any part has fixed-cycle-length data. With no parts, the result is
            // false.
            return m_parts.Exists(delegate(IBDAMSScanFileInformation p) { return p.IsFixedCycleLengthDataPresent(); });
        }
    }
}
