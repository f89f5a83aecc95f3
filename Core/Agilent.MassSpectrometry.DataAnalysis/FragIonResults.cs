/*
 * Holds the data produced while the fragment ions of an all-ions compound are confirmed, and the
 * results reported afterward. FragIonProcessInfo is the working record for one fragment.
 * CpdFragmentDetails groups these records with the compound's confirmation settings.
 * FragmentIonInfo keeps each reported value in a ResultAttributeValueDictionary; several setters
 * write one value under two attributes, and getters return NaN, an empty string, false or the enum
 * default when a value is unset. FragAllIonsResultList collects those fragments, clones its
 * entries when copied, and computes its counts from its contents on every read. Both serializable
 * result types read values back under the same string keys they write, so the keys on the read and
 * write sides must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Working record of one fragment ion while the fragments of an all-ions compound are
    /// confirmed: its m/z and source, the peak of its EIC that coelutes with the compound, and
    /// the verdict. Kept with the compound's details so that the fragment EICs can be rebuilt.
    /// </summary>
    [Serializable]
    public class FragIonProcessInfo
    {
        /// <summary>
        /// The fragment's m/z; the constructor sets it to NaN, so a fragment that was never given a
        /// value does not read as zero.
        /// </summary>
        public double mz;
        public string notes;
        /// <summary>
        /// Starts false and is set only once the fragment has been judged against its coeluting EIC
        /// peak.
        /// </summary>
        public bool ionConfirmed;
        public bool referenceIon;
        public string parentCpdName;
        public FragmentIonSource fragIonSource;
        /// <summary>
        /// This and the other doubles down to optimalFV start as NaN from the constructor, which
        /// marks them as not yet computed.
        /// </summary>
        public double coelutionScore;
        public double height;
        public double signalToNoise;
        public double targetPkRT;
        public double retentionTimeDiff;
        public double optimalCE;
        public double optimalFV;
        /// <summary>
        /// Starts at -1, which marks that no target peak index has been stored yet.
        /// </summary>
        public int targetPkIndex;

        /// <summary>The peaks found in the fragment's EIC.</summary>
        public IPeakList chromPkList;

        /// <summary>The abundances of the fragment's EIC (its times are the compound's master times).</summary>
        public float[] abundanceList;

        /// <summary>The filter the fragment's EIC was extracted with.</summary>
        public IBDAChromFilter chromFilter;

        /// <summary>The scans the fragment's EIC was extracted from.</summary>
        public MSOverallScanRecordInfo msOverallScanRecordInfo;

        /// <summary>The EIC peak coeluting with the compound.</summary>
        [NonSerialized]
        public IChromPeak targetPk;

        /// <summary>The fragment's EIC while it is processed.</summary>
        [NonSerialized]
        public IChromatogram fragCoreEic;

        /// <summary>
        /// Sets every double field to NaN, both strings to empty and targetPkIndex to -1. The
        /// booleans stay false, fragIonSource keeps its default, and the list, array, filter and
        /// EIC references stay null. targetPk and fragCoreEic are NonSerialized, so they are also
        /// null after the record is deserialized, even when they were set before.
        /// </summary>
        public FragIonProcessInfo()
        {
            mz = double.NaN;
            notes = string.Empty;
            parentCpdName = string.Empty;
            coelutionScore = double.NaN;
            height = double.NaN;
            signalToNoise = double.NaN;
            targetPkRT = double.NaN;
            retentionTimeDiff = double.NaN;
            optimalCE = double.NaN;
            optimalFV = double.NaN;
            targetPkIndex = -1;
        }
    }

    /// <summary>
    /// The fragment confirmation settings and working records of an all-ions compound.
    /// </summary>
    public interface ICpdFragmentDetails
    {
        /// <summary>
        /// One collision energy per entry. CpdFragmentDetails leaves this null until it is
        /// assigned.
        /// </summary>
        double[] CEHighE { get; set; }

        double[] FVHighE { get; set; }

        bool bMultipleCEs { get; set; }

        DeviceType DevType { get; set; }

        DesiredMSStorageType MSStorageType { get; set; }

        /// <summary>True when the parent is confirmed by a number of fragments, else by a percentage.</summary>
        bool BConfirmBasedOnAbsNum { get; set; }

        bool bMolecularIonOptional { get; set; }

        bool bUseRefIon { get; set; }

        /// <summary>
        /// The count of confirmed fragments needed when BConfirmBasedOnAbsNum is true.
        /// </summary>
        int NumOfConfFragRequired { get; set; }

        /// <summary>
        /// The percentage threshold used when BConfirmBasedOnAbsNum is false.
        /// </summary>
        double ConfirmPercentThreshold { get; set; }

        /// <summary>
        /// One working record per fragment ion of the compound.
        /// </summary>
        FragIonProcessInfo[] FragIonProcessInfo { get; set; }

        int TotalConsolidatedFragIons { get; set; }

        /// <summary>The times shared by the fragment EICs.</summary>
        double[] XArrayMaster { get; set; }
    }

    /// <summary>
    /// The fragment confirmation settings and working records of an all-ions compound.
    /// </summary>
    [Serializable]
    public class CpdFragmentDetails : ICpdFragmentDetails
    {
        /// <summary>
        /// Gives only FragIonProcessInfo a value: an empty array rather than null, so it can be
        /// looped over at once. CEHighE, FVHighE and XArrayMaster stay null, and the numbers and
        /// flags stay zero or false until they are set.
        /// </summary>
        public CpdFragmentDetails()
        {
            FragIonProcessInfo = new FragIonProcessInfo[0];
        }

        public double[] CEHighE { get; set; }

        public double[] FVHighE { get; set; }

        public bool bMultipleCEs { get; set; }

        public DeviceType DevType { get; set; }

        public DesiredMSStorageType MSStorageType { get; set; }

        public bool BConfirmBasedOnAbsNum { get; set; }

        public bool bMolecularIonOptional { get; set; }

        public bool bUseRefIon { get; set; }

        public int NumOfConfFragRequired { get; set; }

        public double ConfirmPercentThreshold { get; set; }

        public FragIonProcessInfo[] FragIonProcessInfo { get; set; }

        public int TotalConsolidatedFragIons { get; set; }

        public double[] XArrayMaster { get; set; }
    }

    /// <summary>
    /// One fragment ion of an all-ions compound as reported: m/z, its EIC peak, the coelution
    /// score and whether it confirms the compound.
    /// </summary>
    public interface IFragmentIonInfo
    {
        double MZ { get; set; }

        double Height { get; set; }

        double RetentionTime { get; set; }

        double RetentionTimeDiff { get; set; }

        double SignalToNoise { get; set; }

        double CollisionEnergy { get; set; }

        double FragmentorVoltage { get; set; }

        /// <summary>
        /// The member name is spelled this way in both the interface and the implementation, so any
        /// rename must change both.
        /// </summary>
        double CoeultionScore { get; set; }

        string FragmentIonsNotes { get; set; }

        bool IonConfirmed { get; set; }

        string FragIonParentCpdName { get; set; }

        FragmentIonSource FragIonSource { get; set; }

        string DbCpdName { get; set; }

        /// <summary>Marks the fragment as not confirming the compound, adding the note.</summary>
        void DisqualifyFragIon(string note);
    }

    /// <summary>
    /// The fragment ions of an all-ions compound and whether they confirm it.
    /// </summary>
    public interface IFragAllIonsResultList : ICoreList<IFragmentIonInfo>, IResult
    {
        bool ParentCpdConfirmed { get; set; }

        double AvgFragCoelutionScore { get; set; }

        int NumFragConfirmed { get; }

        int NumFragIonEvaluated { get; }
    }

    /// <summary>
    /// One fragment ion of an all-ions compound, its values kept as result attributes.
    /// </summary>
    [Serializable]
    public class FragmentIonInfo : IFragmentIonInfo, IResultAttributes, ICloneable, ISerializable
    {
        /// <summary>
        /// Built once by CreateAttributeDefinitions and shared by every instance. The deserializing
        /// constructor sets it back onto the dictionary it has just read.
        /// </summary>
        private static readonly AttributeDefinitions s_attrDefs = CreateAttributeDefinitions();
        /// <summary>
        /// Holds every value of this fragment. The typed properties below are views onto this
        /// dictionary rather than separate fields.
        /// </summary>
        private ResultAttributeValueDictionary m_valueDict;

        /// <summary>
        /// Declares each attribute a fragment can hold, with its CLR type. The first seven also
        /// take a DataValueType, which selects their units and precision. Four pairs hold one value
        /// under two names: MZ/MZTHEORETICAL, Height/Y, CoeultionScore/COELUTIONSCORE and
        /// FragIonSource/FragmentIonPeakAssignmentMethod. The setters keep each pair in step.
        /// </summary>
        private static AttributeDefinitions CreateAttributeDefinitions()
        {
            AttributeDefinitions attrDefs = new AttributeDefinitions("FragmentIonInfo");
            attrDefs.Add(ResultAttribute.MZ, typeof(double), DataValueType.MassToChargeRatio);
            attrDefs.Add(ResultAttribute.MZTHEORETICAL, typeof(double), DataValueType.MassToChargeRatio);
            attrDefs.Add(ResultAttribute.Height, typeof(double), DataValueType.AbsoluteIntensity);
            attrDefs.Add(ResultAttribute.Y, typeof(double), DataValueType.AbsoluteIntensity);
            attrDefs.Add(ResultAttribute.RetentionTime, typeof(double), DataValueType.Time);
            attrDefs.Add(ResultAttribute.RetentionTimeDiff, typeof(double), DataValueType.TimeDiff);
            attrDefs.Add(ResultAttribute.SignalToNoise, typeof(double), DataValueType.Significance);
            attrDefs.Add(ResultAttribute.CollisionEnergy, typeof(double));
            attrDefs.Add(ResultAttribute.FragmentorVoltage, typeof(double));
            attrDefs.Add(ResultAttribute.CoeultionScore, typeof(double));
            attrDefs.Add(ResultAttribute.COELUTIONSCORE, typeof(double));
            attrDefs.Add(ResultAttribute.FragmentIonsNotes, typeof(string));
            attrDefs.Add(ResultAttribute.IonConfirmation, typeof(bool));
            attrDefs.Add(ResultAttribute.FragIonParentCpdName, typeof(string));
            attrDefs.Add(ResultAttribute.FragIonSource, typeof(FragmentIonSource));
            attrDefs.Add(ResultAttribute.FragmentIonPeakAssignmentMethod, typeof(FragmentIonSource));
            attrDefs.Add(ResultAttribute.DbCompoundName, typeof(string));
            attrDefs.Add(ResultAttribute.All, typeof(bool));
            return attrDefs;
        }

        /// <summary>
        /// OwningClass takes the runtime type name, so a subclass reports its own name.
        /// </summary>
        public FragmentIonInfo()
        {
            m_valueDict = new ResultAttributeValueDictionary(s_attrDefs);
            m_valueDict.OwningClass = GetType().Name;
            // Every fragment of the all-ions results is reported.
            m_valueDict[ResultAttribute.All] = true;
        }

        /// <summary>
        /// Used by Clone. The copy gets its own new ResultAttributeValueDictionary built from the
        /// source's, so later writes to one object go to a different dictionary than writes to the
        /// other.
        /// </summary>
        public FragmentIonInfo(FragmentIonInfo source)
        {
            m_valueDict = new ResultAttributeValueDictionary(source.m_valueDict);
        }

        /// <summary>
        /// Reads the dictionary under the same key that GetObjectData writes. It then reattaches
        /// the shared definitions and gives the dictionary a new UnitDictionary.
        /// </summary>
        protected FragmentIonInfo(SerializationInfo info, StreamingContext context)
        {
            m_valueDict = (ResultAttributeValueDictionary)info.GetValue("FragmentIonInfo+m_valueDict", typeof(ResultAttributeValueDictionary));
            m_valueDict.AttrDefDictionary = s_attrDefs;
            m_valueDict.UnitDictionary = new UnitDictionary();
        }

        /// <summary>
        /// Writes only the value dictionary; the typed properties need nothing else, because they
        /// read from it.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FragmentIonInfo+m_valueDict", m_valueDict, typeof(ResultAttributeValueDictionary));
        }

        public object Clone()
        {
            return new FragmentIonInfo(this);
        }

        /// <summary>
        /// Returns NaN for an unset attribute. The cast assumes the stored object is a boxed
        /// double, as the definitions declare for every attribute passed here.
        /// </summary>
        private double GetDouble(ResultAttribute attribute)
        {
            return m_valueDict.HasValue(attribute) ? (double)m_valueDict[attribute] : double.NaN;
        }

        /// <summary>
        /// The m/z; kept also as the theoretical m/z the CEF file names.
        /// </summary>
        public double MZ
        {
            get { return GetDouble(ResultAttribute.MZ); }
            set
            {
                // Both attributes are written, so reading MZ or MZTHEORETICAL gives the same
                // number; for example, setting 301.14 stores 301.14 under both.
                m_valueDict[ResultAttribute.MZ] = value;
                m_valueDict[ResultAttribute.MZTHEORETICAL] = value;
            }
        }

        /// <summary>
        /// The height of the EIC peak; kept also as the Y value the CEF file names.
        /// </summary>
        public double Height
        {
            get { return GetDouble(ResultAttribute.Height); }
            set
            {
                // Height and Y are written together, in the same way as the m/z pair.
                m_valueDict[ResultAttribute.Height] = value;
                m_valueDict[ResultAttribute.Y] = value;
            }
        }

        public double RetentionTime
        {
            get { return GetDouble(ResultAttribute.RetentionTime); }
            set { m_valueDict[ResultAttribute.RetentionTime] = value; }
        }

        public double RetentionTimeDiff
        {
            get { return GetDouble(ResultAttribute.RetentionTimeDiff); }
            set { m_valueDict[ResultAttribute.RetentionTimeDiff] = value; }
        }

        public double SignalToNoise
        {
            get { return GetDouble(ResultAttribute.SignalToNoise); }
            set { m_valueDict[ResultAttribute.SignalToNoise] = value; }
        }

        public double CollisionEnergy
        {
            get { return GetDouble(ResultAttribute.CollisionEnergy); }
            set { m_valueDict[ResultAttribute.CollisionEnergy] = value; }
        }

        public double FragmentorVoltage
        {
            get { return GetDouble(ResultAttribute.FragmentorVoltage); }
            set { m_valueDict[ResultAttribute.FragmentorVoltage] = value; }
        }

        /// <summary>
        /// The coelution score; kept also under the name the CEF file uses.
        /// </summary>
        public double CoeultionScore
        {
            get { return GetDouble(ResultAttribute.CoeultionScore); }
            set
            {
                // Written under both score attributes so that both names report the same coelution
                // score.
                m_valueDict[ResultAttribute.CoeultionScore] = value;
                m_valueDict[ResultAttribute.COELUTIONSCORE] = value;
            }
        }

        public string FragmentIonsNotes
        {
            // An unset note reads as an empty string rather than null, which DisqualifyFragIon
            // relies on when it appends.
            get { return m_valueDict.HasValue(ResultAttribute.FragmentIonsNotes) ? (string)m_valueDict[ResultAttribute.FragmentIonsNotes] : string.Empty; }
            set { m_valueDict[ResultAttribute.FragmentIonsNotes] = value; }
        }

        public bool IonConfirmed
        {
            // An unset value reads as false, so a fragment whose confirmation was never stored is
            // not counted by NumFragConfirmed.
            get { return m_valueDict.HasValue(ResultAttribute.IonConfirmation) && (bool)m_valueDict[ResultAttribute.IonConfirmation]; }
            set { m_valueDict[ResultAttribute.IonConfirmation] = value; }
        }

        public string FragIonParentCpdName
        {
            get { return m_valueDict.HasValue(ResultAttribute.FragIonParentCpdName) ? (string)m_valueDict[ResultAttribute.FragIonParentCpdName] : string.Empty; }
            set { m_valueDict[ResultAttribute.FragIonParentCpdName] = value; }
        }

        /// <summary>
        /// Where the fragment m/z came from; kept also as the peak assignment method the CEF file
        /// names.
        /// </summary>
        public FragmentIonSource FragIonSource
        {
            // An unset source reads as default(FragmentIonSource), the enum's zero value.
            get { return m_valueDict.HasValue(ResultAttribute.FragIonSource) ? (FragmentIonSource)m_valueDict[ResultAttribute.FragIonSource] : default(FragmentIonSource); }
            set
            {
                // Both source attributes get the same value, so the two names stay equal.
                m_valueDict[ResultAttribute.FragIonSource] = value;
                m_valueDict[ResultAttribute.FragmentIonPeakAssignmentMethod] = value;
            }
        }

        public string DbCpdName
        {
            get { return m_valueDict.HasValue(ResultAttribute.DbCompoundName) ? (string)m_valueDict[ResultAttribute.DbCompoundName] : string.Empty; }
            set { m_valueDict[ResultAttribute.DbCompoundName] = value; }
        }

        /// <summary>
        /// Clears the confirmation and appends the note directly after any existing notes, with no
        /// separator. For example, existing notes "Low S/N;" plus "RT shift;" give "Low S/N;RT
        /// shift;". When the existing notes are null or empty, the note replaces them.
        /// </summary>
        public void DisqualifyFragIon(string note)
        {
            IonConfirmed = false;
            FragmentIonsNotes = string.IsNullOrEmpty(FragmentIonsNotes) ? note : FragmentIonsNotes + note;
        }

        #region IResultAttributes Members

        /// <summary>
        /// Each IResultAttributes member forwards to m_valueDict. HasValue is public; the others
        /// are reachable only through the interface.
        /// </summary>
        void IResultAttributes.ClearAllValues()
        {
            m_valueDict.ClearAllValues();
        }

        void IResultAttributes.ClearValues(ResultAttribute attribute)
        {
            m_valueDict.ClearValues(attribute);
        }

        public bool HasValue(ResultAttribute attribute)
        {
            return m_valueDict.HasValue(attribute);
        }

        object IResultAttributes.RoundedValue(ResultAttribute attribute)
        {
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
            get { return m_valueDict.ValuedAttributes; }
        }

        #endregion
    }

    /// <summary>
    /// The fragment ions of an all-ions compound and whether they confirm it.
    /// </summary>
    [Serializable]
    public class FragAllIonsResultList : CoreList<IFragmentIonInfo>, IFragAllIonsResultList
    {
        /// <summary>
        /// Starts false, so a new list reports no ID result until the parent is marked confirmed.
        /// </summary>
        private bool m_parentCpdConfirmed;
        /// <summary>
        /// NaN until a score is assigned, which keeps it distinct from a real average of zero.
        /// </summary>
        private double m_avgFragCoelutionScore = double.NaN;

        public FragAllIonsResultList()
        {
        }

        /// <summary>
        /// Each entry that implements ICloneable (FragmentIonInfo does) is cloned, so the copy does
        /// not share those fragments with the source. Any other implementation is added as the same
        /// reference. The flag and the average score are copied as values.
        /// </summary>
        public FragAllIonsResultList(FragAllIonsResultList source)
        {
            foreach (IFragmentIonInfo info in source)
            {
                ICloneable cloneable = info as ICloneable;
                Add(cloneable != null ? (IFragmentIonInfo)cloneable.Clone() : info);
            }
            m_parentCpdConfirmed = source.m_parentCpdConfirmed;
            m_avgFragCoelutionScore = source.m_avgFragCoelutionScore;
        }

        /// <summary>
        /// Reads the two fields under the same keys that VGetObjectData writes, after the base
        /// class has restored the entries.
        /// </summary>
        protected FragAllIonsResultList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_parentCpdConfirmed = info.GetBoolean("FragAllIonsResultList+m_parentCpdConfirmed");
            m_avgFragCoelutionScore = info.GetDouble("FragAllIonsResultList+m_avgFragCoelutionScore");
        }

        /// <summary>
        /// The base class writes the entries first; then the two list-level values are added.
        /// </summary>
        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue("FragAllIonsResultList+m_parentCpdConfirmed", m_parentCpdConfirmed);
            info.AddValue("FragAllIonsResultList+m_avgFragCoelutionScore", m_avgFragCoelutionScore);
        }

        /// <summary>
        /// Cloning goes through the copy constructor, so it follows the same per-entry cloning
        /// rule.
        /// </summary>
        protected override object VMakeClone()
        {
            return new FragAllIonsResultList(this);
        }

        public bool ParentCpdConfirmed
        {
            get { return m_parentCpdConfirmed; }
            set { m_parentCpdConfirmed = value; }
        }

        public double AvgFragCoelutionScore
        {
            get { return m_avgFragCoelutionScore; }
            set { m_avgFragCoelutionScore = value; }
        }

        /// <summary>
        /// Counted afresh on each read by walking the list. For example, entries with IonConfirmed
        /// true, false and true give 2.
        /// </summary>
        public int NumFragConfirmed
        {
            get
            {
                int count = 0;
                foreach (IFragmentIonInfo info in this)
                {
                    if (info.IonConfirmed)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Every entry counts as evaluated, whether it was confirmed or disqualified.
        /// </summary>
        public int NumFragIonEvaluated
        {
            get { return Count; }
        }

        #region IResult Members

        /// <summary>
        /// The compound's fragment values are set when the list is made (UpdateCpdWithAllIonsResults).
        /// </summary>
        void IResult.SynchronizeCompoundResultAttributes(ICompound compound)
        {
        }

        /// <summary>
        /// Does nothing, so clearing leaves the compound's fragment values unchanged.
        /// </summary>
        void IResult.ClearCompoundResultAttributes(ICompound compound)
        {
        }

        /// <summary>
        /// Reports an ID result only when the parent compound is marked confirmed, however many
        /// fragments the list holds.
        /// </summary>
        bool IResult.ContainIDResult()
        {
            return m_parentCpdConfirmed;
        }

        #endregion
    }
}
