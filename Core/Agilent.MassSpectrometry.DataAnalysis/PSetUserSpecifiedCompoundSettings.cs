/*
 * Describes a compound entered by hand as nine keyed parameters: m/z and neutral mass, charge, an
 * adduct list, a retention time with a start and end, an algorithm name that starts as "User
 * specified", and notes. Each property reads or writes its parameter through PSetParameters under
 * its Key string. Validate adds one rule that spans two fields to the base checks: the range end
 * must not be before its start. Adducts builds the adduct parameter with a value list and a
 * separate default list.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A compound the user specifies by hand: mass, adduct and charge, retention time and range, algorithm name and notes.</summary>
    public interface IPSetUserSpecifiedCompoundSettings : IParameterSet
    {
        double Mass { get; set; }

        double NeutralMass { get; set; }

        double ChargeState { get; set; }

        ICoreList<ISpeciesDefinition> Adduct { get; set; }

        double RetTime { get; set; }

        double RTStart { get; set; }

        double RTEnd { get; set; }

        string Algorithm { get; set; }

        string Notes { get; set; }
    }

    /// <summary>A compound the user specifies by hand: mass, adduct and charge, retention time and range, algorithm name and notes.</summary>
    [Serializable]
    public class PSetUserSpecifiedCompoundSettings : ParameterSet, IPSetUserSpecifiedCompoundSettings
    {
        public static readonly string KeyMass = "Mass";
        public static readonly string KeyNeutralMass = "NeutralMass";
        public static readonly string KeyChargeState = "ChargeState";
        public static readonly string KeyAdduct = "Adduct";
        public static readonly string KeyRetTime = "RetTime";
        public static readonly string KeyRTStart = "RTStart";
        public static readonly string KeyRTEnd = "RTEnd";
        public static readonly string KeyAlgorithm = "Algorithm";
        public static readonly string KeyNotes = "Notes";

        public PSetUserSpecifiedCompoundSettings()
        {
            // Mass, NeutralMass and the retention times all start at 0.0. Mass and NeutralMass are
            // separate parameters, and this class does not derive one from the other.
            PSetParameters.Put(this, KeyMass, PSetParameters.DoubleAbove(0.0, DataValueType.Mz, DataUnit.Mz, 4, 0, LimitType.Inclusive), "m/z");
            PSetParameters.Put(this, KeyNeutralMass, PSetParameters.DoubleAbove(0.0, DataValueType.Mass, DataUnit.Daltons, 4, 0, LimitType.Inclusive), "Neutral mass");
            // Charge is a double that starts at 1.0 and is declared with the bounds -100 and 100.
            PSetParameters.Put(this, KeyChargeState, PSetParameters.Double(1.0, DataValueType.Double, DataUnit.Dimensionless, 0, -100, 100), "Charge");
            PSetParameters.Put(this, KeyAdduct, Adducts(), "Adduct");
            // RetTime, RTStart and RTEnd are independent; nothing here requires RetTime to fall
            // between RTStart and RTEnd, and Validate checks only the start/end order.
            PSetParameters.Put(this, KeyRetTime, PSetParameters.DoubleAbove(0.0, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Retention time (min)");
            PSetParameters.Put(this, KeyRTStart, PSetParameters.DoubleAbove(0.0, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Start (min)");
            PSetParameters.Put(this, KeyRTEnd, PSetParameters.DoubleAbove(0.0, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "End (min)");
            PSetParameters.Put(this, KeyAlgorithm, PSetParameters.Str("User specified"), "Algorithm");
            PSetParameters.Put(this, KeyNotes, PSetParameters.Str(string.Empty), "Notes");
        }

        /// <summary>
        /// All nine values, including the adduct list, live in the base set's parameters, so the
        /// copy constructor adds nothing.
        /// </summary>
        public PSetUserSpecifiedCompoundSettings(PSetUserSpecifiedCompoundSettings source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetUserSpecifiedCompoundSettings(this);
        }

        public double Mass
        {
            get { return PSetParameters.Get<double>(this, KeyMass); }
            set { PSetParameters.Set<double>(this, KeyMass, value); }
        }

        public double NeutralMass
        {
            get { return PSetParameters.Get<double>(this, KeyNeutralMass); }
            set { PSetParameters.Set<double>(this, KeyNeutralMass, value); }
        }

        public double ChargeState
        {
            get { return PSetParameters.Get<double>(this, KeyChargeState); }
            set { PSetParameters.Set<double>(this, KeyChargeState, value); }
        }

        public ICoreList<ISpeciesDefinition> Adduct
        {
            get { return PSetParameters.Get<ICoreList<ISpeciesDefinition>>(this, KeyAdduct); }
            set { PSetParameters.Set<ICoreList<ISpeciesDefinition>>(this, KeyAdduct, value); }
        }

        public double RetTime
        {
            get { return PSetParameters.Get<double>(this, KeyRetTime); }
            set { PSetParameters.Set<double>(this, KeyRetTime, value); }
        }

        public double RTStart
        {
            get { return PSetParameters.Get<double>(this, KeyRTStart); }
            set { PSetParameters.Set<double>(this, KeyRTStart, value); }
        }

        public double RTEnd
        {
            get { return PSetParameters.Get<double>(this, KeyRTEnd); }
            set { PSetParameters.Set<double>(this, KeyRTEnd, value); }
        }

        public string Algorithm
        {
            get { return PSetParameters.Get<string>(this, KeyAlgorithm); }
            set { PSetParameters.Set<string>(this, KeyAlgorithm, value); }
        }

        public string Notes
        {
            get { return PSetParameters.Get<string>(this, KeyNotes); }
            set { PSetParameters.Set<string>(this, KeyNotes, value); }
        }

        /// <summary>Checks the parameters; the retention time range must not be reversed.</summary>
        public override bool Validate()
        {
            // Because &= evaluates its right side even when the base checks fail, the range
            // message is reported alongside any others.
            bool valid = base.Validate();
            // Equal ends pass: RTStart 2.0 with RTEnd 2.0 holds, as do the 0.0/0.0 defaults, while
            // RTStart 2.5 with RTEnd 1.5 fails. The message is tied to the RTEnd key.
            valid &= PSetParameters.Check(this, KeyRTEnd, RTEnd >= RTStart, "The end of the retention time range must not be before its start.");
            IsValid = valid;
            return valid;
        }

        /// <summary>
        /// Builds the adduct parameter from two lists that each hold one "H" species. They are
        /// distinct CoreList objects, so changing the value list in place leaves the default list
        /// unchanged.
        /// </summary>
        private static SpeciesDefinitionListParameter Adducts()
        {
            ICoreList<ISpeciesDefinition> species = new CoreList<ISpeciesDefinition>();
            // Both entries use the same constructor arguments so that value and default start
            // equal; change them together.
            species.Add(new SpeciesDefinition(1, -1, 1, "H", true));
            ICoreList<ISpeciesDefinition> defaults = new CoreList<ISpeciesDefinition>();
            defaults.Add(new SpeciesDefinition(1, -1, 1, "H", true));
            SpeciesDefinitionListParameter parameter = new SpeciesDefinitionListParameter();
            parameter.Value = species;
            parameter.DefaultValue = defaults;
            return parameter;
        }
    }
}
