using System;
using System.Collections.Generic;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// One compound of a comparison of two analyses (compare analyses, CmdCompareAnalysis): the
    /// compound of the reference analysis and the compound of the sample analysis that were
    /// aligned with it (by mass and retention time), either of which is missing when the compound
    /// was found in one analysis only. Its own values are the differences between the two
    /// (sample minus reference); its definitions say which those are, for the compare table.
    /// </summary>
    public interface IDifferentialCompound : IResultAttributes, IResultAttributeDefinitions
    {
        /// <summary>The compound of the reference analysis, or null.</summary>
        ICompound ReferencedCompound { get; }

        /// <summary>The compound of the sample analysis, or null.</summary>
        ICompound SampleCompound { get; }

        /// <summary>The label of the pair in the tree: the compounds' labels, "A / B".</summary>
        string CompoundLabel { get; }
    }

    /// <summary>The compounds of one comparison, in retention time order.</summary>
    public interface IDifferentialCompoundList : IList<IDifferentialCompound>
    {
    }

    /// <summary>
    /// One compound of a comparison of two analyses (see <see cref="IDifferentialCompound"/>).
    /// Values: <see cref="ResultAttribute.Difference"/> (sample abundance minus reference
    /// abundance), <see cref="ResultAttribute.RelativeDifference"/> (that difference over the
    /// reference abundance, in percent), <see cref="ResultAttribute.AbsoluteRelativeDifference"/>,
    /// <see cref="ResultAttribute.MassDifference"/> (Da), <see cref="ResultAttribute.RelativeMassDifference"/>
    /// (ppm) and <see cref="ResultAttribute.RetentionTimeDifference"/> (minutes); each only when
    /// both compounds are there (the relative ones also need a reference value other than 0).
    /// </summary>
    [Serializable]
    public class DifferentialCompound : IDifferentialCompound
    {
        private static readonly AttributeDefinitions s_definitions = MakeDefinitions();

        private readonly ICompound m_reference;
        private readonly ICompound m_sample;
        private readonly ResultAttributeValueDictionary m_values;

        public DifferentialCompound(ICompound referencedCompound, ICompound sampleCompound)
        {
            if (referencedCompound == null && sampleCompound == null)
            {
                throw new ArgumentException("A differential compound needs a reference or a sample compound.");
            }
            m_reference = referencedCompound;
            m_sample = sampleCompound;
            m_values = new ResultAttributeValueDictionary(s_definitions);
            ComputeDifferences();
        }

        private static AttributeDefinitions MakeDefinitions()
        {
            AttributeDefinitions definitions = new AttributeDefinitions("DifferentialCompound");
            definitions.Add(ResultAttribute.Difference, typeof(double), DataAnalysis.DataValueType.Double, true);
            definitions.Add(ResultAttribute.RelativeDifference, typeof(double), DataAnalysis.DataValueType.Percentage, true);
            definitions.Add(ResultAttribute.AbsoluteRelativeDifference, typeof(double), DataAnalysis.DataValueType.Percentage, true);
            definitions.Add(ResultAttribute.MassDifference, typeof(double), DataAnalysis.DataValueType.Mass, true);
            definitions.Add(ResultAttribute.RelativeMassDifference, typeof(double), DataAnalysis.DataValueType.Double, true);
            definitions.Add(ResultAttribute.RetentionTimeDifference, typeof(double), DataAnalysis.DataValueType.RetentionTime, true);
            definitions.Add(ResultAttribute.CompoundMatchResults, typeof(string), DataAnalysis.DataValueType.String, true);
            return definitions;
        }

        private void ComputeDifferences()
        {
            // Which sides hold the compound (R: the reference, S: the sample), as the compare table
            // colours its rows.
            m_values[ResultAttribute.CompoundMatchResults] = (m_reference != null ? "R" : string.Empty) + (m_sample != null ? "S" : string.Empty);
            if (m_reference == null || m_sample == null)
            {
                return;
            }
            double difference = m_sample.Abundance - m_reference.Abundance;
            m_values[ResultAttribute.Difference] = difference;
            if (m_reference.Abundance != 0)
            {
                double relative = 100.0 * difference / m_reference.Abundance;
                m_values[ResultAttribute.RelativeDifference] = relative;
                m_values[ResultAttribute.AbsoluteRelativeDifference] = Math.Abs(relative);
            }
            double massDifference = m_sample.Mass - m_reference.Mass;
            m_values[ResultAttribute.MassDifference] = massDifference;
            if (m_reference.Mass != 0)
            {
                m_values[ResultAttribute.RelativeMassDifference] = 1.0e6 * massDifference / m_reference.Mass;
            }
            m_values[ResultAttribute.RetentionTimeDifference] = m_sample.RetentionTime - m_reference.RetentionTime;
        }

        public ICompound ReferencedCompound
        {
            get { return m_reference; }
        }

        public ICompound SampleCompound
        {
            get { return m_sample; }
        }

        /// <summary>The retention time the pair is ordered by (the reference's, else the sample's).</summary>
        public double RetentionTime
        {
            get { return m_reference != null ? m_reference.RetentionTime : m_sample.RetentionTime; }
        }

        public string CompoundLabel
        {
            get
            {
                string reference = m_reference == null ? "-" : m_reference.Label;
                string sample = m_sample == null ? "-" : m_sample.Label;
                return reference + " / " + sample;
            }
        }

        public override string ToString()
        {
            return CompoundLabel;
        }

        #region IResultAttributes
        public void ClearAllValues()
        {
            m_values.ClearAllValues();
        }

        public void ClearValues(ResultAttribute attribute)
        {
            m_values.ClearValues(attribute);
        }

        public bool HasValue(ResultAttribute attribute)
        {
            return m_values.HasValue(attribute);
        }

        public object RoundedValue(ResultAttribute attribute)
        {
            return m_values.RoundedValue(attribute);
        }

        public IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType)
        {
            return m_values.UnitsAndPrecision(dvType);
        }

        public object Value(ResultAttribute attribute)
        {
            return m_values.Value(attribute);
        }

        public string ValueString(ResultAttribute attribute)
        {
            return m_values.ValueString(attribute);
        }

        public List<ResultAttribute> ValuedAttributes
        {
            get { return m_values.ValuedAttributes; }
        }
        #endregion

        #region IResultAttributeDefinitions
        public string AbbreviatedName(ResultAttribute attribute)
        {
            return s_definitions.AbbreviatedName(attribute);
        }

        public ResultAttribute AttributeFromDisplayName(string name)
        {
            return s_definitions.AttributeFromDisplayName(name);
        }

        public ResultAttribute AttributeFromAbbreviatedName(string name)
        {
            return s_definitions.AttributeFromAbbreviatedName(name);
        }

        public string Category(ResultAttribute attribute)
        {
            return s_definitions.Category(attribute);
        }

        public DataValueType DataValueType(ResultAttribute attribute)
        {
            return s_definitions.DataValueType(attribute);
        }

        public string Description(ResultAttribute attribute)
        {
            return s_definitions.Description(attribute);
        }

        public string DisplayName(ResultAttribute attribute, StringCasing casing)
        {
            return s_definitions.DisplayName(attribute, casing);
        }

        public bool IsSupported(ResultAttribute attribute)
        {
            return s_definitions.IsSupported(attribute);
        }

        public IResultAttributeDefinitions NextLevel
        {
            get { return null; }
        }

        public bool SuitableForObjectLabel(ResultAttribute attribute)
        {
            return s_definitions.SuitableForObjectLabel(attribute);
        }

        public bool SuitableForTable(ResultAttribute attribute)
        {
            return s_definitions.SuitableForTable(attribute);
        }

        public List<ResultAttribute> SupportedAttributes
        {
            get { return s_definitions.SupportedAttributes; }
        }

        public Type Type(ResultAttribute attribute)
        {
            return s_definitions.Type(attribute);
        }

        public string ResourceAssembly(ResultAttribute attribute, StringType stringType)
        {
            return s_definitions.ResourceAssembly(attribute, stringType);
        }
        #endregion
    }

    /// <summary>The compounds of one comparison, in retention time order.</summary>
    [Serializable]
    public class DifferentialCompoundList : List<IDifferentialCompound>, IDifferentialCompoundList
    {
        public DifferentialCompoundList()
        {
        }

        public DifferentialCompoundList(IEnumerable<IDifferentialCompound> compounds)
            : base(compounds)
        {
        }
    }
}
