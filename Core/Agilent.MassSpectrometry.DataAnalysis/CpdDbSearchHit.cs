/*
 * Holds one hit from a compound database search. It stores the matched database entry's reference
 * fields, the measured mass and retention time, the match scores and a list of IFormulaMsDetail
 * ion peaks. Each stored value has a presence flag in m_hasValues. Typed setters raise the flag
 * and call MarkAsChanged, and typed getters throw when the flag is down. The generic
 * IResultAttributes members (Value, ValueString, RoundedValue, SetValue) read the same fields
 * through the static attribute table. The Mass getter derives the neutral mass from the
 * abundance-weighted m/z error of the child peaks. Serialization is versioned and writes only
 * flagged values. Unit conversion and delay-time adjustment rewrite the retention-time attributes
 * in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CoreDataAccess;
using Agilent.MassSpectrometry.MetlinDataAccess;

namespace Agilent.MassSpectrometry.DataAnalysis
  {
  /// <summary>
  /// The Database Search result hit class.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This class is a container for storing the search hit result of running the database search tool.
  /// </para>
  /// </remarks>
  [Serializable]
  public class CpdDbSearchHit : CoreList<IFormulaMsDetail>, ICpdDbSearchHit, IConvertibleValueContainer, IAdjustDelayTime, IResultAttributeDefinitions, ICloneable, IResultAttributes, IPlotItemAnnotation
    {
    /// <summary>
    /// Shared attribute table for all instances. It stays null until the first call to
    /// InitializeAttributesHelper builds it, and every later call returns the same object.
    /// </summary>
    private static AttributeDefinitions m_s_attrs;
    /// <summary>
    /// Per-attribute presence flags. Typed getters index this dictionary directly, and
    /// serialization writes only the values whose flag is true. Clearing a flag leaves the backing
    /// field's old contents in place.
    /// </summary>
    private ResultAttributeBoolDictionary m_hasValues;
    /// <summary>
    /// Maps each DataValueType to the unit its attributes are currently stored in. ConvertUnits
    /// rewrites the RetentionTime entry after converting the values, and AdjustDelayTime reads it.
    /// </summary>
    private IUnitDictionary m_unitDict;
    private int m_dbAgilentId;
    private string m_dbCasId;
    private string m_dbMolecularFormula;
    private string m_dbHmpId;
    private string m_dbKeggId;
    private string m_dbLipidId;
    private string m_dbMetlinId;
    private string m_dbSwissProtId;
    /// <summary>
    /// Reference mass taken from the database entry. MassDifference and RelativeMassDifference
    /// subtract the measured Mass from it.
    /// </summary>
    private double m_dbMass;
    private string m_dbName;
    private string m_dbNotes;
    private double m_dbRetentionTime;
    private string m_dbStructure;
    private string m_dbRetentionTimeAvailable;
    private int m_dbNumSpectra;
    private string m_ionSpecies;
    /// <summary>
    /// Explicitly set mass. AverageMass returns it only when no m/z-shift-based mass can be
    /// computed.
    /// </summary>
    private double m_mass;
    private double m_retentionTime;
    /// <summary>
    /// Backing value for both the Best property and ResultAttribute.Highlighted. It is flagged
    /// under the Highlighted attribute.
    /// </summary>
    private bool m_best;
    private int m_compoundId;
    private int m_id;
    private double m_isotopeAbundanceMatch;
    private double m_isotopeSpacingMatch;
    private double m_massMatch;
    private double m_rtMatch;
    private double m_matchScore;
    private string m_Location;
    private string m_Sequence;
    private string m_SequenceName;
    private string m_SequenceType;
    private string m_Modifications;
    private string m_Links;
    private string m_digestEnzyme;
    private string m_PredictedModifications;
    /// <summary>
    /// Separate highlight state exposed through ICpdDbSearchHit.Highlighted. It has no presence
    /// flag and does not take part in the attribute table.
    /// </summary>
    private bool m_highlighted;
    /// <summary>
    /// Time of the last precision refresh. DateTime.MinValue makes the first UpdatePrecision
    /// comparison find the library's change time newer.
    /// </summary>
    private DateTime m_lastPrecisionUpdate;
    /// <summary>
    /// Serialized with the hit, but both constructors start it as null.
    /// </summary>
    private ICpdDbSearchHitList m_parentList;
    /// <summary>
    /// Last ID handed to an added detail item by VAddingItem.
    /// </summary>
    private int m_lastID;

    /// <summary>
    /// Exposes the shared attribute table's dictionary and builds the table on first access. The
    /// constructor iterates it to seed one false flag per defined attribute.
    /// </summary>
    public static Dictionary<ResultAttribute, ResultAttributeInfo> AttributesDictionary
      {
      get
        {
        return InitializeAttributesHelper().Dictionary;
        }
      }

    /// <summary>
    /// Returns the same shared definitions object that m_s_AttributesInterface builds.
    /// </summary>
    public static IResultAttributeDefinitions ResultAttributeDefinitions
      {
      get
        {
        return m_s_AttributesInterface;
        }
      }

    /// <summary>
    /// A property that returns the lazily built table. The explicit IResultAttributeDefinitions
    /// members delegate to it.
    /// </summary>
    public static IResultAttributeDefinitions m_s_AttributesInterface
      {
      get
        {
        return InitializeAttributesHelper();
        }
      }

    /// <summary>
    /// Builds the table once and returns the cached instance on later calls. Each entry pairs an
    /// attribute with its CLR type and a DataValueType. The DataValueType picks the m_unitDict
    /// entry and the precision used for display.
    /// </summary>
    private static AttributeDefinitions InitializeAttributesHelper()
      {
      if (m_s_attrs != null)
        return m_s_attrs;
      m_s_attrs = new AttributeDefinitions("CpdDbSearchHit");
      #region ms attributes
      m_s_attrs.Add(ResultAttribute.CompoundId, typeof(System.Int32), DataValueType.None, false, false);
      // AccurateMass ties this attribute to the unit registered for that type in the constructor,
      // AtomicMassUnit.
      m_s_attrs.Add(ResultAttribute.ReferenceMass, typeof(System.Double), DataValueType.AccurateMass, false, false);
      m_s_attrs.Add(ResultAttribute.CompoundName, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.FormulaOfM, typeof(System.String), DataValueType.None, false, false);
      // Both this attribute and RetentionTime carry DataValueType.RetentionTime. That is how
      // ConvertUnits and AdjustDelayTime find the values to rewrite.
      m_s_attrs.Add(ResultAttribute.ReferenceRetentionTime, typeof(System.Double), DataValueType.RetentionTime, false, false);
      m_s_attrs.Add(ResultAttribute.CasId, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.KeggId, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.LipidId, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.HmpId, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.AgilentId, typeof(System.Int32), DataValueType.None, false, false, false);
      m_s_attrs.Add(ResultAttribute.MetlinId, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.SwissProtId, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.Structure, typeof(System.String), DataValueType.None, false, false, false);
      m_s_attrs.Add(ResultAttribute.Notes, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.Mass, typeof(System.Double), DataValueType.AccurateMass, false, false);
      m_s_attrs.Add(ResultAttribute.RetentionTime, typeof(System.Double), DataValueType.RetentionTime, false, false);
      // The three difference attributes have no backing field. HasValue derives their presence,
      // and Value computes them on demand.
      m_s_attrs.Add(ResultAttribute.MassDifference, typeof(System.Double), DataValueType.Difference, false, false);
      m_s_attrs.Add(ResultAttribute.RelativeMassDifference, typeof(System.Double), DataValueType.RelativeDifference, false, false);
      m_s_attrs.Add(ResultAttribute.RetentionTimeDifference, typeof(System.Double), DataValueType.RetentionTimeDifference, false, false);
      m_s_attrs.Add(ResultAttribute.IonSpecies, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.Highlighted, typeof(System.Boolean), DataValueType.None, false, false);
      // The score attributes share DataValueType.PercentMatch, which has no entry in m_unitDict.
      // CurrentUnit therefore reports NoUnit for them.
      m_s_attrs.Add(ResultAttribute.MatchScore, typeof(System.Double), DataValueType.PercentMatch, false, false);
      m_s_attrs.Add(ResultAttribute.IsotopeAbundanceMatch, typeof(System.Double), DataValueType.PercentMatch, false, false);
      m_s_attrs.Add(ResultAttribute.IsotopeSpacingMatch, typeof(System.Double), DataValueType.PercentMatch, false, false);
      m_s_attrs.Add(ResultAttribute.MassMatch, typeof(System.Double), DataValueType.PercentMatch, false, false);
      m_s_attrs.Add(ResultAttribute.RetentionTimeMatch, typeof(System.Double), DataValueType.PercentMatch, false, false);
      m_s_attrs.Add(ResultAttribute.DigestEnzyme, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.Location, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.Sequence, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.SequenceName, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.SequenceType, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.Modifications, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.Links, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.PredictedModifications, typeof(System.String), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.NumSpectra, typeof(System.Int32), DataValueType.None, false, false);
      m_s_attrs.Add(ResultAttribute.ReferenceRetentionTimeAvailable, typeof(System.String), DataValueType.None, false, false);

      // ID is the only attribute whose last argument is true.
      m_s_attrs.Add(ResultAttribute.ID, typeof(System.Int32), DataValueType.None, false, true);
      #endregion
      return m_s_attrs;
      }

    /// <summary>
    /// Returns false for a missing key instead of indexing it. Serialization can therefore test any
    /// attribute against whatever dictionary is present.
    /// </summary>
    private bool ValueExists(ResultAttribute attribute)
      {
      return (m_hasValues.ContainsKey(attribute) && m_hasValues[attribute]);
      }

    /// <summary>
    /// Scans the serialized entries by name. The deserializing constructor uses it so that a
    /// flagged AgilentId with no stored entry is skipped, because GetInt32 would otherwise throw a
    /// SerializationException.
    /// </summary>
    private static bool HasSerializedEntry(SerializationInfo info, string name)
      {
      foreach (SerializationEntry entry in info)
        if (entry.Name == name)
          return true;
      return false;
      }

    #region Serialization
    /// <summary>
    /// The base list data is written first. Every key carries the class prefix. Only flagged values
    /// are written, so the deserializing constructor must test the same flags before reading each
    /// key.
    /// </summary>
    protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
      {
      base.VGetObjectData(info, context);

      string preString = "CpdDbSearchHit+";
      // The reader rejects any stream whose version is above its own m_version.
      info.AddValue(preString + "m_version", m_version);
      // The flags are written unconditionally, because the reader needs them before it can decide
      // which optional keys exist.
      info.AddValue(preString + "m_hasValues", m_hasValues);
      info.AddValue(preString + "m_unitDict", m_unitDict);
      info.AddValue(preString + "m_highlighted", m_highlighted);
      info.AddValue(preString + "m_parentList", m_parentList);
      info.AddValue(preString + "m_lastID", m_lastID);

      if (ValueExists(ResultAttribute.CasId))
        info.AddValue(preString + "m_dbCasId", m_dbCasId);
      if (ValueExists(ResultAttribute.FormulaOfM))
        info.AddValue(preString + "m_dbMolecularFormula", m_dbMolecularFormula);
      if (ValueExists(ResultAttribute.HmpId))
        info.AddValue(preString + "m_dbHmpId", m_dbHmpId);
      if (ValueExists(ResultAttribute.KeggId))
        info.AddValue(preString + "m_dbKeggId", m_dbKeggId);
      if (ValueExists(ResultAttribute.LipidId))
        info.AddValue(preString + "m_dbLipidId", m_dbLipidId);
      if (ValueExists(ResultAttribute.ReferenceMass))
        info.AddValue(preString + "m_dbMass", m_dbMass);
      if (ValueExists(ResultAttribute.CompoundName))
        info.AddValue(preString + "m_dbName", m_dbName);
      if (ValueExists(ResultAttribute.Notes))
        info.AddValue(preString + "m_dbNotes", m_dbNotes);
      if (ValueExists(ResultAttribute.ReferenceRetentionTime))
        info.AddValue(preString + "m_dbRetentionTime", m_dbRetentionTime);
      if (ValueExists(ResultAttribute.ReferenceRetentionTimeAvailable))
        info.AddValue(preString + "m_dbRetentionTimeAvailable", m_dbRetentionTimeAvailable);
      if (ValueExists(ResultAttribute.NumSpectra))
        info.AddValue(preString + "m_dbNumSpectra", m_dbNumSpectra);
      if (ValueExists(ResultAttribute.Structure))
        info.AddValue(preString + "m_dbStructure", m_dbStructure);
      if (ValueExists(ResultAttribute.IonSpecies))
        info.AddValue(preString + "m_ionSpecies", m_ionSpecies);
      if (ValueExists(ResultAttribute.Mass))
        info.AddValue(preString + "m_mass", m_mass);
      if (ValueExists(ResultAttribute.RetentionTime))
        info.AddValue(preString + "m_retentionTime", m_retentionTime);
      // m_best is stored under its own field name but gated by the Highlighted flag.
      if(ValueExists(ResultAttribute.Highlighted))
        info.AddValue(preString + "m_best", m_best);
      if (ValueExists(ResultAttribute.CompoundId))
        info.AddValue(preString + "m_compoundId", m_compoundId);
      if(ValueExists(ResultAttribute.ID))
        info.AddValue(preString + "m_id", m_id);
      if (ValueExists(ResultAttribute.IsotopeAbundanceMatch))
        info.AddValue(preString + "m_isotopeAbundanceMatch", m_isotopeAbundanceMatch);
      if (ValueExists(ResultAttribute.IsotopeSpacingMatch))
        info.AddValue(preString + "m_isotopeSpacingMatch", m_isotopeSpacingMatch);
      if (ValueExists(ResultAttribute.MassMatch))
        info.AddValue(preString + "m_massMatch", m_massMatch);
      if (ValueExists(ResultAttribute.RetentionTimeMatch))
        info.AddValue(preString + "m_rtMatch", m_rtMatch);
      if (ValueExists(ResultAttribute.MatchScore))
        info.AddValue(preString + "m_matchScore", m_matchScore);
      if (ValueExists(ResultAttribute.DigestEnzyme))
        info.AddValue(preString + "m_digestEnzyme", m_digestEnzyme);
      if (ValueExists(ResultAttribute.Location))
        info.AddValue(preString + "m_Location", m_Location);
      if (ValueExists(ResultAttribute.Sequence))
        info.AddValue(preString + "m_Sequence", m_Sequence);
      if (ValueExists(ResultAttribute.Modifications))
        info.AddValue(preString + "m_Modifications", m_Modifications);
      if (ValueExists(ResultAttribute.Links))
        info.AddValue(preString + "m_Links", m_Links);
      if (ValueExists(ResultAttribute.PredictedModifications))
        info.AddValue(preString + "m_PredictedModifications", m_PredictedModifications);
      if (ValueExists(ResultAttribute.SwissProtId))
        info.AddValue(preString + "m_dbSwissProtId", m_dbSwissProtId);
      if (ValueExists(ResultAttribute.SequenceName))
        info.AddValue(preString + "m_SequenceName", m_SequenceName);
      if (ValueExists(ResultAttribute.SequenceType))
        info.AddValue(preString + "m_SequenceType", m_SequenceType);
      if (ValueExists(ResultAttribute.MetlinId))
        info.AddValue(preString + "m_dbMetlinId", m_dbMetlinId);
      if (ValueExists(ResultAttribute.AgilentId))
        info.AddValue(preString + "m_dbAgilentId", m_dbAgilentId);
      }

    /// <summary>
    /// Format version of this writer. The readonly initializer runs before any constructor body, so
    /// the deserializing constructor compares against 3 as well.
    /// </summary>
    private readonly int m_version = 3;
    /// <summary>
    /// Restores the fields written by VGetObjectData. The flags are read first, and each optional
    /// key is read only when its flag is set, mirroring the writer. Older stream versions are
    /// handled by the version-gated blocks below.
    /// </summary>
    protected CpdDbSearchHit(SerializationInfo info, StreamingContext context) : base(info, context)
      {
      string preString = "CpdDbSearchHit+";
      try
        {
        int version = info.GetInt32(preString + "m_version");
        // For example, a stream written with version 4 fails here, while versions 0 to 3 continue.
        if (version > m_version)
          throw new SerializationException("Unrecognized m_version for CpdDbSearchHit deserialization: " + version.ToString(System.Globalization.CultureInfo.CurrentUICulture));
        // This must come before any ValueExists call, since every optional read consults these
        // flags.
        m_hasValues = (ResultAttributeBoolDictionary) info.GetValue(preString + "m_hasValues", typeof(ResultAttributeBoolDictionary));
        m_unitDict = (IUnitDictionary) info.GetValue(preString + "m_unitDict", typeof (IUnitDictionary));
        m_parentList = (ICpdDbSearchHitList) info.GetValue(preString + "m_parentList", typeof (ICpdDbSearchHitList));
        m_lastID = info.GetInt32(preString + "m_lastID");
        m_highlighted = info.GetBoolean(preString + "m_highlighted");
        if (ValueExists(ResultAttribute.CasId))
          m_dbCasId = info.GetString(preString + "m_dbCasId");
        if (ValueExists(ResultAttribute.FormulaOfM))
          m_dbMolecularFormula = info.GetString(preString + "m_dbMolecularFormula");
        if (ValueExists(ResultAttribute.HmpId))
          m_dbHmpId = info.GetString(preString + "m_dbHmpId");
        if (ValueExists(ResultAttribute.KeggId))
          m_dbKeggId = info.GetString(preString + "m_dbKeggId");
        if (ValueExists(ResultAttribute.LipidId))
          m_dbLipidId = info.GetString(preString + "m_dbLipidId");
        if (ValueExists(ResultAttribute.ReferenceMass))
          m_dbMass = info.GetDouble(preString + "m_dbMass");
        if (ValueExists(ResultAttribute.CompoundName))
          m_dbName = info.GetString(preString + "m_dbName");
        if (ValueExists(ResultAttribute.Notes))
          m_dbNotes = info.GetString(preString + "m_dbNotes");
        if (ValueExists(ResultAttribute.ReferenceRetentionTime))
          m_dbRetentionTime = info.GetDouble(preString + "m_dbRetentionTime");
        if (ValueExists(ResultAttribute.ReferenceRetentionTimeAvailable))
          m_dbRetentionTimeAvailable = info.GetString(preString + "m_dbRetentionTimeAvailable");
        if (ValueExists(ResultAttribute.NumSpectra))
          m_dbNumSpectra = info.GetInt32(preString + "m_dbNumSpectra");
        if (ValueExists(ResultAttribute.Structure))
          m_dbStructure = info.GetString(preString + "m_dbStructure");
        if (ValueExists(ResultAttribute.IonSpecies))
          m_ionSpecies = info.GetString(preString + "m_ionSpecies");
        if (ValueExists(ResultAttribute.Mass))
          m_mass = info.GetDouble(preString + "m_mass");
        if (ValueExists(ResultAttribute.RetentionTime))
          m_retentionTime = info.GetDouble(preString + "m_retentionTime");
        if (ValueExists(ResultAttribute.Highlighted))
          m_best = info.GetBoolean(preString + "m_best");
        if (ValueExists(ResultAttribute.CompoundId))
          m_compoundId = info.GetInt32(preString + "m_compoundId");
        if (ValueExists(ResultAttribute.ID))
          m_id = info.GetInt32(preString + "m_id");
        if (ValueExists(ResultAttribute.MatchScore))
          m_matchScore = info.GetDouble (preString + "m_matchScore");
        // Version-0 streams stored the two isotope scores under names ending in "Score". Only
        // those two values are read for that version.
        if (version == 0)
          {
          if (ValueExists(ResultAttribute.IsotopeAbundanceMatch))
            m_isotopeAbundanceMatch = info.GetDouble(preString + "m_isotopeAbundanceScore");
          if (ValueExists(ResultAttribute.IsotopeSpacingMatch))
            m_isotopeSpacingMatch = info.GetDouble(preString + "m_isotopeSpacingScore");
          }
        // The remaining score fields and the sequence-related strings appear from version 1
        // onward.
        if (version >= 1)
          {
          if (ValueExists(ResultAttribute.IsotopeAbundanceMatch))
            m_isotopeAbundanceMatch = info.GetDouble(preString + "m_isotopeAbundanceMatch");
          if (ValueExists(ResultAttribute.IsotopeSpacingMatch))
            m_isotopeSpacingMatch = info.GetDouble(preString + "m_isotopeSpacingMatch");
          if (ValueExists(ResultAttribute.MassMatch))
            m_massMatch = info.GetDouble(preString + "m_massMatch");
          if (ValueExists(ResultAttribute.RetentionTimeMatch))
            m_rtMatch = info.GetDouble(preString + "m_rtMatch");
          if (ValueExists(ResultAttribute.DigestEnzyme))
            m_digestEnzyme = info.GetString(preString + "m_digestEnzyme");
          if (ValueExists(ResultAttribute.Location))
            m_Location = info.GetString(preString + "m_Location");
          if (ValueExists(ResultAttribute.Sequence))
            m_Sequence = info.GetString(preString + "m_Sequence");
          if (ValueExists(ResultAttribute.Modifications))
            m_Modifications = info.GetString(preString + "m_Modifications");
          if (ValueExists(ResultAttribute.Links))
            m_Links = info.GetString(preString + "m_Links");
          if (ValueExists(ResultAttribute.PredictedModifications))
            m_PredictedModifications = info.GetString(preString + "m_PredictedModifications");
          }
        // SwissProt, sequence name and type, and METLIN ids appear from version 2 onward.
        if (version >= 2)
          {
          if (ValueExists(ResultAttribute.SwissProtId))
            m_dbSwissProtId = info.GetString(preString + "m_dbSwissProtId");
          if (ValueExists(ResultAttribute.SequenceName))
            m_SequenceName = info.GetString(preString + "m_SequenceName");
          if (ValueExists(ResultAttribute.SequenceType))
            m_SequenceType = info.GetString(preString + "m_SequenceType");
          if (ValueExists(ResultAttribute.MetlinId))
            m_dbMetlinId = info.GetString(preString + "m_dbMetlinId");
          }

        // AgilentId is read by entry presence rather than by version. A flagged value missing from
        // the stream leaves the field at zero.
        if (ValueExists(ResultAttribute.AgilentId) && HasSerializedEntry(info, preString + "m_dbAgilentId"))
          m_dbAgilentId = info.GetInt32(preString + "m_dbAgilentId");

        // The precision timestamp is not serialized. Resetting it makes the next UpdatePrecision
        // call compare as stale.
        m_lastPrecisionUpdate = DateTime.MinValue;
        }
      catch
        {
        throw;
        }
      }

    /// <summary>
    /// Runs after the whole object graph has been deserialized, so the child items exist by now.
    /// Each non-null item is registered for change notification, and the hit is marked changed.
    /// </summary>
    [OnDeserialized]
    void OnDeserialized(StreamingContext context)
      {
      foreach (IFormulaMsDetail item in (IList<IFormulaMsDetail>) this)
        if (item != null)
          this.RegisterItemForChangeNotification(item);
      MarkAsChanged();
      }
    #endregion

    /// <summary>Accessor for the nested table name</summary>
    public static readonly string NestedTableName = "CpdDbSearchMsDetailTable";
    /// <summary>Accessor for &quot;Hilighted&quot; column name</summary>
    public static readonly string HilightedColName = "Highlighted";
    private static FormulaMsDetail m_s_listItem = new FormulaMsDetail(); // needed to give ItemAttributeDefinitions an object to point to

    /// <summary>
    /// Constructor.
    /// </summary>
    public CpdDbSearchHit()
      {
      // Seeding a false entry per defined attribute lets the typed getters index m_hasValues
      // directly for any of these attributes.
      m_hasValues = new ResultAttributeBoolDictionary();
      foreach (var attr in AttributesDictionary)
        m_hasValues.Add(attr.Key, false);

      m_unitDict = new UnitDictionary();
      // This is the place to put the units used by the DBSearch result.
      m_unitDict.Add(DataValueType.AccurateMass, DataUnit.AtomicMassUnit);
      // The ×1000 in MassDifference yields milli-mass units, matching this entry. Likewise the
      // ×1e6 in RelativeMassDifference matches PartsPerMillion.
      m_unitDict.Add(DataValueType.Difference, DataUnit.MilliMassUnit);
      m_unitDict.Add(DataValueType.RelativeDifference, DataUnit.PartsPerMillion);
      m_unitDict.Add(DataValueType.RetentionTime, DataUnit.Minutes);
      m_unitDict.Add(DataValueType.RetentionTimeDifference, DataUnit.Minutes);
      m_best = false;
      m_highlighted = false;
      m_lastPrecisionUpdate = DateTime.MinValue;
      m_parentList = null;
      m_lastID = 0;
      // A freshly constructed hit starts out marked as changed.
      MarkAsChanged();
      }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="source">The search hit object used as source for the copy.</param>
    public CpdDbSearchHit(CpdDbSearchHit source) : base(source)
      {
      // A null source leaves every field at its default, including null m_hasValues and
      // m_unitDict.
      if (source == null)
        return;

      // New dictionaries are built so that later flag or unit edits on the copy do not reach the
      // source.
      m_hasValues = new ResultAttributeBoolDictionary();
      foreach (var attr in source.m_hasValues)
        m_hasValues.Add(attr.Key, attr.Value);

      m_unitDict = new UnitDictionary();
      foreach (var item in source.m_unitDict)
        m_unitDict.Add(item.Key, item.Value);
      
      m_dbAgilentId = source.m_dbAgilentId;
      m_dbCasId = source.m_dbCasId;
      m_dbMolecularFormula = source.m_dbMolecularFormula;
      m_dbHmpId = source.m_dbHmpId;
      m_dbKeggId = source.m_dbKeggId;
      m_dbLipidId = source.m_dbLipidId;
      m_dbMetlinId = source.m_dbMetlinId;
      m_dbSwissProtId = source.m_dbSwissProtId;
      m_dbMass = source.m_dbMass;
      m_dbName = source.m_dbName;
      m_dbNotes = source.m_dbNotes;
      m_dbRetentionTime = source.m_dbRetentionTime;
      m_dbRetentionTimeAvailable = source.m_dbRetentionTimeAvailable;
      m_dbNumSpectra = source.m_dbNumSpectra;
      m_dbStructure = source.m_dbStructure;
      m_ionSpecies = source.m_ionSpecies;
      m_mass = source.m_mass;
      m_retentionTime = source.m_retentionTime;
      m_best = source.m_best;
      m_compoundId = source.m_compoundId;
      m_id = source.m_id;
      m_isotopeAbundanceMatch = source.m_isotopeAbundanceMatch;
      m_isotopeSpacingMatch = source.m_isotopeSpacingMatch;
      m_massMatch = source.m_massMatch;
      m_rtMatch = source.m_rtMatch;
      m_matchScore = source.m_matchScore;
      m_Location = source.m_Location;
      m_Sequence = source.m_Sequence;
      m_SequenceName = source.m_SequenceName;
      m_SequenceType = source.m_SequenceType;
      m_Modifications = source.m_Modifications;
      m_Links = source.m_Links;
      m_digestEnzyme = source.m_digestEnzyme;
      m_PredictedModifications = source.m_PredictedModifications;
      m_highlighted = source.m_highlighted;
      m_lastID = source.m_lastID;
      // The copy starts detached: it has no parent list and a stale precision timestamp.
      m_lastPrecisionUpdate = DateTime.MinValue;
      m_parentList = null;

      // The changed state is carried over only when the source was marked changed.
      if (((IConsistency) source).HasChanged)
        MarkAsChanged();
      }

    /// <summary>
    /// Numbers each added item sequentially. For example, with m_lastID at 2 the new item gets ID
    /// 3. Returning true accepts the item.
    /// </summary>
    protected override bool VAddingItem(IFormulaMsDetail item)
      {
      // At int.MaxValue the counter wraps to 0 so the increment does not overflow, and numbering
      // restarts at 1.
      if (m_lastID == int.MaxValue)
        m_lastID = 0;
      item.ID = ++m_lastID;
      return true;
      }

    /// <summary>The largest measured height of the hit's isotope peaks (0 with none).</summary>
    public double MaxObservedHeight
      {
      get { return MaxHeight(ResultAttribute.Height); }
      }

    /// <summary>The largest calculated height of the hit's isotope peaks (0 with none).</summary>
    public double MaxCalculatedHeight
      {
      get { return MaxHeight(ResultAttribute.CALCULATEDHEIGHT); }
      }

    /// <summary>
    /// Returns the largest value of the given attribute over the child items, starting from 0.
    /// Items that are not IResultAttributes, or that lack the value, are skipped, so an empty hit
    /// yields 0.
    /// </summary>
    private double MaxHeight(ResultAttribute attribute)
      {
      double max = 0.0;
      foreach (IFormulaMsDetail item in (IList<IFormulaMsDetail>)this)
        {
        IResultAttributes values = item as IResultAttributes;
        if (values != null && values.HasValue(attribute))
          max = Math.Max(max, Convert.ToDouble(values.Value(attribute), System.Globalization.CultureInfo.InvariantCulture));
        }
      return max;
      }

    #region ICpdDbSearchHit members

    /// <summary>
    /// Typed accessors follow one pattern. The getter throws InvalidOperationException while the
    /// attribute's flag is false. The setter stores the value, raises the flag and calls
    /// MarkAsChanged.
    /// </summary>
    int ICpdDbSearchHit.ID
      {
      get
        {
        if (!m_hasValues[ResultAttribute.ID])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_ID);
        return m_id;
        }
      set
        {
        m_id = value;
        m_hasValues[ResultAttribute.ID] = true;
        MarkAsChanged();
        }
      }

    /// <summary>
    /// Best is flagged under ResultAttribute.Highlighted and reads m_best, not m_highlighted.
    /// </summary>
    bool ICpdDbSearchHit.Best
      {
      get
        {
        if (!m_hasValues[ResultAttribute.Highlighted])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_Best);
        return m_best;
        }
      set
        {
        m_best = value;
        m_hasValues[ResultAttribute.Highlighted] = true;
        MarkAsChanged();
        }
      }

    int ICpdDbSearchHit.CompoundId
      {
      get
        {
        if (!m_hasValues[ResultAttribute.CompoundId])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_CompoundId);
        return m_compoundId;
        }
      set
        {
        m_compoundId = value;
        m_hasValues[ResultAttribute.CompoundId] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.CompoundName
      {
      get
        {
        if (!m_hasValues[ResultAttribute.CompoundName])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_CompoundName);
        return m_dbName;
        }
      set
        {
        m_dbName = value;
        m_hasValues[ResultAttribute.CompoundName] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.CasId
      {
      get
        {
        if (!m_hasValues[ResultAttribute.CasId])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_CasId);
        return m_dbCasId;
        }
      set
        {
        m_dbCasId = value;
        m_hasValues[ResultAttribute.CasId] = true;
        MarkAsChanged();
        }
      }

    double ICpdDbSearchHit.ReferenceMass
      {
      get
        {
        if (!m_hasValues[ResultAttribute.ReferenceMass])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_ReferenceMass);
        return m_dbMass;
        }
      set
        {
        m_dbMass = value;
        m_hasValues[ResultAttribute.ReferenceMass] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.FormulaOfM
      {
      get
        {
        if (!m_hasValues[ResultAttribute.FormulaOfM])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_FormulaOfM);
        return m_dbMolecularFormula;
        }
      // The formula is normalized by Molecule.SpacedFormula before storage, so the getter may
      // return a different spelling than the one set. AverageMass and FormulaOfMz use the stored
      // form.
      set
        {
        m_dbMolecularFormula = Molecule.SpacedFormula(value);
        m_hasValues[ResultAttribute.FormulaOfM] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.HmpId
      {
      get
        {
        if (!m_hasValues[ResultAttribute.HmpId])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_HmpId);
        return m_dbHmpId;
        }
      set
        {
        m_dbHmpId = value;
        m_hasValues[ResultAttribute.HmpId] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.SwissProtId
      {
      get
        {
        if (!m_hasValues[ResultAttribute.SwissProtId])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_SwissProtId);
        return m_dbSwissProtId;
        }
      set
        {
        m_dbSwissProtId = value;
        m_hasValues[ResultAttribute.SwissProtId] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.IonSpecies
      {
      get
        {
        if (!m_hasValues[ResultAttribute.IonSpecies])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_IonSpecies);
        return m_ionSpecies;
        }
      set
        {
        m_ionSpecies = value;
        m_hasValues[ResultAttribute.IonSpecies] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.KeggId
      {
      get
        {
        if (!m_hasValues[ResultAttribute.KeggId])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_KeggId);
        return m_dbKeggId;
        }
      set
        {
        m_dbKeggId = value;
        m_hasValues[ResultAttribute.KeggId] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.LipidId
      {
      get
        {
        if (!m_hasValues[ResultAttribute.LipidId])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_LipidId);
        return m_dbLipidId;
        }
      set
        {
        m_dbLipidId = value;
        m_hasValues[ResultAttribute.LipidId] = true;
        MarkAsChanged();
        }
      }

    int ICpdDbSearchHit.AgilentId
      {
      get
        {
        if (!m_hasValues[ResultAttribute.AgilentId])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_AgilentId);
        return m_dbAgilentId;
        }
      set
        {
        m_dbAgilentId = value;
        m_hasValues[ResultAttribute.AgilentId] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.MetlinId
      {
      get
        {
        if (!m_hasValues[ResultAttribute.MetlinId])
          throw new InvalidOperationException(Resources.Cannot_Return_Value_For_MetlinId);
        return m_dbMetlinId;
        }
      set
        {
        m_dbMetlinId = value;
        m_hasValues[ResultAttribute.MetlinId] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.Notes
      {
      get
        {
        if (!m_hasValues[ResultAttribute.Notes])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_Notes);
        return m_dbNotes;
        }
      set
        {
        m_dbNotes = value;
        m_hasValues[ResultAttribute.Notes] = true;
        MarkAsChanged();
        }
      }

    double ICpdDbSearchHit.ReferenceRetentionTime
      {
      get
        {
        if (!m_hasValues[ResultAttribute.ReferenceRetentionTime])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_ReferenceRetentionTime);
        return m_dbRetentionTime;
        }
      set
        {
        m_dbRetentionTime = value;
        m_hasValues[ResultAttribute.ReferenceRetentionTime] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.ReferenceRetentionTimeAvailable
      {
      get
        {
        if (!m_hasValues[ResultAttribute.ReferenceRetentionTimeAvailable])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_ReferenceRetentionTimeAvailable);
        return m_dbRetentionTimeAvailable;
        }
      set
        {
        m_dbRetentionTimeAvailable = value;
        m_hasValues[ResultAttribute.ReferenceRetentionTimeAvailable] = true;
        MarkAsChanged();
        }
      }

    int ICpdDbSearchHit.NumSpectra
      {
      get
        {
        if (!m_hasValues[ResultAttribute.NumSpectra])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_NumSpectra);
        return m_dbNumSpectra;
        }
      set
        {
        m_dbNumSpectra = value;
        m_hasValues[ResultAttribute.NumSpectra] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.Structure
      {
      get
        {
        if (!m_hasValues[ResultAttribute.Structure])
          { 
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_Structure); 
          }
        return m_dbStructure;
        }
      set
        {
        m_dbStructure = value;
        m_hasValues[ResultAttribute.Structure] = true;
        MarkAsChanged();
        }
      }

    double ICpdDbSearchHit.IsotopeAbundanceMatch
      {
      get
        {
        if (!m_hasValues[ResultAttribute.IsotopeAbundanceMatch])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_IsotopeAbundanceMatch);
        return m_isotopeAbundanceMatch;
        }
      set
        {
        m_isotopeAbundanceMatch = value;
        m_hasValues[ResultAttribute.IsotopeAbundanceMatch] = true;
        MarkAsChanged();
        }
      }

    double ICpdDbSearchHit.IsotopeSpacingMatch
      {
      get
        {
        if (!m_hasValues[ResultAttribute.IsotopeSpacingMatch])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_IsotopeSpacingMatch);
        return m_isotopeSpacingMatch;
        }
      set
        {
        m_isotopeSpacingMatch = value;
        m_hasValues[ResultAttribute.IsotopeSpacingMatch] = true;
        MarkAsChanged();
        }
      }

    double ICpdDbSearchHit.MassMatch
      {
      get
        {
        if (!m_hasValues[ResultAttribute.MassMatch])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_MassMatch);
        return m_massMatch;
        }
      set
        {
        m_massMatch = value;
        m_hasValues[ResultAttribute.MassMatch] = true;
        MarkAsChanged();
        }
      }

    double ICpdDbSearchHit.MatchScore
      {
      get
        {
        if (!m_hasValues[ResultAttribute.MatchScore])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_MatchScore);
        return m_matchScore;
        }
      set
        {
        m_matchScore = value;
        m_hasValues[ResultAttribute.MatchScore] = true;
        MarkAsChanged();
        }
      }

    /// <summary>
    /// The getter always goes through AverageMass. A set m_mass is returned only when no
    /// shift-based mass is available. The setter stores m_mass and raises the Mass flag.
    /// </summary>
    double ICpdDbSearchHit.Mass
      {
      // setting an explicit Mass overrides default, which is determined from FormulaOfM and weighted average of ionized masses
      get { return AverageMass; }
      set { m_mass = value; m_hasValues[ResultAttribute.Mass] = true; MarkAsChanged(); }
      }
    /// <summary>
    /// Prefers a reference mass corrected by the weighted m/z shift of the peaks. For example, a
    /// formula with monoisotopic mass 300.0000 and a shift of 0.0015 gives 300.0015. When the shift
    /// is NaN, or when neither a formula nor a reference mass is present, it falls back to the
    /// explicit Mass. With none of these available it throws.
    /// </summary>
    private double AverageMass
      {
      // average up the shift of the ion masses
      // because if it's any single ion shifted, the average of all the ones we have should be more accurate
      // yeah, but all the ions are multipled by the same factor, which in this case is the number of protons
      get
        {
        // If we can figure out a mass shift for all the ion peaks we have,
        // then we can reconstruct the uncharged mass.
        double mzShift = WeightedMzShift(1);
        if (!double.IsNaN(mzShift))
          {
          // A non-empty formula takes precedence over ReferenceMass. The monoisotopic mass is
          // computed from the stored spaced formula.
          if ((m_hasValues[ResultAttribute.FormulaOfM]) && (!string.IsNullOrEmpty(m_dbMolecularFormula)))
            {
            // use monoisotopic mass of molecular formula to possibly correct Ref.Mass shift without formula
            double monoMass = MSCalculator.CalculateLowestIsotopeMass(m_dbMolecularFormula);
            return monoMass + mzShift;
            }
          else if (m_hasValues[ResultAttribute.ReferenceMass])
            return m_dbMass + mzShift; // this should really be monoisotopic, if possible
          }
        if (m_hasValues[ResultAttribute.Mass])
          return m_mass; // mass will be the most accurate we have
        
        throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_Mass);
        }
      } // end AverageMass

    /// <summary>
    /// Returns the average of (Mz - CalculatedMz) × |ElectronCount| over the peaks, weighted by
    /// Height raised to power. Power 0 weights every peak equally, because the loop does not run.
    /// NaN is returned when there are no items or no ion species.
    /// </summary>
    protected double WeightedMzShift(int power)
      {
      // Calculate the mass of the compound, based on ReferenceMass and FormulaOfM
      // AND, spin through the reported M/Z's, average those, and just reverse the M+H or whatever

      if (this.Count == 0)
        return double.NaN;
      if (!m_hasValues[ResultAttribute.IonSpecies])
        return double.NaN;

      ISpeciesDefinition ionSpecies = SpeciesDefinition.Parse(m_ionSpecies);
      // Multiplying by the species' absolute ElectronCount scales each peak's m/z error into a
      // mass error. With a count of 2, an m/z error of 0.001 becomes 0.002.
      double ionElectronCount = Math.Abs(ionSpecies.ElectronCount);

      double sum = 0.0;
      double abundanceSum = 0.0;
      
      foreach (IFormulaMsDetail d in this)
        {
        // Peaks without a calculated m/z are left out of both sums. If every peak is left out, the
        // division below is 0/0 and yields NaN, which AverageMass treats as no shift.
        if (double.IsNaN(d.CalculatedMz))
          continue;

        double ionAbundance = d.Height;
        double ionMassShift = ionElectronCount * (d.Mz - d.CalculatedMz);

        double weightedMZ = 1.0;
        for (int i = 1; i <= power; i++)
          weightedMZ *= ionAbundance;
        // With power 1, heights 1000 and 500 and shifts 0.002 and 0.001 give sum 2.5 and
        // abundanceSum 1500. The result is about 0.001667.
        sum += weightedMZ * ionMassShift;
        abundanceSum += weightedMZ;
        }

      return sum / abundanceSum;
      }

    /// <summary>
    /// The mass difference between the measured and reference mass.
    /// </summary>
    /// <remarks> The difference is in units of milli-mass units (mmu)</remarks>
    double ICpdDbSearchHit.MassDifference
      {
      get
        {
        // Availability comes from HasValue, which needs both the Mass and ReferenceMass flags. The
        // value itself uses the computed Mass getter, not m_mass.
        if (!((IResultAttributes)this).HasValue(ResultAttribute.MassDifference))
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_MassDifference + "  " + Resources.NoValue_Set_For_ReferenceMass);
        // Positive when the reference is above the measured mass. For example, 300.1000 − 300.0985
        // = 0.0015 gives 1.5 mmu.
        return (m_dbMass - ((ICpdDbSearchHit)this).Mass)*1000.0;
        }
      }

    /// <summary>
    /// The mass difference between the measured and reference mass.
    /// </summary>
    /// <remarks> The difference is in units of parts per million (ppm). </remarks>
    double ICpdDbSearchHit.RelativeMassDifference
      {
      get
        {
        // Gated exactly like MassDifference, since HasValue treats both attributes the same way.
        if (!((IResultAttributes)this).HasValue(ResultAttribute.MassDifference))
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_MassDifference + "  " + Resources.NoValue_Set_For_ReferenceMass);
        // Result in ppm. The numerator and the divisor both use the Mass getter, which may apply
        // the ion shift. Example: (300.1000 - 300.0985) / 300.0985 * 1e6 ≈
        // 5.0.
        return ((m_dbMass - ((ICpdDbSearchHit)this).Mass) / ((ICpdDbSearchHit)this).Mass)*1.0e6;
        }
      }

    double ICpdDbSearchHit.RetentionTime
      {
      get
        {
        if (!m_hasValues[ResultAttribute.RetentionTime])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_RetentionTime);
        return m_retentionTime;
        }
      set
        {
        m_retentionTime = value;
        m_hasValues[ResultAttribute.RetentionTime] = true;
        MarkAsChanged();
        }
      }

    /// <summary>
    /// Reference minus measured retention time, in whatever unit both are stored. For example, 5.20
    /// − 5.05 gives 0.15. Both retention-time flags must be set.
    /// </summary>
    double ICpdDbSearchHit.RetentionTimeDifference
      {
      get
        {
        if (!((IResultAttributes)this).HasValue(ResultAttribute.RetentionTimeDifference))
          throw new InvalidOperationException("Cannot return a value for RetentionimeDifference.  No value has been set for the measured or reference retention time.");
        return m_dbRetentionTime - m_retentionTime;
        }
      }

    double ICpdDbSearchHit.RetentionTimeMatch
      {
      get
        {
        if (!m_hasValues[ResultAttribute.RetentionTimeMatch])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_RetentionTimeMatch);
        return m_rtMatch;
        }
      set
        {
        m_rtMatch = value;
        m_hasValues[ResultAttribute.RetentionTimeMatch] = true;
        MarkAsChanged();
        }
      }

    /// <summary>
    /// Applies the ion species to the neutral formula and returns its spaced form. It returns an
    /// empty string, rather than throwing, when the formula or the species is missing.
    /// </summary>
    string ICpdDbSearchHit.FormulaOfMz
      {
      get
        {
        string formula = string.Empty;
        if (m_hasValues[ResultAttribute.FormulaOfM] && m_hasValues[ResultAttribute.IonSpecies])
          {
          ISpeciesDefinition sp = SpeciesDefinition.Parse(m_ionSpecies);
          formula = Molecule.SpacedFormula(sp.MolecularFormula(m_dbMolecularFormula));
          }
        return formula;
        }      
      }

    string ICpdDbSearchHit.Location
      {
      get
        {
        if (!m_hasValues[ResultAttribute.Location])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_Location);
        return m_Location;
        }
      set
        {
        m_Location = value;
        m_hasValues[ResultAttribute.Location] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.Sequence
      {
      get
        {
        if (!m_hasValues[ResultAttribute.Sequence])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_Sequence);
        return m_Sequence;
        }
      set
        {
        m_Sequence = value;
        m_hasValues[ResultAttribute.Sequence] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.SequenceName
      {
      get
        {
        if (!m_hasValues[ResultAttribute.SequenceName])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_SequenceName);
        return m_SequenceName;
        }
      set
        {
        m_SequenceName = value;
        m_hasValues[ResultAttribute.SequenceName] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.SequenceType
      {
      get
        {
        if (!m_hasValues[ResultAttribute.SequenceType])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_SequenceType);
        return m_SequenceType;
        }
      set
        {
        m_SequenceType = value;
        m_hasValues[ResultAttribute.SequenceType] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.Modifications
      {
      get
        {
        if (!m_hasValues[ResultAttribute.Modifications])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_Modifications);
        return m_Modifications;
        }
      set
        {
        m_Modifications = value;
        m_hasValues[ResultAttribute.Modifications] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.Links
      {
      get
        {
        if (!m_hasValues[ResultAttribute.Links])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_Links);
        return m_Links;
        }
      set
        {
        m_Links = value;
        m_hasValues[ResultAttribute.Links] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.DigestEnzyme
      {
      get
        {
        if (!m_hasValues[ResultAttribute.DigestEnzyme])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_Reagent);
        return m_digestEnzyme;
        }
      set
        {
        m_digestEnzyme = value;
        m_hasValues[ResultAttribute.DigestEnzyme] = true;
        MarkAsChanged();
        }
      }

    string ICpdDbSearchHit.PredictedModifications
      {
      get
        {
        if (!m_hasValues[ResultAttribute.PredictedModifications])
          throw new System.InvalidOperationException(Resources.Cannot_Return_Value_For_PredictedModifications);
        return m_PredictedModifications;
        }
      set
        {
        m_PredictedModifications = value;
        m_hasValues[ResultAttribute.PredictedModifications] = true;
        MarkAsChanged();
        }
      }


		/// <summary>
		/// Plain field access with no presence flag and no MarkAsChanged call. The value is
		/// serialized unconditionally.
		/// </summary>
		bool ICpdDbSearchHit.Highlighted
			{
			get
				{
				return m_highlighted;
				}
			set
				{
				m_highlighted = value;
				}
			}

    /// <summary>
    /// Returns the static FormulaMsDetail shared by every hit, so item definitions are available
    /// even for an empty hit.
    /// </summary>
    IResultAttributeDefinitions ICpdDbSearchHit.ItemAttributeDefinitions
      {
      get { return m_s_listItem; }
      }

    /// <summary>
    /// The hit itself serves as the list-level definitions, delegating to the shared table below.
    /// </summary>
    IResultAttributeDefinitions ICpdDbSearchHit.ListAttributeDefinitions
      {
      get { return this; }
      }

    /// <summary>
    /// Returns a copy made by the copy constructor, so the clone has no parent list.
    /// </summary>
    ICpdDbSearchHit ICpdDbSearchHit.Clone()
      {
      return new CpdDbSearchHit(this);
      }

    /// <summary>
    /// Linear scan that returns the first item with a matching ID, or null when none matches.
    /// </summary>
    IFormulaMsDetail ICpdDbSearchHit.GetById(int id)
      {
      IFormulaMsDetail result = null;
      IList<IFormulaMsDetail> me = this;
      foreach (IFormulaMsDetail d in me)
        {
        if (d.ID == id)
          {
          result = d;
          break;
          }
        }
      return result;
      }

    #endregion

    #region ICloneable members


    /// <summary>
    /// Returns only the data type and its current unit, without precision details. It returns null
    /// for a type that has no entry in m_unitDict.
    /// </summary>
    IUnitsAndPrecision ICpdDbSearchHit.UnitsAndPrecision(DataValueType dvType)
      {
      if (!m_unitDict.ContainsKey(dvType))
        return null;
      return new DvTypeAndUnits(dvType, m_unitDict[dvType]);
      }
    #endregion
    /// <summary>
    /// Same copy as ICpdDbSearchHit.Clone, typed as object.
    /// </summary>
    object ICloneable.Clone()
      {
      return new CpdDbSearchHit(this);
      }
    /// <summary>
    /// This member and the definition members after it forward to the shared static table, so every
    /// instance answers identically.
    /// </summary>
    string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
      {
      return m_s_AttributesInterface.AbbreviatedName(attribute);
      }

    ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
      {
      return m_s_AttributesInterface.AttributeFromDisplayName(name);
      }

    ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
      {
      return m_s_AttributesInterface.AttributeFromAbbreviatedName(name);
      }

    string IResultAttributeDefinitions.Category(ResultAttribute attribute)
      {
      return m_s_AttributesInterface.Category(attribute);
      }

    string IResultAttributeDefinitions.Description(ResultAttribute attribute)
      {
      return m_s_AttributesInterface.Description(attribute);
      }

    string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute, StringCasing casing)
      {
      return m_s_AttributesInterface.DisplayName(attribute, casing);
      }

    bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
      {
      return m_s_AttributesInterface.IsSupported(attribute);
      }

    /// <summary>
    /// Describes the child level. With items, it returns the first item cast to definitions, which
    /// is null if that item does not implement the interface. When empty, it returns a new
    /// FormulaMsDetail.
    /// </summary>
    IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
      {
      get 
        {
        if (this.Count > 0)
          return this[0] as IResultAttributeDefinitions;

        return new FormulaMsDetail();
        }
      }

    List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
      {
      get { return m_s_AttributesInterface.SupportedAttributes; }
      }

    Type IResultAttributeDefinitions.Type(ResultAttribute attribute)
      {
      return m_s_AttributesInterface.Type(attribute);
      }

    DataValueType IResultAttributeDefinitions.DataValueType(ResultAttribute attribute)
      {
      return m_s_AttributesInterface.DataValueType(attribute);
      }

    bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
      {
      return m_s_AttributesInterface.SuitableForObjectLabel(attribute);
      }

    bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
      {
      return m_s_AttributesInterface.SuitableForTable(attribute);
      }

    string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
      {
      return m_s_AttributesInterface.ResourceAssembly(attribute, stringType);
      }

    /// <summary>
    /// Drops every presence flag except those of the derived difference attributes. The field
    /// values themselves are left as they were.
    /// </summary>
    void IResultAttributes.ClearAllValues()
      {
      // Iterates a snapshot so that setting entries does not alter the collection being
      // enumerated.
      foreach (var attr in new List<KeyValuePair<ResultAttribute, bool>>(m_hasValues))
        {
        if (attr.Key == ResultAttribute.MassDifference || attr.Key == ResultAttribute.RelativeMassDifference || attr.Key == ResultAttribute.RetentionTimeDifference)
          continue;

        m_hasValues[attr.Key] = false;
        }
      }

    /// <summary>
    /// Clears one flag. Unknown attributes and the three derived difference attributes are ignored.
    /// </summary>
    void IResultAttributes.ClearValues(ResultAttribute attribute)
      {
      if (m_hasValues.ContainsKey(attribute) && (attribute != ResultAttribute.MassDifference && attribute != ResultAttribute.RelativeMassDifference && attribute != ResultAttribute.RetentionTimeDifference))
        m_hasValues[attribute] = false;
      }

    /// <summary>
    /// The difference attributes are reported from their inputs' flags. For example, Mass and
    /// ReferenceMass both flagged makes MassDifference and RelativeMassDifference present. Any
    /// other attribute uses its own flag, and unknown attributes are reported absent.
    /// </summary>
    bool IResultAttributes.HasValue(ResultAttribute attribute)
      {
      if (attribute == ResultAttribute.MassDifference || attribute == ResultAttribute.RelativeMassDifference)
        {
        bool retVal = m_hasValues[ResultAttribute.Mass] && m_hasValues[ResultAttribute.ReferenceMass];
        return retVal;
        }
      if (attribute == ResultAttribute.RetentionTimeDifference)
        {
        bool retVal = m_hasValues[ResultAttribute.RetentionTime] && m_hasValues[ResultAttribute.ReferenceRetentionTime];
        return retVal;
        }
      return m_hasValues.ContainsKey(attribute) && m_hasValues[attribute];
      }

    /// <summary>
    /// Returns the value as it would be displayed. Booleans, strings and units are returned raw.
    /// Numbers are formatted by ValueString and parsed back, so a double shown to 4 decimal places,
    /// such as 300.09856, comes back as 300.0986.
    /// </summary>
    object IResultAttributes.RoundedValue(ResultAttribute attribute)
      {
      ResultAttributeInfo info = ValidateHasValue(attribute);
      if ((info.Type == typeof(System.Boolean)) || (info.Type == typeof(System.String)) || (info.Type == typeof(DataUnit)))
        return ((IResultAttributes)this).Value(attribute);

      string strVal = ((IResultAttributes)this).ValueString(attribute);
      object retVal = null;
      if (info.Type == typeof(System.Double))
        {
        double rtVal = System.Convert.ToDouble(strVal, System.Globalization.CultureInfo.CurrentUICulture);
        retVal = rtVal;
        }
      else if (info.Type == typeof(System.Int64))
        {
        long rtVal = System.Convert.ToInt64(strVal, System.Globalization.CultureInfo.CurrentUICulture);
        retVal = rtVal;
        }
      else if (info.Type == typeof(System.Int32))
        {
        int rtVal = System.Convert.ToInt32(strVal, System.Globalization.CultureInfo.CurrentUICulture);
        retVal = rtVal;
        }
      else if (info.Type == typeof(System.Int16))
        {
        // An Int16 attribute is parsed as short but returned boxed as int.
        int rtVal = System.Convert.ToInt16(strVal, System.Globalization.CultureInfo.CurrentUICulture);
        retVal = rtVal;
        }
      else
        retVal = null;
      return retVal;
      }

    /// <summary>
    /// Pairs the current unit with display precision from PrecisionLibrary. It defaults to 1
    /// decimal place when the library has no entry, and returns null when the type has no unit
    /// here.
    /// </summary>
    IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
      {
      if (!m_unitDict.ContainsKey(dvType))
        return null;
      IUnitsAndPrecision retVal = new Agilent.MassSpectrometry.DataAnalysis.UnitsAndPrecision(dvType, m_unitDict[dvType]);
      IPrecisionInfo precisionInfo = PrecisionLibrary.GetPrecision(dvType, retVal.DataUnit);
      if (precisionInfo == null)
        {
        retVal.PrecisionDigits = 1;
        retVal.PrecisionType = DisplayPrecisionType.DecimalPlaces;
        }
      else
        {
        retVal.PrecisionDigits = precisionInfo.Digits;
        retVal.PrecisionType = precisionInfo.PrecisionType;
        }

      return retVal;
      }

    // returns the native value for the attribute
    object IResultAttributes.Value(ResultAttribute attribute)
      {
      ValidateHasValue(attribute);
      switch (attribute)
        {
        case ResultAttribute.CasId:
          return m_dbCasId;
        case ResultAttribute.MassDifference:
          return ((ICpdDbSearchHit)this).MassDifference;
        case ResultAttribute.RelativeMassDifference:
          {
          return ((ICpdDbSearchHit) this).RelativeMassDifference;
          }

        case ResultAttribute.RetentionTimeDifference:
          {
          return ((ICpdDbSearchHit)this).RetentionTimeDifference;
          }

        case ResultAttribute.FormulaOfM:
          return m_dbMolecularFormula;
        case ResultAttribute.HmpId:
          return m_dbHmpId;
        case ResultAttribute.KeggId:
          return m_dbKeggId;
        case ResultAttribute.LipidId:
          return m_dbLipidId;
        case ResultAttribute.CompoundName:
          return m_dbName;
        case ResultAttribute.Notes:
          return m_dbNotes;
        case ResultAttribute.ReferenceMass:
          return m_dbMass;
        case ResultAttribute.ReferenceRetentionTime:
          return m_dbRetentionTime;
        case ResultAttribute.NumSpectra:
          return m_dbNumSpectra;
        case ResultAttribute.Structure:
          return m_dbStructure;
        case ResultAttribute.IonSpecies:
          return m_ionSpecies;
        case ResultAttribute.Mass:
          return ((ICpdDbSearchHit)this).Mass;
        case ResultAttribute.RetentionTime:
          return m_retentionTime;
        // The Highlighted attribute reports m_best, not m_highlighted.
        case ResultAttribute.Highlighted:
          return m_best;
        case ResultAttribute.CompoundId:
          return m_compoundId;
        case ResultAttribute.DigestEnzyme:
          return m_digestEnzyme;
        case ResultAttribute.ID:
          return m_id;
        case ResultAttribute.IsotopeAbundanceMatch:
          return m_isotopeAbundanceMatch;
        case ResultAttribute.IsotopeSpacingMatch:
          return m_isotopeSpacingMatch;
        case ResultAttribute.MassMatch:
          return m_massMatch;
        case ResultAttribute.RetentionTimeMatch:
          return m_rtMatch;
        case ResultAttribute.MatchScore:
          return m_matchScore;
        case ResultAttribute.Location:
          return m_Location;
        case ResultAttribute.Sequence:
          return m_Sequence;
        case ResultAttribute.SequenceName:
          return m_SequenceName;
        case ResultAttribute.SequenceType:
          return m_SequenceType;
        case ResultAttribute.Modifications:
          return m_Modifications;
        case ResultAttribute.Links:
          return m_Links;
        case ResultAttribute.PredictedModifications:
          return m_PredictedModifications;
        case ResultAttribute.AgilentId:
          return m_dbAgilentId;
        case ResultAttribute.MetlinId:
          return m_dbMetlinId;
        case ResultAttribute.SwissProtId:
          return m_dbSwissProtId;
        case ResultAttribute.ReferenceRetentionTimeAvailable:
          return m_dbRetentionTimeAvailable;        
        default: break;
        }
      return null;
      }

    /// <summary>
    /// Formats the value with the precision registered for its data type and current unit. Int32
    /// values are widened to long for formatting. Unit and boolean values return early without
    /// precision.
    /// </summary>
    string IResultAttributes.ValueString(ResultAttribute attribute)
      {
      ResultAttributeInfo info = ValidateHasValue(attribute);

      DisplayPrecisionType pType;
      long pDigits;
      PrecisionValues(attribute, out pType, out pDigits);

      object val = ((IResultAttributes)this).Value(attribute);
      string retStr = string.Empty;
      if (info.Type == typeof(System.Double))
        {
        double dblVal = System.Convert.ToDouble(val, System.Globalization.CultureInfo.CurrentUICulture);
        retStr = BaseUtilities.FormatDouble(dblVal, pType, pDigits);
        }
      else if (info.Type == typeof(System.Int32))
        {
        long lval = System.Convert.ToInt64(val, System.Globalization.CultureInfo.CurrentUICulture);
        retStr = BaseUtilities.FormatLong(lval, pType, pDigits);
        }
      else if (info.Type == typeof(System.Int64))
        {
        long lval = System.Convert.ToInt64(val, System.Globalization.CultureInfo.CurrentUICulture);
        retStr = BaseUtilities.FormatLong(lval, pType, pDigits);
        }
      else if (info.Type == typeof(System.String))
        retStr = System.Convert.ToString(val, System.Globalization.CultureInfo.CurrentUICulture);
      else if (info.Type == typeof(DataUnit))
        {
        DataUnit unt = (DataUnit)val;
        return BaseUtilities.GetEnumString(unt, DataValueType.None, StringType.DisplayName, StringCasing.Upper, true);
        }
      else if (info.Type == typeof(System.Boolean))
        return System.Convert.ToString((bool)val, System.Globalization.CultureInfo.CurrentUICulture);
      else
        retStr = null;
      return retStr;
      }

    /// <summary>
    /// Lists the attributes whose stored flag is true. It reads m_hasValues directly, so derived
    /// difference attributes appear only if their own entries are true.
    /// </summary>
    List<ResultAttribute> IResultAttributes.ValuedAttributes
      {
      get
        {
        var retList = new List<ResultAttribute>();
        foreach(var attrInfo in m_hasValues)
          if (attrInfo.Value)
            retList.Add(attrInfo.Key);
        return retList;
        }
      }

    /// <summary>
    /// None removes the symbol list stored under the key. TopCandidate appends one triangle per
    /// qualifying peak to the existing list. Other choices leave the preferences unchanged.
    /// </summary>
    void IPlotItemAnnotation.SetPlotAnnotations(IPlotPreferences preferences, string annotationListKey, ItemsToAnnotate whichItems, Color annotationColor)
      {
      if (whichItems == ItemsToAnnotate.None)
        {
        preferences.SetPlotSymbolList(annotationListKey, null);
        return;
        }

      if (whichItems == ItemsToAnnotate.TopCandidate)
        {
        IList<IFormulaMsDetail> hit = this;
        if (hit.Count > 0)
          {
          List<IPlotSymbol> symList = preferences.GetPlotSymbolList(annotationListKey);
          if (symList == null)
            symList = new List<IPlotSymbol>();

          // The first item's m/z sets the symbol scale. Its calculated m/z is preferred, then its
          // measured m/z, and 0 is used when neither is present.
          double mz = 0;
          IResultAttributes attr = hit[0] as IResultAttributes;
          if (attr.HasValue(ResultAttribute.CalculatedMz))
            {
            mz = (hit[0] as ICalculatedMs).CalculatedMz;
            }
          else if (attr.HasValue(ResultAttribute.Mz))
            mz = (hit[0] as IFilteredCountsMsDetail).Mz;

          // The width factor grows linearly with m/z. For m/z 500 it is 0.01921 + 0.03215 =
          // 0.05136, giving a symbol width of 7.5 × 0.05136 ≈ 0.385.
          double scaling = 1.9210000e-2 + (double)((mz * 6.4300000) / 100000.0);
          foreach (var m in hit)
            {
            attr = m as IResultAttributes;
            // Items qualify by having a Height value. Each symbol sits at the calculated m/z with
            // its centre at half the calculated height.
            if (attr.HasValue(ResultAttribute.Height))
              {
              double height = (m as ICalculatedMs).CalculatedHeight;
              IPlotSymbol sym = new PlotSymbol();
              sym.Color = annotationColor;
              sym.Height = height;
              sym.KeepVisibleY = false;
              sym.Symbol = AnnotationSymbol.Triangle;
              sym.SymbolCentered = true;
              sym.SymbolFillled = false;
              sym.Width = 7.5 * scaling;
              sym.XCoordinate = (m as ICalculatedMs).CalculatedMz;
              sym.YCoordinate = height / 2.0;
              symList.Add(sym);
              }
            }
          preferences.SetPlotSymbolList(annotationListKey, symList);
          }
        }
      }
    /// <summary>
    /// Children are asked first, and any child reporting a change skips the hit's own check.
    /// Otherwise the hit compares its timestamp with the library's latest change. When that is
    /// newer, it checks each supported attribute's type and unit for a newer entry. Any change
    /// stamps the current time and marks the hit changed.
    /// </summary>
    bool IConvertibleValueContainer.UpdatePrecision()
      {
      IList<IFormulaMsDetail> subItems = this;

      bool retVal = false;
      foreach (IFormulaMsDetail item in subItems)
        {
        IConvertibleValueContainer c = item;
        retVal |= c.UpdatePrecision();
        }
      if (!retVal)
        {
        // A negative result means this hit refreshed before the library last changed, so
        // per-attribute checks are needed.
        int comp = DateTime.Compare(m_lastPrecisionUpdate, PrecisionLibrary.LastChangeOfAny);
        if (comp < 0)
          {
          DateTime dt = m_lastPrecisionUpdate;
          List<ResultAttribute> attrs = ((Agilent.MassSpectrometry.DataAnalysis.IResultAttributeDefinitions)this).SupportedAttributes;
          foreach (ResultAttribute attr in attrs)
            {
            DataValueType dvType = AttributeDataValueType(attr);
            DataUnit dUnit = CurrentUnit(dvType);
            // The first attribute whose type-and-unit entry changed after the timestamp is enough,
            // so the loop stops there.
            comp = DateTime.Compare(dt, PrecisionLibrary.LastChange(dvType, dUnit));
            if (comp < 0)
              {
              retVal = true;
              MarkAsChanged();
              break;
              }
            }
          }
        }
      if (retVal)
        {
        m_lastPrecisionUpdate = DateTime.Now;
        MarkAsChanged();
        }
      return retVal;
      }


    /// <summary>
    /// Children convert first. Then only the retention-time unit is considered. When both the
    /// current and requested units are specified and differ, each flagged retention-time attribute
    /// is converted and rewritten, and the unit map is updated so later reads match the new values.
    /// </summary>
    bool IConvertibleValueContainer.ConvertUnits(IPSetUnits units, IUnitsConverter converter)
      {
      IList<IFormulaMsDetail> subItems = this;
      bool retVal = false;
      foreach (IFormulaMsDetail item in subItems)
        {
        IConvertibleValueContainer c = item;
        retVal |= c.ConvertUnits(units, converter);
        }

      foreach (var di in m_unitDict)
        {
        DataValueType dvType = di.Key;

        if (dvType == DataValueType.RetentionTime)
          {
          DataUnit currUnit = di.Value;
          DataUnit newUnit = units.GetUnits(dvType);
          if (currUnit != DataUnit.Unspecified && newUnit != DataUnit.Unspecified && newUnit != currUnit)
            {
            bool foundAttr = false;
            foreach (var attrInfo in AttributesDictionary)
              {
              ResultAttribute attr = attrInfo.Key;
              ResultAttributeInfo info = attrInfo.Value;
              if (info.DataValueType == dvType)
                {
                bool hasVal = m_hasValues[attr];
                if (hasVal && currUnit != newUnit)
                  {
                  foundAttr = true;
                  object val = ((IResultAttributes)this).Value(attr);
                  object newVal = val;
                  if (info.Type == typeof(System.Double))
                    {
                    // For example, if the converter maps minutes to seconds, a stored 5.2 becomes
                    // 312. It is written back without touching the flag or the change state.
                    double dblVal = (double)val;
                    double conVal = converter.Convert(currUnit, newUnit, dblVal);
                    newVal = conVal;
                    }
                  else if (info.Type == typeof(System.Int32))
                    {
                    long intVal = (int)val;
                    long conVal = converter.Convert(currUnit, newUnit, intVal);
                    newVal = conVal;
                    }
                  SetValueForAttribute(newVal, attr);
                  }
                }
              }
            if (foundAttr || currUnit != newUnit)
              {
              m_unitDict[dvType] = newUnit;
              MarkAsChanged();
              retVal = true;
              }
            }
          }
        }
      return retVal;
      }

    /// <summary>
    /// Types with no registered unit, such as the percent-match scores, report NoUnit.
    /// </summary>
    private DataUnit CurrentUnit(DataValueType dvType)
      {
      if (m_unitDict.ContainsKey(dvType))
        return m_unitDict[dvType];
      return DataUnit.NoUnit;
      }

    /// <summary>
    /// Checks support, then presence, throwing a distinct ArgumentOutOfRangeException for each
    /// case. It returns the attribute's info so callers can dispatch on its type.
    /// </summary>
    private ResultAttributeInfo ValidateHasValue(ResultAttribute attribute)
      {
      if (!AttributesDictionary.ContainsKey(attribute))
        throw new System.ArgumentOutOfRangeException("attribute", attribute, "Not a supported attribute for CpdDbSearchHit");

      bool hasVal = ((IResultAttributes)this).HasValue(attribute);
      if (!hasVal)
        throw new System.ArgumentOutOfRangeException("attribute", attribute, "Attribute does not have a value");

      return AttributesDictionary[attribute];
      }

    /// <summary>
    /// Uses the library's digits and precision type for the attribute's data type and current unit.
    /// When the library has nothing, it falls back to decimal places.
    /// </summary>
    private void PrecisionValues(ResultAttribute attribute, out DisplayPrecisionType pType, out long pDigits)
      {
      DataValueType dvType = AttributeDataValueType(attribute);
      DataUnit dUnit = CurrentUnit(dvType);
      IPrecisionInfo precisionInfo = PrecisionLibrary.GetPrecision(dvType, dUnit);
      if (precisionInfo == null)
        {
        pDigits = 1L;
        if (AttributesDictionary.ContainsKey(attribute))
          {
          ResultAttributeInfo info = AttributesDictionary[attribute];
          Type type = info.GetType();
          if (type != typeof(float) && type != typeof(double))
            pDigits = 0;
          }
        pType = DisplayPrecisionType.DecimalPlaces;
        }
      else
        {
        pDigits = precisionInfo.Digits;
        pType = precisionInfo.PrecisionType;
        }
      }

    /// <summary>
    /// Returns None for attributes outside the table. CurrentUnit then maps that to NoUnit.
    /// </summary>
    private DataValueType AttributeDataValueType(ResultAttribute attribute)
      {
      if (AttributesDictionary.ContainsKey(attribute))
        return AttributesDictionary[attribute].DataValueType;
      return DataValueType.None;
      }

    /// <summary>
    /// Writes the raw field with no flag change and no MarkAsChanged call. It is used when
    /// rewriting values that are already flagged. Each cast needs the exact boxed type, and
    /// FormulaOfM is still normalized.
    /// </summary>
    private void SetValueForAttribute(object value, ResultAttribute attribute)
      {
      switch (attribute)
        {
        case ResultAttribute.CasId:
          m_dbCasId = (string)value;
          break;
        case ResultAttribute.FormulaOfM:
          m_dbMolecularFormula = Molecule.SpacedFormula((string)value);
          break;
        case ResultAttribute.HmpId:
          m_dbHmpId = (string)value;
          break;
        case ResultAttribute.KeggId:
          m_dbKeggId = (string)value;
          break;
        case ResultAttribute.LipidId:
          m_dbLipidId = (string)value;
          break;
        case ResultAttribute.CompoundName:
          m_dbName = (string)value;
          break;
        case ResultAttribute.DigestEnzyme:
          m_digestEnzyme = (string)value;
          break;
        case ResultAttribute.Notes:
          m_dbNotes = (string)value;
          break;
        case ResultAttribute.ReferenceMass:
          m_dbMass = (double)value;
          break;
        case ResultAttribute.ReferenceRetentionTime:
          m_dbRetentionTime = (double)value;
          break;
        case ResultAttribute.Structure:
          m_dbStructure = (string)value;
          break;
        case ResultAttribute.IonSpecies:
          m_ionSpecies = (string)value;
          break;
        case ResultAttribute.Mass:
          m_mass = (double)value;
          break;
        case ResultAttribute.RetentionTime:
          m_retentionTime = (double)value;
          break;
        case ResultAttribute.Highlighted:
          m_best = (bool)value;
          break;
        case ResultAttribute.CompoundId:
          m_compoundId = (int)value;
          break;
        case ResultAttribute.ID:
          m_id = (int)value;
          break;
        case ResultAttribute.IsotopeAbundanceMatch:
          m_isotopeAbundanceMatch = (double)value;
          break;
        case ResultAttribute.IsotopeSpacingMatch:
          m_isotopeSpacingMatch = (double)value;
          break;
        case ResultAttribute.MassMatch:
          m_massMatch = (double)value;
          break;
        case ResultAttribute.RetentionTimeMatch:
          m_rtMatch = (double)value;
          break;
        case ResultAttribute.MatchScore:
          m_matchScore = (double)value;
          break;
        case ResultAttribute.Location:
          m_Location = (string)value;
          break;
        case ResultAttribute.Sequence:
          m_Sequence = (string)value;
          break;
        case ResultAttribute.SequenceName:
          m_SequenceName = (string)value;
          break;
        case ResultAttribute.SequenceType:
          m_SequenceType = (string)value;
          break;
        case ResultAttribute.Modifications:
          m_Modifications = (string)value;
          break;
        case ResultAttribute.Links:
          m_Links = (string)value;
          break;
        case ResultAttribute.PredictedModifications:
          m_PredictedModifications = (string)value;
          break;
        case ResultAttribute.MetlinId:
          m_dbMetlinId = (string)value;
          break;
        case ResultAttribute.SwissProtId:
          m_dbSwissProtId = (string)value;
          break;
        case ResultAttribute.ReferenceRetentionTimeAvailable:
          m_dbRetentionTimeAvailable = (string)value;
          break;
        case ResultAttribute.NumSpectra:
          m_dbNumSpectra = (int)value;
          break;
        }
      }


    /// <summary>
    /// Public setter by attribute. Most cases route through the typed setters, so the flag is
    /// raised and the hit is marked changed. The derived difference attributes and unknown
    /// attributes are ignored.
    /// </summary>
    public void SetValue(object value, ResultAttribute attribute)
      {
      ICpdDbSearchHit me = this;
      switch (attribute)
        {
        case ResultAttribute.CasId:
          me.CasId = (string)value;
          break;
        case ResultAttribute.FormulaOfM:
          me.FormulaOfM = (string)value;
          break;
        case ResultAttribute.HmpId:
          me.HmpId = (string)value;
          break;
        case ResultAttribute.KeggId:
          me.KeggId = (string)value;
          break;
        case ResultAttribute.LipidId:
          me.LipidId = (string)value;
          break;
        case ResultAttribute.CompoundName:
          me.CompoundName = (string)value;
          break;
        case ResultAttribute.Notes:
          me.Notes = (string)value;
          break;
        case ResultAttribute.ReferenceMass:
          me.ReferenceMass = (double)value;
          break;
        case ResultAttribute.ReferenceRetentionTime:
          me.ReferenceRetentionTime = (double)value;
          break;
        case ResultAttribute.Structure:
          me.Structure = (string)value;
          break;
        case ResultAttribute.IonSpecies:
          me.IonSpecies = (string)value;
          break;
        case ResultAttribute.Mass:
          me.Mass = (double)value;
          break;
        case ResultAttribute.RetentionTime:
          me.RetentionTime = (double)value;
          break;
        case ResultAttribute.Highlighted:
          // Highlighted writes m_best directly, so its presence flag and change state are left as
          // they were.
          this.m_best = (bool)value;
          break;
        case ResultAttribute.CompoundId:
          me.CompoundId = (int)value;
          break;
        case ResultAttribute.DigestEnzyme:
          me.DigestEnzyme = (string)value;
          break;
        case ResultAttribute.ID:
          me.ID = (int)value;
          break;
        case ResultAttribute.IsotopeAbundanceMatch:
          me.IsotopeAbundanceMatch = (double)value;
          break;
        case ResultAttribute.IsotopeSpacingMatch:
          me.IsotopeSpacingMatch = (double)value;
          break;
        case ResultAttribute.MassMatch:
          me.MassMatch = (double)value;
          break;
        case ResultAttribute.RetentionTimeMatch:
          me.RetentionTimeMatch = (double)value;
          break;
        case ResultAttribute.MatchScore:
          me.MatchScore = (double)value;
          break;
        case ResultAttribute.Location:
          me.Location = (string)value;
          break;
        case ResultAttribute.Sequence:
          me.Sequence = (string)value;
          break;
        case ResultAttribute.SequenceName:
          me.SequenceName = (string)value;
          break;
        case ResultAttribute.SequenceType:
          me.SequenceType = (string)value;
          break;
        case ResultAttribute.Modifications:
          me.Modifications = (string)value;
          break;
        case ResultAttribute.Links:
          me.Links = (string)value;
          break;
        case ResultAttribute.PredictedModifications:
          me.PredictedModifications = (string)value;
          break;
        case ResultAttribute.AgilentId:
          me.AgilentId = (int)value;
          break;
        case ResultAttribute.MetlinId:
				// the value may arrive as a non-string (e.g. an int from older files)
          if (value is String)
						me.MetlinId = (string)value;
          else
						me.MetlinId = Convert.ToString(value);
          break;
        case ResultAttribute.SwissProtId:
          me.SwissProtId = (string)value;
          break;
        case ResultAttribute.ReferenceRetentionTimeAvailable:
          me.ReferenceRetentionTimeAvailable = (string)value;
          break;
        case ResultAttribute.NumSpectra:
          me.NumSpectra = (int)value;
          break;
        case ResultAttribute.MassDifference:
        case ResultAttribute.RelativeMassDifference:
        case ResultAttribute.RetentionTimeDifference:
        default:
          break;
        }
      }
    /// <summary>
    /// Shifts retention times when the delay changes. Children are adjusted first, then every
    /// flagged retention-time attribute of the hit in its current unit. The hit is marked changed
    /// if any value moved. Equal delays return without changes.
    /// </summary>
    void IAdjustDelayTime.AdjustDelayTime(double oldDelay, double newDelay)
      {
      if (oldDelay == newDelay)
        return;

      IList<IFormulaMsDetail> subItems = this;
      bool hasAdjusted = false;
      foreach (IFormulaMsDetail item in subItems)
        {
        IAdjustDelayTime ad = item as IAdjustDelayTime;
        if (ad != null)
          ad.AdjustDelayTime(oldDelay, newDelay);
        }

      // Adjust dbRetentionTime:
      foreach (var di in m_unitDict)
        {
        DataValueType dvType = di.Key;
        if (dvType == DataValueType.RetentionTime)
          {
          DataUnit rtUnit = di.Value;
          foreach (var attrInfo in AttributesDictionary)
            {
            ResultAttribute attr = attrInfo.Key;
            ResultAttributeInfo info = attrInfo.Value;
            if (info.DataValueType == dvType)
              {
              bool hasVal = m_hasValues[attr];
              if (hasVal)
                {
                object val = ((IResultAttributes)this).Value(attr);
                object newVal = val;
                if (info.Type == typeof(System.Double))
                  {
                  double dblVal = (double)val;
                  // DelayCalculator receives the stored unit, so values kept in minutes or seconds
                  // are each shifted in their own unit.
                  double conVal = DelayCalculator.Adjust(oldDelay, newDelay, rtUnit, dblVal);
                  newVal = conVal;
                  }
                else if (info.Type == typeof(System.Int32))
                  {
                  int intVal = (int)val;
                  // Integer-typed values are rounded to the nearest whole number after adjustment.
                  long conVal = (long)Math.Round(DelayCalculator.Adjust(oldDelay, newDelay, rtUnit, intVal),0);
                  newVal = conVal;
                  }
                SetValueForAttribute(newVal, attr);
                hasAdjusted = true;
                }
              }
            }
          if (hasAdjusted)
            MarkAsChanged();
          }
        }
      }

    }

  }
