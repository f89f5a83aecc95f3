using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Makes the parameters of the parameter sets the panels edit (value, default, display name,
    /// limits) and reads and writes their values by key.
    /// </summary>
    internal static class PSetParameters
    {
        /// <summary>
        /// Stores the parameter under the key with its display name: the resource text
        /// "SetClass_Key" when there is one, else the English name.
        /// </summary>
        public static void Put(ParameterSet pset, string key, IParameter parameter, string englishName)
        {
            string name = BaseUtilities.GetResourceString(pset.GetType().Name + "_" + key, true);
            parameter.DisplayName = string.IsNullOrEmpty(name) ? englishName : name;
            pset.SetParameter(key, parameter);
        }

        public static BoolParameter Bool(bool value)
        {
            return new BoolParameter(value, value);
        }

        public static StringParameter Str(string value)
        {
            return new StringParameter(value, value);
        }

        public static EnumParameter<T> Enum<T>(T value) where T : struct
        {
            return new EnumParameter<T>(value, value);
        }

        /// <summary>A whole number between the limits (inclusive).</summary>
        public static LongParameter Long(long value, long minimum, long maximum)
        {
            LongParameter parameter = new LongParameter(value, value, DataValueType.Long, DataUnit.Dimensionless);
            parameter.SetLimits(new LongParameterLimit(minimum, maximum, LimitType.Inclusive, LimitType.Inclusive));
            return parameter;
        }

        /// <summary>A whole number of at least the minimum.</summary>
        public static LongParameter LongAtLeast(long value, long minimum)
        {
            LongParameter parameter = new LongParameter(value, value, DataValueType.Long, DataUnit.Dimensionless);
            parameter.SetLimits(new LongParameterLimit(minimum, 0, LimitType.Inclusive, LimitType.None));
            return parameter;
        }

        /// <summary>A number between the limits (inclusive), shown with the given decimal places.</summary>
        public static DoubleParameter Double(double value, DataValueType valueType, DataUnit unit, int digits, double minimum, double maximum)
        {
            return Double(value, valueType, unit, digits, minimum, LimitType.Inclusive, maximum, LimitType.Inclusive);
        }

        /// <summary>A number of at least (or, with <see cref="LimitType.Exclusive"/>, above) the minimum.</summary>
        public static DoubleParameter DoubleAbove(double value, DataValueType valueType, DataUnit unit, int digits, double minimum, LimitType minimumType)
        {
            return Double(value, valueType, unit, digits, minimum, minimumType, 0, LimitType.None);
        }

        public static DoubleParameter Double(double value, DataValueType valueType, DataUnit unit, int digits, double minimum, LimitType minimumType, double maximum, LimitType maximumType)
        {
            DoubleParameter parameter = new DoubleParameter(value, value, valueType, unit, DisplayPrecisionType.DecimalPlaces, digits);
            parameter.SetLimits(new DoubleParameterLimit(minimum, maximum, minimumType, maximumType));
            return parameter;
        }

        /// <summary>A range of values of a type and unit, at least the minimum.</summary>
        public static RangeParameter Range(double start, double end, DataValueType valueType, DataUnit unit, int digits, double minimum)
        {
            RangeParameter parameter = new RangeParameter(MakeRange(start, end, valueType, unit, digits), MakeRange(start, end, valueType, unit, digits));
            parameter.SetLimits(new DoubleParameterLimit(minimum, 0, LimitType.Inclusive, LimitType.None));
            return parameter;
        }

        public static MinMaxRange MakeRange(double start, double end, DataValueType valueType, DataUnit unit, int digits)
        {
            MinMaxRange range = new MinMaxRange(start, end);
            range.DataValueType = valueType;
            range.DataUnit = unit;
            range.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            range.PrecisionDigits = digits;
            return range;
        }

        /// <summary>A list of ranges of a type and unit.</summary>
        public static RangeCollectionParameter Ranges(DataValueType valueType, DataUnit unit, int digits)
        {
            RangeCollection value = new RangeCollection();
            value.DataValueType = valueType;
            value.DataUnit = unit;
            value.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            value.PrecisionDigits = digits;
            RangeCollection defaultValue = new RangeCollection();
            defaultValue.DataValueType = valueType;
            defaultValue.DataUnit = unit;
            defaultValue.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            defaultValue.PrecisionDigits = digits;
            return new RangeCollectionParameter(value, defaultValue);
        }

        /// <summary>The value of the parameter stored under the key.</summary>
        public static T Get<T>(IParameterSet pset, string key)
        {
            return ((IValueParameter<T>)pset[key]).Value;
        }

        /// <summary>Sets the value of the parameter stored under the key.</summary>
        public static void Set<T>(IParameterSet pset, string key, T value)
        {
            ((IValueParameter<T>)pset[key]).Value = value;
        }

        /// <summary>
        /// Marks the parameter invalid with a message when the condition fails; returns the condition.
        /// </summary>
        public static bool Check(IParameterSet pset, string key, bool condition, string message)
        {
            if (!condition)
            {
                IParameter parameter = pset[key];
                parameter.IsValid = false;
                parameter.ValidationMessage = message;
                pset.ValidationMessage = string.IsNullOrEmpty(pset.ValidationMessage) ? message : pset.ValidationMessage + Environment.NewLine + message;
            }
            return condition;
        }
    }
}
