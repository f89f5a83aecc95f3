using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The algorithm the batch extractor runs (held in memory only). The method keeps it under its key; no part reads a value of it, so it holds no parameters.
    /// </summary>
    [Serializable]
    public class PSetBatchExtSelectAlgorithmType : ParameterSet
    {
        public PSetBatchExtSelectAlgorithmType()
        {
        }

        public PSetBatchExtSelectAlgorithmType(PSetBatchExtSelectAlgorithmType source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetBatchExtSelectAlgorithmType(this);
        }
    }
}
