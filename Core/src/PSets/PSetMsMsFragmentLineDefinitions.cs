using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The line definitions of the MS/MS fragment tables (the program settings' table text
    /// definitions); the line definition panel shows them in colour only.
    /// </summary>
    [Serializable]
    public class PSetMsMsFragmentLineDefinitions : PSetLineDefinitions
    {
        public PSetMsMsFragmentLineDefinitions()
        {
        }

        public PSetMsMsFragmentLineDefinitions(PSetMsMsFragmentLineDefinitions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMsMsFragmentLineDefinitions(this);
        }
    }
}
