/*
 * Moves retention times and time ranges when a device's delay changes, and keeps one delay record
 * per device of an analysis. DelayCalculator computes the shift as old minus new delay in minutes
 * and converts it to seconds when the data are in seconds. PSetDeviceDelayInfo holds one
 * DeviceDelayInfoParameter per device, keyed by KeyOf. AddMissingDevices fills the set from the
 * files' device tables. CalculateDeviceDelay then derives each used device's delay from the
 * reference peak's retention times, and GetDelay returns it. Each parameter writes its device
 * identifier, and for the current value also its delay fields, as XML child elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A result whose times follow a change of the device delay.</summary>
    public interface IAdjustDelayTime
    {
        /// <summary>Shifts the times from the old delay to the new one (minutes).</summary>
        void AdjustDelayTime(double oldDelay, double newDelay);
    }

    /// <summary>
    /// Moves times between device delays: a time recorded with the old delay becomes
    /// time + old - new (delays in minutes; values in the given time unit).
    /// </summary>
    public static class DelayCalculator
    {
        /// <summary>
        /// Only DataUnit.Seconds scales the shift by 60; every other unit gets the minute value
        /// unchanged. Example: old 0.5, new 0.2 gives 0.3 minutes, or 18 seconds.
        /// </summary>
        private static double Shift(double oldDelay, double newDelay, DataUnit unit)
        {
            double minutes = oldDelay - newDelay;
            return unit == DataUnit.Seconds ? minutes * 60.0 : minutes;
        }

        /// <summary>A time in minutes moved from one delay to another.</summary>
        public static double Adjust(double oldDelay, double newDelay, double minutes)
        {
            // Example: a time of 5.0 recorded with old delay 0.5 and new delay 0.2 becomes 5.0 +
            // 0.3 = 5.3.
            return minutes + (oldDelay - newDelay);
        }

        /// <summary>
        /// The value must be in the given unit, since the shift is converted to that unit before it
        /// is added.
        /// </summary>
        public static double Adjust(double oldDelay, double newDelay, DataUnit unit, double value)
        {
            return value + Shift(oldDelay, newDelay, unit);
        }

        /// <summary>
        /// The long is widened to double and the double result is returned without rounding, so a
        /// seconds shift of 18.6 stays fractional.
        /// </summary>
        public static double Adjust(double oldDelay, double newDelay, DataUnit unit, long value)
        {
            return value + Shift(oldDelay, newDelay, unit);
        }

        /// <summary>Shifts every range of the collection (in the collection's time unit).</summary>
        public static void Adjust(double oldDelay, double newDelay, DataUnit unit, RangeCollection ranges)
        {
            // A null collection is ignored, so callers need not check it.
            if (ranges == null)
            {
                return;
            }
            // The shift is computed once and applied to every range alike.
            double shift = Shift(oldDelay, newDelay, unit);
            for (int i = 0; i < ranges.Count; i++)
            {
                IRange range = ranges[i];
                // Empty ranges are left untouched rather than shifted.
                if (range.IsEmpty())
                {
                    continue;
                }
                double min = range.Min + shift, max = range.Max + shift;
                // The bound in the direction of the move is set first, so Min never passes Max
                // between the two assignments. Example: [1,2] shifted by +3 first becomes [1,5],
                // then [4,5]. Setting Min first would briefly give [4,2].
                if (shift > 0)
                {
                    range.Max = max;
                    range.Min = min;
                }
                else
                {
                    range.Min = min;
                    range.Max = max;
                }
            }
        }

        /// <summary>Shifts one range (in the unit given).</summary>
        public static void Adjust(double oldDelay, double newDelay, DataUnit unit, IRange range)
        {
            // A null or empty range returns early, before a collection is built.
            if (range == null || range.IsEmpty())
            {
                return;
            }
            // The range is wrapped in a one-element collection so that the collection overload's
            // skip and assignment-order rules apply here too.
            RangeCollection one = new RangeCollection();
            one.Add(range);
            Adjust(oldDelay, newDelay, unit, one);
        }

        /// <summary>Shifts every range of the collection (minutes).</summary>
        public static void Adjust(double oldDelay, double newDelay, RangeCollection ranges)
        {
            // The unit comes from the collection. For null, Minutes is passed only so the call
            // compiles, because the overload returns at once on null.
            Adjust(oldDelay, newDelay, ranges == null ? DataUnit.Minutes : ranges.DataUnit, ranges);
        }
    }

    /// <summary>A device of a data file: its type and number.</summary>
    [Serializable]
    public struct DeviceIdentifier
    {
        /// <summary>
        /// The this() call zero-initialises the auto-property backing fields, which the language
        /// requires in a struct before the properties can be assigned.
        /// </summary>
        public DeviceIdentifier(DeviceType deviceType, int ordinalNumber)
            : this()
        {
            DeviceType = deviceType;
            OrdinalNumber = ordinalNumber;
        }

        public DeviceType DeviceType { get; set; }

        public int OrdinalNumber { get; set; }
    }

    /// <summary>The delay of one device, and the retention time of a reference peak on it.</summary>
    public interface IDeviceDelayInfoParameter : IParameter
    {
        DeviceType DeviceType { get; }

        /// <summary>Delay (minutes) subtracted from the device's times.</summary>
        double Delay { get; set; }

        /// <summary>Retention time (minutes) of the reference peak as this device saw it.</summary>
        double RetentionTime { get; set; }

        /// <summary>True when the delay applies.</summary>
        bool Used { get; set; }

        string DelayValueString();

        string RTValueString();
    }

    /// <summary>The delay of one device.</summary>
    [Serializable]
    public class DeviceDelayInfoParameter : ValueParameter<DeviceIdentifier>, IDeviceDelayInfoParameter
    {
        /// <summary>
        /// The delay, retention time and used flag live outside the base Value, which holds only
        /// the device identifier. Every copy, equality and XML path below must therefore handle
        /// them separately.
        /// </summary>
        private double m_delay;
        private double m_retentionTime;
        private bool m_used;

        /// <summary>
        /// Value and default are the same identifier. The delay and retention time start at 0 and
        /// the device starts unused.
        /// </summary>
        public DeviceDelayInfoParameter(DeviceType deviceType, int ordinalNumber)
            : base(new DeviceIdentifier(deviceType, ordinalNumber), new DeviceIdentifier(deviceType, ordinalNumber))
        {
        }

        /// <summary>
        /// The base copy covers the identifier, and the three extra fields are copied here.
        /// </summary>
        public DeviceDelayInfoParameter(DeviceDelayInfoParameter source)
            : base(source)
        {
            m_delay = source.m_delay;
            m_retentionTime = source.m_retentionTime;
            m_used = source.m_used;
        }

        public DeviceType DeviceType
        {
            get { return Value.DeviceType; }
        }

        public double Delay
        {
            get { return m_delay; }
            set
            {
                // The change event is raised only when the value differs. Because NaN compares
                // unequal to everything, assigning NaN raises it every time.
                if (m_delay != value)
                {
                    m_delay = value;
                    RaiseValueChangeEvent();
                }
            }
        }

        public double RetentionTime
        {
            get { return m_retentionTime; }
            set
            {
                if (m_retentionTime != value)
                {
                    m_retentionTime = value;
                    RaiseValueChangeEvent();
                }
            }
        }

        public bool Used
        {
            get { return m_used; }
            set
            {
                if (m_used != value)
                {
                    m_used = value;
                    RaiseValueChangeEvent();
                }
            }
        }

        /// <summary>
        /// "0.###" gives at most three decimals and drops trailing zeros, with the current
        /// culture's separator: 1.23456 gives "1.235" and 2.0 gives "2".
        /// </summary>
        public string DelayValueString()
        {
            return m_delay.ToString("0.###", CultureInfo.CurrentCulture);
        }

        public string RTValueString()
        {
            return m_retentionTime.ToString("0.###", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A negative or NaN retention time fails, and so does a NaN delay. Negative delays pass.
        /// </summary>
        public override bool Validate()
        {
            bool valid = m_retentionTime >= 0 && !double.IsNaN(m_delay);
            IsValid = valid;
            ValidationMessage = valid ? string.Empty : UsageKey + ": the retention time must not be negative.";
            return valid;
        }

        /// <summary>
        /// Equality needs the same type, equal base state and equal extras. The hash uses only the
        /// base, which stays consistent because equal parameters have equal base state.
        /// </summary>
        public override bool Equals(IParameter other)
        {
            DeviceDelayInfoParameter p = other as DeviceDelayInfoParameter;
            return p != null && base.Equals(other) && p.m_delay == m_delay && p.m_retentionTime == m_retentionTime && p.m_used == m_used;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        protected override IParameter MakeClone()
        {
            return new DeviceDelayInfoParameter(this);
        }

        /// <summary>
        /// The extras are copied only from another DeviceDelayInfoParameter. Any other source
        /// leaves this object's delay fields as they were.
        /// </summary>
        protected override void CopyExtras(ValueParameter<DeviceIdentifier> source)
        {
            DeviceDelayInfoParameter p = source as DeviceDelayInfoParameter;
            if (p != null)
            {
                m_delay = p.m_delay;
                m_retentionTime = p.m_retentionTime;
                m_used = p.m_used;
            }
        }

        /// <summary>
        /// The default is written as its identifier only, while the current value also carries the
        /// delay fields. The "R" format with the invariant culture lets the doubles read back
        /// exactly.
        /// </summary>
        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
            DeviceIdentifier id = isDefault ? DefaultValue : Value;
            writer.WriteElementString("DeviceType", id.DeviceType.ToString());
            writer.WriteElementString("OrdinalNumber", id.OrdinalNumber.ToString(CultureInfo.InvariantCulture));
            if (!isDefault)
            {
                writer.WriteElementString("Delay", m_delay.ToString("R", CultureInfo.InvariantCulture));
                writer.WriteElementString("RetentionTime", m_retentionTime.ToString("R", CultureInfo.InvariantCulture));
                writer.WriteElementString("Used", m_used ? "true" : "false");
            }
        }

        /// <summary>
        /// Child elements are read until the reader climbs back to the starting depth. Element
        /// names not listed in the switch are consumed and ignored.
        /// </summary>
        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            DeviceIdentifier id = isDefault ? DefaultValue : Value;
            // An empty element is consumed and leaves the identifier and fields unchanged.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            int depth = reader.Depth;
            reader.Read();
            while (!reader.EOF && reader.Depth > depth)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                    continue;
                }
                string name = reader.LocalName;
                // ReadElementContentAsString moves past the element's end, so the loop needs no
                // extra Read for elements.
                string text = reader.ReadElementContentAsString();
                switch (name)
                {
                    case "DeviceType":
                        // Enum.Parse, int.Parse and double.Parse throw on text they cannot parse,
                        // which aborts the read.
                        id.DeviceType = (DeviceType)Enum.Parse(typeof(DeviceType), text);
                        break;
                    case "OrdinalNumber":
                        id.OrdinalNumber = int.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "Delay":
                        m_delay = double.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "RetentionTime":
                        m_retentionTime = double.Parse(text, CultureInfo.InvariantCulture);
                        break;
                    case "Used":
                        // Only the exact text "true" sets the flag. "True" or "1" read as false.
                        m_used = text == "true";
                        break;
                }
            }
            // This Read consumes the end tag of the parameter element so the caller resumes after
            // it.
            reader.Read();
            if (isDefault)
            {
                DefaultValue = id;
            }
            else
            {
                m_value = id;
            }
        }
    }

    /// <summary>The delays of the devices of the analyses (one parameter per device, keyed "MS1", "DAD1"...).</summary>
    public interface IPSetDeviceDelayInfo : IParameterSet
    {
        /// <summary>Adds a device (unused, no delay) unless it is there.</summary>
        void Add(DeviceType deviceType, int ordinalNumber);

        /// <summary>Adds the devices of the files that are missing; true when one was added.</summary>
        bool AddMissingDevices(IBDAFileInformation[] files);

        /// <summary>
        /// Sets each used device's delay from the reference peak's retention times: the delay
        /// of a device is its time minus the earliest time of the used devices.
        /// </summary>
        void CalculateDeviceDelay();

        /// <summary>Delay (minutes) of a device; 0 when it is unknown or unused.</summary>
        double GetDelay(DeviceType deviceType, int ordinalNumber);
    }

    /// <summary>The delays of the devices.</summary>
    [Serializable]
    public class PSetDeviceDelayInfo : ParameterSet, IPSetDeviceDelayInfo
    {
        public PSetDeviceDelayInfo()
        {
        }

        /// <summary>The delays of one device (its delay used).</summary>
        public PSetDeviceDelayInfo(DeviceType deviceType, int ordinalNumber, double delay)
        {
            // The device is added only if its key is absent, and then its delay is set and marked
            // as used.
            Add(deviceType, ordinalNumber);
            IDeviceDelayInfoParameter p = GetParameter(KeyOf(deviceType, ordinalNumber)) as IDeviceDelayInfoParameter;
            if (p != null)
            {
                p.Delay = delay;
                p.Used = true;
            }
        }

        public PSetDeviceDelayInfo(PSetDeviceDelayInfo source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetDeviceDelayInfo(this);
        }

        /// <summary>The key of a device: "MS1" for the first MS device, else its short name and number ("DAD1").</summary>
        public static string KeyOf(DeviceType deviceType, int ordinalNumber)
        {
            // Examples: DiodeArrayDetector with ordinal 1 gives "DAD1", TimeOfFlight with ordinal
            // 2 gives "MS2", and an unlisted non-MS type uses its enum name. All MS types share
            // the "MS" prefix, so two MS types with the same ordinal get one key.
            string name;
            switch (deviceType)
            {
                case DeviceType.DiodeArrayDetector:
                    name = "DAD";
                    break;
                case DeviceType.MultiWavelengthDetector:
                    name = "MWD";
                    break;
                case DeviceType.VariableWavelengthDetector:
                    name = "VWD";
                    break;
                case DeviceType.FluorescenceDetector:
                    name = "FLD";
                    break;
                case DeviceType.ADC:
                    name = "ADC";
                    break;
                default:
                    name = IsMSDevice(deviceType) ? "MS" : deviceType.ToString();
                    break;
            }
            return name + ordinalNumber.ToString(CultureInfo.InvariantCulture);
        }

        private static bool IsMSDevice(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Mass:
                case DeviceType.Quadrupole:
                case DeviceType.TimeOfFlight:
                case DeviceType.QuadrupoleTimeOfFlight:
                case DeviceType.TandemQuadrupole:
                case DeviceType.IonTrap:
                case DeviceType.QToFMs:
                case DeviceType.ESTof:
                case DeviceType.QqqScan:
                case DeviceType.QqqMsHrRaw:
                case DeviceType.ICR:
                case DeviceType.MAGNETIC_SECTOR:
                case DeviceType.Dq:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// An existing key is kept, so a second device mapping to the same key adds nothing. The
        /// display name is the key itself.
        /// </summary>
        public void Add(DeviceType deviceType, int ordinalNumber)
        {
            string key = KeyOf(deviceType, ordinalNumber);
            if (GetParameter(key) == null)
            {
                DeviceDelayInfoParameter p = new DeviceDelayInfoParameter(deviceType, ordinalNumber);
                p.DisplayName = key;
                AddParameter(key, p);
            }
        }

        /// <summary>Removes a device.</summary>
        public void Remove(DeviceType deviceType, int ordinalNumber)
        {
            RemoveParameter(KeyOf(deviceType, ordinalNumber));
        }

        /// <summary>
        /// A null array returns false and null entries are skipped. Each row of a file's BDA device
        /// table supplies a type and an ordinal number.
        /// </summary>
        public bool AddMissingDevices(IBDAFileInformation[] files)
        {
            bool added = false;
            if (files == null)
            {
                return false;
            }
            foreach (IBDAFileInformation file in files)
            {
                if (file == null)
                {
                    continue;
                }
                foreach (System.Data.DataRow row in file.GetDeviceTable(StoredDataType.BDAData).Rows)
                {
                    DeviceType deviceType = (DeviceType)row["Type"];
                    int ordinal = Convert.ToInt32(row["OrdinalNumber"], CultureInfo.InvariantCulture);
                    // The existence check comes before Add so that the flag reports only devices
                    // that were actually new.
                    if (GetParameter(KeyOf(deviceType, ordinal)) == null)
                    {
                        Add(deviceType, ordinal);
                        added = true;
                    }
                }
            }
            return added;
        }

        /// <summary>
        /// Members of the set that are not DeviceDelayInfoParameter are skipped.
        /// </summary>
        private List<DeviceDelayInfoParameter> Devices()
        {
            List<DeviceDelayInfoParameter> devices = new List<DeviceDelayInfoParameter>();
            foreach (object p in this)
            {
                DeviceDelayInfoParameter device = p as DeviceDelayInfoParameter;
                if (device != null)
                {
                    devices.Add(device);
                }
            }
            return devices;
        }

        /// <summary>
        /// Example: used devices MS1 at 2.10 and DAD1 at 2.00 give an earliest time of 2.00, so MS1
        /// gets 0.10 and DAD1 gets 0. If no device is used, the earliest time stays at MaxValue but
        /// is never read, and every delay becomes 0.
        /// </summary>
        public void CalculateDeviceDelay()
        {
            List<DeviceDelayInfoParameter> devices = Devices();
            double earliest = double.MaxValue;
            foreach (DeviceDelayInfoParameter device in devices)
            {
                if (device.Used)
                {
                    earliest = Math.Min(earliest, device.RetentionTime);
                }
            }
            foreach (DeviceDelayInfoParameter device in devices)
            {
                // Unused devices get 0. Used devices get a delay that is never negative, because
                // the earliest time is their minimum.
                device.Delay = device.Used ? device.RetentionTime - earliest : 0.0;
            }
        }

        public double GetDelay(DeviceType deviceType, int ordinalNumber)
        {
            IDeviceDelayInfoParameter p = GetParameter(KeyOf(deviceType, ordinalNumber)) as IDeviceDelayInfoParameter;
            // An unknown key and an unused device both yield 0, so callers cannot tell them apart
            // by this value.
            return p != null && p.Used ? p.Delay : 0.0;
        }

        /// <summary>Parameters of devices read from a method are made here.</summary>
        protected override IParameter NewParameterForID(string internalID)
        {
            // The ID is ignored. The placeholder identifier is replaced when ReadValueXml reads
            // the stored device type and ordinal number.
            return new DeviceDelayInfoParameter(DeviceType.Unknown, 0);
        }

        public override bool Validate()
        {
            bool valid = true;
            foreach (DeviceDelayInfoParameter device in Devices())
            {
                // The non-short-circuit &= runs every device's Validate, so each one sets its own
                // state and message even after an earlier failure.
                valid &= device.Validate();
            }
            IsValid = valid;
            return valid;
        }
    }
}
