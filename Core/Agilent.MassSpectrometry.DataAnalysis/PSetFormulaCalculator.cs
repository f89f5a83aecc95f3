/*
 * Holds the settings for generating molecular formulas as named entries of a ParameterSet: the
 * observed m/z and charge, the charge carriers, element limits, mass, mass-error, DBE and score
 * filters, hit limits and expected error coefficients. The default constructor registers every
 * entry and then restricts the mass error unit to two choices. The properties read and write those
 * entries by key. Carriers turns a stored species list into the strings of its active modifiers,
 * and Validate combines the base checks, a check of every element limit and a check on the DBE
 * order. The private static helpers build the default species lists and element limits, each value
 * with a separate default copy.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Settings of molecular formula generation: the observed m/z and charge, the charge carriers, the elements allowed, mass error, DBE, nitrogen rule, score and hit filters, expected errors.</summary>
    public interface IPSetFormulaCalculator : IParameterSet
    {
        double ObservedMz { get; set; }

        long ChargeState { get; set; }

        string PositiveAssumedChargeCarrier { get; set; }

        string NegativeAssumedChargeCarrier { get; set; }

        ICoreList<IElementLimit> ElementLimits { get; set; }

        string TargetFormula { get; set; }

        bool IncludeTargetFormulaInResults { get; set; }

        double MaximumMass { get; set; }

        bool FilterOnMassError { get; set; }

        double MaximumMzError { get; set; }

        DataUnit MzErrorUnits { get; set; }

        bool FilterOnDBE { get; set; }

        double MinimumDBE { get; set; }

        double MaximumDBE { get; set; }

        NitrogenRule NitrogenRule { get; set; }

        bool FilterOnScore { get; set; }

        double MinimumScore { get; set; }

        bool LimitNumberOfHits { get; set; }

        long MaxHits { get; set; }

        bool GroupHitsWithSameFormula { get; set; }

        double MsMassCoeffPpm { get; set; }

        double MsMassCoeffMDa { get; set; }

        double MsMsMassCoeffPpm { get; set; }

        double MsMsMassCoeffMDa { get; set; }

        double MsAbundancePct { get; set; }

        ICoreList<string> PositiveAssumedChargeCarrierCollection { get; }

        ICoreList<string> NegativeAssumedChargeCarrierCollection { get; }

        new IPSetFormulaCalculator Clone();
    }

    /// <summary>Settings of molecular formula generation: the observed m/z and charge, the charge carriers, the elements allowed, mass error, DBE, nitrogen rule, score and hit filters, expected errors.</summary>
    [Serializable]
    public class PSetFormulaCalculator : ParameterSet, IPSetFormulaCalculator
    {
        /// <summary>
        /// The entries are stored and looked up under these keys; code that reaches an entry by
        /// string must use these constants.
        /// </summary>
        public static readonly string KeyObservedMz = "ObservedMz";
        public static readonly string KeyChargeState = "ChargeState";
        /// <summary>
        /// PosChargeCarrier and NegChargeCarrier hold single carrier strings for the
        /// AssumedChargeCarrier properties. PositiveChargeCarrier and NegativeChargeCarrier hold
        /// the species lists read by the Collection properties. The two pairs are separate entries,
        /// and nothing in this class keeps them in step.
        /// </summary>
        public static readonly string KeyPosChargeCarrier = "PosChargeCarrier";
        public static readonly string KeyNegChargeCarrier = "NegChargeCarrier";
        public static readonly string KeyPositiveChargeCarrier = "PositiveChargeCarrier";
        public static readonly string KeyNegativeChargeCarrier = "NegativeChargeCarrier";
        public static readonly string KeyElementLimits = "ElementLimits";
        public static readonly string KeyTargetFormula = "TargetFormula";
        public static readonly string KeyIncludeTargetFormulaInResults = "IncludeTargetFormulaInResults";
        public static readonly string KeyMaximumMass = "MaximumMass";
        public static readonly string KeyFilterOnMassError = "FilterOnMassError";
        public static readonly string KeyMaximumMzError = "MaximumMzError";
        public static readonly string KeyMzErrorUnits = "MzErrorUnits";
        public static readonly string KeyFilterOnDBE = "FilterOnDBE";
        public static readonly string KeyMinimumDBE = "MinimumDBE";
        public static readonly string KeyMaximumDBE = "MaximumDBE";
        public static readonly string KeyNitrogenRule = "NitrogenRule";
        public static readonly string KeyFilterOnScore = "FilterOnScore";
        public static readonly string KeyMinimumScore = "MinimumScore";
        public static readonly string KeyLimitNumberOfHits = "LimitNumberOfHits";
        public static readonly string KeyMaxHits = "MaxHits";
        public static readonly string KeyGroupHitsWithSameFormula = "GroupHitsWithSameFormula";
        public static readonly string KeyMsMassCoeffPpm = "MsMassCoeffPpm";
        public static readonly string KeyMsMassCoeffMDa = "MsMassCoeffMDa";
        public static readonly string KeyMsMsMassCoeffPpm = "MsMsMassCoeffPpm";
        public static readonly string KeyMsMsMassCoeffMDa = "MsMsMassCoeffMDa";
        public static readonly string KeyMsAbundancePct = "MsAbundancePct";

        public PSetFormulaCalculator()
        {
            // The observed m/z starts at 0 with zero as an inclusive lower limit, shown to four
            // decimals; the charge starts at 1 within -100 to 100.
            PSetParameters.Put(this, KeyObservedMz, PSetParameters.DoubleAbove(0.0, DataValueType.Mz, DataUnit.Mz, 4, 0, LimitType.Inclusive), "Observed m/z");
            PSetParameters.Put(this, KeyChargeState, PSetParameters.Long(1, -100, 100), "Charge");
            PSetParameters.Put(this, KeyPosChargeCarrier, PSetParameters.Str("H"), "Positive charge carrier");
            PSetParameters.Put(this, KeyNegChargeCarrier, PSetParameters.Str("H"), "Negative charge carrier");
            // These entries are built by ChargeCarriers and DefaultElements rather than by
            // PSetParameters. Each holds a value list and a separate default list.
            PSetParameters.Put(this, KeyPositiveChargeCarrier, ChargeCarriers(true), "Positive ion species");
            PSetParameters.Put(this, KeyNegativeChargeCarrier, ChargeCarriers(false), "Negative ion species");
            PSetParameters.Put(this, KeyElementLimits, DefaultElements(), "Elements");
            PSetParameters.Put(this, KeyTargetFormula, PSetParameters.Str(string.Empty), "Target formula");
            PSetParameters.Put(this, KeyIncludeTargetFormulaInResults, PSetParameters.Bool(false), "Include the target formula");
            // The maximum neutral mass starts at 2000 Da with zero as an exclusive limit.
            PSetParameters.Put(this, KeyMaximumMass, PSetParameters.DoubleAbove(2000.0, DataValueType.Mass, DataUnit.Daltons, 2, 0, LimitType.Exclusive), "Maximum neutral mass");
            PSetParameters.Put(this, KeyFilterOnMassError, PSetParameters.Bool(true), "Limit the mass error");
            // This entry is declared with the Ppm unit. The unit the user picks is held separately
            // in MzErrorUnits, and nothing here converts the stored number when that choice
            // changes.
            PSetParameters.Put(this, KeyMaximumMzError, PSetParameters.DoubleAbove(10.0, DataValueType.Mz, DataUnit.Ppm, 2, 0, LimitType.Exclusive), "Maximum m/z error");
            PSetParameters.Put(this, KeyMzErrorUnits, PSetParameters.Enum<DataUnit>(DataUnit.Ppm), "Mass error units");
            PSetParameters.Put(this, KeyFilterOnDBE, PSetParameters.Bool(false), "Limit the DBE");
            // Each DBE bound lies within -10 to 1000 at one decimal, with defaults -0.5 and 100.
            // The order of the two bounds is checked only in Validate, not when either one is set.
            PSetParameters.Put(this, KeyMinimumDBE, PSetParameters.Double(-0.5, DataValueType.Double, DataUnit.Dimensionless, 1, -10, 1000), "Minimum DBE");
            PSetParameters.Put(this, KeyMaximumDBE, PSetParameters.Double(100.0, DataValueType.Double, DataUnit.Dimensionless, 1, -10, 1000), "Maximum DBE");
            PSetParameters.Put(this, KeyNitrogenRule, PSetParameters.Enum<NitrogenRule>(NitrogenRule.Ignore), "Nitrogen rule");
            PSetParameters.Put(this, KeyFilterOnScore, PSetParameters.Bool(false), "Limit the score");
            // The minimum score starts at 50 within 0 to 100. The hit limit starts on at 10 hits,
            // with a floor of 1.
            PSetParameters.Put(this, KeyMinimumScore, PSetParameters.Double(50.0, DataValueType.Score, DataUnit.Dimensionless, 2, 0, 100), "Minimum score");
            PSetParameters.Put(this, KeyLimitNumberOfHits, PSetParameters.Bool(true), "Limit the number of hits");
            PSetParameters.Put(this, KeyMaxHits, PSetParameters.LongAtLeast(10, 1), "Maximum hits");
            PSetParameters.Put(this, KeyGroupHitsWithSameFormula, PSetParameters.Bool(false), "Group hits of the same formula");
            // The expected errors default to 3 ppm and 2 mDa for MS, 10 ppm and 5 mDa for MS/MS,
            // and 7.5 % for MS abundance. Both the ppm and the mDa form are kept for each level.
            PSetParameters.Put(this, KeyMsMassCoeffPpm, PSetParameters.DoubleAbove(3.0, DataValueType.Mass, DataUnit.Ppm, 2, 0, LimitType.Inclusive), "MS mass error (ppm)");
            PSetParameters.Put(this, KeyMsMassCoeffMDa, PSetParameters.DoubleAbove(2.0, DataValueType.Mass, DataUnit.mDa, 2, 0, LimitType.Inclusive), "MS mass error (mDa)");
            PSetParameters.Put(this, KeyMsMsMassCoeffPpm, PSetParameters.DoubleAbove(10.0, DataValueType.Mass, DataUnit.Ppm, 2, 0, LimitType.Inclusive), "MS/MS mass error (ppm)");
            PSetParameters.Put(this, KeyMsMsMassCoeffMDa, PSetParameters.DoubleAbove(5.0, DataValueType.Mass, DataUnit.mDa, 2, 0, LimitType.Inclusive), "MS/MS mass error (mDa)");
            PSetParameters.Put(this, KeyMsAbundancePct, PSetParameters.Double(7.5, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "MS abundance error (%)");
            // This must follow the Put for KeyMzErrorUnits, because the indexer returns only a
            // registered entry. The cast relies on PSetParameters.Enum producing an
            // IEnumParameter. Once restricted, the unit can be only Ppm or mDa, not any other
            // DataUnit.
            IEnumParameter<DataUnit> units = (IEnumParameter<DataUnit>)this[KeyMzErrorUnits];
            units.ValueChoices = new DataUnit[] { DataUnit.Ppm, DataUnit.mDa };
            units.RestrictValueToChoices = true;
        }

        /// <summary>
        /// All entries of the copy, including the species and element lists, come from
        /// base(source); this constructor registers nothing itself.
        /// </summary>
        public PSetFormulaCalculator(PSetFormulaCalculator source)
            : base(source)
        {
        }

        /// <summary>
        /// The typed Clone below depends on this method, since its cast holds only because this
        /// always returns a PSetFormulaCalculator.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetFormulaCalculator(this);
        }

        public double ObservedMz
        {
            get { return PSetParameters.Get<double>(this, KeyObservedMz); }
            set { PSetParameters.Set<double>(this, KeyObservedMz, value); }
        }

        public long ChargeState
        {
            get { return PSetParameters.Get<long>(this, KeyChargeState); }
            set { PSetParameters.Set<long>(this, KeyChargeState, value); }
        }

        /// <summary>
        /// Both carrier strings start as "H". They are read and written independently of the
        /// species lists behind the Collection properties.
        /// </summary>
        public string PositiveAssumedChargeCarrier
        {
            get { return PSetParameters.Get<string>(this, KeyPosChargeCarrier); }
            set { PSetParameters.Set<string>(this, KeyPosChargeCarrier, value); }
        }

        public string NegativeAssumedChargeCarrier
        {
            get { return PSetParameters.Get<string>(this, KeyNegChargeCarrier); }
            set { PSetParameters.Set<string>(this, KeyNegChargeCarrier, value); }
        }

        /// <summary>
        /// This returns the stored list itself, and Validate walks it element by element.
        /// </summary>
        public ICoreList<IElementLimit> ElementLimits
        {
            get { return PSetParameters.Get<ICoreList<IElementLimit>>(this, KeyElementLimits); }
            set { PSetParameters.Set<ICoreList<IElementLimit>>(this, KeyElementLimits, value); }
        }

        public string TargetFormula
        {
            get { return PSetParameters.Get<string>(this, KeyTargetFormula); }
            set { PSetParameters.Set<string>(this, KeyTargetFormula, value); }
        }

        public bool IncludeTargetFormulaInResults
        {
            get { return PSetParameters.Get<bool>(this, KeyIncludeTargetFormulaInResults); }
            set { PSetParameters.Set<bool>(this, KeyIncludeTargetFormulaInResults, value); }
        }

        public double MaximumMass
        {
            get { return PSetParameters.Get<double>(this, KeyMaximumMass); }
            set { PSetParameters.Set<double>(this, KeyMaximumMass, value); }
        }

        public bool FilterOnMassError
        {
            get { return PSetParameters.Get<bool>(this, KeyFilterOnMassError); }
            set { PSetParameters.Set<bool>(this, KeyFilterOnMassError, value); }
        }

        public double MaximumMzError
        {
            get { return PSetParameters.Get<double>(this, KeyMaximumMzError); }
            set { PSetParameters.Set<double>(this, KeyMaximumMzError, value); }
        }

        public DataUnit MzErrorUnits
        {
            get { return PSetParameters.Get<DataUnit>(this, KeyMzErrorUnits); }
            set { PSetParameters.Set<DataUnit>(this, KeyMzErrorUnits, value); }
        }

        public bool FilterOnDBE
        {
            get { return PSetParameters.Get<bool>(this, KeyFilterOnDBE); }
            set { PSetParameters.Set<bool>(this, KeyFilterOnDBE, value); }
        }

        public double MinimumDBE
        {
            get { return PSetParameters.Get<double>(this, KeyMinimumDBE); }
            set { PSetParameters.Set<double>(this, KeyMinimumDBE, value); }
        }

        public double MaximumDBE
        {
            get { return PSetParameters.Get<double>(this, KeyMaximumDBE); }
            set { PSetParameters.Set<double>(this, KeyMaximumDBE, value); }
        }

        public NitrogenRule NitrogenRule
        {
            get { return PSetParameters.Get<NitrogenRule>(this, KeyNitrogenRule); }
            set { PSetParameters.Set<NitrogenRule>(this, KeyNitrogenRule, value); }
        }

        public bool FilterOnScore
        {
            get { return PSetParameters.Get<bool>(this, KeyFilterOnScore); }
            set { PSetParameters.Set<bool>(this, KeyFilterOnScore, value); }
        }

        public double MinimumScore
        {
            get { return PSetParameters.Get<double>(this, KeyMinimumScore); }
            set { PSetParameters.Set<double>(this, KeyMinimumScore, value); }
        }

        public bool LimitNumberOfHits
        {
            get { return PSetParameters.Get<bool>(this, KeyLimitNumberOfHits); }
            set { PSetParameters.Set<bool>(this, KeyLimitNumberOfHits, value); }
        }

        public long MaxHits
        {
            get { return PSetParameters.Get<long>(this, KeyMaxHits); }
            set { PSetParameters.Set<long>(this, KeyMaxHits, value); }
        }

        public bool GroupHitsWithSameFormula
        {
            get { return PSetParameters.Get<bool>(this, KeyGroupHitsWithSameFormula); }
            set { PSetParameters.Set<bool>(this, KeyGroupHitsWithSameFormula, value); }
        }

        public double MsMassCoeffPpm
        {
            get { return PSetParameters.Get<double>(this, KeyMsMassCoeffPpm); }
            set { PSetParameters.Set<double>(this, KeyMsMassCoeffPpm, value); }
        }

        public double MsMassCoeffMDa
        {
            get { return PSetParameters.Get<double>(this, KeyMsMassCoeffMDa); }
            set { PSetParameters.Set<double>(this, KeyMsMassCoeffMDa, value); }
        }

        public double MsMsMassCoeffPpm
        {
            get { return PSetParameters.Get<double>(this, KeyMsMsMassCoeffPpm); }
            set { PSetParameters.Set<double>(this, KeyMsMsMassCoeffPpm, value); }
        }

        public double MsMsMassCoeffMDa
        {
            get { return PSetParameters.Get<double>(this, KeyMsMsMassCoeffMDa); }
            set { PSetParameters.Set<double>(this, KeyMsMsMassCoeffMDa, value); }
        }

        public double MsAbundancePct
        {
            get { return PSetParameters.Get<double>(this, KeyMsAbundancePct); }
            set { PSetParameters.Set<double>(this, KeyMsAbundancePct, value); }
        }

        /// <summary>A copy of the set.</summary>
        public new IPSetFormulaCalculator Clone()
        {
            // This hides the base Clone with a typed result; the cast cannot fail, because
            // MakeClone always builds a PSetFormulaCalculator.
            return (IPSetFormulaCalculator)MakeClone();
        }

        /// <summary>The modifiers of the active positive ion species ("electron" for the electron).</summary>
        public ICoreList<string> PositiveAssumedChargeCarrierCollection
        {
            // A new list is built on every read, so adding to the result does not change the set;
            // to change the carriers, change the Active flags in the stored species list.
            get { return Carriers(KeyPositiveChargeCarrier); }
        }

        /// <summary>The modifiers of the active negative ion species ("electron" for the electron).</summary>
        public ICoreList<string> NegativeAssumedChargeCarrierCollection
        {
            get { return Carriers(KeyNegativeChargeCarrier); }
        }

        /// <summary>
        /// Collects the modifier formulas of the active species under the given key, in list order.
        /// With the default positive list (electron off, H on, Na, K and NH4 off) the result is
        /// ["H"]. If the electron entry is also turned on, the result is ["electron", "H"]. If no
        /// species is active, the result is empty.
        /// </summary>
        private ICoreList<string> Carriers(string key)
        {
            ICoreList<string> carriers = new CoreList<string>();
            foreach (ISpeciesDefinition species in PSetParameters.Get<ICoreList<ISpeciesDefinition>>(this, key))
            {
                if (species.Active)
                {
                    // An empty or null modifier formula marks the bare electron entry, so it is
                    // reported as the word "electron" rather than as an empty string.
                    carriers.Add(string.IsNullOrEmpty(species.ModifierFormula) ? "electron" : species.ModifierFormula);
                }
            }
            return carriers;
        }

        /// <summary>Checks the parameters and the elements; the DBE range must not be reversed.</summary>
        public override bool Validate()
        {
            // Validation starts from the base checks and then adds the element limits and the DBE
            // order.
            bool valid = base.Validate();
            foreach (IElementLimit limit in ElementLimits)
            {
                // &= evaluates its right side every time, so every element limit is validated and
                // can report its own problem even after an earlier one has failed.
                valid &= limit.Validate();
            }
            // Equal bounds pass. The defaults -0.5 and 100 pass, while a minimum of 5 with a
            // maximum of 2 fails and flags KeyMaximumDBE.
            valid &= PSetParameters.Check(this, KeyMaximumDBE, MaximumDBE >= MinimumDBE, "The maximum DBE must not be below the minimum DBE.");
            // The combined result is stored in IsValid as well as returned, so callers can read it
            // later without validating again.
            IsValid = valid;
            return valid;
        }

        /// <summary>
        /// Builds the species list for one polarity and wraps it, with a separate default copy, in
        /// a SpeciesDefinitionListParameter.
        /// </summary>
        private static SpeciesDefinitionListParameter ChargeCarriers(bool positive)
        {
            ICoreList<ISpeciesDefinition> species = new CoreList<ISpeciesDefinition>();
            // The two values have opposite signs for each polarity: electrons is -1 and count is 1
            // for positive ions, and electrons is 1 and count is -1 for negative ions.
            int electrons = positive ? -1 : 1;
            int count = positive ? 1 : -1;
            // The first entry has count 0 and an empty formula, which Carriers reports as
            // "electron". It starts inactive, while the H entry after it starts active, so each
            // polarity starts with H as its only active carrier.
            species.Add(new SpeciesDefinition(1, electrons, 0, string.Empty, false));
            species.Add(new SpeciesDefinition(1, electrons, count, "H", true));
            // Na, K and NH4 are added only to the positive list, so the negative list holds just
            // the electron and H entries.
            if (positive)
            {
                species.Add(new SpeciesDefinition(1, electrons, count, "Na", false));
                species.Add(new SpeciesDefinition(1, electrons, count, "K", false));
                species.Add(new SpeciesDefinition(1, electrons, count, "NH4", false));
            }
            SpeciesDefinitionListParameter parameter = new SpeciesDefinitionListParameter();
            parameter.Value = species;
            // The default is built from clones rather than from the same list, so turning species
            // on or off in Value leaves DefaultValue as built here.
            parameter.DefaultValue = CopySpecies(species);
            return parameter;
        }

        /// <summary>
        /// Returns a new list of s.Clone() results in the same order; an empty input gives an empty
        /// list.
        /// </summary>
        private static ICoreList<ISpeciesDefinition> CopySpecies(ICoreList<ISpeciesDefinition> species)
        {
            ICoreList<ISpeciesDefinition> copy = new CoreList<ISpeciesDefinition>();
            foreach (ISpeciesDefinition s in species)
            {
                copy.Add(s.Clone());
            }
            return copy;
        }

        private static CollectionParameter<IElementLimit> DefaultElements()
        {
            // Elements() is called twice, so the value and the default are two lists of separate
            // ElementLimit objects, and editing a limit in one leaves the other as built.
            return new CollectionParameter<IElementLimit>(Elements(), Elements());
        }

        private static ICoreList<IElementLimit> Elements()
        {
            ICoreList<IElementLimit> elements = new CoreList<IElementLimit>();
            // The defaults are C 3 to 60, H 0 to 120, O 0 to 30, N 0 to 30, and S, Cl and Br each
            // 0 to 3. Elements not in this list get no limit entry.
            elements.Add(new ElementLimit("C", 3, 60));
            elements.Add(new ElementLimit("H", 0, 120));
            elements.Add(new ElementLimit("O", 0, 30));
            elements.Add(new ElementLimit("N", 0, 30));
            elements.Add(new ElementLimit("S", 0, 3));
            elements.Add(new ElementLimit("Cl", 0, 3));
            elements.Add(new ElementLimit("Br", 0, 3));
            return elements;
        }
    }
}
