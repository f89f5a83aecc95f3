/*
 * Holds the settings of the RTE chromatogram integrator as nine named entries: peak detection
 * filter, smoothing, data point sampling, start and stop thresholds, baseline preference, reset
 * and valley, and peak location. The constructor registers each with a starting value, limits and
 * display name through PSetParameters.Put. Each property reads or writes its entry by key with a
 * Get or Set type that matches the factory used. Copies go through MakeClone and the copy
 * constructor, which adds no entries.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Settings of the RTE chromatogram integrator: detection filter, smoothing, thresholds, baseline handling, peak location.</summary>
    public interface IPSetRTEIntegrator : IParameterSet
    {
        DetectionFilteringType DetectionFiltering { get; set; }

        bool Smoothing { get; set; }

        long DataPointSampling { get; set; }

        double StartThreshold { get; set; }

        double StopThreshold { get; set; }

        BaselinePreferenceType BaselinePreference { get; set; }

        long BaselineReset { get; set; }

        double BaselineValley { get; set; }

        PeakLocationType PeakLocation { get; set; }
    }

    /// <summary>Settings of the RTE chromatogram integrator: detection filter, smoothing, thresholds, baseline handling, peak location.</summary>
    [Serializable]
    public class PSetRTEIntegrator : ParameterSet, IPSetRTEIntegrator
    {
        /// <summary>
        /// Key strings equal their property names here, so lookups by name and by property agree.
        /// </summary>
        public static readonly string KeyDetectionFiltering = "DetectionFiltering";
        public static readonly string KeySmoothing = "Smoothing";
        public static readonly string KeyDataPointSampling = "DataPointSampling";
        public static readonly string KeyStartThreshold = "StartThreshold";
        public static readonly string KeyStopThreshold = "StopThreshold";
        public static readonly string KeyBaselinePreference = "BaselinePreference";
        public static readonly string KeyBaselineReset = "BaselineReset";
        public static readonly string KeyBaselineValley = "BaselineValley";
        public static readonly string KeyPeakLocation = "PeakLocation";

        public PSetRTEIntegrator()
        {
            // Detection starts as Filtered and smoothing off. Data point sampling starts at 1 with
            // limits 1 and 1000, so its starting value is the smallest allowed.
            PSetParameters.Put(this, KeyDetectionFiltering, PSetParameters.Enum<DetectionFilteringType>(DetectionFilteringType.Filtered), "Peak detection filter");
            PSetParameters.Put(this, KeySmoothing, PSetParameters.Bool(false), "Smoothing");
            PSetParameters.Put(this, KeyDataPointSampling, PSetParameters.Long(1, 1, 1000), "Data point sampling");
            // The start threshold begins at 0.2 and the stop threshold at 0.0. Both use
            // LimitType.Inclusive, which lets the stop threshold start at 0.0, equal to the 0
            // passed as its limit.
            PSetParameters.Put(this, KeyStartThreshold, PSetParameters.DoubleAbove(0.2, DataValueType.Double, DataUnit.Dimensionless, 3, 0, LimitType.Inclusive), "Start threshold");
            PSetParameters.Put(this, KeyStopThreshold, PSetParameters.DoubleAbove(0.0, DataValueType.Double, DataUnit.Dimensionless, 3, 0, LimitType.Inclusive), "Stop threshold");
            PSetParameters.Put(this, KeyBaselinePreference, PSetParameters.Enum<BaselinePreferenceType>(BaselinePreferenceType.Tangent), "Baseline preference");
            // Baseline reset is a point count that starts at 5 within 0 to 100, so zero is allowed
            // here, unlike data point sampling.
            PSetParameters.Put(this, KeyBaselineReset, PSetParameters.Long(5, 0, 100), "Baseline reset (points)");
            // Baseline valley starts at 1.0 with an exclusive limit, so unlike the thresholds it
            // may not equal the 0 passed as its limit.
            PSetParameters.Put(this, KeyBaselineValley, PSetParameters.DoubleAbove(1.0, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Exclusive), "Baseline valley");
            // Peak location starts at Abundance, and all three enum entries use the explicit
            // Enum<T> form.
            PSetParameters.Put(this, KeyPeakLocation, PSetParameters.Enum<PeakLocationType>(PeakLocationType.Abundance), "Peak location");
        }

        /// <summary>
        /// Used by MakeClone, it defers to the ParameterSet constructor that takes source and
        /// registers nothing itself.
        /// </summary>
        public PSetRTEIntegrator(PSetRTEIntegrator source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetRTEIntegrator(this);
        }

        public DetectionFilteringType DetectionFiltering
        {
            get { return PSetParameters.Get<DetectionFilteringType>(this, KeyDetectionFiltering); }
            set { PSetParameters.Set<DetectionFilteringType>(this, KeyDetectionFiltering, value); }
        }

        public bool Smoothing
        {
            get { return PSetParameters.Get<bool>(this, KeySmoothing); }
            set { PSetParameters.Set<bool>(this, KeySmoothing, value); }
        }

        /// <summary>
        /// Read as long to match the PSetParameters.Long factory that registered it, and
        /// BaselineReset follows the same rule.
        /// </summary>
        public long DataPointSampling
        {
            get { return PSetParameters.Get<long>(this, KeyDataPointSampling); }
            set { PSetParameters.Set<long>(this, KeyDataPointSampling, value); }
        }

        public double StartThreshold
        {
            get { return PSetParameters.Get<double>(this, KeyStartThreshold); }
            set { PSetParameters.Set<double>(this, KeyStartThreshold, value); }
        }

        public double StopThreshold
        {
            get { return PSetParameters.Get<double>(this, KeyStopThreshold); }
            set { PSetParameters.Set<double>(this, KeyStopThreshold, value); }
        }

        public BaselinePreferenceType BaselinePreference
        {
            get { return PSetParameters.Get<BaselinePreferenceType>(this, KeyBaselinePreference); }
            set { PSetParameters.Set<BaselinePreferenceType>(this, KeyBaselinePreference, value); }
        }

        public long BaselineReset
        {
            get { return PSetParameters.Get<long>(this, KeyBaselineReset); }
            set { PSetParameters.Set<long>(this, KeyBaselineReset, value); }
        }

        public double BaselineValley
        {
            get { return PSetParameters.Get<double>(this, KeyBaselineValley); }
            set { PSetParameters.Set<double>(this, KeyBaselineValley, value); }
        }

        public PeakLocationType PeakLocation
        {
            get { return PSetParameters.Get<PeakLocationType>(this, KeyPeakLocation); }
            set { PSetParameters.Set<PeakLocationType>(this, KeyPeakLocation, value); }
        }
    }
}
