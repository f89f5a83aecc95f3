using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The mass defect filter of found compounds. The method keeps it under its key; no part reads a value of it, so it holds no parameters.
    /// </summary>
    [Serializable]
    public class PSetMassDefectFilter : ParameterSet
    {
        public PSetMassDefectFilter()
        {
        }

        public PSetMassDefectFilter(PSetMassDefectFilter source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMassDefectFilter(this);
        }
    }
}
