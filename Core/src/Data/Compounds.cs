/*
 * Models a compound detected in mass spectrometry data and keeps its values in two stores.
 * Attributes listed in one static definitions table live in a ResultAttributeValueDictionary, so
 * generic code can list, read and round them by ResultAttribute; every other value is a plain
 * field or auto-property. Each compound also owns a list of results and one details object per
 * algorithm type. UpdateFromResults rebuilds the attribute values from those results in two passes
 * (every clear, then every write). It then lays the best combined hit's name, formula and score
 * over them, saving what it replaced so the next call can restore it. Clones get their own value
 * dictionary and result list but share the details objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Severity of a compound's target flag.</summary>
    public enum TgtFlagSeverity
    {
        None = 0,
        /// <summary>
        /// NONE is a second name for the value 0, so a severity read under either name compares
        /// equal to None; the getter on Compound also falls back to this value when nothing is
        /// stored.
        /// </summary>
        NONE = None,
        Unknown = 1,
        Information = 2,
        Note = 3,
        RESULTS_ONLY = 4,
        Warning = 5,
        Error = 6,
        Critical = 7,
        Flunked = 8,
    }

    /// <summary>Kinds of data a compound has (flags).</summary>
    [Flags]
    public enum CpdSpectralTypes
    {
        None = 0,
        /// <summary>
        /// Each member is its own bit, so a compound's kinds combine with | and are tested with
        /// &amp;; a compound with mass and peak data holds Mass | RtPeak = 0x05.
        /// </summary>
        Mass = 0x01,
        MassChromatogram = 0x02,
        RtPeak = 0x04,
        MsMs = 0x08,
        /// <summary>
        /// Ms2 is another name for the MsMs bit (0x08), not a separate kind of data.
        /// </summary>
        Ms2 = MsMs,
        DeconvolutedMSSpectrum = 0x10,
        /// <summary>
        /// Complete is 0x07 and leaves out MsMs and DeconvolutedMSSpectrum. A test (x &amp;
        /// Complete) == Complete passes for 0x0F but fails for Mass | RtPeak = 0x05, which lacks
        /// the chromatogram bit.
        /// </summary>
        Complete = Mass | MassChromatogram | RtPeak,
    }

    /// <summary>Where the expected fragment ions of a compound came from.</summary>
    public enum FragmentIonSource
    {
        /// <summary>
        /// Unknown is 0, so it is what a new Compound's FragmentIonsSource holds until a source is
        /// set.
        /// </summary>
        Unknown = 0,
        Library = 1,
        ExpectedFragment = 2,
    }

    /// <summary>What an algorithm found out about a compound.</summary>
    public interface ICpdDetails
    {
        /// <summary>The algorithm (class) that made the details.</summary>
        Type AlgorithmType { get; }
    }

    /// <summary>A compound found in data: its values are result attributes; its results hold identifications.</summary>
    public interface ICompound : IResultAttributes, IResultAttributeDefinitions, ICloneable, IUnitsConverter, IConvertibleValueContainer
    {
        int CompoundNumber { get; set; }

        string CompoundName { get; set; }

        /// <summary>The label shown for the compound.</summary>
        string Label { get; }

        CpdMiningAlgorithm CpdMiningAlgorithm { get; set; }

        string AlgorithmName { get; set; }

        string DataFileName { get; set; }

        double RetentionTime { get; set; }

        double StartTime { get; set; }

        double EndTime { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        double Area { get; set; }

        double Volume { get; set; }

        double Abundance { get; set; }

        double Mass { get; set; }

        double BasePeakMz { get; set; }

        double SignificantIonMz { get; set; }

        double ReferenceMass { get; set; }

        IonPolarity IonPolarity { get; set; }

        int MinZ { get; set; }

        int MaxZ { get; set; }

        int ZCount { get; set; }

        int IonCount { get; set; }

        int GroupNumber { get; set; }

        bool SaturationWarning { get; set; }

        bool ModifiedByUser { get; set; }

        CpdSpectralTypes CpdSpectralTypes { get; set; }

        string GeneratedMolecularFormula { get; set; }

        double GeneratedFormulaScore { get; set; }

        string ReferenceMolecularFormula { get; set; }

        string TargetMolecularFormula { get; set; }

        string SummaryMolecularFormula { get; set; }

        double TargetMassMatch { get; set; }

        double TgtMatchScore { get; set; }

        string TgtFlagString { get; set; }

        TgtFlagSeverity TgtFlagSeverity { get; set; }

        double DbMatchScore { get; set; }

        double LibSearchScore { get; set; }

        double MergedHitOverallScore { get; set; }

        string IdentificationTechniques { get; set; }

        /// <summary>
        /// In Compound this scans the result list and is true as soon as one result reports an
        /// identification result; an empty list gives false.
        /// </summary>
        bool IsIdentified { get; }

        /// <summary>
        /// In Compound this needs both a stored Mass and a value above zero; an unset mass and a
        /// stored 0 both give false.
        /// </summary>
        bool HasKnownMass { get; }

        bool HasSearchableFormula { get; }

        string CasId { get; set; }

        int AgilentId { get; set; }

        string HmpId { get; set; }

        string KeggId { get; set; }

        string LipidId { get; set; }

        string MetlinId { get; set; }

        string NCBIID { get; set; }

        string SwissProtID { get; set; }

        string PrimaryBase { get; set; }

        string PrimaryNote { get; set; }

        string Sequence { get; set; }

        string SequenceName { get; set; }

        string SequenceType { get; set; }

        string Modifications { get; set; }

        string PredictedModifications { get; set; }

        string MissedCleavages { get; set; }

        string DigestEnzyme { get; set; }

        string Location { get; set; }

        string Links { get; set; }

        string BioMatchDescription { get; set; }

        double BioMatchDeltaMass { get; set; }

        double BioMatchDeltaPPM { get; set; }

        int BioMatchHitCount { get; set; }

        int FragmentIonsSpecified { get; set; }

        int FragmentIonsConfirmed { get; set; }

        double FragmentIonsConfirmedPercent { get; set; }

        FragmentIonSource FragmentIonsSource { get; set; }

        double AvgColeutionScore { get; set; }

        double PurityValue { get; set; }

        SamplePurityResult PurityResult { get; set; }

        string PurityComments { get; set; }

        double PurityByTICPctArea { get; set; }

        double PurityByTICPctHeight { get; set; }

        double PurityByEICTICPctArea { get; set; }

        double PurityByEICTICPctHeight { get; set; }

        double PurityByTWCPctArea { get; set; }

        double PurityByTWCPctHeight { get; set; }

        double PurityByADCPctArea { get; set; }

        double PurityByADCPctHeight { get; set; }

        double PurityByUVAPctArea { get; set; }

        double PurityByUVAPctHeight { get; set; }

        double PurityByUVBPctArea { get; set; }

        double PurityByUVBPctHeight { get; set; }

        double PurityByUVCPctArea { get; set; }

        double PurityByUVCPctHeight { get; set; }

        /// <summary>Identification and other results of the compound.</summary>
        IResultList ResultList { get; set; }

        /// <summary>The details each algorithm recorded.</summary>
        IEnumerable<ICpdDetails> CpdDetailsList { get; }

        /// <summary>
        /// Compound gives null both for an algorithm type with no details and for a null type.
        /// </summary>
        ICpdDetails GetCpdDetails(Type algorithmType);

        /// <summary>
        /// Passing null details removes the entry for that algorithm type instead of storing null.
        /// </summary>
        void SetCpdDetails(Type algorithmType, ICpdDetails details);

        /// <summary>The algorithms that recorded details.</summary>
        List<Type> GetFindCompoundAlgorithmTypes();

        /// <summary>True when the attribute is supported (and so can hold a value).</summary>
        bool ContainsValueFor(ResultAttribute attribute);

        /// <summary>
        /// These are the attributes that can hold a value, not the ones that hold one now;
        /// ValuedAttributes lists the latter.
        /// </summary>
        List<ResultAttribute> SupportedAttributes { get; }

        /// <summary>Sets the compound's attributes again from the best hits of its results.</summary>
        void UpdateFromResults();

        /// <summary>
        /// The new member hides ICloneable.Clone with a typed result; Compound implements both, and
        /// the untyped one simply calls this.
        /// </summary>
        new ICompound Clone();
    }

    /// <summary>A compound found in data together with its data objects.</summary>
    public interface ICpdResult
    {
        ICompound Compound { get; set; }

        /// <summary>The compound's chromatograms and spectra.</summary>
        ICoreList<IFXData> FxDataList { get; set; }

        /// <summary>The chromatogram the compound's peak is in.</summary>
        IChromatogram KeyChromatogram { get; set; }

        /// <summary>ID of the compound's peak in the key chromatogram.</summary>
        int PeakKey { get; set; }
    }

    /// <summary>
    /// A compound: values with a result attribute are kept as such (tables and labels see them),
    /// the others as fields.
    /// </summary>
    [Serializable]
    public partial class Compound : ICompound
    {
        /// <summary>
        /// One table is shared by every compound and built once, before any instance exists.
        /// AddAttributeDefinition grows this same object, so an attribute added later is supported
        /// by compounds already made as well.
        /// </summary>
        private static readonly AttributeDefinitions s_definitions = MakeDefinitions();
        /// <summary>
        /// Holds only the attributes defined in s_definitions; every getter in the attribute region
        /// reads here and every setter goes through Set.
        /// </summary>
        private ResultAttributeValueDictionary m_values;
        /// <summary>
        /// Starts as an empty list and is never null: the ResultList setter swaps null for a new
        /// list, so IsIdentified and UpdateFromResults can always iterate it.
        /// </summary>
        private IResultList m_results = new ResultList(true);
        /// <summary>
        /// One details object per algorithm type: setting details for a type that already has some
        /// replaces them.
        /// </summary>
        private Dictionary<Type, ICpdDetails> m_details = new Dictionary<Type, ICpdDetails>();
        private CpdMiningAlgorithm m_algorithm;
        /// <summary>
        /// Starts empty, and the DataFileName setter turns null into empty, so the file name is
        /// never null.
        /// </summary>
        private string m_dataFileName = string.Empty;
        // The compound's own name, formula and score that its best combined hit's took the place
        // of: given back when no best hit stands (its identification undone).
        private Dictionary<ResultAttribute, object> m_ownValues;

        public Compound()
        {
            // The value dictionary is bound to the shared definitions, so a new compound supports
            // every attribute defined so far.
            m_values = new ResultAttributeValueDictionary(s_definitions);
            m_values.OwningClass = "Compound";
            // Giving a new compound a stored polarity makes HasValue(IonPolarity) true, which
            // UpdateFromResults keeps across its clears; without it the getter would report
            // Unspecified.
            IonPolarity = IonPolarity.Positive;
        }

        public Compound(Compound source)
        {
            // The copy gets its own value dictionary, so setting an attribute on one compound does
            // not show in the other.
            m_values = new ResultAttributeValueDictionary(source.m_values);
            // Results are cloned so that UpdateFromResults or list edits on the copy do not reach
            // the source's result list.
            m_results = source.m_results.Clone();
            // A new dictionary holds the same ICpdDetails objects: adding or removing details on
            // one compound leaves the other alone, but the detail objects are shared.
            m_details = new Dictionary<Type, ICpdDetails>(source.m_details);
            m_algorithm = source.m_algorithm;
            m_dataFileName = source.m_dataFileName;
            // The saved own values are shared by reference. UpdateFromResults only reads this
            // dictionary and then replaces or nulls the field, so neither compound's later call
            // changes the other's saved values.
            m_ownValues = source.m_ownValues;
            // Field-backed values are not in m_values, so each one has to be copied by name.
            CopyFields(source);
            CopyUnitFields(source);
        }

        /// <summary>
        /// Only attributes added here, or later through AddAttributeDefinition, can be stored in
        /// m_values. The CLR type given is the one the typed getters convert stored values to, and
        /// the DataValueType marks each value as a time, intensity, mass, m/z, score or none.
        /// </summary>
        private static AttributeDefinitions MakeDefinitions()
        {
            // Every definition built here falls into one general category.
            AttributeDefinitions definitions = new AttributeDefinitions(LocalizedCategoryString(Key_Category_General));
            definitions.Add(ResultAttribute.CompoundNumber, typeof(int), DataValueType.Long, true, true, true);
            definitions.Add(ResultAttribute.CompoundName, typeof(string), DataValueType.None, true, false, true);
            definitions.Add(ResultAttribute.AlgorithmName, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.RetentionTime, typeof(double), DataValueType.RetentionTime, true, false, true);
            definitions.Add(ResultAttribute.StartTime, typeof(double), DataValueType.RetentionTime, false, false, true);
            definitions.Add(ResultAttribute.EndTime, typeof(double), DataValueType.RetentionTime, false, false, true);
            definitions.Add(ResultAttribute.Width, typeof(double), DataValueType.RetentionTime, false, false, true);
            definitions.Add(ResultAttribute.Height, typeof(double), DataValueType.Intensity, true, false, true);
            definitions.Add(ResultAttribute.Area, typeof(double), DataValueType.Intensity, true, false, true);
            definitions.Add(ResultAttribute.Volume, typeof(double), DataValueType.Intensity, false, false, true);
            definitions.Add(ResultAttribute.Abundance, typeof(double), DataValueType.Intensity, false, false, true);
            definitions.Add(ResultAttribute.Mass, typeof(double), DataValueType.Mass, true, false, true);
            definitions.Add(ResultAttribute.BasePeakMz, typeof(double), DataValueType.MassToChargeRatio, true, false, true);
            definitions.Add(ResultAttribute.ReferenceMass, typeof(double), DataValueType.Mass, false, false, true);
            definitions.Add(ResultAttribute.IonPolarity, typeof(IonPolarity), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.MinZ, typeof(int), DataValueType.Long, false, false, true);
            definitions.Add(ResultAttribute.GroupNumber, typeof(int), DataValueType.Long, false, false, true);
            definitions.Add(ResultAttribute.GeneratedMolecularFormula, typeof(string), DataValueType.None, true, false, true);
            definitions.Add(ResultAttribute.GeneratedFormulaScore, typeof(double), DataValueType.Score, false, false, true);
            definitions.Add(ResultAttribute.ReferenceMolecularFormula, typeof(string), DataValueType.None, true, false, true);
            definitions.Add(ResultAttribute.SummaryMolecularFormula, typeof(string), DataValueType.None, true, false, true);
            definitions.Add(ResultAttribute.TgtMatchScore, typeof(double), DataValueType.Score, false, false, true);
            definitions.Add(ResultAttribute.TgtFlagString, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.TgtFlagSeverity, typeof(TgtFlagSeverity), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.DbMatchScore, typeof(double), DataValueType.Score, false, false, true);
            definitions.Add(ResultAttribute.LibSearchScore, typeof(double), DataValueType.Score, false, false, true);
            definitions.Add(ResultAttribute.MergedHitOverallScore, typeof(double), DataValueType.Score, false, false, true);
            definitions.Add(ResultAttribute.CasId, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.AgilentId, typeof(int), DataValueType.Long, false, false, true);
            definitions.Add(ResultAttribute.HmpId, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.KeggId, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.LipidId, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.MetlinId, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.Sequence, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.SequenceName, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.SequenceType, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.Modifications, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.PredictedModifications, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.DigestEnzyme, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.Location, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.Links, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.BioMatchDescription, typeof(string), DataValueType.None, false, false, true);
            definitions.Add(ResultAttribute.BioMatchDeltaMass, typeof(double), DataValueType.Mass, false, false, true);
            definitions.Add(ResultAttribute.BioMatchHitCount, typeof(int), DataValueType.Long, false, false, true);
            return definitions;
        }

        /// <summary>Adds the definitions of attributes that other results put into compounds.</summary>
        public static void AddAttributeDefinition(ResultAttribute attribute, Type type, DataValueType dataValueType)
        {
            // Re-adding a supported attribute is skipped, so repeated calls, or calls for
            // attributes defined above, leave the existing definition unchanged.
            if (!s_definitions.IsSupported(attribute))
            {
                s_definitions.Add(attribute, type, dataValueType, false, false, true);
            }
        }

        public static IResultAttributeDefinitions AttributeDefinitions
        {
            // This returns the shared table itself, not a copy, so it reflects any definitions
            // added later.
            get { return s_definitions; }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Static fields are not serialized, so after loading, the value dictionary is pointed
            // back at this process's shared definitions, including any added through
            // AddAttributeDefinition.
            m_values.AttrDefDictionary = s_definitions;
        }

        #region Value access
        private double GetDouble(ResultAttribute attribute)
        {
            return m_values.HasValue(attribute) ? System.Convert.ToDouble(m_values.Value(attribute)) : 0.0;
        }

        private int GetInt(ResultAttribute attribute)
        {
            // A value stored as a double is rounded by Convert.ToInt32, to even on halves: 2.5
            // reads as 2 and 3.5 as 4. An unset value reads as 0.
            return m_values.HasValue(attribute) ? System.Convert.ToInt32(m_values.Value(attribute)) : 0;
        }

        private string GetString(ResultAttribute attribute)
        {
            // An unset attribute reads as an empty string, so the string getters never return
            // null.
            return m_values.HasValue(attribute) ? System.Convert.ToString(m_values.Value(attribute)) : string.Empty;
        }

        /// <summary>
        /// Null and the empty string both clear the attribute instead of storing it. CompoundName =
        /// "" therefore makes HasValue(CompoundName) false, while Mass = 0 stores 0 and
        /// HasValue(Mass) stays true.
        /// </summary>
        private void Set(ResultAttribute attribute, object value)
        {
            if (value == null || (value is string && ((string)value).Length == 0))
            {
                m_values.ClearValues(attribute);
            }
            else
            {
                m_values[attribute] = value;
            }
        }
        #endregion

        #region Attribute-backed values
        /// <summary>
        /// Every property in this region reads from m_values with a type-specific default (0, 0.0
        /// or empty) and writes through Set, so it is visible to Value, ValueString and
        /// ValuedAttributes under its ResultAttribute.
        /// </summary>
        public int CompoundNumber
        {
            get { return GetInt(ResultAttribute.CompoundNumber); }
            set { Set(ResultAttribute.CompoundNumber, value); }
        }

        public string CompoundName
        {
            get { return GetString(ResultAttribute.CompoundName); }
            set { Set(ResultAttribute.CompoundName, value); }
        }

        public string AlgorithmName
        {
            get { return GetString(ResultAttribute.AlgorithmName); }
            set { Set(ResultAttribute.AlgorithmName, value); }
        }

        public double RetentionTime
        {
            get { return GetDouble(ResultAttribute.RetentionTime); }
            set { Set(ResultAttribute.RetentionTime, value); }
        }

        public double StartTime
        {
            get { return GetDouble(ResultAttribute.StartTime); }
            set { Set(ResultAttribute.StartTime, value); }
        }

        public double EndTime
        {
            get { return GetDouble(ResultAttribute.EndTime); }
            set { Set(ResultAttribute.EndTime, value); }
        }

        public double Width
        {
            get { return GetDouble(ResultAttribute.Width); }
            set { Set(ResultAttribute.Width, value); }
        }

        public double Height
        {
            get { return GetDouble(ResultAttribute.Height); }
            set { Set(ResultAttribute.Height, value); }
        }

        public double Area
        {
            get { return GetDouble(ResultAttribute.Area); }
            set { Set(ResultAttribute.Area, value); }
        }

        public double Volume
        {
            get { return GetDouble(ResultAttribute.Volume); }
            set { Set(ResultAttribute.Volume, value); }
        }

        public double Abundance
        {
            get { return GetDouble(ResultAttribute.Abundance); }
            set { Set(ResultAttribute.Abundance, value); }
        }

        public double Mass
        {
            get { return GetDouble(ResultAttribute.Mass); }
            set { Set(ResultAttribute.Mass, value); }
        }

        public double BasePeakMz
        {
            get { return GetDouble(ResultAttribute.BasePeakMz); }
            set { Set(ResultAttribute.BasePeakMz, value); }
        }

        public double ReferenceMass
        {
            get { return GetDouble(ResultAttribute.ReferenceMass); }
            set { Set(ResultAttribute.ReferenceMass, value); }
        }

        public IonPolarity IonPolarity
        {
            // The stored value is cast directly to IonPolarity; an unset polarity reads as
            // Unspecified, though a new compound starts with Positive stored.
            get { return m_values.HasValue(ResultAttribute.IonPolarity) ? (IonPolarity)m_values.Value(ResultAttribute.IonPolarity) : IonPolarity.Unspecified; }
            set { Set(ResultAttribute.IonPolarity, value); }
        }

        public int MinZ
        {
            get { return GetInt(ResultAttribute.MinZ); }
            set { Set(ResultAttribute.MinZ, value); }
        }

        public int GroupNumber
        {
            get { return GetInt(ResultAttribute.GroupNumber); }
            set { Set(ResultAttribute.GroupNumber, value); }
        }

        public string GeneratedMolecularFormula
        {
            get { return GetString(ResultAttribute.GeneratedMolecularFormula); }
            set { Set(ResultAttribute.GeneratedMolecularFormula, value); }
        }

        public double GeneratedFormulaScore
        {
            get { return GetDouble(ResultAttribute.GeneratedFormulaScore); }
            set { Set(ResultAttribute.GeneratedFormulaScore, value); }
        }

        public string ReferenceMolecularFormula
        {
            get { return GetString(ResultAttribute.ReferenceMolecularFormula); }
            set { Set(ResultAttribute.ReferenceMolecularFormula, value); }
        }

        public string SummaryMolecularFormula
        {
            get { return GetString(ResultAttribute.SummaryMolecularFormula); }
            set { Set(ResultAttribute.SummaryMolecularFormula, value); }
        }

        public double TgtMatchScore
        {
            get { return GetDouble(ResultAttribute.TgtMatchScore); }
            set { Set(ResultAttribute.TgtMatchScore, value); }
        }

        public string TgtFlagString
        {
            get { return GetString(ResultAttribute.TgtFlagString); }
            set { Set(ResultAttribute.TgtFlagString, value); }
        }

        public TgtFlagSeverity TgtFlagSeverity
        {
            // Like IonPolarity, an unset severity reads as the 0 value (None) rather than failing
            // the cast.
            get { return m_values.HasValue(ResultAttribute.TgtFlagSeverity) ? (TgtFlagSeverity)m_values.Value(ResultAttribute.TgtFlagSeverity) : TgtFlagSeverity.None; }
            set { Set(ResultAttribute.TgtFlagSeverity, value); }
        }

        public double DbMatchScore
        {
            get { return GetDouble(ResultAttribute.DbMatchScore); }
            set { Set(ResultAttribute.DbMatchScore, value); }
        }

        public double LibSearchScore
        {
            get { return GetDouble(ResultAttribute.LibSearchScore); }
            set { Set(ResultAttribute.LibSearchScore, value); }
        }

        public double MergedHitOverallScore
        {
            get { return GetDouble(ResultAttribute.MergedHitOverallScore); }
            // UpdateFromResults overwrites this with the best combined hit's overall score when
            // one exists, and puts the compound's own value back on its next call.
            set { Set(ResultAttribute.MergedHitOverallScore, value); }
        }

        public string CasId
        {
            get { return GetString(ResultAttribute.CasId); }
            set { Set(ResultAttribute.CasId, value); }
        }

        public int AgilentId
        {
            get { return GetInt(ResultAttribute.AgilentId); }
            set { Set(ResultAttribute.AgilentId, value); }
        }

        public string HmpId
        {
            get { return GetString(ResultAttribute.HmpId); }
            set { Set(ResultAttribute.HmpId, value); }
        }

        public string KeggId
        {
            get { return GetString(ResultAttribute.KeggId); }
            set { Set(ResultAttribute.KeggId, value); }
        }

        public string LipidId
        {
            get { return GetString(ResultAttribute.LipidId); }
            set { Set(ResultAttribute.LipidId, value); }
        }

        public string MetlinId
        {
            get { return GetString(ResultAttribute.MetlinId); }
            set { Set(ResultAttribute.MetlinId, value); }
        }

        public string Sequence
        {
            get { return GetString(ResultAttribute.Sequence); }
            set { Set(ResultAttribute.Sequence, value); }
        }

        public string SequenceName
        {
            get { return GetString(ResultAttribute.SequenceName); }
            set { Set(ResultAttribute.SequenceName, value); }
        }

        public string SequenceType
        {
            get { return GetString(ResultAttribute.SequenceType); }
            set { Set(ResultAttribute.SequenceType, value); }
        }

        public string Modifications
        {
            get { return GetString(ResultAttribute.Modifications); }
            set { Set(ResultAttribute.Modifications, value); }
        }

        public string PredictedModifications
        {
            get { return GetString(ResultAttribute.PredictedModifications); }
            set { Set(ResultAttribute.PredictedModifications, value); }
        }

        public string DigestEnzyme
        {
            get { return GetString(ResultAttribute.DigestEnzyme); }
            set { Set(ResultAttribute.DigestEnzyme, value); }
        }

        public string Location
        {
            get { return GetString(ResultAttribute.Location); }
            set { Set(ResultAttribute.Location, value); }
        }

        public string Links
        {
            get { return GetString(ResultAttribute.Links); }
            set { Set(ResultAttribute.Links, value); }
        }

        public string BioMatchDescription
        {
            get { return GetString(ResultAttribute.BioMatchDescription); }
            set { Set(ResultAttribute.BioMatchDescription, value); }
        }

        public double BioMatchDeltaMass
        {
            get { return GetDouble(ResultAttribute.BioMatchDeltaMass); }
            set { Set(ResultAttribute.BioMatchDeltaMass, value); }
        }

        public int BioMatchHitCount
        {
            get { return GetInt(ResultAttribute.BioMatchHitCount); }
            set { Set(ResultAttribute.BioMatchHitCount, value); }
        }
        #endregion

        #region Field-backed values
        /// <summary>
        /// Values in this region are plain fields, so they do not appear in ValuedAttributes, are
        /// not touched by ClearAllValues and are never cleared or set by result synchronization.
        /// </summary>
        public CpdMiningAlgorithm CpdMiningAlgorithm
        {
            get { return m_algorithm; }
            set { m_algorithm = value; }
        }

        public string DataFileName
        {
            get { return m_dataFileName; }
            // Null is turned into an empty string so readers need no null check.
            set { m_dataFileName = value ?? string.Empty; }
        }

        /// <summary>
        /// Each auto-property below must also be listed in CopyFields, or Clone would leave it at
        /// its default in the copy.
        /// </summary>
        public double SignificantIonMz { get; set; }

        public int MaxZ { get; set; }

        public int ZCount { get; set; }

        public int IonCount { get; set; }

        public bool SaturationWarning { get; set; }

        public bool ModifiedByUser { get; set; }

        public CpdSpectralTypes CpdSpectralTypes { get; set; }

        /// <summary>
        /// Unlike the attribute-backed formulas this can be null (the auto-property default), which
        /// HasSearchableFormula allows for.
        /// </summary>
        public string TargetMolecularFormula { get; set; }

        public double TargetMassMatch { get; set; }

        public string IdentificationTechniques { get; set; }

        public string NCBIID { get; set; }

        public string SwissProtID { get; set; }

        public string PrimaryBase { get; set; }

        public string PrimaryNote { get; set; }

        public string MissedCleavages { get; set; }

        public double BioMatchDeltaPPM { get; set; }

        public int FragmentIonsSpecified { get; set; }

        public int FragmentIonsConfirmed { get; set; }

        public double FragmentIonsConfirmedPercent { get; set; }

        public FragmentIonSource FragmentIonsSource { get; set; }

        public double AvgColeutionScore { get; set; }

        public double PurityValue { get; set; }

        public SamplePurityResult PurityResult { get; set; }

        public string PurityComments { get; set; }

        public double PurityByTICPctArea { get; set; }

        public double PurityByTICPctHeight { get; set; }

        public double PurityByEICTICPctArea { get; set; }

        public double PurityByEICTICPctHeight { get; set; }

        public double PurityByTWCPctArea { get; set; }

        public double PurityByTWCPctHeight { get; set; }

        public double PurityByADCPctArea { get; set; }

        public double PurityByADCPctHeight { get; set; }

        public double PurityByUVAPctArea { get; set; }

        public double PurityByUVAPctHeight { get; set; }

        public double PurityByUVBPctArea { get; set; }

        public double PurityByUVBPctHeight { get; set; }

        public double PurityByUVCPctArea { get; set; }

        public double PurityByUVCPctHeight { get; set; }

        /// <summary>
        /// Copies the auto-properties one by one for the copy constructor. Enum and number values
        /// are copied as they are, and strings and PurityResult as references.
        /// </summary>
        private void CopyFields(Compound source)
        {
            SignificantIonMz = source.SignificantIonMz;
            MaxZ = source.MaxZ;
            ZCount = source.ZCount;
            IonCount = source.IonCount;
            SaturationWarning = source.SaturationWarning;
            ModifiedByUser = source.ModifiedByUser;
            CpdSpectralTypes = source.CpdSpectralTypes;
            TargetMolecularFormula = source.TargetMolecularFormula;
            TargetMassMatch = source.TargetMassMatch;
            IdentificationTechniques = source.IdentificationTechniques;
            NCBIID = source.NCBIID;
            SwissProtID = source.SwissProtID;
            PrimaryBase = source.PrimaryBase;
            PrimaryNote = source.PrimaryNote;
            MissedCleavages = source.MissedCleavages;
            BioMatchDeltaPPM = source.BioMatchDeltaPPM;
            FragmentIonsSpecified = source.FragmentIonsSpecified;
            FragmentIonsConfirmed = source.FragmentIonsConfirmed;
            FragmentIonsConfirmedPercent = source.FragmentIonsConfirmedPercent;
            FragmentIonsSource = source.FragmentIonsSource;
            AvgColeutionScore = source.AvgColeutionScore;
            PurityValue = source.PurityValue;
            PurityResult = source.PurityResult;
            PurityComments = source.PurityComments;
            PurityByTICPctArea = source.PurityByTICPctArea;
            PurityByTICPctHeight = source.PurityByTICPctHeight;
            PurityByEICTICPctArea = source.PurityByEICTICPctArea;
            PurityByEICTICPctHeight = source.PurityByEICTICPctHeight;
            PurityByTWCPctArea = source.PurityByTWCPctArea;
            PurityByTWCPctHeight = source.PurityByTWCPctHeight;
            PurityByADCPctArea = source.PurityByADCPctArea;
            PurityByADCPctHeight = source.PurityByADCPctHeight;
            PurityByUVAPctArea = source.PurityByUVAPctArea;
            PurityByUVAPctHeight = source.PurityByUVAPctHeight;
            PurityByUVBPctArea = source.PurityByUVBPctArea;
            PurityByUVBPctHeight = source.PurityByUVBPctHeight;
            PurityByUVCPctArea = source.PurityByUVCPctArea;
            PurityByUVCPctHeight = source.PurityByUVCPctHeight;
        }
        #endregion

        #region Derived values
        /// <summary>"Cpd 3: name" (or the retention time when the compound has no name).</summary>
        public string Label
        {
            get
            {
                // CompoundName never returns null (unset reads as empty), so the Length test is
                // enough to detect a missing name.
                string name = CompoundName;
                if (name.Length == 0)
                {
                    // With no name, the retention time stands in, with three decimals and a
                    // culture-free point: CompoundNumber 3 and RetentionTime 12.3456 give "Cpd 3:
                    // 12.346".
                    name = RetentionTime.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                }
                // The number also uses the invariant culture, so labels look the same under any
                // system locale.
                return "Cpd " + CompoundNumber.ToString(System.Globalization.CultureInfo.InvariantCulture) + ": " + name;
            }
        }

        /// <summary>True when an identification result holds a best hit.</summary>
        public bool IsIdentified
        {
            get
            {
                // The loop stops at the first result that reports an identification result; the
                // order of the results only changes how soon it stops.
                foreach (IResult result in m_results)
                {
                    if (result.ContainIDResult())
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasKnownMass
        {
            // Both checks are needed because an unset Mass reads as 0.0: an unset, zero or
            // negative mass all give false.
            get { return HasValue(ResultAttribute.Mass) && Mass > 0; }
        }

        public bool HasSearchableFormula
        {
            get
            {
                // The summary formula comes from the attributes and is never null;
                // UpdateFromResults can set it from the best combined hit, which can make this
                // property true.
                string formula = SummaryMolecularFormula;
                // TargetMolecularFormula is a field that may be null, so it is turned into an
                // empty string before its length is read.
                return formula.Length > 0 || (TargetMolecularFormula ?? string.Empty).Length > 0;
            }
        }
        #endregion

        #region Results and details
        public IResultList ResultList
        {
            get { return m_results; }
            // Assigning null gives the compound a new empty result list rather than a null one.
            set { m_results = value ?? new ResultList(true); }
        }

        public IEnumerable<ICpdDetails> CpdDetailsList
        {
            // This is a live view of the dictionary's values, not a copy: SetCpdDetails during an
            // enumeration makes the enumerator throw.
            get { return m_details.Values; }
        }

        public ICpdDetails GetCpdDetails(Type algorithmType)
        {
            ICpdDetails details;
            // A null type returns null here instead of reaching TryGetValue, which rejects a null
            // key.
            return algorithmType != null && m_details.TryGetValue(algorithmType, out details) ? details : null;
        }

        public void SetCpdDetails(Type algorithmType, ICpdDetails details)
        {
            // The algorithm type must not be null in either branch, since the dictionary rejects
            // null keys.
            if (details == null)
            {
                m_details.Remove(algorithmType);
            }
            else
            {
                m_details[algorithmType] = details;
            }
        }

        public List<Type> GetFindCompoundAlgorithmTypes()
        {
            // A new list is returned, so callers can change it without touching the compound's
            // details.
            return new List<Type>(m_details.Keys);
        }

        public void UpdateFromResults()
        {
            // First, the values laid over the compound by the previous call's best hit are rolled
            // back. Set clears the ones saved as null, so the compound returns to its state before
            // that overlay. With an own name "A" and a best hit "B", each call restores "A", then
            // saves "A" again and sets "B".
            if (m_ownValues != null)
            {
                foreach (KeyValuePair<ResultAttribute, object> own in m_ownValues)
                {
                    Set(own.Key, own.Value);
                }
                // Clearing the saved values before synchronizing means that, if no best hit exists
                // this time, nothing is restored again on the next call.
                m_ownValues = null;
            }
            // Every result is cleared before any puts its values in: a clear (the combined
            // results' clears every merged-hit attribute) would remove another result's values.
            // The polarity is the compound's own, which no result puts back.
            bool hasPolarity = HasValue(ResultAttribute.IonPolarity);
            IonPolarity polarity = IonPolarity;
            foreach (IResult result in m_results)
            {
                result.ClearCompoundResultAttributes(this);
            }
            foreach (IResult result in m_results)
            {
                result.SynchronizeCompoundResultAttributes(this);
            }
            // The saved polarity is put back only when the compound had one and the results left
            // none; a polarity a result wrote in the second pass is kept.
            if (hasPolarity && !HasValue(ResultAttribute.IonPolarity))
            {
                IonPolarity = polarity;
            }
            // The combined identification leaves its best hit to the compound (its own
            // synchronization does nothing): the hit's name, formula and overall score.
            ICombinedIDResultsPlus combined = m_results.ResultOfType(typeof(ICombinedIDResultsPlus)) as ICombinedIDResultsPlus;
            IMergedIDHitPlus best = combined != null ? combined.GetBest() : null;
            if (best != null)
            {
                // The three values are saved just before they are overwritten, with null standing
                // for an unset attribute so that the next call clears it instead of storing a
                // value.
                m_ownValues = new Dictionary<ResultAttribute, object>();
                foreach (ResultAttribute attribute in new ResultAttribute[] { ResultAttribute.CompoundName, ResultAttribute.SummaryMolecularFormula, ResultAttribute.MergedHitOverallScore })
                {
                    // All three are saved even if the best hit overwrites only some of them;
                    // restoring an untouched value just writes back what the compound already has.
                    m_ownValues[attribute] = HasValue(attribute) ? Value(attribute) : null;
                }
                // Each value is taken from the best hit only when the hit has it: a name only when
                // Cmpd_Name is set, a formula only when non-empty and a score only when not NaN.
                // Otherwise the synchronized value stays.
                if (best.HasValue(ResultAttribute.Cmpd_Name))
                {
                    // A best-hit name that converts to an empty string clears CompoundName through
                    // Set, and Label then falls back to the retention time.
                    CompoundName = best.Value(ResultAttribute.Cmpd_Name).ToString();
                }
                if (best.SummaryMoleculeFormula.Length > 0)
                {
                    SummaryMolecularFormula = best.SummaryMoleculeFormula;
                }
                if (!double.IsNaN(best.MergedIDHitOverallScore))
                {
                    MergedHitOverallScore = best.MergedIDHitOverallScore;
                }
            }
        }
        #endregion

        #region IResultAttributes
        public bool ContainsValueFor(ResultAttribute attribute)
        {
            // This asks the shared definitions whether the attribute is supported, not whether
            // this compound holds a value; HasValue answers that.
            return s_definitions.IsSupported(attribute);
        }

        public List<ResultAttribute> SupportedAttributes
        {
            get { return s_definitions.SupportedAttributes; }
        }

        public void ClearAllValues()
        {
            // Only attribute-backed values are cleared; the fields, results and details stay as
            // they are.
            m_values.ClearAllValues();
        }

        public void ClearValues(ResultAttribute attribute)
        {
            m_values.ClearValues(attribute);
        }

        public bool HasValue(ResultAttribute attribute)
        {
            // A stored zero or false counts as a value; only an unset or cleared attribute gives
            // false.
            return m_values.HasValue(attribute);
        }

        public object RoundedValue(ResultAttribute attribute)
        {
            return m_values.RoundedValue(attribute);
        }

        public IUnitsAndPrecision UnitsAndPrecision(DataValueType dvType)
        {
            return m_values.UnitsAndPrecision(dvType);
        }

        public object Value(ResultAttribute attribute)
        {
            return m_values.Value(attribute);
        }

        public string ValueString(ResultAttribute attribute)
        {
            return m_values.ValueString(attribute);
        }

        public List<ResultAttribute> ValuedAttributes
        {
            // Field-backed values never appear here, even when set.
            get { return m_values.ValuedAttributes; }
        }

        /// <summary>Sets an attribute's value (it must be supported).</summary>
        public void SetValue(ResultAttribute attribute, object value)
        {
            // Writing through Set means null or an empty string clears the attribute, as with the
            // typed setters.
            Set(attribute, value);
        }
        #endregion

        public ICompound Clone()
        {
            // A deep copy of the values and results, but the details objects and saved own values
            // are shared with this compound.
            return new Compound(this);
        }

        object ICloneable.Clone()
        {
            // Both Clone methods produce the same kind of copy; this one only widens the return
            // type for ICloneable callers.
            return Clone();
        }

        public override string ToString()
        {
            // The text is the Label, for example "Cpd 3: Caffeine", or "Cpd 3: 12.346" when there
            // is no name.
            return Label;
        }
    }
}
