/*
 * Represents one spectral library search hit. Most of its scalar attributes live in a per-instance
 * ResultAttributeValueDictionary, which is bound to attribute definitions and a unit dictionary
 * that are shared by every instance. The raw library and target spectrum arrays, the structure
 * string and the highlight flag are kept in fields. The typed interface properties read and write
 * the dictionary by ResultAttribute key, and the explicit interface members forward to either the
 * shared definitions or the dictionary. Library and target spectra are built lazily through a
 * MassSpectrumFactory, with a peak list and normalization attached. Serialization writes version 1
 * and also accepts version 0 streams, while unit conversion and delay adjustment touch only the
 * expected retention time.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Xml.Schema;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Devices;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// This class supports most of "the easy parts" of the ISpectralLibrarySearchHit interface.
  /// </summary>
  [Serializable()]
  public class SpectralLibrarySearchHit : ISpectralLibrarySearchHit, IResultAttributeDefinitions, ICloneable, IResultAttributes, ISerializable, IConvertibleValueContainer, IAdjustDelayTime
  {
    #region members & constructors
    /// <summary>
    /// The value dictionary is bound to the static definitions and unit dictionary, which the
    /// static constructor has already created before any instance can be built.
    /// </summary>
    public SpectralLibrarySearchHit()
    {
      m_valueDict = new ResultAttributeValueDictionary( s_attrDefs, s_unitDict );
    }

    // Part of ICloneable...
    object ICloneable.Clone()
    {
      // Cloning goes through the copy constructor, so the clone shares the source's arrays, target
      // m/z list and any already built spectra, and gets only a new value dictionary.
      return new SpectralLibrarySearchHit( this );
    }

    // Copy constructor
    public SpectralLibrarySearchHit( SpectralLibrarySearchHit source )
    {
      // Spectra already built on the source are carried over, so the clone returns those same
      // spectrum objects rather than building its own.
      m_libSpectrum = source.m_libSpectrum;
      m_targetSpectrum = source.m_targetSpectrum;
      m_lastPrecisionUpdate = source.m_lastPrecisionUpdate;
      // Only the value dictionary is rebuilt from the source; every other member below is a plain
      // reference or value assignment.
      m_valueDict = new ResultAttributeValueDictionary( source.m_valueDict );

      m_highlighted = source.m_highlighted;
      m_libraryPath = source.m_libraryPath;
      // Arrays and the m/z list are assigned by reference, so changing their elements through one
      // hit is seen by the other.
      m_xarray = source.m_xarray;
      m_yarray = source.m_yarray;
      m_molStructure = source.m_molStructure;
      m_inSpecXarray = source.m_inSpecXarray;
      m_inSpecYarray = source.m_inSpecYarray;
      m_inSpecPlotTitle = source.m_inSpecPlotTitle;
      m_inSpecPolarity = source.m_inSpecPolarity;
      m_inSpecScanType = source.m_inSpecScanType;
      m_inSpecMsStage = source.m_inSpecMsStage;
      m_inSpecDeviceType = source.m_inSpecDeviceType;
      m_inSpecMzOfInterest = source.m_inSpecMzOfInterest;
    }

    // Serialization support
    private readonly int m_version = 1;
    /// <summary>
    /// Every key in GetObjectData and in the deserialization constructor carries this prefix.
    /// Changing it means existing streams no longer contain the keys being requested, and
    /// SerializationInfo throws when a key is missing.
    /// </summary>
    static string pfx = "SpectralLibrarySearchHit+";

    /// <summary>
    /// Field initializers run before this body, so m_version is 1 here. For a version-0 stream the
    /// target-spectrum fields keep their initial values: null arrays, an empty title, unknown
    /// polarity and stage 1. Cached spectra start as null and are rebuilt on first access.
    /// </summary>
    protected SpectralLibrarySearchHit( SerializationInfo info, StreamingContext context )
    {
      try
      {
        // Be sure we're dealing with a version we understand
        int objectVersion = info.GetInt32( pfx + "m_version" );
        // A stream written as version 2 gives 2 > 1 and is rejected. Versions 0 and 1 both
        // continue, read the common members, and then take their own branch below.
        if ( objectVersion > m_version )
          throw new SerializationException( "Unrecognized m_version for SpectralLibrarySearchHit deserialization: " + objectVersion );

        // Set the top-level conjoined objects
        m_valueDict = (ResultAttributeValueDictionary)info.GetValue( pfx + "m_valueDict", typeof( ResultAttributeValueDictionary ) );
        m_xarray = (double[])info.GetValue( pfx + "m_xarray", typeof( double[] ) );
        m_yarray = (float[])info.GetValue( pfx + "m_yarray", typeof( float[] ) );

        // Pull in the remaining members
        m_highlighted = info.GetBoolean( pfx + "m_highlighted" );
        m_libraryPath = info.GetString( pfx + "m_libraryPath" );
        m_molStructure = info.GetString( pfx + "m_molStructure" );

        // Fix up post-deserialization conjoined objects and adjust for older copies...
        m_valueDict.AttrDefDictionary = s_attrDefs;
        m_valueDict.UnitDictionary = s_unitDict;

        // Version 0 stored polarity, scan type and an m/z range as separate members. Only the
        // Start of a non-empty range is kept; for example, a range from 300.1 to 300.5 stores
        // 300.1. A null or empty range leaves MzOfInterest without a value.
        if ( objectVersion == 0 )
        {
          // Move the situational members to the value dictionary
          IonPolarity ionPolarity = (IonPolarity)info.GetValue( pfx + "m_ionPolarity", typeof( IonPolarity ) );
          MSScanType scanType = (MSScanType)info.GetValue( pfx + "m_scanType", typeof( MSScanType ) );
          IRange mzOfInterest = (IRange)info.GetValue( pfx + "m_mzOfInterest", typeof( IRange ) );
          m_valueDict[ResultAttribute.IonPolarity] = ionPolarity;
          m_valueDict[ResultAttribute.MsScanType] = scanType;
          if ( mzOfInterest != null && !mzOfInterest.IsEmpty() )
            m_valueDict[ResultAttribute.MzOfInterest] = mzOfInterest.Start;
        }
        else if ( objectVersion == 1 )
        {
          // Target spectrum stuff...
          m_inSpecXarray = (double[])info.GetValue( pfx + "m_inSpecXarray", typeof( double[] ) );
          m_inSpecYarray = (float[])info.GetValue( pfx + "m_inSpecYarray", typeof( float[] ) );
          m_inSpecPlotTitle = info.GetString( pfx + "m_inSpecPlotTitle" );
          m_inSpecPolarity = (IonPolarity)info.GetValue( pfx + "m_inSpecPolarity", typeof( IonPolarity ) );
          m_inSpecScanType = (MSScanType)info.GetValue( pfx + "m_inSpecScanType", typeof( MSScanType ) );
          m_inSpecMsStage = info.GetInt32( pfx + "m_inSpecMsStage" );
          m_inSpecDeviceType = (DeviceType)info.GetValue( pfx + "m_inSpecDeviceType", typeof( DeviceType ) );
          m_inSpecMzOfInterest = (List<double>)info.GetValue( pfx + "m_inSpecMzOfInterest", typeof( List<double> ) );
        }
      }
      catch
      {
        // The original exception is rethrown unchanged, so a failure reaches the formatter's
        // caller as it was raised.
        throw;
      }
    }

    /// <summary>
    /// Always writes the version-1 layout. Polarity, scan type and m/z of interest travel inside
    /// the dictionary rather than as separate keys. Cached spectra and m_lastPrecisionUpdate are
    /// not written, so after a round trip the spectra are rebuilt on demand and the precision
    /// timestamp restarts at DateTime.MinValue.
    /// </summary>
    void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
    {
      // Save the current version
      info.AddValue( pfx + "m_version", m_version );

      // Save the top-level conjoined objects
      info.AddValue( pfx + "m_valueDict", m_valueDict, typeof( ResultAttributeValueDictionary ) );
      info.AddValue( pfx + "m_xarray", m_xarray, typeof( double[] ) );
      info.AddValue( pfx + "m_yarray", m_yarray, typeof( float[] ) );

      // Save the remaining members
      info.AddValue( pfx + "m_highlighted", m_highlighted, typeof( bool ) );
      info.AddValue( pfx + "m_libraryPath", m_libraryPath, typeof( string ) );
      info.AddValue( pfx + "m_molStructure", m_molStructure, typeof( string ) );
      info.AddValue( pfx + "m_inSpecXarray", m_inSpecXarray );
      info.AddValue( pfx + "m_inSpecYarray", m_inSpecYarray );
      info.AddValue( pfx + "m_inSpecPlotTitle", m_inSpecPlotTitle );
      info.AddValue( pfx + "m_inSpecPolarity", m_inSpecPolarity );
      info.AddValue( pfx + "m_inSpecScanType", m_inSpecScanType );
      info.AddValue( pfx + "m_inSpecMsStage", m_inSpecMsStage );
      info.AddValue( pfx + "m_inSpecDeviceType", m_inSpecDeviceType );
      info.AddValue( pfx + "m_inSpecMzOfInterest", m_inSpecMzOfInterest );
    }

    #endregion

    #region ISpecLibSearchHit member implementations

    // IResultAttributes parts implemented in m_valueDict
    // However, there are a few members already defined here in this object
    // so we have to fully implement the parts that keep them synced...

    IonPolarity ISpectralLibrarySearchHit.IonPolarity
    {
      // The getter unboxes the stored object, which must be exactly an IonPolarity. Callers such
      // as CreateLibSpectrum and MakeTitle check HasValue before reading it.
      get { return (IonPolarity)m_valueDict[ResultAttribute.IonPolarity]; }
      set { m_valueDict[ResultAttribute.IonPolarity] = value; }
    }

    MSScanType ISpectralLibrarySearchHit.MSScanType
    {
      get { return (MSScanType)m_valueDict[ResultAttribute.MsScanType]; }
      set { m_valueDict[ResultAttribute.MsScanType] = value; }
    }

    double ISpectralLibrarySearchHit.MzOfInterest
    {
      // The dictionary holds a single m/z value here, while the factory expects a list;
      // CreateLibSpectrum wraps it in a one-element list.
      get { return (double)m_valueDict[ResultAttribute.MzOfInterest]; }
      set { m_valueDict[ResultAttribute.MzOfInterest] = value; }
    }

    ISpectrum ISpectralLibrarySearchHit.LibrarySpectrum
    {
      // The spectrum is built once and cached. Later changes to attributes, to the arrays, or to
      // the retention time through ConvertUnits or AdjustDelayTime do not rebuild a spectrum that
      // already exists.
      get
      {
        if ( m_libSpectrum == null )
          m_libSpectrum = CreateLibSpectrum();
        return m_libSpectrum;
      }
    }

    ISpectrum ISpectralLibrarySearchHit.TargetSpectrum
    {
      get
      {
        // When the target arrays are missing, CreateTargetSpectrum returns null and nothing is
        // cached. Each read then tries again, so a read made after setTargetSpecMetaData builds
        // the spectrum.
        if ( m_targetSpectrum == null )
          m_targetSpectrum = CreateTargetSpectrum();
        return m_targetSpectrum;
      }
    }

    /// <summary>
    /// The structure is held in a field rather than in the dictionary, so it is not visible through
    /// IResultAttributes; it is serialized as its own key.
    /// </summary>
    string ISpectralLibrarySearchHit.Structure
    {
      get { return m_molStructure; }
      set { m_molStructure = value; }
    }

    long ISpectralLibrarySearchHit.ID
    {
      // The cast to long matches the typeof(long) definition for Id, so a value stored under
      // another numeric type would fail to unbox.
      get { return (long)m_valueDict[ResultAttribute.Id]; }
      set { m_valueDict[ResultAttribute.Id] = value; }
    }

    bool ISpectralLibrarySearchHit.Best
    {
      get { return (bool)m_valueDict[ResultAttribute.Best]; }
      set { m_valueDict[ResultAttribute.Best] = value; }
    }

    string ISpectralLibrarySearchHit.CompoundName
    {
      get { return (string)m_valueDict[ResultAttribute.Name]; }
      set { m_valueDict[ResultAttribute.Name] = value; }
    }

    string ISpectralLibrarySearchHit.Formula
    {
      get { return (string)m_valueDict[ResultAttribute.Formula]; }
      set { m_valueDict[ResultAttribute.Formula] = value; }
    }

    double ISpectralLibrarySearchHit.MolecularWeight
    {
      get { return (double)m_valueDict[ResultAttribute.MolecularWeight]; }
      set { m_valueDict[ResultAttribute.MolecularWeight] = value; }
    }

    /// <summary>
    /// Backed by ExpectedRT, whose value is in the unit that the unit dictionary records for
    /// RetentionTime. That unit is minutes at first, and ConvertUnits and AdjustDelayTime rewrite
    /// the stored value in place.
    /// </summary>
    double ISpectralLibrarySearchHit.RetentionTime
    {
      get { return (double)m_valueDict[ResultAttribute.ExpectedRT]; }
      set { m_valueDict[ResultAttribute.ExpectedRT] = value; }
    }

    string ISpectralLibrarySearchHit.CasId
    {
      get { return (string)m_valueDict[ResultAttribute.CasId]; }
      set { m_valueDict[ResultAttribute.CasId] = value; }
    }

    /// <summary>
    /// This property reads and writes the HmdbId attribute.
    /// </summary>
    string ISpectralLibrarySearchHit.HmpId
    {
      get { return (string)m_valueDict[ResultAttribute.HmdbId]; }
      set { m_valueDict[ResultAttribute.HmdbId] = value; }
    }

    string ISpectralLibrarySearchHit.KeggId
    {
      get { return (string)m_valueDict[ResultAttribute.KeggId]; }
      set { m_valueDict[ResultAttribute.KeggId] = value; }
    }

    string ISpectralLibrarySearchHit.LipidId
    {
      get { return (string)m_valueDict[ResultAttribute.LipidId]; }
      set { m_valueDict[ResultAttribute.LipidId] = value; }
    }

    string ISpectralLibrarySearchHit.MetlinId
    {
      get { return (string)m_valueDict[ResultAttribute.MetlinId]; }
      set { m_valueDict[ResultAttribute.MetlinId] = value; }
    }

    /// <summary>
    /// MatchScoreComparer sorts hits on this value.
    /// </summary>
    double ISpectralLibrarySearchHit.MatchFactor
    {
      get { return (double)m_valueDict[ResultAttribute.MatchFactor]; }
      set { m_valueDict[ResultAttribute.MatchFactor] = value; }
    }

    double ISpectralLibrarySearchHit.ForwardScore
    {
      get { return (double)m_valueDict[ResultAttribute.ForwardScore]; }
      set { m_valueDict[ResultAttribute.ForwardScore] = value; }
    }

    double ISpectralLibrarySearchHit.ReverseScore
    {
      get { return (double)m_valueDict[ResultAttribute.ReverseScore]; }
      set { m_valueDict[ResultAttribute.ReverseScore] = value; }
    }

    double ISpectralLibrarySearchHit.CollisionEnergy
    {
      get { return (double)m_valueDict[ResultAttribute.CollisionEnergy]; }
      set { m_valueDict[ResultAttribute.CollisionEnergy] = value; }
    }

    double ISpectralLibrarySearchHit.FragmentorVoltage
    {
      get { return (double)m_valueDict[ResultAttribute.FragmentorVoltage]; }
      set { m_valueDict[ResultAttribute.FragmentorVoltage] = value; }
    }

    string ISpectralLibrarySearchHit.InstrumentType
    {
      get { return (string)m_valueDict[ResultAttribute.Instrument]; }
      set { m_valueDict[ResultAttribute.Instrument] = value; }
    }

    /// <summary>
    /// Highlighted is held only in a field, not as an attribute.
    /// </summary>
    bool ISpectralLibrarySearchHit.Highlighted
    {
      get { return m_highlighted; }
      set { m_highlighted = value; }
    }

    /// <summary>
    /// The setter writes both the FilePath attribute and m_libraryPath, but the getter reads only
    /// the attribute. Values changed directly in the dictionary are therefore not reflected in the
    /// field.
    /// </summary>
    string ISpectralLibrarySearchHit.LibraryPath
    {
      get { return (string)m_valueDict[ResultAttribute.FilePath]; }
      set { m_valueDict[ResultAttribute.FilePath] = value; m_libraryPath = value; }
    }

    string ISpectralLibrarySearchHit.Notes
    {
      get { return (string)m_valueDict[ResultAttribute.Notes]; }
      set { m_valueDict[ResultAttribute.Notes] = value; }
    }

    /// <summary>
    /// This property is stored under the Adduct attribute.
    /// </summary>
    string ISpectralLibrarySearchHit.IonSpecies
    {
      get { return (string)m_valueDict[ResultAttribute.Adduct]; }
      set { m_valueDict[ResultAttribute.Adduct] = value; }
    }

    /// <summary>
    /// This property is stored under the FlagsCollection attribute.
    /// </summary>
    string ISpectralLibrarySearchHit.HitFlags
    {
      get { return (string)m_valueDict[ResultAttribute.FlagsCollection]; }
      set { m_valueDict[ResultAttribute.FlagsCollection] = value; }
    }

    #endregion

    #region IResultAttributeDefinitions wrappers to static AttrDefsInstance
    /// <summary>
    /// Every definition query forwards to the shared static definitions, so all hits answer these
    /// questions identically, whatever their values.
    /// </summary>
    string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.AbbreviatedName( attribute );
    }
    ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
    {
      return ItemAttributeDefinitions.AttributeFromDisplayName( name );
    }
    ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
    {
      return ItemAttributeDefinitions.AttributeFromAbbreviatedName( name );
    }
    string IResultAttributeDefinitions.Category(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.Category( attribute );
    }
    DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.DataValueType( attribute );
    }
    string IResultAttributeDefinitions.Description(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.Description( attribute );
    }
    string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing)
    {
      return ItemAttributeDefinitions.DisplayName( attribute, casing );
    }
    bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.IsSupported( attribute );
    }
    /// <summary>
    /// The attribute definitions have no nested level, so callers walking levels stop here.
    /// </summary>
    IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
    {
      get
      {
        // no next level definitions available
        return null;
      }
    }
    bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.SuitableForObjectLabel( attribute );
    }
    bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.SuitableForTable( attribute );
    }
    List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
    {
      get { return ItemAttributeDefinitions.SupportedAttributes; }
    }
    Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
    {
      return ItemAttributeDefinitions.Type( attribute );
    }
    string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
    {
      return ItemAttributeDefinitions.ResourceAssembly( attribute, stringType );
    }
    #endregion
    #region IResultAttributes wrappers to m_valueDict
    /// <summary>
    /// These members forward to the per-instance dictionary. The typed properties use the same
    /// store, so a value set through one path is seen through the other, except for Structure and
    /// Highlighted, which live in fields.
    /// </summary>
    void IResultAttributes.ClearAllValues()
    {
      ((IResultAttributes)m_valueDict).ClearAllValues();
    }
    void IResultAttributes.ClearValues(ResultAttribute attribute)
    {
      ((IResultAttributes)m_valueDict).ClearValues( attribute );
    }
    bool IResultAttributes.HasValue(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).HasValue( attribute );
    }
    object IResultAttributes.RoundedValue(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).RoundedValue( attribute );
    }
    IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
    {
      return ((IResultAttributes)m_valueDict).UnitsAndPrecision( dvType );
    }
    object IResultAttributes.Value(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).Value( attribute );
    }
    string IResultAttributes.ValueString(ResultAttribute attribute)
    {
      return ((IResultAttributes)m_valueDict).ValueString( attribute );
    }
    List<ResultAttribute> IResultAttributes.ValuedAttributes
    {
      get { return ((IResultAttributes)m_valueDict).ValuedAttributes; }
    }
    #endregion

    #region IConvertibleValueContainer implementation

    /// <summary>
    /// Only the retention-time unit is handled. The method returns false when the requested unit is
    /// Null, when it equals the current unit, or when no ExpectedRT is stored; in that last case
    /// the unit entry is left as it was. Otherwise it converts the value, records the new unit and
    /// refreshes precision. A second call with the same units then stops at the early check.
    /// </summary>
    bool IConvertibleValueContainer.ConvertUnits( IPSetUnits units, IUnitsConverter converter )
    {
      // Both arguments are required, and the exception is thrown without a parameter name.
      if ( units == null || converter == null )
        throw new ArgumentNullException();

      bool didSomething = false;

      DataValueType dvType = DataValueType.RetentionTime;
      // The current unit comes from the unit dictionary rather than from the stored value.
      DataUnit currentUnits = m_valueDict.UnitDictionary[dvType];
      DataUnit newUnits = units.GetUnits( dvType );
      if ( newUnits == DataUnit.Null || newUnits == currentUnits )
        return didSomething;

      ResultAttribute attr = ResultAttribute.ExpectedRT;       // there's only one
      ResultAttributeInfo attrInfo = m_valueDict.AttrDefDictionary.Dictionary[attr];

      // Need to look at the unit dictionary rather than the values
      // because the units might have been converted before
      // but not all values for this object had been loaded yet...
      bool hasValue = m_valueDict.ContainsKey(attr);
      if ( hasValue && currentUnits != newUnits )
      {
        object value = ((IResultAttributes)this).Value( attr );
        object newValue = value;

        // Reading LibrarySpectrum builds and caches the spectrum if it does not exist yet, and the
        // spectrum, cast to IUnitsConverter, performs the conversion.
        ISpectrum spec = ((ISpectralLibrarySearchHit)this).LibrarySpectrum;
        // The attribute definition's type chooses the Convert overload. ExpectedRT is defined as
        // double, so the first branch applies. The int branch widens to long and stores a long.
        if ( attrInfo.Type == typeof(double) )
        {
          double dValue = (double)value;
          double dNewValue = ((IUnitsConverter)spec).Convert( currentUnits, newUnits, dValue );
          newValue = dNewValue;
        }
        else if ( attrInfo.Type == typeof(int) )
        {
          long iValue = (int)value;
          long iNewValue = ((IUnitsConverter)spec).Convert( currentUnits, newUnits, iValue );
          newValue = iNewValue;
        }
        m_valueDict[attr] = newValue;
        m_valueDict.UnitDictionary[dvType] = newUnits;
        didSomething = true;
      }

      // Precision is refreshed only after a real change, and its result is not passed back to the
      // caller.
      if ( didSomething )
      {
        IConvertibleValueContainer me = (IConvertibleValueContainer)this;
        me.UpdatePrecision();
      }

      return didSomething;
    }


    /// <summary>
    /// Returns true and stamps the current time when the last stamp is older than
    /// PrecisionLibrary.LastChangeOfAny. Because the stamp starts at MinValue, the first call
    /// reports an update whenever any precision change has been recorded. A repeat call with no
    /// further change returns false. Only the timestamp moves; no values are rounded here.
    /// </summary>
    bool IConvertibleValueContainer.UpdatePrecision()
    {
      bool didSomething = false;

      int compare = DateTime.Compare( m_lastPrecisionUpdate, PrecisionLibrary.LastChangeOfAny );
      if ( compare < 0 )
      {
        didSomething = true;
        m_lastPrecisionUpdate = DateTime.Now;
      }

      return didSomething;
    }

    #endregion

    #region IAdjustDelayTime implementation

    /// <summary>
    /// Equal delays, or no stored ExpectedRT, leave everything untouched. Otherwise DelayCalculator
    /// adjusts the value in its current retention-time unit, and the result is written back. For a
    /// non-double type the value is written back unchanged.
    /// </summary>
    void IAdjustDelayTime.AdjustDelayTime( double oldDelay, double newDelay )
    {
      if ( oldDelay == newDelay )
        return;

      // Apply the delay time correction to our one and only applicable attribute
      ResultAttribute attr = ResultAttribute.ExpectedRT;
      if ( !m_valueDict.ContainsKey(attr) )
        return;

      // The current and new unit
      DataValueType dvType = DataValueType.RetentionTime;
      DataUnit oldUnit = m_valueDict.UnitDictionary[dvType];
      ResultAttributeInfo attrInfo = m_valueDict.AttrDefDictionary.Dictionary[attr];

      // get the old value
      object value = ((IResultAttributes)this).Value( attr );
      object newValue = value;

      // The value has to be a double
      if ( attrInfo.Type == typeof(double) )
      {
        double dValue = (double)value;
        double dNewValue = DelayCalculator.Adjust( oldDelay, newDelay, oldUnit, dValue );
        newValue = dNewValue;
      }

      // overwrite the attribute
      m_valueDict[attr] = newValue;
    }

    #endregion

    #region private methods

    /// <summary>
    /// Static field initializers run before this body, so both statics are assigned here before any
    /// instance constructor or static member can use them.
    /// </summary>
    static SpectralLibrarySearchHit()
    {
      // Define our attribute / value organizer
      s_attrDefs = CreateAttributeDefinitions();
      s_unitDict = CreateUnitDictionary();
    }

    /// <summary>
    /// Each attribute gets its value type and its DataValueType. Only ExpectedRT (RetentionTime)
    /// and MzOfInterest (CenterX) carry a unit-bearing value type. The getters' casts must match
    /// these types. ChemSpiderId has no typed property here and is reachable only through
    /// IResultAttributes.
    /// </summary>
    static AttributeDefinitions CreateAttributeDefinitions()
    {
      string name = "SpectralLibrarySearchHit";
      AttributeDefinitions defs = new AttributeDefinitions( name );
      defs.Add( ResultAttribute.Id, typeof( long ), DataValueType.Unknown, false, true );
      defs.Add( ResultAttribute.Best, typeof( bool ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.Name, typeof( string ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.Formula, typeof( string ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.MolecularWeight, typeof( double ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.ExpectedRT, typeof( double ), DataValueType.RetentionTime, false, false );
      defs.Add( ResultAttribute.CasId, typeof( string ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.HmdbId, typeof( string ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.KeggId, typeof( string ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.LipidId, typeof( string ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.MetlinId, typeof( string ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.ChemSpiderId, typeof( string ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.MatchFactor, typeof( double ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.ForwardScore, typeof( double ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.ReverseScore, typeof( double ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.FragmentorVoltage, typeof( double ), DataValueType.Unknown, false, false, false );
      defs.Add( ResultAttribute.IonPolarity, typeof( IonPolarity ), DataValueType.Unknown, false, false, false );
      defs.Add( ResultAttribute.MsScanType, typeof( MSScanType ), DataValueType.Unknown, false, false, false );
      defs.Add( ResultAttribute.MzOfInterest, typeof( double ), DataValueType.CenterX, false, false );
      defs.Add( ResultAttribute.CollisionEnergy, typeof( double ), DataValueType.Unknown, false, false );
      defs.Add( ResultAttribute.Instrument, typeof( string ), DataValueType.Unknown, false, false, false );
      defs.Add( ResultAttribute.FilePath, typeof( string ), DataValueType.Unknown, false, false, true );
      defs.Add( ResultAttribute.Adduct, typeof( string ), DataValueType.Unknown, false, false, true );
      defs.Add( ResultAttribute.FlagsCollection, typeof( string ), DataValueType.Unknown, false, false, true );
      defs.Add( ResultAttribute.Notes, typeof( string ), DataValueType.Unknown, false, false );
      return defs;
    }

    /// <summary>
    /// Retention time starts in minutes, so ExpectedRT values are read as minutes until
    /// ConvertUnits changes this entry.
    /// </summary>
    static UnitDictionary CreateUnitDictionary()
    {
      UnitDictionary unitDict = new UnitDictionary();
      unitDict.Add( DataValueType.RetentionTime, DataUnit.Minutes );
      return unitDict;
    }

    /// <summary>
    /// These are the shared definitions that the explicit IResultAttributeDefinitions wrappers
    /// forward to.
    /// </summary>
    public static IResultAttributeDefinitions ItemAttributeDefinitions
    {
      get
      {
        return s_attrDefs;
      }
    }

    /// <summary>
    /// Built from the fields set by setTargetSpecMetaData, or read from a version-1 stream. It
    /// returns null if either array is missing. The m/z-of-interest list is passed only for stage
    /// 2, and the title and short title are both the stored plot title.
    /// </summary>
    IMassSpectrum CreateTargetSpectrum()
    {
      if ( m_inSpecXarray == null || m_inSpecYarray == null )
        return null;

      IMassSpectrumFactory fact = new MassSpectrumFactory();
      fact.DataSourceType = DataSourceType.Unknown;       // Database record
      fact.SpecType = SpecType.MassSpectrum;              // Some (unknown) kind of mass spec
      fact.IonPolarity = m_inSpecPolarity;
      fact.MSScanType = m_inSpecScanType;
      fact.MSStage = m_inSpecMsStage;
      if ( m_inSpecMsStage == 2 )
        fact.MzOfInterest = m_inSpecMzOfInterest;
      fact.MSStorageMode = MSStorageMode.ProfileSpectrum;
      fact.XSamplingType = XSamplingType.Arbitrary;
      fact.XUnits = DataUnit.MZ;
      fact.XArray = m_inSpecXarray;
      fact.YArray = m_inSpecYarray;

      // Other context
      fact.DataSourcePath = String.Empty;
      fact.DeviceType = m_inSpecDeviceType;
      fact.Title = m_inSpecPlotTitle;
      fact.ShortTitle = m_inSpecPlotTitle;

      IMassSpectrum spec = fact.CreateMassSpectrum();
      // We do it for spectra in CreateLibSpectrum as well
      MakeAndAttachPeakList( spec );
      // Normalization is computed over a one-element array holding just this spectrum, scaled to
      // its maximum displayed Y.
      FXDataBase.ComputeAndSetNormalizationInfo( NormalizationModes.NormalizeToMaxDisplayedY, new FXDataBase[1] { spec as FXDataBase }, null );
      return spec;
    }

    /// <summary>
    /// Fills the factory from attributes and falls back when they are missing: polarity becomes
    /// unknown, and scan type becomes Scan at stage 1. For example, an MSMS scan type with
    /// MzOfInterest 445.2 gives stage 2 and the list [445.2]. A scan type that maps to neither MS
    /// nor MSMS leaves the stage unset.
    /// </summary>
    IMassSpectrum CreateLibSpectrum()
    {
      ISpectralLibrarySearchHit me = this;
      IResultAttributes attrs = (IResultAttributes)me;

      IMassSpectrumFactory fact = new MassSpectrumFactory();
      fact.DataSourceType = DataSourceType.Unknown;       // Database record
      fact.SpecType = SpecType.MassSpectrum;              // Some (unknown) kind of mass spec
      if ( attrs.HasValue( ResultAttribute.IonPolarity ) )
        fact.IonPolarity = me.IonPolarity;
      else
        fact.IonPolarity = IonPolarity.IonPolarityUnknown;

      if ( attrs.HasValue( ResultAttribute.MsScanType ) )
      {
        fact.MSScanType = me.MSScanType;
        // assumes that for IT libs, IT scan type object used...
        MSLevel level = BaseUtilities.MapScanTypeToMSLevel( me.MSScanType );
        if ( level == MSLevel.MS )
        {
          fact.MSStage = 1;
        }
        else if ( level == MSLevel.MSMS )
        {
          fact.MSStage = 2;
          if ( attrs.HasValue( ResultAttribute.MzOfInterest ) )
          {
            List<double> mzOfInterest = new List<double>();
            mzOfInterest.Add( me.MzOfInterest );
            fact.MzOfInterest = mzOfInterest;
          }
        }
      }
      else
      {
        fact.MSScanType = MSScanType.Scan;
        fact.MSStage = 1;
      }

      // Assume it's a profile spectrum
      fact.MSStorageMode = MSStorageMode.ProfileSpectrum;
      fact.XSamplingType = XSamplingType.Arbitrary;
      fact.XUnits = DataUnit.MZ;
      fact.XArray = m_xarray;
      fact.YArray = m_yarray;

      // Other whole-spec context
      fact.DataSourcePath = me.LibraryPath;
      // Setting both limits to the one expected retention time gives the spectrum a single-point
      // retention range.
      if ( attrs.HasValue( ResultAttribute.ExpectedRT ) )
      {
        fact.MinRtInMinutes = me.RetentionTime;
        fact.MaxRtInMinutes = me.RetentionTime;
      }
      if ( attrs.HasValue( ResultAttribute.CollisionEnergy ) )
        fact.CollisionEnergy = me.CollisionEnergy;
      if ( attrs.HasValue( ResultAttribute.FragmentorVoltage ) )
        fact.FragmentorVoltage = me.FragmentorVoltage;

      fact.Title = MakeTitle( me );
      fact.ShortTitle = MakeShortTitle( me );

      IMassSpectrum spec = null;
      try
      {
        spec = fact.CreateMassSpectrum();
      }
      catch ( Exception )
      {
        throw;
      }
      // The peak list is built from the arrays in the newly created spectrum's XY store, not
      // directly from m_xarray and m_yarray.
      MakeAndAttachPeakList( spec );

      FXDataBase.ComputeAndSetNormalizationInfo( NormalizationModes.NormalizeToMaxDisplayedY, new FXDataBase[1] { spec as FXDataBase }, null );

      return spec;
    }

    // Compatability with VA's fast plotting
    //
    // VA needs the PeakList with arrays to plot instantaneously.
    // We do a similar Make/Attach in plot window's refresh...
    //
    // Though we do provide XYStore arrays, it would have computed these as needed...
    //
    static void MakeAndAttachPeakList( IMassSpectrum spec )
    {
      // The spectrum's XYStore must be an IFXArrayStore, and its Y array must be at least as long
      // as its X array. One peak is made per point, with Height and MaxY both set to the
      // intensity. For example, X values [100.0, 101.0] with Y values [5, 7] give the peaks
      // (100.0, 5) and (101.0, 7).
      IFXArrayStore xys = spec.XYStore as IFXArrayStore;
      double[] xarray = xys.GetXArray();
      float[] yarray = xys.GetYArray();

      List<IUnitsAndPrecision> unitPrecisionList = new List<IUnitsAndPrecision>();
      unitPrecisionList.Add( new DvTypeAndUnits( DataValueType.CenterX, DataUnit.MZ ) );
      unitPrecisionList.Add( new DvTypeAndUnits( DataValueType.MaxY, DataUnit.IntensityCPS ) );

      IMsPeakList peaks = new MsPeakList<MsPeak>( unitPrecisionList );
      for ( int i = 0; i < xarray.Length; ++i )
      {
        IMsPeak peak = new MsPeak( unitPrecisionList );
        peak.CenterX = xarray[i];
        peak.Height = yarray[i];
        peak.MaxY = yarray[i];
        peaks.Add( peak );
      }
      spec.PeakList = peaks;
    }



    static string MakeTitle( ISpectralLibrarySearchHit hit )
    {
      IResultAttributes attrs = (IResultAttributes)hit;

      StringBuilder sb = new StringBuilder();
      sb.Append( MakeShortTitle( hit ) );

      if ( attrs.HasValue( ResultAttribute.IonPolarity ) )
      {
        if ( hit.IonPolarity == IonPolarity.Positive )
          sb.Append( " +" );
        else if ( hit.IonPolarity == IonPolarity.Negative )
          sb.Append( " -" );
      }

      if ( attrs.HasValue( ResultAttribute.MsScanType ) )
        sb.Append( " " + BaseUtilities.GetEnumString( hit.MSScanType, DataValueType.Unknown, StringType.Abbreviated, StringCasing.Upper, true ) );

      if ( attrs.HasValue( ResultAttribute.FragmentorVoltage ) )
        sb.AppendFormat( " Frag={0:F1}V", hit.FragmentorVoltage );

      if ( attrs.HasValue( ResultAttribute.CollisionEnergy ) )
        sb.AppendFormat( " CID@{0:F1}", hit.CollisionEnergy );

      sb.Append( " " + Path.GetFileName( hit.LibraryPath ) );

      return sb.ToString();
    }

    /// <summary>
    /// The compound name and formula are joined by a single space, and this string also starts the
    /// full title.
    /// </summary>
    static string MakeShortTitle( ISpectralLibrarySearchHit hit )
    {
      return hit.CompoundName + " " + hit.Formula;
    }


    #endregion

    #region members
    // New local members need attribute or serialization support defined...
    private ResultAttributeValueDictionary m_valueDict;

    // These are supported locally here...
    private bool m_highlighted;
    /// <summary>
    /// Mirrors the FilePath attribute through the LibraryPath setter and is serialized, but it is
    /// not read when building spectra or titles.
    /// </summary>
    private string m_libraryPath = String.Empty;
    /// <summary>
    /// The library spectrum's data. SetXArray and SetYArray assign these only while they are still
    /// null.
    /// </summary>
    private double[] m_xarray;
    private float[] m_yarray;
    private string m_molStructure;
    /// <summary>
    /// Inputs for the target spectrum. The arrays stay null until setTargetSpecMetaData or a
    /// version-1 stream supplies them.
    /// </summary>
    private double[] m_inSpecXarray;
    private float[] m_inSpecYarray;
    private string m_inSpecPlotTitle = String.Empty;
    private IonPolarity m_inSpecPolarity = IonPolarity.IonPolarityUnknown;
    private MSScanType m_inSpecScanType;
    /// <summary>
    /// Defaults to stage 1, so a target spectrum whose stage was never supplied is built as a
    /// single-stage spectrum.
    /// </summary>
    private int m_inSpecMsStage = 1;
    private DeviceType m_inSpecDeviceType;
    private List<double> m_inSpecMzOfInterest;
    /// <summary>
    /// Spectra built lazily by the interface getters. They are not serialized and are shared with
    /// clones.
    /// </summary>
    private ISpectrum m_libSpectrum;
    private ISpectrum m_targetSpectrum;
    /// <summary>
    /// Starts at MinValue so that the first UpdatePrecision call sees any recorded precision change
    /// as newer.
    /// </summary>
    private DateTime m_lastPrecisionUpdate = DateTime.MinValue;

    /// <summary>
    /// Assigned by the static constructor and shared by every instance's value dictionary.
    /// </summary>
    private static AttributeDefinitions s_attrDefs = null;
    private static UnitDictionary s_unitDict = null;

    #endregion

    #region public methods

    /// <summary>
    /// Stores the references as given. It does not clear m_targetSpectrum, so a target spectrum
    /// that was already built keeps its old data; calling this before the first TargetSpectrum read
    /// ensures the new values are used.
    /// </summary>
    internal void setTargetSpecMetaData( double[] inSpecXArray, float[] inSpecYArray, string plotTitle, IonPolarity pol,
        MSScanType scanType, int msStage, DeviceType devType, List<double> mzOfInterest)
    {
      m_inSpecXarray = inSpecXArray;
      m_inSpecYarray = inSpecYArray;
      m_inSpecPlotTitle = plotTitle;
      m_inSpecPolarity = pol;
      m_inSpecScanType = scanType;
      m_inSpecMsStage = msStage;
      m_inSpecDeviceType = devType;
      m_inSpecMzOfInterest = mzOfInterest;
    }

    /// <summary>
    /// Only the first non-null array is kept, and later calls are ignored. Passing null leaves the
    /// field open for a later call. The array must be set before LibrarySpectrum is first read,
    /// because that spectrum is cached.
    /// </summary>
    public void SetXArray( double[] vals )
    {
      if ( m_xarray == null )
        m_xarray = vals;
    }


    /// <summary>
    /// Same first-assignment rule as SetXArray. The Y array must be at least as long as the X
    /// array, because the peak list is built point by point.
    /// </summary>
    public void SetYArray( float[] vals )
    {
      if ( m_yarray == null )
        m_yarray = vals;
    }

    #endregion

    #region public class MatchScoreComparer : IComparer<ISpectralLibrarySearchHit>
    /// <summary>
    /// Sorts hits in descending order of MatchFactor. For example, 90 against 75 returns -1, so 90
    /// comes first. Equal values return 0, and a NaN compares as equal to every other value, since
    /// neither comparison below holds.
    /// </summary>
    public class MatchScoreComparer : IComparer<ISpectralLibrarySearchHit>
    {
      public int Compare( ISpectralLibrarySearchHit h1,
                        ISpectralLibrarySearchHit h2 )
      {
        // Compare in inverse order to achieve descending sort...
        if ( h1.MatchFactor > h2.MatchFactor )
          return -1;
        else if ( h1.MatchFactor < h2.MatchFactor )
          return 1;
        return 0;
      }
    } /* end class */
    #endregion
  } /* end class */

} /* end namespace */
