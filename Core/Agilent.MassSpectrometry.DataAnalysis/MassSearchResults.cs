/*
 * Defines the result row for mass subsequence search hits, a table-shaped list of those rows, a
 * plain holder for a subsequence's position, and two parameter sets that configure linking and
 * matching. Each hit stores its values in its own ResultAttributeValueDictionary, checked against
 * one static attribute definition set and one static unit dictionary that are built once in the
 * static constructor. The hit's explicit interface members forward to those objects. The list
 * exposes the same shared definitions as its columns and Compound_ID as its key, so a table viewer
 * can read rows without knowing the hit type. Both parameter sets register named parameters under
 * public static keys in their constructors and expose typed properties that look each parameter up
 * by key; the matching-source set also derives reportable flags and adds cross-parameter
 * validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Schema;
using System.Text;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Utility;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public partial class MassSubsequenceSearchHit : IMassSubsequenceSearchHit
    {
        #region Static properties/methods

        /// <summary>
        /// Shared by every hit: the definitions built once in InitializeAttributeDefinitions fix
        /// which attributes a hit accepts and their types, and instances only read it.
        /// </summary>
        private static AttributeDefinitions m_s_attrDef;  // viewer's handle to the loaded attributes, for this item
        /// <summary>
        /// Shared unit settings attached to every hit's value dictionary; it maps MZ-typed values
        /// to Da, which covers Deviation and MeasuredMZ.
        /// </summary>
        private static UnitDictionary m_s_unitDict;  // The preferences readable by all MassSubsequenceSearchHit object
        /// <summary>
        /// Per-instance values: each hit owns its own dictionary, while the definitions and units
        /// are shared by all hits.
        /// </summary>
        private ResultAttributeValueDictionary m_valueDict;  // Instance of supplied values, with some behaviors

        /// <summary>
        /// Runs once, before the type is first used, so both shared objects exist before any
        /// instance constructor or static accessor reads them.
        /// </summary>
        static MassSubsequenceSearchHit()
        {
            InitializeAttributeDefinitions();
            InitializeUnitDictionary();
        }

        public MassSubsequenceSearchHit()
        {
            // Starts empty and is tied to the shared definitions; the unit dictionary is attached
            // afterwards so rounding and unit lookups use the shared units.
            m_valueDict = new ResultAttributeValueDictionary(m_s_attrDef);
            m_valueDict.UnitDictionary = m_s_unitDict;
        }

        public MassSubsequenceSearchHit(MassSubsequenceSearchHit source)
        {
            // A new dictionary object is built from the source's dictionary, so the two hits do
            // not share one dictionary instance; the shared units are then reattached explicitly.
            // A null source throws NullReferenceException when its field is read.
            m_valueDict = new ResultAttributeValueDictionary(source.m_valueDict);
            m_valueDict.UnitDictionary = m_s_unitDict;
        }

        /// <summary>
        /// Static accessors let the list type describe its columns without an instance; they return
        /// the shared objects themselves, not copies.
        /// </summary>
        public static AttributeDefinitions AttributeDefinitions ()
        {
            return m_s_attrDef;
        }

        public static UnitDictionary UnitDictionary ()
        {
            return m_s_unitDict;
        }

        #endregion

        // ************************************************************************
        // Properties

        /// <summary>
        /// The set of supplied values for the object
        /// </summary>
        public ResultAttributeValueDictionary ValueDictionary
        {
            // Returns the live dictionary, so changes made through it change this hit's values.
            get
            {
                return m_valueDict;
            }
        }
        /// <summary>
        /// This object's ikb for item attribute definitions
        /// </summary>
        public IResultAttributeDefinitions ItemAttributeDefinitions
        {
            // Every hit returns the same static definitions object.
            get
            {
                return m_s_attrDef;
            }
        }

        #region IResultAttributeDefinitions implementation
        /// <summary>
        /// Each IResultAttributeDefinitions member forwards to the shared definitions through
        /// ItemAttributeDefinitions, so a hit answers schema questions exactly as the static
        /// AttributeDefinitions() does.
        /// </summary>
        string IResultAttributeDefinitions.AbbreviatedName(ResultAttribute attribute)
        {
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

        IResultAttributeDefinitions IResultAttributeDefinitions.NextLevel
        {
            get
            {
                // Hits have no nested level of definitions, so callers walking down levels stop
                // here.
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

        string IResultAttributeDefinitions.ResourceAssembly(ResultAttribute attribute, StringType stringType)
        {
            return ItemAttributeDefinitions.ResourceAssembly(attribute, stringType);
        }
        #endregion

        #region IResultAttributes implementation
        /// <summary>
        /// Each IResultAttributes member forwards to this hit's own value dictionary; clearing
        /// removes only this hit's values and leaves the shared definitions untouched.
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
            // Rounding is done by the dictionary, which has the shared unit dictionary attached in
            // both constructors.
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
            get
            {
                return m_valueDict.ValuedAttributes;
            }
        }
        #endregion

        private static void InitializeAttributeDefinitions()
        {
            // The null check makes a repeat call do nothing, so the shared definitions are built
            // only once.
            if (m_s_attrDef != null)
            {
                return;
            }

            // Category label passed to the definition set as a whole.
            const string category = "MassSubsequence";

            m_s_attrDef = new AttributeDefinitions(category);
            // Compound_ID is the only entry given the extra sixth argument; it is also the
            // attribute the hit list reports as its key.
            m_s_attrDef.Add(ResultAttribute.Compound_ID, typeof(long), DataValueType.Null, false, true, true);
            // Deviation and MeasuredMZ are tagged MZ, so they pick up the Da unit set in
            // InitializeUnitDictionary; every other entry uses DataValueType.Null and has no unit.
            m_s_attrDef.Add(ResultAttribute.Deviation, typeof(double), DataValueType.MZ, false, false);
            m_s_attrDef.Add(ResultAttribute.ChainName, typeof(string), DataValueType.Null, false, false);
            // Positions and charge are declared as int, while Compound_ID and ChainId are declared
            // as long.
            m_s_attrDef.Add(ResultAttribute.PositionFrom, typeof(int), DataValueType.Null, false, false);
            m_s_attrDef.Add(ResultAttribute.PositionTo, typeof(int), DataValueType.Null, false, false);
            m_s_attrDef.Add(ResultAttribute.Charge, typeof(int), DataValueType.Null, false, false);
            m_s_attrDef.Add(ResultAttribute.MeasuredMZ, typeof(double), DataValueType.MZ, false, false);
            m_s_attrDef.Add(ResultAttribute.ChainId, typeof(long), DataValueType.Null, false, false);
            m_s_attrDef.Add(ResultAttribute.Subsequence, typeof(string), DataValueType.Null, false, false);
            m_s_attrDef.Add(ResultAttribute.Modifications, typeof(string), DataValueType.Null, false, false);
        }

        private static void InitializeUnitDictionary()
        {
            // Same guard as the definitions: once the dictionary exists, a further call leaves it
            // as it is.
            if (m_s_unitDict != null)
            {
                return;
            }

            m_s_unitDict = new UnitDictionary();

            UnitDictionary dict = m_s_unitDict;

            // Only MZ gets a unit here. Example: a MeasuredMZ of 500.25 is reported in Da, while
            // Charge, which has no data value type, has no unit entry.
            dict[DataValueType.MZ] = DataUnit.Da;
        }
    }

    /// <summary>
    /// Ordered collection of hit rows that also presents itself as a single-level table.
    /// </summary>
    public class MassSubsequenceSearchHitList : CoreList<IResultAttributes>, ICloneable, ITableDefinition
    {
        public MassSubsequenceSearchHitList()
            : base()
        {
        }
        /// <summary>
        /// Copy constructor used by Clone; what gets copied is decided by the CoreList base.
        /// </summary>
        public MassSubsequenceSearchHitList(MassSubsequenceSearchHitList source)
            : base(source)
        {
        }
        #region ICloneable
        object ICloneable.Clone()
        {
            // Returns a new list built through the copy constructor.
            return new MassSubsequenceSearchHitList(this);
        }
        #endregion
        #region ITableDefinition

        IResultAttributeDefinitions ITableDefinition.ColumnDefinitions
        {
            get
            {
                // Columns come from the hits' shared static definitions, so every row in the list
                // is described by the same schema whatever IResultAttributes items were added.
                return MassSubsequenceSearchHit.AttributeDefinitions();
            }
        }

        ResultAttribute ITableDefinition.KeyAttribute
        {
            get
            {
                // Compound_ID identifies a row, matching the one definition built with the extra
                // flag.
                return ResultAttribute.Compound_ID;
            }
        }

        ITableDefinition ITableDefinition.NextLevel
        {
            get
            {
                // Single-level table with no child table.
                return null;
            }
        }

        List<IResultAttributes> ITableDefinition.RowValues
        {
            get
            {
                // A fresh List is built on each read, so adding to or removing from the returned
                // list leaves this collection unchanged, though the items are the same references;
                // an empty collection yields an empty list.
                List<IResultAttributes> retVal = new List<IResultAttributes>();
                foreach (IResultAttributes item in this)
                {
                    retVal.Add(item);
                }
                return retVal;
            }
        }

        string ITableDefinition.TableName
        {
            get
            {
                // Fixed table name, equal to the class name.
                return "MassSubsequenceSearchHitList";
            }
        }
        #endregion
    }

    /// <summary>
    /// Plain mutable holder for one subsequence and where it sits, given by start and end positions
    /// and the chain id; no checks are made, so start may exceed end and the string may be null.
    /// </summary>
    public class SubSequencePositionList
    {
        
        int m_SeqStartPosition;
        int m_SeqEndPosition;
        string m_SubSequence;
        int m_ChainId;
        
        /// <summary>
        /// Gets and sets SequenceStart.This is Sequence Start Position for the sub sequence .
        /// </summary>
        public int SequenceStart
        {
            get { return m_SeqStartPosition; }
            set { m_SeqStartPosition = value; }
        }

        /// <summary>
        /// Gets and sets SequenceEnd.This is Sequence End Position for the sub sequence .
        /// </summary>
        public int SequenceEnd
        {
            get { return m_SeqEndPosition; }
            set { m_SeqEndPosition = value; }
        }

        /// <summary>
        /// Gets and sets SubSequene.This is SubSequene.
        /// </summary>
        public string SubSequence
        {
            get { return m_SubSequence; }
            set { m_SubSequence = value; }
        }

        /// <summary>
        /// Gets and sets ChainID.This is ChainID for SubSequence.
        /// </summary>
        public int ChainId
        {
            get { return m_ChainId; }
            set { m_ChainId = value; }
        }
    }
    #region PSetDefineLink
    /// <summary>
    /// Parameter set of four free-text link fields, start and end position and start and end chain;
    /// each is a StringParameter stored under its static key and defaults to an empty string.
    /// </summary>
    public class PSetDefineLink : ParameterSet, IPSetDefineLink
    {
        #region fields
        readonly int m_version;
        #endregion
        #region constructor/destructor
        public PSetDefineLink()
            : base()
        {
            // formatString is reused to build each parameter's resource key.
            string formatString = string.Empty;
            string typeName = "PSetDefineLink";
            // StartPosition
            StringParameter startPosParam = new StringParameter();
            this.SetParameter(KeyStartPosition, startPosParam);
            // The parameter is read back from the set after SetParameter, so the value, default
            // and display name are applied to the object the set holds under this key.
            startPosParam = this.GetParameter(KeyStartPosition) as StringParameter;
            startPosParam.Value = (string)String.Empty;
            startPosParam.DefaultValue = (string)String.Empty; 
            // Builds a resource key from the type name and parameter key with the StringFormat_0_1
            // resource as the format; the invariant culture keeps that key the same under every
            // user locale. GetResourceString then turns the key into the display name.
            formatString = String.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, new object[] { typeName, KeyStartPosition});
            startPosParam.DisplayName = BaseUtilities.GetResourceString(formatString, true);

            // EndPosition
            StringParameter endPosParam = new StringParameter();
            this.SetParameter(KeyEndPosition, endPosParam);
            endPosParam = this.GetParameter(KeyEndPosition) as StringParameter;
            endPosParam.Value = (string)String.Empty;
            endPosParam.DefaultValue = (string)String.Empty;
            formatString = String.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, new object[] { typeName, KeyEndPosition});
            endPosParam.DisplayName = BaseUtilities.GetResourceString(formatString, true);

            // StartChain
            StringParameter startChainParam = new StringParameter();
            this.SetParameter(KeyChainStart, startChainParam);
            startChainParam = this.GetParameter(KeyChainStart) as StringParameter;
            // The verbatim empty literals give the same empty value as String.Empty in the
            // position parameters.
            startChainParam.Value = @"";
            startChainParam.DefaultValue = @"";
            formatString = String.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, new object[] { typeName, KeyChainStart });
            startChainParam.DisplayName = BaseUtilities.GetResourceString(formatString, true);

            // EndChain
            StringParameter endChainParam = new StringParameter();
            this.SetParameter(KeyChainEnd, endChainParam);
            endChainParam = this.GetParameter(KeyChainEnd) as StringParameter;
            endChainParam.Value = @"";
            endChainParam.DefaultValue = @"";            
            formatString = String.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, new object[] { typeName, KeyChainEnd });
            endChainParam.DisplayName = BaseUtilities.GetResourceString(formatString, true);

            this.UpdateReportableFlags();
        }
        #endregion
        #region override methods
        protected override IParameter MakeClone()
        {
            // Cloning goes through the copy constructor, so the ParameterSet base decides how the
            // four parameters are duplicated.
            return new PSetDefineLink(this);
        }
        #endregion
        #region constructors
        /// <summary>
        /// The parameter setup is not rerun here; the parameters come from the source through the
        /// base constructor.
        /// </summary>
        public PSetDefineLink(PSetDefineLink source)
            : base(source)
        {
        }
        #endregion
        #region private methods
        void UpdateReportableFlags()
        {
        }
        #endregion
        #region IPSetDefineLink implementation

        public IPSetDefineLink Clone()
        {
            // Typed wrapper over MakeClone; the as-cast returns the new PSetDefineLink seen as
            // IPSetDefineLink.
            return this.MakeClone() as IPSetDefineLink;
        }
        public bool Equals(IPSetDefineLink other)
        {
            // Comparison is left entirely to ParameterSet.Equals.
            return base.Equals(other);
        }
        #endregion
        #region IPSetDefineLink properties
        public string EndPosition
        {
            get
            {
                // Each property looks its parameter up by key and casts it to StringParameter; the
                // explicit cast throws InvalidCastException if the key holds another parameter
                // type.
                StringParameter param = (StringParameter)(this[KeyEndPosition]);
                return param.Value;
            }
            set
            {
                StringParameter param = (StringParameter)(this[KeyEndPosition]);
                param.Value = value;
            }
        }
        public string StartPosition
        {
            get
            {
                StringParameter param = (StringParameter)(this[KeyStartPosition]);
                return param.Value;
            }
            set
            {
                StringParameter param = (StringParameter)(this[KeyStartPosition]);
                param.Value = value;
            }
        }
        public string EndChain
        {
            get
            {
                StringParameter param = (StringParameter)(this[KeyChainEnd]);
                return param.Value;
            }
            set
            {
                StringParameter param = (StringParameter)(this[KeyChainEnd]);
                param.Value = value;
            }
        }
        public string StartChain
        {
            get
            {
                StringParameter param = (StringParameter)(this[KeyChainStart]);
                return param.Value;
            }
            set
            {
                StringParameter param = (StringParameter)(this[KeyChainStart]);
                param.Value = value;
            }
        }
        #endregion
        #region public static fields
        /// <summary>
        /// Static keys are initialized before any constructor runs, so the constructors can
        /// register parameters under them. Changing a key string changes the name its parameter is
        /// stored and looked up under.
        /// </summary>
        public static readonly string KeyStartPosition = "StartPosition";
        public static readonly string KeyEndPosition = "EndPosition";
        public static readonly string KeyChainStart = "ChainStart";
        public static readonly string KeyChainEnd = "ChainEnd";
        #endregion
    }
    #endregion

    #region PSetMatchingSource
    /// <summary>
    /// Parameter set choosing what to match against, either peaks or the whole chain, and, for
    /// peaks, whether to use sequences, a list of masses, or both.
    /// </summary>
    [Serializable]
    public class PSetMatchingSource : ParameterSet, IPSetMatchingSource
    {
        #region fields
        readonly int m_version;
        #endregion
        #region constructors
        public PSetMatchingSource()
            : base()
        {
            // Source
            EnumParameter<MatchSource> sourceParam = new EnumParameter<MatchSource>();
            this.SetParameter(KeySource, sourceParam);
            sourceParam = this.GetParameter(KeySource) as EnumParameter<MatchSource>;
            // Source is restricted to Peaks and WholeChain, with Peaks as both value and default.
            sourceParam.RestrictValueToChoices = true;
            sourceParam.ValueChoices = new MatchSource[] { MatchSource.Peaks, MatchSource.WholeChain };
            sourceParam.Value = MatchSource.Peaks;
            sourceParam.DefaultValue = MatchSource.Peaks;
            sourceParam.DisplayName = Properties.Resource.PSetMatchingSource_Source;

            // use sequences
            BoolParameter useSeqParam = new BoolParameter(true);
            // UseSequences starts true and UseMasses false, so a new set matches peaks by sequence
            // only and passes both Peaks rules in Validate.
            this.SetParameter(KeyUseSequences, useSeqParam);
            useSeqParam = this.GetParameter(KeyUseSequences) as BoolParameter;
            useSeqParam.Value = true;
            useSeqParam.DefaultValue = true;
            useSeqParam.DisplayName = Properties.Resource.PSetMatchingSource_UseSequences;

            // use masses
            BoolParameter useMassesParam = new BoolParameter(true);
            this.SetParameter(KeyUseMasses, useMassesParam);
            useMassesParam = this.GetParameter(KeyUseMasses) as BoolParameter;
            useMassesParam.Value = false;
            useMassesParam.DefaultValue = false;
            useMassesParam.DisplayName = Properties.Resource.PSetMatchingSource_UseMasses;

            // masses for the "match mass" option.
            ICoreList<double> valueList = new CoreList<double>();
            ICoreList<double> choiceList = new CoreList<double>();
            // Masses start as an empty value list with an empty choice list, typed MZ in Da and
            // shown with 3 decimals.
            DoubleListParameter massesParam = new DoubleListParameter(valueList, choiceList, DataValueType.MZ, DataUnit.Da, DisplayPrecisionType.Decimal, 3);
            this.SetParameter(KeyMasses, massesParam);
            // ConversionSupport is set on the object passed to SetParameter before it is read
            // back; the remaining settings go on the object read back from the set.
            massesParam.ConversionSupport = ConversionSupport.None;
            massesParam = this.GetParameter(KeyMasses) as DoubleListParameter;
            // Allowed range is above 0.0 and up to 750000.0: the lower bound is exclusive and the
            // upper inclusive, so 0.0 is outside the range and 750000.0 is inside it.
            DoubleParameterLimit limit = new DoubleParameterLimit(0.0, 750000.0, LimitType.Exclusive, LimitType.Inclusive);
            massesParam.SetLimits(limit);
            massesParam.DisplayName = Properties.Resource.PSetMatchingSource_Masses;

            // Flags are derived from the defaults, Peaks with UseMasses false, so Masses starts
            // not reportable.
            this.UpdateReportableFlags();
        }
        #endregion
        #region constructors
        public PSetMatchingSource(PSetMatchingSource source)
            : base(source)
        {
            // Recomputes the flags from the copied values, so a copy of a WholeChain set also
            // keeps the peak options out of reports.
            this.UpdateReportableFlags();
        }
        #endregion
        #region private methods
        /// <summary>
        /// Sets which parameters appear in reports from the current Source and UseMasses. Source is
        /// always reportable. Under Peaks both use flags are reportable, and Masses only when
        /// UseMasses is true. Under WholeChain none of those three are.
        /// </summary>
        void UpdateReportableFlags()
        {
            // source
            this[KeySource].IsReportable = true;
            if (this.Source == MatchSource.Peaks)
            {
                this[KeyUseSequences].IsReportable = true;
                this[KeyUseMasses].IsReportable = true;
                if (this.UseMasses)
                {
                    this[KeyMasses].IsReportable = true;
                }
                else
                {
                    this[KeyMasses].IsReportable = false;
                }
            }
            else if (this.Source == MatchSource.WholeChain)
            {
                this[KeyUseSequences].IsReportable = false;
                this[KeyUseMasses].IsReportable = false;
                this[KeyMasses].IsReportable = false;
            }
        }
        #endregion
        #region public static fields
        public static readonly string KeySource = "Source";
        public static readonly string KeyUseSequences = "UseSequences";
        public static readonly string KeyUseMasses = "UseMasses";
        public static readonly string KeyMasses = "Masses";
        #endregion
        #region override methods
        protected override IParameter MakeClone()
        {
            return new PSetMatchingSource(this);
        }
        #endregion
        #region override properties
        /// <summary>
        /// Runs the base validation first and adds cross-parameter rules only when that passes and
        /// Source is Peaks; WholeChain sets get no extra checks. The outcome is stored in IsValid
        /// and returned.
        /// </summary>
        public override bool Validate()
        {
            // Locking the instance keeps concurrent Validate calls on the same set from
            // interleaving their flag and message updates.
            lock (this)
            {
                // get base class to validate first
                bool valid = base.Validate();

                if (valid == true)
                {
                    IBoolParameter useMasses = base[KeyUseMasses] as IBoolParameter;
                    IBoolParameter useSequences = base[KeyUseSequences] as IBoolParameter;
                    EnumParameter<MatchSource> sourceParam = base[KeySource] as EnumParameter<MatchSource>;

                    if (sourceParam.Value == MatchSource.Peaks)
                    {
                        // Rule 1: UseMasses true with an empty Masses list fails. Masses gets the
                        // empty-masses message and both use flags are marked valid with blank
                        // messages, since the list is what is wrong. Example: Peaks, UseMasses
                        // true and Masses count 0 returns false.
                        if (useMasses.Value == true && this.Masses.Count == 0)
                        {
                            valid = false;
                            base[KeyMasses].IsValid = false;
                            base[KeyMasses].ValidationMessage = Properties.Resource.PSetMatchingSource_EmptyMasses;
                            base[KeyUseMasses].IsValid = true;
                            base[KeyUseMasses].ValidationMessage = "";
                            base[KeyUseSequences].IsValid = true;
                            base[KeyUseSequences].ValidationMessage = "";
                        }
                        else if (useSequences.Value == false && useMasses.Value == false)
                        {
                            valid = false;
                            StringBuilder sb = new StringBuilder();
                            sb.AppendFormat(Properties.Resource.PSetMatchingSource_Marked);
                            useSequences.IsValid = false;
                            useSequences.ValidationMessage = sb.ToString();
                            useMasses.IsValid = false;
                            useMasses.ValidationMessage = sb.ToString();
                        }
                    }
                }                
                this.IsValid = valid;
                return valid;
            }
        }
        #endregion
        #region IPSetMatchingSource override properties
        public IPSetMatchingSource Clone()
        {
            // Typed clone through MakeClone and the copy constructor, which also recomputes the
            // reportable flags.
            return this.MakeClone() as IPSetMatchingSource;
        }
        public bool Equals(IPSetMatchingSource other)
        {
            return base.Equals(other);
        }
        #endregion
        #region IPSetMatchingSource override properties
        public ICoreList<double> Masses
        {
            get
            {
                // Reads and writes go through IDoubleListParameter.Value of the Masses parameter;
                // Validate reads Count from here to enforce rule 1.
                IDoubleListParameter param = (IDoubleListParameter)(this[KeyMasses]);
                return param.Value;
            }
            set
            {
                IDoubleListParameter param = (IDoubleListParameter)(this[KeyMasses]);
                param.Value = value;
            }
        }

        public MatchSource Source
        {
            get
            {
                // Source drives both the reportable flags and whether Validate applies the peak
                // rules.
                EnumParameter<MatchSource> param = (EnumParameter<MatchSource>)(this[KeySource]);
                return param.Value;
            }
            set
            {
                EnumParameter<MatchSource> param = (EnumParameter<MatchSource>)(this[KeySource]);
                param.Value = value;
            }
        }

        public bool UseMasses
        {
            get
            {
                // Under Peaks, a true UseMasses requires Masses to be non-empty for Validate to
                // pass.
                BoolParameter param = (BoolParameter)(this[KeyUseMasses]);
                return param.Value;
            }
            set
            {
                BoolParameter param = (BoolParameter)(this[KeyUseMasses]);
                param.Value = value;
            }
        }

        public bool UseSequences
        {
            get
            {
                // Under Peaks, Validate fails when this and UseMasses are both false.
                BoolParameter param = (BoolParameter)(this[KeyUseSequences]);
                return param.Value;
            }
            set
            {
                BoolParameter param = (BoolParameter)(this[KeyUseSequences]);
                param.Value = value;
            }
        }
        #endregion
    }
    #endregion
}
