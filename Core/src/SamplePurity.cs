using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The sample purity measures to compute (flags). The names callers use for one measure are
    /// one value.
    /// </summary>
    [Flags]
    public enum SamplePurityAlgorithms
    {
        None = 0,

        /// <summary>Chromatographic purity on the total ion chromatogram.</summary>
        TIC = 1,
        ChromatographicPurityTIC = TIC,
        tic = TIC,
        UseTIC = TIC,

        /// <summary>Spectral purity: extracted ion over total ion chromatogram.</summary>
        EIC_TIC = 2,
        SpectralPurityEQRange = EIC_TIC,
        eictic = EIC_TIC,
        UseEIC_TIC = EIC_TIC,

        /// <summary>Apex difference of co-eluting peaks.</summary>
        ADC = 4,
        ApexDifferenceCoelution = ADC,
        adc = ADC,
        UseADC = ADC,

        /// <summary>Total wavelength chromatogram.</summary>
        TWC = 8,
        TotalWavelengthChrom = TWC,
        twc = TWC,
        UseTWC = TWC,

        /// <summary>UV signal A.</summary>
        UVA = 16,
        uva = UVA,
        UseUVA = UVA,

        /// <summary>UV signal B.</summary>
        UVB = 32,
        uvb = UVB,
        UseUVB = UVB,

        /// <summary>UV signal C.</summary>
        UVC = 64,
        uvc = UVC,
        UseUVC = UVC
    }

    /// <summary>
    /// The outcome of a sample purity check. The names callers use for one outcome are one value.
    /// </summary>
    public enum SamplePurityResult
    {
        NotFound = 0,

        Pass,
        Good = Pass,

        Fail,
        Bad = Fail,

        CannotMeasure,
        Check = CannotMeasure
    }
}
