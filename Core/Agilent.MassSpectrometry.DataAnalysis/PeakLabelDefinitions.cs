/*
 * Gathers fixed definitions for spectrum peak labels: a one-member enum, the display texts of the
 * label options, the result attributes offered as MS and MS/MS peak labels, the default MS/MS
 * label, and the interface of the MS/MS label settings. All of these are static values or
 * declarations.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>How a parameter set up by SetValues/Setup is defined (only one kind is used).</summary>
    public enum DefineBase
    {
        /// <summary>
        /// This is the only member, so default(DefineBase), or any zero value, is Unused.
        /// </summary>
        Unused,
    }

    /// <summary>Display names of the peak label parameters.</summary>
    public static class DefText
    {
        public static readonly string DefPrimaryPeakLabel = "Primary peak label";
        public static readonly string DefSecondaryPeakLabel = "Secondary peak label";
        public static readonly string DefLabelTopPlotOnly = "Label top plot only";
        public static readonly string DefAllowLabelOverlapWithPeak = "Allow labels to overlap peaks";
        public static readonly string DefAllowLabelCollisions = "Allow labels to overlap";
        public static readonly string DefVerticalLabels = "Vertical labels";
        /// <summary>
        /// The MS/MS primary and secondary texts equal the MS ones, so a user sees the same label
        /// in both settings.
        /// </summary>
        public static readonly string DefMSMSPrimaryPeakLabel = "Primary peak label";
        public static readonly string DefMSMSSecondaryPeakLabel = "Secondary peak label";
        /// <summary>
        /// The b/y ion texts match the byion names, but only byionB, byionY and byionImmoniumIon
        /// appear on IPSetMSMSPeakLabel.
        /// </summary>
        public static readonly string DefbyionB = "b ions";
        public static readonly string DefbyionY = "y ions";
        public static readonly string DefbyionBH2O = "b-H2O ions";
        public static readonly string DefbyionYH2O = "y-H2O ions";
        public static readonly string DefbyionBNH3 = "b-NH3 ions";
        public static readonly string DefbyionYNH3 = "y-NH3 ions";
        public static readonly string DefbyionB2 = "b2+ ions";
        public static readonly string DefbyionB3 = "b3+ ions";
        public static readonly string DefbyionY2 = "y2+ ions";
        public static readonly string DefbyionY3 = "y3+ ions";
        public static readonly string DefbyionImmoniumIon = "Immonium ions";
        public static readonly string DefbyionNTermSeriesLadder = "N-terminal series ladder";
        public static readonly string DefbyionCTermSeriesLadder = "C-terminal series ladder";
    }

    /// <summary>The result attributes the spectrum peak label choices offer.</summary>
    public static class ResultAttributeChoices
    {
        /// <summary>Labels of MS spectrum peaks.</summary>
        public static readonly ResultAttribute[] MsPeakLabelChoices = new ResultAttribute[]
        {
            ResultAttribute.Empty, ResultAttribute.Centroid, ResultAttribute.Height, ResultAttribute.HeightPercent,
            ResultAttribute.Area, ResultAttribute.ChargeState, ResultAttribute.Width, ResultAttribute.SigToNoiseRatio,
            ResultAttribute.MssRtPeakRetentionTimeInMinutes,
        };

        /// <summary>Labels of MS/MS spectrum peaks.</summary>
        public static readonly ResultAttribute[] MSMSPeakLabelChoices = new ResultAttribute[]
        {
            ResultAttribute.Empty, ResultAttribute.Centroid, ResultAttribute.Height, ResultAttribute.HeightPercent,
            ResultAttribute.ChargeState, ResultAttribute.FragmentFormula, ResultAttribute.MssRtPeakRetentionTimeInMinutes,
        };
    }

    /// <summary>The default label of MS/MS spectrum peaks.</summary>
    public static class MsMsPrecursorKey
    {
        /// <summary>
        /// Centroid, the default, appears in both label choice lists, so it is a valid choice
        /// whichever list is offered. The MS list adds Area, Width and SigToNoiseRatio, and the
        /// MS/MS list adds FragmentFormula instead.
        /// </summary>
        public static readonly ResultAttribute DefaultLabel = ResultAttribute.Centroid;
    }

    /// <summary>Labels of MS/MS spectrum peaks and the b/y ions shown.</summary>
    public interface IPSetMSMSPeakLabel : IParameterSet
    {
        /// <summary>
        /// MSMSPrimaryPeakLabel and MSMSSecondaryPeakLabel take ResultAttribute values;
        /// MSMSPeakLabelChoices lists the ones offered, Empty among them.
        /// </summary>
        ResultAttribute MSMSPrimaryPeakLabel { get; set; }

        ResultAttribute MSMSSecondaryPeakLabel { get; set; }

        /// <summary>
        /// The byion flags use lowercase names. Each is a separate switch, so any mix of ion series
        /// can be on at once.
        /// </summary>
        bool byionB { get; set; }

        bool byionY { get; set; }

        bool byionImmoniumIon { get; set; }
    }
}
