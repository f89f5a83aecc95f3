/*
 * Keeps the settings for labelling peaks in chromatogram plots as a keyed parameter set. The
 * constructor registers five parameters under the static key strings, each with a default value
 * and a display text. Each property then reads or writes its parameter through PSetParameters by
 * that same key. The two label choices are limited to PeakLabelChoices.ChromChoices right after
 * they are registered, so those restrictions must stay after the Put calls that create them.
 * Cloning goes through the copy constructor, which does no copying of its own and leaves it all to
 * the base class.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The labels of chromatogram peaks.</summary>
    public interface IPSetChromPeakLabel : IPSetPeakLabel
    {
        ResultAttribute PrimaryPeakLabel { get; set; }

        ResultAttribute SecondaryPeakLabel { get; set; }

        bool VerticalLabels { get; set; }

        bool LabelTopPlotOnly { get; set; }

        bool AllowLabelCollisions { get; set; }
    }

    /// <summary>The labels of chromatogram peaks.</summary>
    [Serializable]
    public class PSetChromPeakLabel : ParameterSet, IPSetChromPeakLabel
    {
        /// <summary>
        /// These strings tie each property to its stored parameter. The constructor, the getter and
        /// the setter must all use the same field, because a parameter registered under one key
        /// cannot be read back under another.
        /// </summary>
        public static readonly string KeyPrimaryPeakLabel = "PrimaryPeakLabel";
        public static readonly string KeySecondaryPeakLabel = "SecondaryPeakLabel";
        public static readonly string KeyVerticalLabels = "VerticalLabels";
        public static readonly string KeyLabelTopPlotOnly = "LabelTopPlotOnly";
        public static readonly string KeyAllowLabelCollisions = "AllowLabelCollisions";

        public PSetChromPeakLabel()
        {
            PSetParameters.Put(this, KeyPrimaryPeakLabel, PSetParameters.Enum<ResultAttribute>(ResultAttribute.RetentionTime), "Primary peak label");
            PSetParameters.Put(this, KeySecondaryPeakLabel, PSetParameters.Enum<ResultAttribute>(ResultAttribute.None), "Secondary peak label");
            PSetParameters.Put(this, KeyVerticalLabels, PSetParameters.Bool(false), "Vertical labels");
            PSetParameters.Put(this, KeyLabelTopPlotOnly, PSetParameters.Bool(false), "Label top plot only");
            PSetParameters.Put(this, KeyAllowLabelCollisions, PSetParameters.Bool(false), "Allow labels to overlap");
            // RestrictChoices names the parameter by key, so it can only act on a parameter
            // already registered above. Both the primary and the secondary label get the same list
            // of choices.
            PeakLabelChoices.RestrictChoices(this, KeyPrimaryPeakLabel, PeakLabelChoices.ChromChoices);
            PeakLabelChoices.RestrictChoices(this, KeySecondaryPeakLabel, PeakLabelChoices.ChromChoices);
        }

        /// <summary>
        /// Registers nothing here, unlike the default constructor; the copy gets its parameters
        /// only from what the base constructor takes from source.
        /// </summary>
        public PSetChromPeakLabel(PSetChromPeakLabel source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetChromPeakLabel(this);
        }

        public ResultAttribute PrimaryPeakLabel
        {
            get { return PSetParameters.Get<ResultAttribute>(this, KeyPrimaryPeakLabel); }
            set { PSetParameters.Set<ResultAttribute>(this, KeyPrimaryPeakLabel, value); }
        }

        public ResultAttribute SecondaryPeakLabel
        {
            get { return PSetParameters.Get<ResultAttribute>(this, KeySecondaryPeakLabel); }
            set { PSetParameters.Set<ResultAttribute>(this, KeySecondaryPeakLabel, value); }
        }

        public bool VerticalLabels
        {
            get { return PSetParameters.Get<bool>(this, KeyVerticalLabels); }
            set { PSetParameters.Set<bool>(this, KeyVerticalLabels, value); }
        }

        public bool LabelTopPlotOnly
        {
            get { return PSetParameters.Get<bool>(this, KeyLabelTopPlotOnly); }
            set { PSetParameters.Set<bool>(this, KeyLabelTopPlotOnly, value); }
        }

        public bool AllowLabelCollisions
        {
            get { return PSetParameters.Get<bool>(this, KeyAllowLabelCollisions); }
            set { PSetParameters.Set<bool>(this, KeyAllowLabelCollisions, value); }
        }
    }
}
