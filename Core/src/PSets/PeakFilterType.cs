using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Filters applied to found peaks (bit flags). Members that callers spell several ways are
    /// members of the same value.
    /// </summary>
    [Flags]
    public enum PeakFilterType
    {
        None = 0,
        /// <summary>Keep peaks at or above an absolute height.</summary>
        AbsoluteHeight = 0x0001,
        Abs_Height = AbsoluteHeight,
        AbsolutePeakHeight = AbsoluteHeight,
        PeakHeightAbs = AbsoluteHeight,
        PeakHeightAbsolute = AbsoluteHeight,
        PeakHeight = AbsoluteHeight,
        Height = AbsoluteHeight,
        MinimumPeakHeight = AbsoluteHeight,
        /// <summary>Keep peaks at or above a percent of the highest peak's height.</summary>
        RelativeHeight = 0x0002,
        Rel_Height = RelativeHeight,
        RelativePeakHeight = RelativeHeight,
        PeakHeightPct = RelativeHeight,
        PeakHeightRelative = RelativeHeight,
        /// <summary>Keep peaks at or above an absolute area.</summary>
        AbsoluteArea = 0x0004,
        Area = AbsoluteArea,
        AbsolutePeakArea = AbsoluteArea,
        /// <summary>Keep peaks at or above a percent of the largest peak's area.</summary>
        RelativeArea = 0x0008,
        AreaPct = RelativeArea,
        RelativePeakArea = RelativeArea,
        /// <summary>Keep only the largest peaks, up to a count.</summary>
        MaximumPeakCount = 0x0010,
        MaximumCount = MaximumPeakCount,
        MaxPeaks = MaximumPeakCount,
        TopNPeaks = MaximumPeakCount,
        LeastPeaksFound = MaximumPeakCount,
        PeakFilterArrayDimensionLimit = MaximumPeakCount,
        /// <summary>Keep peaks at or above an absolute threshold of the signal.</summary>
        Abs_Threshold = 0x0020,
        /// <summary>Keep peaks at or above a relative threshold of the signal.</summary>
        Rel_Threshold = 0x0040,
        /// <summary>Keep peaks whose signal-to-noise ratio reaches a cutoff.</summary>
        SNR = 0x0080,
        SignalToNoiseCutoff = SNR,
        /// <summary>Keep peaks above the threshold, up to a count.</summary>
        ThresholdPkCount = 0x0100,
        /// <summary>Keep peaks of a width.</summary>
        Width = 0x0200,
    }

    /// <summary>What the molecular feature extraction looks for.</summary>
    public enum MassHunterTargetDataType
    {
        /// <summary>Small-molecule features (isotope clusters of the compounds).</summary>
        SmallMoleculeFeatures = 0,
        /// <summary>Large-molecule features (deconvoluted spectra of the features).</summary>
        LipidMolecularFeatures = 1,
        DeconvolutedSPectra_LMFE = LipidMolecularFeatures,
    }
}
