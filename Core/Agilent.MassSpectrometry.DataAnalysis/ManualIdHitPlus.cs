using System;

using System.Collections.Generic;

using System.Runtime.Serialization;

using DataSet = System.Data.DataSet;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <remarks>
  /// <para><img src="ManualIdHitPlus.bmp"/></para>
  /// </remarks>
  
  /// <summary>
  /// Represents the manually added Id hit (not regular database or library search hits)
  /// </summary>
  [Serializable]
  public class ManualIdHitPlus : IManualIdHitPlus, IResultAttributeDefinitions, ICloneable, IResultAttributes, ISerializable

  {
    #region Public class members

    /// <summary>
    /// The name of this object (<i>ManualIdHit</i>).
    /// </summary>
    public static string S_MANUAL_ID_HIT = @"ManualIdHit";

    /// <summary>
    /// The prefix that will be added to attribute names in a serialized ManualIdHit.
    /// </summary>
    public static string S_MANUAL_ID_HIT_PREFIX = @"ManualIdHit+";
    #endregion

    #region ManualIdHitPlus Members
    
    /// <summary>
    /// Constructor. Creates an empty ManualIdHitPlus.
    /// </summary>
    public ManualIdHitPlus() 
    {
      // The static constructor has already filled these shared definitions, so every hit built
      // here uses the same attribute and unit set declared in CreateAttributeDefinitions.
      AttributeDefinitions attrDefs = s_attrDefs;
      UnitDictionary unitDict = s_unitDict;
      m_valueDict = new ResultAttributeValueDictionary(attrDefs, unitDict);
    }

    /// <summary>
    /// Copy Constructor. A deep copy of <i>source</i> will be created.
    /// </summary>
    /// <param name="source">ManualIdHitPlus to copy</param>
    public ManualIdHitPlus(ManualIdHitPlus source)
    {
      // The value dictionary is rebuilt from the source's dictionary so the copy holds its own
      // values. The structure path is a string, so sharing the reference is enough.
      m_valueDict = new ResultAttributeValueDictionary(source.m_valueDict);
      m_structurePath = source.m_structurePath; 
    }
    #endregion

    #region ISerializable Members
    /// <summary>
    /// Serialization constructor. Called when deserializing.
    /// </summary>
    /// <param name="info">An instance of the SerializationInfo class.</param>
    /// <param name="context">An instance of the StreamingContext structure.</param>
    /// <exception cref="System.Runtime.Serialization.SerializationException"/>
    protected ManualIdHitPlus( SerializationInfo info, StreamingContext context)
    {
      try
      {
        // Keys carry the ManualIdHit+ prefix so they match the names written by GetObjectData and
        // stay apart from other entries in the same SerializationInfo.
        int version = info.GetInt32(S_MANUAL_ID_HIT_PREFIX + "m_version");
        // Only version 0 is accepted, because GetObjectData always writes m_version, which is 0.
        // Any newer stream is rejected rather than read with the wrong layout.
        if (version > 0)
        {
          string msg = "Unrecognized m_version for ManualIdHit deserialization: "
            +version.ToString();
          throw new SerializationException(msg);
        }
                
        m_valueDict = ((ResultAttributeValueDictionary)info.GetValue(S_MANUAL_ID_HIT_PREFIX + "m_valueDict",
            typeof(ResultAttributeValueDictionary)));
        // The deserialized dictionary is pointed at the shared static definitions, so a loaded hit
        // answers attribute and unit queries the same way as one built by the constructor.
        m_valueDict.AttrDefDictionary = s_attrDefs;
        m_valueDict.UnitDictionary = s_unitDict;
        m_structurePath = info.GetString(S_MANUAL_ID_HIT_PREFIX + "m_structurePath");
               
      }
      catch
      {
        // Rethrowing keeps the original exception and its stack, so a version mismatch reaches the
        // caller as a SerializationException.
        throw;
      }
    }
    /// <summary>
    /// This method is called when serializing a ManualIdHitPlus.
    /// </summary>
    /// <param name="info">The SerializationInfo to populate with data.</param>
    /// <param name="context">The destination for this serialization (see StreamingContext Class).</param>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // All three keys must stay in step with the names read in the serialization constructor, or
      // a saved hit can no longer be loaded.
      info.AddValue(S_MANUAL_ID_HIT_PREFIX + "m_version", m_version);
      info.AddValue(S_MANUAL_ID_HIT_PREFIX + "m_valueDict", m_valueDict, typeof(ResultAttributeValueDictionary));
      info.AddValue(S_MANUAL_ID_HIT_PREFIX + "m_structurePath", m_structurePath, typeof(string));
    }
    #endregion

    #region IManualIdHitPlus members

    long IManualIdHitPlus.ID
    {
      get
      {
        // The value is unboxed directly, so the stored object must be a boxed Int64, as declared
        // for ID in CreateAttributeDefinitions. A boxed int here throws InvalidCastException.
        return (long)m_valueDict[ResultAttribute.ID];
      }
      set
      {
        m_valueDict[ResultAttribute.ID] = value;
      }
    }

    bool IManualIdHitPlus.Best
    {
      get
      {
        // Callers that cannot be sure Best was ever set check HasValue first, as GetBest does.
        return (bool)m_valueDict[ResultAttribute.Best];
      }
      set
      {
        m_valueDict[ResultAttribute.Best] = value;
      }
    }

    string IManualIdHitPlus.CompoundName
    {
      get
      {
        return (string)m_valueDict[ResultAttribute.Name];
      }
      set
      {
        m_valueDict[ResultAttribute.Name] = value;
      }
    }

    string IManualIdHitPlus.MolecularFormula
    {
      get
      {
        return (string)m_valueDict[ResultAttribute.Formula];
      }
      set
      {
        m_valueDict[ResultAttribute.Formula] = value;
      }
    }

    string IManualIdHitPlus.IonSpecies
    {
      get
      {
        // Ion species is stored under the Description attribute, so it appears under that column
        // in tables and data sets.
        return (string)m_valueDict[ResultAttribute.Description];
      }
      set
      {
        m_valueDict[ResultAttribute.Description] = value;
      }
    }

    int IManualIdHitPlus.ChargeState
    {
      get
      {
        return (int)m_valueDict[ResultAttribute.ChargeState];
      }
      set
      {
        m_valueDict[ResultAttribute.ChargeState] = value;
      }
    }

    string IManualIdHitPlus.Notes
    {
      get
      {
        return (string)m_valueDict[ResultAttribute.Notes];
      }
      set
      {
        m_valueDict[ResultAttribute.Notes] = value;
      }
    }

    string IManualIdHitPlus.Structure
    {
      get
      {
        return (string)m_valueDict[ResultAttribute.Structure];
      }
      set
      {
        m_valueDict[ResultAttribute.Structure] = value;
      }
    }

    string IManualIdHitPlus.CasId
    {
      get
      {
        return (string)m_valueDict[ResultAttribute.CASId];
      }
      set
      {
        m_valueDict[ResultAttribute.CASId] = value;
      }
    }

    string IManualIdHitPlus.KeggId
    {
      get
      {
        return (string)m_valueDict[ResultAttribute.KeggId];
      }
      set
      {
        m_valueDict[ResultAttribute.KeggId] = value;
      }
    }

    string IManualIdHitPlus.HmpId
    {
      get
      {
        return (string)m_valueDict[ResultAttribute.HmpId];
      }
      set
      {
        m_valueDict[ResultAttribute.HmpId] = value;
      }
    }

    string IManualIdHitPlus.LipidId
    {
      get
      {
        return (string)m_valueDict[ResultAttribute.LipidId];
      }
      set
      {
        m_valueDict[ResultAttribute.LipidId] = value;
      }
    }
    string IManualIdHitPlus.SwissProtId
    {
      get
      {
        return (string)m_valueDict[ResultAttribute.SwissProtId];
      }
      set
      {
        m_valueDict[ResultAttribute.SwissProtId] = value;
      }
    }

    double IManualIdHitPlus.Score
    {
      get
      {
        // Score is declared as double, so only a boxed double unboxes here. CreateAndAddHit stores
        // 100, which converts to 100.0 before boxing.
        return (double)m_valueDict[ResultAttribute.Score];
      }
      set
      {
        m_valueDict[ResultAttribute.Score] = value;
      }
    }

    string IManualIdHitPlus.StructurePath
    {
      get
      {
        // The structure path is kept outside the value dictionary. It is not an attribute, so it
        // does not appear in tables or data sets, and it is serialized on its own key.
        return m_structurePath;
      }
      set
      {
        m_structurePath = value;
      }
    }
    #endregion

    #region IResultAttributeDefinitions Members
    
    /// <summary>
    /// Gets the abbreviation of the specified attribute's name.
    /// </summary>
    /// <param name="attribute">An existing attribute</param>
    /// <returns>A string of 30 characters or less that abbreviates  the
    /// name of the attribute; null if the attribute is not supported</returns>
    string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.AbbreviatedName(attribute);
    }

    // Given a short name, returns a Attribute for this item type.  Will fail if more than
    // one attribute has a similar short name.  Will not check the NextLevel attribute definitions.
    ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
    {
      return ItemAttributeDefinitions.AttributeFromDisplayName(name);
    }
    // Given a Abbreviated name, returns a Attribute for this item type.  Will fail if
    // more than one attribute has a similar short name.  Will not check the NextLevel attribute
    // definitions.
    ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
    {
      return ItemAttributeDefinitions.AttributeFromAbbreviatedName(name);
    }

    // Returns a string that describes this attribute's category.
    // Will not query the NextLevel attribute definitions.
    string IResultAttributeDefinitions.Category(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.Category(attribute);
    }
    DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.DataValueType(attribute);
    }
    string IResultAttributeDefinitions.Description(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.Description(attribute);
    }
    string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing)
    {
      return ItemAttributeDefinitions.DisplayName(attribute, casing);
    }
    // Returns true if this attribute is supported (i.e., this object accepts a value for this attribute)..
    // Will not query the NextLevel attribute definitions.
    bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.IsSupported(attribute);
    }
    IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
    {
      get
      {
        // Hits have no deeper level of attribute definitions, so lookups stop here.
        return null;
      }
    }
    /// Returns true if this attribute is applicable to be used as a label for objects.
    bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.SuitableForObjectLabel(attribute);
    }
    // Returns true if this attribute is suitable for display on calculated results
    // tables.  Some attributes are informational or otherwise not applicable to a table
    // view.
    bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.SuitableForTable(attribute);
    }
    List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
    {
      get
      {
        return ItemAttributeDefinitions.SupportedAttributes;
      }
    }
    Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.Type(attribute);
    }
    string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType
      stringType)
    {
      return ItemAttributeDefinitions.ResourceAssembly(attribute, stringType);
    }
    #endregion

    #region IResultAttributes Members
    /// <summary>
    /// Clears all values of this table. After returning, the respective
    /// IValuedResultAttributes.ValuedAttributes.Count must be 0.
    /// </summary>
    void IResultAttributes.ClearAllValues()
    {
      ((IResultAttributes)m_valueDict).ClearAllValues();
    }

    /// <summary>
    /// If <i>attribute</i> is supported, clears its value.
    /// </summary>
    /// <param name="attribute">The attribute whose value is to be cleared</param>
    void IResultAttributes.ClearValues(ResultAttribute attribute)
    {
      ((IResultAttributes)m_valueDict).ClearValues(attribute);
    }
    /// <summary>
    /// Reports whether <i>attribute</i> has a value or not.
    /// </summary>
    /// <param name="attribute">The attribute to evaluate</param>
    /// <returns>true if attribute is supported and has a value assigned to
    /// it; false otherwise</returns>
    bool IResultAttributes.HasValue(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).HasValue(attribute);
    }

    /// <summary>
    /// Gets the rounded value of the specified attribute.
    /// </summary>
    /// <param name="attribute">The attribute for which to retrieve the value</param>
    /// <returns>If the attribute has a value assigned to it,
    /// the rounded value as an object. <b>null</b> otherwise.</returns>
    object IResultAttributes.RoundedValue(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).RoundedValue(attribute);
    }

    /// <summary>
    /// Gets units and precision information for the specified DataValueType
    /// </summary>
    /// <param name="dvType">A DataValueType</param>
    /// <returns>If the specified DataValueType has units and precision defined,
    /// the IUnitsAndPrecision interface object representing this units and
    /// precision; <b>null</b> otherwise</returns>
    IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
    {
      return ((IResultAttributes)m_valueDict).UnitsAndPrecision(dvType);
    }

    /// <summary>
    /// Gets the value of the specified attribute.
    /// </summary>
    /// <param name="attribute">The attribute for which to retrieve the value</param>
    /// <returns>If the attribute has a value assigned to it,
    /// the value as an object; <b>null</b> otherwise.</returns>
    object IResultAttributes.Value(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).Value(attribute);
    }

    /// <summary>
    /// Gets the value of the specified attribute formatted as a string
    /// according to the attribute's DataValueType's NumericRepPolicy.
    /// </summary>
    /// <param name="attribute">The attribute for which to retrieve the value</param>
    /// <returns>If the attribute has a value assigned to it, the
    /// value as a string formatted according to the underlying
    /// DataValueType's NumericRepPolicy;
    /// empty string otherwise.</returns>
    string IResultAttributes.ValueString(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).ValueString(attribute);
    }

    /// <summary>
    /// Gets a list of all attributes that currently contain non-null values.
    /// </summary>
    List<ResultAttribute> IResultAttributes.ValuedAttributes
    {
      get
      {
        return ((IResultAttributes)m_valueDict).ValuedAttributes;
      }
    }
    #endregion

    #region ICloneable Members

    /// <summary>
    /// This object's copy constructor.
    /// </summary>
    /// <returns>The new deep copy.</returns>
    object ICloneable.Clone()
    {
      // This gives the same deep copy as the copy constructor.
      return new ManualIdHitPlus(this);
    }
    #endregion

    #region Internal members
    // The ResultAttributes must be serialized in the order defined here.
    static AttributeDefinitions CreateAttributeDefinitions()
    {
      // The attribute order below is the order the definitions hold. Reordering it changes the
      // serialized order noted above.
      AttributeDefinitions toAdd = new AttributeDefinitions(S_MANUAL_ID_HIT);
      // Compound Attributes
      toAdd.Add(ResultAttribute.ID, Compound.c_General, typeof(Int64),
        DataValueType.None, false, true, true);
      toAdd.Add(ResultAttribute.Best, Compound.c_General, typeof(bool),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.Name, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.Formula, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);      
      toAdd.Add(ResultAttribute.Description, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.CASId, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.KeggId, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.LipidId, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.SwissProtId, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.HmpId, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.Notes, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.Structure, Compound.c_General, typeof(string),
        DataValueType.None, false, false, true);
      toAdd.Add(ResultAttribute.Score, Compound.c_General, typeof(double),
        DataValueType.None, false, false, true);  
      toAdd.Add(ResultAttribute.ChargeState, Compound.c_General, typeof(int),
        DataValueType.None, false, false, true);
      return toAdd;
    }
    // The units are also serialized in the order define here.
    static UnitDictionary CreateUnitDictionary()
    {
      UnitDictionary unitDict = new UnitDictionary();
      return unitDict;
    }
    #endregion

    #region Privates
  
    string m_structurePath = string.Empty;
    readonly int m_version = 0;
    ResultAttributeValueDictionary m_valueDict;
    static AttributeDefinitions s_attrDefs = null;
    static UnitDictionary s_unitDict = null;
    // This static constructor needs to be below the others so that is
    // initialized after CreateUnitDictionary/CreateAttributeDefinitions have
    // been run.
    static ManualIdHitPlus()
    {
      // Definitions are created before units, and both are in place before the first instance
      // constructor reads them.
      s_attrDefs = CreateAttributeDefinitions();    
      s_unitDict = CreateUnitDictionary();
    } 
    #endregion

    #region IResultAttributeDefinitions Members

    /// <summary>
    /// This is the one shared definition set that every IResultAttributeDefinitions member of a hit
    /// delegates to.
    /// </summary>
    public static IResultAttributeDefinitions ItemAttributeDefinitions
    {
      get { return s_attrDefs; }
    }
    #endregion
  }
}
