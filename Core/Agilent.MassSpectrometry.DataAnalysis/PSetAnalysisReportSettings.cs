/*
 * Keeps eleven on/off switches for the analysis report, each stored as a boolean entry of a
 * ParameterSet under a public key. Each key string matches its property name. The interface
 * exposes the switches to callers, and the class registers them in its constructor through
 * PSetParameters.Put. Every property reads or writes its entry by key through PSetParameters.Get
 * and Set. MakeClone copies through the copy constructor, which relies on the base copy for every
 * entry.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>What the analysis report shows.</summary>
    public interface IPSetAnalysisReportSettings : IParameterSet
    {
        /// <summary>
        /// Members without Cpd cover the plain chromatograms and spectra and their tables; the Cpd
        /// members cover the same items for compounds, matching the constructor's labels.
        /// </summary>
        bool ShowUserChromatograms { get; set; }

        bool ShowChromPeakTables { get; set; }

        bool ShowUserSpectra { get; set; }

        bool ShowSpecPeakTables { get; set; }

        bool ShowSignalToNoiseResultTables { get; set; }

        bool ShowCpdChromatograms { get; set; }

        bool ShowCpdChromPeakTables { get; set; }

        bool ShowCpdSpectra { get; set; }

        bool ShowCpdSpectraPeakTables { get; set; }

        bool ShowLibrarySpectrum { get; set; }

        bool ShowDifferenceSpectrum { get; set; }
    }

    /// <summary>What the analysis report shows.</summary>
    [Serializable]
    public class PSetAnalysisReportSettings : ParameterSet, IPSetAnalysisReportSettings
    {
        /// <summary>
        /// The constructor, getters and setters all refer to these fields rather than to literal
        /// strings, so changing a key string moves that switch to a different entry everywhere at
        /// once.
        /// </summary>
        public static readonly string KeyShowUserChromatograms = "ShowUserChromatograms";
        public static readonly string KeyShowChromPeakTables = "ShowChromPeakTables";
        public static readonly string KeyShowUserSpectra = "ShowUserSpectra";
        public static readonly string KeyShowSpecPeakTables = "ShowSpecPeakTables";
        public static readonly string KeyShowSignalToNoiseResultTables = "ShowSignalToNoiseResultTables";
        public static readonly string KeyShowCpdChromatograms = "ShowCpdChromatograms";
        public static readonly string KeyShowCpdChromPeakTables = "ShowCpdChromPeakTables";
        public static readonly string KeyShowCpdSpectra = "ShowCpdSpectra";
        public static readonly string KeyShowCpdSpectraPeakTables = "ShowCpdSpectraPeakTables";
        public static readonly string KeyShowLibrarySpectrum = "ShowLibrarySpectrum";
        public static readonly string KeyShowDifferenceSpectrum = "ShowDifferenceSpectrum";

        public PSetAnalysisReportSettings()
        {
            // A fresh set turns on six items: chromatograms, their peak tables, spectra, spectrum
            // peak tables, compound chromatograms and compound spectra. The other five start off:
            // signal-to-noise tables, the two compound peak tables, the library spectrum and the
            // difference spectrum.
            PSetParameters.Put(this, KeyShowUserChromatograms, PSetParameters.Bool(true), "Chromatograms");
            PSetParameters.Put(this, KeyShowChromPeakTables, PSetParameters.Bool(true), "Chromatogram peak tables");
            PSetParameters.Put(this, KeyShowUserSpectra, PSetParameters.Bool(true), "Spectra");
            PSetParameters.Put(this, KeyShowSpecPeakTables, PSetParameters.Bool(true), "Spectrum peak tables");
            PSetParameters.Put(this, KeyShowSignalToNoiseResultTables, PSetParameters.Bool(false), "Signal-to-noise tables");
            PSetParameters.Put(this, KeyShowCpdChromatograms, PSetParameters.Bool(true), "Compound chromatograms");
            PSetParameters.Put(this, KeyShowCpdChromPeakTables, PSetParameters.Bool(false), "Compound chromatogram peak tables");
            PSetParameters.Put(this, KeyShowCpdSpectra, PSetParameters.Bool(true), "Compound spectra");
            PSetParameters.Put(this, KeyShowCpdSpectraPeakTables, PSetParameters.Bool(false), "Compound spectrum peak tables");
            PSetParameters.Put(this, KeyShowLibrarySpectrum, PSetParameters.Bool(false), "Library spectrum");
            PSetParameters.Put(this, KeyShowDifferenceSpectrum, PSetParameters.Bool(false), "Difference spectrum");
        }

        /// <summary>
        /// Adds nothing of its own, so every switch of the copy comes from what the base copy of
        /// the source carries; the defaults from the other constructor are not applied here.
        /// </summary>
        public PSetAnalysisReportSettings(PSetAnalysisReportSettings source)
            : base(source)
        {
        }

        /// <summary>
        /// Returns the subclass so a clone still exposes the typed switches through the interface.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetAnalysisReportSettings(this);
        }

        public bool ShowUserChromatograms
        {
            // Each switch reads only its own key, so the switches are independent; turning off
            // ShowUserChromatograms leaves ShowChromPeakTables as it was.
            get { return PSetParameters.Get<bool>(this, KeyShowUserChromatograms); }
            set { PSetParameters.Set<bool>(this, KeyShowUserChromatograms, value); }
        }

        public bool ShowChromPeakTables
        {
            get { return PSetParameters.Get<bool>(this, KeyShowChromPeakTables); }
            set { PSetParameters.Set<bool>(this, KeyShowChromPeakTables, value); }
        }

        public bool ShowUserSpectra
        {
            get { return PSetParameters.Get<bool>(this, KeyShowUserSpectra); }
            set { PSetParameters.Set<bool>(this, KeyShowUserSpectra, value); }
        }

        public bool ShowSpecPeakTables
        {
            get { return PSetParameters.Get<bool>(this, KeyShowSpecPeakTables); }
            set { PSetParameters.Set<bool>(this, KeyShowSpecPeakTables, value); }
        }

        public bool ShowSignalToNoiseResultTables
        {
            get { return PSetParameters.Get<bool>(this, KeyShowSignalToNoiseResultTables); }
            set { PSetParameters.Set<bool>(this, KeyShowSignalToNoiseResultTables, value); }
        }

        public bool ShowCpdChromatograms
        {
            get { return PSetParameters.Get<bool>(this, KeyShowCpdChromatograms); }
            set { PSetParameters.Set<bool>(this, KeyShowCpdChromatograms, value); }
        }

        public bool ShowCpdChromPeakTables
        {
            get { return PSetParameters.Get<bool>(this, KeyShowCpdChromPeakTables); }
            set { PSetParameters.Set<bool>(this, KeyShowCpdChromPeakTables, value); }
        }

        public bool ShowCpdSpectra
        {
            get { return PSetParameters.Get<bool>(this, KeyShowCpdSpectra); }
            set { PSetParameters.Set<bool>(this, KeyShowCpdSpectra, value); }
        }

        public bool ShowCpdSpectraPeakTables
        {
            get { return PSetParameters.Get<bool>(this, KeyShowCpdSpectraPeakTables); }
            set { PSetParameters.Set<bool>(this, KeyShowCpdSpectraPeakTables, value); }
        }

        public bool ShowLibrarySpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyShowLibrarySpectrum); }
            set { PSetParameters.Set<bool>(this, KeyShowLibrarySpectrum, value); }
        }

        /// <summary>
        /// A new switch needs a key field, a Put call in the constructor, a property here and a
        /// member in the interface; a missing Put leaves Get with no entry under that key.
        /// </summary>
        public bool ShowDifferenceSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyShowDifferenceSpectrum); }
            set { PSetParameters.Set<bool>(this, KeyShowDifferenceSpectrum, value); }
        }
    }
}
