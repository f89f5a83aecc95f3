/*
 * Represents one spectral library hit at a single collision energy as a row in a nested
 * "LibHitPerCE" table. Scores, precursor m/z, compound details and library info live in a value
 * dictionary keyed by ResultAttribute with static shared definitions. They are reached through
 * explicit ILibHitPerCE properties, so callers must go through that interface. The constructor
 * from a search hit copies each value the hit reports as present, and also keeps the hit's
 * structure and its library and target spectra in plain fields outside the dictionary.
 * Serialization adds a version that is checked on load, and the static definitions are reattached
 * after the base constructor.
 */
using System;
using Agilent.MassSpectrometry.PeptideServer.PeptideLibDataEntity;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Serializable()]
    public class LibHitPerCE : IdentificationResults, ILibHitPerCE
    {
        //These fields are added for persistence
        static string NestedTableName = "LibHitPerCE";
        /// <summary>
        /// Initialized after NestedTableName, since static initializers run in textual order,
        /// giving "LibHitPerCE+". It forms the serialization key "LibHitPerCE+m_version".
        /// </summary>
        static string NestedTableNameAsPREFIX = NestedTableName + "+";
        const string VERSION_STRING = "m_version";
        /// <summary>
        /// Written on serialization and copied by the copy constructor. No constructor sets it from
        /// anything else, so it stays 0.
        /// </summary>
        readonly int m_version;
        private const string VALUEDICT_STRING = "m_valueDict";

        //new for LCSpectral library search
        [NonSerialized]
        private string m_structure;
        /// <summary>
        /// Together with m_structure above, these hold hit data outside the value dictionary. Only
        /// the hit constructor sets them; the copy and deserializing constructors here leave all
        /// three null.
        /// </summary>
        private ISpectrum m_libSpectrum;
        private ISpectrum m_tgtSpectrum;


        /// <summary>
        /// Shared definitions built once, with every attribute in the c_LibSearch category.
        /// </summary>
        [NonSerialized]
        static public AttributeDefinitions m_attrDefs = null;
        [NonSerialized]
        static public UnitDictionary m_unitDict = null;

        /// <summary>
        /// NestedTableName is declared above and already assigned when this runs.
        /// </summary>
        static LibHitPerCE()
        {
            InitializeAttrDefs();
            InitializeUnitDict();
        }

        private static void InitializeAttrDefs()
        {
            m_attrDefs = new AttributeDefinitions(NestedTableName);
            m_attrDefs.Add(ResultAttribute.ID, Compound.c_LibSearch, typeof(Int64), DataValueType.Custom, false, true, true);

            m_attrDefs.Add(ResultAttribute.CompoundName, Compound.c_LibSearch, typeof(String), DataValueType.Custom, false, false, true);
            m_attrDefs.Add(ResultAttribute.CollisionEnergy, Compound.c_LibSearch, typeof(Double), DataValueType.NormalizedCollisionEnergy, false, false, true);

            m_attrDefs.Add(ResultAttribute.PrecursorMZ, Compound.c_LibSearch, typeof(Double), DataValueType.Mz, false, false, true);
            // The interface's MatchScore reads and writes this LibraryMatchScore attribute.
            m_attrDefs.Add(ResultAttribute.LibraryMatchScore, Compound.c_LibSearch, typeof(Double), DataValueType.Score100, false, false, true);
            m_attrDefs.Add(ResultAttribute.ForwardScore, Compound.c_LibSearch, typeof(Double), DataValueType.Score100, false, false, true);
            m_attrDefs.Add(ResultAttribute.ReverseScore, Compound.c_LibSearch, typeof(Double), DataValueType.Score100, false, false, true);

            m_attrDefs.Add(ResultAttribute.NumSpecPeaks, Compound.c_LibSearch, typeof(Int32), DataValueType.Custom, false, false, true);

            m_attrDefs.Add(ResultAttribute.LibraryPath, Compound.c_LibSearch, typeof(String), DataValueType.Custom, false, false, true);
            m_attrDefs.Add(ResultAttribute.Notes, Compound.c_LibSearch, typeof(String), DataValueType.Custom, false, false, true);
            m_attrDefs.Add(ResultAttribute.IonSpecies, Compound.c_LibSearch, typeof(String), DataValueType.Custom, false, false, true);
            m_attrDefs.Add(ResultAttribute.HitFlags, Compound.c_LibSearch, typeof(String), DataValueType.Custom, false, false, true);

        }

        private static void InitializeUnitDict()
        {
            m_unitDict = new UnitDictionary();

            m_unitDict.Add(DataValueType.Mz, DataUnit.MassUnitDa);
            m_unitDict.Add(DataValueType.Normalized, DataUnit.Unitless); // Unitless data unit should pass through textreports unconverted
        }

        public LibHitPerCE() :
            base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
        {
            ValueDictionary.OwningClass = GetType().Name;
        }

        /// <summary>
        /// The hit must be a SpectralLibrarySearchHit. The as-cast result is used without a null
        /// check, so any other implementation makes the first HasValue call throw
        /// NullReferenceException. Each value is copied only if the hit reports it, and some are
        /// renamed: MzOfInterest becomes PrecursorMZ, and MatchFactor becomes the LibraryMatchScore
        /// behind MatchScore.
        /// </summary>
        public LibHitPerCE(ISpectralLibrarySearchHit spectralLibHit) :
            base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
        {
            ValueDictionary.OwningClass = GetType().Name;

            IResultAttributes shit = spectralLibHit as SpectralLibrarySearchHit;
            if (shit.HasValue(ResultAttribute.CompoundName))
                this.ValueDictionary[ResultAttribute.CompoundName] = spectralLibHit.CompoundName;
            if (shit.HasValue(ResultAttribute.CollisionEnergy))
                (this as ILibHitPerCE).CollisionEnergy = spectralLibHit.CollisionEnergy;
            if (shit.HasValue(ResultAttribute.MzOfInterest))
                (this as ILibHitPerCE).PrecursorMZ = spectralLibHit.MzOfInterest;
            if (shit.HasValue(ResultAttribute.MatchFactor))
                (this as ILibHitPerCE).MatchScore = spectralLibHit.MatchFactor;
            if (shit.HasValue(ResultAttribute.ReverseScore))
                (this as ILibHitPerCE).ReverseScore = spectralLibHit.ReverseScore;
            if (shit.HasValue(ResultAttribute.ForwardScore))
                (this as ILibHitPerCE).ForwardScore = spectralLibHit.ForwardScore;

            if (shit.HasValue(ResultAttribute.Notes))
                (this as ILibHitPerCE).Notes = spectralLibHit.Notes;
            if (shit.HasValue(ResultAttribute.LibraryPath))
                (this as ILibHitPerCE).LibraryPath = spectralLibHit.LibraryPath;
            if (shit.HasValue(ResultAttribute.IonSpecies))
                (this as ILibHitPerCE).IonSpecies = spectralLibHit.IonSpecies;
            if (shit.HasValue(ResultAttribute.HitFlags))
                this.ValueDictionary[ResultAttribute.HitFlags] = spectralLibHit.HitFlags;

            // NumSpecPeaks is then set to the peak count of the library spectrum, so the hit's
            // LibrarySpectrum must not be null.
            m_structure = spectralLibHit.Structure;
            m_libSpectrum = spectralLibHit.LibrarySpectrum;
            m_tgtSpectrum = spectralLibHit.TargetSpectrum;
            (this as ILibHitPerCE).NumSpecPeaks = m_libSpectrum.Count;
        }


        /// <summary>
        /// Used by ICloneable.Clone. State held by the base is handled by base(source) and only
        /// m_version is copied here, so Structure and both spectra are null on the copy.
        /// </summary>
        public LibHitPerCE(LibHitPerCE source) : base(source)
        {
            m_version = source.m_version;
            ValueDictionary.OwningClass = GetType().Name;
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

        #region ILibHitPerCE Members

        double ILibHitPerCE.CollisionEnergy
        {
            get { return (double)(ValueDictionary[ResultAttribute.CollisionEnergy]); }
            set { ValueDictionary[ResultAttribute.CollisionEnergy] = value; }
        }

        double ILibHitPerCE.PrecursorMZ
        {
            get { return (double)(ValueDictionary[ResultAttribute.PrecursorMZ]); }
            set { ValueDictionary[ResultAttribute.PrecursorMZ] = value; }
        }

        double ILibHitPerCE.MatchScore
        {
            get { return (double)(ValueDictionary[ResultAttribute.LibraryMatchScore]); }
            set { ValueDictionary[ResultAttribute.LibraryMatchScore] = value; }
        }

        double ILibHitPerCE.ForwardScore
        {
            get { return (double)(ValueDictionary[ResultAttribute.ForwardScore]); }
            set { ValueDictionary[ResultAttribute.ForwardScore] = value; }
        }

        double ILibHitPerCE.ReverseScore
        {
            get { return (double)(ValueDictionary[ResultAttribute.ReverseScore]); }
            set { ValueDictionary[ResultAttribute.ReverseScore] = value; }
        }

        long ILibHitPerCE.ID
        {
            get { return (long)(ValueDictionary[ResultAttribute.ID]); }
            set { ValueDictionary[ResultAttribute.ID] = value; }
        }

        /// <summary>
        /// Unboxes to int, matching the Int32 type in the definitions. The hit constructor stores
        /// the library spectrum's Count here.
        /// </summary>
        int ILibHitPerCE.NumSpecPeaks
        {
            get { return (int)(ValueDictionary[ResultAttribute.NumSpecPeaks]); }
            set { ValueDictionary[ResultAttribute.NumSpecPeaks] = value; }
        }

        string ILibHitPerCE.LibraryPath
        {
            get { return (string)(ValueDictionary[ResultAttribute.LibraryPath]); }
            set { ValueDictionary[ResultAttribute.LibraryPath] = value; }
        }

        string ILibHitPerCE.Notes
        {
            get { return (string)(ValueDictionary[ResultAttribute.Notes]); }
            set { ValueDictionary[ResultAttribute.Notes] = value; }
        }

        string ILibHitPerCE.IonSpecies
        {
            get { return (string)(ValueDictionary[ResultAttribute.IonSpecies]); }
            set { ValueDictionary[ResultAttribute.IonSpecies] = value; }
        }

        string ILibHitPerCE.HitFlags
        {
            get { return (string)(ValueDictionary[ResultAttribute.HitFlags]); }
            set { ValueDictionary[ResultAttribute.HitFlags] = value; }
        }


        #endregion

        #region ICloneable Members

        /// <summary>
        /// Calls the copy constructor directly rather than going through VMakeClone as the other
        /// two classes do.
        /// </summary>
        object ICloneable.Clone()
        {
            return new LibHitPerCE(this);
        }

        #endregion

        /// <summary>
        /// Rejects with SerializationException only versions above 0, then reattaches the static
        /// definitions and units to the base fields. Nothing read here restores Structure or the
        /// spectra.
        /// </summary>
        protected LibHitPerCE(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                int m_version = info.GetInt32(NestedTableNameAsPREFIX + VERSION_STRING);

                if (m_version > 0)
                    throw (new SerializationException("Unrecognized m_version for LibHitPerCE deserialization: " + m_version));

                // Static definitions
                m_attDefs = LibHitPerCE.m_attrDefs;
                u = m_unitDict;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Writes the version under "LibHitPerCE+m_version", the key the deserializing constructor
        /// reads.
        /// </summary>
        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue(NestedTableNameAsPREFIX + VERSION_STRING, this.m_version);
        }

        #region LC Spectral library additions

        /// <summary>
        /// Only Structure has a setter; the spectra can be set only by the hit constructor.
        /// </summary>
        public string Structure
        {
            get { return m_structure; }
            set { m_structure = value; }
        }

        public ISpectrum LibrarySpectrum
        {
            get { return m_libSpectrum; }
        }

        public ISpectrum TargetSpectrum
        {
            get { return m_tgtSpectrum; }
        }

        #endregion

    }
}
