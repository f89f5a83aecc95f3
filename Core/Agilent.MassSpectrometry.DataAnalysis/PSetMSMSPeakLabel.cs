/*
 * Builds the MS/MS peak-label settings as one named parameter set. It holds thirteen on/off
 * switches that choose which fragment ion series and ladders are labelled, plus two enumerated
 * choices for the primary and secondary label text. The constructor registers each parameter in
 * the base ParameterSet under a public string key, with its display text and starting value. The
 * typed properties then read and write those entries through the same keys.
 * SpecPeakLabelDisplayControl also tags its widgets with these keys and lists them for error
 * reporting, so changing a key's string changes what that control finds.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Class for MSMS peak label parameter set, which is the combination
    /// of two labels (one for compound peak label and one of product ion label).
    /// </summary>
    [CLSCompliant(false)]
    public class PSetMSMSPeakLabel : ParameterSet, IPSetMSMSPeakLabel
    {
        #region Constructor

        /// <summary>
        /// Every parameter must be added here before any property is used, because each getter and
        /// setter looks up its entry by key. Of the thirteen switches, only y ions and the
        /// N-terminal and C-terminal ladders start true; the other ten start false.
        /// </summary>
        public PSetMSMSPeakLabel()
        {
            // Instantiate parameters
            BoolParameter param = new BoolParameter();
            EnumParameter<ResultAttribute> paramEnumMSMSPrimaryPeakLabel = new EnumParameter<ResultAttribute>();
            EnumParameter<ResultAttribute> paramEnumMSMSSecondaryPeakLabel = new EnumParameter<ResultAttribute>();

            // Add parameter key-value pairs to the parameter set
            param.SetValues(DefText.DefbyionB, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            // Each SetValues call sets the display text and the starting state for the key added
            // next. Every switch gets DataValueType.NA and DefineBase.Unused, and differs only in
            // its text and in whether it starts with TrueEnumValue or FalseEnumValue.
            base.Add(KeybyionB, param);

            param.SetValues(DefText.DefbyionY, DataValueType.NA, DefineBase.Unused, BoolParameter.TrueEnumValue);
            base.Add(KeybyionY, param);

            param.SetValues(DefText.DefbyionBH2O, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            base.Add(KeybyionBH2O, param);

            param.SetValues(DefText.DefbyionYH2O, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            base.Add(KeybyionYH2O, param);

            param.SetValues(DefText.DefbyionBNH3, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            base.Add(KeybyionBNH3, param);

            param.SetValues(DefText.DefbyionYNH3, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            base.Add(KeybyionYNH3, param);

            param.SetValues(DefText.DefbyionB2, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            base.Add(KeybyionB2, param);

            param.SetValues(DefText.DefbyionB3, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            base.Add(KeybyionB3, param);

            param.SetValues(DefText.DefbyionY2, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            base.Add(KeybyionY2, param);

            param.SetValues(DefText.DefbyionY3, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            base.Add(KeybyionY3, param);

            param.SetValues(DefText.DefbyionImmoniumIon, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            base.Add(KeybyionImmoniumIon, param);

            param.SetValues(DefText.DefbyionNTermSeriesLadder, DataValueType.NA, DefineBase.Unused, BoolParameter.TrueEnumValue);
            // The ladder keys are named Show...Ladder while their display texts are named
            // ...SeriesLadder, so searching for one name does not find the other.
            base.Add(KeybyionShowNTermLadder, param);

            param.SetValues(DefText.DefbyionCTermSeriesLadder, DataValueType.NA, DefineBase.Unused, BoolParameter.TrueEnumValue);
            base.Add(KeybyionShowCTermLadder, param);

            // The primary and secondary MS/MS labels are set up with identical arguments,
            // including the same MSMSPeakLabelChoices list. The two MS/MS combo boxes therefore
            // offer the same entries in the same order.
            paramEnumMSMSPrimaryPeakLabel.Setup(DefText.DefMSMSPrimaryPeakLabel, DataValueType.NA,
                DefineBase.Unused, MsMsPrecursorKey.DefaultLabel, ResultAttribute.Empty,
                (object)ResultAttributeChoices.MSMSPeakLabelChoices);
            Add(KeyMSMSPrimaryPeakLabel, paramEnumMSMSPrimaryPeakLabel);

            paramEnumMSMSSecondaryPeakLabel.Setup(DefText.DefMSMSSecondaryPeakLabel, DataValueType.NA,
                DefineBase.Unused, MsMsPrecursorKey.DefaultLabel, ResultAttribute.Empty,
                (object)ResultAttributeChoices.MSMSPeakLabelChoices);
            Add(KeyMSMSSecondaryPeakLabel, paramEnumMSMSSecondaryPeakLabel);

        }

        #endregion

        #region Fields
        /// <summary>
        /// These keys store and look up each parameter in the base set. The constructor, the
        /// properties below and the display control's Tags and key list all read these same fields,
        /// so each value must stay unique within this set.
        /// </summary>
        public static string KeybyionB = "byionB";
        public static string KeybyionY = "byionY";
        public static string KeybyionBH2O = "byionBH2O";
        public static string KeybyionYH2O = "byionYH2O";
        public static string KeybyionBNH3 = "byionBNH3";
        public static string KeybyionYNH3 = "byionYNH3";
        public static string KeybyionB2 = "byionB2";
        public static string KeybyionB3 = "byionB3";
        public static string KeybyionY2 = "byionY2";
        public static string KeybyionY3 = "byionY3";
        public static string KeybyionImmoniumIon = "byionImmoniumIon";

        /// <summary>
        /// The ladder keys are stored in the set and listed by the display control for error
        /// reporting, but that control gives them no checkbox.
        /// </summary>
        public static string KeybyionShowNTermLadder = "byionShowNTermLadder";
        public static string KeybyionShowCTermLadder = "byionShowCTermLadder";

        /// <summary>
        /// These keys hold the two enumerated label choices. The display control binds its MS/MS
        /// combo boxes to them and compares their values with ResultAttribute.ProductIon.
        /// </summary>
        public static string KeyMSMSPrimaryPeakLabel = "MSMSPrimaryPeakLabel";
        public static string KeyMSMSSecondaryPeakLabel = "MSMSSecondaryPeakLabel";
        #endregion

        #region Properties

        /// <summary>
        /// Show b ions.
        /// </summary>
        public bool byionB
        {
            // The getter reads the stored switch with the inherited GetBool. The setter writes
            // CurrentValue on the parameter object that the indexer returns for the same key.
            // Every boolean property in this class follows this pattern.
            get { return GetBool(KeybyionB); }
            set { this[KeybyionB].CurrentValue = value; }
        }

        /// <summary>
        /// Show y ions.
        /// </summary>
        public bool byionY
        {
            get { return GetBool(KeybyionY); }
            set { this[KeybyionY].CurrentValue = value; }
        }

        /// <summary>
        /// Include b-H2O ions.
        /// </summary>
        public bool byionBH2O
        {
            get { return GetBool(KeybyionBH2O); }
            set { this[KeybyionBH2O].CurrentValue = value; }
        }

        /// <summary>
        /// Include y-H2O ions.
        /// </summary>
        public bool byionYH2O
        {
            get { return GetBool(KeybyionYH2O); }
            set { this[KeybyionYH2O].CurrentValue = value; }
        }

        /// <summary>
        /// Include b-NH3 ions.
        /// </summary>
        public bool byionBNH3
        {
            get { return GetBool(KeybyionBNH3); }
            set { this[KeybyionBNH3].CurrentValue = value; }
        }

        /// <summary>
        /// Include y-NH3 ions.
        /// </summary>
        public bool byionYNH3
        {
            get { return GetBool(KeybyionYNH3); }
            set { this[KeybyionYNH3].CurrentValue = value; }
        }

        /// <summary>
        /// Include double charge b ions.
        /// </summary>
        public bool byionB2
        {
            get { return GetBool(KeybyionB2); }
            set { this[KeybyionB2].CurrentValue = value; }
        }

        /// <summary>
        /// Include triple charge b ions.
        /// </summary>
        public bool byionB3
        {
            get { return GetBool(KeybyionB3); }
            set { this[KeybyionB3].CurrentValue = value; }
        }

        /// <summary>
        /// Include double charge y ions.
        /// </summary>
        public bool byionY2
        {
            get { return GetBool(KeybyionY2); }
            set { this[KeybyionY2].CurrentValue = value; }
        }

        /// <summary>
        /// Include triple charge y ions.
        /// </summary>
        public bool byionY3
        {
            get { return GetBool(KeybyionY3); }
            set { this[KeybyionY3].CurrentValue = value; }
        }

        /// <summary>
        /// Include immonium ions for amino acids that have immonium ions.
        /// </summary>
        public bool byionImmoniumIon
        {
            get { return GetBool(KeybyionImmoniumIon); }
            set { this[KeybyionImmoniumIon].CurrentValue = value; }
        }

        /// <summary>
        /// Show N Terms Series for easy identification of N Terms ions.
        /// </summary>
        public bool byionShowNTermLadder
        {
            get { return GetBool(KeybyionShowNTermLadder); }
            set { this[KeybyionShowNTermLadder].CurrentValue = value; }
        }

        /// <summary>
        /// Show C Terms Series for easy identification of C Terms ions.
        /// </summary>
        public bool byionShowCTermLadder
        {
            get { return GetBool(KeybyionShowCTermLadder); }
            set { this[KeybyionShowCTermLadder].CurrentValue = value; }
        }

        
        /// <summary>
        /// Forward to EnumParameter of the Key PrimaryPeakLabel.
        /// </summary>
        public ResultAttribute MSMSPrimaryPeakLabel
        {
            // The getter converts the stored entry to a ResultAttribute with GetInt32EnumValue.
            // The setter stores the enum with SetObject, not through CurrentValue as the switches
            // do.
            get { return GetInt32EnumValue<ResultAttribute>(KeyMSMSPrimaryPeakLabel); }
            set { SetObject(KeyMSMSPrimaryPeakLabel, value); }
        }

        /// <summary>
        /// Forward to EnumParameter of the Key SecondaryPeakLabel.
        /// </summary>
        public ResultAttribute MSMSSecondaryPeakLabel
        {
            // The secondary label works like the primary one. A product-ion setting in either of
            // them is enough for the display control to enable its ion checkboxes.
            get { return GetInt32EnumValue<ResultAttribute>(KeyMSMSSecondaryPeakLabel); }
            set { SetObject(KeyMSMSSecondaryPeakLabel, value); }
        }
        #endregion
    }
}
