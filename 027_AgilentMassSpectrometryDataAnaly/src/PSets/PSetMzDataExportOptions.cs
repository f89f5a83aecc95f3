using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Export of spectra to mzData.</summary>
    public interface IPSetMzDataExportOptions : IParameterSet
    {
        bool ComputeDeisotope { get; set; }
    }

    /// <summary>Export of spectra to mzData.</summary>
    [Serializable]
    public class PSetMzDataExportOptions : ParameterSet, IPSetMzDataExportOptions
    {
        public static readonly string KeyComputeDeisotope = "ComputeDeisotope";

        public PSetMzDataExportOptions()
        {
            PSetParameters.Put(this, KeyComputeDeisotope, PSetParameters.Bool(false), "Deisotope");
        }

        public PSetMzDataExportOptions(PSetMzDataExportOptions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMzDataExportOptions(this);
        }

        public bool ComputeDeisotope
        {
            get { return PSetParameters.Get<bool>(this, KeyComputeDeisotope); }
            set { PSetParameters.Set<bool>(this, KeyComputeDeisotope, value); }
        }
    }
}
