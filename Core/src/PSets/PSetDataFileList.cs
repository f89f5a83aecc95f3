using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The data files of the batch extractor (held in memory only). The method keeps it under its key; no part reads a value of it, so it holds no parameters.
    /// </summary>
    [Serializable]
    public class PSetDataFileList : ParameterSet
    {
        public PSetDataFileList()
        {
        }

        public PSetDataFileList(PSetDataFileList source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetDataFileList(this);
        }
    }
}
