using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The filters of the molecular feature extraction results. The method keeps it under its key; no part reads a value of it, so it holds no parameters.
    /// </summary>
    [Serializable]
    public class PSetMassHunterResultFilters : ParameterSet
    {
        public PSetMassHunterResultFilters()
        {
        }

        public PSetMassHunterResultFilters(PSetMassHunterResultFilters source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMassHunterResultFilters(this);
        }
    }
}
