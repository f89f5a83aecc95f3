/*
 * Defines two parameter sets. The first holds the weight of each identification technique's score
 * in a merged hit's overall score. The second holds a compound entered by hand, with its formula,
 * ion species, charge, notes, structure file and database identifiers. Each class registers its
 * parameters under string keys in its parameterless constructor, and every property reads or
 * writes the entry of its key through PSetParameters, so a key must stay the same across Put, Get
 * and Set. Copy constructors register nothing themselves and rely on base(source), and cloning
 * reaches them through MakeClone.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Weights of the scores of the identification techniques in the overall score of a merged
    /// hit.
    /// </summary>
    public interface IPSetMergeIDSettings : IParameterSet
    {
        double DBSearchScoreWeight { get; set; }

        double MFGScoreWeight { get; set; }

        double LibrarySearchScoreWeight { get; set; }

        double BioconfirmScoreWeight { get; set; }
    }

    /// <summary>
    /// Weights of the scores of the identification techniques in the overall score of a merged
    /// hit.
    /// </summary>
    [Serializable]
    public class PSetMergeIDSettings : ParameterSet, IPSetMergeIDSettings
    {
        /// <summary>
        /// Key strings under which the weights are registered and looked up; the constructor and
        /// the properties share these fields, so the names cannot drift apart.
        /// </summary>
        public static readonly string KeyDBSearchScoreWeight = "DBSearchScoreWeight";
        public static readonly string KeyMFGScoreWeight = "MFGScoreWeight";
        public static readonly string KeyLibrarySearchScoreWeight = "LibrarySearchScoreWeight";
        public static readonly string KeyBioconfirmScoreWeight = "BioconfirmScoreWeight";

        public PSetMergeIDSettings()
        {
            // The four weights are registered with identical arguments, so they share type, unit
            // and limits and differ only in key and display name.
            PSetParameters.Put(this, KeyDBSearchScoreWeight, PSetParameters.DoubleAbove(1.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Database search score weight");
            PSetParameters.Put(this, KeyMFGScoreWeight, PSetParameters.DoubleAbove(1.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Formula generation score weight");
            PSetParameters.Put(this, KeyLibrarySearchScoreWeight, PSetParameters.DoubleAbove(1.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Library search score weight");
            PSetParameters.Put(this, KeyBioconfirmScoreWeight, PSetParameters.DoubleAbove(1.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "BioConfirm score weight");
        }

        /// <summary>
        /// Adds nothing to what base(source) sets up.
        /// </summary>
        public PSetMergeIDSettings(PSetMergeIDSettings source)
            : base(source)
        {
        }

        /// <summary>
        /// Going through this class's copy constructor keeps the clone's runtime type.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetMergeIDSettings(this);
        }

        public double DBSearchScoreWeight
        {
            // The double type argument matches the type the weights are registered with.
            get { return PSetParameters.Get<double>(this, KeyDBSearchScoreWeight); }
            set { PSetParameters.Set<double>(this, KeyDBSearchScoreWeight, value); }
        }

        public double MFGScoreWeight
        {
            get { return PSetParameters.Get<double>(this, KeyMFGScoreWeight); }
            set { PSetParameters.Set<double>(this, KeyMFGScoreWeight, value); }
        }

        public double LibrarySearchScoreWeight
        {
            get { return PSetParameters.Get<double>(this, KeyLibrarySearchScoreWeight); }
            set { PSetParameters.Set<double>(this, KeyLibrarySearchScoreWeight, value); }
        }

        public double BioconfirmScoreWeight
        {
            get { return PSetParameters.Get<double>(this, KeyBioconfirmScoreWeight); }
            set { PSetParameters.Set<double>(this, KeyBioconfirmScoreWeight, value); }
        }
    }

    /// <summary>
    /// A compound identified by hand: its name, formula, ion species, identifiers and structure
    /// file.
    /// </summary>
    public interface IPSetManualIDResult : IParameterSet
    {
        string CompoundName { get; set; }

        string MolecularFormula { get; set; }

        string IonSpecies { get; set; }

        long ChargeState { get; set; }

        string Notes { get; set; }

        /// <summary>Path of the structure (MOL) file.</summary>
        string Structure { get; set; }

        string CasId { get; set; }

        string KeggId { get; set; }

        string HmpId { get; set; }

        string LipidId { get; set; }

        string SwissProtId { get; set; }

        /// <summary>
        /// Hides the inherited Clone, so callers of this interface get a typed copy.
        /// </summary>
        new IPSetManualIDResult Clone();
    }

    /// <summary>
    /// A compound identified by hand: its name, formula, ion species, identifiers and structure
    /// file.
    /// </summary>
    [Serializable]
    public class PSetManualIDResult : ParameterSet, IPSetManualIDResult
    {
        /// <summary>
        /// Keys of the eleven entries registered in the constructor and used by the properties.
        /// </summary>
        public static readonly string KeyCompoundName = "CompoundName";
        public static readonly string KeyMolecularFormula = "MolecularFormula";
        public static readonly string KeyIonSpecies = "IonSpecies";
        public static readonly string KeyChargeState = "ChargeState";
        public static readonly string KeyNotes = "Notes";
        public static readonly string KeyStructure = "Structure";
        public static readonly string KeyCasId = "CasId";
        public static readonly string KeyKeggId = "KeggId";
        public static readonly string KeyHmpId = "HmpId";
        public static readonly string KeyLipidId = "LipidId";
        public static readonly string KeySwissProtId = "SwissProtId";

        /// <summary>
        /// Not a parameter and not serialized, so the copy constructor copies it, but it is false
        /// after deserialization.
        /// </summary>
        [NonSerialized]
        private bool m_inEditMode;

        public PSetManualIDResult()
        {
            // Every text entry starts as an empty string; the charge state is the only numeric
            // entry.
            PSetParameters.Put(this, KeyCompoundName, PSetParameters.Str(string.Empty), "Compound name");
            PSetParameters.Put(this, KeyMolecularFormula, PSetParameters.Str(string.Empty), "Formula");
            PSetParameters.Put(this, KeyIonSpecies, PSetParameters.Str(string.Empty), "Ion species");
            PSetParameters.Put(this, KeyChargeState, PSetParameters.Long(0, -100, 100), "Charge state");
            PSetParameters.Put(this, KeyNotes, PSetParameters.Str(string.Empty), "Notes");
            PSetParameters.Put(this, KeyStructure, PSetParameters.Str(string.Empty), "Structure file");
            PSetParameters.Put(this, KeyCasId, PSetParameters.Str(string.Empty), "CAS ID");
            PSetParameters.Put(this, KeyKeggId, PSetParameters.Str(string.Empty), "KEGG ID");
            PSetParameters.Put(this, KeyHmpId, PSetParameters.Str(string.Empty), "HMP ID");
            PSetParameters.Put(this, KeyLipidId, PSetParameters.Str(string.Empty), "Lipid ID");
            PSetParameters.Put(this, KeySwissProtId, PSetParameters.Str(string.Empty), "SwissProt ID");
        }

        public PSetManualIDResult(PSetManualIDResult source)
            : base(source)
        {
            // The edit flag lives outside the parameters, so it is copied here by hand; source is
            // dereferenced, so it must not be null.
            m_inEditMode = source.m_inEditMode;
        }

        protected override IParameter MakeClone()
        {
            return new PSetManualIDResult(this);
        }

        public new IPSetManualIDResult Clone()
        {
            // MakeClone always returns a PSetManualIDResult, so the cast holds.
            return (IPSetManualIDResult)MakeClone();
        }

        /// <summary>
        /// True while the entry of an existing identification is edited (rather than a new one).
        /// </summary>
        public bool InEditMode
        {
            get { return m_inEditMode; }
            set { m_inEditMode = value; }
        }

        public string CompoundName
        {
            get { return PSetParameters.Get<string>(this, KeyCompoundName); }
            set { PSetParameters.Set<string>(this, KeyCompoundName, value); }
        }

        public string MolecularFormula
        {
            get { return PSetParameters.Get<string>(this, KeyMolecularFormula); }
            set { PSetParameters.Set<string>(this, KeyMolecularFormula, value); }
        }

        public string IonSpecies
        {
            get { return PSetParameters.Get<string>(this, KeyIonSpecies); }
            set { PSetParameters.Set<string>(this, KeyIonSpecies, value); }
        }

        public long ChargeState
        {
            // Read and written as long, the type the charge state is registered with.
            get { return PSetParameters.Get<long>(this, KeyChargeState); }
            set { PSetParameters.Set<long>(this, KeyChargeState, value); }
        }

        public string Notes
        {
            get { return PSetParameters.Get<string>(this, KeyNotes); }
            set { PSetParameters.Set<string>(this, KeyNotes, value); }
        }

        public string Structure
        {
            get { return PSetParameters.Get<string>(this, KeyStructure); }
            set { PSetParameters.Set<string>(this, KeyStructure, value); }
        }

        public string CasId
        {
            get { return PSetParameters.Get<string>(this, KeyCasId); }
            set { PSetParameters.Set<string>(this, KeyCasId, value); }
        }

        public string KeggId
        {
            get { return PSetParameters.Get<string>(this, KeyKeggId); }
            set { PSetParameters.Set<string>(this, KeyKeggId, value); }
        }

        public string HmpId
        {
            get { return PSetParameters.Get<string>(this, KeyHmpId); }
            set { PSetParameters.Set<string>(this, KeyHmpId, value); }
        }

        public string LipidId
        {
            get { return PSetParameters.Get<string>(this, KeyLipidId); }
            set { PSetParameters.Set<string>(this, KeyLipidId, value); }
        }

        public string SwissProtId
        {
            get { return PSetParameters.Get<string>(this, KeySwissProtId); }
            set { PSetParameters.Set<string>(this, KeySwissProtId, value); }
        }
    }
}
