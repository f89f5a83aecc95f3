/*
 * Holds four on/off choices for finding compounds by MRM: extracting chromatograms, extracting
 * spectra, grouping transitions by compound name, and using peak area for the most abundant peak.
 * The constructor registers each flag under its key, and each property reads or writes it through
 * PSetParameters.Get and Set. The flags are independent, and nothing here stops both extraction
 * flags from being turned off together.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Settings of finding compounds by MRM.</summary>
    public interface IPSetMRMSettings : IParameterSet
    {
        bool ExtractMRMChromatogram { get; set; }

        bool ExtractMRMSpectrum { get; set; }

        bool GroupTransitionsByCompoundName { get; set; }

        bool UsePeakAreaForAbundantPeak { get; set; }
    }

    /// <summary>Settings of finding compounds by MRM.</summary>
    [Serializable]
    public class PSetMRMSettings : ParameterSet, IPSetMRMSettings
    {
        public static readonly string KeyExtractMRMChromatogram = "ExtractMRMChromatogram";
        public static readonly string KeyExtractMRMSpectrum = "ExtractMRMSpectrum";
        public static readonly string KeyGroupTransitionsByCompoundName = "GroupTransitionsByCompoundName";
        public static readonly string KeyUsePeakAreaForAbundantPeak = "UsePeakAreaForAbundantPeak";

        public PSetMRMSettings()
        {
            // The first three flags start true and the peak area flag starts false. A new set
            // reports these values until they are changed.
            PSetParameters.Put(this, KeyExtractMRMChromatogram, PSetParameters.Bool(true), "Extract MRM chromatograms");
            PSetParameters.Put(this, KeyExtractMRMSpectrum, PSetParameters.Bool(true), "Extract MRM spectra");
            PSetParameters.Put(this, KeyGroupTransitionsByCompoundName, PSetParameters.Bool(true), "Group transitions by compound name");
            PSetParameters.Put(this, KeyUsePeakAreaForAbundantPeak, PSetParameters.Bool(false), "Use peak area for the most abundant peak");
        }

        /// <summary>
        /// A copy registers nothing itself and takes its flags from what the base
        /// ParameterSet(source) carries over.
        /// </summary>
        public PSetMRMSettings(PSetMRMSettings source)
            : base(source)
        {
        }

        /// <summary>
        /// Override through which base cloning builds an object of this type, by way of the copy
        /// constructor.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetMRMSettings(this);
        }

        public bool ExtractMRMChromatogram
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractMRMChromatogram); }
            set { PSetParameters.Set<bool>(this, KeyExtractMRMChromatogram, value); }
        }

        public bool ExtractMRMSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractMRMSpectrum); }
            set { PSetParameters.Set<bool>(this, KeyExtractMRMSpectrum, value); }
        }

        public bool GroupTransitionsByCompoundName
        {
            get { return PSetParameters.Get<bool>(this, KeyGroupTransitionsByCompoundName); }
            set { PSetParameters.Set<bool>(this, KeyGroupTransitionsByCompoundName, value); }
        }

        public bool UsePeakAreaForAbundantPeak
        {
            get { return PSetParameters.Get<bool>(this, KeyUsePeakAreaForAbundantPeak); }
            set { PSetParameters.Set<bool>(this, KeyUsePeakAreaForAbundantPeak, value); }
        }
    }
}
