/*
 * Keeps a list of result items that also shows itself as a table of those items and as one row of
 * attributes with its own values. Attribute definitions, units and values are all built lazily on
 * first use. The item definitions come from a new TClass and are shared by every table with the
 * same type arguments. Only the last ID and the list's own values are serialized. Definitions and
 * units are rebuilt after loading the first time they are needed. The three interfaces forward
 * their calls to Definitions, ValueDictionary and the items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A result list shown as a table nested under its owner: each item is a row. The list's own
    /// attributes (VInitializeAttributeDefinitions: its key and the values it shows as a row of
    /// its parent) lead, through NextLevel, to the attributes of its items (those of
    /// <typeparamref name="TClass"/>). Subclasses number the items they add through LastID.
    /// </summary>
    [Serializable]
    public abstract class BaseNestedTable<TItem, TClass> : CoreList<TItem>, IResultAttributeDefinitions, ITableDefinition, IResultAttributes
        where TClass : TItem, new()
    {
        /// <summary>
        /// Prefixes the keys this class writes to serialization data, so they cannot clash with
        /// keys the base class writes.
        /// </summary>
        private const string Prefix = "BaseNestedTable+";

        /// <summary>
        /// Static fields of a generic class are separate for each set of type arguments, so each
        /// closed table type has its own cached item definitions.
        /// </summary>
        [NonSerialized]
        private static IResultAttributeDefinitions s_itemDefinitions;

        private int m_lastID;

        /// <summary>
        /// Not serialized; Definitions rebuilds it from VInitializeAttributeDefinitions on first
        /// access, including after deserialization or copying.
        /// </summary>
        [NonSerialized]
        private AttributeDefinitions m_definitions;

        /// <summary>
        /// Not serialized; Units rebuilds it from VInitializeUnitDictionary on first access.
        /// </summary>
        [NonSerialized]
        private UnitDictionary m_units;

        /// <summary>
        /// Stays null until ValueDictionary is first read, so a list whose values were never
        /// touched serializes a null here.
        /// </summary>
        private ResultAttributeValueDictionary m_values;

        protected BaseNestedTable()
        {
        }

        /// <summary>
        /// Gives the copy its own value dictionary object built from the source's values.
        /// Definitions and units are left for the copy to build lazily.
        /// </summary>
        protected BaseNestedTable(BaseNestedTable<TItem, TClass> source)
            : base(source)
        {
            m_lastID = source.m_lastID;
            m_values = source.m_values == null ? null : new ResultAttributeValueDictionary(source.m_values);
        }

        /// <summary>
        /// Reads the same prefixed keys that VGetObjectData writes, so the key strings in both
        /// places must stay identical.
        /// </summary>
        protected BaseNestedTable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_lastID = info.GetInt32(Prefix + "m_lastID");
            m_values = (ResultAttributeValueDictionary)info.GetValue(Prefix + "m_values", typeof(ResultAttributeValueDictionary));
        }

        /// <summary>The last number given to an added item.</summary>
        protected int LastID
        {
            get { return m_lastID; }
            set { m_lastID = value; }
        }

        /// <summary>The attributes of the list itself.</summary>
        protected abstract void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize);

        /// <summary>The units the list's values are shown in.</summary>
        protected abstract void VInitializeUnitDictionary(out UnitDictionary toInitialize);

        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            // Base data is written first, then this class's two fields under the prefixed keys.
            info.AddValue(Prefix + "m_lastID", m_lastID);
            info.AddValue(Prefix + "m_values", m_values);
        }

        /// <summary>The list's own values (those of its attributes, its row in the parent table).</summary>
        protected ResultAttributeValueDictionary ValueDictionary
        {
            get
            {
                if (m_values == null)
                {
                    // Reading Definitions and Units here means the first value access also runs
                    // both VInitialize methods.
                    m_values = new ResultAttributeValueDictionary((AttributeDefinitions)Definitions, Units);
                }
                return m_values;
            }
        }

        /// <summary>The units the list's values are shown in.</summary>
        protected UnitDictionary Units
        {
            get
            {
                if (m_units == null)
                {
                    VInitializeUnitDictionary(out m_units);
                }
                return m_units;
            }
        }

        /// <summary>The attributes of the items.</summary>
        protected static IResultAttributeDefinitions ItemDefinitions
        {
            get
            {
                if (s_itemDefinitions == null)
                {
                    // When TClass does not implement IResultAttributeDefinitions, the cast gives
                    // null. The null check then runs again, and a new TClass is created on every
                    // access.
                    s_itemDefinitions = new TClass() as IResultAttributeDefinitions;
                }
                return s_itemDefinitions;
            }
        }

        private IResultAttributeDefinitions Definitions
        {
            get
            {
                if (m_definitions == null)
                {
                    AttributeDefinitions definitions;
                    VInitializeAttributeDefinitions(out definitions);
                    // A NextLevel set by the subclass is kept; only an unset one is filled with
                    // the item definitions.
                    if (definitions.NextLevel == null)
                    {
                        definitions.NextLevel = ItemDefinitions;
                    }
                    m_definitions = definitions;
                }
                return m_definitions;
            }
        }

        #region IResultAttributeDefinitions

        /// <summary>
        /// Each member forwards to the lazily built Definitions, so the first call of any of them
        /// runs VInitializeAttributeDefinitions.
        /// </summary>
        string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute) { return Definitions.AbbreviatedName(attribute); }
        ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name) { return Definitions.AttributeFromDisplayName(name); }
        ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name) { return Definitions.AttributeFromAbbreviatedName(name); }
        string IResultAttributeDefinitions.Category(ResultAttribute attribute) { return Definitions.Category(attribute); }
        DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute) { return Definitions.DataValueType(attribute); }
        string IResultAttributeDefinitions.Description(ResultAttribute attribute) { return Definitions.Description(attribute); }
        string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing) { return Definitions.DisplayName(attribute, casing); }
        bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute) { return Definitions.IsSupported(attribute); }
        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel { get { return Definitions.NextLevel; } }
        bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute) { return Definitions.SuitableForObjectLabel(attribute); }
        bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute) { return Definitions.SuitableForTable(attribute); }
        List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes { get { return Definitions.SupportedAttributes; } }
        Type IResultAttributeDefinitions.Type(ResultAttribute attribute) { return Definitions.Type(attribute); }
        string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType) { return Definitions.ResourceAssembly(attribute, stringType); }

        #endregion

        #region IResultAttributes (the list's own values)

        /// <summary>
        /// Every member goes through ValueDictionary, so even HasValue or ClearAllValues creates
        /// the value dictionary when it is still null.
        /// </summary>
        void IResultAttributes.ClearAllValues() { ValueDictionary.ClearAllValues(); }
        void IResultAttributes.ClearValues(ResultAttribute attribute) { ValueDictionary.ClearValues(attribute); }
        bool IResultAttributes.HasValue(ResultAttribute attribute) { return ValueDictionary.HasValue(attribute); }
        object IResultAttributes.RoundedValue(ResultAttribute attribute) { return ValueDictionary.RoundedValue(attribute); }
        IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType) { return ValueDictionary.UnitsAndPrecision(dvType); }
        object IResultAttributes.Value(ResultAttribute attribute) { return ValueDictionary.Value(attribute); }
        string IResultAttributes.ValueString(ResultAttribute attribute) { return ValueDictionary.ValueString(attribute); }
        List<ResultAttribute> IResultAttributes.ValuedAttributes { get { return ValueDictionary.ValuedAttributes; } }

        #endregion

        #region ITableDefinition

        /// <summary>The items are the rows: their attributes are the columns.</summary>
        IResultAttributeDefinitions ITableDefinition.ColumnDefinitions
        {
            get { return ItemDefinitions; }
        }

        ResultAttribute ITableDefinition.KeyAttribute
        {
            // Rows are keyed by the ID attribute whatever the item type.
            get { return ResultAttribute.ID; }
        }

        /// <summary>The table below the rows, when the items are tables themselves.</summary>
        ITableDefinition ITableDefinition.NextLevel
        {
            // Uses the first item when there is one, otherwise a new TClass as a sample. Either
            // gives null when TClass is not an ITableDefinition, which means there is no level
            // below. For example, an empty list whose TClass is itself a nested table returns a
            // new empty table of that type.
            get { return (Count > 0 ? (object)this[0] : new TClass()) as ITableDefinition; }
        }

        List<IResultAttributes> ITableDefinition.RowValues
        {
            get
            {
                List<IResultAttributes> rows = new List<IResultAttributes>();
                // Items that do not implement IResultAttributes are skipped. The row count can
                // therefore be lower than Count, and a new list is built on every call.
                foreach (TItem item in this)
                {
                    IResultAttributes values = item as IResultAttributes;
                    if (values != null)
                    {
                        rows.Add(values);
                    }
                }
                return rows;
            }
        }

        string ITableDefinition.TableName
        {
            // Gives the item type's name, not the name of the list's own subclass.
            get { return typeof(TClass).Name; }
        }

        #endregion
    }
}
