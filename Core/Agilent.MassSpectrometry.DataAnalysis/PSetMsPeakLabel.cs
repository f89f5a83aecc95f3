/*
 * Builds the MS peak-label settings as one named parameter set. It holds two enumerated choices
 * for the primary and secondary label, and four on/off switches for where and how labels are
 * drawn. The constructor registers each parameter in the base ParameterSet under a public key, and
 * each property reads or writes the entry stored under that key. SpecPeakLabelDisplayControl binds
 * its MS combo boxes and three of the switches to these keys.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Class for MsPeak children's peak label parameter set.
    /// </summary>
    public class PSetMsPeakLabel : ParameterSet, IPSetPeakLabel
    {
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public PSetMsPeakLabel()
        {
            // Instantiate parameters
            EnumParameter<ResultAttribute> paramEnumPrimaryPeakLabel = new EnumParameter<ResultAttribute>();
            EnumParameter<ResultAttribute> paramEnumSecondaryPeakLabel = new EnumParameter<ResultAttribute>();
            BoolParameter paramBool = new BoolParameter();
            NumericParameter paramNbInt32 = new NumericParameter();
            NumericParameter paramNbDouble = new NumericParameter();

            // Add parameter key-value pairs to the parameter set
            paramEnumPrimaryPeakLabel.Setup(DefText.DefPrimaryPeakLabel, DataValueType.NA,
                DefineBase.Unused, MsPeak.PeakAttributeDefs.DefaultLabel, ResultAttribute.Centroid,
                    (object)ResultAttributeChoices.MsPeakLabelChoices);
            Add(KeyPrimaryPeakLabel, paramEnumPrimaryPeakLabel);

            // The secondary label shares the primary's DefaultLabel and MsPeakLabelChoices list.
            // The only difference is the fifth argument: Centroid for the primary, Empty for the
            // secondary.
            paramEnumSecondaryPeakLabel.Setup(DefText.DefSecondaryPeakLabel, DataValueType.NA,
                DefineBase.Unused, MsPeak.PeakAttributeDefs.DefaultLabel, ResultAttribute.Empty,
                (object)ResultAttributeChoices.MsPeakLabelChoices);
            Add(KeySecondaryPeakLabel, paramEnumSecondaryPeakLabel);

            // Of the four switches, only LabelTopPlotOnly starts true; the overlap, collision and
            // vertical-label switches start false.
            paramBool.SetValues(DefText.DefLabelTopPlotOnly, DataValueType.NA, DefineBase.Unused, BoolParameter.TrueEnumValue);
            Add(KeyLabelTopPlotOnly, paramBool);

            paramBool.SetValues(DefText.DefAllowLabelOverlapWithPeak, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            Add(KeyAllowOverlapWithPeak, paramBool);

            paramBool.SetValues(DefText.DefAllowLabelCollisions, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            Add(KeyAllowLabelCollisions, paramBool);

            paramBool.SetValues(DefText.DefVerticalLabels, DataValueType.NA, DefineBase.Unused, BoolParameter.FalseEnumValue);
            Add(KeyVerticalLabels, paramBool);

        }
        #endregion

        #region Fields
        public static string KeyPrimaryPeakLabel = "PrimaryPeakLabel";
        public static string KeySecondaryPeakLabel = "SecondaryPeakLabel";
        public static string KeyLabelTopPlotOnly = "LabelTopPlotOnly";
        /// <summary>
        /// The field is named KeyAllowOverlapWithPeak, but its stored string and the property use
        /// AllowLabelOverlapWithPeak. The display control lists this key for error reporting but
        /// gives it no checkbox.
        /// </summary>
        public static string KeyAllowOverlapWithPeak = "AllowLabelOverlapWithPeak";
        public static string KeyAllowLabelCollisions = "AllowLabelCollisions";
        public static string KeyVerticalLabels = "VerticalLabels";
        #endregion

        #region Properties
        /// <summary>
        /// Forward to EnumParameter of the Key PrimaryPeakLabel.
        /// </summary>
        public ResultAttribute PrimaryPeakLabel
        {
            // As in PSetMSMSPeakLabel, the enum properties write through SetObject and the
            // switches write through the indexer's CurrentValue. Reads use GetInt32EnumValue and
            // GetBool with the same keys.
            get { return GetInt32EnumValue<ResultAttribute>(KeyPrimaryPeakLabel); }
            set { SetObject(KeyPrimaryPeakLabel, value); }
        }

        /// <summary>
        /// Forward to EnumParameter of the Key SecondaryPeakLabel.
        /// </summary>
        public ResultAttribute SecondaryPeakLabel
        {
            get { return GetInt32EnumValue<ResultAttribute>(KeySecondaryPeakLabel); }
            set { SetObject(KeySecondaryPeakLabel, value); }
        }

        /// <summary>
        /// Forward to BoolParameter of the Key LabelTopPlotOnly.
        /// </summary>
        public bool LabelTopPlotOnly
        {
            get { return GetBool(KeyLabelTopPlotOnly); }
            set { this[KeyLabelTopPlotOnly].CurrentValue = value; }
        }

        /// <summary>
        /// Forward to BoolParameter of the Key AllowLabelOverlapWithPeak.
        /// </summary>
        public bool AllowLabelOverlapWithPeak
        {
            get { return GetBool(KeyAllowOverlapWithPeak); }
            set { this[KeyAllowOverlapWithPeak].CurrentValue = value; }
        }

        /// <summary>
        /// Forward to BoolParameter of the Key AllowLabelCollisions.
        /// </summary>
        public bool AllowLabelCollisions
        {
            get { return GetBool(KeyAllowLabelCollisions); }
            set { this[KeyAllowLabelCollisions].CurrentValue = value; }
        }

        /// <summary>
        /// Forward to BoolParameter of the Key VerticalLabels.
        /// </summary>
        public bool VerticalLabels
        {
            get { return GetBool(KeyVerticalLabels); }
            set { this[KeyVerticalLabels].CurrentValue = value; }
        }

        #endregion

    }
}
