using System;
using Agilent.ProteinTools.PeptideServer;
using Agilent.MassSpectrometry;

#region NameSpaces to be used
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.TableUtilities;
using Agilent.ProteinTools.DataDictionary_Sequence;
#endregion

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// This class holds a BioProteinDigest, the digest information and enzyme creation information for protein(s) and functions
    /// related to a BioProteinDigest tables
    /// </summary>
    public class BioProteinDigest : IResultAttributeDefinitions, ICloneable, IResultAttributes, IInterruptAlgorithm
    {
        /// <summary>
        /// Progress messages; no method shown here passes them to NotifyAlgorithmProgress.
        /// </summary>
        private const string STR_START = "Starting protein digest";
        private const string STR_MATCHING_IN_PROGRESS = "Protein digest is in progress";
        private const string STR_DONE = "Done";

        #region Logging switch
        /// <summary>
        /// trace switch for logging
        /// </summary>
        protected static System.Diagnostics.TraceSwitch ts =
            new System.Diagnostics.TraceSwitch("BioProteinDigest", "");
        #endregion

        #region Attributes

        /// <summary>
        /// item attribute definition object
        /// </summary>
        private static AttributeDefinitions m_s_attrDef;

        /// <summary>
        /// unit dictionary object
        /// </summary>
        private static UnitDictionary m_s_unitDict;

        /// <summary>
        /// value dictionary object
        /// </summary>
        private ResultAttributeValueDictionary m_valueDict;

        /// <summary>
        /// value dictionary property
        /// </summary>
        public ResultAttributeValueDictionary ValueDictionary
        {
            get
            {
                return this.m_valueDict;
            }
        }

        /// <summary>
        /// item ID
        /// </summary>
        public long ID
        {
            get
            {
                // The cast unboxes the stored object, so reading ID before it is set, or after it
                // was stored as another type, throws.
                return (long)this.ValueDictionary[ResultAttribute.BioProteinDigestID];
            }
            set
            {
                // Stored as a boxed long to match the long type registered for BioProteinDigestID
                // in InitializeAttributeDefinitions.
                this.ValueDictionary[ResultAttribute.BioProteinDigestID] = (long)value;
            }
        }


        #region static ctor -- just in case
        /// <summary>
        /// Runs once before first use, so every instance shares the same definitions and unit
        /// dictionary.
        /// </summary>
        static BioProteinDigest()
        {
            BioProteinDigest.InitializeAttributeDefinitions();
            BioProteinDigest.InitializeUnitDictionary();
        }
        #endregion

        #region Ctors
        /// <summary>
        /// initializes a new instance of BioProteinDigest
        /// </summary>
        public BioProteinDigest()
        {
            // Each instance gets its own value dictionary built on the shared static definitions;
            // only the values differ between rows.
            this.m_valueDict = new ResultAttributeValueDictionary(BioProteinDigest.m_s_attrDef);
            this.m_valueDict.UnitDictionary = BioProteinDigest.m_s_unitDict;

        }

        /// <summary>
        /// initializes a new instance of BioProteinDigest
        /// </summary>
        /// <param name="source">IResultAttributeable object</param>
        public BioProteinDigest(BioProteinDigest source)
        {
            // Copies from the source's dictionary so the new row starts with the source's values,
            // then reattaches the shared unit dictionary.
            this.m_valueDict = new ResultAttributeValueDictionary(source.m_valueDict);
            this.m_valueDict.UnitDictionary = BioProteinDigest.m_s_unitDict;
        }
        #endregion

        #region Static constructor helpers
        /// <summary>
        /// initialize the item attribute definitions
        /// </summary>
        private static void InitializeAttributeDefinitions()
        {
            // Guard keeps a second call from replacing definitions already shared by existing
            // instances.
            if (m_s_attrDef != null)
            {
                return;
            }

            const string resourceAssembly = "BioProteinDigest";

            m_s_attrDef = new AttributeDefinitions(resourceAssembly);
            // ID is the only attribute registered with true in the last flag; BioProteinDigestList
            // reports it as the table's key attribute.
            m_s_attrDef.Add(ResultAttribute.BioProteinDigestID, typeof(long), DataValueType.Unspecified, false, true);
            m_s_attrDef.Add(ResultAttribute.BioProteinDigest_Position, typeof(string), DataValueType.Unspecified, false, false);
            // Only the mass column has a real DataValueType, which is what lets the unit
            // dictionary give it Dalton units and precision.
            m_s_attrDef.Add(ResultAttribute.BioProteinDigest_MonoisotopicMass, typeof(Double), DataValueType.MonoisotopicMass, false, false);
            m_s_attrDef.Add(ResultAttribute.BioProteinDigest_Link, typeof(string), DataValueType.Unspecified, false, false);
            m_s_attrDef.Add(ResultAttribute.BioProteinDigest_DigestSequence, typeof(string), DataValueType.Unspecified, false, false);

            m_s_attrDef.Add(ResultAttribute.BioProteinDigest_Modification, typeof(string), DataValueType.Unspecified, false, false);
            m_s_attrDef.Add(ResultAttribute.BioProteinDigest_EnzymeName, typeof(string), DataValueType.Unspecified, false, false);
            // Missed cleavages are stored as a string because rows spanning several chains join
            // one count per chain, for example "0 + 1".
            m_s_attrDef.Add(ResultAttribute.BioProteinDigest_MissCleavage, typeof(string), DataValueType.Unspecified, false, false);

        }

        /// <summary>
        /// initialize the unit dictionary
        /// </summary>
        private static void InitializeUnitDictionary()
        {
            // Same once-only guard as InitializeAttributeDefinitions.
            if (m_s_unitDict != null)
            {
                return;
            }

            // Only MonoisotopicMass gets a unit; every other column is Unspecified and has none.
            m_s_unitDict = new UnitDictionary();

            // set up the unit to be used for each data value type
            m_s_unitDict.Add(DataValueType.MonoisotopicMass, DataUnit.Dalton);

        }
        #endregion

        #region AttributeDefinitions / UnitDictionary
        /// <summary>
        /// returns AttributeDefinitions that describes BioProteinDigest;
        /// this member is static and publicly accessible
        /// </summary>
        /// <returns>item attribute definition object</returns>
        public static AttributeDefinitions AttributeDefinitions()
        {
            return BioProteinDigest.m_s_attrDef;
        }

        /// <summary>
        /// returns UnitDictionary that describes BioProteinDigest;
        /// this member is static and publicly accessible
        /// </summary>
        /// <returns>unit dictionary object</returns>
        public static UnitDictionary UnitDictionary()
        {
            return BioProteinDigest.m_s_unitDict;
        }
        #endregion

        #region Progress / Interrupt
        /// <summary>
        /// gets or sets a cancel indicator (and hence enables / disables cancellation)
        /// </summary>
        public CancelIndicator CancelIndicator
        {
            get
            {
                return this.m_cancelIndicator;
            }
            set
            {
                this.m_cancelIndicator = value;
            }
        }

        /// The cancel indicator
        private CancelIndicator m_cancelIndicator;

        /// <summary>
        /// occurs to notify progress during the work
        /// </summary>
        public event ProgressEventHandler ProgressEvent;

        /// <summary>
        /// notifies the progress event call
        /// </summary>
        /// <param name="stage">progress stage</param>
        /// <param name="message">message</param>
        /// <param name="intPctComplete">percentage complete</param>
        private void NotifyAlgorithmProgress(ProgressStage stage,
            string message, int intPctComplete)
        {
            try
            {
                {
                    // Start and finish are traced in try/finally so a handler that throws still
                    // logs the finish line.
                    System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                    // instantiate the ProgressEvent args
                    ProgressEventArgs e = new ProgressEventArgs(stage, message, intPctComplete);

                    // fire the event
                    EventHelper.FireEventSynchronously(ProgressEvent, this, e);
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion

        #region IResultAttributeDefinitions Members

        /// <summary>
        /// Implements ICloneable.Clone
        /// </summary>
        /// <returns>Copy of this BioProteinDigest object</returns>
        object ICloneable.Clone()
        {
            // Clone goes through the copy constructor, so it copies the values and shares the
            // static definitions.
            return new BioProteinDigest(this);
        }

        string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
        {
            // Attribute metadata comes from the shared static definitions, never from this
            // instance's values.
            return ItemAttributeDefinitions.AbbreviatedName(attribute);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromDisplayName(string name)
        {
            return ItemAttributeDefinitions.AttributeFromDisplayName(name);
        }

        ResultAttribute IResultAttributeDefinitions.AttributeFromAbbreviatedName(string name)
        {
            return ItemAttributeDefinitions.AttributeFromAbbreviatedName(name);
        }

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

        bool IResultAttributeDefinitions.IsSupported(ResultAttribute attribute)
        {
            return ItemAttributeDefinitions.IsSupported(attribute);
        }

        /// <summary>
        /// Implements IResultAttributeDefinitions.NextLevel -- always returns null.
        /// </summary>
        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
        {
            get
            {
                // Digest rows are flat; there is no child table below them.
                return null;
            }
        }

        bool IResultAttributeDefinitions.SuitableForObjectLabel(ResultAttribute attribute)
        {
            return ItemAttributeDefinitions.SuitableForObjectLabel(attribute);
        }

        bool IResultAttributeDefinitions.SuitableForTable(ResultAttribute attribute)
        {
            return ItemAttributeDefinitions.SuitableForTable(attribute);
        }

        System.Collections.Generic.List<ResultAttribute> IResultAttributeDefinitions.SupportedAttributes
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

        string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
        {
            return ItemAttributeDefinitions.ResourceAssembly(attribute, stringType);
        }

        #endregion

        #region IResultAttributes Members

        /// <summary>
        /// Implements IResultAttributes.ClearAllValues
        /// </summary>
        void IResultAttributes.ClearAllValues()
        {
            ((IResultAttributes)this.m_valueDict).ClearAllValues();
        }

        void IResultAttributes.ClearValues(ResultAttribute attribute)
        {
            ((IResultAttributes)this.m_valueDict).ClearValues(attribute);
        }

        /// <summary>
        /// Implements IResultAttributes.HasValue
        /// </summary>
        /// <param name="attribute">attribute to check</param>
        /// <returns>true if it has attribute value</returns>
        bool IResultAttributes.HasValue(ResultAttribute attribute)
        {
            // The value members below all delegate to this instance's value dictionary.
            return ((IResultAttributes)this.m_valueDict).HasValue(attribute);
        }

        /// <summary>
        /// Implements IResultAttributes.RoundedValue
        /// </summary>
        /// <param name="attribute">attribute whos value will be returned</param>
        /// <returns>null if it has no value or attribute is not supported; rounded value for valid input</returns>
        object IResultAttributes.RoundedValue(ResultAttribute attribute)
        {
            return ((IResultAttributes)this.m_valueDict).RoundedValue(attribute);
        }

        IUnitsAndPrecision IResultAttributes.UnitsAndPrecision(DataValueType dvType)
        {
            return ((IResultAttributes)this.m_valueDict).UnitsAndPrecision(dvType);
        }

        /// <summary>
        /// Implements IResultAttributes.Value
        /// </summary>
        /// <param name="attribute">attribute whos value will be returned</param>
        /// <returns>null if it has no value or attribute is not supported; unrounded value for valid input</returns>
        object IResultAttributes.Value(ResultAttribute attribute)
        {
            return ((IResultAttributes)this.m_valueDict).Value(attribute);
        }

        string IResultAttributes.ValueString(ResultAttribute attribute)
        {
            return ((IResultAttributes)this.m_valueDict).ValueString(attribute);
        }

        /// <summary>
        /// returns an attribute list whose value has been set
        /// </summary>
        System.Collections.Generic.List<ResultAttribute> IResultAttributes.ValuedAttributes
        {
            get
            {
                return ((IResultAttributes)this.m_valueDict).ValuedAttributes;
            }
        }

        #endregion
        public IResultAttributeDefinitions ItemAttributeDefinitions
        {
            get
            {
                // Returns the static definitions, so every instance reports the same metadata.
                return m_s_attrDef;
            }
        }
        #endregion
    }
}
