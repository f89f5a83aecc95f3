using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Describes the attributes a kind of result holds: each one's type, kind of value, category,
    /// texts, and whether it is a key, a label or a table column.
    /// </summary>
    public interface IResultAttributeDefinitions
    {
        string AbbreviatedName(ResultAttribute attribute);

        ResultAttribute AttributeFromDisplayName(string name);

        ResultAttribute AttributeFromAbbreviatedName(string name);

        string Category(ResultAttribute attribute);

        DataValueType DataValueType(ResultAttribute attribute);

        string Description(ResultAttribute attribute);

        string DisplayName(ResultAttribute attribute, StringCasing casing);

        bool IsSupported(ResultAttribute attribute);

        /// <summary>The definitions of the results nested below (null when none).</summary>
        IResultAttributeDefinitions NextLevel { get; }

        bool SuitableForObjectLabel(ResultAttribute attribute);

        bool SuitableForTable(ResultAttribute attribute);

        List<ResultAttribute> SupportedAttributes { get; }

        Type Type(ResultAttribute attribute);

        /// <summary>Name of the resources that hold the attribute's texts.</summary>
        string ResourceAssembly(ResultAttribute attribute, StringType stringType);
    }

    /// <summary>The values of a result's attributes.</summary>
    public interface IResultAttributes
    {
        void ClearAllValues();

        void ClearValues(ResultAttribute attribute);

        bool HasValue(ResultAttribute attribute);

        /// <summary>The value rounded to the display precision of its kind.</summary>
        object RoundedValue(ResultAttribute attribute);

        /// <summary>The unit and display precision of a kind of value.</summary>
        IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType);

        object Value(ResultAttribute attribute);

        /// <summary>The value as display text.</summary>
        string ValueString(ResultAttribute attribute);

        /// <summary>The attributes that have a value.</summary>
        List<ResultAttribute> ValuedAttributes { get; }
    }

    /// <summary>An object whose values follow a change of the program's units.</summary>
    public interface IConvertibleValueContainer
    {
        /// <summary>Converts the values to the units given; true when any value changed unit.</summary>
        bool ConvertUnits(IPSetUnits units, IUnitsConverter converter);

        /// <summary>Takes the current display precisions; true when any changed.</summary>
        bool UpdatePrecision();
    }

    /// <summary>The definition of one result attribute.</summary>
    [Serializable]
    public class ResultAttributeInfo
    {
        private Type m_type;
        private DataValueType m_dataValueType;
        private string m_category;
        private bool m_suitableForObjectLabel;
        private bool m_isAKey;
        private bool m_suitableForTable;
        private bool m_isComputed;
        private string m_configTag;

        public ResultAttributeInfo(Type type, DataValueType dataValueType, string category, bool suitableForObjectLabel, bool isAKey, bool suitableForTable)
        {
            m_type = type;
            m_dataValueType = dataValueType;
            m_category = category;
            m_suitableForObjectLabel = suitableForObjectLabel;
            m_isAKey = isAKey;
            m_suitableForTable = suitableForTable;
        }

        /// <summary>.NET type of the values.</summary>
        public Type Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public DataValueType DataValueType
        {
            get { return m_dataValueType; }
            set { m_dataValueType = value; }
        }

        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }

        public bool SuitableForObjectLabel
        {
            get { return m_suitableForObjectLabel; }
            set { m_suitableForObjectLabel = value; }
        }

        /// <summary>True for the key column of a table of such results.</summary>
        public bool IsAKey
        {
            get { return m_isAKey; }
            set { m_isAKey = value; }
        }

        public bool SuitableForTable
        {
            get { return m_suitableForTable; }
            set { m_suitableForTable = value; }
        }

        /// <summary>True when the value is computed by the owner instead of stored.</summary>
        public bool IsComputed
        {
            get { return m_isComputed; }
            set { m_isComputed = value; }
        }

        /// <summary>
        /// The feature configuration expression (keys joined by "&amp;", "!" for not) under which
        /// the attribute applies; null when it always applies.
        /// </summary>
        public string ConfigTag
        {
            get { return m_configTag; }
            set { m_configTag = value; }
        }

        public ResultAttributeInfo Clone()
        {
            return (ResultAttributeInfo)MemberwiseClone();
        }
    }

    /// <summary>
    /// The attribute definitions of a kind of result, in the order they were added. Texts of an
    /// attribute come from the resources under "ResultAttribute_&lt;name&gt;" (with "_Abbrev"
    /// and "_Desc" for the abbreviation and description); without one, the name split into words.
    /// </summary>
    [Serializable]
    public class AttributeDefinitions : IResultAttributeDefinitions
    {
        private readonly string m_category;
        private readonly Dictionary<ResultAttribute, ResultAttributeInfo> m_dictionary = new Dictionary<ResultAttribute, ResultAttributeInfo>();
        private IResultAttributeDefinitions m_nextLevel;

        /// <summary>Definitions whose attributes belong to a category (the default of each attribute's own).</summary>
        public AttributeDefinitions(string category)
        {
            m_category = category;
        }

        /// <summary>The definitions by attribute. Enumerating it gives the attributes in the order added.</summary>
        public Dictionary<ResultAttribute, ResultAttributeInfo> Dictionary
        {
            get { return m_dictionary; }
        }

        /// <summary>The definitions of the results nested below.</summary>
        public IResultAttributeDefinitions NextLevel
        {
            get { return m_nextLevel; }
            set { m_nextLevel = value; }
        }

        /// <summary>Adds (or replaces) the definition of an attribute of the definitions' category.</summary>
        public void Add(ResultAttribute attribute, Type type, DataValueType dataValueType = DataAnalysis.DataValueType.None,
                        bool suitableForObjectLabel = false, bool isTableKey = false, bool suitableForTable = true)
        {
            Add(attribute, m_category, type, dataValueType, suitableForObjectLabel, isTableKey, suitableForTable);
        }

        /// <summary>Adds (or replaces) the definition of an attribute of a category.</summary>
        public void Add(ResultAttribute attribute, string category, Type type, DataValueType dataValueType,
                        bool suitableForObjectLabel, bool isTableKey, bool suitableForTable)
        {
            m_dictionary[attribute] = new ResultAttributeInfo(type, dataValueType, category, suitableForObjectLabel, isTableKey, suitableForTable);
        }

        private ResultAttributeInfo Info(ResultAttribute attribute)
        {
            ResultAttributeInfo info;
            if (!m_dictionary.TryGetValue(attribute, out info))
            {
                throw new ArgumentException("Result attribute " + attribute + " is not supported by " + m_category + ".", "attribute");
            }
            return info;
        }

        /// <summary>Sets the feature configuration expression under which the attribute applies.</summary>
        public void SetConfigTag(ResultAttribute attribute, string configTag)
        {
            Info(attribute).ConfigTag = configTag;
        }

        public bool IsSupported(ResultAttribute attribute)
        {
            return m_dictionary.ContainsKey(attribute);
        }

        public List<ResultAttribute> SupportedAttributes
        {
            get { return new List<ResultAttribute>(m_dictionary.Keys); }
        }

        public Type Type(ResultAttribute attribute)
        {
            return Info(attribute).Type;
        }

        public DataValueType DataValueType(ResultAttribute attribute)
        {
            return Info(attribute).DataValueType;
        }

        public string Category(ResultAttribute attribute)
        {
            return Info(attribute).Category ?? m_category;
        }

        public bool SuitableForObjectLabel(ResultAttribute attribute)
        {
            return Info(attribute).SuitableForObjectLabel;
        }

        public bool SuitableForTable(ResultAttribute attribute)
        {
            return Info(attribute).SuitableForTable;
        }

        public string ResourceAssembly(ResultAttribute attribute, StringType stringType)
        {
            return Category(attribute);
        }

        public string DisplayName(ResultAttribute attribute, StringCasing casing)
        {
            return BaseUtilities.ApplyCasing(Text(attribute, string.Empty), casing);
        }

        public string AbbreviatedName(ResultAttribute attribute)
        {
            return Text(attribute, "_Abbrev");
        }

        public string Description(ResultAttribute attribute)
        {
            return Text(attribute, "_Desc");
        }

        public ResultAttribute AttributeFromDisplayName(string name)
        {
            foreach (ResultAttribute attribute in m_dictionary.Keys)
            {
                if (string.Equals(Text(attribute, string.Empty), name, StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(attribute.ToString(), name, StringComparison.OrdinalIgnoreCase))
                {
                    return attribute;
                }
            }
            return ResultAttribute.None;
        }

        public ResultAttribute AttributeFromAbbreviatedName(string name)
        {
            foreach (ResultAttribute attribute in m_dictionary.Keys)
            {
                if (string.Equals(Text(attribute, "_Abbrev"), name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return attribute;
                }
            }
            return AttributeFromDisplayName(name);
        }

        /// <summary>The attribute's text (of a kind given by the key suffix), else its name in words.</summary>
        internal static string Text(ResultAttribute attribute, string suffix)
        {
            string name = FirstName(attribute);
            string text = BaseUtilities.GetResourceString("ResultAttribute_" + name + suffix, true);
            if (string.IsNullOrEmpty(text) && suffix.Length > 0)
            {
                text = BaseUtilities.GetResourceString("ResultAttribute_" + name, true);
            }
            return string.IsNullOrEmpty(text) ? Words(name) : text;
        }

        private static Dictionary<ResultAttribute, string> s_firstNames;

        /// <summary>The first name the enum declares for the attribute (for a value with two names,
        /// Mono's ToString may print the other, all-capitals one).</summary>
        private static string FirstName(ResultAttribute attribute)
        {
            if (s_firstNames == null)
            {
                Dictionary<ResultAttribute, string> names = new Dictionary<ResultAttribute, string>();
                foreach (System.Reflection.FieldInfo field in typeof(ResultAttribute).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                {
                    ResultAttribute value = (ResultAttribute)field.GetValue(null);
                    if (!names.ContainsKey(value))
                    {
                        names.Add(value, field.Name);
                    }
                }
                s_firstNames = names;
            }
            string name;
            return s_firstNames.TryGetValue(attribute, out name) ? name : attribute.ToString();
        }

        /// <summary>"RetentionTime" or "Retention_Time" becomes "Retention Time".</summary>
        internal static string Words(string name)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (c == '_')
                {
                    if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
                    {
                        sb.Append(' ');
                    }
                    continue;
                }
                if (i > 0 && char.IsUpper(c) && char.IsLower(name[i - 1]) && sb.Length > 0 && sb[sb.Length - 1] != ' ')
                {
                    sb.Append(' ');
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    /// <summary>Whether the owner has a value for a computed attribute.</summary>
    public delegate bool ComputedHasValueDelegate(ResultAttribute attribute);

    /// <summary>The owner's value of a computed attribute.</summary>
    public delegate object ComputedResultAttributeValueDelegate(ResultAttribute attribute);

    /// <summary>The unit the owner's values of a kind are in.</summary>
    public delegate DataUnit CurrentUnitDelegate(DataValueType dvType);

    /// <summary>The owner's text of a yes/no attribute value.</summary>
    public delegate string BoolValueStringDelegate(ResultAttribute attribute, bool boolValue);

    /// <summary>Whether each attribute has a value.</summary>
    [Serializable]
    public class ResultAttributeBoolDictionary : Dictionary<ResultAttribute, bool>
    {
        public ResultAttributeBoolDictionary()
        {
        }

        public ResultAttributeBoolDictionary(IDictionary<ResultAttribute, bool> source)
            : base(source)
        {
        }

        protected ResultAttributeBoolDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The values of a result's attributes, checked against the result's attribute definitions.
    /// The definitions and the unit dictionary are the owner's (shared by all its results) and
    /// are not serialized: the owner sets them again after reading.
    /// </summary>
    [Serializable]
    public class ResultAttributeValueDictionary : IResultAttributes, ISerializable
    {
        private Dictionary<ResultAttribute, object> m_values = new Dictionary<ResultAttribute, object>();
        [NonSerialized]
        private AttributeDefinitions m_attrDefs;
        [NonSerialized]
        private UnitDictionary m_unitDict;
        private string m_owningClass = string.Empty;
        [NonSerialized]
        private ComputedHasValueDelegate m_computedHasValue;
        [NonSerialized]
        private ComputedResultAttributeValueDelegate m_computedValue;
        [NonSerialized]
        private CurrentUnitDelegate m_currentUnit;
        [NonSerialized]
        private BoolValueStringDelegate m_boolValueString;

        public ResultAttributeValueDictionary(AttributeDefinitions attrDefs)
            : this(attrDefs, new UnitDictionary())
        {
        }

        public ResultAttributeValueDictionary(AttributeDefinitions attrDefs, UnitDictionary unitDict)
        {
            m_attrDefs = attrDefs;
            m_unitDict = unitDict;
        }

        /// <summary>Copy constructor: the values are copied (cloneable values as clones).</summary>
        public ResultAttributeValueDictionary(ResultAttributeValueDictionary source)
        {
            foreach (KeyValuePair<ResultAttribute, object> pair in source.m_values)
            {
                ICloneable cloneable = pair.Value as ICloneable;
                m_values[pair.Key] = cloneable != null && !(pair.Value is string) ? cloneable.Clone() : pair.Value;
            }
            m_attrDefs = source.m_attrDefs;
            m_unitDict = source.m_unitDict;
            m_owningClass = source.m_owningClass;
        }

        protected ResultAttributeValueDictionary(SerializationInfo info, StreamingContext context)
        {
            ResultAttribute[] keys = (ResultAttribute[])info.GetValue("keys", typeof(ResultAttribute[]));
            object[] values = (object[])info.GetValue("values", typeof(object[]));
            for (int i = 0; i < keys.Length; i++)
            {
                m_values[keys[i]] = values[i];
            }
            m_owningClass = info.GetString("owningClass");
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ResultAttribute[] keys = new ResultAttribute[m_values.Count];
            m_values.Keys.CopyTo(keys, 0);
            object[] values = new object[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                values[i] = m_values[keys[i]];
            }
            info.AddValue("keys", keys);
            info.AddValue("values", values);
            info.AddValue("owningClass", m_owningClass);
        }

        #region Owner's settings
        public AttributeDefinitions AttrDefDictionary
        {
            get { return m_attrDefs; }
            set { m_attrDefs = value; }
        }

        public UnitDictionary UnitDictionary
        {
            get { return m_unitDict; }
            set { m_unitDict = value; }
        }

        /// <summary>Name of the owner's class (for messages).</summary>
        public string OwningClass
        {
            get { return m_owningClass; }
            set { m_owningClass = value; }
        }

        public ComputedHasValueDelegate ComputedHasValueDelgate
        {
            get { return m_computedHasValue; }
            set { m_computedHasValue = value; }
        }

        public ComputedResultAttributeValueDelegate ComputedResultAttributeValueDelegate
        {
            get { return m_computedValue; }
            set { m_computedValue = value; }
        }

        public CurrentUnitDelegate CurrentUnitDelegate
        {
            get { return m_currentUnit; }
            set { m_currentUnit = value; }
        }

        public BoolValueStringDelegate BoolValueStringDelegate
        {
            get { return m_boolValueString; }
            set { m_boolValueString = value; }
        }
        #endregion

        private bool IsComputed(ResultAttribute attribute)
        {
            ResultAttributeInfo info;
            return m_attrDefs != null && m_attrDefs.Dictionary.TryGetValue(attribute, out info) && info.IsComputed;
        }

        /// <summary>
        /// The stored value of an attribute; setting checks that the definitions support it.
        /// Reading an attribute without value gives null when it is defined as a reference type
        /// (a hit without ion species reads as none) and throws otherwise.
        /// </summary>
        public object this[ResultAttribute attribute]
        {
            get
            {
                object value;
                if (!m_values.TryGetValue(attribute, out value))
                {
                    ResultAttributeInfo info;
                    if (m_attrDefs != null && m_attrDefs.Dictionary.TryGetValue(attribute, out info) && !info.Type.IsValueType)
                    {
                        return null;
                    }
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "{0} has no value for {1}.", m_owningClass, attribute));
                }
                return value;
            }
            set
            {
                if (m_attrDefs != null && !m_attrDefs.IsSupported(attribute))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                        "{0} does not support {1}.", m_owningClass, attribute), "attribute");
                }
                m_values[attribute] = value;
            }
        }

        /// <summary>True when a value is stored for the attribute.</summary>
        public bool ContainsKey(ResultAttribute attribute)
        {
            return m_values.ContainsKey(attribute);
        }

        #region IResultAttributes
        public void ClearAllValues()
        {
            m_values.Clear();
        }

        public void ClearValues(ResultAttribute attribute)
        {
            m_values.Remove(attribute);
        }

        public bool HasValue(ResultAttribute attribute)
        {
            if (IsComputed(attribute) && m_computedHasValue != null)
            {
                return m_computedHasValue(attribute);
            }
            return m_values.ContainsKey(attribute);
        }

        public object Value(ResultAttribute attribute)
        {
            if (IsComputed(attribute) && m_computedValue != null)
            {
                return m_computedValue(attribute);
            }
            return this[attribute];
        }

        /// <summary>The unit of a kind of value (the owner's, else the unit dictionary's).</summary>
        private DataUnit Unit(DataValueType dvType)
        {
            if (m_currentUnit != null)
            {
                return m_currentUnit(dvType);
            }
            return m_unitDict == null ? DataUnit.None : m_unitDict[dvType];
        }

        public IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType)
        {
            DataUnit unit = Unit(dvType);
            IPrecisionInfo precision = PrecisionLibrary.GetPrecision(dvType, unit);
            return new UnitsAndPrecision(dvType, unit, precision.PrecisionType, precision.Digits);
        }

        private DataValueType KindOf(ResultAttribute attribute)
        {
            ResultAttributeInfo info;
            return m_attrDefs != null && m_attrDefs.Dictionary.TryGetValue(attribute, out info) ? info.DataValueType : DataValueType.None;
        }

        public object RoundedValue(ResultAttribute attribute)
        {
            object value = Value(attribute);
            if (value is double)
            {
                IUnitsAndPrecision up = UnitsAndPrecision(KindOf(attribute));
                if (up.PrecisionType == DisplayPrecisionType.DecimalPlaces)
                {
                    return Math.Round((double)value, Math.Max(0, Math.Min(15, up.PrecisionDigits)), MidpointRounding.AwayFromZero);
                }
                if (up.PrecisionType == DisplayPrecisionType.SignificantDigits)
                {
                    return double.Parse(BaseUtilities.FormatDouble((double)value, DisplayPrecisionType.SignificantDigits, up.PrecisionDigits), CultureInfo.CurrentCulture);
                }
            }
            return value;
        }

        public string ValueString(ResultAttribute attribute)
        {
            if (!HasValue(attribute))
            {
                return string.Empty;
            }
            object value = Value(attribute);
            if (value == null)
            {
                return string.Empty;
            }
            if (value is bool)
            {
                if (m_boolValueString != null)
                {
                    return m_boolValueString(attribute, (bool)value);
                }
                return ((bool)value).ToString(CultureInfo.CurrentCulture);
            }
            if (value is double || value is float)
            {
                IUnitsAndPrecision up = UnitsAndPrecision(KindOf(attribute));
                return UnitsAndPrecisionFormat(Convert.ToDouble(value, CultureInfo.InvariantCulture), up);
            }
            if (value is Enum)
            {
                return BaseUtilities.GetEnumString(value, true);
            }
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
        }

        private static string UnitsAndPrecisionFormat(double value, IUnitsAndPrecision up)
        {
            return new UnitsAndPrecision(up).Format(value);
        }

        public List<ResultAttribute> ValuedAttributes
        {
            get
            {
                List<ResultAttribute> valued = new List<ResultAttribute>(m_values.Keys);
                if (m_attrDefs != null)
                {
                    foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> pair in m_attrDefs.Dictionary)
                    {
                        if (pair.Value.IsComputed && !valued.Contains(pair.Key) && HasValue(pair.Key))
                        {
                            valued.Add(pair.Key);
                        }
                    }
                }
                return valued;
            }
        }
        #endregion
    }
}
