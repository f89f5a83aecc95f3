using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How plots draw their lines (the program settings' line definitions). Declared here so that
    /// the program settings method registers it; issue 7 [ui-base] gives it the parameters its
    /// panels edit.
    /// </summary>
    public interface IPSetLineDefinitions : IParameterSet
    {
    }

    /// <summary>
    /// How plots draw their lines (the program settings' line definitions). Declared here so that
    /// the program settings method registers it; issue 7 [ui-base] gives it the parameters its
    /// panels edit.
    /// </summary>
    [Serializable]
    public class PSetLineDefinitions : ParameterSet, IPSetLineDefinitions
    {
        public PSetLineDefinitions()
        {
        }

        public PSetLineDefinitions(PSetLineDefinitions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetLineDefinitions(this);
        }
    }
}
