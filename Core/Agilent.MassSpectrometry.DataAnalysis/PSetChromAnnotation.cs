/*
 * Holds the display options for chromatograms. These cover filling peaks, with a style and a
 * fill-by-status flag, switches for baselines and markers, and enum choices for highlighting a
 * peak and marking time segments, plus title and noise-region flags. The constructor registers
 * each option as a boolean or enum entry of a ParameterSet through PSetParameters.Put under a
 * public key. The properties read and write those entries by key through PSetParameters.Get and
 * Set with the matching type argument. MakeClone copies through the copy constructor.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How chromatograms show peaks, baselines, time segments and noise regions.</summary>
    public interface IPSetChromAnnotation : IParameterSet
    {
        bool FillPeaks { get; set; }

        PeakFillStyle PeakFillStyle { get; set; }

        bool PeakFillByStatus { get; set; }

        bool DrawBaseline { get; set; }

        bool IdentifyPeakStartEnd { get; set; }

        bool IdentifyBaselineCalcPoints { get; set; }

        PeakHighlightAnnotations PeakHighlightAnnotation { get; set; }

        TimeSegmentAnnotations TimeSegmentAnnotation { get; set; }

        bool ShowSecondTitle { get; set; }

        bool ShowNoiseRegionsInBold { get; set; }
    }

    /// <summary>How chromatograms show peaks, baselines, time segments and noise regions.</summary>
    [Serializable]
    public class PSetChromAnnotation : ParameterSet, IPSetChromAnnotation
    {
        public static readonly string KeyFillPeaks = "FillPeaks";
        public static readonly string KeyPeakFillStyle = "PeakFillStyle";
        public static readonly string KeyPeakFillByStatus = "PeakFillByStatus";
        public static readonly string KeyDrawBaseline = "DrawBaseline";
        public static readonly string KeyIdentifyPeakStartEnd = "IdentifyPeakStartEnd";
        /// <summary>
        /// The key string is IdentifyBaselineCalc, without the Points suffix of the
        /// IdentifyBaselineCalcPoints property, so code that looks the entry up by string must use
        /// this key, not the property name.
        /// </summary>
        public static readonly string KeyIdentifyBaselineCalc = "IdentifyBaselineCalc";
        public static readonly string KeyPeakHighlightAnnotation = "PeakHighlightAnnotation";
        public static readonly string KeyTimeSegmentAnnotation = "TimeSegmentAnnotation";
        public static readonly string KeyShowSecondTitle = "ShowSecondTitle";
        public static readonly string KeyShowNoiseRegionsInBold = "ShowNoiseRegionsInBold";

        public PSetChromAnnotation()
        {
            PSetParameters.Put(this, KeyFillPeaks, PSetParameters.Bool(true), "Fill peaks");
            // The fill style is stored apart from FillPeaks: a fresh set fills peaks
            // translucently, and turning FillPeaks off leaves the stored style in place for when
            // filling is turned back on.
            PSetParameters.Put(this, KeyPeakFillStyle, PSetParameters.Enum<PeakFillStyle>(PeakFillStyle.Translucent), "Peak fill");
            PSetParameters.Put(this, KeyPeakFillByStatus, PSetParameters.Bool(false), "Fill peaks by status");
            PSetParameters.Put(this, KeyDrawBaseline, PSetParameters.Bool(true), "Peak baselines");
            PSetParameters.Put(this, KeyIdentifyPeakStartEnd, PSetParameters.Bool(false), "Peak start/end markers");
            PSetParameters.Put(this, KeyIdentifyBaselineCalc, PSetParameters.Bool(false), "Baseline calculation points");
            // Enum entries are built with PSetParameters.Enum and read back with Get of the same
            // enum type; a fresh set highlights peaks with Bold and marks no time segments.
            PSetParameters.Put(this, KeyPeakHighlightAnnotation, PSetParameters.Enum<PeakHighlightAnnotations>(PeakHighlightAnnotations.Bold), "Highlighted peak");
            PSetParameters.Put(this, KeyTimeSegmentAnnotation, PSetParameters.Enum<TimeSegmentAnnotations>(TimeSegmentAnnotations.None), "Time segments");
            // The label reads "Show in title" while the property is ShowSecondTitle; both name
            // this one entry.
            PSetParameters.Put(this, KeyShowSecondTitle, PSetParameters.Bool(false), "Show in title");
            PSetParameters.Put(this, KeyShowNoiseRegionsInBold, PSetParameters.Bool(false), "Noise regions in bold");
        }

        public PSetChromAnnotation(PSetChromAnnotation source)
            : base(source)
        {
        }

        /// <summary>
        /// The copy constructor adds nothing, so the clone's entries are only those the base copy
        /// of this set provides.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetChromAnnotation(this);
        }

        public bool FillPeaks
        {
            get { return PSetParameters.Get<bool>(this, KeyFillPeaks); }
            set { PSetParameters.Set<bool>(this, KeyFillPeaks, value); }
        }

        public PeakFillStyle PeakFillStyle
        {
            get { return PSetParameters.Get<PeakFillStyle>(this, KeyPeakFillStyle); }
            set { PSetParameters.Set<PeakFillStyle>(this, KeyPeakFillStyle, value); }
        }

        public bool PeakFillByStatus
        {
            get { return PSetParameters.Get<bool>(this, KeyPeakFillByStatus); }
            set { PSetParameters.Set<bool>(this, KeyPeakFillByStatus, value); }
        }

        public bool DrawBaseline
        {
            get { return PSetParameters.Get<bool>(this, KeyDrawBaseline); }
            set { PSetParameters.Set<bool>(this, KeyDrawBaseline, value); }
        }

        public bool IdentifyPeakStartEnd
        {
            get { return PSetParameters.Get<bool>(this, KeyIdentifyPeakStartEnd); }
            set { PSetParameters.Set<bool>(this, KeyIdentifyPeakStartEnd, value); }
        }

        /// <summary>
        /// Reads the IdentifyBaselineCalc entry, whose key string differs from this property's
        /// name.
        /// </summary>
        public bool IdentifyBaselineCalcPoints
        {
            get { return PSetParameters.Get<bool>(this, KeyIdentifyBaselineCalc); }
            set { PSetParameters.Set<bool>(this, KeyIdentifyBaselineCalc, value); }
        }

        public PeakHighlightAnnotations PeakHighlightAnnotation
        {
            get { return PSetParameters.Get<PeakHighlightAnnotations>(this, KeyPeakHighlightAnnotation); }
            set { PSetParameters.Set<PeakHighlightAnnotations>(this, KeyPeakHighlightAnnotation, value); }
        }

        public TimeSegmentAnnotations TimeSegmentAnnotation
        {
            get { return PSetParameters.Get<TimeSegmentAnnotations>(this, KeyTimeSegmentAnnotation); }
            set { PSetParameters.Set<TimeSegmentAnnotations>(this, KeyTimeSegmentAnnotation, value); }
        }

        public bool ShowSecondTitle
        {
            get { return PSetParameters.Get<bool>(this, KeyShowSecondTitle); }
            set { PSetParameters.Set<bool>(this, KeyShowSecondTitle, value); }
        }

        /// <summary>
        /// Like every property here, it touches only its own entry; no option sets or clears
        /// another.
        /// </summary>
        public bool ShowNoiseRegionsInBold
        {
            get { return PSetParameters.Get<bool>(this, KeyShowNoiseRegionsInBold); }
            set { PSetParameters.Set<bool>(this, KeyShowNoiseRegionsInBold, value); }
        }
    }
}
