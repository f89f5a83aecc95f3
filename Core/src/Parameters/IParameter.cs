using System;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// An element that writes itself as XML and reads itself back.
    /// </summary>
    public interface ICollectionElement
    {
        /// <summary>Reads the element from XML; the reader starts on or before its element.</summary>
        void ReadXml(XmlReader reader);

        /// <summary>Writes the element as XML.</summary>
        void WriteXml(XmlWriter writer);
    }

    /// <summary>Tells which parameter (or parameter set) changed its value.</summary>
    [Serializable]
    public class ValueChangeEventArgs : EventArgs
    {
        private readonly string m_usageKey;

        public ValueChangeEventArgs(string usageKey)
        {
            m_usageKey = usageKey;
        }

        /// <summary>Usage key of the parameter or parameter set that changed.</summary>
        public string UsageKey
        {
            get { return m_usageKey; }
        }
    }

    /// <summary>Receives a parameter's value changes.</summary>
    public delegate void ValueChangeEventHandler(object sender, ValueChangeEventArgs args);

    /// <summary>Tells which parameters of a parameter set changed.</summary>
    public class ParameterChangedEventArgs : EventArgs
    {
        private readonly string[] m_keys;

        public ParameterChangedEventArgs(string[] changedParameterUsageKeys)
        {
            m_keys = changedParameterUsageKeys ?? new string[0];
        }

        /// <summary>Keys of the parameters that changed.</summary>
        public string[] ChangedParameterUsageKeys
        {
            get { return m_keys; }
        }
    }

    /// <summary>Receives the changes of a parameter set's parameters.</summary>
    public delegate void ParameterChangedEventHandler(object sender, ParameterChangedEventArgs args);

    /// <summary>
    /// One setting: a value with its default, a display name, the key it is stored under
    /// (usage key), its validity and flags that tell the user interface how to show it.
    /// </summary>
    public interface IParameter : ICollectionElement, ICloneable
    {
        /// <summary>Key the parameter is stored under in its parameter set.</summary>
        string UsageKey { get; set; }

        /// <summary>Name shown to the user.</summary>
        string DisplayName { get; set; }

        /// <summary>Whether reports list the parameter.</summary>
        bool IsReportable { get; set; }

        /// <summary>Whether the parameter applies (a user interface disables it when not).</summary>
        bool Applicable { get; set; }

        /// <summary>Result of the last validation.</summary>
        bool IsValid { get; set; }

        /// <summary>Why the last validation failed (empty when it passed).</summary>
        string ValidationMessage { get; set; }

        /// <summary>Whether the value follows a change of the program's units.</summary>
        ConversionSupport ConversionSupport { get; set; }

        /// <summary>Checks the value; sets <see cref="IsValid"/> and <see cref="ValidationMessage"/>.</summary>
        bool Validate();

        /// <summary>Sets the value back to the default value.</summary>
        void SetToDefault();

        /// <summary>True when the value equals the other parameter's value.</summary>
        bool Equals(IParameter other);

        /// <summary>Text that tells the allowed values (for messages).</summary>
        string LimitString(bool includeUnits);

        /// <summary>The value as text, formatted for display.</summary>
        string ValueString { get; }

        /// <summary>The value as text with its unit.</summary>
        string ExtendedValueString { get; }

        /// <summary>The value as an object.</summary>
        object CurrentValue { get; set; }

        /// <summary>Takes the value, default, key, name and flags of another parameter of the same kind, and raises the change event.</summary>
        void CopyFrom(IParameter source);

        /// <summary>Raised when the value changes.</summary>
        event ValueChangeEventHandler ValueChangedEvent;
    }

    /// <summary>A parameter holding a value of type T and its default.</summary>
    public interface IValueParameter<T> : IParameter
    {
        T Value { get; set; }

        T DefaultValue { get; set; }
    }

    public interface IBoolParameter : IValueParameter<bool>
    {
    }

    public interface IStringParameter : IValueParameter<string>
    {
    }

    /// <summary>A number parameter: its value is checked against lower and upper limits.</summary>
    public interface ILongParameter : IValueParameter<long>, IUnitsAndPrecision
    {
        LongParameterLimit Limits { get; }

        LimitType MinimumLimitType { get; }

        LimitType MaximumLimitType { get; }

        void SetLimits(LongParameterLimit limits);
    }

    /// <summary>A number parameter: its value is checked against lower and upper limits.</summary>
    public interface IDoubleParameter : IValueParameter<double>, IUnitsAndPrecision
    {
        DoubleParameterLimit Limits { get; }

        LimitType MinimumLimitType { get; }

        LimitType MaximumLimitType { get; }

        void SetLimits(DoubleParameterLimit limits);
    }

    /// <summary>A parameter whose value is a member of the enum T, optionally one of a set of choices.</summary>
    public interface IEnumParameter<T> : IValueParameter<T>
    {
        /// <summary>The values offered (all members of T when not set).</summary>
        T[] ValueChoices { get; set; }

        /// <summary>When true, a value outside <see cref="ValueChoices"/> is invalid.</summary>
        bool RestrictValueToChoices { get; set; }
    }

    public interface IStringCollectionParameter : IValueParameter<ICoreList<string>>
    {
    }

    public interface IDoubleListParameter : IValueParameter<ICoreList<double>>, IUnitsAndPrecision
    {
        void SetLimits(DoubleParameterLimit limits);
    }

    /// <summary>A parameter holding a list of parameters (or parameter sets) of type T.</summary>
    public interface ICollectionParameter<T> : IValueParameter<ICoreList<T>>
        where T : IParameter
    {
    }

    public interface IRangeParameter : IValueParameter<IRange>
    {
        RangeParameterLimit Limits { get; }
    }

    public interface IRangeCollectionParameter : IValueParameter<RangeCollection>
    {
        void SetLimits(RangeCollectionParameterLimit limits);
    }
}
