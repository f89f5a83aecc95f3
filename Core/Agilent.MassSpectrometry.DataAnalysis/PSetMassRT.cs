/*
 * Pairs one mass in daltons with one retention time in minutes. Each is registered under its key
 * in the constructor and read and written through PSetParameters.Get and Set.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>A mass and a retention time (a standard of the compound correlation).</summary>
    public interface IPSetMassRT : IParameterSet
    {
        double Mass { get; set; }

        double RT { get; set; }
    }

    /// <summary>A mass and a retention time (a standard of the compound correlation).</summary>
    [Serializable]
    public class PSetMassRT : ParameterSet, IPSetMassRT
    {
        public static readonly string KeyMass = "Mass";
        public static readonly string KeyRT = "RT";

        public PSetMassRT()
        {
            // Both values are registered with 0.0 first and LimitType.Inclusive. The mass keeps 4
            // digits and the time 3.
            PSetParameters.Put(this, KeyMass, PSetParameters.DoubleAbove(0.0, DataValueType.Mass, DataUnit.Daltons, 4, 0, LimitType.Inclusive), "Mass");
            PSetParameters.Put(this, KeyRT, PSetParameters.DoubleAbove(0.0, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Retention time");
        }

        /// <summary>
        /// A copy registers nothing itself and takes both values from what the base
        /// ParameterSet(source) carries over.
        /// </summary>
        public PSetMassRT(PSetMassRT source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMassRT(this);
        }

        public double Mass
        {
            get { return PSetParameters.Get<double>(this, KeyMass); }
            set { PSetParameters.Set<double>(this, KeyMass, value); }
        }

        public double RT
        {
            get { return PSetParameters.Get<double>(this, KeyRT); }
            set { PSetParameters.Set<double>(this, KeyRT, value); }
        }
    }
}
