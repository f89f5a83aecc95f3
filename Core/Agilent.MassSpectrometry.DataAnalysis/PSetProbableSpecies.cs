/*
 * Describes which ion species a measured m/z may belong to for one polarity: charge carriers,
 * neutral losses, the charge state range, and whether dimers and trimers count. The abstract base
 * registers every entry from a carrier list the subclass supplies, and adds the same neutral
 * losses and charge range for both polarities. The positive and negative subclasses differ only in
 * that list, in IonPolarity and in MakeClone. Entries are typed parameter objects stored with
 * SetParameter and read back by casting the indexer result.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The ion species a measured m/z may be: charge carriers (adducts, losses), the charge range,
    /// dimers and trimers, and neutral losses, for one polarity.
    /// </summary>
    public interface IPSetProbableSpecies : IParameterSet
    {
        IonPolarity IonPolarity { get; }
        ICoreList<ISpeciesDefinition> ChargeCarriers { get; set; }
        ICoreList<ISpeciesDefinition> NeutralLosses { get; set; }
        IRange ChargeStateRange { get; set; }
        bool IncludeDimers { get; set; }
        bool IncludeTrimers { get; set; }
        /// <summary>
        /// Hides the inherited Clone so callers get IPSetProbableSpecies without a cast.
        /// </summary>
        new IPSetProbableSpecies Clone();
    }

    /// <summary>
    /// The ion species a measured m/z may be, for one polarity (see PSetProbablePosSpecies and
    /// PSetProbableNegSpecies for the defaults).
    /// </summary>
    [Serializable]
    public abstract class PSetProbableSpecies : ParameterSet, IPSetProbableSpecies
    {
        public static readonly string KeyChargeCarriers = "ChargeCarriers";
        public static readonly string KeyNeutralLosses = "NeutralLosses";
        public static readonly string KeyChargeStateRange = "ChargeStateRange";
        public static readonly string KeyIncludeDimers = "IncludeDimers";
        public static readonly string KeyIncludeTrimers = "IncludeTrimers";

        /// <summary>
        /// Registers the five entries, and chargeCarriers itself becomes the live value of the
        /// carrier list rather than a copy made here.
        /// </summary>
        protected PSetProbableSpecies(ICoreList<ISpeciesDefinition> chargeCarriers)
        {
            SetParameter(KeyChargeCarriers, Species(chargeCarriers, "Charge carriers"));
            // H2O and NH3 are added as neutral losses but NeutralLoss marks them inactive, so both
            // are listed yet off by default.
            ICoreList<ISpeciesDefinition> losses = new CoreList<ISpeciesDefinition>();
            losses.Add(NeutralLoss("H2O"));
            losses.Add(NeutralLoss("NH3"));
            SetParameter(KeyNeutralLosses, Species(losses, "Neutral losses"));
            // The charge range is built by hand as a RangeParameter. Value and default are
            // separate MinMaxRange(1, 1) objects, so by default only charge 1 is covered.
            RangeParameter charges = new RangeParameter();
            charges.Value = new MinMaxRange(1, 1);
            charges.DefaultValue = new MinMaxRange(1, 1);
            charges.DisplayName = "Charge states";
            SetParameter(KeyChargeStateRange, charges);
            SetParameter(KeyIncludeDimers, PSetCpdDbSearch.Bool(false, "Include dimers"));
            SetParameter(KeyIncludeTrimers, PSetCpdDbSearch.Bool(false, "Include trimers"));
        }

        protected PSetProbableSpecies(PSetProbableSpecies source)
            : base(source)
        {
        }

        /// <summary>
        /// Wraps a species list as a parameter: Value holds the list passed in, while DefaultValue
        /// holds the result of list.Clone(). The caller should not keep editing the list it passed,
        /// since that list is the live value.
        /// </summary>
        private static SpeciesDefinitionListParameter Species(ICoreList<ISpeciesDefinition> list, string name)
        {
            SpeciesDefinitionListParameter parameter = new SpeciesDefinitionListParameter();
            parameter.Value = list;
            parameter.DefaultValue = list.Clone();
            parameter.DisplayName = name;
            return parameter;
        }

        /// <summary>An inactive neutral loss of a formula.</summary>
        private static ISpeciesDefinition NeutralLoss(string formula)
        {
            ISpeciesDefinition loss = new SpeciesDefinition();
            loss.NeutralLoss = formula;
            loss.Active = false;
            return loss;
        }

        public abstract IonPolarity IonPolarity { get; }

        /// <summary>
        /// Goes through MakeClone, which each subclass overrides to build its own type, so the cast
        /// to IPSetProbableSpecies holds for both polarities.
        /// </summary>
        public new IPSetProbableSpecies Clone()
        {
            return (IPSetProbableSpecies)MakeClone();
        }

        public ICoreList<ISpeciesDefinition> ChargeCarriers
        {
            // Getters and setters cast the indexer result to the parameter interface registered
            // under the key, and a different type there throws InvalidCastException.
            get { return ((ISpeciesDefinitionListParameter)this[KeyChargeCarriers]).Value; }
            set { ((ISpeciesDefinitionListParameter)this[KeyChargeCarriers]).Value = value; }
        }

        public ICoreList<ISpeciesDefinition> NeutralLosses
        {
            get { return ((ISpeciesDefinitionListParameter)this[KeyNeutralLosses]).Value; }
            set { ((ISpeciesDefinitionListParameter)this[KeyNeutralLosses]).Value = value; }
        }

        public IRange ChargeStateRange
        {
            get { return ((IRangeParameter)this[KeyChargeStateRange]).Value; }
            set { ((IRangeParameter)this[KeyChargeStateRange]).Value = value; }
        }

        public bool IncludeDimers
        {
            get { return ((IBoolParameter)this[KeyIncludeDimers]).Value; }
            set { ((IBoolParameter)this[KeyIncludeDimers]).Value = value; }
        }

        public bool IncludeTrimers
        {
            get { return ((IBoolParameter)this[KeyIncludeTrimers]).Value; }
            set { ((IBoolParameter)this[KeyIncludeTrimers]).Value = value; }
        }
    }

    /// <summary>Positive ion species: protonated (searched by default), Na, K and NH4 adducts.</summary>
    [Serializable]
    public class PSetProbablePosSpecies : PSetProbableSpecies
    {
        /// <summary>
        /// Carriers is called inside the base-constructor argument, where only static members are
        /// usable. H is the only carrier given the trailing true argument.
        /// </summary>
        public PSetProbablePosSpecies()
            : base(Carriers(new SpeciesDefinition(1, -1, 1, "H", true), new SpeciesDefinition(1, -1, 1, "Na"),
                            new SpeciesDefinition(1, -1, 1, "K"), new SpeciesDefinition(1, -1, 1, "NH4")))
        {
        }

        public PSetProbablePosSpecies(PSetProbablePosSpecies source)
            : base(source)
        {
        }

        /// <summary>
        /// Wraps the arguments, in the order given, in a new CoreList, and is internal so
        /// PSetProbableNegSpecies can reuse it.
        /// </summary>
        internal static ICoreList<ISpeciesDefinition> Carriers(params ISpeciesDefinition[] species)
        {
            return new CoreList<ISpeciesDefinition>(species);
        }

        public override IonPolarity IonPolarity
        {
            get { return IonPolarity.Positive; }
        }

        protected override IParameter MakeClone()
        {
            return new PSetProbablePosSpecies(this);
        }
    }

    /// <summary>Negative ion species: deprotonated (searched by default), Cl, Br and HCOO adducts.</summary>
    [Serializable]
    public class PSetProbableNegSpecies : PSetProbableSpecies
    {
        /// <summary>
        /// Follows the same pattern as the positive set, with Cl, Br and HCOO in place of Na, K and
        /// NH4, and H again alone takes the trailing true argument.
        /// </summary>
        public PSetProbableNegSpecies()
            : base(PSetProbablePosSpecies.Carriers(new SpeciesDefinition(1, 1, -1, "H", true), new SpeciesDefinition(1, 1, 1, "Cl"),
                                                  new SpeciesDefinition(1, 1, 1, "Br"), new SpeciesDefinition(1, 1, 1, "HCOO")))
        {
        }

        public PSetProbableNegSpecies(PSetProbableNegSpecies source)
            : base(source)
        {
        }

        public override IonPolarity IonPolarity
        {
            get { return IonPolarity.Negative; }
        }

        protected override IParameter MakeClone()
        {
            return new PSetProbableNegSpecies(this);
        }
    }
}
