using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The labels of MS/MS spectrum peaks and the b/y ions shown.</summary>
    public interface IPSetMSMSPeakLabel : IParameterSet
    {
        ResultAttribute MSMSPrimaryPeakLabel { get; set; }

        ResultAttribute MSMSSecondaryPeakLabel { get; set; }

        bool byionB { get; set; }

        bool byionY { get; set; }

        bool byionImmoniumIon { get; set; }

        bool byionB2 { get; set; }

        bool byionB3 { get; set; }

        bool byionY2 { get; set; }

        bool byionY3 { get; set; }

        bool byionBH2O { get; set; }

        bool byionBNH3 { get; set; }

        bool byionYH2O { get; set; }

        bool byionYNH3 { get; set; }

        bool byionShowNTermLadder { get; set; }

        bool byionShowCTermLadder { get; set; }
    }

    /// <summary>The labels of MS/MS spectrum peaks and the b/y ions shown.</summary>
    [Serializable]
    public class PSetMSMSPeakLabel : ParameterSet, IPSetMSMSPeakLabel
    {
        public static readonly string KeyMSMSPrimaryPeakLabel = "MSMSPrimaryPeakLabel";
        public static readonly string KeyMSMSSecondaryPeakLabel = "MSMSSecondaryPeakLabel";
        public static readonly string KeybyionB = "byionB";
        public static readonly string KeybyionY = "byionY";
        public static readonly string KeybyionImmoniumIon = "byionImmoniumIon";
        public static readonly string KeybyionB2 = "byionB2";
        public static readonly string KeybyionB3 = "byionB3";
        public static readonly string KeybyionY2 = "byionY2";
        public static readonly string KeybyionY3 = "byionY3";
        public static readonly string KeybyionBH2O = "byionBH2O";
        public static readonly string KeybyionBNH3 = "byionBNH3";
        public static readonly string KeybyionYH2O = "byionYH2O";
        public static readonly string KeybyionYNH3 = "byionYNH3";
        public static readonly string KeybyionShowNTermLadder = "byionShowNTermLadder";
        public static readonly string KeybyionShowCTermLadder = "byionShowCTermLadder";

        public PSetMSMSPeakLabel()
        {
            PSetParameters.Put(this, KeyMSMSPrimaryPeakLabel, PSetParameters.Enum<ResultAttribute>(ResultAttribute.Mz), "Primary peak label");
            PSetParameters.Put(this, KeyMSMSSecondaryPeakLabel, PSetParameters.Enum<ResultAttribute>(ResultAttribute.None), "Secondary peak label");
            PSetParameters.Put(this, KeybyionB, PSetParameters.Bool(true), "b ions");
            PSetParameters.Put(this, KeybyionY, PSetParameters.Bool(true), "y ions");
            PSetParameters.Put(this, KeybyionImmoniumIon, PSetParameters.Bool(false), "Immonium ions");
            PSetParameters.Put(this, KeybyionB2, PSetParameters.Bool(false), "b2+ ions");
            PSetParameters.Put(this, KeybyionB3, PSetParameters.Bool(false), "b3+ ions");
            PSetParameters.Put(this, KeybyionY2, PSetParameters.Bool(false), "y2+ ions");
            PSetParameters.Put(this, KeybyionY3, PSetParameters.Bool(false), "y3+ ions");
            PSetParameters.Put(this, KeybyionBH2O, PSetParameters.Bool(false), "b-H2O ions");
            PSetParameters.Put(this, KeybyionBNH3, PSetParameters.Bool(false), "b-NH3 ions");
            PSetParameters.Put(this, KeybyionYH2O, PSetParameters.Bool(false), "y-H2O ions");
            PSetParameters.Put(this, KeybyionYNH3, PSetParameters.Bool(false), "y-NH3 ions");
            PSetParameters.Put(this, KeybyionShowNTermLadder, PSetParameters.Bool(false), "N-terminal ladder");
            PSetParameters.Put(this, KeybyionShowCTermLadder, PSetParameters.Bool(false), "C-terminal ladder");
            PeakLabels.RestrictChoices(this, KeyMSMSPrimaryPeakLabel, PeakLabels.SpectrumChoices);
            PeakLabels.RestrictChoices(this, KeyMSMSSecondaryPeakLabel, PeakLabels.SpectrumChoices);
        }

        public PSetMSMSPeakLabel(PSetMSMSPeakLabel source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMSMSPeakLabel(this);
        }

        public ResultAttribute MSMSPrimaryPeakLabel
        {
            get { return PSetParameters.Get<ResultAttribute>(this, KeyMSMSPrimaryPeakLabel); }
            set { PSetParameters.Set<ResultAttribute>(this, KeyMSMSPrimaryPeakLabel, value); }
        }

        public ResultAttribute MSMSSecondaryPeakLabel
        {
            get { return PSetParameters.Get<ResultAttribute>(this, KeyMSMSSecondaryPeakLabel); }
            set { PSetParameters.Set<ResultAttribute>(this, KeyMSMSSecondaryPeakLabel, value); }
        }

        public bool byionB
        {
            get { return PSetParameters.Get<bool>(this, KeybyionB); }
            set { PSetParameters.Set<bool>(this, KeybyionB, value); }
        }

        public bool byionY
        {
            get { return PSetParameters.Get<bool>(this, KeybyionY); }
            set { PSetParameters.Set<bool>(this, KeybyionY, value); }
        }

        public bool byionImmoniumIon
        {
            get { return PSetParameters.Get<bool>(this, KeybyionImmoniumIon); }
            set { PSetParameters.Set<bool>(this, KeybyionImmoniumIon, value); }
        }

        public bool byionB2
        {
            get { return PSetParameters.Get<bool>(this, KeybyionB2); }
            set { PSetParameters.Set<bool>(this, KeybyionB2, value); }
        }

        public bool byionB3
        {
            get { return PSetParameters.Get<bool>(this, KeybyionB3); }
            set { PSetParameters.Set<bool>(this, KeybyionB3, value); }
        }

        public bool byionY2
        {
            get { return PSetParameters.Get<bool>(this, KeybyionY2); }
            set { PSetParameters.Set<bool>(this, KeybyionY2, value); }
        }

        public bool byionY3
        {
            get { return PSetParameters.Get<bool>(this, KeybyionY3); }
            set { PSetParameters.Set<bool>(this, KeybyionY3, value); }
        }

        public bool byionBH2O
        {
            get { return PSetParameters.Get<bool>(this, KeybyionBH2O); }
            set { PSetParameters.Set<bool>(this, KeybyionBH2O, value); }
        }

        public bool byionBNH3
        {
            get { return PSetParameters.Get<bool>(this, KeybyionBNH3); }
            set { PSetParameters.Set<bool>(this, KeybyionBNH3, value); }
        }

        public bool byionYH2O
        {
            get { return PSetParameters.Get<bool>(this, KeybyionYH2O); }
            set { PSetParameters.Set<bool>(this, KeybyionYH2O, value); }
        }

        public bool byionYNH3
        {
            get { return PSetParameters.Get<bool>(this, KeybyionYNH3); }
            set { PSetParameters.Set<bool>(this, KeybyionYNH3, value); }
        }

        public bool byionShowNTermLadder
        {
            get { return PSetParameters.Get<bool>(this, KeybyionShowNTermLadder); }
            set { PSetParameters.Set<bool>(this, KeybyionShowNTermLadder, value); }
        }

        public bool byionShowCTermLadder
        {
            get { return PSetParameters.Get<bool>(this, KeybyionShowCTermLadder); }
            set { PSetParameters.Set<bool>(this, KeybyionShowCTermLadder, value); }
        }
    }
}
