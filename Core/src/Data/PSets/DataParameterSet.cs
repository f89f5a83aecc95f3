using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The common part of the data extraction and processing parameter sets: each parameter is
    /// stored under its key with a display name (the resource "&lt;Class&gt;_&lt;key&gt;", else the
    /// English name given), and read and written through its typed value.
    /// </summary>
    [Serializable]
    public abstract class DataParameterSet : ParameterSet
    {
        protected DataParameterSet()
        {
        }

        protected DataParameterSet(DataParameterSet source)
            : base(source)
        {
        }

        protected void Put(string key, IParameter parameter, string englishName)
        {
            string name = BaseUtilities.GetResourceString(GetType().Name + "_" + key, true);
            parameter.DisplayName = string.IsNullOrEmpty(name) ? englishName : name;
            SetParameter(key, parameter);
        }

        protected T Get<T>(string key)
        {
            return ((IValueParameter<T>)this[key]).Value;
        }

        protected void Set<T>(string key, T value)
        {
            ((IValueParameter<T>)this[key]).Value = value;
        }

        /// <summary>A number with its kind, unit and decimal places, not below minimum.</summary>
        protected static DoubleParameter Number(double value, DataValueType dvType, DataUnit unit, int digits, double minimum, LimitType minimumType)
        {
            DoubleParameter parameter = new DoubleParameter(value, value, dvType, unit, DisplayPrecisionType.DecimalPlaces, digits);
            parameter.SetLimits(new DoubleParameterLimit(minimum, 0, minimumType, LimitType.None));
            return parameter;
        }

        /// <summary>A number within [minimum, maximum].</summary>
        protected static DoubleParameter Number(double value, DataValueType dvType, DataUnit unit, int digits, double minimum, double maximum)
        {
            DoubleParameter parameter = new DoubleParameter(value, value, dvType, unit, DisplayPrecisionType.DecimalPlaces, digits);
            parameter.SetLimits(new DoubleParameterLimit(minimum, maximum, LimitType.Inclusive, LimitType.Inclusive));
            return parameter;
        }

        /// <summary>A whole number within [minimum, maximum].</summary>
        protected static LongParameter Whole(long value, long minimum, long maximum)
        {
            LongParameter parameter = new LongParameter(value, value, DataValueType.Long, DataUnit.Dimensionless);
            parameter.SetLimits(new LongParameterLimit(minimum, maximum, LimitType.Inclusive, LimitType.Inclusive));
            return parameter;
        }

        /// <summary>An (empty) range of a kind of value.</summary>
        protected static RangeParameter Range(DataValueType dvType, DataUnit unit, int digits)
        {
            return new RangeParameter(EmptyRange(dvType, unit, digits), EmptyRange(dvType, unit, digits));
        }

        /// <summary>An empty collection of ranges of a kind of value.</summary>
        protected static RangeCollectionParameter Ranges(DataValueType dvType, DataUnit unit, int digits)
        {
            return new RangeCollectionParameter(EmptyRanges(dvType, unit, digits), EmptyRanges(dvType, unit, digits));
        }

        protected static MinMaxRange EmptyRange(DataValueType dvType, DataUnit unit, int digits)
        {
            MinMaxRange range = new MinMaxRange();
            range.DataValueType = dvType;
            range.DataUnit = unit;
            range.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            range.PrecisionDigits = digits;
            return range;
        }

        protected static RangeCollection EmptyRanges(DataValueType dvType, DataUnit unit, int digits)
        {
            RangeCollection ranges = new RangeCollection();
            ranges.InitializeUnitsAndPrecision(unit, dvType, DisplayPrecisionType.DecimalPlaces, digits);
            return ranges;
        }
    }
}
