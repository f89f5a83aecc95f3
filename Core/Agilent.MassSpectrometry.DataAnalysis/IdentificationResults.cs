using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// One level of the combined identification results: its own values and the results nested
    /// below it.
    /// </summary>
    public interface IIdentificationResults : ICloneable
    {
        /// <summary>Key of the result within its list.</summary>
        long ID { get; set; }

        /// <summary>True for the best result of its list.</summary>
        bool Best { get; set; }

        bool ContainBioMatchResults { get; }

        bool ContainMFGResults { get; }

        bool ContainsManualIDResults { get; }

        bool ContainMolecularFormula { get; }
    }

    /// <summary>
    /// Base of the combined identification results (combined results, merged hits, ion species,
    /// isotopes, library hits per collision energy, fragment ion peaks): a list of the results
    /// nested below, with the values of this level kept as result attributes. Each subclass gives
    /// its attribute definitions and units.
    /// </summary>
    [Serializable]
    public abstract class IdentificationResults : CoreList<IIdentificationResults>, IIdentificationResults,
        IResultAttributes, IResultAttributeDefinitions, IConvertibleValueContainer, IAdjustDelayTime, ITableDefinition
    {
        private const string c_Prefix = "IdentificationResults+";

        /// <summary>Attribute definitions of this level (shared by the instances of a class).</summary>
        [NonSerialized]
        protected AttributeDefinitions m_attDefs;

        /// <summary>Units of this level.</summary>
        [NonSerialized]
        protected UnitDictionary u;

        private ResultAttributeValueDictionary m_valueDict;
        private string m_nestedTableName;
        private bool m_isNested;
        private long m_id;
        private bool m_best;

        /// <summary>
        /// A result with the given attribute definitions and units; nestedTableName names the table
        /// of this level, isNested tells whether it stands below another level.
        /// </summary>
        protected IdentificationResults(AttributeDefinitions attrDefs, UnitDictionary unitDict, string nestedTableName, bool isNested)
        {
            m_attDefs = attrDefs;
            u = unitDict;
            m_nestedTableName = nestedTableName;
            m_isNested = isNested;
            m_valueDict = new ResultAttributeValueDictionary(attrDefs, unitDict);
        }

        /// <summary>
        /// Copy constructor: the values are copied and the nested results cloned.
        /// </summary>
        protected IdentificationResults(IdentificationResults source)
        {
            m_attDefs = source.m_attDefs;
            u = source.u == null ? null : new UnitDictionary(source.u);
            m_nestedTableName = source.m_nestedTableName;
            m_isNested = source.m_isNested;
            m_id = source.m_id;
            m_best = source.m_best;
            m_valueDict = new ResultAttributeValueDictionary(source.ValueDictionary);
            m_valueDict.UnitDictionary = u;
            foreach (IIdentificationResults item in source)
            {
                base.Add(item == null ? null : (IIdentificationResults)item.Clone());
            }
        }

        protected IdentificationResults(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_valueDict = (ResultAttributeValueDictionary)info.GetValue(c_Prefix + "m_valueDict", typeof(ResultAttributeValueDictionary));
            m_nestedTableName = info.GetString(c_Prefix + "m_nestedTableName");
            m_isNested = info.GetBoolean(c_Prefix + "m_isNested");
            m_id = info.GetInt64(c_Prefix + "m_id");
            m_best = info.GetBoolean(c_Prefix + "m_best");
        }

        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue(c_Prefix + "m_valueDict", m_valueDict, typeof(ResultAttributeValueDictionary));
            info.AddValue(c_Prefix + "m_nestedTableName", m_nestedTableName);
            info.AddValue(c_Prefix + "m_isNested", m_isNested);
            info.AddValue(c_Prefix + "m_id", m_id);
            info.AddValue(c_Prefix + "m_best", m_best);
        }

        /// <summary>The attribute definitions of the class.</summary>
        protected abstract void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize);

        /// <summary>The units of the class.</summary>
        protected abstract void VInitializeUnitDictionary(out UnitDictionary toInitialize);

        /// <summary>
        /// Attaches the definitions and units a deserialized result lacks.
        /// </summary>
        private void EnsureDefinitions()
        {
            if (m_attDefs == null)
            {
                VInitializeAttributeDefinitions(out m_attDefs);
            }
            if (u == null)
            {
                UnitDictionary units;
                VInitializeUnitDictionary(out units);
                u = units == null ? new UnitDictionary() : new UnitDictionary(units);
            }
            if (m_valueDict.AttrDefDictionary == null)
            {
                m_valueDict.AttrDefDictionary = m_attDefs;
            }
            if (m_valueDict.UnitDictionary == null)
            {
                m_valueDict.UnitDictionary = u;
            }
        }

        /// <summary>The values of this level.</summary>
        public ResultAttributeValueDictionary ValueDictionary
        {
            get
            {
                EnsureDefinitions();
                return m_valueDict;
            }
        }

        /// <summary>The attribute definitions of this level.</summary>
        public AttributeDefinitions AttrDefDictionary
        {
            get
            {
                EnsureDefinitions();
                return m_attDefs;
            }
        }

        /// <summary>Name of the table of this level.</summary>
        public string NestedTableName
        {
            get { return m_nestedTableName; }
        }

        public long ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Numbers a result added below this level that has no number yet, one above the largest
        /// there: the commands pick a hit by its number (best hit, delete).
        /// </summary>
        protected override bool VAddingItem(IIdentificationResults item)
        {
            IdentificationResults result = item as IdentificationResults;
            if (result != null && result.m_id == 0)
            {
                foreach (IIdentificationResults existing in this)
                {
                    IdentificationResults other = existing as IdentificationResults;
                    result.m_id = other != null && other.m_id > result.m_id ? other.m_id : result.m_id;
                }
                result.m_id++;
            }
            return true;
        }

        public bool Best
        {
            get { return m_best; }
            set { m_best = value; }
        }

        public bool ContainBioMatchResults
        {
            get { return false; }
        }

        public bool ContainMFGResults
        {
            get { return false; }
        }

        public bool ContainsManualIDResults
        {
            get { return false; }
        }

        public bool ContainMolecularFormula
        {
            get { return false; }
        }

        object ICloneable.Clone()
        {
            return VMakeClone();
        }

        /// <summary>
        /// Moves the retention times of this level and the levels below from one delay to another.
        /// </summary>
        public virtual void AdjustDelayTime(double oldDelay, double newDelay)
        {
            if (oldDelay == newDelay)
            {
                return;
            }
            foreach (ResultAttribute attribute in ValueDictionary.ValuedAttributes)
            {
                if (AttrDefDictionary.DataValueType(attribute) == DataAnalysis.DataValueType.RetentionTime
                    && ValueDictionary[attribute] is double)
                {
                    ValueDictionary[attribute] = (double)ValueDictionary[attribute] - oldDelay + newDelay;
                }
            }
            foreach (IIdentificationResults item in this)
            {
                IAdjustDelayTime adjust = item as IAdjustDelayTime;
                if (adjust != null)
                {
                    adjust.AdjustDelayTime(oldDelay, newDelay);
                }
            }
        }

        #region IResultAttributes Members

        void IResultAttributes.ClearAllValues()
        {
            ValueDictionary.ClearAllValues();
        }

        void IResultAttributes.ClearValues(ResultAttribute attribute)
        {
            ValueDictionary.ClearValues(attribute);
        }

        public bool HasValue(ResultAttribute attribute)
        {
            return ValueDictionary.HasValue(attribute);
        }

        object IResultAttributes.RoundedValue(ResultAttribute attribute)
        {
            return ValueDictionary.RoundedValue(attribute);
        }

        IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
        {
            return ValueDictionary.UnitsAndPrecision(dvType);
        }

        public object Value(ResultAttribute attribute)
        {
            return ValueDictionary.Value(attribute);
        }

        public string ValueString(ResultAttribute attribute)
        {
            return ValueDictionary.ValueString(attribute);
        }

        List<ResultAttribute> IResultAttributes.ValuedAttributes
        {
            get { return ValueDictionary.ValuedAttributes; }
        }

        #endregion

        #region IResultAttributeDefinitions Members

        string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
        {
            return AttrDefDictionary.AbbreviatedName(attribute);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
        {
            return AttrDefDictionary.AttributeFromDisplayName(name);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
        {
            return AttrDefDictionary.AttributeFromAbbreviatedName(name);
        }

        string IResultAttributeDefinitions.Category(ResultAttribute attribute)
        {
            return AttrDefDictionary.Category(attribute);
        }

        DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
        {
            return AttrDefDictionary.DataValueType(attribute);
        }

        string IResultAttributeDefinitions.Description(ResultAttribute attribute)
        {
            return AttrDefDictionary.Description(attribute);
        }

        string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing)
        {
            return AttrDefDictionary.DisplayName(attribute, casing);
        }

        bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
        {
            return AttrDefDictionary.IsSupported(attribute);
        }

        /// <summary>The definitions of the results nested below (the tables name their levels' columns by them).</summary>
        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
        {
            get { return (IResultAttributeDefinitions)FirstNested ?? AttrDefDictionary.NextLevel; }
        }

        bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
        {
            return AttrDefDictionary.SuitableForObjectLabel(attribute);
        }

        bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
        {
            return AttrDefDictionary.SuitableForTable(attribute);
        }

        List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
        {
            get { return AttrDefDictionary.SupportedAttributes; }
        }

        Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
        {
            return AttrDefDictionary.Type(attribute);
        }

        string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
        {
            return AttrDefDictionary.ResourceAssembly(attribute, stringType);
        }

        #endregion

        #region ITableDefinition Members

        /// <summary>The nested results are the rows: their attributes are the columns.</summary>
        IResultAttributeDefinitions ITableDefinition.ColumnDefinitions
        {
            get
            {
                IdentificationResults first = FirstNested;
                return first == null ? null : first.AttrDefDictionary;
            }
        }

        ResultAttribute ITableDefinition.KeyAttribute
        {
            get { return ResultAttribute.ID; }
        }

        /// <summary>The table below the rows, when the nested results have results of their own.</summary>
        ITableDefinition ITableDefinition.NextLevel
        {
            get
            {
                IdentificationResults first = FirstNested;
                return first == null || first.FirstNested == null ? null : first;
            }
        }

        List<IResultAttributes> ITableDefinition.RowValues
        {
            get
            {
                List<IResultAttributes> rows = new List<IResultAttributes>();
                foreach (IIdentificationResults item in this)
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
            get
            {
                IdentificationResults first = FirstNested;
                return first == null ? m_nestedTableName : first.m_nestedTableName;
            }
        }

        private IdentificationResults FirstNested
        {
            get
            {
                foreach (IIdentificationResults item in this)
                {
                    IdentificationResults nested = item as IdentificationResults;
                    if (nested != null)
                    {
                        return nested;
                    }
                }
                return null;
            }
        }

        #endregion

        #region IConvertibleValueContainer Members

        /// <summary>
        /// Converts the values of this level and the levels below to the units given.
        /// </summary>
        public virtual bool ConvertUnits(IPSetUnits units, IUnitsConverter converter)
        {
            bool changed = false;
            foreach (IIdentificationResults item in this)
            {
                IConvertibleValueContainer container = item as IConvertibleValueContainer;
                if (container != null)
                {
                    changed |= container.ConvertUnits(units, converter);
                }
            }
            return changed;
        }

        /// <summary>
        /// Takes the program's units for the kinds of values this level and the levels below
        /// keep units of (times in the chromatogram unit, m/z in the spectrum unit); kinds the
        /// unit set does not govern keep theirs.
        /// </summary>
        public void UpdateUnitDictionary(IPSetUnits units)
        {
            EnsureDefinitions();
            if (units == null)
            {
                return;
            }
            foreach (DataValueType dvType in new List<DataValueType>(u.Keys))
            {
                DataUnit unit = units.GetUnits(dvType);
                if (unit != DataUnit.None)
                {
                    u[dvType] = unit;
                }
            }
            foreach (IIdentificationResults item in this)
            {
                IdentificationResults nested = item as IdentificationResults;
                if (nested != null)
                {
                    nested.UpdateUnitDictionary(units);
                }
            }
        }

        public virtual bool UpdatePrecision()
        {
            bool changed = false;
            foreach (IIdentificationResults item in this)
            {
                IConvertibleValueContainer container = item as IConvertibleValueContainer;
                if (container != null)
                {
                    changed |= container.UpdatePrecision();
                }
            }
            return changed;
        }

        #endregion
    }
}
