/*
 * Holds the values of one MS/MS match and its list of fragment ions. Every scalar property is kept
 * in a ResultAttributeValueDictionary keyed by ResultAttribute rather than in its own field. A
 * static constructor builds the attribute definitions and the unit dictionary once, and each
 * instance's value dictionary uses those shared objects; the deserialization constructor
 * reattaches them after reading. The explicit IResultAttributes members forward straight to that
 * dictionary, and the typed properties cast its entries. Fragments are kept as a separate list,
 * which the copy constructor rebuilds and serialization writes as its own entry.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  using Agilent.ProteinTools.DataDictionary_Sequence;

  /// <summary>
  /// Data class for mass-match non-peptide rows.
  /// </summary>
  [Serializable]
  public class BioMatchMsMsDetails : ISerializable, IBioMatchMsMsDetails
  {
    #region Constructors and Destructor
    //
    /// <summary>
    /// Constructor.
    /// </summary>
    public BioMatchMsMsDetails()
    {
      m_description = E_MATCH_MASS_SETS.nugget;
      m_location = new DigestLocationCollection();
      // The dictionary is built on the shared static definitions and units, so every instance
      // works against the same ten attributes set up in InitializeAttributeDefinitions.
      m_valueDict = new ResultAttributeValueDictionary(s_attrDefs, s_unitDict);

      // Uses the runtime type, so an instance of a derived class records the derived class name.
      m_valueDict.OwningClass = this.GetType().Name;
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    public BioMatchMsMsDetails(BioMatchMsMsDetails source)
    {
      this.m_description = source.m_description;
      this.m_location = source.m_location;
      this.m_valueDict = new ResultAttributeValueDictionary(source.m_valueDict);

      List<IBioMatchProductIon> fragmentsList = new List<IBioMatchProductIon>();
      // Each fragment is rebuilt through BioMatchProductIon's copy constructor. The `as` cast
      // yields null for a fragment of any other IBioMatchProductIon type, and that constructor
      // then dereferences it, so every source fragment must be a BioMatchProductIon.
      for (int i = 0; i < source.Fragments.Count; i++)
      {
        IBioMatchProductIon fragment = new BioMatchProductIon(source.Fragments[i] as BioMatchProductIon);
        fragmentsList.Add(fragment);
      }

      this.Fragments = fragmentsList;
    }

    //
    // Constructors and Destructor for ISerializable
    // Do not use this constructor directly, use the registered constructor.
    //
    #region ISerializable Members
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      //
      // Don't glitch on overriding
      //
      string nameStr = "BioMatchMsMsDetails" + "+" + "m_";

      // For example, the version is stored under the key BioMatchMsMsDetails+m_version. The
      // deserialization constructor must build exactly the same key strings.
      info.AddValue(nameStr + "version", this.m_version);
      info.AddValue(nameStr + "description", this.m_description, typeof(E_MATCH_MASS_SETS));
      info.AddValue(nameStr + "location", this.m_location, typeof(DigestLocationCollection));
      info.AddValue(nameStr + "valueDict", this.m_valueDict, typeof(ResultAttributeValueDictionary));
      // The whole fragment list is stored as one entry, so each element in it must itself be
      // serializable.
      info.AddValue(nameStr + "fragments", this.m_fragments, typeof(List<IBioMatchProductIon>));
    }

    /// <summary>
    /// Field initializers have already run when this body starts, so m_version is 0 and m_fragments
    /// is an empty list before any stored value is read.
    /// </summary>
    protected BioMatchMsMsDetails(SerializationInfo info, StreamingContext context)
    {
      const string classname = "BioMatchMsMsDetails";

      try
      {
        string nameStr = classname + "+" + "m_";
        System.Int32 version = info.GetInt32(nameStr + "version");
        // Only data written with version 0 is accepted. Any other stored number, higher or lower,
        // raises SerializationException before any field is read.
        if (version != this.m_version)
        {
          throw new SerializationException("Unrecognized m_version for " + classname + " deserialization: " + version.ToString());
        }

        //
        // Change every time this is changed
        //
        if (version >= 0)
        {
          this.m_description = (E_MATCH_MASS_SETS)info.GetValue(nameStr + "description", typeof(E_MATCH_MASS_SETS));
          this.m_location = (DigestLocationCollection)info.GetValue(nameStr + "location", typeof(DigestLocationCollection));
          this.m_valueDict = (ResultAttributeValueDictionary)info.GetValue(nameStr + "valueDict", typeof(ResultAttributeValueDictionary));
          // Replaces the empty list created by the field initializer with the stored fragments.
          this.m_fragments = (List<IBioMatchProductIon>)info.GetValue(nameStr + "fragments", typeof(List<IBioMatchProductIon>));
        }
      }
      catch
      {
        throw;
      }

      // Replaces the stored dictionary's definitions and units with this class's static ones, so a
      // deserialized instance uses the same shared objects as one built by the default
      // constructor.
      this.m_valueDict.AttrDefDictionary = s_attrDefs;
      this.m_valueDict.UnitDictionary = s_unitDict;
    }
    #endregion
    #endregion

    #region IResultAttributes Members
    //
    /// <summary>
    /// Provides access to the underlying ResultAttributes dictionary object
    /// </summary>
    public ResultAttributeValueDictionary ValueDictionary
    {
      get
      {
        // Returns the live dictionary, not a copy, so writing through it changes the values the
        // typed properties below return.
        return m_valueDict;
      }
    }

    /// <summary>
    /// This member and the ones after it forward to the value dictionary, so clearing or querying
    /// here acts on the same entries the typed properties read and write.
    /// </summary>
    void IResultAttributes.ClearAllValues()
    {
      ((IResultAttributes)m_valueDict).ClearAllValues();
    }

    void IResultAttributes.ClearValues(ResultAttribute attribute)
    {
      ((IResultAttributes)m_valueDict).ClearValues(attribute);
    }

    bool IResultAttributes.HasValue(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).HasValue(attribute);
    }

    object IResultAttributes.RoundedValue(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).RoundedValue(attribute);
    }

    IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
    {
      return ((IResultAttributes)m_valueDict).UnitsAndPrecision(dvType);
    }

    object IResultAttributes.Value(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).Value(attribute);
    }

    string IResultAttributes.ValueString(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).ValueString(attribute);
    }

    System.Collections.Generic.List<ResultAttribute> IResultAttributes.ValuedAttributes
    {
      get
      {
        return ((IResultAttributes)m_valueDict).ValuedAttributes;
      }
    }
    #endregion

    #region Public Properties
    public int BIonCount
    {
      get
      {
        // The unboxing cast needs the stored object to be exactly an int. The setter stores an
        // int, so values set here read back; a value of another type put in through
        // ValueDictionary throws InvalidCastException instead.
        return (int)(ValueDictionary[ResultAttribute.MATCH_B_ION_COUNT]);
      }

      set
      {
        ValueDictionary[ResultAttribute.MATCH_B_ION_COUNT] = value;
      }
    }

    public double BioMSMSScore
    {
      get
      {
        return (double)(ValueDictionary[ResultAttribute.BIOMSMS_SCORE]);
      }

      set
      {
        ValueDictionary[ResultAttribute.BIOMSMS_SCORE] = value;
      }
    }

    public double CollisionEnergy
    {
      get
      {
        return (double)(ValueDictionary[ResultAttribute.COLLISION_ENERGY]);
      }

      set
      {
        ValueDictionary[ResultAttribute.COLLISION_ENERGY] = value;
      }
    }

    public double FragmentorVoltage
    {
      get
      {
        return (double)(ValueDictionary[ResultAttribute.FRAGMENTOR_VOLTAGE]);
      }

      set
      {
        ValueDictionary[ResultAttribute.FRAGMENTOR_VOLTAGE] = value;
      }
    }

    public List<IBioMatchProductIon> Fragments
    {
      get
      {
        return m_fragments;
      }

      set
      {
        m_fragments = value;
      }
    }

    public double PrecursorMZ
    {
      get
      {
        // Kept under MATCH_MASS, which the definitions give the AmountAccurateMass type; the unit
        // dictionary maps that type to MassPerCharge.
        return (double)(ValueDictionary[ResultAttribute.MATCH_MASS]);
      }

      set
      {
        ValueDictionary[ResultAttribute.MATCH_MASS] = value;
      }
    }

    public double PrecursorTargetedMZ
    {
      get
      {
        return (double)(ValueDictionary[ResultAttribute.TARGETED_MZ]);
      }

      set
      {
        ValueDictionary[ResultAttribute.TARGETED_MZ] = value;
      }
    }

    public int PrecursorZ
    {
      get
      {
        // BIOMSMS_PRECURSOR_CHARGE is defined as an int, so the same unboxing rule as BIonCount
        // applies.
        return (int)(ValueDictionary[ResultAttribute.BIOMSMS_PRECURSOR_CHARGE]);
      }

      set
      {
        ValueDictionary[ResultAttribute.BIOMSMS_PRECURSOR_CHARGE] = value;
      }
    }

    public int YIonCount
    {
      get
      {
        return (int)(ValueDictionary[ResultAttribute.MATCH_Y_ION_COUNT]);
      }

      set
      {
        ValueDictionary[ResultAttribute.MATCH_Y_ION_COUNT] = value;
      }
    }

    public double SPI
    {
      get
      {
        // Kept under SPI_PERCENTAGE, which is defined with the Score value type rather than
        // Percent.
        return (double)(ValueDictionary[ResultAttribute.SPI_PERCENTAGE]);
      }

      set
      {
        ValueDictionary[ResultAttribute.SPI_PERCENTAGE] = value;
      }
    }

    public double MatchedIonScore
    {
      get
      {
        return (double)(ValueDictionary[ResultAttribute.MATCH_MATCHED_ION_SCORE]);
      }

      set
      {
        ValueDictionary[ResultAttribute.MATCH_MATCHED_ION_SCORE] = value;
      }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Builds a new definitions object on every call and holds the lock while adding the ten
    /// attributes. Each Add passes the attribute, its CLR type, its DataValueType and two false
    /// flags.
    /// </summary>
    private static AttributeDefinitions InitializeAttributeDefinitions()
    {
      string className = "BioMatchMsMsDetails";
      AttributeDefinitions newDef;
      lock (m_threadLock)
      {
        newDef = new AttributeDefinitions(className);

        newDef.Add(ResultAttribute.MATCH_MASS, typeof(double), DataValueType.AmountAccurateMass, false, false);
        newDef.Add(ResultAttribute.BIOMSMS_PRECURSOR_CHARGE, typeof(int), DataValueType.Index, false, false);
        newDef.Add(ResultAttribute.COLLISION_ENERGY, typeof(double), DataValueType.RetentionTime, false, false);
        newDef.Add(ResultAttribute.FRAGMENTOR_VOLTAGE, typeof(double), DataValueType.RetentionTime, false, false);
        newDef.Add(ResultAttribute.TARGETED_MZ, typeof(double), DataValueType.AmountAccurateMass, false, false);
        newDef.Add(ResultAttribute.MATCH_B_ION_COUNT, typeof(int), DataValueType.Index, false, false);
        newDef.Add(ResultAttribute.MATCH_Y_ION_COUNT, typeof(int), DataValueType.Index, false, false);
        newDef.Add(ResultAttribute.BIOMSMS_SCORE, typeof(double), DataValueType.Score, false, false);
        newDef.Add(ResultAttribute.SPI_PERCENTAGE, typeof(double), DataValueType.Score, false, false);
        newDef.Add(ResultAttribute.MATCH_MATCHED_ION_SCORE, typeof(double), DataValueType.Score, false, false);
      }
      return newDef;
    }

    /// <summary>
    /// Only Count, AmountAccurateMass and Percent get units here. The Index, Score and
    /// RetentionTime types used by the definitions have no entry.
    /// </summary>
    private static UnitDictionary InitializeUnitDictionary()
    {
      UnitDictionary newUnitDict = new UnitDictionary();
      newUnitDict.Add(DataValueType.Count, DataUnit.CountPerDataValue);
      newUnitDict.Add(DataValueType.AmountAccurateMass, DataUnit.MassPerCharge);
      newUnitDict.Add(DataValueType.Percent, DataUnit.PercentPerDataValue);
      return newUnitDict;
    }
    #endregion

    #region Private Fields/Properties
    /// <summary>
    /// Compared against the stored version on deserialization. The constructor accepts only an
    /// exact match, so changing this number makes data written under the old number unreadable.
    /// </summary>
    private readonly Int32 m_version = 0; // Update when variables change
    private E_MATCH_MASS_SETS m_description;
    private DigestLocationCollection m_location;

    private ResultAttributeValueDictionary m_valueDict;
    private static AttributeDefinitions s_attrDefs;
    /// <summary>
    /// This null initializer runs before the static constructor body, which then assigns the real
    /// dictionary.
    /// </summary>
    private static UnitDictionary s_unitDict = null;
    /// <summary>
    /// Static field initializers run before the static constructor body, so this lock object
    /// already exists when InitializeAttributeDefinitions is first called from there.
    /// </summary>
    private static readonly object m_threadLock = new object();

    private List<IBioMatchProductIon> m_fragments = new List<IBioMatchProductIon>();
    #endregion

    #region Static methods and field.
    /// <summary>
    /// Runs once, before the class is first used, so every instance constructor finds both static
    /// fields already set.
    /// </summary>
    static BioMatchMsMsDetails()
    {
      s_attrDefs = InitializeAttributeDefinitions();
      s_unitDict = InitializeUnitDictionary();
    }

    /// <summary>
    /// Exposes the shared definitions built by the static constructor, the same object that each
    /// instance's value dictionary uses.
    /// </summary>
    public static IResultAttributeDefinitions AttrDefInterface
    {
      get
      {
        InitializeAttributeDefinitions();
        return s_attrDefs;
      }
    }

    /// <summary>
    /// Gives the ResultAttribute-keyed dictionary inside the shared definitions, covering the ten
    /// attributes defined above.
    /// </summary>
    public static Dictionary<ResultAttribute, ResultAttributeInfo> AttrDefDictionary
    {
      get
      {
        InitializeAttributeDefinitions();
        return s_attrDefs.Dictionary;
      }
    }
    #endregion
  }
}
