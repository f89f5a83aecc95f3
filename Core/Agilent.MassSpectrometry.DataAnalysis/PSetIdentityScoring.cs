/*
 * Holds ten numeric settings for scoring a compound identification: four weights that balance the
 * mass, isotope abundance, isotope spacing and retention time scores, and six expected errors for
 * the measured values. The constructor registers each value under a string key with
 * PSetParameters.Put. Each property then reads or writes that same key through PSetParameters.Get
 * and Set, so the class keeps no fields of its own. Copies come from the copy constructor, which
 * MakeClone calls, and hold only what the base ParameterSet copies over.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Weights and expected errors of the scores of compound identification (mass, isotope abundance and spacing, retention time).</summary>
    public interface IPSetIdentityScoring : IParameterSet
    {
        double MassScoreWeight { get; set; }

        double AbundanceScoreWeight { get; set; }

        double SpacingScoreWeight { get; set; }

        double RetentionTimeScoreWeight { get; set; }

        double RetentionTimeError { get; set; }

        double MsMassErrorCoeffPpm { get; set; }

        double MsMassErrorCoeffMDa { get; set; }

        double MsMsMassErrorCoeffPpm { get; set; }

        double MsMsMassErrorCoeffMDa { get; set; }

        double MsAbundanceErrorPct { get; set; }
    }

    /// <summary>Weights and expected errors of the scores of compound identification (mass, isotope abundance and spacing, retention time).</summary>
    [Serializable]
    public class PSetIdentityScoring : ParameterSet, IPSetIdentityScoring
    {
        /// <summary>
        /// Put registers each value under its key string, and Get and Set look it up by the same
        /// string. A key and its Put call must therefore change together.
        /// </summary>
        public static readonly string KeyMassWt = "MassWt";
        public static readonly string KeyIsoAbundWt = "IsoAbundWt";
        public static readonly string KeyIsoSpacingWt = "IsoSpacingWt";
        public static readonly string KeyRtWt = "RtWt";
        /// <summary>
        /// Lookups match this text exactly as spelled, so RetentionTimeError depends on it staying
        /// as written.
        /// </summary>
        public static readonly string KeyRententionTimeError = "RententionTimeError";
        public static readonly string KeyMsMassCoeffPpm = "MsMassCoeffPpm";
        public static readonly string KeyMsMassCoeffMDa = "MsMassCoeffMDa";
        public static readonly string KeyMsMsMassCoeffPpm = "MsMsMassCoeffPpm";
        public static readonly string KeyMsMsMassCoeffMDa = "MsMsMassCoeffMDa";
        /// <summary>
        /// The field name and its text differ. Lookups use the string "MsAbundancePct", so anything
        /// that finds this value by text must use that string, not the field name.
        /// </summary>
        public static readonly string KeyMsAbundSigmaPct = "MsAbundancePct";

        public PSetIdentityScoring()
        {
            // The four weights share their trailing arguments (2, 0, LimitType.Inclusive) and
            // differ only in the first value: 100 for mass and retention time, 60 for isotope
            // abundance and 50 for isotope spacing.
            PSetParameters.Put(this, KeyMassWt, PSetParameters.DoubleAbove(100.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Mass score");
            PSetParameters.Put(this, KeyIsoAbundWt, PSetParameters.DoubleAbove(60.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Isotope abundance score");
            PSetParameters.Put(this, KeyIsoSpacingWt, PSetParameters.DoubleAbove(50.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Isotope spacing score");
            PSetParameters.Put(this, KeyRtWt, PSetParameters.DoubleAbove(100.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Inclusive), "Retention time score");
            // Unlike the weights, the retention time error carries DataUnit.Minutes, three digits,
            // and LimitType.Exclusive next to the 0.
            PSetParameters.Put(this, KeyRententionTimeError, PSetParameters.DoubleAbove(0.15, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Exclusive), "Expected retention time error (min)");
            // The MS and MS/MS mass errors each come as a ppm value and an mDa value, registered
            // separately. Nothing here ties a pair together, so setting one leaves the other
            // unchanged.
            PSetParameters.Put(this, KeyMsMassCoeffPpm, PSetParameters.DoubleAbove(3.0, DataValueType.Mass, DataUnit.Ppm, 2, 0, LimitType.Inclusive), "MS mass error (ppm)");
            PSetParameters.Put(this, KeyMsMassCoeffMDa, PSetParameters.DoubleAbove(2.0, DataValueType.Mass, DataUnit.mDa, 2, 0, LimitType.Inclusive), "MS mass error (mDa)");
            PSetParameters.Put(this, KeyMsMsMassCoeffPpm, PSetParameters.DoubleAbove(10.0, DataValueType.Mass, DataUnit.Ppm, 2, 0, LimitType.Inclusive), "MS/MS mass error (ppm)");
            PSetParameters.Put(this, KeyMsMsMassCoeffMDa, PSetParameters.DoubleAbove(5.0, DataValueType.Mass, DataUnit.mDa, 2, 0, LimitType.Inclusive), "MS/MS mass error (mDa)");
            // The abundance error alone uses PSetParameters.Double. It passes both 0 and 100 after
            // the digit count instead of a single 0 and a LimitType.
            PSetParameters.Put(this, KeyMsAbundSigmaPct, PSetParameters.Double(7.5, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "MS abundance error (%)");
        }

        /// <summary>
        /// No Put runs here. The properties below find their keys in a copy only through what
        /// ParameterSet(source) brings over.
        /// </summary>
        public PSetIdentityScoring(PSetIdentityScoring source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetIdentityScoring(this);
        }

        /// <summary>
        /// These properties do not check the value they receive. Any checking lies with
        /// PSetParameters.Set and the parameter registered under the key.
        /// </summary>
        public double MassScoreWeight
        {
            get { return PSetParameters.Get<double>(this, KeyMassWt); }
            set { PSetParameters.Set<double>(this, KeyMassWt, value); }
        }

        public double AbundanceScoreWeight
        {
            get { return PSetParameters.Get<double>(this, KeyIsoAbundWt); }
            set { PSetParameters.Set<double>(this, KeyIsoAbundWt, value); }
        }

        public double SpacingScoreWeight
        {
            get { return PSetParameters.Get<double>(this, KeyIsoSpacingWt); }
            set { PSetParameters.Set<double>(this, KeyIsoSpacingWt, value); }
        }

        public double RetentionTimeScoreWeight
        {
            get { return PSetParameters.Get<double>(this, KeyRtWt); }
            set { PSetParameters.Set<double>(this, KeyRtWt, value); }
        }

        public double RetentionTimeError
        {
            get { return PSetParameters.Get<double>(this, KeyRententionTimeError); }
            set { PSetParameters.Set<double>(this, KeyRententionTimeError, value); }
        }

        public double MsMassErrorCoeffPpm
        {
            get { return PSetParameters.Get<double>(this, KeyMsMassCoeffPpm); }
            set { PSetParameters.Set<double>(this, KeyMsMassCoeffPpm, value); }
        }

        public double MsMassErrorCoeffMDa
        {
            get { return PSetParameters.Get<double>(this, KeyMsMassCoeffMDa); }
            set { PSetParameters.Set<double>(this, KeyMsMassCoeffMDa, value); }
        }

        public double MsMsMassErrorCoeffPpm
        {
            get { return PSetParameters.Get<double>(this, KeyMsMsMassCoeffPpm); }
            set { PSetParameters.Set<double>(this, KeyMsMsMassCoeffPpm, value); }
        }

        public double MsMsMassErrorCoeffMDa
        {
            get { return PSetParameters.Get<double>(this, KeyMsMsMassCoeffMDa); }
            set { PSetParameters.Set<double>(this, KeyMsMsMassCoeffMDa, value); }
        }

        public double MsAbundanceErrorPct
        {
            get { return PSetParameters.Get<double>(this, KeyMsAbundSigmaPct); }
            set { PSetParameters.Set<double>(this, KeyMsAbundSigmaPct, value); }
        }
    }
}
