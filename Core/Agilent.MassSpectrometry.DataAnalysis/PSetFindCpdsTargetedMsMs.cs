/*
 * Holds the options for targeted MS/MS compound finding as named entries of a ParameterSet. Each
 * entry is registered under one of the Key strings with a default, limits and a display label. The
 * default constructor registers all eight entries. The copy constructor registers none and takes
 * its entries from the base, and MakeClone routes cloning through it. Every property reads or
 * writes its entry through PSetParameters.Get/Set with the matching key, so the class keeps no
 * state besides the set's entries.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Settings of finding compounds by targeted MS/MS: what is extracted for each compound.</summary>
    public interface IPSetFindCpdsTargetedMsMs : IParameterSet
    {
        double MaximumChromPeakWidth { get; set; }

        bool ExtractMsMsChromatogram { get; set; }

        bool ExtractMsMsSpectrum { get; set; }

        bool ExtractMsSpectrum { get; set; }

        bool ExtractMsMsSpectrumPerCE { get; set; }

        bool GenerateLibrarySpectra { get; set; }

        bool LimitCompounds { get; set; }

        long MaxCompounds { get; set; }
    }

    /// <summary>Settings of finding compounds by targeted MS/MS: what is extracted for each compound.</summary>
    [Serializable]
    public class PSetFindCpdsTargetedMsMs : ParameterSet, IPSetFindCpdsTargetedMsMs
    {
        /// <summary>
        /// The entries are stored and looked up under these keys. Several differ from their
        /// property names (ExtractMsMsChrom backs ExtractMsMsChromatogram, ExtractMSSpec backs
        /// ExtractMsSpectrum), so code that reaches an entry by string must use these constants.
        /// Changing a string changes which entry every getter and setter touches.
        /// </summary>
        public static readonly string KeyMaximumChromPeakWidth = "MaximumChromPeakWidth";
        public static readonly string KeyExtractMsMsChrom = "ExtractMsMsChrom";
        public static readonly string KeyExtractMsMsSpec = "ExtractMsMsSpec";
        public static readonly string KeyExtractMSSpec = "ExtractMSSpec";
        public static readonly string KeyExtractMsMsSpectrumPerCE = "ExtractMsMsSpectrumPerCE";
        public static readonly string KeyGenerateLibrarySpectra = "GenerateLibrarySpectra";
        public static readonly string KeyLimitCompounds = "LimitCompounds";
        public static readonly string KeyMaxCompounds = "MaxCompounds";

        public PSetFindCpdsTargetedMsMs()
        {
            // The peak width starts at 0.5 minutes, shown to three decimals, with zero as an
            // exclusive lower limit, so a width of exactly 0 is out of range.
            PSetParameters.Put(this, KeyMaximumChromPeakWidth, PSetParameters.DoubleAbove(0.5, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Exclusive), "Maximum chromatogram peak width (min)");
            // The three extractions start on; one-spectrum-per-collision-energy, library spectra
            // and the compound limit start off.
            PSetParameters.Put(this, KeyExtractMsMsChrom, PSetParameters.Bool(true), "Extract MS/MS chromatograms");
            PSetParameters.Put(this, KeyExtractMsMsSpec, PSetParameters.Bool(true), "Extract MS/MS spectra");
            PSetParameters.Put(this, KeyExtractMSSpec, PSetParameters.Bool(true), "Extract MS spectra");
            PSetParameters.Put(this, KeyExtractMsMsSpectrumPerCE, PSetParameters.Bool(false), "One MS/MS spectrum per collision energy");
            PSetParameters.Put(this, KeyGenerateLibrarySpectra, PSetParameters.Bool(false), "Generate library spectra");
            PSetParameters.Put(this, KeyLimitCompounds, PSetParameters.Bool(false), "Limit compounds");
            // MaxCompounds starts at 100 with a floor of 1. It is stored whether LimitCompounds is
            // on or off, and nothing in this class ties the two together.
            PSetParameters.Put(this, KeyMaxCompounds, PSetParameters.LongAtLeast(100, 1), "Maximum compounds");
        }

        /// <summary>
        /// All entries of the copy come from base(source); this constructor registers nothing of
        /// its own.
        /// </summary>
        public PSetFindCpdsTargetedMsMs(PSetFindCpdsTargetedMsMs source)
            : base(source)
        {
        }

        /// <summary>
        /// Builds the clone through the copy constructor, so the clone has the runtime type
        /// PSetFindCpdsTargetedMsMs and the source's entries.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetFindCpdsTargetedMsMs(this);
        }

        /// <summary>
        /// Each property passes to Get and Set the same type its entry was built with (double, bool
        /// or long), and the getters and setters hold no value of their own.
        /// </summary>
        public double MaximumChromPeakWidth
        {
            get { return PSetParameters.Get<double>(this, KeyMaximumChromPeakWidth); }
            set { PSetParameters.Set<double>(this, KeyMaximumChromPeakWidth, value); }
        }

        public bool ExtractMsMsChromatogram
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractMsMsChrom); }
            set { PSetParameters.Set<bool>(this, KeyExtractMsMsChrom, value); }
        }

        public bool ExtractMsMsSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractMsMsSpec); }
            set { PSetParameters.Set<bool>(this, KeyExtractMsMsSpec, value); }
        }

        public bool ExtractMsSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractMSSpec); }
            set { PSetParameters.Set<bool>(this, KeyExtractMSSpec, value); }
        }

        public bool ExtractMsMsSpectrumPerCE
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractMsMsSpectrumPerCE); }
            set { PSetParameters.Set<bool>(this, KeyExtractMsMsSpectrumPerCE, value); }
        }

        public bool GenerateLibrarySpectra
        {
            get { return PSetParameters.Get<bool>(this, KeyGenerateLibrarySpectra); }
            set { PSetParameters.Set<bool>(this, KeyGenerateLibrarySpectra, value); }
        }

        public bool LimitCompounds
        {
            get { return PSetParameters.Get<bool>(this, KeyLimitCompounds); }
            set { PSetParameters.Set<bool>(this, KeyLimitCompounds, value); }
        }

        public long MaxCompounds
        {
            get { return PSetParameters.Get<long>(this, KeyMaxCompounds); }
            set { PSetParameters.Set<long>(this, KeyMaxCompounds, value); }
        }
    }
}
