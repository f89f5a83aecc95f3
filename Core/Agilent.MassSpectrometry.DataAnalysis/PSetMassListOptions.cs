using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How a mass list is made from the peak spectra of an analysis (the method's mass list
    /// options, and those of find compounds by integration): which chromatogram is extracted to
    /// find the peaks (and which others beside it), and how the peaks of each peak spectrum are
    /// identified: not at all, the whole spectrum by a library search (with formula generation
    /// when the library has no hit), or the largest peaks one by one by a compound database search
    /// and/or formula generation.
    /// </summary>
    public interface IPSetMassListOptions : IParameterSet
    {
        /// <summary>The chromatogram whose peaks give the peak spectra (TIC, BPC, TWC or a signal).</summary>
        ChromType ChromatogramType { get; set; }

        /// <summary>The m/z ranges of the base peak chromatogram (none: the full range).</summary>
        RangeCollection BpcMzRanges { get; set; }

        bool AlsoExtractTIC { get; set; }

        bool AlsoExtractBPC { get; set; }

        bool AlsoExtractTWC { get; set; }

        bool AlsoExtractSignal { get; set; }

        /// <summary>The kind of device whose signal is extracted.</summary>
        DeviceType SignalDeviceType { get; set; }

        /// <summary>The device whose signal is extracted (empty: the first of its kind).</summary>
        string SignalDeviceName { get; set; }

        /// <summary>The signal's number on its device (0: the first).</summary>
        long SignalOrdinalNumber { get; set; }

        /// <summary>The peaks are not identified. One of the three identification choices is true.</summary>
        bool DoNoIdentification { get; set; }

        /// <summary>Each peak spectrum is identified as a whole by a library search.</summary>
        bool DoIdentifyWholeSpectrum { get; set; }

        /// <summary>The largest peaks of each peak spectrum are identified one by one.</summary>
        bool DoIdentifyUsingIndividualPeaks { get; set; }

        /// <summary>Whole spectrum: formulas are generated when the library search finds nothing.</summary>
        bool DoMfgIfNoLibrarySearchHit { get; set; }

        /// <summary>Individual peaks: how many of the largest peaks are identified.</summary>
        long MaxPeaksPerSpectrum { get; set; }

        /// <summary>Individual peaks: the peaks are searched in the compound database.</summary>
        bool DoDbSearch { get; set; }

        /// <summary>Individual peaks: formulas are generated for the peaks.</summary>
        bool DoMfg { get; set; }

        /// <summary>Individual peaks: no formulas are generated for peaks the database search gave one.</summary>
        bool SkipMfgForPeaksWithFormulas { get; set; }
    }

    /// <summary>
    /// How a mass list is made from the peak spectra of an analysis (see <see cref="IPSetMassListOptions"/>).
    /// By default the peaks of the TIC are identified one by one: the 10 largest of each peak
    /// spectrum are searched in the compound database.
    /// </summary>
    [Serializable]
    public class PSetMassListOptions : ParameterSet, IPSetMassListOptions
    {
        public static readonly string KeyChromatogramType = "ChromatogramType";
        public static readonly string KeyBpcMzRanges = "BpcMzRanges";
        public static readonly string KeyAlsoExtractTIC = "AlsoExtractTIC";
        public static readonly string KeyAlsoExtractBPC = "AlsoExtractBPC";
        public static readonly string KeyAlsoExtractTWC = "AlsoExtractTWC";
        public static readonly string KeyAlsoExtractSignal = "AlsoExtractSignal";
        public static readonly string KeySignalDeviceType = "SignalDeviceType";
        public static readonly string KeySignalDeviceName = "SignalDeviceName";
        public static readonly string KeySignalOrdinalNumber = "SignalOrdinalNumber";
        public static readonly string KeyDoNoIdentification = "DoNoIdentification";
        public static readonly string KeyDoIdentifyWholeSpectrum = "DoIdentifyWholeSpectrum";
        public static readonly string KeyDoIdentifyUsingIndividualPeaks = "DoIdentifyUsingIndividualPeaks";
        public static readonly string KeyDoMfgIfNoLibrarySearchHit = "DoMfgIfNoLibrarySearchHit";
        public static readonly string KeyMaxPeaksPerSpectrum = "MaxPeaksPerSpectrum";
        public static readonly string KeyDoDbSearch = "DoDbSearch";
        public static readonly string KeyDoMfg = "DoMfg";
        public static readonly string KeySkipMfgForPeaksWithFormulas = "SkipMfgForPeaksWithFormulas";

        public PSetMassListOptions()
        {
            PSetParameters.Put(this, KeyChromatogramType, PSetParameters.Enum<ChromType>(ChromType.TIC), "Chromatogram");
            PSetParameters.Put(this, KeyBpcMzRanges, PSetParameters.Ranges(DataValueType.Mz, DataUnit.Mz, 4), "BPC m/z ranges");
            PSetParameters.Put(this, KeyAlsoExtractTIC, PSetParameters.Bool(false), "Also extract TIC");
            PSetParameters.Put(this, KeyAlsoExtractBPC, PSetParameters.Bool(false), "Also extract BPC");
            PSetParameters.Put(this, KeyAlsoExtractTWC, PSetParameters.Bool(false), "Also extract TWC");
            PSetParameters.Put(this, KeyAlsoExtractSignal, PSetParameters.Bool(false), "Also extract signal");
            PSetParameters.Put(this, KeySignalDeviceType, PSetParameters.Enum<DeviceType>(DeviceType.DiodeArrayDetector), "Signal device");
            PSetParameters.Put(this, KeySignalDeviceName, PSetParameters.Str(string.Empty), "Signal device name");
            PSetParameters.Put(this, KeySignalOrdinalNumber, PSetParameters.LongAtLeast(0, 0), "Signal number");
            PSetParameters.Put(this, KeyDoNoIdentification, PSetParameters.Bool(false), "No identification");
            PSetParameters.Put(this, KeyDoIdentifyWholeSpectrum, PSetParameters.Bool(false), "Group spectrum identification");
            PSetParameters.Put(this, KeyDoIdentifyUsingIndividualPeaks, PSetParameters.Bool(true), "Spectrum peak identification");
            PSetParameters.Put(this, KeyDoMfgIfNoLibrarySearchHit, PSetParameters.Bool(true), "Generate formulas when the library search finds nothing");
            PSetParameters.Put(this, KeyMaxPeaksPerSpectrum, PSetParameters.Long(10, 1, 10000), "Largest peaks per spectrum");
            PSetParameters.Put(this, KeyDoDbSearch, PSetParameters.Bool(true), "Search the database");
            PSetParameters.Put(this, KeyDoMfg, PSetParameters.Bool(false), "Generate formulas");
            PSetParameters.Put(this, KeySkipMfgForPeaksWithFormulas, PSetParameters.Bool(true), "Only peaks without database hits");
        }

        public PSetMassListOptions(PSetMassListOptions source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMassListOptions(this);
        }

        public ChromType ChromatogramType
        {
            get { return PSetParameters.Get<ChromType>(this, KeyChromatogramType); }
            set { PSetParameters.Set<ChromType>(this, KeyChromatogramType, value); }
        }

        public RangeCollection BpcMzRanges
        {
            get { return PSetParameters.Get<RangeCollection>(this, KeyBpcMzRanges); }
            set { PSetParameters.Set<RangeCollection>(this, KeyBpcMzRanges, value); }
        }

        public bool AlsoExtractTIC
        {
            get { return PSetParameters.Get<bool>(this, KeyAlsoExtractTIC); }
            set { PSetParameters.Set<bool>(this, KeyAlsoExtractTIC, value); }
        }

        public bool AlsoExtractBPC
        {
            get { return PSetParameters.Get<bool>(this, KeyAlsoExtractBPC); }
            set { PSetParameters.Set<bool>(this, KeyAlsoExtractBPC, value); }
        }

        public bool AlsoExtractTWC
        {
            get { return PSetParameters.Get<bool>(this, KeyAlsoExtractTWC); }
            set { PSetParameters.Set<bool>(this, KeyAlsoExtractTWC, value); }
        }

        public bool AlsoExtractSignal
        {
            get { return PSetParameters.Get<bool>(this, KeyAlsoExtractSignal); }
            set { PSetParameters.Set<bool>(this, KeyAlsoExtractSignal, value); }
        }

        public DeviceType SignalDeviceType
        {
            get { return PSetParameters.Get<DeviceType>(this, KeySignalDeviceType); }
            set { PSetParameters.Set<DeviceType>(this, KeySignalDeviceType, value); }
        }

        public string SignalDeviceName
        {
            get { return PSetParameters.Get<string>(this, KeySignalDeviceName); }
            set { PSetParameters.Set<string>(this, KeySignalDeviceName, value ?? string.Empty); }
        }

        public long SignalOrdinalNumber
        {
            get { return PSetParameters.Get<long>(this, KeySignalOrdinalNumber); }
            set { PSetParameters.Set<long>(this, KeySignalOrdinalNumber, value); }
        }

        public bool DoNoIdentification
        {
            get { return PSetParameters.Get<bool>(this, KeyDoNoIdentification); }
            set { SetIdentificationChoice(KeyDoNoIdentification, value); }
        }

        public bool DoIdentifyWholeSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyDoIdentifyWholeSpectrum); }
            set { SetIdentificationChoice(KeyDoIdentifyWholeSpectrum, value); }
        }

        public bool DoIdentifyUsingIndividualPeaks
        {
            get { return PSetParameters.Get<bool>(this, KeyDoIdentifyUsingIndividualPeaks); }
            set { SetIdentificationChoice(KeyDoIdentifyUsingIndividualPeaks, value); }
        }

        public bool DoMfgIfNoLibrarySearchHit
        {
            get { return PSetParameters.Get<bool>(this, KeyDoMfgIfNoLibrarySearchHit); }
            set { PSetParameters.Set<bool>(this, KeyDoMfgIfNoLibrarySearchHit, value); }
        }

        public long MaxPeaksPerSpectrum
        {
            get { return PSetParameters.Get<long>(this, KeyMaxPeaksPerSpectrum); }
            set { PSetParameters.Set<long>(this, KeyMaxPeaksPerSpectrum, value); }
        }

        public bool DoDbSearch
        {
            get { return PSetParameters.Get<bool>(this, KeyDoDbSearch); }
            set { PSetParameters.Set<bool>(this, KeyDoDbSearch, value); }
        }

        public bool DoMfg
        {
            get { return PSetParameters.Get<bool>(this, KeyDoMfg); }
            set { PSetParameters.Set<bool>(this, KeyDoMfg, value); }
        }

        public bool SkipMfgForPeaksWithFormulas
        {
            get { return PSetParameters.Get<bool>(this, KeySkipMfgForPeaksWithFormulas); }
            set { PSetParameters.Set<bool>(this, KeySkipMfgForPeaksWithFormulas, value); }
        }

        /// <summary>
        /// The three identification choices are one choice: choosing one clears the other two;
        /// clearing the chosen one leaves no identification (or, when no identification is cleared,
        /// identification by individual peaks).
        /// </summary>
        private void SetIdentificationChoice(string key, bool value)
        {
            string[] keys = { KeyDoNoIdentification, KeyDoIdentifyWholeSpectrum, KeyDoIdentifyUsingIndividualPeaks };
            if (value)
            {
                foreach (string k in keys)
                {
                    PSetParameters.Set<bool>(this, k, k == key);
                }
                return;
            }
            PSetParameters.Set<bool>(this, key, false);
            foreach (string k in keys)
            {
                if (PSetParameters.Get<bool>(this, k))
                {
                    return;
                }
            }
            string fallback = key == KeyDoNoIdentification ? KeyDoIdentifyUsingIndividualPeaks : KeyDoNoIdentification;
            PSetParameters.Set<bool>(this, fallback, true);
        }
    }
}
