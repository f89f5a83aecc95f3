/*
 * Holds the values of one matched fragment ion in a ResultAttributeValueDictionary. Typed
 * properties cast its entries, and the explicit IResultAttributes members forward to it. Unlike
 * BioMatchMsMsDetails, each instance builds its own attribute definitions: the default and
 * deserialization constructors create them, attach them to the dictionary, and then add three unit
 * entries to the dictionary's unit dictionary. Serialization writes the version, description,
 * location and value dictionary under fixed keys, and reading accepts only version 0. MZDeltaPPM
 * is worked out from the theoretical and measured fragment m/z rather than read from storage.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;

  using Agilent.ProteinTools.DataDictionary_Sequence;

  /// <summary>
  /// Data object for a single fragment ion matching information in a non-peptide type match.
  /// </summary>
  [Serializable]
  public class BioMatchProductIon : ISerializable, IBioMatchProductIon
  {
    /// <summary>
    /// Compared exactly against the stored version. Field initializers run before the
    /// deserialization constructor body, so that comparison sees 0.
    /// </summary>
    private readonly Int32 m_version = 0;
    private E_MATCH_MASS_SETS m_description;
    private DigestLocationCollection m_location;
    private ResultAttributeValueDictionary m_valueDict;

    public BioMatchProductIon()
    {
      m_description = E_MATCH_MASS_SETS.nugget;
      m_location = new DigestLocationCollection();

      // A fresh definitions object is made for each instance, so fragments share no definitions
      // object.
      AttributeDefinitions attrDef = InitializeAttributeDefinitions();
      // Starts with an empty unit dictionary, which the InitializeUnitDictionary call below fills.
      // That call must come after m_valueDict is assigned, because it dereferences the field.
      m_valueDict = new ResultAttributeValueDictionary(attrDef, new UnitDictionary());
      m_valueDict.OwningClass = this.GetType().Name;

      InitializeUnitDictionary();
    }

    /// <summary>
    /// BioMatchMsMsDetails's copy constructor uses this for each fragment. The value dictionary
    /// goes through its own copy constructor and no definitions or units are rebuilt, so the copy
    /// carries whatever the source's dictionary holds.
    /// </summary>
    public BioMatchProductIon(BioMatchProductIon source)
    {
      m_description = source.m_description;
      m_location = source.m_location;
      m_valueDict = new ResultAttributeValueDictionary(source.m_valueDict);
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
      string nameStr = "BioMatchProductIon" + "+" + "m_";

      // Keys use the fixed prefix BioMatchProductIon+m_, giving for example
      // BioMatchProductIon+m_valueDict. These match the names the deserialization constructor
      // builds.
      info.AddValue(nameStr + "version", this.m_version);
      info.AddValue(nameStr + "description", this.m_description, typeof(E_MATCH_MASS_SETS));
      info.AddValue(nameStr + "location", this.m_location, typeof(DigestLocationCollection));
      info.AddValue(nameStr + "valueDict", this.m_valueDict, typeof(ResultAttributeValueDictionary));
    }

    protected BioMatchProductIon(SerializationInfo info, StreamingContext context)
    {
      const string classname = "BioMatchProductIon";

      try
      {
        string nameStr = classname + "+" + "m_";
        System.Int32 version = info.GetInt32(nameStr + "version");
        // Any stored version other than 0 throws SerializationException before any field is read.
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
        }
      }
      catch
      {
        throw;
      }

      // Attaches a newly built definitions object to the stored dictionary and then fills its
      // units. If the stored dictionary has no unit dictionary, InitializeUnitDictionary creates
      // one first.
      AttributeDefinitions attrDef = InitializeAttributeDefinitions();
      m_valueDict.AttrDefDictionary = attrDef;
      InitializeUnitDictionary();
    }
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
        return m_valueDict;
      }
    }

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

    /// <summary>
    /// Builds a new object on every call with nine attributes. The three m/z and abundance values
    /// and the ppm error are doubles, the charge is an int, and the name, sequence and two terminal
    /// residue fields are strings.
    /// </summary>
    private AttributeDefinitions InitializeAttributeDefinitions()
    {
      string className = "BioMatchProductIon";
      AttributeDefinitions newDef = new AttributeDefinitions(className);

      newDef.Add(ResultAttribute.MATCH_MEASURED_FRAGMENT_MASS, typeof(double),
                 DataValueType.AmountAccurateMass, false, false);
      newDef.Add(ResultAttribute.AMOUNT_MEASURED, typeof(double), DataValueType.AbsoluteAbundance, false, false);
      newDef.Add(ResultAttribute.MATCH_FRAGMENT_CHARGE, typeof(int), DataValueType.Index, false, false);
      newDef.Add(ResultAttribute.MATCH_FRAGMENT_MASS, typeof(double), DataValueType.AmountAccurateMass, false, false);
      newDef.Add(ResultAttribute.MOLECULE_NAME, typeof(string), DataValueType.Index, false, false);
      newDef.Add(ResultAttribute.BIOMSMS_MATCH_FRAGMENT_SEQUENCE, typeof(string), DataValueType.Index, false, false);
      newDef.Add(ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONNTERMINAL, typeof(string), DataValueType.Index, false, false);
      newDef.Add(ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONCTERMINAL, typeof(string), DataValueType.Index, false, false);
      newDef.Add(ResultAttribute.MZ_ERROR_PPM, typeof(double), DataValueType.MassErrorSpread, false, false);

      return newDef;
    }

    /// <summary>
    /// Creates a unit dictionary only when the value dictionary has none, then adds the three
    /// mappings to whichever one is attached.
    /// </summary>
    private void InitializeUnitDictionary()
    {
      if (m_valueDict.UnitDictionary == null)
      {
        m_valueDict.UnitDictionary = new UnitDictionary();
      }
      IUnitDictionary unitDict = m_valueDict.UnitDictionary;
      unitDict.Add(DataValueType.Count, DataUnit.CountPerDataValue);
      unitDict.Add(DataValueType.AmountAccurateMass, DataUnit.MassPerCharge);
      unitDict.Add(DataValueType.Percent, DataUnit.PercentPerDataValue);
    }

    #region IBioMatchProductIon Members
    public string AAonCTerm
    {
      get
      {
        // The string cast returns null for a null entry and throws InvalidCastException for a
        // non-string. The setter stores strings, so values set here read back unchanged.
        return (string)(ValueDictionary[ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONCTERMINAL]);
      }

      set
      {
        ValueDictionary[ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONCTERMINAL] = value;
      }
    }

    public string AAonNTerm
    {
      get
      {
        return (string)(ValueDictionary[ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONNTERMINAL]);
      }

      set
      {
        ValueDictionary[ResultAttribute.BIOMSMS_MATCH_FRAGMENT_AAONNTERMINAL] = value;
      }
    }

    public double ProductIonMeasuredAbundance
    {
      get
      {
        return (double)(ValueDictionary[ResultAttribute.AMOUNT_MEASURED]);
      }

      set
      {
        ValueDictionary[ResultAttribute.AMOUNT_MEASURED] = value;
      }
    }

    public double ProductIonMeasuredMZ
    {
      get
      {
        return (double)(ValueDictionary[ResultAttribute.MATCH_MEASURED_FRAGMENT_MASS]);
      }

      set
      {
        ValueDictionary[ResultAttribute.MATCH_MEASURED_FRAGMENT_MASS] = value;
      }
    }

    public double ProductIonMZ
    {
      get
      {
        return (double)(ValueDictionary[ResultAttribute.MATCH_FRAGMENT_MASS]);
      }

      set
      {
        ValueDictionary[ResultAttribute.MATCH_FRAGMENT_MASS] = value;
      }
    }

    public string ProductIonName
    {
      get
      {
        return (string)(ValueDictionary[ResultAttribute.MOLECULE_NAME]);
      }

      set
      {
        ValueDictionary[ResultAttribute.MOLECULE_NAME] = value;
      }
    }

    public string ProductIonSequence
    {
      get
      {
        return (string)ValueDictionary[ResultAttribute.BIOMSMS_MATCH_FRAGMENT_SEQUENCE];
      }

      set
      {
        ValueDictionary[ResultAttribute.BIOMSMS_MATCH_FRAGMENT_SEQUENCE] = value;
      }
    }

    public int ProductIonZ
    {
      get
      {
        // The unboxing cast needs an int entry, which the setter supplies.
        return (int)(ValueDictionary[ResultAttribute.MATCH_FRAGMENT_CHARGE]);
      }

      set
      {
        ValueDictionary[ResultAttribute.MATCH_FRAGMENT_CHARGE] = value;
      }
    }

    /// <summary>
    /// Ignores any stored MZ_ERROR_PPM value and works out the absolute error in parts per million
    /// from the measured and theoretical fragment m/z. Returns NaN when either value is missing.
    /// </summary>
    public double MZDeltaPPM
    {
      get
      {
        if (((IResultAttributes)this).HasValue(ResultAttribute.MATCH_FRAGMENT_MASS) &&
            ((IResultAttributes)this).HasValue(ResultAttribute.MATCH_MEASURED_FRAGMENT_MASS))
        {
          double y = (double)(ValueDictionary[ResultAttribute.MATCH_MEASURED_FRAGMENT_MASS]);
          double m = (double)(ValueDictionary[ResultAttribute.MATCH_FRAGMENT_MASS]);

          // For a theoretical m of 500.0 and a measured y of 500.001, the result is 0.001 / 500 ×
          // 1e6 = 2 ppm. A theoretical value of 0 gives infinity or NaN under double division.
          return Math.Abs(y - m) / m * 1e6;
        }

        return Double.NaN;
      }

      set
      {
        // Writes MZ_ERROR_PPM, a value the getter above does not read.
        ValueDictionary[ResultAttribute.MZ_ERROR_PPM] = value;
      }
    }
    #endregion
  }
}
