using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>One input of the formula calculator window: the formula generation settings and the scoring settings.</summary>
    public interface IPSetStandaloneFormulaCalculator : IParameterSet
    {
    }

    /// <summary>One input of the formula calculator window: the formula generation settings and the scoring settings.</summary>
    [Serializable]
    public class PSetStandaloneFormulaCalculator : ParameterSet, IPSetStandaloneFormulaCalculator
    {
        public static readonly string KeyPSetFormulaCalculator = "PSetFormulaCalculator";
        public static readonly string KeyPSetIdentityScoring = "PSetIdentityScoring";

        public PSetStandaloneFormulaCalculator()
        {
            PSetParameters.Put(this, KeyPSetFormulaCalculator, new PSetFormulaCalculator(), "Formula generation");
            PSetParameters.Put(this, KeyPSetIdentityScoring, new PSetIdentityScoring(), "Scoring");
        }

        public PSetStandaloneFormulaCalculator(PSetStandaloneFormulaCalculator source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetStandaloneFormulaCalculator(this);
        }

        public PSetFormulaCalculator PSetFormulaCalculator
        {
            get { return (PSetFormulaCalculator)this[KeyPSetFormulaCalculator]; }
        }

        public PSetIdentityScoring PSetIdentityScoring
        {
            get { return (PSetIdentityScoring)this[KeyPSetIdentityScoring]; }
        }
    }
}
