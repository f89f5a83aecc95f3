/*
 * Holds the hits of a compound-database search and also exposes the list's own result values
 * (database name and version, m/z, ID and hit counts) through a static attribute-definition table
 * shared by every instance. Each stored list value has a flag in m_hasValues: getters throw until
 * a setter, a copy or deserialization sets that flag, and the clear methods reset it.
 * CompoundName, FormulaOfMz and IonSpecies are not stored; they are read from the best hit chosen
 * by SetAsBest, which also recomputes the hit counts. Units live in m_unitDict (m/z starts in
 * Daltons) and display precision comes from PrecisionLibrary. UpdatePrecision and ConvertUnits
 * forward to every item before adjusting the list itself, and custom serialization writes optional
 * fields only when their flag is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A class combining three primary interfaces:
    /// <list type="bullet">
    /// <item>
    /// <description>ICpdDbSearchHitList for library searches.</description>
    /// </item>
    /// <item>
    /// <description>IResultAttributes for the list itself.</description>
    /// </item>
    /// <item>
    /// <description>IResultAttributeDefinitions for items in the list.</description>
    /// </item>
    /// </list>
    /// </summary>
    [Serializable]
    public class CpdDbSearchHitList
        : CoreList<ICpdDbSearchHit>
        , ICpdDbSearchHitList
        , ISerializable
    {
#region Static Data Members

        public static readonly string NestedTableName = "CpdDbSearchHitTable";
        public static readonly string HilightedColName = string.Empty;

        // Change if a list of lists in list item
        public static readonly int ListIdMultiplier = 1000000;
        private static bool m_highlighted = false;

        /// <summary>
        /// One static hit instance returned by ItemAttributeDefinitions, so item-level attribute
        /// definitions come from this shared object and never from a real member of the list, even
        /// when the list is empty.
        /// </summary>
        private static CpdDbSearchHit m_s_listItem = new CpdDbSearchHit();
#endregion

#region Public Members

        /// <summary>
        /// Returns the values contained by attribute dictionaries of the class for display.
        /// </summary>
        public static Dictionary<ResultAttribute, ResultAttributeInfo> AttributesDictionary
        {
            // The first access builds the definitions through InitializeAttributesHelper; later
            // accesses return the same cached dictionary. The constructor walks this dictionary to
            // seed m_hasValues, and ValidateHasValue, PrecisionValues and ConvertUnits use it to
            // look up each attribute's type and DataValueType.
            get { return InitializeAttributesHelper().Dictionary; }
        }

        /// <summary>
        /// Returns the same cached AttributeDefinitions object as AttributesDictionary. Every
        /// explicit IResultAttributeDefinitions member of the list delegates to it.
        /// </summary>
        public static IResultAttributeDefinitions m_s_AttributesInterface
        {
            get { return InitializeAttributesHelper(); }
        }
        #endregion

#region Private Members

        /// <summary>
        /// Static cache shared by all lists. It is null until the first call to
        /// InitializeAttributesHelper and is never replaced after that.
        /// </summary>
        private static AttributeDefinitions m_s_attrs;
        /// <summary>
        /// Lazily builds the list-level attribute table exactly once. After the first call the
        /// cached object is returned unchanged, so attributes added here are the only ones any list
        /// instance reports as supported.
        /// </summary>
        private static AttributeDefinitions InitializeAttributesHelper()
        {
            if (m_s_attrs != null)
            {
                return m_s_attrs;
            }

            Type intType = typeof(int);
            Type doubleType = typeof(double);
            Type boolType = typeof(bool);
            Type stringType = typeof(string);
            Type dataUnitType = typeof(DataUnit);

            // Each Add passes the attribute, its value type, its DataValueType and two flags. Of
            // the ten attributes only ID passes true as the last flag, and only Mz has a
            // DataValueType other than NoValue.
            m_s_attrs = new AttributeDefinitions("CpdDbSearchHitList");

            m_s_attrs.Add(ResultAttribute.CommonHitCount,
                intType,
                DataValueType.NoValue,
                false,
                false);
            m_s_attrs.Add(ResultAttribute.DatabaseName,
               stringType,
               DataValueType.NoValue,
               false,
               false);
            m_s_attrs.Add(ResultAttribute.DatabaseVersion,
               stringType,
               DataValueType.NoValue,
               false,
               false);
            m_s_attrs.Add(ResultAttribute.CompoundName,
               stringType,
               DataValueType.NoValue,
               false,
               false);
            m_s_attrs.Add(ResultAttribute.HitCount,
               intType,
               DataValueType.NoValue,
               false,
               false);
            m_s_attrs.Add(ResultAttribute.ID,
               intType,
               DataValueType.NoValue,
               false,
               true);
            m_s_attrs.Add(ResultAttribute.IonSpecies,
               stringType,
               DataValueType.NoValue,
               false,
               false);
            m_s_attrs.Add(ResultAttribute.FormulaOfMz,
               stringType,
               DataValueType.NoValue,
               false,
               false);
            // Mz is the only entry tied to a unit-bearing DataValueType. That makes it the only
            // list attribute PrecisionValues can find library precision for, and the only one
            // ConvertUnits would treat as unit-dependent.
            m_s_attrs.Add(ResultAttribute.Mz,
               doubleType,
               DataValueType.Mz,
               false,
               false);
            m_s_attrs.Add(ResultAttribute.UniqueHitCount,
              intType,
              DataValueType.NoValue,
              false,
              false);

            return m_s_attrs;
        }

        /// <summary>
        /// True only when the attribute has a key and its flag is true, so a missing key reads as
        /// "no value". The interface getters below index m_hasValues directly instead and depend on
        /// the constructor having added every key.
        /// </summary>
        private bool ValueExists(ResultAttribute attribute)
        {
            return (m_hasValues.ContainsKey(attribute) && m_hasValues[attribute]);
        }

        /// <summary>
        /// Writes the base data first, then this class's fields. The flag dictionary is written
        /// unconditionally and each optional value only when its flag is set. The deserialization
        /// constructor reads in the same order, so it can consult the restored flags before asking
        /// for an optional key.
        /// </summary>
        protected override void VGetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            base.VGetObjectData(info, context);

            // The same prefix string is used by the deserialization constructor; both must agree
            // or GetValue will not find the keys.
            string prefix = "CpdDbSearchHitList+";

            info.AddValue(prefix + "m_version", m_version);
            info.AddValue(prefix + "m_hasValues", m_hasValues);
            info.AddValue(prefix + "m_unitDict", m_unitDict);
            info.AddValue(prefix + "m_parentList", m_parentList);
            // The ID counter is persisted so items added after reload keep numbering from the
            // saved value rather than restarting at 1.
            info.AddValue(prefix + "m_lastID", m_lastID);

            // An unflagged value is simply absent from the stream. For example, a list whose
            // DatabaseName was never set writes no m_databaseName entry, and the reader skips it
            // because the restored flag is false.
            if (ValueExists(ResultAttribute.DatabaseName))
            {
                info.AddValue(prefix + "m_databaseName", m_databaseName);
            }

            if (ValueExists(ResultAttribute.DatabaseVersion))
            {
                info.AddValue(prefix + "m_databaseVersion", m_databaseVersion);
            }

            if (ValueExists(ResultAttribute.Mz))
            {
                info.AddValue(prefix + "m_mz", m_mz);
            }

            if (ValueExists(ResultAttribute.ID))
            {
                info.AddValue(prefix + "m_id", m_id);
            }

            if (ValueExists(ResultAttribute.CommonHitCount))
            {
                info.AddValue(prefix + "m_commonHitCount", m_commonHitCount);
            }
            if (ValueExists(ResultAttribute.HitCount))
            {
                info.AddValue(prefix + "m_hitCount", m_hitCount);
            }
            if(ValueExists(ResultAttribute.UniqueHitCount))
            {
                info.AddValue(prefix + "m_uniqueHitCount", m_uniqueHitCount);
            }
        }

        /// <summary>
        /// Rebuilds the list from a stream. The base constructor runs first, then the version is
        /// checked: m_version is 0, so any stream recording a different number is rejected with a
        /// SerializationException before anything else is read.
        /// </summary>
        protected CpdDbSearchHitList(SerializationInfo info,
                                StreamingContext context)
            : base(info, context)
        {
            string prefix = "CpdDbSearchHitList+";

            try
            {
                int version = info.GetInt32(prefix + "m_version");

                if (version != m_version)
                {
                    throw new SerializationException(
                        "Unrecognized m_version for CpdDbSearchResults deserialization: " + version.ToString(CultureInfo.CurrentUICulture));
                }
                // Must be restored before any ValueExists call below, because each optional field
                // is read only when its restored flag says it was written.
                m_hasValues =
                    (ResultAttributeBoolDictionary)info.GetValue(prefix + "m_hasValues",
                                                typeof(ResultAttributeBoolDictionary));

                m_unitDict =
                    (IUnitDictionary)info.GetValue(prefix + "m_unitDict",
                                                typeof(IUnitDictionary));

                // The parent reference is restored from the stream here, whereas the copy
                // constructor always clears it.
                m_parentList = (ICpdDbSearchResults)info.GetValue(prefix + "m_parentList",
                                                                typeof(ICpdDbSearchResults));

                m_lastID = info.GetInt32(prefix + "m_lastID");

                if (ValueExists(ResultAttribute.DatabaseName))
                {
                    m_databaseName = info.GetString(prefix + "m_databaseName");
                }
                if (ValueExists(ResultAttribute.DatabaseVersion))
                {
                    m_databaseVersion = info.GetString(prefix + "m_databaseVersion");
                }
                if (ValueExists(ResultAttribute.Mz))
                {
                    m_mz = info.GetDouble(prefix + "m_mz");
                }
                if (ValueExists(ResultAttribute.ID))
                {
                    m_id = info.GetInt32(prefix + "m_id");
                }
                if (ValueExists(ResultAttribute.CommonHitCount))
                {
                    m_commonHitCount = info.GetInt32(prefix + "m_commonHitCount");
                }
                if (ValueExists(ResultAttribute.HitCount))
                {
                    m_hitCount = info.GetInt32(prefix + "m_hitCount");
                }
                if(ValueExists(ResultAttribute.UniqueHitCount))
                {
                    m_uniqueHitCount = info.GetInt32(prefix + "m_uniqueHitCount");
                }
                // The precision timestamp is not serialized. Resetting it to DateTime.MinValue
                // makes the next UpdatePrecision compare against PrecisionLibrary as if precision
                // had never been applied.
                m_lastPrecisionUpdate = DateTime.MinValue;
            }
            catch
            {
                // The exception is rethrown unchanged, so a version mismatch or missing key
                // reaches the caller as thrown.
                throw;
            }
        }

        /// <summary>
        /// Runs after the whole object graph is restored. Every non-null item is registered again
        /// with RegisterItemForChangeNotification, and then the list is marked as changed so
        /// listeners see the reconstituted state.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // After serialization initialize the Changed/Changing/
            // children now (when reconstituted, the children of this list
            // could have had changes made to their attributes)
            foreach (ICpdDbSearchHit item in this)
            {
                if (item != null)
                {
                    this.RegisterItemForChangeNotification(item);
                }
            }

            // Now mark it as changed to cause updating of change notifications
            this.MarkAsChanged();
        }

        /// <summary>
        /// Starts with a false flag for each of the ten defined attributes and m/z in Daltons. It
        /// has no parent, and the ID counter is at 0, so the first item added receives ID 1. The
        /// new list is marked as changed.
        /// </summary>
        public CpdDbSearchHitList()
        {
            // Instantiate dictionaries
            m_hasValues = new ResultAttributeBoolDictionary();

            foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo>
                kvPair in AttributesDictionary)
            {
                m_hasValues.Add(kvPair.Key, false);
            }
            m_unitDict = new UnitDictionary();
            m_unitDict.Add(DataValueType.Mz, DataUnit.Daltons);

            m_lastPrecisionUpdate = DateTime.MinValue;

            m_parentList = null;

            m_lastID = 0;

            this.MarkAsChanged();
        }

        /// <summary>
        /// Copy constructor used by both Clone methods. The base call handles the items. With a
        /// null source nothing in this body runs, so m_hasValues and m_unitDict stay null.
        /// </summary>
        public CpdDbSearchHitList(CpdDbSearchHitList source)
            : base(source)
        {
            if (source != null)
            {
                // Copy dictionaries
                m_hasValues = new ResultAttributeBoolDictionary();
                // New dictionaries are built entry by entry, so later flag or unit changes on the
                // copy do not alter the source's dictionaries.
                foreach (KeyValuePair<ResultAttribute, bool>
                    kvPair in source.m_hasValues)
                {
                    m_hasValues.Add(kvPair.Key, kvPair.Value);
                }

                m_unitDict = new UnitDictionary();
                foreach (KeyValuePair<DataValueType, DataUnit> kvPair in source.m_unitDict)
                {
                    m_unitDict.Add(kvPair.Key, kvPair.Value);
                }

                m_databaseName = source.m_databaseName;
                m_databaseVersion = source.m_databaseVersion;
                m_mz = source.m_mz;
                m_id = source.m_id;
                m_lastID = source.m_lastID;
                m_commonHitCount = source.m_commonHitCount;
                m_hitCount = source.m_hitCount;
                m_uniqueHitCount = source.m_uniqueHitCount;

                // The copy starts detached: its precision timestamp is reset so the next
                // UpdatePrecision rechecks everything, and it has no parent even if the source had
                // one.
                m_lastPrecisionUpdate = DateTime.MinValue;

                m_parentList = null;

                // The changed state is carried over only when the source is changed; otherwise the
                // copy starts unchanged.
                if (source.HasChanged)
                {
                    this.MarkAsChanged();
                }
            }
        }

        /// <summary>
        /// Assigns each incoming item the next sequential ID and accepts every item by returning
        /// true. For example, with m_lastID at 5 the item gets ID 6. At Int32.MaxValue the counter
        /// is reset to 0 first, so the next ID is 1 rather than an overflow to a negative value.
        /// </summary>
        protected override bool VAddingItem(ICpdDbSearchHit item)
        {
            // Perform the needed functionality when an item is added 
            // In this case the id is assigned
            if (m_lastID == Int32.MaxValue)
            {
                m_lastID = 0;
            }

            item.ID = ++m_lastID;

            return true;
        }

        #endregion

        #region ICpdDbSearchHitList Members

        /// <summary>
        /// Throws unless HasValue(CompoundName) found a hit that is flagged best and has a compound
        /// name. It then reads the name from BestHit, the first hit flagged best. It returns
        /// String.Empty only if that first best hit lacks a name.
        /// </summary>
        string ICpdDbSearchHitList.BestCompoundName
        {
            get
            {
                if (!((IResultAttributes)this).HasValue(ResultAttribute.CompoundName))
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_BestCompoundName
                        + " "
                        + Resources.There_Is_No_Best_Hit);
                }
                else
                {
                    string cpdName = String.Empty;

                    ICpdDbSearchHit bestHit = ((ICpdDbSearchHitList)this).BestHit;
                    if ((bestHit != null) &&
                        (((IResultAttributes)bestHit).HasValue(ResultAttribute.CompoundName)))
                    {
                        cpdName = bestHit.CompoundName;
                    }
                    return cpdName;
                }

            }
        }

        /// <summary>
        /// Unlike the other Best* properties this one has no guard. It returns String.Empty when no
        /// hit is flagged best, and otherwise the first best hit's FormulaOfM as stored.
        /// </summary>
        string ICpdDbSearchHitList.BestFormulaOfM
        {
            get
            {
                string formula = String.Empty;

                ICpdDbSearchHit bestHit = ((ICpdDbSearchHitList)this).BestHit;
                if (bestHit != null)
                {
                    formula = bestHit.FormulaOfM;
                }

                return formula;
            }
        }

        /// <summary>
        /// HasValue(IonSpecies) requires the list's Mz to be set and at least one hit whose Best is
        /// true. Only then is the first best hit's IonSpecies returned; otherwise an
        /// InvalidOperationException is thrown.
        /// </summary>
        string ICpdDbSearchHitList.BestIonSpecies
        {
            get
            {
                if (!((IResultAttributes)this).HasValue(ResultAttribute.IonSpecies))
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_BestIonSpecies
                        + " " + Resources.IonMZ_Is_Not_Set);
                }
                else
                {
                    string lib = String.Empty;

                    ICpdDbSearchHit bestHit = ((ICpdDbSearchHitList)this).BestHit;
                    if (bestHit != null)
                    {
                        lib = bestHit.IonSpecies;
                    }
                    return lib;
                }
            }
        }

        /// <summary>
        /// Guarded the same way as BestIonSpecies: list Mz must be set and some hit must be best.
        /// Otherwise an InvalidOperationException is thrown before any hit is read.
        /// </summary>
        string ICpdDbSearchHitList.BestFormulaOfMz
        {
            get
            {
                if (!((IResultAttributes)this).HasValue(ResultAttribute.FormulaOfMz))
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_BestFormulaOfMz
                        + " " + Resources.IonMZ_Is_Not_Set);
                }
                else
                {
                    string formula = String.Empty;

                    ICpdDbSearchHit bestHit = ((ICpdDbSearchHitList)this).BestHit;
                    if (bestHit != null)
                    {
                        formula = bestHit.FormulaOfMz;
                    }
                    return formula;
                }
            }
        }

        /// <summary>
        /// All stored list values follow this pattern. The getter throws InvalidOperationException
        /// until the flag is true; the setter stores the value, sets the flag and marks the list
        /// changed. UpdateHitCounts goes through these setters, so recomputed counts also raise
        /// change notification.
        /// </summary>
        int ICpdDbSearchHitList.CommonHitCount
        {
            get
            {
                if (!m_hasValues[ResultAttribute.CommonHitCount])
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_CommonHitCount);
                }

                return m_commonHitCount;
            }
            set
            {

                m_commonHitCount = value;
                m_hasValues[ResultAttribute.CommonHitCount] = true;
                this.MarkAsChanged();
            }
        }

        string ICpdDbSearchHitList.DatabaseName
        {
            get
            {
                if (!m_hasValues[ResultAttribute.DatabaseName])
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_DatabaseName);
                }

                return m_databaseName;
            }
            set
            {
                m_databaseName = value;
                m_hasValues[ResultAttribute.DatabaseName] = true;
                this.MarkAsChanged();
            }
        }

        string ICpdDbSearchHitList.DatabaseVersion
        {
            get
            {
                if (!m_hasValues[ResultAttribute.DatabaseVersion])
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_DatabaseVersion);
                }

                return m_databaseVersion;
            }
            set
            {
                m_databaseVersion = value;
                m_hasValues[ResultAttribute.DatabaseVersion] = true;
                this.MarkAsChanged();
            }
        }

        int ICpdDbSearchHitList.HitCount
        {
            get
            {
                if (!m_hasValues[ResultAttribute.HitCount])
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_HitCount);
                }

                return m_hitCount;
            }
            set
            {

                m_hitCount = value;
                m_hasValues[ResultAttribute.HitCount] = true;
                this.MarkAsChanged();
            }
        }

        /// <summary>
        /// The list's own ID, stored and flagged like the other values. It is independent of the
        /// per-item IDs handed out by VAddingItem from m_lastID.
        /// </summary>
        int ICpdDbSearchHitList.ID
        {
            get
            {
                if (!m_hasValues[ResultAttribute.ID])
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_ID);
                }

                return m_id;
            }
            set
            {
                m_id = value;
                m_hasValues[ResultAttribute.ID] = true;
                this.MarkAsChanged();
            }
        }

        double ICpdDbSearchHitList.Mz
        {
            get
            {
                if (!m_hasValues[ResultAttribute.Mz])
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_Mz);
                }

                return m_mz;
            }
            set
            {
                m_mz = value;
                m_hasValues[ResultAttribute.Mz] = true;
                this.MarkAsChanged();
            }
        }

        /// <summary>
        /// Always the shared static hit, whatever the list contains.
        /// </summary>
        IResultAttributeDefinitions ICpdDbSearchHitList.ItemAttributeDefinitions
        {
            get
            {
                return m_s_listItem;
            }
        }

        /// <summary>
        /// Returns the list itself; its explicit IResultAttributeDefinitions members answer from
        /// the static list-level table.
        /// </summary>
        IResultAttributeDefinitions ICpdDbSearchHitList.ListAttributeDefinitions
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Creates and returns a deep copy of a ICpdDbSearchHitList object based on information
        /// in the ICpdDbSearchHitList. No data source is connected to the new object. If the ICpdDbSearchHitList
        /// is not connected to any data source, any property changes to the new object
        /// will not be saved to the source ICpdDbSearchHitList.
        /// </summary>
        /// <returns>A ICpdDbSearchHitList object.</returns>
        ICpdDbSearchHitList ICpdDbSearchHitList.Clone()
        {
            // Use copy constructor to deep copy everything
            ICpdDbSearchHitList clone = new CpdDbSearchHitList(this);
            return clone;
        }

        /// <summary>
        /// Retrieves an ICpdDbSearchHit instance, identified by its ID.
        /// </summary>
        /// <param name="id">The ID of the ICpdDbSearchHit to be returned</param>
        /// <returns>An object that inherits from ICpdDbSearchHit, or 
        /// null if there is no such ICpdDbSearchHit with that id in this list.
        /// </returns>
        ICpdDbSearchHit ICpdDbSearchHitList.GetById(int id)
        {
            // Linear scan in list order, returning the first hit with a matching ID, or null when
            // none matches or the list is empty.
            ICpdDbSearchHit retval = null;

            foreach (ICpdDbSearchHit searchHit in this)
            {
                if (searchHit.ID == id)
                {
                    retval = searchHit;
                    break;
                }
            }

            return retval;
        }

        /// <summary>
        /// Retrieves the hit identified as the best compound, or a null if there is no best hit selected.
        /// </summary>
        ICpdDbSearchHit ICpdDbSearchHitList.BestHit
        {
            get
            {
                // Returns the first hit in list order whose Best has a value and is true. If
                // several hits are flagged best, the later ones are never returned here.
                ICpdDbSearchHit best = null;

                foreach (ICpdDbSearchHit searchHit in this)
                {
                    if (((IResultAttributes)searchHit).HasValue(ResultAttribute.Best)
                        && searchHit.Best)
                    {
                        best = searchHit;
                        break;
                    }
                }
                return best;
            }
        }

        /// <summary>
        /// Sets the hit with the given compound id as the "best" hit.
        /// </summary>
        /// <param name="cpdId">The compound Id of the hit to be marked as the best or preferred one.</param>
        void ICpdDbSearchHitList.SetAsBest(int cpdId)
        {
            // Sets Best to true on every hit whose CompoundId matches and to false on all others,
            // so several hits sharing that compound id can all be best. A hit with no Best value
            // yet counts as a change either way. Example: A(cpd 7, best) and B(cpd 9, unset);
            // SetAsBest(9) sets A false and B true, so change is true.
            bool change = false;
            foreach (ICpdDbSearchHit searchHit in this)
            {
                bool hasValue = ((IResultAttributes)searchHit).HasValue(ResultAttribute.Best);
                if (searchHit.CompoundId == cpdId)
                {
                    if (!hasValue || !searchHit.Best)
                    {
                        change = true;
                        searchHit.Best = true;
                    }
                }
                else if (!hasValue || searchHit.Best)
                {
                    // mark as changed if result is set
                    // to false or was not previously set
                    change = true;
                    searchHit.Best = false;
                }
            }

            // When every hit already had the wanted Best value, the counts and the changed state
            // are left untouched.
            if (change)
            {
                this.UpdateHitCounts(cpdId);
                this.MarkAsChanged();
            }
        }

    /// <summary>
    /// Recomputes the list's count values around the first hit whose CompoundId matches. If no hit
    /// matches, for example after SetAsBest with an id not in the list, the three count flags are
    /// cleared and their getters throw again.
    /// </summary>
    private void UpdateHitCounts(int bestCpdId)
    {
        // The interface view is used so assignments go through the explicit setters, which also
        // set the has-value flags and mark the list changed.
        ICpdDbSearchHitList list = this;
        ICpdDbSearchHit best = null;
        // Look up the best one
        foreach (ICpdDbSearchHit hit in this)
        {
            if (hit.CompoundId == bestCpdId)
            {
                best = hit;
                break;
            }
        }

        // Match not found
        if (best == null)
        {
            m_hasValues[ResultAttribute.HitCount] = false;
            m_hasValues[ResultAttribute.CommonHitCount] = false;
            m_hasValues[ResultAttribute.UniqueHitCount] = false;
            return;
        }

        // HitCount is always the number of items, independent of the best compound.
        list.HitCount = this.Count;

        // This reads the raw stored FormulaOfMz flag, not the computed HasValue. When the flag is
        // false, CommonHitCount and UniqueHitCount keep whatever values and flags they had before.
        if (m_hasValues[ResultAttribute.FormulaOfMz])
        {
            string bestFormula = best.FormulaOfM;

            // Map from formula of M to true (value doesn't matter)
            Dictionary<string, bool> uniqueHash =
                new Dictionary<string,bool>();

            // Counts hits whose FormulaOfM equals the best hit's, while the dictionary collects
            // distinct formulas. Example: formulas C6H12O6, C6H12O6 and C5H10O5 with the first as
            // best give a common count of 2 and a unique count of 2.
            int commonFormulaCount = 0;

            // Count common and unique hits
            foreach (ICpdDbSearchHit hit in this)
            {
                if (!uniqueHash.ContainsKey(hit.FormulaOfM))
                {
                    uniqueHash.Add(hit.FormulaOfM, true);
                }

                // Plain string equality, so formulas that differ only in case or spacing count as
                // different.
                if (hit.FormulaOfM == bestFormula)
                {
                    ++commonFormulaCount;
                }
            }

            list.CommonHitCount = commonFormulaCount;
            list.UniqueHitCount = uniqueHash.Count;
        }
    }

    /// <summary>
    /// Returns only the data type and unit for the requested DataValueType, or null when the list
    /// holds no unit for it. The IResultAttributes version of this method also fills in precision.
    /// </summary>
    IUnitsAndPrecision ICpdDbSearchHitList.UnitsAndPrecision(DataValueType dvType)
        {
            if (!m_unitDict.ContainsKey(dvType))
            {
                return null;
            }
            return new DvTypeAndUnits(dvType, m_unitDict[dvType]);
        }

        int ICpdDbSearchHitList.UniqueHitCount
        {
            get
            {
                if (!m_hasValues[ResultAttribute.UniqueHitCount])
                {
                    throw new InvalidOperationException(
                        Resources.Cannot_Return_Value_For_UniqueHitCount);
                }

                return m_uniqueHitCount;
            }
            set
            {
                m_uniqueHitCount = value;
                m_hasValues[ResultAttribute.UniqueHitCount] = true;
                this.MarkAsChanged();
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Returns a deep copy of the object based on information
        /// in the ICollectionList. No data source is connected 
        /// to the new object. If the object 
        /// is not connected to any data source, any property changes 
        /// to the new object will not be saved to the source object
        /// or database.
        /// </summary>
        /// <returns>A object deeply a copy of the item.</returns>
        Object ICloneable.Clone()
        {
            // Use copy constructor to deep copy everything
            CpdDbSearchHitList clone = new CpdDbSearchHitList(this);
            return clone;
        }


        #endregion


#region IConvertibleValueContainer members

    /// <summary>
    /// Updates every item first, then the list. Returns true when any item or the list itself needs
    /// redisplay, stamping the time of that update so later calls can tell whether PrecisionLibrary
    /// has changed since.
    /// </summary>
    bool IConvertibleValueContainer.UpdatePrecision()
    {
        bool changed = false;

        // First update list items
        foreach (ICpdDbSearchHit item in this)
        {
        IConvertibleValueContainer cvv = item;
            // The non-short-circuit |= makes every item update, even after an earlier item has
            // already reported a change.
            changed |= cvv.UpdatePrecision();
        }

        // Then update ourself

        // need to check if precision is different than when we created
        if (!changed)
        {
            // Test if precision was updated after lastPrecisionUpdate time.
            // This means that someone changed the precision and we need to redo all children
            int comparison = DateTime.Compare(m_lastPrecisionUpdate,
                PrecisionLibrary.LastChangeOfAny);
            if (comparison < 0)
            {
                DateTime lastPrecisionUpdate = m_lastPrecisionUpdate;
                // Force update to all precision values in all children
                List<ResultAttribute> attributes = ((IResultAttributeDefinitions)this).SupportedAttributes;
                foreach (ResultAttribute attribute in attributes)
                {
                    DataValueType dvType = AttributeDataValueType(attribute);
                    DataUnit dataUnit = CurrentUnit(dvType);
                    comparison = DateTime.Compare(lastPrecisionUpdate,
                        PrecisionLibrary.LastChange(dvType, dataUnit));
                    if (comparison < 0)
                    {
                        changed = true;
                        this.MarkAsChanged();
                        // No need to keep going, we've found the change
                        break;
                    }
                }
            }
        }

        // Now update the last change notifiation time if we've got change
        if (changed)
        {
            m_lastPrecisionUpdate = DateTime.Now;
            this.MarkAsChanged();
        }
        return changed;
    }

    /// <summary>
    /// Converts item units first, then the list's own values. For the list itself only
    /// CollisionEnergy entries of m_unitDict are processed, because the inner test excludes
    /// SourceVoltage. With the dictionary built by the default constructor, which holds only Mz,
    /// the list's own values are left as they are and the result reflects only the items.
    /// </summary>
    bool IConvertibleValueContainer.ConvertUnits(IPSetUnits units,
                            IUnitsConverter converter)
    {
        bool changedList = false;

        // First update list items
        foreach (ICpdDbSearchHit item in this)
        {
            IConvertibleValueContainer cvv = item;
            changedList |= cvv.ConvertUnits(units, converter);
        }

        // Then update ourself
        foreach (KeyValuePair<DataValueType, DataUnit> kvPair in m_unitDict)
        {
            DataValueType dvType = kvPair.Key;
            if (dvType == DataValueType.CollisionEnergy
                || dvType == DataValueType.SourceVoltage)
            {
                if (dvType != DataValueType.SourceVoltage)
                {
                // DataValueTypes were considered not to vary within one hit list. 
                // Can only set one DataValueType for all hits.
                DataUnit unitDV = kvPair.Value;
                DataUnit newUnitDV = units.GetUnits(dvType);
                // unitDV will not be unspecified here, but check anyway

                // Process the unit type value pair if units need to be changed
                if (unitDV != DataUnit.Unspecified && newUnitDV != DataUnit.Unspecified
                    && newUnitDV != unitDV)
                {
                    bool changedDataUnitProperty = false;


                    // Attempt to adjust units for all attributes affected by
                    // this DataValueType
                    foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo>
                        kvPairAttributes in AttributesDictionary)
                    {
                        ResultAttribute attribute = kvPairAttributes.Key;
                        ResultAttributeInfo iAttributeInfo = kvPairAttributes.Value;

                        // Each list attribute with this DataValueType and a current value is
                        // converted. Double values use the double overload of the converter, Int32
                        // values are widened to long first, and the result is written back through
                        // SetValueForAttribute.
                        if (iAttributeInfo.DataValueType == dvType)
                        {
                            bool attributeHasValue = m_hasValues[attribute];

                            // Only change if we have a value 
                            // and the new unit does not match our unit.
                            // Convert value assigned to attribute
                            if ((attributeHasValue) &&
                                unitDV != newUnitDV &&
                                dvType != DataValueType.SourceVoltage)
                            {
                                changedDataUnitProperty = true;
                                object value = ((IResultAttributes)this).Value(attribute);
                                object newValue = value;
                                // Convert
                                if (iAttributeInfo.Type == typeof(double))
                                {
                                    double dValue = (double)value;
                                    double xValue = converter.Convert(unitDV, newUnitDV, dValue);
                                    newValue = xValue;
                                }
                                else if (iAttributeInfo.Type == typeof(Int32))
                                {
                                    long iValue = (int)value;
                                    long xValue = converter.Convert(unitDV, newUnitDV, iValue);
                                    newValue = xValue;
                                }
                                // Store new value
                                SetValueForAttribute(newValue, attribute);
                            }
                        }
                    }

                    // Records the new unit for this DataValueType and marks the list changed, so
                    // later ValueString calls format against the new unit's precision.
                    if (changedDataUnitProperty || unitDV != newUnitDV)
                    {
                        m_unitDict[dvType] = newUnitDV;
                        changedList = true;
                        this.MarkAsChanged();
                    }
                }
                }
            }
        }

        return changedList;
    }

    #endregion
        #region IResultAttributeDefinitions Implementation

        /// <summary>
        /// These members all delegate to the static list-level definition table, so every list
        /// instance reports the same names, types and support regardless of its contents.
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
        string IResultAttributeDefinitions.DisplayName(ResultAttribute attribute,
                          StringCasing casing)
        {
            return m_s_AttributesInterface.DisplayName(attribute, casing);
        }
        bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
        {
            return m_s_AttributesInterface.IsSupported(attribute);
        }
        /// <summary>
        /// Gives the definitions one level down. For a non-empty list that is the first item, cast
        /// with as, so an item not implementing IResultAttributeDefinitions yields null; an empty
        /// list gets a fresh CpdDbSearchHit.
        /// </summary>
        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
        {
            get
            {
                if (((ICollection<ICpdDbSearchHit>)this).Count > 0)
                {
                    IResultAttributeDefinitions nextLevelAttrs =
                        ((IList<ICpdDbSearchHit>)this)[0]
                        as IResultAttributeDefinitions;

                    return nextLevelAttrs;
                }
                else
                {
                    return new CpdDbSearchHit();
                }
            }
        }
        List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
        {
            get
            {
                return m_s_AttributesInterface.SupportedAttributes;
            }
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
        string IResultAttributeDefinitions.ResourceAssembly(
            ResultAttribute attribute,
            StringType stringType)
        {
            return m_s_AttributesInterface.ResourceAssembly(attribute, stringType);
        }
        #endregion

        #region IResultAttributes Implementation

        // Do not clear attributes listed in comment below
        void IResultAttributes.ClearAllValues()
        {
            // m_unitDict has no Clear() method because the units
            // needs to hang around

            foreach (KeyValuePair<ResultAttribute, bool> pair in
                new List<KeyValuePair<ResultAttribute, bool>>(m_hasValues))
            {
                switch (pair.Key)
                {
                    case ResultAttribute.CompoundName:
                    case ResultAttribute.FormulaOfMz:
                    case ResultAttribute.IonSpecies:
                        break;
                    default:
                        m_hasValues[pair.Key] = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same three exclusions as ClearAllValues. An attribute without a key in
        /// m_hasValues is ignored rather than added.
        /// </summary>
        void IResultAttributes.ClearValues(ResultAttribute attribute)
        {
            // Should we remove the attributes from the m_attributes dictionary?
            // Probably not since there are a finite amount which can go in it.
            if (m_hasValues.ContainsKey(attribute)
                && attribute != ResultAttribute.CompoundName
                && attribute != ResultAttribute.FormulaOfMz
                && attribute != ResultAttribute.IonSpecies)
            {
                m_hasValues[attribute] = false;
            }
        }

        /// <summary>
        /// FormulaOfMz and IonSpecies are computed as true when the list's Mz flag is set and any
        /// hit's Best is true, reading Best directly. CompoundName is true when some hit has a Best
        /// value that is true and also has a compound name. Every other attribute reads its stored
        /// flag, false when absent.
        /// </summary>
        bool IResultAttributes.HasValue(ResultAttribute attribute)
        {
            if (attribute == ResultAttribute.FormulaOfMz ||
                attribute == ResultAttribute.IonSpecies)
            {
                // These properties are a function of Mz
                bool retval = false;
                if (m_hasValues[ResultAttribute.Mz])
                {
                    foreach (ICpdDbSearchHit hit in this)
                    {
                        if (hit.Best)
                        {
                            retval = true;
                            break;
                        }
                    }
                }

                return retval;
            }
            else if (attribute == ResultAttribute.CompoundName)
            {
                bool retval = false;
                foreach (ICpdDbSearchHit hit in this)
                {
                    if (((IResultAttributes)hit).HasValue(ResultAttribute.Best)
                        && hit.Best
                        && ((IResultAttributes)hit).HasValue(ResultAttribute.CompoundName))
                    {
                        retval = true;
                        break;
                    }
                }
                return retval;
            }
            else
            {
                return (m_hasValues.ContainsKey(attribute) &&
                        m_hasValues[attribute]);
            }
        }

        /// <summary>
        /// This property attempts to obtain a user displayable attribute in
        /// number form rounded to the displayable number of digits.
        /// </summary>
        /// <param name="attribute"></param>
        /// <returns>An object of the correct type for the requested attribute.</returns>
        object IResultAttributes.RoundedValue(ResultAttribute attribute)
        {
            // Get the ResultAttributeInfo for this attribute
            // This verifies that we have the requested attribute
            ResultAttributeInfo attrInfo = ValidateHasValue(attribute);

            // Return any object types as is
            if (attrInfo.Type == typeof(Boolean) ||
                attrInfo.Type == typeof(String) ||
                attrInfo.Type == typeof(DataUnit))
            {
                return ((IResultAttributes)this).Value(attribute);
            }

            // It's a number, so we take the roundex using the displayString
            string strDouble = ((IResultAttributes)this).ValueString(attribute);
            Object retval = null;
            // Do this in separate stages for perf.
            if (attrInfo.Type == typeof(Double))
            {
                double val = Convert.ToDouble(strDouble, CultureInfo.CurrentUICulture);
                retval = val;
            }
            else if (attrInfo.Type == typeof(Int64))
            {
                Int64 IVal = Convert.ToInt64(strDouble, CultureInfo.CurrentUICulture);
                retval = IVal;
            }
            else if (attrInfo.Type == typeof(Int32))
            {
                Int32 Ival = Convert.ToInt32(strDouble, CultureInfo.CurrentUICulture);
                retval = Ival;
            }
            else if (attrInfo.Type == typeof(Int16))
            {
                // An Int16 attribute is parsed as Int16 but stored in an Int32, so the boxed
                // result is an Int32.
                Int32 Ival = Convert.ToInt16(strDouble, CultureInfo.CurrentUICulture);
                retval = Ival;
            }
            else
            {
                // Types other than those listed above yield null.
                retval = null;
            }

            return retval;
        }

        /// <summary>
        /// Unlike the ICpdDbSearchHitList overload, this fills in precision. It uses the library's
        /// digits and type when PrecisionLibrary has an entry for this type and unit, and otherwise
        /// defaults to one decimal digit. It returns null when the list holds no unit for the type.
        /// </summary>
        IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
        {
            if (!m_unitDict.ContainsKey(dvType))
            {
                return null;
            }
            IUnitsAndPrecision unitsAndPrecision =
                new UnitsAndPrecision(dvType, m_unitDict[dvType]);

            IPrecisionInfo pInfo =
                PrecisionLibrary.GetPrecision(dvType, unitsAndPrecision.DataUnit);

            if (pInfo == null)
            {
                // No information in PrecisionLibrary for this case
                unitsAndPrecision.PrecisionDigits = 1;
                unitsAndPrecision.PrecisionType = DisplayPrecisionType.DecimalDigits;
            }
            else
            {
                unitsAndPrecision.PrecisionDigits = pInfo.Digits;
                unitsAndPrecision.PrecisionType = pInfo.PrecisionType;
            }
            return unitsAndPrecision;
        }

        /// <summary>
        /// This property attempts to obtain a value from this object identified 
        /// by the given attribute.  The value is obtained in a type safe manner i.e. 
        /// a double is returned as a double.
        /// </summary>
        /// <param name="attribute">The attribute identifying the property to retrieve.</param>
        /// <returns>An object of the correct type for the requested attribute.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown when the attribute is not gettable.</exception>
        object IResultAttributes.Value(ResultAttribute attribute)
        {
            ValidateHasValue(attribute);

            switch (attribute)
            {
                case ResultAttribute.CommonHitCount:
                    return m_commonHitCount;
                case ResultAttribute.CompoundName:
                    return ((ICpdDbSearchHitList)this).BestCompoundName;
                case ResultAttribute.HitCount:
                    return m_hitCount;
                case ResultAttribute.FormulaOfMz:
                    return ((ICpdDbSearchHitList)this).BestFormulaOfMz;
                case ResultAttribute.IonSpecies:
                    return ((ICpdDbSearchHitList)this).BestIonSpecies;
                case ResultAttribute.Mz:
                    return m_mz;
                case ResultAttribute.ID:
                    return m_id;
                case ResultAttribute.DatabaseName:
                    return m_databaseName;
                case ResultAttribute.DatabaseVersion:
                    return m_databaseVersion;
                case ResultAttribute.UniqueHitCount:
                    return m_uniqueHitCount;
                default:
                    return null;
            }
        }

        /// <summary>
        /// This property attempts to obtain a value string, sutiable for display,
        /// from this object identified by the given attribute.  The value string is 
        /// rounded based on the resolution of the underlying data or digits keyword.
        /// </summary>
        /// <param name="attribute">The attribute identifying the property to retrieve.</param>
        /// <returns>An object of the correct type for the requested attribute.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown when the attribute is not gettable.</exception>
        string IResultAttributes.ValueString(ResultAttribute attribute)
        {
            ResultAttributeInfo attrInfo =
                ValidateHasValue(attribute);

            DisplayPrecisionType pType;
            long pDigits;
            // This method will make the information available for this attribute current.
            PrecisionValues(attribute, out pType, out pDigits);

            object value = ((IResultAttributes)this).Value(attribute);

            string retval = String.Empty;

            if (attrInfo.Type == typeof(Double))
            {
                double doubleVal = Convert.ToDouble(value, CultureInfo.CurrentUICulture);
                retval = BaseUtilities.FormatDouble(doubleVal, pType, pDigits);
            }
            else if (attrInfo.Type == typeof(Int32))
            {
                // Counts the valid number of significant figures
                Int64 int64Val = Convert.ToInt64(value, CultureInfo.CurrentUICulture);
                retval = BaseUtilities.FormatLong(int64Val, pType, pDigits);
            }
            else if (attrInfo.Type == typeof(Int64))
            {
                // Counts the valid number of significant figures
                Int64 int64Val = Convert.ToInt64(value, CultureInfo.CurrentUICulture);
                retval = BaseUtilities.FormatLong(int64Val, pType, pDigits);
            }
            else if (attrInfo.Type == typeof(string))
            {
                retval = Convert.ToString(value, CultureInfo.CurrentUICulture);
            }
            else if (attrInfo.Type == typeof(DataUnit))
            {
                DataUnit dataUnit = (DataUnit)value;
                return BaseUtilities.GetEnumString(dataUnit, DataValueType.NoValue,
                                StringType.Display, StringCasing.Sentence, true);
            }
            else
            {
                retval = null;
            }

            return retval;
        }

        /// <summary>
        /// Gets a list containing all the attributes for which we
        /// currently have a value.
        /// </summary>
        List<ResultAttribute> IResultAttributes.ValuedAttributes
        {
            get
            {
                List<ResultAttribute> valuedAttributes = new List<ResultAttribute>();

                // Iterate over our HasValues dictionary
                foreach (KeyValuePair<ResultAttribute, bool>
                    attrPair in m_hasValues)
                {
                    // If there is a value for this attribute store it in the list.
                    if (attrPair.Value)
                    {
                        valuedAttributes.Add(attrPair.Key);
                    }
                }

                return valuedAttributes;
            }
        }
        #endregion

        #region Private Implementation

        /// <summary>
        /// Looks up the unit held for this DataValueType, returning DataUnit.NoUnit when the list
        /// has none for it, such as for NoValue attributes.
        /// </summary>
        DataUnit CurrentUnit(DataValueType dvType)
        {
            if (m_unitDict.ContainsKey(dvType))
            {
                return m_unitDict[dvType];
            }
            else
            {
                return DataUnit.NoUnit;
            }
        }

        /// <summary>
        /// Fails with ArgumentOutOfRangeException in two distinct cases: the attribute is not in
        /// the list-level table, or it is in the table but HasValue reports no value. On success it
        /// returns the attribute's definition so callers can branch on its Type.
        /// </summary>
        private ResultAttributeInfo ValidateHasValue(ResultAttribute attribute)
        {
            // If no information just throw exception
            if (!AttributesDictionary.ContainsKey(attribute))
            {
                throw new ArgumentOutOfRangeException("attribute", attribute,
                    "Not a supported attribute for CpdDbSearchHit");
            }

            bool hasValue = ((IResultAttributes)this).HasValue(attribute);
            if (!hasValue)
            {
                throw new ArgumentOutOfRangeException("attribute", attribute,
                    "Attribute does not have a value");
            }

            // Return the attribute info about this valid attribute
            return AttributesDictionary[attribute];
        }

        /// <summary>
        /// Precision comes from PrecisionLibrary for the attribute's DataValueType and current
        /// unit. Without a library entry the fallback is decimal digits, with 1 digit for float and
        /// double attributes and 0 for all others. For example, HitCount has no entry for NoValue
        /// and NoUnit, so it is formatted with 0 digits.
        /// </summary>
        private void PrecisionValues(ResultAttribute attribute, out DisplayPrecisionType pType,
            out long pDigits)
        {
            // Get DataValueType using this attribute
            DataValueType dvType = AttributeDataValueType(attribute);
            // Get DataUnit using this DataValueType - ? previous value assigned to method
            DataUnit dataUnit = CurrentUnit(dvType);

            IPrecisionInfo pInfo = PrecisionLibrary.GetPrecision(dvType, dataUnit);

            if (pInfo == null)
            {
                // We don't know anything about this data. Just choose
                // reasonable defaults.
                pDigits = 1;
                // Do not use 1 for all ints. ID and String values fail
                if (AttributesDictionary.ContainsKey(attribute))
                {
                    ResultAttributeInfo rai =
                        AttributesDictionary[attribute];

                    Type attrType = rai.Type;
                    if ((attrType != typeof(float)) && (attrType != typeof(double)))
                    {
                        pDigits = 0;
                    }
                }

                pType = DisplayPrecisionType.DecimalDigits;
            }
            else
            {
                pDigits = pInfo.Digits;
                pType = pInfo.PrecisionType;
            }
        }

        /// <summary>
        /// Attributes outside the list-level table map to DataValueType.NoValue, which then
        /// resolves to DataUnit.NoUnit in CurrentUnit.
        /// </summary>
        private DataValueType AttributeDataValueType(ResultAttribute attribute)
        {
            if (AttributesDictionary.ContainsKey(attribute))
            {
                return AttributesDictionary[attribute].DataValueType;
            }
            else
            {
                return DataValueType.NoValue;
            }
        }

        /// <summary>
        /// Writes a raw value without touching flags or change state; ConvertUnits handles those.
        /// The casts are unboxing casts, so the boxed value must be exactly int, double or string.
        /// The derived CompoundName, FormulaOfMz and IonSpecies fall to the default case and are
        /// ignored.
        /// </summary>
        private void SetValueForAttribute(object value, ResultAttribute attribute)
        {
            switch (attribute)
            {
                case ResultAttribute.CommonHitCount:
                    {
                        m_commonHitCount = (int)value;
                        break;
                    }
                case ResultAttribute.UniqueHitCount:
                    {
                        m_uniqueHitCount = (int)value;
                        break;
                    }
                case ResultAttribute.HitCount:
                    {
                        m_hitCount = (int)value;
                        break;
                    }
                case ResultAttribute.Mz:
                    {
                        m_mz = (double)value;
                        break;
                    }
                case ResultAttribute.ID:
                    {
                        m_id = (int)value;
                        break;
                    }
                case ResultAttribute.DatabaseName:
                    {
                        m_databaseName = (string)value;
                        break;
                    }
                case ResultAttribute.DatabaseVersion:
                    {
                        m_databaseVersion = (string)value;
                        break;
                    }
                default:
                    {
                    }
                    break;
            }
        }

        #endregion
        #region IAdjustDelayTime Members

        /// <summary>
        /// Equal delays return immediately. Otherwise the adjustment is forwarded to every item
        /// that implements IAdjustDelayTime; the list holds no delay-dependent value of its own.
        /// </summary>
        void IAdjustDelayTime.AdjustDelayTime(double oldDelay, double newDelay)
        {
            if (oldDelay == newDelay)
            {
                return;
            }

            foreach (ICpdDbSearchHit searchHitItem in this)
            {
                IAdjustDelayTime adjuster = searchHitItem as IAdjustDelayTime;
                if (adjuster != null)
                {
                    adjuster.AdjustDelayTime(oldDelay, newDelay);
                }
            }
        }

        #endregion

        #region Private Data Members

        /// <summary>
        /// Written into every stream and compared on read; a stream recording any other number is
        /// rejected.
        /// </summary>
        private readonly int m_version = 0;

        /// <summary>
        /// One flag per defined attribute, seeded by the constructor and restored by copy or
        /// deserialization. The getters index it directly, so every key must be present.
        /// </summary>
        private ResultAttributeBoolDictionary m_hasValues;

        /// <summary>
        /// Maps each DataValueType to the unit the list's values are held in. Units survive
        /// ClearAllValues and are changed only by ConvertUnits.
        /// </summary>
        private IUnitDictionary m_unitDict;

        private string m_databaseName;

        private string m_databaseVersion;

        private double m_mz;

        private int m_id;

        private int m_commonHitCount;

        private int m_hitCount;

        private int m_uniqueHitCount;

        /// <summary>
        /// Time of the last precision update that reported a change. DateTime.MinValue forces the
        /// next UpdatePrecision to compare against PrecisionLibrary's latest changes.
        /// </summary>
        private DateTime m_lastPrecisionUpdate;

        /// <summary>
        /// Written to and read from the stream, and set to null by both constructors shown; no
        /// member here assigns it otherwise.
        /// </summary>
        private ICpdDbSearchResults m_parentList;

        /// <summary>
        /// Last ID handed to an added item. It is serialized and copied so numbering continues, and
        /// it wraps back to 0 at Int32.MaxValue.
        /// </summary>
        private int m_lastID = 0;

        #endregion
    }
}
