/*
 * Holds the results of a find-by-formula search. A hit, FbfResult, is a list of measured peaks
 * (MsPeakInfo) and keeps its scores, target and database values in one dictionary keyed by
 * property name. Unset keys read as a default (NaN, null, -1, false or Unknown), and every write
 * calls MarkAsChanged. FbfResultList is a list of hits plus the confirmed fragment ions; its copy
 * constructor and serialization carry both. Through IResult it takes the hit marked Best, else the
 * first, and writes its formula, mass, score, name and ids into a compound. The mass written comes
 * from AverageObservedMass, falling back to the target mass.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// One measured peak of an ion species cluster, with the abundance and m/z predicted for it
    /// from the formula.
    /// </summary>
    public interface IMsPeakInfo
    {
        double Mz { get; set; }

        double Abundance { get; set; }

        /// <summary>Largest abundance of the peak's points.</summary>
        double MaxY { get; set; }

        /// <summary>Abundance predicted from the formula (NaN when no predicted peak matched).</summary>
        double CalculatedAbundance { get; set; }

        /// <summary>m/z predicted from the formula (NaN when no predicted peak matched).</summary>
        double CalculatedMz { get; set; }

        /// <summary>
        /// AverageObservedMass parses this text with SpeciesDefinition.Parse and groups peaks by
        /// it; an empty value leaves the peak out of that mass.
        /// </summary>
        string IonSpecies { get; set; }

        int ChargeState { get; set; }

        int StartIdx { get; set; }

        int EndIdx { get; set; }

        double Resolution { get; set; }

        double Width { get; set; }

        bool Saturated { get; set; }
    }

    /// <summary>
    /// The scores of one ion species of a find-by-formula hit.
    /// </summary>
    public interface IIonSpeciesScores
    {
        string Species { get; set; }

        double MassScore { get; set; }

        double AbundanceScore { get; set; }

        double SpacingScore { get; set; }

        double MsScore { get; set; }
    }

    /// <summary>
    /// One find-by-formula hit: the target (formula, mass, database values), its scores and the
    /// measured peaks of its ion species.
    /// </summary>
    public interface IFbfResult : ICoreList<IMsPeakInfo>
    {
        /// <summary>
        /// FbfResultList.BestHit returns the first hit with this set, so when several hits are
        /// marked only the earliest one counts.
        /// </summary>
        bool Best { get; set; }

        IonPolarity IonPolarity { get; set; }

        /// <summary>Formula of the target, in angle brackets when the hit is flagged.</summary>
        string TargetFormula { get; set; }

        /// <summary>The target formula without angle brackets.</summary>
        string BareFormula { get; }

        double TargetMass { get; set; }

        /// <summary>Neutral mass computed from the measured peaks of the hit's ion species.</summary>
        double AverageObservedMass { get; }

        double MatchScore { get; set; }

        double MassScore { get; set; }

        double IsotopeAbundanceScore { get; set; }

        double IsotopeSpacingScore { get; set; }

        double RetentionTimeScore { get; set; }

        IIonSpeciesScores[] IonSpeciesScores { get; set; }

        /// <summary>Compound name, in angle brackets when the hit is flagged.</summary>
        string DbCompoundName { get; set; }

        /// <summary>The compound name without angle brackets.</summary>
        string BareCompoundName { get; }

        int DbCompoundId { get; set; }

        double DbMass { get; set; }

        double DbRT { get; set; }

        string DbCasId { get; set; }

        string DbHmpId { get; set; }

        string DbKeggId { get; set; }

        string DbLipidId { get; set; }

        string DbMetlinId { get; set; }

        string DbSwissProtId { get; set; }

        string DbNotes { get; set; }

        string DbStructure { get; set; }

        string DbLinks { get; set; }

        string DbLocation { get; set; }

        string DbDigestEnzyme { get; set; }

        string DbModifications { get; set; }

        string DbPredictedModifications { get; set; }

        string DbSequence { get; set; }

        string DbSequenceName { get; set; }

        string DbSequenceType { get; set; }

        /// <summary>True when any database value is set.</summary>
        bool HasDbValues { get; }
    }

    /// <summary>
    /// The find-by-formula hits of a compound or spectrum; one of them is the best.
    /// </summary>
    public interface IFbfResultList : ICoreList<IFbfResult>, IResult
    {
        /// <summary>The hit marked best, or null.</summary>
        IFbfResult BestHit { get; }

        /// <summary>The hit marked best, else the first hit, else null.</summary>
        IFbfResult BestOrFirstHit { get; }
    }

    /// <summary>
    /// One measured peak of an ion species cluster.
    /// </summary>
    [Serializable]
    public class MsPeakInfo : IMsPeakInfo
    {
        /// <summary>
        /// NaN marks a value not measured or not matched, and -1 an index not set.
        /// AverageObservedMass skips peaks with an empty IonSpecies or a NaN Mz, so a peak left at
        /// these defaults never counts. ChargeState stays 0 and Saturated false.
        /// </summary>
        public MsPeakInfo()
        {
            Mz = double.NaN;
            Abundance = double.NaN;
            MaxY = double.NaN;
            CalculatedAbundance = double.NaN;
            CalculatedMz = double.NaN;
            IonSpecies = string.Empty;
            StartIdx = -1;
            EndIdx = -1;
            Resolution = double.NaN;
            Width = double.NaN;
        }

        public double Mz { get; set; }

        public double Abundance { get; set; }

        public double MaxY { get; set; }

        public double CalculatedAbundance { get; set; }

        public double CalculatedMz { get; set; }

        public string IonSpecies { get; set; }

        public int ChargeState { get; set; }

        public int StartIdx { get; set; }

        public int EndIdx { get; set; }

        public double Resolution { get; set; }

        public double Width { get; set; }

        public bool Saturated { get; set; }
    }

    /// <summary>
    /// The scores of one ion species of a find-by-formula hit.
    /// </summary>
    [Serializable]
    public class IonSpeciesScores : IIonSpeciesScores
    {
        public IonSpeciesScores()
        {
            Species = string.Empty;
        }

        public string Species { get; set; }

        public double MassScore { get; set; }

        public double AbundanceScore { get; set; }

        public double SpacingScore { get; set; }

        public double MsScore { get; set; }
    }

    /// <summary>
    /// One find-by-formula hit.
    /// </summary>
    [Serializable]
    public class FbfResult : CoreList<IMsPeakInfo>, IFbfResult
    {
        /// <summary>
        /// All hit values live here instead of in fields. An absent key means the getter's default
        /// applies, and HasDbValues finds database values by the Db prefix of these keys, so a new
        /// database property needs a key starting with Db.
        /// </summary>
        private Dictionary<string, object> m_values = new Dictionary<string, object>();

        public FbfResult()
        {
        }

        public FbfResult(FbfResult source)
            : base(source)
        {
            // The dictionary is a new one, but the stored objects are shared: an IonSpeciesScores
            // array set on the source is the same array in the copy.
            m_values = new Dictionary<string, object>(source.m_values);
        }

        protected FbfResult(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one VGetObjectData writes, or deserializing fails.
            m_values = (Dictionary<string, object>)info.GetValue("FbfResult+m_values", typeof(Dictionary<string, object>));
        }

        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue("FbfResult+m_values", m_values, typeof(Dictionary<string, object>));
        }

        protected override object VMakeClone()
        {
            return new FbfResult(this);
        }

        /// <summary>
        /// The text without one enclosing pair of angle brackets (the mark of a flagged hit).
        /// </summary>
        public static string UndecoratedString(string text)
        {
            // Null and empty text come back unchanged.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            // Example: "<C6H12O6>" becomes "C6H12O6", "<>" becomes empty, and "<C6" or "C6>" come
            // back as they are. Only one pair is removed, so "<<X>>" becomes "<X>".
            if (text.Length >= 2 && text[0] == '<' && text[text.Length - 1] == '>')
            {
                return text.Substring(1, text.Length - 2);
            }
            return text;
        }

        private T Get<T>(string name, T defaultValue)
        {
            object value;
            // The cast unboxes, so the stored object must be exactly of type T. Each property
            // reads with the same type its setter stores, which keeps this from throwing.
            return m_values.TryGetValue(name, out value) ? (T)value : defaultValue;
        }

        private void Set(string name, object value)
        {
            // There is no comparison with the old value, so setting a property to the value it
            // already has still calls MarkAsChanged.
            m_values[name] = value;
            MarkAsChanged();
        }

        public bool Best
        {
            get { return Get("Best", false); }
            set { Set("Best", value); }
        }

        public IonPolarity IonPolarity
        {
            get { return Get("IonPolarity", IonPolarity.Unknown); }
            set { Set("IonPolarity", value); }
        }

        public string TargetFormula
        {
            get { return Get<string>("TargetFormula", null); }
            set { Set("TargetFormula", value); }
        }

        public string BareFormula
        {
            get { return UndecoratedString(TargetFormula); }
        }

        public double TargetMass
        {
            // NaN when unset. SynchronizeCompoundResultAttributes treats NaN as having no target
            // mass.
            get { return Get("TargetMass", double.NaN); }
            set { Set("TargetMass", value); }
        }

        /// <summary>
        /// The mean of the neutral masses that the lowest measured m/z of each ion species gives.
        /// </summary>
        public double AverageObservedMass
        {
            get
            {
                // First pass: for each ion species, keep the peak with the lowest m/z. Species
                // names are compared case-sensitively as dictionary keys.
                Dictionary<string, IMsPeakInfo> lowest = new Dictionary<string, IMsPeakInfo>();
                foreach (IMsPeakInfo info in this)
                {
                    if (string.IsNullOrEmpty(info.IonSpecies) || double.IsNaN(info.Mz))
                    {
                        continue;
                    }
                    IMsPeakInfo found;
                    // The comparison is strict, so on equal m/z the earlier peak in the list is
                    // kept.
                    if (!lowest.TryGetValue(info.IonSpecies, out found) || info.Mz < found.Mz)
                    {
                        lowest[info.IonSpecies] = info;
                    }
                }
                double sum = 0;
                int count = 0;
                foreach (IMsPeakInfo info in lowest.Values)
                {
                    ISpeciesDefinition species;
                    try
                    {
                        // A species text that Parse rejects with FormatException drops only that
                        // species from the mean instead of failing the whole property.
                        species = SpeciesDefinition.Parse(info.IonSpecies);
                    }
                    catch (FormatException)
                    {
                        continue;
                    }
                    // Example: if the lowest peak of one species gives a neutral mass of 180.06
                    // and that of another gives 180.08, the result is 180.07.
                    sum += species.NeutralMassOfM(info.Mz);
                    count++;
                }
                // NaN when no species gave a mass, such as for a hit with no peaks.
                return count > 0 ? sum / count : double.NaN;
            }
        }

        public double MatchScore
        {
            get { return Get("MatchScore", double.NaN); }
            set { Set("MatchScore", value); }
        }

        public double MassScore
        {
            get { return Get("MassScore", double.NaN); }
            set { Set("MassScore", value); }
        }

        public double IsotopeAbundanceScore
        {
            get { return Get("IsotopeAbundanceScore", double.NaN); }
            set { Set("IsotopeAbundanceScore", value); }
        }

        public double IsotopeSpacingScore
        {
            get { return Get("IsotopeSpacingScore", double.NaN); }
            set { Set("IsotopeSpacingScore", value); }
        }

        public double RetentionTimeScore
        {
            get { return Get("RetentionTimeScore", double.NaN); }
            set { Set("RetentionTimeScore", value); }
        }

        public IIonSpeciesScores[] IonSpeciesScores
        {
            get { return Get<IIonSpeciesScores[]>("IonSpeciesScores", null); }
            set { Set("IonSpeciesScores", value); }
        }

        public string DbCompoundName
        {
            get { return Get<string>("DbCompoundName", null); }
            set { Set("DbCompoundName", value); }
        }

        public string BareCompoundName
        {
            get { return UndecoratedString(DbCompoundName); }
        }

        public int DbCompoundId
        {
            // -1 when unset. HasDbValues still counts this key once it has been set, even to -1.
            get { return Get("DbCompoundId", -1); }
            set { Set("DbCompoundId", value); }
        }

        public double DbMass
        {
            get { return Get("DbMass", double.NaN); }
            set { Set("DbMass", value); }
        }

        public double DbRT
        {
            get { return Get("DbRT", double.NaN); }
            set { Set("DbRT", value); }
        }

        public string DbCasId
        {
            get { return Get<string>("DbCasId", null); }
            set { Set("DbCasId", value); }
        }

        public string DbHmpId
        {
            get { return Get<string>("DbHmpId", null); }
            set { Set("DbHmpId", value); }
        }

        public string DbKeggId
        {
            get { return Get<string>("DbKeggId", null); }
            set { Set("DbKeggId", value); }
        }

        public string DbLipidId
        {
            get { return Get<string>("DbLipidId", null); }
            set { Set("DbLipidId", value); }
        }

        public string DbMetlinId
        {
            get { return Get<string>("DbMetlinId", null); }
            set { Set("DbMetlinId", value); }
        }

        public string DbSwissProtId
        {
            get { return Get<string>("DbSwissProtId", null); }
            set { Set("DbSwissProtId", value); }
        }

        public string DbNotes
        {
            get { return Get<string>("DbNotes", null); }
            set { Set("DbNotes", value); }
        }

        public string DbStructure
        {
            get { return Get<string>("DbStructure", null); }
            set { Set("DbStructure", value); }
        }

        public string DbLinks
        {
            get { return Get<string>("DbLinks", null); }
            set { Set("DbLinks", value); }
        }

        public string DbLocation
        {
            get { return Get<string>("DbLocation", null); }
            set { Set("DbLocation", value); }
        }

        public string DbDigestEnzyme
        {
            get { return Get<string>("DbDigestEnzyme", null); }
            set { Set("DbDigestEnzyme", value); }
        }

        public string DbModifications
        {
            get { return Get<string>("DbModifications", null); }
            set { Set("DbModifications", value); }
        }

        public string DbPredictedModifications
        {
            get { return Get<string>("DbPredictedModifications", null); }
            set { Set("DbPredictedModifications", value); }
        }

        public string DbSequence
        {
            get { return Get<string>("DbSequence", null); }
            set { Set("DbSequence", value); }
        }

        public string DbSequenceName
        {
            get { return Get<string>("DbSequenceName", null); }
            set { Set("DbSequenceName", value); }
        }

        public string DbSequenceType
        {
            get { return Get<string>("DbSequenceType", null); }
            set { Set("DbSequenceType", value); }
        }

        public bool HasDbValues
        {
            get
            {
                // Only stored keys are checked. A Db value never set, or set to null, does not
                // count, while an empty string does. DbCompoundId, DbMass and DbRT count once set,
                // even to -1 or NaN, because their boxed values are never null.
                foreach (string name in m_values.Keys)
                {
                    if (name.StartsWith("Db", StringComparison.Ordinal) && m_values[name] != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    /// <summary>
    /// The find-by-formula hits of a compound or spectrum, and the fragment ions confirmed for
    /// them.
    /// </summary>
    [Serializable]
    public class FbfResultList : CoreList<IFbfResult>, IFbfResultList
    {
        /// <summary>
        /// Never null: the setter replaces null with an empty list, so callers can use the list
        /// without checking.
        /// </summary>
        private CoreList<IFragmentIonInfo> m_fragmentIonInfoList = new CoreList<IFragmentIonInfo>();

        public FbfResultList()
        {
        }

        /// <summary>
        /// Each hit is cloned, so the copy owns its hits and changing one leaves the source alone.
        /// The fragment list is a new list built from the source's list; its items are not cloned
        /// here.
        /// </summary>
        public FbfResultList(FbfResultList source)
        {
            foreach (IFbfResult result in source)
            {
                Add((IFbfResult)result.Clone());
            }
            m_fragmentIonInfoList = new CoreList<IFragmentIonInfo>(source.m_fragmentIonInfoList);
        }

        protected FbfResultList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one VGetObjectData writes.
            m_fragmentIonInfoList = (CoreList<IFragmentIonInfo>)info.GetValue("FbfResultList+m_fragmentIonInfoList", typeof(CoreList<IFragmentIonInfo>));
        }

        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context);
            info.AddValue("FbfResultList+m_fragmentIonInfoList", m_fragmentIonInfoList, typeof(CoreList<IFragmentIonInfo>));
        }

        protected override object VMakeClone()
        {
            return new FbfResultList(this);
        }

        /// <summary>
        /// The fragment ions confirmed for the hits.
        /// </summary>
        public CoreList<IFragmentIonInfo> FragmentIonInfoList
        {
            get { return m_fragmentIonInfoList; }
            set { m_fragmentIonInfoList = value ?? new CoreList<IFragmentIonInfo>(); }
        }

        public IFbfResult BestHit
        {
            get
            {
                // Returns the first hit with Best set and ignores any later ones. Null on an empty
                // list or when no hit is marked.
                foreach (IFbfResult result in this)
                {
                    if (result.Best)
                    {
                        return result;
                    }
                }
                return null;
            }
        }

        public IFbfResult BestOrFirstHit
        {
            get
            {
                IFbfResult best = BestHit;
                // Falls back to the first hit only when none is marked; the result is null only
                // for an empty list.
                if (best == null && Count > 0)
                {
                    best = this[0];
                }
                return best;
            }
        }

        #region IResult Members

        /// <summary>
        /// Puts the best (else first) hit into the compound: its formula (target and summary
        /// formula), the neutral mass measured (the target mass when none was measured), the
        /// match score, and the database name and ids of a database target.
        /// </summary>
        void IResult.SynchronizeCompoundResultAttributes(ICompound compound)
        {
            IFbfResult hit = BestOrFirstHit;
            // An empty list gives no hit, and then the compound is left untouched.
            if (compound == null || hit == null)
            {
                return;
            }
            string formula = hit.BareFormula;
            // An empty formula leaves the compound's existing formulas as they are. The same
            // formula goes into both the target and the summary attribute.
            if (!string.IsNullOrEmpty(formula))
            {
                compound.TargetMolecularFormula = formula;
                compound.SummaryMolecularFormula = formula;
            }
            double mass = hit.AverageObservedMass;
            // Fallback example: with no usable peaks, AverageObservedMass is NaN and the target
            // mass is used. If the target mass is also NaN or not above 0, Mass is not written.
            if (double.IsNaN(mass) || mass <= 0)
            {
                mass = hit.TargetMass;
            }
            if (!double.IsNaN(mass) && mass > 0)
            {
                compound.Mass = mass;
            }
            // Example: an observed 180.0650 against a target of 180.0634 gives 0.0016. When the
            // target mass was used as the fallback, the two are equal and the result is 0.
            if (!double.IsNaN(hit.TargetMass) && !double.IsNaN(mass))
            {
                compound.TargetMassMatch = mass - hit.TargetMass;
            }
            if (!double.IsNaN(hit.MatchScore))
            {
                compound.TgtMatchScore = hit.MatchScore;
            }
            // The bare name is used, so the angle brackets of a flagged hit do not reach the
            // compound.
            if (!string.IsNullOrEmpty(hit.BareCompoundName))
            {
                compound.CompoundName = hit.BareCompoundName;
            }
            // Each id is copied only when the hit has one, so a missing id leaves the compound's
            // value in place.
            if (!string.IsNullOrEmpty(hit.DbCasId)) compound.CasId = hit.DbCasId;
            if (!string.IsNullOrEmpty(hit.DbHmpId)) compound.HmpId = hit.DbHmpId;
            if (!string.IsNullOrEmpty(hit.DbKeggId)) compound.KeggId = hit.DbKeggId;
            if (!string.IsNullOrEmpty(hit.DbLipidId)) compound.LipidId = hit.DbLipidId;
            if (!string.IsNullOrEmpty(hit.DbMetlinId)) compound.MetlinId = hit.DbMetlinId;
            if (!string.IsNullOrEmpty(hit.DbSwissProtId)) compound.SwissProtID = hit.DbSwissProtId;
        }

        /// <summary>Removes the values SynchronizeCompoundResultAttributes puts in (the mass stays: it is measured).</summary>
        void IResult.ClearCompoundResultAttributes(ICompound compound)
        {
            if (compound == null)
            {
                return;
            }
            // Only these two attributes are cleared here; the other values written by the
            // synchronize call are left as they are.
            compound.ClearValues(ResultAttribute.SummaryMolecularFormula);
            compound.ClearValues(ResultAttribute.TgtMatchScore);
        }

        bool IResult.ContainIDResult()
        {
            // True only when a hit is marked Best. A list with hits but none marked reports no ID
            // result, even though the synchronize call would still use its first hit.
            return BestHit != null;
        }

        #endregion
    }
}
