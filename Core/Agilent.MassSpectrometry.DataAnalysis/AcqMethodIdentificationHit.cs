/*
 * Represents one acquisition-method identification hit as a set of typed attribute values held in
 * a ResultAttributeValueDictionary, plus a highlighted flag kept outside that dictionary. A static
 * constructor builds one shared AttributeDefinitions and an empty UnitDictionary, and every
 * construction path, deserialization included, binds the instance dictionary to those shared
 * objects. The explicit IAcqMethodIdentificationHit properties read and write dictionary entries
 * by ResultAttribute key. The IResultAttributes members forward to the dictionary, and the
 * IResultAttributeDefinitions members forward to the static definitions. Cloning goes through the
 * copy constructor, and ISerializable writes a version, the dictionary and the flag under prefixed
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  [Serializable]
  public class AcqMethodIdentificationHit : IAcqMethodIdentificationHit, IResultAttributeDefinitions,
    ICloneable, IResultAttributes, ISerializable, IConvertibleValueContainer
  {
    /// <summary>
    /// Serialization format version written by GetObjectData; the deserializing constructor
    /// overwrites it with the stored number and rejects anything above 1.
    /// </summary>
    private readonly int m_version = 1;

    /// <summary>
    /// Kept as a plain field, so ClearAllValues, ValuedAttributes and the other dictionary members
    /// never see it; the copy constructor and serialization carry it separately.
    /// </summary>
    bool m_highlighted = false; // not part of attribute definitions

    /// <summary>
    /// Holds every attribute value of this hit; each getter below casts the stored object back to
    /// the type registered for its key in CreateAttributeDefinitions.
    /// </summary>
    ResultAttributeValueDictionary m_valueDict;

    /// <summary>
    /// Prefix for the SerializationInfo keys; GetObjectData and the deserializing constructor must
    /// build identical names from it, or reading throws for a key it cannot find.
    /// </summary>
    static string pfx = @"AcqMethodIdentificationHit+";

    /// <summary>
    /// Shared by all instances and by the IResultAttributeDefinitions members; filled once by the
    /// static constructor before any instance or static member is used.
    /// </summary>
    static AttributeDefinitions s_attrDefs = null;
    static UnitDictionary s_unitDict = null;

    static AcqMethodIdentificationHit()
    {
      // Definitions first, then units; the instance constructors pass both shared objects to each
      // new value dictionary.
      s_attrDefs = CreateAttributeDefinitions();
      s_unitDict = CreateUnitDictionary();
    }

    /// <summary>
    /// Registers the supported attributes with their value types: ID is the only one marked as
    /// table key and CompoundName the only one marked suitable for an object label. The
    /// DataValueType given here is what the DataValueType member later reports for that attribute.
    /// </summary>
    static AttributeDefinitions CreateAttributeDefinitions()
    {
      string resAssemblyForCategories = "AcqMethodIdentificationHit";
      AttributeDefinitions attrDefs = new AttributeDefinitions(resAssemblyForCategories);

      // Keys and such
      attrDefs.Add(ResultAttribute.ID, typeof(long), DataValueType.None, isTableKey: true);
      attrDefs.Add(ResultAttribute.Best, typeof(bool));

      attrDefs.Add(ResultAttribute.CompoundName, typeof(string), DataValueType.None,
                   suitableForObjectLabel: true);
      attrDefs.Add(ResultAttribute.CasNumber, typeof(string));

      attrDefs.Add(ResultAttribute.CollisionEnergy, typeof(double));
      attrDefs.Add(ResultAttribute.FragmentorVoltage, typeof(double));
      attrDefs.Add(ResultAttribute.ResultIonPolarity, typeof(IonPolarity));
      attrDefs.Add(ResultAttribute.ResultMsScanType, typeof(MSScanType));
      attrDefs.Add(ResultAttribute.ResultPrecursorIon, typeof(double), DataValueType.NonLcCompoundMass);
      attrDefs.Add(ResultAttribute.ResultProductIon, typeof(double), DataValueType.NonLcCompoundMass);
      attrDefs.Add(ResultAttribute.MatchScore, typeof(double), DataValueType.IntegratedPeakScore);

      return attrDefs;
    }

    public static IResultAttributeDefinitions ItemAttributeDefinitions
    {
      get{return s_attrDefs;}
    }

    /// <summary>
    /// Returns an empty dictionary; no units are registered for hit attributes.
    /// </summary>
    static UnitDictionary CreateUnitDictionary()
    {
      UnitDictionary unitDict = new UnitDictionary();
      return unitDict;
    }

    #region Constructors
    /// <summary>
    /// Starts with a dictionary bound to the shared definitions and units; no attribute is given a
    /// value here.
    /// </summary>
    public AcqMethodIdentificationHit()
    {
      // Initialize AttributeDefinitions from static field.
      AttributeDefinitions attrDefs = s_attrDefs;
      UnitDictionary unitDict = s_unitDict;

      m_valueDict = new ResultAttributeValueDictionary(attrDefs, unitDict);
    }

    /// <summary>
    /// Gives the copy its own dictionary object built from the source's, and copies the highlighted
    /// flag because the dictionary does not hold it.
    /// </summary>
    public AcqMethodIdentificationHit( // Copy constructor
      AcqMethodIdentificationHit source)
    {
      this.m_valueDict = new ResultAttributeValueDictionary(source.m_valueDict);
      m_highlighted = source.m_highlighted;
    }

    /// <summary>
    /// Fills collision energy, compound name, precursor ion and product ion from an MRM transition;
    /// the other attributes stay unset. When the transition is found only in the acquisition
    /// method, the name is wrapped in angle brackets, so a transition named Caffeine becomes
    /// &lt;Caffeine&gt;; for any other TransitionFound value the name is used as is.
    /// </summary>
    public AcqMethodIdentificationHit(
      MrmTransitionInfo mrmTransition,
      TransitionFound transitionFound
      )
    {
      // Initialize AttributeDefinitions from static field.
      AttributeDefinitions attrDefs = s_attrDefs;
      UnitDictionary unitDict = s_unitDict;

      m_valueDict = new ResultAttributeValueDictionary(attrDefs, unitDict);

      // The assignments go through this interface reference because the properties are explicit
      // interface implementations and cannot be reached through the class type.
      IAcqMethodIdentificationHit hit = this;

      hit.CollisionEnergy = mrmTransition.CollisionEnergy;

      if (transitionFound == TransitionFound.AcqMethodOnly)
      {
        hit.CompoundName = "<" + mrmTransition.CompoundName + ">";
      }
      else
      {
        hit.CompoundName = mrmTransition.CompoundName;
      }

      hit.PrecursorIon = mrmTransition.PrecursorMz;
      hit.ProductIon = mrmTransition.ProductMz;
    }

    #endregion

    #region Implement IAcqMethodIdentificationHit : IAcqMethodIdentificationHit
    /// <summary>
    /// VAddingItem in AcqMethodIdentificationResults sets this from a running counter; SetAsBest
    /// and SetHighlightedHit look hits up by it.
    /// </summary>
    long IAcqMethodIdentificationHit.ID
    {
      get { return (long)m_valueDict[ResultAttribute.ID]; }
      set { m_valueDict[ResultAttribute.ID] = value; }
    }
    bool IAcqMethodIdentificationHit.Best
    {
      get { return (bool)m_valueDict[ResultAttribute.Best]; }
      set { m_valueDict[ResultAttribute.Best] = value; }
    }
    string IAcqMethodIdentificationHit.CompoundName
    {
      get { return (string)m_valueDict[ResultAttribute.CompoundName]; }
      set { m_valueDict[ResultAttribute.CompoundName] = value; }
    }
    /// <summary>
    /// Exposed as CasId but stored under ResultAttribute.CasNumber.
    /// </summary>
    string IAcqMethodIdentificationHit.CasId
    {
      get { return (string)m_valueDict[ResultAttribute.CasNumber]; }
      set { m_valueDict[ResultAttribute.CasNumber] = value; }
    }
    double IAcqMethodIdentificationHit.CollisionEnergy
    {
      get { return (double)m_valueDict[ResultAttribute.CollisionEnergy]; }
      set { m_valueDict[ResultAttribute.CollisionEnergy] = value; }
    }
    double IAcqMethodIdentificationHit.FragmentorVoltage
    {
      get { return (double)m_valueDict[ResultAttribute.FragmentorVoltage]; }
      set { m_valueDict[ResultAttribute.FragmentorVoltage] = value; }
    }
    bool IAcqMethodIdentificationHit.Highlighted
    {
      get { return m_highlighted; }
      set { m_highlighted = value; }
    }
    IonPolarity IAcqMethodIdentificationHit.IonPolarity
    {
      get { return (IonPolarity)m_valueDict[ResultAttribute.ResultIonPolarity]; }
      set { m_valueDict[ResultAttribute.ResultIonPolarity] = value; }
    }
    MSScanType IAcqMethodIdentificationHit.MSScanType
    {
      get { return (MSScanType)m_valueDict[ResultAttribute.ResultMsScanType]; }
      set { m_valueDict[ResultAttribute.ResultMsScanType] = value; }
    }
    /// <summary>
    /// Precursor and product ions are stored under the Result-prefixed attributes, both registered
    /// with DataValueType.NonLcCompoundMass.
    /// </summary>
    double IAcqMethodIdentificationHit.PrecursorIon
    {
      get { return (double)m_valueDict[ResultAttribute.ResultPrecursorIon]; }
      set { m_valueDict[ResultAttribute.ResultPrecursorIon] = value; }
    }
    double IAcqMethodIdentificationHit.ProductIon
    {
      get { return (double)m_valueDict[ResultAttribute.ResultProductIon]; }
      set { m_valueDict[ResultAttribute.ResultProductIon] = value; }
    }

    double IAcqMethodIdentificationHit.MatchScore
    {
      get
      {
        return (double)m_valueDict[ResultAttribute.MatchScore];
      }
      set { m_valueDict[ResultAttribute.MatchScore] = value; }
    }
    #endregion

    #region Implement IResultAttributeDefinitions : IAttributeDefinitions
    string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
    { return ItemAttributeDefinitions.AbbreviatedName(attribute); }
    ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
    { return ItemAttributeDefinitions.AttributeFromDisplayName(name); }
    ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
    { return ItemAttributeDefinitions.AttributeFromAbbreviatedName(name); }
    string IResultAttributeDefinitions.Category(ResultAttribute attribute)
    { return ItemAttributeDefinitions.Category(attribute); }
    DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
    { return ItemAttributeDefinitions.DataValueType(attribute); }
    string IResultAttributeDefinitions.Description(ResultAttribute attribute)
    { return ItemAttributeDefinitions.Description(attribute); }
    string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing)
    { return ItemAttributeDefinitions.DisplayName(attribute, casing); }
    bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
    { return ItemAttributeDefinitions.IsSupported(attribute); }
    /// <summary>
    /// Hits have no nested level, so the chain of definitions ends here.
    /// </summary>
    IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
    { get { return null; } }
    bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
    { return ItemAttributeDefinitions.SuitableForObjectLabel(attribute); }
    bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
    { return ItemAttributeDefinitions.SuitableForTable(attribute); }
    List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
    { get { return ItemAttributeDefinitions.SupportedAttributes; } }
    Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
    { return ItemAttributeDefinitions.Type(attribute); }
    #endregion
    string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
    { return ItemAttributeDefinitions.ResourceAssembly(attribute, stringType); }

    #region Implement IResultAttributes : IAttributeDefinitions
    /// <summary>
    /// Clones through the copy constructor, so the clone keeps the highlighted flag as well as the
    /// attribute values.
    /// </summary>
    object ICloneable.Clone()
    {
      return new AcqMethodIdentificationHit(this);
    }
    /// <summary>
    /// Forwards to the value dictionary; the highlighted flag is left as it is.
    /// </summary>
    void IResultAttributes.ClearAllValues()
    { ((IResultAttributes)m_valueDict).ClearAllValues(); }
    void IResultAttributes.ClearValues(ResultAttribute attribute)
    { ((IResultAttributes)m_valueDict).ClearValues(attribute); }
    bool IResultAttributes.HasValue(ResultAttribute attribute)
    { return ((IResultAttributes)m_valueDict).HasValue(attribute); }
    object IResultAttributes.RoundedValue(ResultAttribute attribute)
    { return ((IResultAttributes)m_valueDict).RoundedValue(attribute); }
    IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
    { return ((IResultAttributes)m_valueDict).UnitsAndPrecision(dvType); }
    object IResultAttributes.Value(ResultAttribute attribute)
    { return ((IResultAttributes)m_valueDict).Value(attribute); }
    string IResultAttributes.ValueString(ResultAttribute attribute)
    { return ((IResultAttributes)m_valueDict).ValueString(attribute); }
    List<ResultAttribute> IResultAttributes.ValuedAttributes
    { get { return ((IResultAttributes)m_valueDict).ValuedAttributes; } }
    #endregion

    #region IConvertibleValueContainer Members
    bool IConvertibleValueContainer.ConvertUnits(IPSetUnits units, IUnitsConverter converter)
    {
      if (units == null || converter == null) throw new ArgumentNullException();
      bool used = false;
      if (used)
      {
        IConvertibleValueContainer icvc = (IConvertibleValueContainer)this;
        icvc.UpdatePrecision();
      }
      return used;
    }

    bool IConvertibleValueContainer.UpdatePrecision()
    {
      bool used = false;
      return used;
    }
    #endregion

    #region ISerializable

    /// <summary>
    /// Writes the version, the dictionary and the flag under pfx-prefixed keys; the deserializing
    /// constructor reattaches the definitions and units from the static fields.
    /// </summary>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue(pfx + "m_version", m_version);
      info.AddValue(pfx + "m_valueDict", this.m_valueDict, typeof(ResultAttributeValueDictionary));
      info.AddValue(pfx + "m_highlighted", this.m_highlighted, typeof(bool));
    }

    /// <summary>
    /// Reads the version first and throws SerializationException for any version above 1 before
    /// touching the other keys.
    /// </summary>
    protected AcqMethodIdentificationHit(SerializationInfo info, StreamingContext context)
    {
      try
      {
        m_version = info.GetInt32(pfx + "m_version");
        if (m_version > 1)
          throw new SerializationException
            (@"Unrecognized m_version for AcqMethodIdentificationHit deserialization: "
             + m_version.ToString());

        m_valueDict = (ResultAttributeValueDictionary)
          info.GetValue(pfx + "m_valueDict", typeof(ResultAttributeValueDictionary));
        // Rebinds the restored dictionary to the shared static definitions and units, so a
        // deserialized hit answers attribute queries the same way as one built in this process.
        m_valueDict.AttrDefDictionary = s_attrDefs;
        m_valueDict.UnitDictionary = s_unitDict;

        m_highlighted = info.GetBoolean((pfx + "m_highlighted"));
      }
      catch
      {
        throw;
      }
    }
    #endregion

  }
}
