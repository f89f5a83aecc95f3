/*
 * Remembers the choices of the last recalibration: a tolerance in ppm, whether a reference mass
 * list is used, the list and file names, whether highlighted peaks are used, and a set of m/z
 * ranges. The constructor registers each value under a string key, and each property passes
 * straight to PSetParameters.Get and Set on that key. The values sit side by side. Nothing here
 * makes the flags and the strings agree, so readers decide which source applies.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The choices of the last mass recalibration (reference masses, tolerance, ranges).</summary>
    public interface IPSetLastCalibrationInfo : IParameterSet
    {
        double LastUsedToleranceValue { get; set; }

        bool UseReferenceMassList { get; set; }

        string LastUsedReferenceMassList { get; set; }

        string LastUsedReferenceMassFilename { get; set; }

        bool UseHighlightedPeaks { get; set; }

        RangeCollection SelectedRanges { get; set; }
    }

    /// <summary>The choices of the last mass recalibration (reference masses, tolerance, ranges).</summary>
    [Serializable]
    public class PSetLastCalibrationInfo : ParameterSet, IPSetLastCalibrationInfo
    {
        public static readonly string KeyLastUsedToleranceValue = "LastUsedToleranceValue";
        public static readonly string KeyUseReferenceMassList = "UseReferenceMassList";
        public static readonly string KeyLastUsedReferenceMassList = "LastUsedReferenceMassList";
        public static readonly string KeyLastUsedReferenceMassFilename = "LastUsedReferenceMassFilename";
        public static readonly string KeyUseHighlightedPeaks = "UseHighlightedPeaks";
        public static readonly string KeySelectedRanges = "SelectedRanges";

        public PSetLastCalibrationInfo()
        {
            // The tolerance is registered with 10.0 in ppm and LimitType.Exclusive next to the 0.
            // The flags and strings below carry no limits.
            PSetParameters.Put(this, KeyLastUsedToleranceValue, PSetParameters.DoubleAbove(10.0, DataValueType.Mass, DataUnit.Ppm, 2, 0, LimitType.Exclusive), "Tolerance (ppm)");
            PSetParameters.Put(this, KeyUseReferenceMassList, PSetParameters.Bool(true), "Use a reference mass list");
            // The list and the file name both start as string.Empty while UseReferenceMassList
            // starts true. A fresh set therefore flags a reference list without naming one.
            PSetParameters.Put(this, KeyLastUsedReferenceMassList, PSetParameters.Str(string.Empty), "Reference mass list");
            PSetParameters.Put(this, KeyLastUsedReferenceMassFilename, PSetParameters.Str(string.Empty), "Reference mass file");
            PSetParameters.Put(this, KeyUseHighlightedPeaks, PSetParameters.Bool(false), "Use highlighted peaks");
            // The ranges are registered with m/z as both value type and unit, and 4 digits.
            PSetParameters.Put(this, KeySelectedRanges, PSetParameters.Ranges(DataValueType.Mz, DataUnit.Mz, 4), "Selected ranges");
        }

        /// <summary>
        /// No Put runs in the copy constructor. A copy's values, the range collection included,
        /// come from what the base ParameterSet(source) carries over.
        /// </summary>
        public PSetLastCalibrationInfo(PSetLastCalibrationInfo source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetLastCalibrationInfo(this);
        }

        public double LastUsedToleranceValue
        {
            get { return PSetParameters.Get<double>(this, KeyLastUsedToleranceValue); }
            set { PSetParameters.Set<double>(this, KeyLastUsedToleranceValue, value); }
        }

        public bool UseReferenceMassList
        {
            get { return PSetParameters.Get<bool>(this, KeyUseReferenceMassList); }
            set { PSetParameters.Set<bool>(this, KeyUseReferenceMassList, value); }
        }

        public string LastUsedReferenceMassList
        {
            get { return PSetParameters.Get<string>(this, KeyLastUsedReferenceMassList); }
            set { PSetParameters.Set<string>(this, KeyLastUsedReferenceMassList, value); }
        }

        public string LastUsedReferenceMassFilename
        {
            get { return PSetParameters.Get<string>(this, KeyLastUsedReferenceMassFilename); }
            set { PSetParameters.Set<string>(this, KeyLastUsedReferenceMassFilename, value); }
        }

        public bool UseHighlightedPeaks
        {
            get { return PSetParameters.Get<bool>(this, KeyUseHighlightedPeaks); }
            set { PSetParameters.Set<bool>(this, KeyUseHighlightedPeaks, value); }
        }

        /// <summary>
        /// The setter replaces the stored collection through Set. The getter returns what Get
        /// gives, so whether edits to a returned collection reach the stored one depends on
        /// PSetParameters.Get.
        /// </summary>
        public RangeCollection SelectedRanges
        {
            get { return PSetParameters.Get<RangeCollection>(this, KeySelectedRanges); }
            set { PSetParameters.Set<RangeCollection>(this, KeySelectedRanges, value); }
        }
    }
}
