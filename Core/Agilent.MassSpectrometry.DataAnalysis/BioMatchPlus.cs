/*
 * Wraps a sequence match's MS/MS details and its matched product ions as rows of the generic
 * identification results. Each row stores its values in the base class's value dictionary, keyed
 * by result attribute. A static constructor in each class builds the attribute definitions and
 * unit dictionary once; instances share the definitions and get their own copy of the units.
 * Conversion constructors copy values from the plain match interfaces. The caller adds product ion
 * rows beneath a details row, and FragmentList reads them back. Typed properties read the
 * dictionary, with fallbacks for attributes that are not set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The MS/MS details of a sequence match as a row of the combined results: precursor,
    /// energies, ion counts and scores; its rows are the matched product ions.
    /// </summary>
    [Serializable]
    public class BioMatchMSMSDetailsPlus : IdentificationResults, IBioMatchMSMSDetailsPlus, ICloneable, ISerializable
    {
        /// <summary>
        /// Passed both to the attribute definitions and to the base constructor as the table name.
        /// </summary>
        private static string NestedTableName = "BioMatchMSMSDetailsPlus";

        /// <summary>
        /// Built once by the static constructor and shared by every instance; being static, it is
        /// not part of a serialized instance.
        /// </summary>
        [NonSerialized]
        public static AttributeDefinitions m_attrDefs = null;

        [NonSerialized]
        public static UnitDictionary m_unitDict = null;

        /// <summary>
        /// Defines the ten attributes a details row may hold, each with its .NET type and value
        /// type; only accurate-mass values get a unit, m/z.
        /// </summary>
        static BioMatchMSMSDetailsPlus()
        {
            m_attrDefs = new AttributeDefinitions(NestedTableName);
            m_attrDefs.Add(ResultAttribute.MATCH_MASS, typeof(double), DataValueType.AmountAccurateMass, false, false);
            m_attrDefs.Add(ResultAttribute.BIOMSMS_PRECURSOR_CHARGE, typeof(int), DataValueType.Index, false, false);
            m_attrDefs.Add(ResultAttribute.COLLISION_ENERGY, typeof(double), DataValueType.None, false, false);
            m_attrDefs.Add(ResultAttribute.FRAGMENTOR_VOLTAGE, typeof(double), DataValueType.None, false, false);
            m_attrDefs.Add(ResultAttribute.TARGETED_MZ, typeof(double), DataValueType.AmountAccurateMass, false, false);
            m_attrDefs.Add(ResultAttribute.MATCH_B_ION_COUNT, typeof(int), DataValueType.Index, false, false);
            m_attrDefs.Add(ResultAttribute.MATCH_Y_ION_COUNT, typeof(int), DataValueType.Index, false, false);
            m_attrDefs.Add(ResultAttribute.BIOMSMS_SCORE, typeof(double), DataValueType.Score, false, false);
            m_attrDefs.Add(ResultAttribute.SPI_PERCENTAGE, typeof(double), DataValueType.Score, false, false);
            m_attrDefs.Add(ResultAttribute.MATCH_MATCHED_ION_SCORE, typeof(double), DataValueType.Score, false, false);
            m_unitDict = new UnitDictionary();
            m_unitDict.Add(DataValueType.AmountAccurateMass, DataUnit.MassPerCharge);
        }

        /// <summary>
        /// Every instance shares the static definitions but gets its own copy of the unit
        /// dictionary, so changes to one instance's units do not reach others.
        /// </summary>
        public BioMatchMSMSDetailsPlus()
            : base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
        {
            ValueDictionary.OwningClass = GetType().Name;
        }

        /// <summary>The values of a match's MS/MS details (its product ions are added by the caller).</summary>
        public BioMatchMSMSDetailsPlus(IBioMatchMsMsDetails details)
            : this()
        {
            // A null details object gives an empty row rather than an error.
            if (details == null)
            {
                return;
            }
            // Each value is copied only when the source has one. Attributes that are not set stay
            // unset and later read as NaN or 0, rather than holding a stored default.
            IBioMatchMSMSDetailsPlus self = this;
            IResultAttributes source = details;
            if (source.HasValue(ResultAttribute.MATCH_MASS)) self.PrecursorMZ = details.PrecursorMZ;
            if (source.HasValue(ResultAttribute.BIOMSMS_PRECURSOR_CHARGE)) self.PrecursorZ = details.PrecursorZ;
            if (source.HasValue(ResultAttribute.COLLISION_ENERGY)) self.CollisionEnergy = details.CollisionEnergy;
            if (source.HasValue(ResultAttribute.FRAGMENTOR_VOLTAGE)) self.FragmentorVoltage = details.FragmentorVoltage;
            if (source.HasValue(ResultAttribute.TARGETED_MZ)) self.PrecursorTargetedMZ = details.PrecursorTargetedMZ;
            if (source.HasValue(ResultAttribute.MATCH_B_ION_COUNT)) self.BIonCount = details.BIonCount;
            if (source.HasValue(ResultAttribute.MATCH_Y_ION_COUNT)) self.YIonCount = details.YIonCount;
            if (source.HasValue(ResultAttribute.BIOMSMS_SCORE)) self.BioMSMSScore = details.BioMSMSScore;
            if (source.HasValue(ResultAttribute.SPI_PERCENTAGE)) self.SPI = details.SPI;
            if (source.HasValue(ResultAttribute.MATCH_MATCHED_ION_SCORE)) self.MatchIonScore = details.MatchedIonScore;
        }

        public BioMatchMSMSDetailsPlus(BioMatchMSMSDetailsPlus source)
            : base(source)
        {
            ValueDictionary.OwningClass = GetType().Name;
        }

        /// <summary>
        /// Points the definitions back at the shared static set after deserialization, because
        /// static fields are not part of the serialized data.
        /// </summary>
        protected BioMatchMSMSDetailsPlus(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_attDefs = m_attrDefs;
            u = new UnitDictionary(m_unitDict);
        }

        /// <summary>
        /// Hands the base class the shared definitions rather than a new set.
        /// </summary>
        protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
        {
            toInitialize = m_attrDefs;
        }

        protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
        {
            toInitialize = m_unitDict;
        }

        /// <summary>The matched product ions (the rows below).</summary>
        public IList<IBioMatchProductIonPlus> FragmentList
        {
            get
            {
                // Built anew on each read from the child rows that are product ions. Other child
                // rows are skipped, and adding to or removing from the returned list leaves the
                // rows unchanged.
                List<IBioMatchProductIonPlus> fragments = new List<IBioMatchProductIonPlus>();
                foreach (IIdentificationResults item in this)
                {
                    IBioMatchProductIonPlus fragment = item as IBioMatchProductIonPlus;
                    if (fragment != null)
                    {
                        fragments.Add(fragment);
                    }
                }
                return fragments;
            }
        }

        private double GetDouble(ResultAttribute attribute)
        {
            return ((IResultAttributes)this).HasValue(attribute) ? Convert.ToDouble(ValueDictionary[attribute]) : double.NaN;
        }

        /// <summary>
        /// Unset integers read as 0, so a missing charge or ion count looks the same as a stored 0;
        /// check HasValue when the difference matters.
        /// </summary>
        private int GetInt(ResultAttribute attribute)
        {
            return ((IResultAttributes)this).HasValue(attribute) ? Convert.ToInt32(ValueDictionary[attribute]) : 0;
        }

        /// <summary>
        /// Both Clone forms use the copy constructor, so ICloneable and the interface give the same
        /// kind of copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return new BioMatchMSMSDetailsPlus(this);
        }

        IBioMatchMSMSDetailsPlus IBioMatchMSMSDetailsPlus.Clone()
        {
            return new BioMatchMSMSDetailsPlus(this);
        }

        public double BioMSMSScore
        {
            // Reads NaN when never set, for example on a row converted from details that had no
            // score.
            get { return GetDouble(ResultAttribute.BIOMSMS_SCORE); }
            set { ValueDictionary[ResultAttribute.BIOMSMS_SCORE] = value; }
        }

        public double SPI
        {
            get { return GetDouble(ResultAttribute.SPI_PERCENTAGE); }
            set { ValueDictionary[ResultAttribute.SPI_PERCENTAGE] = value; }
        }

        public double MatchIonScore
        {
            get { return GetDouble(ResultAttribute.MATCH_MATCHED_ION_SCORE); }
            set { ValueDictionary[ResultAttribute.MATCH_MATCHED_ION_SCORE] = value; }
        }

        public int BIonCount
        {
            get { return GetInt(ResultAttribute.MATCH_B_ION_COUNT); }
            set { ValueDictionary[ResultAttribute.MATCH_B_ION_COUNT] = value; }
        }

        public int YIonCount
        {
            get { return GetInt(ResultAttribute.MATCH_Y_ION_COUNT); }
            set { ValueDictionary[ResultAttribute.MATCH_Y_ION_COUNT] = value; }
        }

        public double CollisionEnergy
        {
            get { return GetDouble(ResultAttribute.COLLISION_ENERGY); }
            set { ValueDictionary[ResultAttribute.COLLISION_ENERGY] = value; }
        }

        public double FragmentorVoltage
        {
            get { return GetDouble(ResultAttribute.FRAGMENTOR_VOLTAGE); }
            set { ValueDictionary[ResultAttribute.FRAGMENTOR_VOLTAGE] = value; }
        }

        public double PrecursorMZ
        {
            // Stored under MATCH_MASS, the attribute the conversion constructor checks before
            // copying PrecursorMZ.
            get { return GetDouble(ResultAttribute.MATCH_MASS); }
            set { ValueDictionary[ResultAttribute.MATCH_MASS] = value; }
        }

        public double PrecursorTargetedMZ
        {
            get { return GetDouble(ResultAttribute.TARGETED_MZ); }
            set { ValueDictionary[ResultAttribute.TARGETED_MZ] = value; }
        }

        public int PrecursorZ
        {
            get { return GetInt(ResultAttribute.BIOMSMS_PRECURSOR_CHARGE); }
            // Written under BIOMSMS_PRECURSOR_CHARGE, the same attribute the conversion
            // constructor checks before copying the charge.
            set { ValueDictionary[ResultAttribute.BIOMSMS_PRECURSOR_CHARGE] = value; }
        }
    }

    /// <summary>A matched product ion of a sequence match as a row of the combined results.</summary>
    [Serializable]
    public class BioMatchProductIonPlus : IdentificationResults, IBioMatchProductIonPlus, ICloneable, ISerializable
    {
        private static string NestedTableName = "BioMatchProductIonPlus";

        [NonSerialized]
        public static AttributeDefinitions m_attrDefs = null;

        [NonSerialized]
        public static UnitDictionary m_unitDict = null;

        /// <summary>
        /// Defines the nine attributes a product ion row may hold. Names, sequence and terminal
        /// residues are strings, and only accurate masses get the m/z unit.
        /// </summary>
        static BioMatchProductIonPlus()
        {
            m_attrDefs = new AttributeDefinitions(NestedTableName);
            m_attrDefs.Add(ResultAttribute.MATCH_MEASURED_FRAGMENT_MASS, typeof(double), DataValueType.AmountAccurateMass, false, false);
            m_attrDefs.Add(ResultAttribute.AMOUNT_MEASURED, typeof(double), DataValueType.AbsoluteAbundance, false, false);
            m_attrDefs.Add(ResultAttribute.MATCH_FRAGMENT_CHARGE, typeof(int), DataValueType.Index, false, false);
            m_attrDefs.Add(ResultAttribute.MATCH_FRAGMENT_MASS, typeof(double), DataValueType.AmountAccurateMass, false, false);
            m_attrDefs.Add(ResultAttribute.MOLECULE_NAME, typeof(string), DataValueType.Index, false, false);
            m_attrDefs.Add(ResultAttribute.BIOMSMS_MATCH_FRAGMENT_SEQUENCE, typeof(string), DataValueType.Index, false, false);
            m_attrDefs.Add(ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONNTERMINAL, typeof(string), DataValueType.Index, false, false);
            m_attrDefs.Add(ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONCTERMINAL, typeof(string), DataValueType.Index, false, false);
            m_attrDefs.Add(ResultAttribute.MZ_ERROR_PPM, typeof(double), DataValueType.MassErrorSpread, false, false);
            m_unitDict = new UnitDictionary();
            m_unitDict.Add(DataValueType.AmountAccurateMass, DataUnit.MassPerCharge);
        }

        public BioMatchProductIonPlus()
            : base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
        {
            ValueDictionary.OwningClass = GetType().Name;
        }

        /// <summary>The values of a matched product ion.</summary>
        public BioMatchProductIonPlus(IBioMatchProductIon ion)
            : this()
        {
            // A null ion gives an empty row.
            if (ion == null)
            {
                return;
            }
            IResultAttributes source = ion;
            // Copies every attribute that the ion has a value for and that these definitions
            // support. Any other attribute on the ion is dropped silently, so a new field must be
            // added in the static constructor to survive the copy.
            foreach (ResultAttribute attribute in source.ValuedAttributes)
            {
                if (m_attrDefs.IsSupported(attribute))
                {
                    ValueDictionary[attribute] = source.Value(attribute);
                }
            }
        }

        public BioMatchProductIonPlus(BioMatchProductIonPlus source)
            : base(source)
        {
            ValueDictionary.OwningClass = GetType().Name;
        }

        /// <summary>
        /// Points the definitions back at the shared static set, because static fields do not come
        /// back with deserialization.
        /// </summary>
        protected BioMatchProductIonPlus(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_attDefs = m_attrDefs;
            u = new UnitDictionary(m_unitDict);
        }

        protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
        {
            toInitialize = m_attrDefs;
        }

        protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
        {
            toInitialize = m_unitDict;
        }

        private double GetDouble(ResultAttribute attribute)
        {
            return ((IResultAttributes)this).HasValue(attribute) ? Convert.ToDouble(ValueDictionary[attribute]) : double.NaN;
        }

        /// <summary>
        /// Unset strings read as empty rather than null, so this getter can't tell an unset value
        /// from a stored empty string.
        /// </summary>
        private string GetString(ResultAttribute attribute)
        {
            return ((IResultAttributes)this).HasValue(attribute) ? Convert.ToString(ValueDictionary[attribute]) : string.Empty;
        }

        /// <summary>
        /// Both Clone forms copy through the base copy constructor and give the same result.
        /// </summary>
        object ICloneable.Clone()
        {
            return new BioMatchProductIonPlus(this);
        }

        IBioMatchProductIonPlus IBioMatchProductIonPlus.Clone()
        {
            return new BioMatchProductIonPlus(this);
        }

        public double ProductIonMeasuredMZ
        {
            // ProductIonMeasuredMZ and ProductIonMZ are stored under separate attributes, and both
            // read NaN when unset.
            get { return GetDouble(ResultAttribute.MATCH_MEASURED_FRAGMENT_MASS); }
            set { ValueDictionary[ResultAttribute.MATCH_MEASURED_FRAGMENT_MASS] = value; }
        }

        public double ProductIonMZ
        {
            get { return GetDouble(ResultAttribute.MATCH_FRAGMENT_MASS); }
            set { ValueDictionary[ResultAttribute.MATCH_FRAGMENT_MASS] = value; }
        }

        public double ProductIonMeasuredAbundance
        {
            get { return GetDouble(ResultAttribute.AMOUNT_MEASURED); }
            set { ValueDictionary[ResultAttribute.AMOUNT_MEASURED] = value; }
        }

        public double MZDeltaPPM
        {
            // Stored under MZ_ERROR_PPM as a mass-error-spread value, which has no entry in the
            // unit dictionary.
            get { return GetDouble(ResultAttribute.MZ_ERROR_PPM); }
            set { ValueDictionary[ResultAttribute.MZ_ERROR_PPM] = value; }
        }

        public int ProductIonZ
        {
            // Reads 0 when unset, like the integer getter of the details row.
            get { return ((IResultAttributes)this).HasValue(ResultAttribute.MATCH_FRAGMENT_CHARGE) ? Convert.ToInt32(ValueDictionary[ResultAttribute.MATCH_FRAGMENT_CHARGE]) : 0; }
            set { ValueDictionary[ResultAttribute.MATCH_FRAGMENT_CHARGE] = value; }
        }

        public string ProductIonName
        {
            get { return GetString(ResultAttribute.MOLECULE_NAME); }
            set { ValueDictionary[ResultAttribute.MOLECULE_NAME] = value; }
        }

        public string ProductIonSequence
        {
            get { return GetString(ResultAttribute.BIOMSMS_MATCH_FRAGMENT_SEQUENCE); }
            set { ValueDictionary[ResultAttribute.BIOMSMS_MATCH_FRAGMENT_SEQUENCE] = value; }
        }

        public string AAonNTerm
        {
            get { return GetString(ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONNTERMINAL); }
            set { ValueDictionary[ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONNTERMINAL] = value; }
        }

        public string AAonCTerm
        {
            get { return GetString(ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONCTERMINAL); }
            set { ValueDictionary[ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONCTERMINAL] = value; }
        }
    }
}
