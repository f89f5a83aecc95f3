/*
 * Maps each pair of value kind and unit to a display precision stored as two parameters: a digit
 * count under Key(kind, unit), and a counting method under the same key with "Type" appended. The
 * constructor seeds five pairs. GetPrecisionInfo reads a pair and falls back to the program-wide
 * precision library when the set lacks it, while SetPrecisionInfo adds a missing pair before
 * writing. NewParameterForID lets a set read from a file recreate pairs the constructor did not
 * seed. The typed properties read the seeded pairs by their keys.
 */
using System;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The display precision the program uses for each kind of value and unit.</summary>
    public interface IPSetPrecision : IParameterSet
    {
        /// <summary>The precision of a kind of value in a unit (the program's default when the set holds none).</summary>
        IPrecisionInfo GetPrecisionInfo(DataValueType dvType, DataUnit unit);

        /// <summary>Keeps a precision for a kind of value in a unit.</summary>
        void SetPrecisionInfo(DataValueType dvType, DataUnit unit, IPrecisionInfo precisionInfo);

        new IPSetPrecision Clone();
    }

    /// <summary>
    /// The display precision the program uses for each kind of value and unit: a count of digits
    /// under <see cref="Key"/>(kind, unit), and the way they are counted under that key with
    /// "Type" appended.
    /// </summary>
    [Serializable]
    public class PSetPrecision : ParameterSet, IPSetPrecision
    {
        /// <summary>
        /// Keys of the five seeded digit counts; each key with "Type" appended is the key of its
        /// counting method.
        /// </summary>
        public static readonly string KeyXChromMinutesDigits = Key(DataValueType.RetentionTime, DataUnit.Minutes);
        public static readonly string KeyXChromSecondsDigits = Key(DataValueType.RetentionTime, DataUnit.Seconds);
        public static readonly string KeyXChromScanNumberDigits = Key(DataValueType.RetentionTime, DataUnit.ScanNumber);
        public static readonly string KeyXMsMzDigits = Key(DataValueType.Mz, DataUnit.Mz);
        public static readonly string KeyXMsMassDigits = Key(DataValueType.Mass, DataUnit.Default);

        private const string TypeSuffix = "Type";

        /// <summary>
        /// Seeds the defaults, e.g. retention time in minutes with 3 digits and scan numbers with
        /// 0, all counted as decimal places.
        /// </summary>
        public PSetPrecision()
        {
            Put(DataValueType.RetentionTime, DataUnit.Minutes, 3, "Retention time (min) digits");
            Put(DataValueType.RetentionTime, DataUnit.Seconds, 2, "Retention time (sec) digits");
            Put(DataValueType.RetentionTime, DataUnit.ScanNumber, 0, "Scan number digits");
            Put(DataValueType.Mz, DataUnit.Mz, 4, "m/z digits");
            Put(DataValueType.Mass, DataUnit.Default, 4, "Mass digits");
        }

        public PSetPrecision(PSetPrecision source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetPrecision(this);
        }

        public new IPSetPrecision Clone()
        {
            return (IPSetPrecision)MakeClone();
        }

        /// <summary>The key of the digits of a kind of value in a unit.</summary>
        public static string Key(DataValueType dvType, DataUnit unit)
        {
            // Uses the enums' numbers in invariant culture, so the key is the same under any user
            // culture: a kind numbered 3 with a unit numbered 5 gives "Precision_3_5", and its
            // counting method is stored under "Precision_3_5Type".
            return "Precision_" + ((int)dvType).ToString(CultureInfo.InvariantCulture) + "_" + ((int)unit).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Adds or replaces both parameters of a pair. The digit count has equal value and default
        /// and is limited to 0 through 10 inclusive; the method starts as decimal places; both
        /// carry the same display name.
        /// </summary>
        private void Put(DataValueType dvType, DataUnit unit, long digits, string name)
        {
            LongParameter digitsParameter = new LongParameter(digits, digits, DataValueType.Long, DataUnit.Dimensionless);
            digitsParameter.SetLimits(new LongParameterLimit(0, 10, LimitType.Inclusive, LimitType.Inclusive));
            digitsParameter.DisplayName = name;
            SetParameter(Key(dvType, unit), digitsParameter);
            EnumParameter<DisplayPrecisionType> typeParameter = new EnumParameter<DisplayPrecisionType>(DisplayPrecisionType.DecimalPlaces);
            typeParameter.DisplayName = name;
            SetParameter(Key(dvType, unit) + TypeSuffix, typeParameter);
        }

        /// <summary>
        /// Returns a new PrecisionInfo built from the stored pair. With no digit count stored, the
        /// library's precision for the kind and unit is returned; with a count but no method,
        /// decimal places are assumed.
        /// </summary>
        public IPrecisionInfo GetPrecisionInfo(DataValueType dvType, DataUnit unit)
        {
            string key = Key(dvType, unit);
            LongParameter digits = GetParameter(key) as LongParameter;
            if (digits == null)
            {
                return PrecisionLibrary.GetPrecision(dvType, unit);
            }
            EnumParameter<DisplayPrecisionType> type = GetParameter(key + TypeSuffix) as EnumParameter<DisplayPrecisionType>;
            // The long digit count is narrowed to int; Put limits counts to 0 through 10.
            return new PrecisionInfo(type == null ? DisplayPrecisionType.DecimalPlaces : type.Value, (int)digits.Value);
        }

        /// <summary>
        /// On first use, creates the pair with a name built from the enum names, e.g. "Mz (Mz)
        /// digits", then writes the digits and the method; for an existing pair, only the two
        /// values are overwritten.
        /// </summary>
        public void SetPrecisionInfo(DataValueType dvType, DataUnit unit, IPrecisionInfo precisionInfo)
        {
            string key = Key(dvType, unit);
            if (!ContainsKey(key))
            {
                Put(dvType, unit, precisionInfo.Digits, dvType + " (" + unit + ") digits");
            }
            ((LongParameter)GetParameter(key)).Value = precisionInfo.Digits;
            ((EnumParameter<DisplayPrecisionType>)GetParameter(key + TypeSuffix)).Value = precisionInfo.PrecisionType;
        }

        /// <summary>Precision sets read from a file keep the kinds and units the file holds.</summary>
        protected override IParameter NewParameterForID(string internalID)
        {
            // The suffix test must come first: "Precision_3_5Type" also starts with "Precision_"
            // and would otherwise get a digit parameter. IDs that match neither test yield null.
            if (internalID.EndsWith(TypeSuffix, StringComparison.Ordinal))
            {
                return new EnumParameter<DisplayPrecisionType>(DisplayPrecisionType.DecimalPlaces);
            }
            return internalID.StartsWith("Precision_", StringComparison.Ordinal) ? new LongParameter() : null;
        }

        /// <summary>
        /// These helpers cast the parameter under a key; the properties pass only the five seeded
        /// keys, so the casts hold for a set built by the constructor.
        /// </summary>
        private long Digits(string key)
        {
            return ((LongParameter)this[key]).Value;
        }

        private void SetDigits(string key, long value)
        {
            ((LongParameter)this[key]).Value = value;
        }

        private DisplayPrecisionType PrecisionType(string key)
        {
            return ((EnumParameter<DisplayPrecisionType>)this[key + TypeSuffix]).Value;
        }

        private void SetPrecisionType(string key, DisplayPrecisionType value)
        {
            ((EnumParameter<DisplayPrecisionType>)this[key + TypeSuffix]).Value = value;
        }

        public long XChromMinutesPrecisionDigits
        {
            get { return Digits(KeyXChromMinutesDigits); }
            set { SetDigits(KeyXChromMinutesDigits, value); }
        }

        public DisplayPrecisionType XChromMinutesPrecisionType
        {
            get { return PrecisionType(KeyXChromMinutesDigits); }
            set { SetPrecisionType(KeyXChromMinutesDigits, value); }
        }

        public long XChromSecondsPrecisionDigits
        {
            get { return Digits(KeyXChromSecondsDigits); }
            set { SetDigits(KeyXChromSecondsDigits, value); }
        }

        public DisplayPrecisionType XChromSecondsPrecisionType
        {
            get { return PrecisionType(KeyXChromSecondsDigits); }
            set { SetPrecisionType(KeyXChromSecondsDigits, value); }
        }

        public long XChromScanNumbersPrecisionDigits
        {
            get { return Digits(KeyXChromScanNumberDigits); }
            set { SetDigits(KeyXChromScanNumberDigits, value); }
        }

        public DisplayPrecisionType XChromScanNumbersPrecisionType
        {
            get { return PrecisionType(KeyXChromScanNumberDigits); }
            set { SetPrecisionType(KeyXChromScanNumberDigits, value); }
        }

        /// <summary>
        /// The m/z and mass pairs expose only their digit count here; their counting method is
        /// reached through GetPrecisionInfo and SetPrecisionInfo.
        /// </summary>
        public long XMsMzPrecisionDigits
        {
            get { return Digits(KeyXMsMzDigits); }
            set { SetDigits(KeyXMsMzDigits, value); }
        }

        public long XMsMassPrecisionDigits
        {
            get { return Digits(KeyXMsMassDigits); }
            set { SetDigits(KeyXMsMassDigits, value); }
        }
    }
}
