/*
 * Holds one bio match hit: the scores, masses and match text for one candidate match against a
 * compound, plus a list of MS/MS detail records. Most properties read and write entries in a
 * ResultAttributeValueDictionary, whose attribute definitions and unit mappings are built once in
 * static fields and shared by every instance. Location and Description are kept in plain fields
 * outside that dictionary. The IResultAttributeDefinitions and IResultAttributes members forward
 * to the dictionary or its definitions. Custom ISerializable code writes versioned, prefixed
 * entries and, on reading them back, re-binds the dictionary to the shared static definitions and
 * units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime.Serialization;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region BioMatchHit Class
    /// <summary>
    /// BioMatchHit implements IBioMatchHit, which represents a bio match hit result on a compound, the seqeunce mathed and matched MSMS details. 
    /// IBioMatchHit inherits from IResultAttributeDefinitions and IResultAttributes. 
    /// </summary>    

  [Serializable]
  public class BioMatchHit : IBioMatchHit, ISerializable
  {
    // ReSharper disable NotAccessedField.Local
    // Internal version scheme for ISerializable
    private readonly int m_version = 0;
    // ReSharper restore NotAccessedField.Local

    #region Data Members

    private E_MATCH_MASS_SETS m_description;
    /// <summary>
    /// Kept outside the value dictionary, so clearing attribute values leaves it unchanged and it
    /// is serialized as its own entry.
    /// </summary>
    private DigestLocationCollection m_location;
    /// <summary>
    /// Backing store for every attribute-based property below; each getter casts the stored object
    /// to the property's type.
    /// </summary>
    private ResultAttributeValueDictionary m_valueDict;

    /// <summary>
    /// Shared by all instances and guarded by m_threadLock while it is first built.
    /// </summary>
    private static AttributeDefinitions s_attrDefs;
    private static UnitDictionary s_unitDict = null;
    private static readonly object m_threadLock = new object();

    /// <summary>
    /// Field initializers, including m_threadLock, run before this body, so the lock object exists
    /// when InitializeAttributeDefinitions takes it.
    /// </summary>
    static BioMatchHit()
    {
      // s_attrDefs is still null here, so this call builds the definitions; later calls find them
      // already set.
      s_attrDefs = InitializeAttributeDefinitions();
      s_unitDict = CreateUnitDictionary();
    }

    // class factory to initialize static attribute definitions
    public static IResultAttributeDefinitions AttrDefInterface
    {
      get
      {
        // The definitions are built once; later calls return the same shared instance.
        InitializeAttributeDefinitions();
        return s_attrDefs;
      }
    }
    /// <summary>
    /// Exposes the lookup table inside the shared definitions, keyed by ResultAttribute.
    /// </summary>
    public static Dictionary<ResultAttribute, ResultAttributeInfo> AttrDefDictionary
    {
      get
      {
        InitializeAttributeDefinitions();
        return s_attrDefs.Dictionary;
      }
    }

    /// <summary>
    /// Defines the 16 attributes a hit can hold, each with its CLR type and display value type. ID
    /// is the only one added with its final flag set to true. Mass values use MS_LC_Mass and the
    /// delta PPM uses Scale_8_2, which CreateUnitDictionary maps to units.
    /// </summary>
    private static AttributeDefinitions InitializeAttributeDefinitions()
    {
        // The lock stops two threads from filling s_attrDefs at the same time. Once built, the
        // same definition set is returned and never replaced.
        lock (m_threadLock)
        {
          // Returning early keeps a single shared definition object, so every value dictionary
          // built from s_attrDefs points at the same instance.
          if (s_attrDefs != null)
            return s_attrDefs;
          // The class name given to the definitions; it is a literal, so it stays "BioMatchHit"
          // even for a derived type.
          string className = "BioMatchHit";
          s_attrDefs = new AttributeDefinitions(className);
          s_attrDefs.Add(ResultAttribute.ID, typeof(long), DataValueType.Unknown, false, true);
          s_attrDefs.Add(ResultAttribute.ColumnBest, typeof(bool), DataValueType.Unknown, false, false);
          s_attrDefs.Add(ResultAttribute.ScoreMass, typeof(double), DataValueType.MS_LC_Mass, false, false);
          s_attrDefs.Add(ResultAttribute.MatchedSequenceMass, typeof(double), DataValueType.MS_LC_Mass, false, false);
          s_attrDefs.Add(ResultAttribute.MatchedSequenceDeltaPPM, typeof(double), DataValueType.Scale_8_2, false, false);
          s_attrDefs.Add(ResultAttribute.BioMatchEnzyme, typeof(String), DataValueType.Unknown, false, false);
          s_attrDefs.Add(ResultAttribute.BioMatchMissedCleavages, typeof(String), DataValueType.Unknown, false, false);
          s_attrDefs.Add(ResultAttribute.BioMatchLocation, typeof(String), DataValueType.Unknown, false, false);
          s_attrDefs.Add(ResultAttribute.BioMatchSequence, typeof(String), DataValueType.Unknown, false, false);
          s_attrDefs.Add(ResultAttribute.BioMatchModifications, typeof(String), DataValueType.Unknown, false, false);
          s_attrDefs.Add(ResultAttribute.BioMatchLinks, typeof(String), DataValueType.Unknown, false, false);
          s_attrDefs.Add(ResultAttribute.BioMatchPredictedModifications, typeof(String), DataValueType.Unknown, false, false);
          s_attrDefs.Add(ResultAttribute.BioMatchDescription, typeof(String), DataValueType.Unknown, false, false);
          s_attrDefs.Add(ResultAttribute.ColumnMassScore, typeof(double), DataValueType.LowPrecisionMassPPM, false, false);
          s_attrDefs.Add(ResultAttribute.ColumnBioCombinedScore, typeof(double), DataValueType.LowPrecisionMassPPM, false, false);
          s_attrDefs.Add(ResultAttribute.ColumnBioTotalMSMSScore, typeof(double), DataValueType.LowPrecisionMassPPM, false, false);
          return s_attrDefs;
        }
    }

    /// <summary>
    /// Maps display value types to units, for example Scale_8_2 to PPM, so the
    /// MatchedSequenceDeltaPPM value is shown in ppm.
    /// </summary>
    private static UnitDictionary CreateUnitDictionary()
    {
      UnitDictionary unitDict = new UnitDictionary();
      unitDict.Add(DataValueType.MS_LC_Mass, DataUnit.Mass);
      unitDict.Add(DataValueType.DeltaMass, DataUnit.DeltaMass);
      unitDict.Add(DataValueType.Scale_8_2, DataUnit.PPM);
      return unitDict;
    }
    #endregion

    #region Constructors

    // this collection holds one or more BioMatchMsMsDetails individual match results against
    // the comparison target in annotated MS/MS spectra subsets from the run/subset ms/ms file list
    private List<IBioMatchMsMsDetails> m_bioMatchMsMsDetails = new List<IBioMatchMsMsDetails>();
    // Default constructor
    public BioMatchHit()
    {
      // A new hit starts with no mass set selected and an empty location collection.
      m_description = E_MATCH_MASS_SETS.NONE;
      m_location = new Agilent.ProteinTools.DataDictionary_Sequence.DigestLocationCollection();
      // The dictionary is bound to the static definitions and units; the static constructor has
      // already built them before any instance exists.
      m_valueDict = new ResultAttributeValueDictionary(s_attrDefs, s_unitDict);
      // Uses the runtime type, so a derived class reports its own name rather than this one.
      m_valueDict.OwningClass = GetType().Name;
        
      // The getters unbox stored values directly, for example (bool) for Best, so seeding Best,
      // DeltaPPM, TheoreticalMass and the strings gives those reads a value written here. ID,
      // Mass, MassScore and BioCombinedScore are not seeded.
      Best = false;
      DeltaPPM = 0;

      DescriptionString = "";
      EnzymeName = "";
      LinksString = "";
      LocationString = "";
      MissedCleavages = "";
      ModificationsString = "";
      PredictedModifications = "";
      SequenceString = "";

      TheoreticalMass = 0;
    }
    #endregion

    #region Copy Constructors

    // Copy constructor with deep copy
    public BioMatchHit(BioMatchHit source)
    {
      // The enum is copied by value; m_location is assigned directly rather than cloned.
      this.m_description = source.m_description;
      this.m_location = source.m_location;
      // The value dictionary gets its own copy through its copy constructor, so later value edits
      // on either hit are kept separate.
      this.m_valueDict = new ResultAttributeValueDictionary(source.m_valueDict);

      // A new list is built, so adding or removing details on the copy does not change the source
      // list.
      this.BioPrecursorDetails = new List<IBioMatchMsMsDetails>();
      for (int index = 0; index < source.BioPrecursorDetails.Count; index++)
      {
          // Each detail is copied through the BioMatchMsMsDetails copy constructor; the as cast
          // yields null for any element that is not a BioMatchMsMsDetails.
          IBioMatchMsMsDetails bioMatchMsMsDetails = new BioMatchMsMsDetails(source.BioPrecursorDetails[index] as BioMatchMsMsDetails); 
          this.BioPrecursorDetails.Add(bioMatchMsMsDetails);
      }
    }
    #endregion

    #region ISerializable Members

    // Please also add the custom serialization information in relevant class derived from ResultAttributeValueDictionary. 
    // by following the insturction in "A Custom Serialization Example" in "Implementing a Serialization Constructor" within .NET help.
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The prefix plus field name forms each key; the serialization constructor reads the same
      // five keys, so a name changed in one place must change in the other.
      string classPrefix = "BioMatchHit+";
      info.AddValue(classPrefix + "m_version", m_version);
      info.AddValue(classPrefix + "m_description", this.m_description, typeof(E_MATCH_MASS_SETS));
      info.AddValue(classPrefix + "m_location", m_location, typeof(DigestLocationCollection));
      info.AddValue(classPrefix + "m_valueDict", m_valueDict, typeof(ResultAttributeValueDictionary));
      info.AddValue(classPrefix + "m_bioMatchMsMsDetails", m_bioMatchMsMsDetails, typeof(List<IBioMatchMsMsDetails>));
    }

    /// <summary>
    /// Restores the five entries written by GetObjectData, rejecting any stream whose version is
    /// not 0.
    /// </summary>
    protected BioMatchHit(SerializationInfo info, StreamingContext context)
    {
      try
      {
        string classPrefix = "BioMatchHit+";

        // The version is read first so an unknown format is refused before any field is read.
        int version = info.GetInt32(classPrefix + "m_version");

        if (version != 0)
          throw new SerializationException("Unrecognized m_version for BioMatchHit deserialization: " + version.ToString());

        if (null != info)
        {
          this.m_description =
            (E_MATCH_MASS_SETS)info.GetValue(classPrefix + "m_description", typeof(E_MATCH_MASS_SETS));
          this.m_location = (DigestLocationCollection)
            info.GetValue(classPrefix + "m_location", typeof(DigestLocationCollection));
          this.m_valueDict = (ResultAttributeValueDictionary)
            info.GetValue(classPrefix + "m_valueDict", typeof(ResultAttributeValueDictionary));
          this.m_bioMatchMsMsDetails = (List<IBioMatchMsMsDetails>)
            info.GetValue(classPrefix + "m_bioMatchMsMsDetails", typeof(List<IBioMatchMsMsDetails>));
        }
      }
      catch
      {
        // Rethrows the original exception unchanged, so deserialization fails with the caller
        // seeing the first error.
        throw;
      }
      // The definitions and units are static and not written by GetObjectData, so after reading
      // they are re-attached from this process's shared instances.
      m_valueDict.AttrDefDictionary = s_attrDefs;
      m_valueDict.UnitDictionary = s_unitDict;
    }
    #endregion

    #region IResultAttributes members
    /// <summary>
    /// The live dictionary, not a copy; callers that write to it change this hit directly.
    /// </summary>
    public ResultAttributeValueDictionary ValueDictionary
    {
      get { return m_valueDict; }
    }
    #endregion
    #region property of IBioMatchHit
    public Int64 ID
    {
      // The unboxing cast needs a boxed Int64; the setter stores one, so values set through this
      // property read back safely.
      get { return (Int64)ValueDictionary[ResultAttribute.ID]; }
      set { ValueDictionary[ResultAttribute.ID] = value; }
    }

    public bool Best
    {
      get { return (bool)ValueDictionary[ResultAttribute.ColumnBest]; }
      set { ValueDictionary[ResultAttribute.ColumnBest] = value; }
    }

    /// <summary>
    /// Stored under ScoreMass, not MatchedSequenceMass, which holds TheoreticalMass.
    /// </summary>
    public double Mass
    {
      get { return (double)ValueDictionary[ResultAttribute.ScoreMass]; }
      set { ValueDictionary[ResultAttribute.ScoreMass] = value; }
    }

    public double MassScore
    {
       get { return (double)ValueDictionary[ResultAttribute.ColumnMassScore]; }
       set { ValueDictionary[ResultAttribute.ColumnMassScore] = value; }
    }

    public double BioCombinedScore
    {
       get { return (double)ValueDictionary[ResultAttribute.ColumnBioCombinedScore]; }
       set { ValueDictionary[ResultAttribute.ColumnBioCombinedScore] = value; }
    }

    /// <summary>
    /// Computed on each read, not stored: the highest BioMSMSScore among the MS/MS details, or 0.0
    /// when there are none. For detail scores 12.5 and 30.1 it returns 30.1.
    /// </summary>
    public double BioHitBestMSMSScore
    {
        get
        {
        //If the list is empty return a zero
            if (m_bioMatchMsMsDetails.Count > 0)
           {
               double peak = m_bioMatchMsMsDetails.Max(a => a.BioMSMSScore); 
               return peak;
           }
            return 0.0;
        }
    }
    /// <summary>
    /// The mass of the matched sequence, stored under MatchedSequenceMass.
    /// </summary>
    public double TheoreticalMass
    {
      get { return (double)ValueDictionary[ResultAttribute.MatchedSequenceMass]; }
      set { ValueDictionary[ResultAttribute.MatchedSequenceMass] = value; }
    }

    /// <summary>
    /// Stored as given; this class does not compute it from the masses.
    /// </summary>
    public double DeltaPPM
    {
      get { return (double)ValueDictionary[ResultAttribute.MatchedSequenceDeltaPPM]; }
      set { ValueDictionary[ResultAttribute.MatchedSequenceDeltaPPM] = value; }
    }

    /// <summary>
    /// The structured location; LocationString is a separate text attribute and is not derived from
    /// this collection here.
    /// </summary>
    public DigestLocationCollection Location
    {
      get { return m_location; }
      set { m_location = value; }
    }

    public string LocationString
    {
      get { return (string)ValueDictionary[ResultAttribute.BioMatchLocation]; }
      set { ValueDictionary[ResultAttribute.BioMatchLocation] = value; }
    }

    public string SequenceString
    {
      get { return (string)ValueDictionary[ResultAttribute.BioMatchSequence]; }
      set { ValueDictionary[ResultAttribute.BioMatchSequence] = value; }
    }

    public string ModificationsString
    {
      get { return (string)ValueDictionary[ResultAttribute.BioMatchModifications]; }
      set { ValueDictionary[ResultAttribute.BioMatchModifications] = value; }
    }

    public string LinksString
    {
      get { return (string)ValueDictionary[ResultAttribute.BioMatchLinks]; }
      set { ValueDictionary[ResultAttribute.BioMatchLinks] = value; }
    }

    public string EnzymeName
    {
      get { return (string)ValueDictionary[ResultAttribute.BioMatchEnzyme]; }
      set { ValueDictionary[ResultAttribute.BioMatchEnzyme] = value; }
    }

    public string MissedCleavages
    {
      get { return (string)ValueDictionary[ResultAttribute.BioMatchMissedCleavages]; }
      set { ValueDictionary[ResultAttribute.BioMatchMissedCleavages] = value; }
    }

    /// <summary>
    /// Enum value held in a field, separate from the DescriptionString attribute text.
    /// </summary>
    public E_MATCH_MASS_SETS Description
    {
      get { return m_description; }
      set { m_description = value; }
    }
    public string DescriptionString
    {
      get { return (string)ValueDictionary[ResultAttribute.BioMatchDescription]; }
      set { ValueDictionary[ResultAttribute.BioMatchDescription] = value; }
    }

    public string PredictedModifications
    {
      get { return (string)ValueDictionary[ResultAttribute.BioMatchPredictedModifications]; }
      set { ValueDictionary[ResultAttribute.BioMatchPredictedModifications] = value; }
    }

    /// <summary>
    /// Returns the definitions held by the value dictionary, which are the shared s_attrDefs once
    /// the dictionary has been built or deserialized here.
    /// </summary>
    public IResultAttributeDefinitions ItemAttributeDefinitions
    {
      get { return this.ValueDictionary.AttrDefDictionary; }
    }

    // These are for the expandable bio match results, which means the bio match hit data object contains a list of MSMS details object.
    // Each of the details object contains all the property fields of a MSMS details result.
    public List<IBioMatchMsMsDetails> BioPrecursorDetails
    {
      get {return m_bioMatchMsMsDetails;}
      set {m_bioMatchMsMsDetails = value;}
    }
    #endregion
    #region IResultAttributeDefinitions Members

    /// <summary>
    /// Each IResultAttributeDefinitions member forwards to ItemAttributeDefinitions, so a hit
    /// answers definition queries with the same shared definitions.
    /// </summary>
    string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
    {
        return this.ItemAttributeDefinitions.AbbreviatedName(attribute);
    }

    ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
    {
        return this.ItemAttributeDefinitions.AttributeFromDisplayName(name);
    }

    ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
    {
        return this.ItemAttributeDefinitions.AttributeFromAbbreviatedName(name);
    }

    string IResultAttributeDefinitions.Category(ResultAttribute attribute)
    {
        return this.ItemAttributeDefinitions.Category(attribute);
    }

    DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
    {
        return this.ItemAttributeDefinitions.DataValueType(attribute);
    }

    string IResultAttributeDefinitions.Description(ResultAttribute attribute)
    {
        return this.ItemAttributeDefinitions.Description(attribute);
    }

    string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing)
    {
        return this.ItemAttributeDefinitions.DisplayName(attribute, casing);
    }

    bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
    {
        return this.ItemAttributeDefinitions.IsSupported(attribute);
    }

    /// <summary>
    /// Returns null because a hit has no nested level of definitions below it.
    /// </summary>
    IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
    {
        get { return null; }
    }

    bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
    {
        return this.ItemAttributeDefinitions.SuitableForObjectLabel(attribute);
    }

    bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
    {
        return this.ItemAttributeDefinitions.SuitableForTable(attribute);
    }

    List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
    {
        get { return this.ItemAttributeDefinitions.SupportedAttributes; }
    }

    Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
    {
        return this.ItemAttributeDefinitions.Type(attribute);
    }

    string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
    {
        return this.ItemAttributeDefinitions.ResourceAssembly(attribute, stringType);
    }

    #endregion

    #region IResultAttributes Members
    
    #region IResult_1 Members

    /// <summary>
    /// Cloning uses the copy constructor, so the clone gets its own value dictionary and detail
    /// list.
    /// </summary>
    object System.ICloneable.Clone()
    {
        return new BioMatchHit(this);
    }

    /// <summary>
    /// Clears only the dictionary values; Location, Description and the detail list are left as
    /// they are.
    /// </summary>
    void IResultAttributes.ClearAllValues()
    {
      m_valueDict.ClearAllValues();
    }

    void IResultAttributes.ClearValues(ResultAttribute attribute)
    {
      m_valueDict.ClearValues(attribute);
    }

    bool IResultAttributes.HasValue(ResultAttribute attribute)
    {
      return m_valueDict.HasValue(attribute);
    }

    object IResultAttributes.RoundedValue(ResultAttribute attribute)
    {
      return m_valueDict.RoundedValue(attribute);
    }

    IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
    {
      return m_valueDict.UnitsAndPrecision(dvType);
    }

    object IResultAttributes.Value(ResultAttribute attribute)
    {
      return m_valueDict.Value(attribute);
    }

    string IResultAttributes.ValueString(ResultAttribute attribute)
    {
      return m_valueDict.ValueString(attribute);
    }

    List<ResultAttribute> IResultAttributes.ValuedAttributes
    {
      get { return m_valueDict.ValuedAttributes; }
    }
    #endregion
    #endregion
  } // end of BioMatchHit class
    #endregion
}  // end of namespace Agilent.MassSpectrometry.DataAnalysis
