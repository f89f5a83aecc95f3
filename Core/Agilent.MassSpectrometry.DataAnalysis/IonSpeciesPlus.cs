/*
 * Represents one ion species result as a row in a nested "IonSpeciesPlus" table. Typed properties
 * read and write a value dictionary keyed by ResultAttribute, whose allowed attributes and units
 * come from static definitions built once in the static constructor. The object is itself a list
 * of identification results, and its isotope view is the subset of those entries that are
 * ICombineIsotope. ComputeDynamicAttributesOnIsotopes walks that view and writes derived
 * percentages and mass differences back onto each isotope. Cloning runs through VMakeClone and the
 * copy constructor, and serialization adds one version number that the deserializing constructor
 * checks before reattaching the static definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq; //for query operator
using System.Data;
using System.Runtime.Serialization;
using Agilent.MassSpectrometry.FormulaGenLib;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Serializable()]
    public class IonSpeciesPlus : IdentificationResults, ISpecies
    {
        /// <summary>
        /// Shared by all instances: the constructors pass this same object to the base. It is built
        /// once by the static constructor and reassigned on deserialization, because static fields
        /// are not part of the stream.
        /// </summary>
        [NonSerialized]
        static public AttributeDefinitions m_attrDefs = null;
        /// <summary>
        /// Maps value types to units: Mz values in Da, Normalized values unitless. Each constructor
        /// hands its instance a new UnitDictionary built from this one.
        /// </summary>
        static public UnitDictionary m_unitDict = null;

        /// <summary>
        /// NestedTableName is declared further down, but its static initializer runs before this
        /// body, so the definitions are created with the right table name.
        /// </summary>
        static IonSpeciesPlus()
        {
            InitializeAttrDefs();
            InitializeUnitDict();
        }

        /// <summary>
        /// The copy constructor carries this over and VGetObjectData writes it. Nothing else here
        /// assigns it, so it stays at its default of zero.
        /// </summary>
        readonly int m_version;

        private static void InitializeAttrDefs()
        {
            // Identity, formula, charge, m/z and abundance go under c_General. The match scores go
            // under c_MFG with the Score100 value type.
            m_attrDefs = new AttributeDefinitions(NestedTableName);
            m_attrDefs.Add(ResultAttribute.ID, Compound.c_General, typeof(Int64), DataValueType.Custom, false, true, true);
            m_attrDefs.Add(ResultAttribute.IonSpecies, Compound.c_General, typeof(string), DataValueType.Custom, false, false, true);
            m_attrDefs.Add(ResultAttribute.IonFormula, Compound.c_General, typeof(string), DataValueType.Custom, false, false, true);
            m_attrDefs.Add(ResultAttribute.ChargeState, Compound.c_General, typeof(int), DataValueType.Custom, false, false, true);
            m_attrDefs.Add(ResultAttribute.Mz, Compound.c_General, typeof(double), DataValueType.Mz, false, false, true);
            m_attrDefs.Add(ResultAttribute.Abundance, Compound.c_General, typeof(double), DataValueType.Normalized, false, false, true);
            m_attrDefs.Add(ResultAttribute.OverallMatchScore, Compound.c_MFG, typeof(double), DataValueType.Score100, false, false, true);
            m_attrDefs.Add(ResultAttribute.IsotopeAbundanceMatchProbability, Compound.c_MFG, typeof(double), DataValueType.Score100, false, false, true);
            m_attrDefs.Add(ResultAttribute.IsotopeSpacingMatchProbability, Compound.c_MFG, typeof(double), DataValueType.Score100, false, false, true);
            m_attrDefs.Add(ResultAttribute.MassMatchProbability, Compound.c_MFG, typeof(double), DataValueType.Score100, false, false, true);
            m_attrDefs.Add(ResultAttribute.MatchScore, Compound.c_MFG, typeof(double), DataValueType.Score100, false, false, true);
            m_attrDefs.Add(ResultAttribute.FragmentMatchScore, Compound.c_MFG, typeof(double), DataValueType.Score100, false, false, true);
        }

        private static void InitializeUnitDict()
        {
            m_unitDict = new UnitDictionary();

            m_unitDict.Add(DataValueType.Mz, DataUnit.MassUnitDa);
            m_unitDict.Add(DataValueType.Normalized, DataUnit.Unitless);
        }

        /// <summary>
        /// Starts with no values over the shared definitions. OwningClass takes the runtime type
        /// name, so a subclass reports its own name.
        /// </summary>
        public IonSpeciesPlus() :
            base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
        {
            ValueDictionary.OwningClass = GetType().Name;
        }

        /// <summary>
        /// Used by VMakeClone. State held by the base is handled by base(source), and only
        /// m_version is copied here.
        /// </summary>
        public IonSpeciesPlus(IonSpeciesPlus source) : base(source)
        {
            m_version = source.m_version;
            ValueDictionary.OwningClass = GetType().Name;
        }

        /// <summary>
        /// Copies from the formula each supported attribute it has a value for and leaves the rest
        /// unset. For example, a formula carrying only Mz and IonFormula gives an object whose
        /// HasValue is false for every score. The formula must also implement IResultAttributes,
        /// since the as-cast result is used without a null check.
        /// </summary>
        public IonSpeciesPlus(IFormula formula)
            : base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
        {
            ValueDictionary.OwningClass = GetType().Name;

            foreach (ResultAttribute att in base.AttrDefDictionary.SupportedAttributes)
            {
                if ((formula as IResultAttributes).HasValue(att))
                {
                    ValueDictionary[att] = (formula as IResultAttributes).Value(att);
                }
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

        #region ISerializable Members

        /// <summary>
        /// Writes the version under "IonSpeciesPlus+m_version" after the base data. The
        /// deserializing constructor reads the same key, so both strings must change together.
        /// </summary>
        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            string prefix = "IonSpeciesPlus" + "+";
            info.AddValue(prefix + "m_version", this.m_version);
        }

        #endregion

        /// <summary>
        /// Used both as the table name of the attribute definitions and as the name passed to the
        /// base constructor.
        /// </summary>
        public static string NestedTableName = "IonSpeciesPlus";

        /// <summary>
        /// Accepts only version 0; any other value raises SerializationException. The definitions
        /// and units are static and not in the stream, which is why they are pointed back at the
        /// shared objects after the base constructor runs.
        /// </summary>
        protected IonSpeciesPlus(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                string prefix = "IonSpeciesPlus" + "+";
                int m_version = info.GetInt32(prefix + "m_version");

                if (m_version != 0)
                    throw (new SerializationException("Unrecognized m_version for IonSpeciesPlus deserialization: " + m_version));

                // Static definitions
                m_attDefs = IonSpeciesPlus.m_attrDefs;
                u = m_unitDict;
            }
            catch
            {
                throw;
            }
        }

        #region ISpecies Members

        /// <summary>
        /// This getter and most others unbox directly, so the stored object must be exactly the
        /// declared type, a long here. Only Abundance checks HasValue first.
        /// </summary>
        public long ID
        {
            get { return (long)(ValueDictionary[ResultAttribute.ID]); }
            set { ValueDictionary[ResultAttribute.ID] = value; }
        }

        public double Abundance
        {
            // Returns NaN when no abundance has been stored, rather than reading an absent entry.
            get { return this.HasValue(ResultAttribute.Abundance) ? (double)(ValueDictionary[ResultAttribute.Abundance]) : Double.NaN; }
            set { ValueDictionary[ResultAttribute.Abundance] = value; }
        }
        public double Mz
        {
            get { return (double)(ValueDictionary[ResultAttribute.Mz]); }
            set { ValueDictionary[ResultAttribute.Mz] = value; }
        }
        public string IonSpecies
        {
            get { return (string)(ValueDictionary[ResultAttribute.IonSpecies]); }
            set { ValueDictionary[ResultAttribute.IonSpecies] = value; }
        }
        public string IonFormula
        {
            get { return (string)(ValueDictionary[ResultAttribute.IonFormula]); }
            set { ValueDictionary[ResultAttribute.IonFormula] = value; }
        }

        public int ChargeState
        {
            // Convert.ToInt32 accepts any convertible numeric stored for the charge, unlike the
            // direct unboxing casts in the other getters.
            get { return Convert.ToInt32(ValueDictionary[ResultAttribute.ChargeState]); }
            set { ValueDictionary[ResultAttribute.ChargeState] = value; }
        }

        //MFG scores
        /// <summary>
        /// Ion Match Scores
        /// </summary>
        public double OverallMatchScore
        {
            get { return (double)(ValueDictionary[ResultAttribute.OverallMatchScore]); }
            set { ValueDictionary[ResultAttribute.OverallMatchScore] = value; }
        }
        public double IsotopeAbundanceMatchProbability
        {
            get { return (double)(ValueDictionary[ResultAttribute.IsotopeAbundanceMatchProbability]); }
            set { ValueDictionary[ResultAttribute.IsotopeAbundanceMatchProbability] = value; }
        }
        public double IsotopeSpacingMatchProbability
        {
            get { return (double)(ValueDictionary[ResultAttribute.IsotopeSpacingMatchProbability]); }
            set { ValueDictionary[ResultAttribute.IsotopeSpacingMatchProbability] = value; }
        }
        public double MassMatchProbability
        {
            get { return (double)(ValueDictionary[ResultAttribute.MassMatchProbability]); }
            set { ValueDictionary[ResultAttribute.MassMatchProbability] = value; }
        }
        public double MatchScore
        {
            get { return (double)(ValueDictionary[ResultAttribute.MatchScore]); }
            set { ValueDictionary[ResultAttribute.MatchScore] = value; }
        }
        
        //Isotope-Substructure Rule Scores
        public double FragmentMatchScore
        {
            get { return (double)(ValueDictionary[ResultAttribute.FragmentMatchScore]); }
            set { ValueDictionary[ResultAttribute.FragmentMatchScore] = value; }
        }

        /// <summary>
        /// Builds a new list on every access by keeping this object's own entries that are
        /// ICombineIsotope, in their original order, and skipping other result types. Setting
        /// values on the returned items changes the same isotope objects held here, but adding to
        /// or removing from the list does not.
        /// </summary>
        public System.Collections.Generic.IList<ICombineIsotope> IsotopeList
        {
            get 
            {
                List<ICombineIsotope> isotope_list = new List<ICombineIsotope>();
                for (int i = 0; i < this.IonSpeciesIdentificationResults.Count; i++)
                {
                    ICombineIsotope isotope = this.IonSpeciesIdentificationResults[i] as ICombineIsotope;
                    if (isotope != null)
                        isotope_list.Add(isotope);
                }
                return isotope_list;
            }
        }

        /// <summary>
        /// The object itself serves as the list of identification results; no separate collection
        /// is kept.
        /// </summary>
        public System.Collections.Generic.IList<Agilent.MassSpectrometry.DataAnalysis.IIdentificationResults> IonSpeciesIdentificationResults
        {
            get { return this; }
        }
        #endregion

        #region ISpecies Members


        /// <summary>
        /// Height percentages are set only if every isotope has Height. Calculated percentages are
        /// set only if every isotope has CalculatedAbundance, the attribute behind
        /// CalculatedHeight. Mass differences are set for each isotope that has both m/z values.
        /// MaxHeight returns the largest Height, or 0 when heights are not all present or there are
        /// no isotopes. Example: heights 50, 100 and 50 give max 100 and sum 200, so the first
        /// isotope gets HeightPercent 50 and HeightSumPercent 25.
        /// </summary>
        public void ComputeDynamicAttributesOnIsotopes(out double MaxHeight)
        {
            MaxHeight = 0;
            bool hasCalculatedAbundance = true;
            bool hasAbundance = true;
            // Taken once, so the scan, Max and Sum all see the same isotopes. Later IsotopeList
            // accesses rebuild a list with the same items in the same order, so index i names the
            // same isotope in both.
            IList<ICombineIsotope> isolist = this.IsotopeList;
            foreach (ICombineIsotope iso in isolist)
            {
                IResultAttributes isoAtt = iso as IResultAttributes;
                if (!isoAtt.HasValue(ResultAttribute.CalculatedAbundance)) hasCalculatedAbundance = false;
                if (!isoAtt.HasValue(ResultAttribute.Height)) hasAbundance = false;
            }
            // Each of these stays NaN when its branch is skipped.
            double MaxCalculatedAbundance = double.NaN, CalculatedAbundanceSum = double.NaN, maxAbundance = double.NaN, abundanceSum = double.NaN;
            if (hasCalculatedAbundance && isolist.Count > 0)
            {
                // With no isotopes the flags stay true, so the count is checked because LINQ Max
                // over an empty sequence of doubles throws.
                MaxCalculatedAbundance = isolist.Max(a => a.CalculatedHeight);
                CalculatedAbundanceSum = isolist.Sum(a => a.CalculatedHeight);
            }
            if (hasAbundance && isolist.Count > 0)
            {
                maxAbundance = isolist.Max(a => a.Height);
                abundanceSum = isolist.Sum(a => a.Height);
                MaxHeight = maxAbundance;
            }
            for (int i = 0; i < this.IsotopeList.Count; i++)
            {
                if (hasCalculatedAbundance)
                {
                    IsotopeList[i].CalculatedHeightPercent = isolist[i].CalculatedHeight / MaxCalculatedAbundance * 100;
                    IsotopeList[i].CalculatedHeightSumPercent = isolist[i].CalculatedHeight / CalculatedAbundanceSum * 100;
                }
                if (hasAbundance)
                {
                    IsotopeList[i].HeightPercent = isolist[i].Height / maxAbundance * 100;
                    IsotopeList[i].HeightSumPercent = isolist[i].Height / abundanceSum * 100;
                }
                if (((IResultAttributes)IsotopeList[i]).HasValue(ResultAttribute.CalculatedMz) && ((IResultAttributes)IsotopeList[i]).HasValue(ResultAttribute.Mz))
                {
                    // Example: CalculatedMz 100.0010 and Mz 100.0000 give Difference 0.001 × 1000
                    // = 1 and RelativeDifference 0.001 / 100 × 1e6 = 10.
                    IsotopeList[i].Difference = (IsotopeList[i].CalculatedMz - IsotopeList[i].Mz) * 1000; //milliMass
                    IsotopeList[i].RelativeDifference = (IsotopeList[i].CalculatedMz - IsotopeList[i].Mz) / IsotopeList[i].Mz * 1e6;//ppm
                }
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Both Clone forms go through VMakeClone, so overriding that one method changes what
        /// either form returns.
        /// </summary>
        public Agilent.MassSpectrometry.DataAnalysis.ISpecies Clone()
        {
            return (this.VMakeClone() as ISpecies);
        }

        object ICloneable.Clone()
        {
            return this.VMakeClone();
        }

        /// <summary>
        /// Builds the copy with the copy constructor, keeping the runtime type IonSpeciesPlus.
        /// </summary>
        protected override object VMakeClone()
        {
            return new IonSpeciesPlus(this);
        }

        #endregion
    }
}
