using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How many digits a value is shown with, and how they are counted.</summary>
    public interface IPrecisionInfo
    {
        DisplayPrecisionType PrecisionType { get; set; }

        int Digits { get; set; }
    }

    /// <summary>A value's kind, unit and display precision.</summary>
    public interface IUnitsAndPrecision
    {
        DataValueType DataValueType { get; set; }

        DataUnit DataUnit { get; set; }

        DisplayPrecisionType PrecisionType { get; set; }

        int PrecisionDigits { get; set; }

        /// <summary>Copies kind, unit and precision from another.</summary>
        void CopyFrom(IUnitsAndPrecision source);
    }

    /// <summary>Display precision: a count of digits and how they are counted.</summary>
    [Serializable]
    public class PrecisionInfo : IPrecisionInfo
    {
        private DisplayPrecisionType m_precisionType;
        private int m_digits;

        public PrecisionInfo()
        {
        }

        public PrecisionInfo(DisplayPrecisionType precisionType, int digits)
        {
            m_precisionType = precisionType;
            m_digits = digits;
        }

        public DisplayPrecisionType PrecisionType
        {
            get { return m_precisionType; }
            set { m_precisionType = value; }
        }

        public int Digits
        {
            get { return m_digits; }
            set { m_digits = value; }
        }

        /// <summary>Formats a number with this precision.</summary>
        public string Format(double value)
        {
            return UnitsAndPrecision.Format(value, m_precisionType, m_digits);
        }
    }

    /// <summary>A value's kind, unit and display precision (the common implementation).</summary>
    [Serializable]
    public class UnitsAndPrecision : IUnitsAndPrecision
    {
        private DataValueType m_dataValueType;
        private DataUnit m_dataUnit;
        private DisplayPrecisionType m_precisionType;
        private int m_digits;

        public UnitsAndPrecision()
        {
        }

        public UnitsAndPrecision(DataValueType dataValueType, DataUnit dataUnit)
            : this(dataValueType, dataUnit, DisplayPrecisionType.None, 0)
        {
        }

        public UnitsAndPrecision(DataValueType dataValueType, DataUnit dataUnit, DisplayPrecisionType precisionType, int digits)
        {
            m_dataValueType = dataValueType;
            m_dataUnit = dataUnit;
            m_precisionType = precisionType;
            m_digits = digits;
        }

        public UnitsAndPrecision(IUnitsAndPrecision source)
        {
            CopyFrom(source);
        }

        public DataValueType DataValueType
        {
            get { return m_dataValueType; }
            set { m_dataValueType = value; }
        }

        public DataUnit DataUnit
        {
            get { return m_dataUnit; }
            set { m_dataUnit = value; }
        }

        public DisplayPrecisionType PrecisionType
        {
            get { return m_precisionType; }
            set { m_precisionType = value; }
        }

        public DisplayPrecisionType DisplayPrecisionType
        {
            get { return m_precisionType; }
            set { m_precisionType = value; }
        }

        public int PrecisionDigits
        {
            get { return m_digits; }
            set { m_digits = value; }
        }

        public int Digits
        {
            get { return m_digits; }
            set { m_digits = value; }
        }

        /// <summary>The display precision as an object of its own.</summary>
        public IPrecisionInfo PrecisionInfo
        {
            get { return new PrecisionInfo(m_precisionType, m_digits); }
            set
            {
                if (value != null)
                {
                    m_precisionType = value.PrecisionType;
                    m_digits = value.Digits;
                }
            }
        }

        public void CopyFrom(IUnitsAndPrecision source)
        {
            if (source == null)
            {
                return;
            }
            m_dataValueType = source.DataValueType;
            m_dataUnit = source.DataUnit;
            m_precisionType = source.PrecisionType;
            m_digits = source.PrecisionDigits;
        }

        /// <summary>Formats a value with this precision.</summary>
        public string Format(double value)
        {
            return Format(value, m_precisionType, m_digits, m_dataValueType, m_dataUnit);
        }

        /// <summary>
        /// Formats a number: a fixed count of decimals, of significant digits, or (automatic) the
        /// precision the program's precision library keeps for the value's kind and unit.
        /// </summary>
        public static string Format(double value, DisplayPrecisionType precisionType, int digits)
        {
            return Format(value, precisionType, digits, DataValueType.None, DataUnit.None);
        }

        internal static string Format(double value, DisplayPrecisionType precisionType, int digits, DataValueType dvType, DataUnit unit)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return value.ToString(CultureInfo.CurrentCulture);
            }
            switch (precisionType)
            {
                case DisplayPrecisionType.DecimalPlaces:
                    return value.ToString("F" + Math.Max(0, digits).ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
                case DisplayPrecisionType.SignificantDigits:
                    return BaseUtilities.FormatDouble(value, DisplayPrecisionType.SignificantDigits, digits);
                case DisplayPrecisionType.Auto:
                    IPrecisionInfo library = PrecisionLibrary.GetPrecision(dvType, unit);
                    if (library.PrecisionType != DisplayPrecisionType.Auto && library.PrecisionType != DisplayPrecisionType.None)
                    {
                        return Format(value, library.PrecisionType, library.Digits);
                    }
                    return value.ToString("G", CultureInfo.CurrentCulture);
                default:
                    return value.ToString("G", CultureInfo.CurrentCulture);
            }
        }
    }

    /// <summary>
    /// Converts values between units (time units through the data's scan table, for example).
    /// Convert maps exactly; Interpolate maps between the table's points.
    /// </summary>
    public interface IUnitsConverter
    {
        /// <summary>The delay (minutes) the converter's times are shifted by.</summary>
        double DelayTime { get; }

        void Convert(DataUnit currentUnit, DataUnit newUnit, RangeCollection theCollection);

        void Convert(DataUnit currentUnit, DataUnit newUnit, IRange theRange);

        void Convert(DataUnit oldUnit, DataUnit newUnit, long[] values);

        long Convert(DataUnit oldUnit, DataUnit newUnit, long value);

        void Convert(DataUnit oldUnit, DataUnit newUnit, int[] values);

        int Convert(DataUnit oldUnit, DataUnit newUnit, int value);

        void Convert(DataUnit oldUnit, DataUnit newUnit, double[] values);

        double Convert(DataUnit oldUnit, DataUnit newUnit, double value);

        void Interpolate(DataUnit oldUnit, DataUnit newUnit, IRange rangeValue);

        void Interpolate(DataUnit oldUnit, DataUnit newUnit, double[] values);

        double Interpolate(DataUnit oldUnit, DataUnit newUnit, double value);
    }

    /// <summary>The unit each kind of value is given in.</summary>
    public interface IUnitDictionary : IEnumerable<KeyValuePair<DataValueType, DataUnit>>
    {
        DataUnit this[DataValueType dataValueType] { get; set; }

        bool ContainsKey(DataValueType dataValueType);

        void Add(DataValueType dataValueType, DataUnit dataUnit);

        int Count { get; }
    }

    /// <summary>The unit each kind of value is given in.</summary>
    [Serializable]
    public class UnitDictionary : IUnitDictionary, ICloneable
    {
        private Dictionary<DataValueType, DataUnit> m_units = new Dictionary<DataValueType, DataUnit>();

        public UnitDictionary()
        {
        }

        public UnitDictionary(IUnitDictionary source)
        {
            foreach (KeyValuePair<DataValueType, DataUnit> pair in source)
            {
                m_units[pair.Key] = pair.Value;
            }
        }

        /// <summary>The unit of a kind of value; <see cref="DataUnit.None"/> when none is kept.</summary>
        public DataUnit this[DataValueType dataValueType]
        {
            get
            {
                DataUnit unit;
                return m_units.TryGetValue(dataValueType, out unit) ? unit : DataUnit.None;
            }
            set { m_units[dataValueType] = value; }
        }

        public bool ContainsKey(DataValueType dataValueType)
        {
            return m_units.ContainsKey(dataValueType);
        }

        public void Add(DataValueType dataValueType, DataUnit dataUnit)
        {
            m_units[dataValueType] = dataUnit;
        }

        public bool Remove(DataValueType dataValueType)
        {
            return m_units.Remove(dataValueType);
        }

        public int Count
        {
            get { return m_units.Count; }
        }

        public ICollection<DataValueType> Keys
        {
            get { return m_units.Keys; }
        }

        public object Clone()
        {
            return new UnitDictionary(this);
        }

        /// <summary>The units as they stand when the enumeration starts: a kind's unit may be set while enumerating (a unit conversion does so).</summary>
        public IEnumerator<KeyValuePair<DataValueType, DataUnit>> GetEnumerator()
        {
            return new List<KeyValuePair<DataValueType, DataUnit>>(m_units).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The display precision the program uses for each kind of value and unit. A user's change is
    /// kept here and dated, so that a display can tell whether precision changed since it
    /// last looked (<see cref="LastChange"/>).
    /// </summary>
    public static class PrecisionLibrary
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, PrecisionInfo> s_precision = new Dictionary<string, PrecisionInfo>();
        private static readonly Dictionary<string, DateTime> s_changes = new Dictionary<string, DateTime>();
        private static DateTime s_lastChangeOfAny = DateTime.MinValue;

        private static string Key(DataValueType dvType, DataUnit unit)
        {
            return ((int)dvType).ToString(CultureInfo.InvariantCulture) + "/" + ((int)unit).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The precision kept for a kind of value in a unit (a default for the kind when none is kept).</summary>
        public static IPrecisionInfo GetPrecision(DataValueType dvType, DataUnit unit)
        {
            lock (s_lock)
            {
                PrecisionInfo info;
                if (s_precision.TryGetValue(Key(dvType, unit), out info))
                {
                    return new PrecisionInfo(info.PrecisionType, info.Digits);
                }
            }
            return new PrecisionInfo(DisplayPrecisionType.DecimalPlaces, DefaultDigits(dvType, unit));
        }

        /// <summary>The count of digits kept for a kind of value in a unit.</summary>
        public static int GetPrecisionDigits(DataValueType dvType, DataUnit unit)
        {
            return GetPrecision(dvType, unit).Digits;
        }

        /// <summary>Keeps a precision for a kind of value in a unit.</summary>
        public static void SetPrecision(DataValueType dvType, DataUnit unit, IPrecisionInfo precision)
        {
            lock (s_lock)
            {
                string key = Key(dvType, unit);
                s_precision[key] = new PrecisionInfo(precision.PrecisionType, precision.Digits);
                s_lastChangeOfAny = DateTime.Now;
                s_changes[key] = s_lastChangeOfAny;
            }
        }

        /// <summary>When the precision of a kind of value in a unit last changed (<see cref="DateTime.MinValue"/>: never).</summary>
        public static DateTime LastChange(DataValueType dvType, DataUnit unit)
        {
            lock (s_lock)
            {
                DateTime change;
                return s_changes.TryGetValue(Key(dvType, unit), out change) ? change : DateTime.MinValue;
            }
        }

        /// <summary>When any precision last changed (<see cref="DateTime.MinValue"/>: never).</summary>
        public static DateTime LastChangeOfAny
        {
            get
            {
                lock (s_lock)
                {
                    return s_lastChangeOfAny;
                }
            }
        }

        /// <summary>Formats a value with the precision kept for its kind and unit.</summary>
        public static string Format(double value, DataValueType dvType, DataUnit unit)
        {
            IPrecisionInfo info = GetPrecision(dvType, unit);
            return UnitsAndPrecision.Format(value, info.PrecisionType, info.Digits);
        }

        private static int DefaultDigits(DataValueType dvType, DataUnit unit)
        {
            switch (unit)
            {
                case DataUnit.mDa:
                case DataUnit.PartsPerMillion:
                    return 2;
                case DataUnit.Seconds:
                    return 2;
                case DataUnit.Minutes:
                    return 3;
                case DataUnit.Percent:
                    return 2;
            }
            switch (dvType)
            {
                case DataValueType.Mass:
                case DataValueType.Mz:
                case DataValueType.MassDelta:
                    return 4;
                case DataValueType.RetentionTime:
                case DataValueType.RetentionTimeDifference:
                    return 3;
                case DataValueType.Long:
                case DataValueType.Intensity:
                case DataValueType.PeakArea:
                    return 0;
            }
            return 2;
        }
    }
}
