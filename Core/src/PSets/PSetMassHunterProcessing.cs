/*
 * Holds the settings of molecular feature extraction as a keyed parameter set. The constructor
 * registers one typed parameter per key, each with a default, limits and a display name taken from
 * the resources. Every typed property reads or writes the value of the parameter under its key
 * through Get and Set. Copies are made by MakeClone through the copy constructor, which builds the
 * new set from the source's parameters. Validate runs the base checks first, then requires a
 * non-empty range wherever the acquisition-time or m/z restriction is switched on; a failure marks
 * the restriction's flag invalid and adds a line to the set's message.
 */
using System;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Settings of the molecular feature extraction (find compounds by molecular feature): the
    /// acquisition time and m/z ranges searched, the peak filter, the most charges per ion, and
    /// the chromatogram and spectrum processing steps of large-molecule extraction.
    /// </summary>
    public interface IPSetMassHunterProcessing : IParameterSet
    {
        /// <summary>
        /// The kind of features sought; the class defaults it to small-molecule features.
        /// </summary>
        MassHunterTargetDataType TargetDataType { get; set; }

        /// <summary>
        /// When true, AcqTimeRange must hold a non-empty range or the class's Validate fails; when
        /// false the range is kept but not checked.
        /// </summary>
        bool LimitedAcqTimeRange { get; set; }

        IRange AcqTimeRange { get; set; }

        /// <summary>
        /// When true, MzRange must hold a non-empty range or the class's Validate fails.
        /// </summary>
        bool LimitedMzRange { get; set; }

        IRange MzRange { get; set; }

        /// <summary>
        /// The class offers only PeakHeight and SNR here, and any other member fails validation.
        /// </summary>
        PeakFilterType PeakFilterType { get; set; }

        double PeakHeightAbsThreshold { get; set; }

        double SnrThreshold { get; set; }

        /// <summary>Most charges per ion (0: no limit).</summary>
        long MaximumZ { get; set; }

        bool UseChromRTPeakWidth { get; set; }

        double ChromRTPeaKWidth { get; set; }

        bool SmoothChromatogram { get; set; }

        /// <summary>
        /// Per the display names, this and BaselineLength, SpecSmoothingPeakWidthMultiplier and
        /// MinPeaKWidth are multiples of the typical peak width.
        /// </summary>
        double ChromSmoothingPeakWidthMultiplier { get; set; }

        bool RemoveBaselne { get; set; }

        double BaselineLength { get; set; }

        bool RemoveSpikes { get; set; }

        double MaxSpikeWidth { get; set; }

        bool SmoothSpectrumPeaks { get; set; }

        double SpecSmoothingPeakWidthMultiplier { get; set; }

        bool RemoveWidePeaks { get; set; }

        double MinPeaKWidth { get; set; }

        bool RawSpectrumBgrnd { get; set; }

        bool ExtractRawSpectra { get; set; }

        /// <summary>Each found compound gets its extracted compound chromatogram.</summary>
        bool ExtractECC { get; set; }

        /// <summary>
        /// Hides the base Clone so callers get this interface without a cast.
        /// </summary>
        new IPSetMassHunterProcessing Clone();

        /// <summary>
        /// Delegates to the parameter-set equality of the base class.
        /// </summary>
        bool Equals(IPSetMassHunterProcessing other);
    }

    /// <summary>
    /// Settings of the molecular feature extraction. A restricted range must hold a range (of
    /// non-negative values) when its restriction is on.
    /// </summary>
    [Serializable]
    public class PSetMassHunterProcessing : ParameterSet, IPSetMassHunterProcessing
    {
        /// <summary>
        /// Keys under which each parameter is stored; prefixed with "PSetMassHunterProcessing_",
        /// each is also the resource name of its display name, so the keys must be used exactly as
        /// spelled, e.g. RemoveBaselne and ChromRTPeaKWidth.
        /// </summary>
        public static readonly string KeyTargetDataType = "TargetDataType";
        public static readonly string KeyLimitedAcqTimeRange = "LimitedAcqTimeRange";
        public static readonly string KeyAcqTimeRange = "AcqTimeRange";
        public static readonly string KeyLimitedMzRange = "LimitedMzRange";
        public static readonly string KeyMzRange = "MzRange";
        public static readonly string KeyPeakFilterType = "PeakFilterType";
        public static readonly string KeyPeakHeightAbsThreshold = "PeakHeightAbsThreshold";
        public static readonly string KeySnrThreshold = "SnrThreshold";
        public static readonly string KeyMaximumZ = "MaximumZ";
        public static readonly string KeyUseChromRTPeakWidth = "UseChromRTPeakWidth";
        public static readonly string KeyChromRTPeaKWidth = "ChromRTPeaKWidth";
        public static readonly string KeySmoothChromatogram = "SmoothChromatogram";
        public static readonly string KeyChromSmoothingPeakWidthMultiplier = "ChromSmoothingPeakWidthMultiplier";
        public static readonly string KeyRemoveBaselne = "RemoveBaselne";
        public static readonly string KeyBaselineLength = "BaselineLength";
        public static readonly string KeyRemoveSpikes = "RemoveSpikes";
        public static readonly string KeyMaxSpikeWidth = "MaxSpikeWidth";
        public static readonly string KeySmoothSpectrumPeaks = "SmoothSpectrumPeaks";
        public static readonly string KeySpecSmoothingPeakWidthMultiplier = "SpecSmoothingPeakWidthMultiplier";
        public static readonly string KeyRemoveWidePeaks = "RemoveWidePeaks";
        public static readonly string KeyMinPeaKWidth = "MinPeaKWidth";
        public static readonly string KeyRawSpectrumBgrnd = "RawSpectrumBgrnd";
        public static readonly string KeyExtractRawSpectra = "ExtractRawSpectra";
        public static readonly string KeyExtractECC = "ExtractECC";

        /// <summary>
        /// The typed properties cast each parameter by key, so a parameter's class here must match
        /// the type its property asks for; for example, MaximumZ reads a long from the
        /// LongParameter.
        /// </summary>
        public PSetMassHunterProcessing()
        {
            EnumParameter<MassHunterTargetDataType> target = new EnumParameter<MassHunterTargetDataType>(MassHunterTargetDataType.SmallMoleculeFeatures);
            Put(KeyTargetDataType, target, "Target data type");

            Put(KeyLimitedAcqTimeRange, new BoolParameter(false), "Restrict retention time");
            // Two calls give the value and the default separate range objects, so editing the
            // value does not change the default; both show minutes to 2 decimal places.
            RangeParameter acqTime = new RangeParameter(TimeRange(), TimeRange());
            // Both range ends must be 0 or more; the upper bound is given with LimitType.None.
            acqTime.SetLimits(new DoubleParameterLimit(0, 0, LimitType.GreaterOrEqual, LimitType.None));
            Put(KeyAcqTimeRange, acqTime, "Retention time range");

            Put(KeyLimitedMzRange, new BoolParameter(false), "Restrict m/z");
            RangeParameter mz = new RangeParameter(MzRangeValue(), MzRangeValue());
            mz.SetLimits(new DoubleParameterLimit(0, 0, LimitType.GreaterOrEqual, LimitType.None));
            Put(KeyMzRange, mz, "m/z range");

            EnumParameter<PeakFilterType> filter = new EnumParameter<PeakFilterType>(PeakFilterType.PeakHeight);
            // With RestrictValueToChoices on, EnumParameter.Validate rejects any PeakFilterType
            // member other than these two.
            filter.ValueChoices = new PeakFilterType[] { PeakFilterType.PeakHeight, PeakFilterType.SNR };
            filter.RestrictValueToChoices = true;
            Put(KeyPeakFilterType, filter, "Peak filter");

            // The height threshold defaults to 5000 counts shown with 0 digits and may be 0 or
            // more; the signal-to-noise threshold defaults to 3.0 shown with 1 digit.
            Put(KeyPeakHeightAbsThreshold, Number(5000.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.GreaterOrEqual), "Peak height (counts)");
            Put(KeySnrThreshold, Number(3.0, DataValueType.Significance, DataUnit.Dimensionless, 1, 0, LimitType.GreaterOrEqual), "Signal-to-noise ratio");

            // Value and default are 0, and the limits run from 0 through 99 with both ends
            // included, so 0 and 99 are valid and 100 is not.
            LongParameter maximumZ = new LongParameter(0, 0, DataValueType.Long, DataUnit.Dimensionless);
            maximumZ.SetLimits(new LongParameterLimit(0, 99, LimitType.Inclusive, LimitType.Inclusive));
            Put(KeyMaximumZ, maximumZ, "Maximum charge state");

            Put(KeyUseChromRTPeakWidth, new BoolParameter(false), "Use typical peak width");
            // LimitType.Exclusive with minimum 0 means the width must be above 0, so 0.1 passes
            // and 0 fails; the multipliers and lengths below follow the same rule.
            Put(KeyChromRTPeaKWidth, Number(0.1, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Exclusive), "Typical peak width (min)");
            Put(KeySmoothChromatogram, new BoolParameter(true), "Smooth chromatograms");
            Put(KeyChromSmoothingPeakWidthMultiplier, Number(0.5, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Exclusive), "Chromatogram smoothing width (x peak width)");
            Put(KeyRemoveBaselne, new BoolParameter(true), "Remove baseline");
            Put(KeyBaselineLength, Number(7.0, DataValueType.Double, DataUnit.Dimensionless, 1, 0, LimitType.Exclusive), "Baseline length (x peak width)");
            Put(KeyRemoveSpikes, new BoolParameter(true), "Remove spikes");
            // Counted in scans, defaults to 2 and may be 0 or more.
            Put(KeyMaxSpikeWidth, Number(2.0, DataValueType.Long, DataUnit.ScanNumber, 0, 0, LimitType.GreaterOrEqual), "Maximum spike width (scans)");
            Put(KeySmoothSpectrumPeaks, new BoolParameter(true), "Smooth spectrum peaks");
            Put(KeySpecSmoothingPeakWidthMultiplier, Number(0.5, DataValueType.Double, DataUnit.Dimensionless, 2, 0, LimitType.Exclusive), "Spectrum smoothing width (x peak width)");
            Put(KeyRemoveWidePeaks, new BoolParameter(false), "Remove wide peaks");
            Put(KeyMinPeaKWidth, Number(3.0, DataValueType.Double, DataUnit.Dimensionless, 1, 0, LimitType.Exclusive), "Minimum width of a wide peak (x peak width)");
            Put(KeyRawSpectrumBgrnd, new BoolParameter(false), "Subtract background from raw spectra");
            Put(KeyExtractRawSpectra, new BoolParameter(false), "Extract raw spectra");
            Put(KeyExtractECC, new BoolParameter(false), "Extract ECC");
        }

        public PSetMassHunterProcessing(PSetMassHunterProcessing source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMassHunterProcessing(this);
        }

        /// <summary>
        /// Returns a fresh range on each call, for retention time in minutes shown to 2 decimal
        /// places.
        /// </summary>
        private static IRange TimeRange()
        {
            MinMaxRange range = new MinMaxRange();
            range.DataValueType = DataValueType.RetentionTime;
            range.DataUnit = DataUnit.Minutes;
            range.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            range.PrecisionDigits = 2;
            return range;
        }

        /// <summary>
        /// Like TimeRange, but for m/z values in the m/z unit.
        /// </summary>
        private static IRange MzRangeValue()
        {
            MinMaxRange range = new MinMaxRange();
            range.DataValueType = DataValueType.Mz;
            range.DataUnit = DataUnit.Mz;
            range.PrecisionType = DisplayPrecisionType.DecimalPlaces;
            range.PrecisionDigits = 2;
            return range;
        }

        /// <summary>
        /// Builds a real-number parameter whose value and default are both value, shown with digits
        /// decimal places and bounded only from below; e.g. Number(0.5, ..., 2, 0,
        /// LimitType.Exclusive) gives 0.5, which must stay above 0.
        /// </summary>
        private static DoubleParameter Number(double value, DataValueType dvType, DataUnit unit, int digits, double minimum, LimitType minimumType)
        {
            DoubleParameter parameter = new DoubleParameter(value, value, dvType, unit, DisplayPrecisionType.DecimalPlaces, digits);
            parameter.SetLimits(new DoubleParameterLimit(minimum, 0, minimumType, LimitType.None));
            return parameter;
        }

        /// <summary>
        /// Takes the display name from the resources first: key MzRange looks up
        /// "PSetMassHunterProcessing_MzRange", and if the lookup yields null or empty text the
        /// English name is used instead; the parameter is then stored under key.
        /// </summary>
        private void Put(string key, IParameter parameter, string englishName)
        {
            string name = BaseUtilities.GetResourceString("PSetMassHunterProcessing_" + key, true);
            parameter.DisplayName = string.IsNullOrEmpty(name) ? englishName : name;
            SetParameter(key, parameter);
        }

        /// <summary>
        /// Checks the parameters; a restricted time or m/z range must hold a range, else the
        /// restriction's parameter is invalid.
        /// </summary>
        public override bool Validate()
        {
            // Holds the instance's lock through the base checks, both restriction checks and the
            // IsValid update, so other code that locks this instance waits for the whole pass.
            lock (this)
            {
                bool valid = base.Validate();
                // &= does not short-circuit, so the m/z check runs even after a failure and both
                // restriction messages can be added.
                valid &= CheckRestriction(KeyLimitedAcqTimeRange, KeyAcqTimeRange);
                valid &= CheckRestriction(KeyLimitedMzRange, KeyMzRange);
                // IsValid ends false if the base checks or either restriction check failed.
                IsValid = valid;
                return valid;
            }
        }

        /// <summary>
        /// Requires both keys to hold parameters of the cast types; if an as-cast yields null,
        /// reading Value on it throws. A restriction that is off always passes; one that is on
        /// fails when its range is null or IsEmpty is true.
        /// </summary>
        private bool CheckRestriction(string restrictionKey, string rangeKey)
        {
            IBoolParameter restriction = this[restrictionKey] as IBoolParameter;
            IRangeParameter range = this[rangeKey] as IRangeParameter;
            if (restriction.Value && (range.Value == null || range.Value.IsEmpty()))
            {
                restriction.IsValid = false;
                // Names the range by its display name, e.g. "m/z range: give a range." when the
                // English fallback is in use.
                restriction.ValidationMessage = string.Format(CultureInfo.CurrentCulture, "{0}: give a range.", range.DisplayName);
                // Appends to the set's message on a new line, so when both restrictions fail the
                // set shows two lines.
                ValidationMessage = ValidationMessage.Length == 0 ? restriction.ValidationMessage : ValidationMessage + Environment.NewLine + restriction.ValidationMessage;
                return false;
            }
            return true;
        }

        public new IPSetMassHunterProcessing Clone()
        {
            // For this class, MakeClone returns the copy constructor's result, so the as-cast
            // succeeds.
            return MakeClone() as IPSetMassHunterProcessing;
        }

        public bool Equals(IPSetMassHunterProcessing other)
        {
            // Casting other to IParameterSet selects the base set equality instead of calling this
            // overload again.
            return base.Equals((IParameterSet)other);
        }

        private T Get<T>(string key)
        {
            // Casts the parameter under key to IValueParameter<T>; a T that does not match the
            // stored parameter throws InvalidCastException.
            return ((IValueParameter<T>)this[key]).Value;
        }

        /// <summary>
        /// Same cast rule as Get; the value goes through the parameter's own Value setter.
        /// </summary>
        private void Set<T>(string key, T value)
        {
            ((IValueParameter<T>)this[key]).Value = value;
        }

        /// <summary>
        /// Each property below reads and writes one keyed parameter through Get and Set; nothing is
        /// cached, so a change made directly on the set's parameters shows at once.
        /// </summary>
        public MassHunterTargetDataType TargetDataType
        {
            get { return Get<MassHunterTargetDataType>(KeyTargetDataType); }
            set { Set(KeyTargetDataType, value); }
        }

        public bool LimitedAcqTimeRange
        {
            get { return Get<bool>(KeyLimitedAcqTimeRange); }
            set { Set(KeyLimitedAcqTimeRange, value); }
        }

        public IRange AcqTimeRange
        {
            get { return Get<IRange>(KeyAcqTimeRange); }
            set { Set(KeyAcqTimeRange, value); }
        }

        public bool LimitedMzRange
        {
            get { return Get<bool>(KeyLimitedMzRange); }
            set { Set(KeyLimitedMzRange, value); }
        }

        public IRange MzRange
        {
            get { return Get<IRange>(KeyMzRange); }
            set { Set(KeyMzRange, value); }
        }

        public PeakFilterType PeakFilterType
        {
            get { return Get<PeakFilterType>(KeyPeakFilterType); }
            set { Set(KeyPeakFilterType, value); }
        }

        public double PeakHeightAbsThreshold
        {
            get { return Get<double>(KeyPeakHeightAbsThreshold); }
            set { Set(KeyPeakHeightAbsThreshold, value); }
        }

        public double SnrThreshold
        {
            get { return Get<double>(KeySnrThreshold); }
            set { Set(KeySnrThreshold, value); }
        }

        /// <summary>
        /// Read as a long, matching the LongParameter registered for this key.
        /// </summary>
        public long MaximumZ
        {
            get { return Get<long>(KeyMaximumZ); }
            set { Set(KeyMaximumZ, value); }
        }

        public bool UseChromRTPeakWidth
        {
            get { return Get<bool>(KeyUseChromRTPeakWidth); }
            set { Set(KeyUseChromRTPeakWidth, value); }
        }

        public double ChromRTPeaKWidth
        {
            get { return Get<double>(KeyChromRTPeaKWidth); }
            set { Set(KeyChromRTPeaKWidth, value); }
        }

        public bool SmoothChromatogram
        {
            get { return Get<bool>(KeySmoothChromatogram); }
            set { Set(KeySmoothChromatogram, value); }
        }

        public double ChromSmoothingPeakWidthMultiplier
        {
            get { return Get<double>(KeyChromSmoothingPeakWidthMultiplier); }
            set { Set(KeyChromSmoothingPeakWidthMultiplier, value); }
        }

        public bool RemoveBaselne
        {
            get { return Get<bool>(KeyRemoveBaselne); }
            set { Set(KeyRemoveBaselne, value); }
        }

        public double BaselineLength
        {
            get { return Get<double>(KeyBaselineLength); }
            set { Set(KeyBaselineLength, value); }
        }

        public bool RemoveSpikes
        {
            get { return Get<bool>(KeyRemoveSpikes); }
            set { Set(KeyRemoveSpikes, value); }
        }

        /// <summary>
        /// Read and written as a double, so this key's parameter must be the DoubleParameter that
        /// Number built.
        /// </summary>
        public double MaxSpikeWidth
        {
            get { return Get<double>(KeyMaxSpikeWidth); }
            set { Set(KeyMaxSpikeWidth, value); }
        }

        public bool SmoothSpectrumPeaks
        {
            get { return Get<bool>(KeySmoothSpectrumPeaks); }
            set { Set(KeySmoothSpectrumPeaks, value); }
        }

        public double SpecSmoothingPeakWidthMultiplier
        {
            get { return Get<double>(KeySpecSmoothingPeakWidthMultiplier); }
            set { Set(KeySpecSmoothingPeakWidthMultiplier, value); }
        }

        public bool RemoveWidePeaks
        {
            get { return Get<bool>(KeyRemoveWidePeaks); }
            set { Set(KeyRemoveWidePeaks, value); }
        }

        public double MinPeaKWidth
        {
            get { return Get<double>(KeyMinPeaKWidth); }
            set { Set(KeyMinPeaKWidth, value); }
        }

        public bool RawSpectrumBgrnd
        {
            get { return Get<bool>(KeyRawSpectrumBgrnd); }
            set { Set(KeyRawSpectrumBgrnd, value); }
        }

        public bool ExtractRawSpectra
        {
            get { return Get<bool>(KeyExtractRawSpectra); }
            set { Set(KeyExtractRawSpectra, value); }
        }

        public bool ExtractECC
        {
            get { return Get<bool>(KeyExtractECC); }
            set { Set(KeyExtractECC, value); }
        }
    }
}
