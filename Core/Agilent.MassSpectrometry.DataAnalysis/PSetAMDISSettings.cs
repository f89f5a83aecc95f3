/*
 * Defines the deconvolution settings as a set of named parameters. The constructor registers each
 * setting under its Key string through PSetParameters.Put, with a default value, value type, unit,
 * allowed range, display precision and label. The properties then read and write those entries by
 * the same keys, so each property's type must match the type its entry was registered with. The
 * copy constructor and MakeClone let the parameter framework duplicate the set as this same type.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Settings of the chromatogram deconvolution (compound finding by deconvolution).</summary>
    public interface IPSetAMDISSettings : IParameterSet
    {
        double SNRThreshold { get; set; }

        double SpectrumPeakThreshold { get; set; }

        double WindowSizeFactor { get; set; }

        double ModelShapePercentile { get; set; }

        bool UseLargestPeakShape { get; set; }

        MzDeltaUnits MzDeltaUnits { get; set; }

        double LeftMZDelta { get; set; }

        double RightMZDelta { get; set; }

        ICoreList<double> ExcludeMz { get; set; }

        bool ExtractEIC { get; set; }

        bool ExtractECC { get; set; }

        bool ExtractCleanedSpectrum { get; set; }

        bool ExtractRawSpectrum { get; set; }
    }

    /// <summary>Settings of the chromatogram deconvolution (compound finding by deconvolution).</summary>
    [Serializable]
    public class PSetAMDISSettings : ParameterSet, IPSetAMDISSettings
    {
        /// <summary>
        /// Each setting is stored under one of these strings, and the constructor and the
        /// properties must use the same string for a given setting.
        /// </summary>
        public static readonly string KeySNRThreshold = "SNRThreshold";
        public static readonly string KeySpectrumPeakThreshold = "SpectrumPeakThreshold";
        public static readonly string KeyWindowSizeFactor = "WindowSizeFactor";
        public static readonly string KeyModelShapePercentile = "ModelShapePercentile";
        public static readonly string KeyUseLargestPeakShape = "UseLargestPeakShape";
        public static readonly string KeyMzDeltaUnits = "MzDeltaUnits";
        public static readonly string KeyLeftMZDelta = "LeftMZDelta";
        public static readonly string KeyRightMZDelta = "RightMZDelta";
        public static readonly string KeyExcludeMzs = "ExcludeMzs";
        public static readonly string KeyExtractEIC = "ExtractEIC";
        public static readonly string KeyExtractECC = "ExtractECC";
        public static readonly string KeyExtractCleanedSpectrum = "ExtractCleanedSpectrum";
        public static readonly string KeyExtractRawSpectrum = "ExtractRawSpectrum";
        public static readonly string KeyAdjacentPeakSub = "AdjacentPeakSub";
        public static readonly string KeyEICThreshold = "EICThreshold";

        /// <summary>
        /// Registers every setting with its default: signal-to-noise threshold 3.0, spectrum peak
        /// threshold 1 %, window size factor 2.0, model shape percentile 50 %, largest peak shape
        /// off, left and right m/z deltas 0.3 and 0.7 in absolute mass units, and an empty
        /// exclusion list. EIC and cleaned spectrum extraction are on; ECC and raw spectrum
        /// extraction are off.
        /// </summary>
        public PSetAMDISSettings()
        {
            // The DoubleAbove entries take a lower bound of 0; here and for the m/z deltas the
            // bound is inclusive, while the window size factor uses LimitType.Exclusive, so 0
            // itself is not allowed there.
            PSetParameters.Put(this, KeySNRThreshold, PSetParameters.DoubleAbove(3.0, DataValueType.Significance, DataUnit.Dimensionless, 1, 0, LimitType.Inclusive), "Signal-to-noise threshold");
            // The percentage settings are registered through Double with a 0 to 100 range.
            PSetParameters.Put(this, KeySpectrumPeakThreshold, PSetParameters.Double(1.0, DataValueType.Percentage, DataUnit.Percent, 2, 0, 100), "Spectrum peak threshold (%)");
            PSetParameters.Put(this, KeyWindowSizeFactor, PSetParameters.DoubleAbove(2.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Exclusive), "Window size factor");
            PSetParameters.Put(this, KeyModelShapePercentile, PSetParameters.Double(50.0, DataValueType.Percentage, DataUnit.Percent, 1, 0, 100), "Model shape percentile");
            PSetParameters.Put(this, KeyUseLargestPeakShape, PSetParameters.Bool(false), "Use largest peak shape");
            PSetParameters.Put(this, KeyMzDeltaUnits, PSetParameters.Enum<MzDeltaUnits>(MzDeltaUnits.AbsoluteMass), "m/z delta units");
            PSetParameters.Put(this, KeyLeftMZDelta, PSetParameters.DoubleAbove(0.3, DataValueType.Mz, DataUnit.Mz, 4, 0, LimitType.Inclusive), "Left m/z delta");
            PSetParameters.Put(this, KeyRightMZDelta, PSetParameters.DoubleAbove(0.7, DataValueType.Mz, DataUnit.Mz, 4, 0, LimitType.Inclusive), "Right m/z delta");
            // The entry starts from new empty lists, and its m/z values are shown to 4 decimal
            // places.
            PSetParameters.Put(this, KeyExcludeMzs, new DoubleListParameter(new CoreList<double>(), new CoreList<double>(), DataValueType.Mz, DataUnit.Mz, DisplayPrecisionType.DecimalPlaces, 4), "Excluded m/z values");
            PSetParameters.Put(this, KeyExtractEIC, PSetParameters.Bool(true), "Extract EIC");
            PSetParameters.Put(this, KeyExtractECC, PSetParameters.Bool(false), "Extract ECC");
            PSetParameters.Put(this, KeyExtractCleanedSpectrum, PSetParameters.Bool(true), "Extract cleaned spectrum");
            PSetParameters.Put(this, KeyExtractRawSpectrum, PSetParameters.Bool(false), "Extract raw spectrum");
        }

        /// <summary>
        /// Copies through the base ParameterSet constructor; nothing is registered here, so every
        /// entry comes from source.
        /// </summary>
        public PSetAMDISSettings(PSetAMDISSettings source)
            : base(source)
        {
        }

        /// <summary>
        /// Returns a PSetAMDISSettings copy, so a clone keeps this type and its typed properties.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetAMDISSettings(this);
        }

        public double SNRThreshold
        {
            // Get<double> must match the double type the entry was registered with by DoubleAbove.
            get { return PSetParameters.Get<double>(this, KeySNRThreshold); }
            set { PSetParameters.Set<double>(this, KeySNRThreshold, value); }
        }

        public double SpectrumPeakThreshold
        {
            get { return PSetParameters.Get<double>(this, KeySpectrumPeakThreshold); }
            set { PSetParameters.Set<double>(this, KeySpectrumPeakThreshold, value); }
        }

        public double WindowSizeFactor
        {
            get { return PSetParameters.Get<double>(this, KeyWindowSizeFactor); }
            set { PSetParameters.Set<double>(this, KeyWindowSizeFactor, value); }
        }

        public double ModelShapePercentile
        {
            get { return PSetParameters.Get<double>(this, KeyModelShapePercentile); }
            set { PSetParameters.Set<double>(this, KeyModelShapePercentile, value); }
        }

        public bool UseLargestPeakShape
        {
            get { return PSetParameters.Get<bool>(this, KeyUseLargestPeakShape); }
            set { PSetParameters.Set<bool>(this, KeyUseLargestPeakShape, value); }
        }

        public MzDeltaUnits MzDeltaUnits
        {
            // Read and written as the enum type it was registered with through
            // PSetParameters.Enum.
            get { return PSetParameters.Get<MzDeltaUnits>(this, KeyMzDeltaUnits); }
            set { PSetParameters.Set<MzDeltaUnits>(this, KeyMzDeltaUnits, value); }
        }

        public double LeftMZDelta
        {
            get { return PSetParameters.Get<double>(this, KeyLeftMZDelta); }
            set { PSetParameters.Set<double>(this, KeyLeftMZDelta, value); }
        }

        public double RightMZDelta
        {
            get { return PSetParameters.Get<double>(this, KeyRightMZDelta); }
            set { PSetParameters.Set<double>(this, KeyRightMZDelta, value); }
        }

        public ICoreList<double> ExcludeMz
        {
            // The key string is ExcludeMzs, plural, unlike the property name, so code that uses
            // the key directly must spell it that way.
            get { return PSetParameters.Get<ICoreList<double>>(this, KeyExcludeMzs); }
            set { PSetParameters.Set<ICoreList<double>>(this, KeyExcludeMzs, value); }
        }

        public bool ExtractEIC
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractEIC); }
            set { PSetParameters.Set<bool>(this, KeyExtractEIC, value); }
        }

        public bool ExtractECC
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractECC); }
            set { PSetParameters.Set<bool>(this, KeyExtractECC, value); }
        }

        public bool ExtractCleanedSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractCleanedSpectrum); }
            set { PSetParameters.Set<bool>(this, KeyExtractCleanedSpectrum, value); }
        }

        public bool ExtractRawSpectrum
        {
            get { return PSetParameters.Get<bool>(this, KeyExtractRawSpectrum); }
            set { PSetParameters.Set<bool>(this, KeyExtractRawSpectrum, value); }
        }
    }
}
