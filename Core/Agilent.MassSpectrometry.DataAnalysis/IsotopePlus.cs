/*
 * Represents one isotope peak as a row in a nested "IsotopePlus" table. Observed and calculated
 * m/z and heights, plus derived percentages and mass differences, are kept in a value dictionary
 * keyed by ResultAttribute, whose attribute and unit definitions are static and shared. The
 * constructors fill that dictionary from a formula MS detail, a peak info or a peak, each storing
 * only the fields its source supplies. The percentage and difference properties are plain setters,
 * filled in by callers such as ComputeDynamicAttributesOnIsotopes in IonSpeciesPlus. Serialization
 * adds a version number that the deserializing constructor checks before reattaching the static
 * definitions.
 */
using System;
using System.Runtime.Serialization;
using Agilent.MassSpectrometry.FormulaGenLib;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Serializable()]
    public class IsotopePlus : IdentificationResults, ICombineIsotope
    {
        /// <summary>
        /// Shared by all instances and built once by the static constructor. It is reassigned on
        /// deserialization because static fields are not part of the stream.
        /// </summary>
        [NonSerialized]
        static public AttributeDefinitions m_attrDefs = null;
        /// <summary>
        /// Units per value type: ppm for MassPpm, Da for Mz and mDa for MassDifferenceMilliDaltons.
        /// </summary>
        static public UnitDictionary m_unitDict = null;

        /// <summary>
        /// NestedTableName, though declared below, is set by its static initializer before this
        /// body runs.
        /// </summary>
        static IsotopePlus()
        {
            InitilizeAttrDefs();
            InitializeUnitDict();
        }

        /// <summary>
        /// No constructor here assigns this, not even the copy constructor, so VGetObjectData
        /// always writes 0.
        /// </summary>
        readonly int m_version;

        private static void InitilizeAttrDefs()
        {
            // The value exposed as CalculatedHeight is stored under CalculatedAbundance; there is
            // no separate CalculatedHeight attribute.
            m_attrDefs = new AttributeDefinitions(NestedTableName);
            m_attrDefs.Add(ResultAttribute.ID, Compound.c_General, typeof(Int64), DataValueType.Custom, false, true, true);
            m_attrDefs.Add(ResultAttribute.CalculatedAbundance, Compound.c_General, typeof(Double), DataValueType.Normalized, false, false, true);
            m_attrDefs.Add(ResultAttribute.CalculatedHeightPercent, Compound.c_General, typeof(Double), DataValueType.Percent, false, false, true);
            m_attrDefs.Add(ResultAttribute.CalculatedHeightSumPercent, Compound.c_General, typeof(Double), DataValueType.Percent, false, false, true);
            m_attrDefs.Add(ResultAttribute.HeightSumPercent, Compound.c_General, typeof(Double), DataValueType.Percent, false, false, true);
            m_attrDefs.Add(ResultAttribute.CalculatedMz, Compound.c_General, typeof(Double), DataValueType.Mz, false, false, true);
            m_attrDefs.Add(ResultAttribute.Difference, Compound.c_General, typeof(Double), DataValueType.MassDifference, false, false, true);
            m_attrDefs.Add(ResultAttribute.RelativeDifference, Compound.c_General, typeof(Double), DataValueType.MassDifferenceMilliDaltons, false, false, true);
            m_attrDefs.Add(ResultAttribute.Height, Compound.c_General, typeof(Double), DataValueType.Normalized, false, false, true);
            m_attrDefs.Add(ResultAttribute.HeightPercent, Compound.c_General, typeof(Double), DataValueType.Percent, false, false, true);
            m_attrDefs.Add(ResultAttribute.Mz, Compound.c_General, typeof(Double), DataValueType.Mz, false, false, true);
        }

        private static void InitializeUnitDict()
        {
            m_unitDict = new UnitDictionary();

            m_unitDict.Add(DataValueType.MassPpm, DataUnit.ppm);
            m_unitDict.Add(DataValueType.Mz, DataUnit.MassUnitDa);
            m_unitDict.Add(DataValueType.MassDifferenceMilliDaltons, DataUnit.mDa);
        }

        public IsotopePlus() :
            base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, false)
        {
            ValueDictionary.OwningClass = GetType().Name;
        }

        /// <summary>
        /// Copies each supported attribute except ID that the detail has a value for. If the detail
        /// is not a FormulaMsDetail, both casts yield null, nothing is copied, and the isotope
        /// starts empty.
        /// </summary>
        public IsotopePlus(IFormulaMsDetail msdetails) :
            base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, false)
        {
            ValueDictionary.OwningClass = GetType().Name;

            //Populate information from msdetails
            FormulaMsDetail myFormDetails = msdetails as FormulaMsDetail;
            IResultAttributes ra = (IResultAttributes)myFormDetails;

            if (myFormDetails != null & ra != null)
            {
                for (int i = 0; i < m_attrDefs.SupportedAttributes.Count; i++)
                {
                    ResultAttribute ra1 = m_attrDefs.SupportedAttributes[i];
                    // ID is skipped so the new isotope does not take on the detail's identifier.
                    if (ra1 != ResultAttribute.ID && ra.HasValue(ra1))
                    {
                        ValueDictionary[ra1] = ra.Value(ra1);
                    }
                }
            }
        }

        /// <summary>
        /// Calculated abundance and m/z are stored only when they are not NaN, so HasValue stays
        /// false for them otherwise. Height and Mz are always stored, with Height taking the peak's
        /// Abundance.
        /// </summary>
        public IsotopePlus(IMsPeakInfo msPeakInfo) :
            base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, false)
        {
            ValueDictionary.OwningClass = GetType().Name;

            if (!(Double.IsNaN(msPeakInfo.CalculatedAbundance)))
                ValueDictionary[ResultAttribute.CalculatedAbundance] = msPeakInfo.CalculatedAbundance;

            if (!(Double.IsNaN(msPeakInfo.CalculatedMz)))
                ValueDictionary[ResultAttribute.CalculatedMz] = msPeakInfo.CalculatedMz;
            ValueDictionary[ResultAttribute.Height] = msPeakInfo.Abundance;
            ValueDictionary[ResultAttribute.Mz] = msPeakInfo.Mz;
        }

        /// <summary>
        /// Stores only the values the peak reports as present. The peak's CenterX becomes this
        /// isotope's Mz.
        /// </summary>
        public IsotopePlus(IMsPeak msPeak) :
            base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, false)
        {
            ValueDictionary.OwningClass = GetType().Name;

            //Populate information from msPeak
            if (msPeak.HasValue(ResultAttribute.Height))
                ValueDictionary[ResultAttribute.Height] = msPeak.Height;
            if (msPeak.HasValue(ResultAttribute.CenterX))
                ValueDictionary[ResultAttribute.Mz] = msPeak.CenterX;
            if (msPeak.HasValue(ResultAttribute.CalculatedMz))
                ValueDictionary[ResultAttribute.CalculatedMz] = msPeak.CalculatedMz;
        }

        /// <summary>
        /// Used by VMakeClone; state held by the base is handled by base(source).
        /// </summary>
        public IsotopePlus(IsotopePlus source) : base(source)
        {
            ValueDictionary.OwningClass = GetType().Name;

        }

        #region ISerializable Members

        /// <summary>
        /// The key is NestedTableName + "m_version" with no separator, for example
        /// "IsotopePlusm_version". The deserializing constructor builds the same key, so both must
        /// see the same NestedTableName.
        /// </summary>
        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);

            info.AddValue(NestedTableName + "m_version", this.m_version);

        }

        #endregion

        public static string NestedTableName = "IsotopePlus";

        /// <summary>
        /// Accepts only version 0 and throws SerializationException for any other value. It then
        /// points the base at the static definitions and units.
        /// </summary>
        protected IsotopePlus(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                string prefix = NestedTableName;

                int m_version = info.GetInt32(prefix + "m_version");

                if (m_version != 0)
                    throw (new SerializationException("Unrecognized m_version for Isotope deserialization: " + m_version));

                // Static definitions
                base.m_attDefs = IsotopePlus.m_attrDefs;
                u = m_unitDict;

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This function is used to aid cloning by sub-classes who want to have their own Attribute Definitions unique 
        /// to their class. Default is our static attrDefs. Should be set BEFORE base constructor is called
        /// </summary>
        /// <param name="toInitialize"></param>
        protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
        {
            toInitialize = m_attrDefs;
        }

        /// <summary>
        /// This function is used to aid cloning by sub-classes who want to have their unique 
        /// units. Default is our static attrDefs. Should be set AFTER base constructor is called
        /// </summary>
        /// <param name="toInitialize"></param>
        protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
        {
            toInitialize = m_unitDict;
        }

        #region ICombinedIsotope Members

        /// <summary>
        /// Getters unbox directly, so the stored value must be a double. Callers such as
        /// ComputeDynamicAttributesOnIsotopes check HasValue before reading.
        /// </summary>
        public double CalculatedHeight
        {
            get { return (double)(ValueDictionary[ResultAttribute.CalculatedAbundance]); }
            set { ValueDictionary[ResultAttribute.CalculatedAbundance] = value; }
        }

        public double CalculatedHeightPercent
        {
            get { return (double)(ValueDictionary[ResultAttribute.CalculatedHeightPercent]); }
            set { ValueDictionary[ResultAttribute.CalculatedHeightPercent] = value; }
        }

        public double CalculatedHeightSumPercent
        {
            get { return (double)(ValueDictionary[ResultAttribute.CalculatedHeightSumPercent]); }
            set { ValueDictionary[ResultAttribute.CalculatedHeightSumPercent] = value; }
        }

        public double CalculatedMz
        {
            get { return (double)(ValueDictionary[ResultAttribute.CalculatedMz]); }
            set { ValueDictionary[ResultAttribute.CalculatedMz] = value; }
        }

        public double Difference
        {
            get { return (double)(ValueDictionary[ResultAttribute.Difference]); }
            set { ValueDictionary[ResultAttribute.Difference] = value; }
        }

        public double Height
        {
            get { return (double)(ValueDictionary[ResultAttribute.Height]); }
            set { ValueDictionary[ResultAttribute.Height] = value; }
        }

        public double HeightPercent
        {
            get { return (double)(ValueDictionary[ResultAttribute.HeightPercent]); }
            set { ValueDictionary[ResultAttribute.HeightPercent] = value; }
        }

        public double HeightSumPercent
        {
            get { return (double)(ValueDictionary[ResultAttribute.HeightSumPercent]); }
            set { ValueDictionary[ResultAttribute.HeightSumPercent] = value; }
        }

        public long ID
        {
            get { return (long)(ValueDictionary[ResultAttribute.ID]); }
            set { ValueDictionary[ResultAttribute.ID] = value; }
        }

        /// <summary>
        /// Comes from the value dictionary, which the constructors build on m_attrDefs.
        /// </summary>
        public IResultAttributeDefinitions ItemAttributeDefinitions
        {
            get { return ValueDictionary.AttrDefDictionary; }
        }

        public IResultAttributeDefinitions ListAttributeDefinitions
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public double Mz
        {
            get { return (double)(ValueDictionary[ResultAttribute.Mz]); }
            set { ValueDictionary[ResultAttribute.Mz] = value; }
        }

        /// <summary>
        /// Holds whatever the caller stores; ComputeDynamicAttributesOnIsotopes writes a ppm value
        /// here.
        /// </summary>
        public double RelativeDifference
        {
            get { return (double)(ValueDictionary[ResultAttribute.RelativeDifference]); }
            set { ValueDictionary[ResultAttribute.RelativeDifference] = value; }
        }

        public ICombineIsotope Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Cloning through ICloneable goes through VMakeClone and so the copy constructor.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.VMakeClone();
        }

        protected override object VMakeClone()
        {
            return new IsotopePlus(this);
        }

        #endregion
    }
}
