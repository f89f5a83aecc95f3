using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    // Purity
    // -------

    /// <summary>
    /// Interface exposed by Calculator 
    /// </summary>
    public interface IPurityAlgoResults
    {
        /// <summary>
        /// Member Compound
        /// </summary>
        ICompound Compound { get; set; }

        /// <summary>
        /// Chromatogram of the indivdual feature compound
        /// </summary>
        IChromatogram CompoundEIC { get; set; }

        /// <summary>
        /// Targeted EIC the TIC
        /// </summary>
        IChromatogram TargetdChrom { get; set; }

        /// <summary>
        /// Targeted chrom peak list 
        /// </summary>
        IChromPeakList TargetedChromPkList { get; set; }

        /// <summary>
        /// Index of the chromatogram peak closet to the RT of the given compound
        /// </summary>
        int ClosestPkIndex { get; set; }

        /// <summary>
        /// Index of the final chosen peak
        /// </summary>
        int FinalChosenPkIndex { get; set; }

        /// <summary>
        /// Flag indicting that final final index into the chromatogram peak list has been determined
        /// </summary>
        bool HasValueForFinalIndex { get; set; }

        /// <summary>
        /// Peak chosen for which stats need to be calculated
        /// </summary>
        IChromPeak EICChromPk { get; set; }

        /// <summary>
        /// Area under the peak of the differential EIC chromatogram
        /// </summary>
        double EICTIC { get; set; }

        /// <summary>
        /// Area under the TIC for the peak
        /// </summary>
        double TIC { get; set; }

        /// <summary>
        /// Area under the UV for the peak
        /// </summary>
        double UVA { get; set; }

        /// <summary>
        /// Value at 25% apex ratio on second peak of UV
        /// </summary>
        double UVB { get; set; }

        /// <summary>
        /// Value at 90% apex ratio on second peak of UV
        /// </summary>
        double UVC { get; set; }

        /// <summary>
        /// Area under the ADC for the peak
        /// </summary>
        double ADC { get; set; }

        /// <summary>
        /// Area under the TwoC for the peak
        /// </summary>
        double TWC { get; set; }

        /// <summary>
        /// Final Purity Value
        /// </summary>
        double PurityValue { get; set; }

        /// <summary>
        /// Result of peak purity
        /// </summary>
        SamplePurityResult PurityResult { get; set; }

        /// <summary>
        /// Comments from the algo or other parts of application
        /// </summary>
        string PurityComments { get; set; }

        /// <summary>
        /// Primary comment
        /// </summary>
        string PrimaryBase { get; set; }

        /// <summary>
        /// Primary note
        /// </summary>
        string PrimaryNote { get; set; }

        /// <summary>
        /// Populate a compude with the results from the calculator
        /// </summary>
        /// <param name="psetSamplePurity">Purity parameters</param>
        void PopulateCompound(IPSetSamplePurity psetSamplePurity);
    }

    /// <summary>
    ///  Interface for setting required for Sample Purity evaluation
    /// </summary>
    public interface ISamplePuritySetting
    {
        /// <summary>
        /// Member PSetSamplePurity
        /// </summary>
        IPSetSamplePurity PSetSamplePurity { get; set; }

        /// <summary>
        /// Member PSetExcludeMass
        /// </summary>
        IPSetExcludeMass PSetExcludeMass { get; set; }

        /// <summary>
        /// Member PSetDeviceDelayInfo
        /// </summary>
        IPSetDeviceDelayInfo PSetDeviceDelayInfo { get; set; }

        /// <summary>
        /// Member PSetChromFilter
        /// </summary>
        IPSetPeakFilter PSetChromFilter { get; set; }

        /// <summary>
        /// Member PSetUVFilter
        /// </summary>
        IPSetPeakFilter PSetUVFilter { get; set; }

        /// <summary>
        /// Member PSetADCFilter
        /// </summary>
        IPSetPeakFilter PSetADCFilter { get; set; }

        /// <summary>
        /// Member PSetTWCFilter
        /// </summary>
        IPSetPeakFilter PSetTWCFilter { get; set; }

        /// <summary>
        /// Parameters for integration of MS peaks
        /// </summary>
        IPSetIntegratorSelection PSetIntegratorMS { get; set; }

        /// <summary>
        /// Parameters for integration of UV peaks
        /// </summary>
        IPSetIntegratorSelection PSetIntegratorUV { get; set; }

        /// <summary>
        /// Parameters for integration of ADC peaks
        /// </summary>
        IPSetIntegratorSelection PSetIntegratorADC { get; set; }

        /// <summary>
        /// Parameters for integration of TWC peaks
        /// </summary>
        IPSetIntegratorSelection PSetIntegratorTWC { get; set; }
    }
}
