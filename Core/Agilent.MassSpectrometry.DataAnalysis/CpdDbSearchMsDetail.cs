/*
 * Holds one m/z peak of a compound database search hit: observed and calculated m/z and height, an
 * integer ID, and values derived from them on demand (m/z difference, relative difference, percent
 * heights). Every stored value has a presence flag in m_hasValues; the typed getters throw when
 * their flag is false, and HasValue works out presence for the derived attributes from the stored
 * ones. The generic IResultAttributes path (Value, ValueString, RoundedValue) first checks the
 * attribute through ValidateHasValue and then reads the typed getters. The display units come from
 * m_unitDict and the precision from PrecisionLibrary. FillRows writes each attribute into the
 * DataSet columns that AddTables and AddColumns build from the same static attribute table, and
 * ISerializable saves only the values whose flags are set.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
   using System;
   using System.Globalization;
   using System.Collections.Generic;
   using System.Data;
   using System.Diagnostics.CodeAnalysis;
   using System.Runtime.Serialization;
   using System.Security.Permissions;

   /// <summary>The CpdDbSearchMsDetail class supports access to the attributes of
   /// a raw data peak.</summary>
   [Serializable]
   public class FormulaMsDetail : ConsistencyBase, ICpdDbSearchMsDetail, IFormulaMsDetail, ICalculatedMs, IFilteredCountsMsDetail, IConsistency,
      IChangeNotify, IConvertibleValueContainer, IResultAttributeDefinitions, ICloneable,
      IResultAttributes, ISerializable
   {
      /// <summary>Used to store the AttributeDefinitions for this results class.</summary>
      static private AttributeDefinitions	m_s_attrs = null;
      /// <summary>Used to return the ResultAttributeInfo dictionary for this
      /// results class.</summary>
      static private System.Collections.Generic.Dictionary<ResultAttribute, ResultAttributeInfo>
         m_s_AttributesDictionary
      {
         get
         {
            // Goes through the lazy initializer, so the static definitions are built on first use
            // by any instance or static DataSet helper.
            return InitializeAttributesHelper().Dictionary;
         }
      }
      /// <summary>Used to return the AttributeDefinitions for this
      /// results class.</summary>
      static private IResultAttributeDefinitions m_s_AttributesInterface
      {
         get
         {
            return InitializeAttributesHelper();
         }
      }
      /// <summary>Function to return the AttributeDefinitions for this
      /// results class.  Used because you can't have code blocks in properties.</summary>
      static private AttributeDefinitions InitializeAttributesHelper()
      {
	      // The definitions are built once and cached in the static field; every later call
	      // returns the same object.
	      if (m_s_attrs != null)
	      {
	         return m_s_attrs;
	      }

	      // Nine attributes are registered. Only HEIGHT, CALCULATEDHEIGHT, MZ, CALCULATEDMZ and ID
	      // have backing fields; the two percentages and the two differences are computed from
	      // those fields when asked for.
	      m_s_attrs = new AttributeDefinitions("CpdDbSearchMsDetail");
         m_s_attrs.Add(ResultAttribute.CALCULATEDHEIGHT,
               typeof(double), DataValueType.HEIGHTVALUE, false, false);
         m_s_attrs.Add(ResultAttribute.CALCULATEDHEIGHTPERCENT,
               typeof(double), DataValueType.PERCENTAGE, false, false);
         m_s_attrs.Add(ResultAttribute.CALCULATEDMZ,
               typeof(double), DataValueType.MZVALUE, false, false);
         m_s_attrs.Add(ResultAttribute.DIFFERENCE,
               typeof(double), DataValueType.MZDIFFERENCEVALUE, false, false);
         m_s_attrs.Add(ResultAttribute.RELATIVEDIFFERENCE,
               typeof(double), DataValueType.RELATIVEMZDIFFERENCEVALUE, false, false);
         m_s_attrs.Add(ResultAttribute.HEIGHT,
               typeof(double), DataValueType.HEIGHTVALUE, false, false);
         m_s_attrs.Add(ResultAttribute.HEIGHTPERCENT,
               typeof(double), DataValueType.PERCENTAGE, false, false);
         m_s_attrs.Add(ResultAttribute.MZ,
               typeof(double), DataValueType.MZVALUE, false, false);
         // ID is the only entry whose final flag is true; AddColumns and GetKeyColumn look for the
         // key attribute through IsAKey.
         m_s_attrs.Add(ResultAttribute.ID,
               typeof(int), DataValueType.UNDEFINED, false, true);
         return m_s_attrs;
      }

      private bool ValueExists(ResultAttribute attribute)
      {
         // Checks the key first, so an attribute with no entry counts as absent instead of
         // throwing KeyNotFoundException.
         return (m_hasValues.ContainsKey(attribute)
            && m_hasValues[attribute]);
      }

      // This is put in place to support serialization.
      void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
      {
         // The deserializing constructor reads these same prefixed keys, so a change to the prefix
         // or to a field name must be made in both places.
         string prefix = "CpdDbSearchMsDetail+";
         info.AddValue(prefix + "m_version", m_version);
         // The flags are written before the values because the reader needs them to know which
         // value keys are present.
         info.AddValue(prefix + "m_hasValues", m_hasValues);
         info.AddValue(prefix + "m_unitDict", m_unitDict);
         info.AddValue(prefix + "m_parentList", m_parentList);
         // A value is written only when its flag is set. The derived attributes are never written,
         // since they are recomputed from these fields.
         if (ValueExists(ResultAttribute.CALCULATEDHEIGHT))
         {
             info.AddValue(prefix + "m_calculatedHeight", m_calculatedHeight);
         }
         if (ValueExists(ResultAttribute.CALCULATEDMZ))
         {
             info.AddValue(prefix + "m_calculatedMz", m_calculatedMz);
         }
         if (ValueExists(ResultAttribute.HEIGHT))
         {
             info.AddValue(prefix + "m_height", m_height);
         }
         if (ValueExists(ResultAttribute.ID))
         {
             info.AddValue(prefix + "m_id", m_id);
         }
         if (ValueExists(ResultAttribute.MZ))
         {
             info.AddValue(prefix + "m_mz", m_mz);
         }
       }

      // This constructor is put in place to support serialization.
      protected FormulaMsDetail(SerializationInfo info, StreamingContext context)
      {
         string prefix = "CpdDbSearchMsDetail+";
         try
         {
            // Only version 0 is accepted; any other number raises SerializationException before
            // any field is read.
            int ver = info.GetInt32(prefix + "m_version");
            if (ver != 0)
            {
               throw new SerializationException(
                  "Unrecognized m_version for CpdDbSearchMsDetail deserialization: " +
                  ver.ToString(CultureInfo.CurrentUICulture));
            }

            // The flags must be restored first: the ValueExists calls below read m_hasValues to
            // decide which value keys to fetch, and fetching a key that was never written would
            // throw.
            m_hasValues = (ResultAttributeBoolDictionary)info.GetValue(
               prefix + "m_hasValues", typeof(ResultAttributeBoolDictionary));
            m_unitDict = (IUnitDictionary)info.GetValue(prefix + "m_unitDict",
                                                        typeof(IUnitDictionary));
            m_parentList = (ICpdDbSearchHit)info.GetValue(prefix + "m_parentList",
                                                             typeof(ICpdDbSearchHit));
            if (ValueExists(ResultAttribute.CALCULATEDHEIGHT))
            {
               m_calculatedHeight = info.GetDouble(prefix + "m_calculatedHeight");
            }
            if (ValueExists(ResultAttribute.CALCULATEDMZ))
            {
               m_calculatedMz = info.GetDouble(prefix + "m_calculatedMz");
            }
            if (ValueExists(ResultAttribute.HEIGHT))
            {
               m_height = info.GetDouble(prefix + "m_height");
            }
            if (ValueExists(ResultAttribute.ID))
            {
               m_id = info.GetInt32(prefix + "m_id");
            }
            if (ValueExists(ResultAttribute.MZ))
            {
               m_mz = info.GetDouble(prefix + "m_mz");
            }

            // Resetting the timestamp makes the next UpdatePrecision compare against every
            // precision change the library has recorded.
            m_lastPrecisionUpdate = DateTime.MinValue;
         }
         catch
         {
            /*
             * We don't know what exceptions may be thrown here, so just re-throw.
            */
            throw;
         }
      }

      /// <summary>The constructor for the CpdDbSearchMsDetail class.</summary>
      public FormulaMsDetail()
      {
         /*
          * Initialize booleans
         */
         m_hasValues = new ResultAttributeBoolDictionary();
         // Iterate over the supported attributes and add them to m_hasValues
         foreach (var item in m_s_AttributesDictionary)
         {
            // Every defined attribute gets a false flag, so the typed getters can index
            // m_hasValues directly without a missing-key exception.
            m_hasValues.Add(item.Key, false);
         }

         /*
          * Initialize unit dictionary
         */
         m_unitDict = new UnitDictionary();
         // Default units: m/z in AMU, differences in milli-AMU (which matches the ×1000 in
         // Difference), relative differences in parts per million (the 1e6 factor in
         // RelativeDifference), percentages as percent, and heights as absolute counts.
         m_unitDict.Add(DataValueType.MZVALUE, DataUnit.AMU);
         m_unitDict.Add(DataValueType.MZDIFFERENCEVALUE, DataUnit.MILLIAMU);
         m_unitDict.Add(DataValueType.RELATIVEMZDIFFERENCEVALUE,
                        DataUnit.PERMILLION);
         m_unitDict.Add(DataValueType.PERCENTAGE, DataUnit.PERCENTAGE);
         m_unitDict.Add(DataValueType.HEIGHTVALUE, DataUnit.ABSOLUTE);

         /*
          * Initialize ConvertibleValueContainer-derived members.
         */
         m_lastPrecisionUpdate = DateTime.MinValue;

         /*
          * Initialize ConsistencyBase-derived members.
         */
         m_parentList = null;
         // A new instance starts out flagged as changed.
         MarkAsChanged();
      }

      /// <summary>The CpdDbSearchMsDetail class copy constructor.</summary>
      /// <param name="source">The source CpdDbSearchMsDetail instance to copy.</param>
      public FormulaMsDetail(FormulaMsDetail source)
      {

         // With a null source the constructor returns at once, so every field, including both
         // dictionaries, stays at its default.
         if (source == null)
         {
            return;
         }

         /*
          * Deep-copy the booleans
         */
         m_hasValues = new ResultAttributeBoolDictionary();
         // The flag and unit dictionaries are rebuilt entry by entry so the copy never shares them
         // with the source; changing units or clearing values on one does not affect the other.
         foreach (KeyValuePair<ResultAttribute, bool> item in source.m_hasValues)
         {
            m_hasValues.Add(item.Key, item.Value);
         }

         /*
          * Deep-copy the unit dictionary
         */
         m_unitDict = new UnitDictionary();
         foreach (KeyValuePair<DataValueType, DataUnit> item in source.m_unitDict)
         {
            m_unitDict.Add(item.Key, item.Value);
         }

         /*
          * Shallow-copy members
         */
         m_calculatedHeight = source.m_calculatedHeight;
         m_calculatedMz = source.m_calculatedMz;
         m_id = source.m_id;
         m_height = source.m_height;
         m_mz = source.m_mz;

         /*
          * Initialize ConvertibleValueContainer-derived members.
         */
         m_lastPrecisionUpdate = DateTime.MinValue;

         /*
          * Initialize ConsistencyBase-derived members.
         */
         m_parentList = null;
         // The clone is detached from any parent hit, so the percent attributes report no value
         // until ParentList is set. It is marked as changed only when the source was.
         if (((IConsistency)source).HasChanged)
         {
            MarkAsChanged();
         }
     }

      /// <summary>Set the parent list that contains this detail</summary>
      public ICpdDbSearchHit ParentList
      {
         // Write-only. The percent attributes need a parent, and the percent getters also need
         // that parent to be a CpdDbSearchHit, because they divide by its maximum heights.
         set { m_parentList = value; }
      }

      /// <summary>Table name for this nested structure.</summary>
      public static readonly string NestedTableName = string.Empty;

      /// <summary>add the tables for this nested class to the DataSet</summary>
      /// <param name="ds">dataset to add the tables to</param>
      /// <param name="tableName">Name of table to use.</param>
      /// <param name="foreignKeys">list of names of columns for foreign keys</param>
      /// <returns>list of DataColumns to receive this structure data</returns>
      internal static List<DataColumn> AddTables(DataSet ds, string tableName,
                                                 List<string> foreignKeys)
      {
         // Builds the table this class writes rows into, or finds it if it already exists, and
         // returns the foreign-key columns without the key column. Example: with foreignKeys
         // ["P0_ID"] and a new table, the table gets an int P0_ID column plus one column per
         // attribute, its primary key becomes {P0_ID, ID}, and the list returned is [P0_ID].
         List<string> foreignKeysLocal =
            new List<string>(foreignKeys);
         DataColumn keyColumn = null;
         List<DataColumn> columnList = new List<DataColumn>();

         // When the table name is empty, no table is touched and an empty list is returned.
         if (tableName != string.Empty)
         {
            DataTable dt = null;

            // An existing table is reused as it is: its foreign-key columns are looked up by name,
            // and its primary key is not reset.
            if (ds.Tables.Contains(tableName))
            {
               DataTable existingTable = ds.Tables[tableName];

               foreach (string keyName in foreignKeys)
               {
                  DataColumn foreignKeyColumn = existingTable.Columns[keyName];
                  columnList.Add(foreignKeyColumn);
               }
               keyColumn = GetKeyColumn(existingTable);
             }
             else
             {
                 // The table locale follows the current UI culture, the same culture FillRows and
                 // the formatting calls use.
                 dt = new DataTable(tableName);
                 dt.Locale = CultureInfo.CurrentUICulture;
                 ds.Tables.Add(dt);

                foreach (string keyName in foreignKeys)
                {
                    DataColumn dc = new DataColumn(keyName, typeof(int));
                    dc.AllowDBNull = false;
                    dt.Columns.Add(dc);
                    columnList.Add(dc);
                }
                keyColumn = AddColumns(dt);
             }

             // The key column is appended only for now, so it can take part in the primary key
             // below.
             if (keyColumn != null)
             {
                columnList.Add(keyColumn);
             }

              // dt is non-null only on the new-table path, so only a newly created table gets its
              // primary key set.
              if ((dt != null) && (columnList.Count > 0))
             {
                 DataColumn[] cols = new DataColumn[columnList.Count];
                 columnList.CopyTo(cols);
                dt.PrimaryKey = cols;
             }

             foreignKeysLocal.Add(
                String.Format(CultureInfo.CurrentUICulture,
                              "P{0}_ID", foreignKeys.Count));
         }

          // The key column is removed again, so the caller receives only the foreign-key columns.
          if ((columnList.Count > 0) && (keyColumn != null))
          {
             columnList.Remove(keyColumn);
          }
          return columnList;
      }

      [SuppressMessage("Microsoft.FxCop.CodeQuality.Analyzers", 
          "CA1502: Avoid excessive complexity", Justification = ""),
       SuppressMessage("Microsoft.FxCop.Analyzers", 
          "CA1502: Avoid excessive complexity", Justification = "reviewed")]
      static DataColumn AddColumns(DataTable dt)
      {
         // Adds one column per attribute, named by the attribute's ToString, and returns the key
         // column. With a null table nothing is added, but the key column object is still built
         // and returned.
         DataColumn rval = null;
         foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> item in m_s_AttributesDictionary)
         {
            ResultAttribute ra = item.Key;
            ResultAttributeInfo rai = item.Value;

            //
            // Note that in the second 'if' expression, the type 'long' gets changed
            // to 'int' since that's the way the query and table data was described.
            //
            Type t = rai.Type;
            // Types a DataColumn here should hold are limited to int, long, double and bool; any
            // other attribute type is stored as its string form, which FillRows fills from
            // ValueString.
            if ((t != typeof(int)) && (t != typeof(long)) &&
                (t != typeof(double)) && (t != typeof(bool)))
            {
               t = typeof(string);
            }
            // A long key column is narrowed to int, so it matches the int foreign-key columns that
            // AddTables creates.
            if (rai.IsAKey && (t == typeof(long)))
            {
               t = typeof(int);
            }
            DataColumn dc = new DataColumn(ra.ToString(), t);
            dc.AllowDBNull = true;
            // Value columns allow DBNull because FillRows leaves unset attributes empty; the key
            // column does not allow it. If several attributes were keys, the last one would be
            // returned.
            if (rai.IsAKey)
            {
               dc.AllowDBNull = false;
               rval = dc;
            }
            if (dt != null)
            {
               dt.Columns.Add(dc);
            }
         }
         return rval;
      }

      /// <summary>
      /// Finds the key attribute's column by name in an existing table; it returns null when the
      /// table is null or no attribute is flagged as a key.
      /// </summary>
      static DataColumn GetKeyColumn(DataTable dt)
      {
         DataColumn rval = null;
         foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> item
                  in m_s_AttributesDictionary)
         {
            ResultAttribute ra = item.Key;
            ResultAttributeInfo rai = item.Value;

            if ((dt != null) && (rai.IsAKey))
            {
               rval = dt.Columns[ra.ToString()];
            }
         }
         return rval;
      }

      /// <summary>
      /// Adds one row to a table that AddTables built, using the same foreign-key names and their
      /// values in matching order. The foreign-key values are copied positionally, so
      /// foreignKeyValues must have at least as many entries as foreignKeys.
      /// </summary>
      internal void FillRows(DataSet ds, string tableName, List<string> foreignKeys,
                             List<int> foreignKeyValues)
      {
         int chromPeakID = 0;
         DataTable dt = null;
         List<string> foreignKeysLocal = new List<string>(foreignKeys);
         List<int> foreignKeyValuesLocal = new List<int>(foreignKeyValues);

         if (tableName != string.Empty)
         {
             dt = ds.Tables[tableName];

            DataRow dr = dt.NewRow();
            for (int i = 0; i < foreignKeys.Count; ++i)
            {
               dr[foreignKeys[i]] = foreignKeyValues[i];
            }

            List<ResultAttribute> l_attributes =
               ((IResultAttributeDefinitions)this).SupportedAttributes;
            IResultAttributes ra = (IResultAttributes)this;
            // ID must be set, because Value goes through ValidateHasValue and throws
            // ArgumentOutOfRangeException for an ID without a value.
            chromPeakID = (int)ra.Value(ResultAttribute.ID);

            foreach (ResultAttribute ral in l_attributes)
            {
               String columnName = ral.ToString();
               // The column's type decides the form: string columns get the formatted text, and
               // the others get the value rounded to display precision. Attributes without a value
               // stay DBNull.
               Type t = dt.Columns[columnName].DataType;
               if (ra.HasValue(ral))
               {
                  if (t == typeof(String))
                  {
                     dr[columnName] = ra.ValueString(ral);
                  }
                  else
                  {
                     dr[columnName] = ra.RoundedValue(ral);
                  }
               }
            }

            dt.Rows.Add(dr);

            foreignKeysLocal.Add(String.Format(CultureInfo.CurrentUICulture,
                                               "P{0}_ID", foreignKeys.Count));
            foreignKeyValuesLocal.Add(chromPeakID);
         }
      }

      /// <summary>
      /// The stored height getters and setters share one pattern: the getter throws unless the flag
      /// is set, and the setter stores the value, raises the flag and marks the object changed.
      /// </summary>
      double ICpdDbSearchMsDetail.CalculatedHeight
      {
         get
         {
            if (!m_hasValues[ResultAttribute.CALCULATEDHEIGHT])
            {
               throw new InvalidOperationException(Resources
                  .Cannot_Return_Value_For_CalculatedHeight);
            }
            return m_calculatedHeight;
         }
         set
         {
            m_calculatedHeight = value;
            m_hasValues[ResultAttribute.CALCULATEDHEIGHT] = true;
            MarkAsChanged();
         }
      }

      double ICpdDbSearchMsDetail.CalculatedHeightPercent
      {
         get
         {
            // Only a CpdDbSearchHit parent carries the maximum height used as the 100 percent reference;
            // any other parent type makes this getter throw.
            CpdDbSearchHit f = m_parentList as CpdDbSearchHit;

            // Both checks are needed. HasValue only checks for a non-null parent and a calculated
            // height, while the cast above also needs the parent to be a CpdDbSearchHit.
            if (f == null
                || !((IResultAttributes)this).HasValue(
                   ResultAttribute.CALCULATEDHEIGHTPERCENT))
                {
               throw new InvalidOperationException(
                  "Cannot return a value for CalculatedHeightPercent; no value exists.");
            }
            // Example: a calculated height of 2500 and a parent MaxCalculatedHeight of 10000 give
            // 100 × 2500 / 10000 = 25.
            return 100.0 * m_calculatedHeight / f.MaxCalculatedHeight;
         }
      }

      double ICpdDbSearchMsDetail.CalculatedMz
      {
         get
         {
            if (!m_hasValues[ResultAttribute.CALCULATEDMZ])
            {
               throw new InvalidOperationException(Resources
                  .Cannot_Return_Value_For_CalculatedMz);
            }
            return m_calculatedMz;
         }
         set
         {
            m_calculatedMz = value;
            m_hasValues[ResultAttribute.CALCULATEDMZ] = true;
            MarkAsChanged();
         }
      }

      /// <summary>
      /// Computed, not stored, and has no setter. HasValue reports it only when both m/z values are
      /// set and they differ by no more than 1.0.
      /// </summary>
      double ICpdDbSearchMsDetail.Difference
      {
         get
         {
            if (!((IResultAttributes)this).HasValue(ResultAttribute.DIFFERENCE))
            {
               throw new InvalidOperationException("Cannot return a value for Difference; " +
                  "Observed and Calculated m/z values have not both been set.");
            }
            // The sign is calculated minus observed, and the factor of 1000 turns AMU into
            // milli-AMU. Example: 500.2510 − 500.2500 = 0.0010 AMU, returned as 1.0.
            double diff = m_calculatedMz - m_mz;
            return diff * 1000;
         }
      }

      double ICpdDbSearchMsDetail.Height
      {
         get
         {
            if (!m_hasValues[ResultAttribute.HEIGHT])
            {
               throw new InvalidOperationException(Resources
                  .Cannot_Return_Value_For_Height);
            }
            return m_height;
         }
         set
         {
            m_height = value;
            m_hasValues[ResultAttribute.HEIGHT] = true;
            MarkAsChanged();
         }
      }

      /// <summary>
      /// Observed-height counterpart of CalculatedHeightPercent: it needs a CpdDbSearchHit parent
      /// and divides by that parent's MaxObservedHeight.
      /// </summary>
      double ICpdDbSearchMsDetail.HeightPercent
      {
         get
         {
            CpdDbSearchHit f = m_parentList as CpdDbSearchHit;

            if (f == null || !((IResultAttributes)this).HasValue(
                 ResultAttribute.HEIGHTPERCENT))
            {
               throw new InvalidOperationException(Resources
                  .Cannot_Return_Value_For_HeightPercent);
            }
            // Example: a height of 300 against a MaxObservedHeight of 1200 gives 25.
            return 100.0 * m_height / f.MaxObservedHeight;
         }
      }

      /// <summary>
      /// ID is the key column value written by FillRows, and that method requires it to be set.
      /// </summary>
      int ICpdDbSearchMsDetail.ID
      {
         get
         {
            if (!m_hasValues[ResultAttribute.ID])
            {
               throw new InvalidOperationException("Cannot return a value for ID; " +
                  "no value has been set");
            }
            return m_id;
         }
         set
         {
            m_id = value;
            m_hasValues[ResultAttribute.ID] = true;
            MarkAsChanged();
         }
      }

      double ICpdDbSearchMsDetail.Mz
      {
         get
         {
            if (!m_hasValues[ResultAttribute.MZ])
            {
               throw new InvalidOperationException(Resources
                  .Cannot_Return_Value_For_Mz);
            }
            return m_mz;
         }
         set
         {
            m_mz = value;
            m_hasValues[ResultAttribute.MZ] = true;
            MarkAsChanged();
         }
      }

      /// <summary>
      /// Shares its presence rule with Difference: both m/z values must be set and lie within 1.0
      /// of each other.
      /// </summary>
      double ICpdDbSearchMsDetail.RelativeDifference
      {
         get
         {
            if (!((IResultAttributes)this).HasValue(
                  ResultAttribute.RELATIVEDIFFERENCE))
            {
               throw new InvalidOperationException("Cannot return a value for RelativeDifference; " +
                  "Observed and Calculated m/z values have not both been set.");
            }
            double diff = m_calculatedMz - m_mz;
            // Parts per million relative to the observed m/z. Example: a difference of 0.0010 over
            // an m/z of 500.25 gives 1e6 × 0.0010 / 500.25 ≈ 2.0.
            return 1.0e6 * diff / m_mz;
         }
      }

      /// <summary>
      /// These other-interface views forward to the typed getters, so they throw the same
      /// InvalidOperationException when no value is set.
      /// </summary>
      double ICalculatedMs.CalculatedMz
      {
         get { return ((ICpdDbSearchMsDetail)this).CalculatedMz; }
      }

      double ICalculatedMs.CalculatedHeight
      {
         get { return ((ICpdDbSearchMsDetail)this).CalculatedHeight; }
      }

      double IFilteredCountsMsDetail.Mz
      {
         get { return ((ICpdDbSearchMsDetail)this).Mz; }
      }

      /// <summary>
      /// Both Clone methods use the copy constructor: the clone gets its own dictionaries, carries
      /// over the changed state, and has no parent.
      /// </summary>
      ICpdDbSearchMsDetail ICpdDbSearchMsDetail.Clone()
      {
         return (new FormulaMsDetail(this));
      }

      IResultAttributeDefinitions ICpdDbSearchMsDetail.ListAttributeDefinitions
      {
         get
         {
            return this;
         }
      }

      /// <summary>
      /// Returns only the data value type and its current unit, with no precision set; the
      /// IResultAttributes version also fills in the precision. A type that has no unit entry
      /// yields null.
      /// </summary>
      IUnitsAndPrecision ICpdDbSearchMsDetail.UnitsAndPrecision(DataValueType dvType)
      {
         if (!m_unitDict.ContainsKey(dvType))
         {
            return null;
         }
         return
            new DvTypeAndUnits(dvType, m_unitDict[dvType]);
      }

      bool IConvertibleValueContainer.UpdatePrecision()
      {
         bool rval = false;

         // If our last update time is older than the
         //    global time, then we may need to do

         int cmp = DateTime.Compare(m_lastPrecisionUpdate,
                                    PrecisionLibrary.LastChangeOfAny);
         // The per-attribute check runs only when some precision in the library changed after this
         // object's last update.
         if (cmp < 0)
         {
            DateTime dt = m_lastPrecisionUpdate;

            // iterate over our supported attributes, and if need be
            // update them

            List<ResultAttribute> l_attrs =
                 ((IResultAttributeDefinitions)this).SupportedAttributes;
            // The old timestamp is kept in dt, so each attribute's current type and unit pair is
            // compared with the same reference time.
            foreach (ResultAttribute ra in l_attrs)
            {
               DataValueType dvType = AttributeDataValueType(ra);
               DataUnit du = CurrentUnit(dvType);
               // The first pair whose precision changed after dt is enough: the object is marked
               // changed and the loop stops.
               cmp = DateTime.Compare(dt, PrecisionLibrary.LastChange(dvType, du));
               if (cmp < 0)
               {
                  rval = true;
                  MarkAsChanged();
                  break;
               }
            }
         }

         // The timestamp moves forward only when a change was found; otherwise the next call
         // repeats the comparison.
         if (rval)
         {
            m_lastPrecisionUpdate = DateTime.Now;
         }

         return rval;
      }

      /// <summary>
      /// Walks the unit dictionary and, for each data value type that qualifies, converts the
      /// stored values of every attribute of that type from the old unit to the new one, then
      /// records the new unit. Returns true when any unit entry was replaced.
      /// </summary>
      bool IConvertibleValueContainer.ConvertUnits(IPSetUnits units,
                                                   IUnitsConverter converter)
      {
         bool changed = false;

         foreach (KeyValuePair<DataValueType, DataUnit> item in m_unitDict)
         {

            DataValueType dvType = item.Key;
            DataUnit oldUnit = item.Value;

            // From the unit dictionary, pick out the time and height values
            //
            // Even if the unit dictionary contains an entry for HEIGHTVALUE, it isn't used.
            //

            if ((dvType != DataValueType.TIMEVALUE)
                 && (dvType != DataValueType.HEIGHTVALUE))
            {
               // Only TIMEVALUE and HEIGHTVALUE pass this filter, and HEIGHTVALUE is dropped next,
               // so only a TIMEVALUE entry reaches the conversion.
               continue;
            }

            if (dvType == DataValueType.HEIGHTVALUE) continue;

            // Next, get the new units for this DataValueType

            DataUnit newUnit = units.GetUnits(dvType);

            // Nothing is done when either unit is undefined or when the units already match.
            if ((oldUnit == DataUnit.UNDEF) || (newUnit == DataUnit.UNDEF)) continue;
            if (newUnit == oldUnit) continue;

            // Using our attributes dictionary, find the attributes that
            // correspond to this compound and convert them

            Boolean attributesConvertedOK = false;
            foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo>
                     attributeEntry in m_s_AttributesDictionary)
            {
               ResultAttribute a = attributeEntry.Key;
               ResultAttributeInfo ai = attributeEntry.Value;
               // Attributes are matched to the unit entry by their data value type. Those with no
               // value are skipped, but the unit entry is still updated below.
               if (ai.DataValueType != dvType) continue;
               bool hasValue = m_hasValues[a];
               if (hasValue && (newUnit != oldUnit) && (dvType != DataValueType.HEIGHTVALUE))
               {
                  //
                  // Set the variable that says the attributes converted ok.
                  //

                  attributesConvertedOK = true;

                  // The current value is read through Value, so the attribute must pass
                  // ValidateHasValue; the flag check above makes sure it does.
                  object value = ((IResultAttributes)this).Value(a);
                  object convertedValue = value;

                  // And convert the value.
                  if (ai.Type == typeof(double))
                  {
                     double db1 = (double)value;
                     double db2 = converter.Convert(oldUnit, newUnit, db1);
                     convertedValue = db2;
                  }
                  else if (ai.Type == typeof(int))
                  {
                     // Integer attributes are widened to Int64 and converted with the converter's
                     // long overload.
                     Int64 il1 =
                        Convert.ToInt64(value, CultureInfo.CurrentUICulture);
                     Int64 il2 = converter.Convert(oldUnit, newUnit, il1);
                     convertedValue = il2;
                  }

                  // And store the converted value in its attribute.
                  SetValueForAttribute(convertedValue, a);
               }
            }

            // If the attributes converted ok, or the old and new units are different,
            // update the unit dictionary.

            if (attributesConvertedOK || (oldUnit != newUnit))
            {
               // The new unit is recorded even when no attribute had a value to convert, so later
               // reads and display use it.
               m_unitDict[dvType] = newUnit;
               changed = true;
               MarkAsChanged();
            }
         }
         return changed;
      }

      object ICloneable.Clone()
      {
         return (new FormulaMsDetail(this));
      }
		
      /// <summary>
      /// The IResultAttributeDefinitions members all forward to the shared static definitions, so
      /// every instance gives the same answers and the first call builds the table.
      /// </summary>
      string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
      {
         return m_s_AttributesInterface.AbbreviatedName(attribute);
      }

      ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(
                      string name)
      {
         return m_s_AttributesInterface.AttributeFromDisplayName(name);
      }

      ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(
                      string name)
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

	   IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
      {
         get
         {
            return m_s_AttributesInterface.NextLevel;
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

      string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute,
                                                          StringType stringType)
      {
         return m_s_AttributesInterface.ResourceAssembly(attribute, stringType);
      }

      void IResultAttributes.ClearAllValues()
      {
         // The flags are copied into a list first, because writing to a dictionary while
         // enumerating it throws InvalidOperationException.
         foreach (KeyValuePair<ResultAttribute, bool> item in
            new List<KeyValuePair<ResultAttribute, bool>>(m_hasValues))
         {
            switch (item.Key)
            {
               // The difference flags are left as they are. Their HasValue answer comes from the
               // MZ and CALCULATEDMZ flags, which are cleared here anyway.
               case ResultAttribute.DIFFERENCE:
               case ResultAttribute.RELATIVEDIFFERENCE:
                  // can't check for have-ness, but also can't clear it
                  break;
               default:
                  m_hasValues[item.Key] = false;
                  break;
            }
         }
      }

      /// <summary>
      /// Attributes with no flag entry are ignored, and clearing a difference attribute does
      /// nothing; clear MZ or CALCULATEDMZ to make it report no value. The changed state is not
      /// touched.
      /// </summary>
      void IResultAttributes.ClearValues(ResultAttribute attribute)
      {
         if (m_hasValues.ContainsKey(attribute))
         {
            switch (attribute)
            {
               case ResultAttribute.DIFFERENCE:
               case ResultAttribute.RELATIVEDIFFERENCE:
                  // can't check for have-ness, so just eat it
                  break;
               default:
                  m_hasValues[attribute] = false;
                  break;
            }
         }
      }

	  bool IResultAttributes.HasValue(ResultAttribute attribute)
      {
         if ((attribute == ResultAttribute.DIFFERENCE) ||
             (attribute == ResultAttribute.RELATIVEDIFFERENCE))
         {
             // A difference exists only when both m/z values are set.
             bool retVal = m_hasValues[ResultAttribute.CALCULATEDMZ] &&
                          m_hasValues[ResultAttribute.MZ];
             // Pairs more than 1.0 apart count as having no difference. Example: 501.3 and 500.2
             // differ by 1.1, so this returns false and Value throws for DIFFERENCE.
             if (retVal && (Math.Abs(m_calculatedMz - m_mz) > 1.0)) retVal = false;
             return retVal;
         }
         else if (attribute == ResultAttribute.HEIGHTPERCENT)
         {
            // The percent heights need a parent list and the matching raw height; the parent must
            // also be a CpdDbSearchHit, which the getters check separately before dividing.
            return ((m_parentList != null)
                     && m_hasValues[ResultAttribute.HEIGHT]);
         }    
         else if (attribute == ResultAttribute.CALCULATEDHEIGHTPERCENT)
         { 
             return ((m_parentList != null)
                     && m_hasValues[ResultAttribute.CALCULATEDHEIGHT]);
         }
         else
         {
            // Stored attributes report their own flag. An unknown attribute returns false instead
            // of throwing.
            return (m_hasValues.ContainsKey(attribute)
                     && m_hasValues[attribute]);
         }
      }

      /// <summary>
      /// Gives the value as it would be displayed: numbers are formatted by ValueString and then
      /// parsed back to their type, so the result carries the display precision instead of full
      /// precision.
      /// </summary>
      object IResultAttributes.RoundedValue(ResultAttribute attribute)
      {
         ResultAttributeInfo pai = ValidateHasValue(attribute);

         // Booleans, strings and units have no rounding, so they are returned as they are.
         if (pai.Type == typeof(Boolean) ||
             pai.Type == typeof(string) ||
             pai.Type == typeof(DataUnit))
         {
            return ((IResultAttributes)this).Value(attribute);
         }

         // The text is parsed with the same current UI culture it was formatted in, so the decimal
         // separator matches.
         string valueString = ((IResultAttributes)this).ValueString(attribute);
         object rval = null;

         if (pai.Type == typeof(double))
         {
            double cvt = Convert.ToDouble(valueString, CultureInfo.CurrentUICulture);
            rval = cvt;
         }
         else if (pai.Type == typeof(long))
         {
            long cvt = Convert.ToInt64(valueString, CultureInfo.CurrentUICulture);
            rval = cvt;
         }
         else if (pai.Type == typeof(int))
         {
            int cvt = Convert.ToInt32(valueString, CultureInfo.CurrentUICulture);
            rval = cvt;
         }
         else if (pai.Type == typeof(short))
         {
            int cvt = Convert.ToInt16(valueString, CultureInfo.CurrentUICulture);
            rval = cvt;
         }
         else
         {
            rval = null;
         }
         return rval;
      }

      /// <summary>
      /// Like the other UnitsAndPrecision, it returns null for a type with no unit entry. The
      /// precision comes from PrecisionLibrary for the type and unit pair.
      /// </summary>
      IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
      {
         if (!m_unitDict.ContainsKey(dvType))
         {
            return null;
         }
         IUnitsAndPrecision rval
            = new UnitsAndPrecision(dvType, m_unitDict[dvType]);

         // get the precision information

         IPrecisionInfo pInfo =
            PrecisionLibrary.GetPrecision(dvType, rval.DataUnit);
         // When no precision is registered, the fallback is one significant figure.
         if (pInfo == null)
         {
            rval.PrecisionDigits = 1;
            rval.PrecisionType = DisplayPrecisionType.SIGFIGS;
         }
         else
         {
            rval.PrecisionDigits = pInfo.Digits;
            rval.PrecisionType = pInfo.PrecisionType;
         }

         return rval;
      }

      object IResultAttributes.Value(ResultAttribute attribute)
      {
         // Validation runs first, so every case below has a value. The four derived attributes are
         // computed by the typed getters. The percent cases can still throw
         // InvalidOperationException when the parent is not a CpdDbSearchHit.
         ValidateHasValue(attribute);
         switch (attribute)
         {
            case ResultAttribute.HEIGHT: return m_height;
            case ResultAttribute.HEIGHTPERCENT:
               return ((ICpdDbSearchMsDetail)this).HeightPercent;
            case ResultAttribute.CALCULATEDHEIGHT: return m_calculatedHeight;
            case ResultAttribute.CALCULATEDHEIGHTPERCENT:
               return ((ICpdDbSearchMsDetail)this).CalculatedHeightPercent;
            case ResultAttribute.MZ: return m_mz;
            case ResultAttribute.CALCULATEDMZ: return m_calculatedMz;
            case ResultAttribute.DIFFERENCE: 
               return ((ICpdDbSearchMsDetail)this).Difference;
            case ResultAttribute.RELATIVEDIFFERENCE:
               return ((ICpdDbSearchMsDetail)this).RelativeDifference;
            case ResultAttribute.ID: return m_id;
         }

         return null;
      }

      string IResultAttributes.ValueString(ResultAttribute attribute)
      {
         ResultAttributeInfo pai = ValidateHasValue(attribute);

         DisplayPrecisionType pType;
         long pDigits;
         // The precision is looked up for the attribute's data value type in its current unit, so
         // a change of unit can change the digits shown.
         PrecisionValues(attribute, out pType, out pDigits);

         object value = ((IResultAttributes)this).Value(attribute);
         string rval = string.Empty;

         if (pai.Type == typeof(double))
         {
            double db = Convert.ToDouble(value, CultureInfo.CurrentUICulture);
            rval =
               BaseUtilities.FormatDouble(db, pType, pDigits);
         }
         else if (pai.Type == typeof(int))
         {
            // int values are widened to Int64 so the long formatter can handle them; ID goes
            // through this branch.
            Int64 db = Convert.ToInt32(value, CultureInfo.CurrentUICulture);
            rval =
               BaseUtilities.FormatLong(db, pType, pDigits);
         }
         else if (pai.Type == typeof(long))
         {
            Int64 db = Convert.ToInt64(value, CultureInfo.CurrentUICulture);
            rval =
               BaseUtilities.FormatLong(db, pType, pDigits);
         }
         else if (pai.Type == typeof(string))
         {
            rval = Convert.ToString(value, CultureInfo.CurrentUICulture);
         }
         else if (pai.Type == typeof(DataUnit))
         {
            // Unit values return at once as their enum display string, without using the
            // precision.
            DataUnit du = (DataUnit)value;
            return BaseUtilities.GetEnumString(du, DataValueType.UNDEFINED,
                                               StringType.CONSOLE,
                                               StringCasing.ORIGINAL, true);
         }
         else
         {
            rval = null;
         }
         return rval;
      }

      /// <summary>
      /// Only the stored flags are consulted, unlike HasValue, so the derived attributes appear
      /// only when their own flag is true.
      /// </summary>
      List<ResultAttribute> IResultAttributes.ValuedAttributes
      {
         get
         {
            List<ResultAttribute> l_attr = new List<ResultAttribute>();
            foreach (KeyValuePair<ResultAttribute, bool> item in m_hasValues)
            {
               if (item.Value)
               {
                  l_attr.Add(item.Key);
               }
            }
            return l_attr;
         }
      }

      /// <summary>
      /// A type with no unit entry maps to UNDEFINED, which the precision lookups then receive.
      /// </summary>
      private DataUnit CurrentUnit(DataValueType dvType)
      {
         if (m_unitDict.ContainsKey(dvType))
         {
            return m_unitDict[dvType];
         }
         return DataUnit.UNDEFINED;
      }

      /// <summary>
      /// Throws ArgumentOutOfRangeException in two cases: the attribute is not defined for this
      /// class, or it has no value under HasValue's rules, including the derived ones. Otherwise it
      /// returns the attribute's definition for the caller to read its type.
      /// </summary>
      private ResultAttributeInfo ValidateHasValue(ResultAttribute attribute)
      {
         if (!m_s_AttributesDictionary.ContainsKey(attribute))
         {
            throw new ArgumentOutOfRangeException(
               "attribute", attribute,
               "Not a supported attribute for the CpdDbSearchMsDetail class");
         }
         bool has = ((IResultAttributes)this).HasValue(attribute);
         if (!has)
         {
            throw new ArgumentOutOfRangeException(
               "attribute", attribute,
               "Attribute does not have a value");
         }

         return m_s_AttributesDictionary[attribute];
      }

      private void PrecisionValues(ResultAttribute attribute,
                                   out DisplayPrecisionType pType, out long pDigits)
      {
         DataValueType dvType = AttributeDataValueType(attribute);
         DataUnit du = CurrentUnit(dvType);
         IPrecisionInfo pInfo =
            PrecisionLibrary.GetPrecision(dvType, du);

         if (pInfo == null)
         {
             // Fallback when the library has no precision for this type and unit: one significant
             // figure for float and double attributes, and zero digits for any other type.
             pDigits = 1; // just something innocuous --
                          // these will be changed if we find something in the attributes dict
            // by default we use this type:
            if (m_s_AttributesDictionary.ContainsKey(attribute))
            {
               ResultAttributeInfo resultAttributeInfo = m_s_AttributesDictionary[attribute];

               Type t = resultAttributeInfo.Type;
               // Example: ID is an int, so with no registered precision it is formatted with 0
               // digits, while MZ keeps 1.
               if ((t != typeof(float)) && (t != typeof(double)))
               {
                  pDigits = 0;
               }
            }
            pType = DisplayPrecisionType.SIGFIGS;
            return;
         }

         pDigits = pInfo.Digits;
         pType = pInfo.PrecisionType;
      }

      /// <summary>
      /// Attributes not in the static table map to UNDEFINED.
      /// </summary>
      private DataValueType AttributeDataValueType(ResultAttribute attribute)
      {
         if (m_s_AttributesDictionary.ContainsKey(attribute))
         {
            return m_s_AttributesDictionary[attribute].DataValueType;
         }
         return DataValueType.UNDEFINED;
      }

      /// <summary>
      /// Writes only the five stored fields; any other attribute is ignored. The value must be
      /// boxed as the field's exact type, or the unboxing cast throws InvalidCastException. Flags
      /// and the changed state are left to the caller.
      /// </summary>
      private void SetValueForAttribute(object value, ResultAttribute attribute)
      {
         switch (attribute)
         {
            case ResultAttribute.HEIGHT:
               m_height = (double)value;
               break;
            case ResultAttribute.CALCULATEDHEIGHT:
               m_calculatedHeight = (double)value;
               break;
            case ResultAttribute.MZ:
               m_mz = (double)value;
               break;
            case ResultAttribute.CALCULATEDMZ:
               m_calculatedMz = (double)value;
               break;
            case ResultAttribute.ID:
               m_id = (int)value;
               break;
         }
      }

      // holds the version of this class, in case the protocol changes
      // in the future.
      readonly int m_version = 0;

      // booleans for whether a value is present or not
      ResultAttributeBoolDictionary m_hasValues;

      /// <summary>
      /// Maps each data value type to the unit its values are currently stored and displayed in.
      /// ConvertUnits rewrites it, and copies get their own dictionary.
      /// </summary>
      IUnitDictionary m_unitDict;

      // when the last change of precision was executed
      DateTime m_lastPrecisionUpdate;

      // Variables for all the metrics

      double	m_calculatedHeight;
      double	m_calculatedMz;
      double	m_height;
      int	m_id;
      double	m_mz;

      /// <summary>
      /// The hit that contains this detail; it supplies the maximum heights behind the percent
      /// attributes. It is serialized, but copies start with none.
      /// </summary>
      ICpdDbSearchHit m_parentList;
   }
}
