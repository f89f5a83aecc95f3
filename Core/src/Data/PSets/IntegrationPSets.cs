/*
 * Holds the integration settings as parameter sets: enums for events, baseline, skim and shoulder
 * modes and integrators, then classes that register their parameters under string keys with Put in
 * each constructor and read or write them through Get and Set on those keys. An integration event
 * keeps its time, event and value as three parameters, and the value is stored as invariant text
 * that is parsed back by the type ValueTypeOf gives for the current event. IntegrationEventInfo is
 * only a view over one such set, so it holds no state of its own. Changing an event resets its
 * value to that event's default, so the stored text always parses under the new type. Every class
 * copies itself through a copy constructor that MakeClone calls, and fields kept outside the
 * parameters have to be copied by hand there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region Enums
    /// <summary>
    /// Integration events (initial settings and timed events). The integrators and settings
    /// panels name some events in two vocabularies; spellings of one event share a value.
    /// </summary>
    public enum IntegrationEventType
    {
        /// <summary>
        /// Value of a default-constructed event row. ValueTypeOf gives null for it, so such a row
        /// carries no value.
        /// </summary>
        Undefined = 0,
        InitialSlope,
        InitialWidth,
        /// <summary>
        /// An alias shares the value of the member before it, so a switch case on either spelling
        /// matches both. Members after an alias continue counting from the shared value.
        /// </summary>
        PeakWidth = InitialWidth,
        MinimumArea,
        InitialAreaReject = MinimumArea,
        AreaReject = MinimumArea,
        MinimumHeight,
        InitialHeightReject = MinimumHeight,
        HeightReject = MinimumHeight,
        Shoulders,
        InitialShouldersMode = Shoulders,
        ShoulderMode = Shoulders,
        SHOULDER_DETECT = Shoulders,
        /// <summary>
        /// Takes Shoulders + 1 because the member before it is an alias of Shoulders. Counting from
        /// Undefined = 0 gives InitialSlope 1, InitialWidth 2, MinimumArea 3, MinimumHeight 4,
        /// Shoulders 5 and this member 6. Inserting a member anywhere but the end renumbers
        /// everything after it.
        /// </summary>
        InitialPeakWidthProportional,
        InitialPeakWidthAbsolute,
        Valley,
        ForceValleyDetection = Valley,
        BaselineHold,
        BeginBaselineHold = BaselineHold,
        Baseline,
        Begin,
        End,
        EndBegin,
        EndStartEnd,
        ResetBaseline,
        Tangent,
        TangentSkim,
        TANGENT_SKIM = TangentSkim,
        TangentTail,
        TangentSkimMode,
        BeginTangentSkimDetection = TangentSkimMode,
        Negative,
        BeginNegativePeakDetection = Negative,
        Area_Percent,
        Peak_Markers,
        BeginWashPeaks,
        BeginBaselineReset,
        BeginManualIntegration,
        BeginDropBaseline,
        SetBaselineNow,
        BeginAreaSum,
        ForceDropToBaseline,
        SetBaselineNextValley,
        BeginSkimDetection,
        PeakStart,
        PeakEnd,
        IntegrationType,
        EndAggregation,
        AreaForward,
        AreaReverse,
        RemoveBaselineBeforeForward,
        RemoveBaselineBeforeReverse,
        RemoveBaselineAfterForward,
        RemoveBaselineAfterReverse,
        BaselineStartLock,
        BaselineStartUnlock,
        BaselineEndLock,
        BaselineEndUnlock,
        BaselineSetLock,
        BaselineSetUnlock,
    }

    /// <summary>How the integrator corrects baselines (two vocabularies; one value per meaning).</summary>
    public enum BaselineCorrectionType
    {
        /// <summary>
        /// Values are explicit, so the two vocabularies map to the same numbers no matter how
        /// members are ordered.
        /// </summary>
        Off = 0,
        BaselineStraight = Off,
        /// <summary>
        /// Individual is the baseline correction the integrator settings constructor starts with.
        /// </summary>
        Individual = 1,
        BaselinePeakBaseline = Individual,
        Consecutive = 2,
        BaselineReset = Consecutive,
        Drop = 3,
        Horizontal = 4,
        Valley = 5,
    }

    /// <summary>Tangent skimming modes (two vocabularies; one value per meaning).</summary>
    public enum TangentSkimModeType
    {
        /// <summary>
        /// Off is the default value of a TangentSkimMode event. Only Off, On and Very are offered
        /// as event choices by SupportedValuesForEvent.
        /// </summary>
        Off = 0,
        ForcedOff = Off,
        On = 1,
        ForcedOn = On,
        Variable = 2,
        Automatic = Variable,
        Very = 3,
        AutomaticChromPlusTwo = 4,
        BASELINE = 5,
        Manual = 6,
        Normal = 7,
        RatioToMaximum = 8,
        ValleyTangent = 9,
    }

    /// <summary>Shoulder detection modes (two vocabularies; one value per meaning).</summary>
    public enum ShoulderModeType
    {
        /// <summary>
        /// Off and OFF share 0, so Enum.ToString may give either name. Enum.Parse reads both back
        /// as 0, which means the text round trip through PSetIntegrationEvent.Value still gives the
        /// same mode.
        /// </summary>
        Off = 0,
        OFF = Off,
        On = 1,
        Automatic = On,
        Indicated = 2,
        Manual = Indicated,
        /// <summary>
        /// LG is not among the choices SupportedValuesForEvent offers for a Shoulders event.
        /// </summary>
        LG = 3,
    }

    /// <summary>The integrators the program can use.</summary>
    public enum IntegratorAlgorithm
    {
        /// <summary>
        /// RTE is 1 and RTExtraction, which follows the RTE alias, is 2.
        /// </summary>
        None = 0,
        RTE,
        // Find by integration names the general, ChemStation and Genie integrators so.
        GeneralChromatogram = RTE,
        RTExtraction,
        ChemStation,
        /// <summary>
        /// The alias keeps the value 3, so Twelve_Tone becomes 4. PSetIntegratorSelection starts
        /// with this value.
        /// </summary>
        ChemStationIntegrator = ChemStation,
        Twelve_Tone,
        Twelve_Tone_DetailedSessting,
        Twelve_Tone_Figs,
        Twelve_Tone_Figs_Signal,
        Twelve_Tone_Signal,
        Genie,
        GenieIntegrator = Genie,
        Layered,
        Agile,
        Agile2,
        AgileTof,
        AgileIntegratorChrom,
        AgileIntegratorTOF,
        Agile_ApexTracker,
        Agile_RTOpt,
        Agilent,
        Agilent_Siganl,
        OriginalMsMs,
        LcMsMs,
        LcMsMsFlat,
        GcMs,
        GcMsFlat,
        MassSpecMsMs,
        OriginalNtGcMsmsInt,
        OriginalNtLcMsmsInt,
        ExperimentalGcCurvedBaseMsmsInt,
        ExperimentalLcCurvedBaseMsmsInt,
        ExperimentalMsmsIntPlayGround,
        RTMSE_GcSignalCurvedBase,
        RTMSE_GcSignalFlatBase,
        RTMSE_LcSignalCurvedBase,
        RTMSE_LcSignalFlatBase,
        RTMSE_MS,
        NIST,
        MSRefinery,
        GreenBean,
        Recommended,
        Advanced,
        Caliper,
        ChromatographyPackage,
        Inverting,
        LinearTwoPoint,
        MarkDrop,
        MarkToMark,
        MarkToValley,
        SmartMarkDrop,
        Median,
        NewQualMethReportList,
        ReportList,
        Other,
        PrepHelper,
        SlopeToBaseline,
        SystemSuitability,
        TangentSkim,
        ValleyDrop,
        ValleyForge,
        ValleyToValley,
    }
    #endregion

    #region Integration events
    /// <summary>An integration event with its value.</summary>
    public interface IIntegrationEventInfo
    {
        /// <summary>
        /// Setting this through IntegrationEventInfo resets the event's value to the new event's
        /// default.
        /// </summary>
        IntegrationEventType Event { get; set; }

        /// <summary>A double, bool, ShoulderModeType or TangentSkimModeType (null for events without a value).</summary>
        object EventValue { get; set; }

        /// <summary>The type of the event's value (null for events without a value).</summary>
        Type EventValueType { get; }

        /// <summary>The values a choice-valued event takes (null for others).</summary>
        object[] SupportedValuesForEvent { get; }
    }

    /// <summary>An integration event at a time.</summary>
    public interface IPSetIntegrationEvent : IParameterSet
    {
        /// <summary>
        /// Time in minutes. Initial events use 0, and AddNewTimedEvent orders rows by this value.
        /// </summary>
        double Time { get; set; }

        /// <summary>
        /// Each read gives a fresh view, but all views read and write the same underlying
        /// parameters.
        /// </summary>
        IIntegrationEventInfo IntegrationEvent { get; }
    }

    /// <summary>An integration event with its value, stored in its parameter set.</summary>
    public class IntegrationEventInfo : IIntegrationEventInfo
    {
        /// <summary>
        /// The only state the class holds. Every property reads or writes the owner, so two views
        /// of one event always agree.
        /// </summary>
        private readonly PSetIntegrationEvent m_owner;

        internal IntegrationEventInfo(PSetIntegrationEvent owner)
        {
            m_owner = owner;
        }

        public IntegrationEventType Event
        {
            get { return m_owner.Event; }
            // The owner's setter does nothing when the event is unchanged. Otherwise it also
            // replaces the value with the new event's default.
            set { m_owner.Event = value; }
        }

        public object EventValue
        {
            get { return m_owner.Value; }
            // The owner formats whatever is given into text. The getter parses that text back
            // using EventValueType.
            set { m_owner.Value = value; }
        }

        public Type EventValueType
        {
            // Recomputed on every read from the current event, so it follows any change of Event.
            get { return ValueTypeOf(Event); }
        }

        public object[] SupportedValuesForEvent
        {
            get
            {
                // Returns a new array on each call. Numeric events and events without a value get
                // null, because numbers are described by a range rather than a list.
                Type type = EventValueType;
                if (type == typeof(ShoulderModeType))
                {
                    return new object[] { ShoulderModeType.Off, ShoulderModeType.On, ShoulderModeType.Indicated };
                }
                if (type == typeof(TangentSkimModeType))
                {
                    // Of the ten tangent skim values, only these three are offered as event
                    // choices.
                    return new object[] { TangentSkimModeType.Off, TangentSkimModeType.On, TangentSkimModeType.Very };
                }
                if (type == typeof(bool))
                {
                    return new object[] { true, false };
                }
                return null;
            }
        }

        /// <summary>
        /// The values the event takes, as text: numbers are 0 or more (widths in minutes), the
        /// other events one of their choices.
        /// </summary>
        public string LimitString(bool includeUnits)
        {
            // For example, an InitialWidth event with units gives ">= 0 min", while InitialSlope
            // gives ">= 0" either way. A Shoulders event lists its three modes, a bool event gives
            // "True, False", and an event with no value type gives an empty string.
            Type type = EventValueType;
            if (type == typeof(double))
            {
                string text = ">= 0";
                if (includeUnits && Event == IntegrationEventType.InitialWidth)
                {
                    text += " min";
                }
                return text;
            }
            object[] choices = SupportedValuesForEvent;
            if (choices == null)
            {
                return string.Empty;
            }
            List<string> names = new List<string>();
            foreach (object choice in choices)
            {
                // For enums, Convert.ToString uses the enum's own name. When several names share a
                // value, the name shown is whichever one Enum.ToString returns.
                names.Add(Convert.ToString(choice, System.Globalization.CultureInfo.CurrentCulture));
            }
            return string.Join(", ", names.ToArray());
        }

        /// <summary>The type of an event's value.</summary>
        public static Type ValueTypeOf(IntegrationEventType eventType)
        {
            // Aliases land in the same case as the event they share a value with; for example,
            // AreaReject and InitialHeightReject are numeric. Every event not listed here, such as
            // Valley, Begin or Negative, falls to the bool default.
            switch (eventType)
            {
                case IntegrationEventType.InitialSlope:
                case IntegrationEventType.InitialWidth:
                case IntegrationEventType.MinimumArea:
                case IntegrationEventType.MinimumHeight:
                case IntegrationEventType.ForceDropToBaseline:
                    return typeof(double);
                case IntegrationEventType.Shoulders:
                    return typeof(ShoulderModeType);
                case IntegrationEventType.TangentSkimMode:
                    return typeof(TangentSkimModeType);
                case IntegrationEventType.ResetBaseline:
                case IntegrationEventType.End:
                case IntegrationEventType.TangentSkim:
                case IntegrationEventType.Area_Percent:
                case IntegrationEventType.SetBaselineNow:
                case IntegrationEventType.SetBaselineNextValley:
                case IntegrationEventType.Undefined:
                    return null;
                default:
                    return typeof(bool);
            }
        }

        /// <summary>The value an event starts with.</summary>
        public static object DefaultValueOf(IntegrationEventType eventType)
        {
            // Follows ValueTypeOf: numeric events start at 0.0, on/off events start at true, the
            // two mode events start at Off, and events with no value get null.
            Type type = ValueTypeOf(eventType);
            if (type == typeof(double))
            {
                return 0.0;
            }
            if (type == typeof(bool))
            {
                return true;
            }
            if (type == typeof(ShoulderModeType))
            {
                return ShoulderModeType.Off;
            }
            if (type == typeof(TangentSkimModeType))
            {
                return TangentSkimModeType.Off;
            }
            return null;
        }
    }

    /// <summary>An integration event at a time (time 0 for initial events).</summary>
    [Serializable]
    public class PSetIntegrationEvent : DataParameterSet, IPSetIntegrationEvent
    {
        /// <summary>
        /// These keys link the Put calls in the constructor to each Get and Set. A key must match
        /// between the two, or lookups fail.
        /// </summary>
        public static readonly string KeyTime = "Time";
        public static readonly string KeyEvent = "Event";
        public static readonly string KeyValue = "Value";

        /// <summary>
        /// Kept out of serialization, so a deserialized row has null choices until they are
        /// assigned again.
        /// </summary>
        [NonSerialized]
        private IntegrationEventType[] m_choices;

        /// <summary>
        /// An Undefined event at time 0 has a null default value, which is stored as empty text.
        /// </summary>
        public PSetIntegrationEvent()
            : this(IntegrationEventType.Undefined, 0.0)
        {
        }

        public PSetIntegrationEvent(IntegrationEventType eventType, double time)
            : this(eventType, time, IntegrationEventInfo.DefaultValueOf(eventType))
        {
        }

        public PSetIntegrationEvent(IntegrationEventType eventType, double time, object value)
        {
            Put(KeyTime, Number(time, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Time");
            Put(KeyEvent, new EnumParameter<IntegrationEventType>(eventType), "Event");
            // The value is kept as text so that one parameter can hold a double, a bool or an
            // enum. Format turns the value into invariant text.
            Put(KeyValue, new StringParameter(Format(value)), "Value");
        }

        public PSetIntegrationEvent(PSetIntegrationEvent source)
            : base(source)
        {
            // The base constructor copies the parameters. The choices array is shared by
            // reference, not copied.
            m_choices = source.m_choices;
        }

        /// <summary>
        /// Called by the base cloning so that a clone keeps this concrete type.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetIntegrationEvent(this);
        }

        public double Time
        {
            get { return Get<double>(KeyTime); }
            set { Set(KeyTime, value); }
        }

        internal IntegrationEventType Event
        {
            get { return Get<IntegrationEventType>(KeyEvent); }
            set
            {
                // Comparing first keeps the current value when the same event is set again.
                if (Event != value)
                {
                    Set(KeyEvent, value);
                    // Must follow the event change, because Value parses its text by the current
                    // event's type. For example, changing a Shoulders row holding "On" to
                    // InitialSlope stores "0", which then reads as 0.0.
                    Set(KeyValue, Format(IntegrationEventInfo.DefaultValueOf(value)));
                }
            }
        }

        /// <summary>The value (stored as invariant text, read back as the event's value type).</summary>
        internal object Value
        {
            get
            {
                // Events with no value type, and empty text, give the event's default, which is
                // null for value-less events.
                string text = Get<string>(KeyValue);
                Type type = IntegrationEventInfo.ValueTypeOf(Event);
                if (type == null || string.IsNullOrEmpty(text))
                {
                    return IntegrationEventInfo.DefaultValueOf(Event);
                }
                if (type == typeof(double))
                {
                    // Parsing with the invariant culture matches Format, so a stored "0.02" reads
                    // back the same under any current culture.
                    return double.Parse(text, CultureInfo.InvariantCulture);
                }
                if (type == typeof(bool))
                {
                    // bool.Parse accepts "True" or "False" in any letter case. Text that matches
                    // neither throws FormatException.
                    return bool.Parse(text);
                }
                // Enum.Parse accepts a member name, or a number in text. Any other text throws
                // ArgumentException.
                return Enum.Parse(type, text);
            }
            // Formats whatever it is given without checking it against the event's value type.
            set { Set(KeyValue, Format(value)); }
        }

        private static string Format(object value)
        {
            // Null becomes empty text, which the getter turns back into the event's default.
            if (value == null)
            {
                return string.Empty;
            }
            IFormattable formattable = value as IFormattable;
            // Doubles use "R" so the text parses back to the same number, for example 0.02 becomes
            // "0.02". Enums are excluded because "R" is not an enum format string and would throw.
            // Bools are not IFormattable and so give "True" or "False".
            return formattable != null && !(value is Enum) ? formattable.ToString("R", CultureInfo.InvariantCulture) : value.ToString();
        }

        public IIntegrationEventInfo IntegrationEvent
        {
            // The view is cheap and stateless, so a new one is made on every read.
            get { return new IntegrationEventInfo(this); }
        }

        /// <summary>The events this row may be set to.</summary>
        public IntegrationEventType[] EventValueChoices
        {
            // Assigned by AddNewTimedEvent with the settings' supported timed events. Null when
            // never assigned.
            get { return m_choices; }
            set { m_choices = value; }
        }
    }
    #endregion

    #region Peak filters and ranges
    /// <summary>Which found peaks are kept.</summary>
    public interface IPSetPeakFilter : IParameterSet
    {
        /// <summary>The filters that are on (flags).</summary>
        PeakFilterType PeakFilter { get; set; }

        /// <summary>
        /// True when any bit of the given mask is set in PeakFilter. For a combined mask, one
        /// matching bit is enough.
        /// </summary>
        bool FilterTypeIsEnabled(PeakFilterType filterType);

        double PeakHeightAbsThreshold { get; set; }

        double PeakHeightPctThreshold { get; set; }

        double PeakAreaAbsThreshold { get; set; }

        double PeakAreaPctThreshold { get; set; }

        long MaximumPeakCount { get; set; }

        /// <summary>The largest peaks are counted by height (else by area).</summary>
        bool FilterOnHeight { get; set; }

        bool AllowHeightFilters { get; set; }

        bool AllowAreaFilters { get; set; }

        bool PerformFragmentAnnotation { get; set; }

        bool PerformFormulaAnnotationForNonFragments { get; set; }

        bool UsedForFragmentFormulaAnnotation { get; set; }

        /// <summary>
        /// Hides the base Clone so callers get the peak filter interface without casting.
        /// </summary>
        new IPSetPeakFilter Clone();
    }

    /// <summary>Which found peaks of mass spectra are kept.</summary>
    public interface IPSetMSPeakFilter : IPSetPeakFilter
    {
    }

    /// <summary>The common part of the peak filters.</summary>
    [Serializable]
    public abstract class PSetPeakFilterBase : DataParameterSet, IPSetPeakFilter
    {
        public static readonly string KeyPeakFilter = "PeakFilter";
        public static readonly string KeyPeakHeightAbsThreshold = "PeakHeightAbsThreshold";
        public static readonly string KeyPeakHeightPctThreshold = "PeakHeightPctThreshold";
        public static readonly string KeyPeakAreaAbsThreshold = "PeakAreaAbsThreshold";
        public static readonly string KeyPeakAreaPctThreshold = "PeakAreaPctThreshold";
        public static readonly string KeyMaximumPeakCount = "MaximumPeakCount";
        public static readonly string KeyfilterOnHeight = "FilterOnHeight";
        public static readonly string KeyPerformFragmentAnnotation = "PerformFragmentAnnotation";
        /// <summary>
        /// The stored key says NonFrags while the property says NonFragments. Code reading by key
        /// must use the key string.
        /// </summary>
        public static readonly string KeyPerformFormulaAnnotationForNonFrags = "PerformFormulaAnnotationForNonFrags";

        /// <summary>
        /// These three are plain fields, not parameters. Only the copy constructor below carries
        /// them into a clone.
        /// </summary>
        private bool m_allowHeight = true;
        private bool m_allowArea = true;
        private bool m_usedForFragmentFormulaAnnotation;

        /// <summary>
        /// Subclasses pass in their own filter flags, height thresholds and peak count. Both area
        /// thresholds start at 0, ranking by height starts on, and both annotations start off.
        /// </summary>
        protected PSetPeakFilterBase(PeakFilterType filters, double heightAbs, double heightPct, long maxCount)
        {
            Put(KeyPeakFilter, new EnumParameter<PeakFilterType>(filters), "Peak filters");
            Put(KeyPeakHeightAbsThreshold, Number(heightAbs, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Absolute height (counts)");
            Put(KeyPeakHeightPctThreshold, Number(heightPct, DataValueType.Percent, DataUnit.Percent, 2, 0, 100), "Relative height (% of largest)");
            Put(KeyPeakAreaAbsThreshold, Number(0.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Absolute area (counts)");
            Put(KeyPeakAreaPctThreshold, Number(0.0, DataValueType.Percent, DataUnit.Percent, 2, 0, 100), "Relative area (% of largest)");
            Put(KeyMaximumPeakCount, Whole(maxCount, 1, 100000), "Maximum number of peaks");
            Put(KeyfilterOnHeight, new BoolParameter(true), "Largest peaks by height");
            Put(KeyPerformFragmentAnnotation, new BoolParameter(false), "Annotate fragments");
            Put(KeyPerformFormulaAnnotationForNonFrags, new BoolParameter(false), "Annotate formulas of other peaks");
        }

        protected PSetPeakFilterBase(PSetPeakFilterBase source)
            : base(source)
        {
            // Without these copies, a clone would fall back to the field initializers (true, true
            // and false). DisplayThreshold is not copied here, so a clone starts it at 0.
            m_allowHeight = source.m_allowHeight;
            m_allowArea = source.m_allowArea;
            m_usedForFragmentFormulaAnnotation = source.m_usedForFragmentFormulaAnnotation;
        }

        public new IPSetPeakFilter Clone()
        {
            // MakeClone is the subclass override, so the result has the subclass type and can be
            // cast to the interface.
            return (IPSetPeakFilter)MakeClone();
        }

        public PeakFilterType PeakFilter
        {
            get { return Get<PeakFilterType>(KeyPeakFilter); }
            set { Set(KeyPeakFilter, value); }
        }

        public bool FilterTypeIsEnabled(PeakFilterType filterType)
        {
            // For example, with PeakFilter = RelativeHeight | MaximumPeakCount, testing
            // MaximumPeakCount is true and testing AbsoluteHeight is false.
            return (PeakFilter & filterType) != 0;
        }

        public double PeakHeightAbsThreshold
        {
            get { return Get<double>(KeyPeakHeightAbsThreshold); }
            set { Set(KeyPeakHeightAbsThreshold, value); }
        }

        public double PeakHeightPctThreshold
        {
            get { return Get<double>(KeyPeakHeightPctThreshold); }
            set { Set(KeyPeakHeightPctThreshold, value); }
        }

        public double PeakAreaAbsThreshold
        {
            get { return Get<double>(KeyPeakAreaAbsThreshold); }
            set { Set(KeyPeakAreaAbsThreshold, value); }
        }

        public double PeakAreaPctThreshold
        {
            get { return Get<double>(KeyPeakAreaPctThreshold); }
            set { Set(KeyPeakAreaPctThreshold, value); }
        }

        public long MaximumPeakCount
        {
            get { return Get<long>(KeyMaximumPeakCount); }
            set { Set(KeyMaximumPeakCount, value); }
        }

        public bool FilterOnHeight
        {
            get { return Get<bool>(KeyfilterOnHeight); }
            set { Set(KeyfilterOnHeight, value); }
        }

        /// <summary>True when the panel offers the height filters.</summary>
        public bool AllowHeightFilters
        {
            // A panel flag only. Nothing in this class reads it when filtering.
            get { return m_allowHeight; }
            set { m_allowHeight = value; }
        }

        /// <summary>True when the panel offers the area filters.</summary>
        public bool AllowAreaFilters
        {
            get { return m_allowArea; }
            set { m_allowArea = value; }
        }

        public bool PerformFragmentAnnotation
        {
            get { return Get<bool>(KeyPerformFragmentAnnotation); }
            set { Set(KeyPerformFragmentAnnotation, value); }
        }

        public bool PerformFormulaAnnotationForNonFragments
        {
            get { return Get<bool>(KeyPerformFormulaAnnotationForNonFrags); }
            set { Set(KeyPerformFormulaAnnotationForNonFrags, value); }
        }

        /// <summary>
        /// A plain field like the allow flags, so it is copied only by the copy constructor.
        /// </summary>
        public bool UsedForFragmentFormulaAnnotation
        {
            get { return m_usedForFragmentFormulaAnnotation; }
            set { m_usedForFragmentFormulaAnnotation = value; }
        }

        /// <summary>Threshold a peak list shows (percent of the largest peak).</summary>
        public double DisplayThreshold { get; set; }
    }

    /// <summary>Which found chromatogram peaks are kept.</summary>
    [Serializable]
    public class PSetChromPeakFilter : PSetPeakFilterBase
    {
        public static readonly string KeySignalToNoiseThreshold = "SignalToNoiseThreshold";

        /// <summary>
        /// Chromatogram defaults: relative height and peak-count filters on, 1000 counts absolute
        /// height, 5 % relative height, and at most 10 peaks.
        /// </summary>
        public PSetChromPeakFilter()
            : base(PeakFilterType.RelativeHeight | PeakFilterType.MaximumPeakCount, 1000.0, 5.0, 10)
        {
            // Signal-to-noise threshold, default 3. It is a parameter, so the base copy
            // constructor copies it.
            Put(KeySignalToNoiseThreshold, Number(3.0, DataValueType.Double, DataUnit.Dimensionless, 1, 0, LimitType.Inclusive), "Signal to noise");
        }

        public PSetChromPeakFilter(PSetChromPeakFilter source)
            : base(source)
        {
            // InterimSumObjectCount is an auto-property outside the parameters, so it has to be
            // copied by hand.
            InterimSumObjectCount = source.InterimSumObjectCount;
        }

        protected override IParameter MakeClone()
        {
            return new PSetChromPeakFilter(this);
        }

        /// <summary>
        /// Typed Clone that hides the base one. It goes through MakeClone, so the copy constructor
        /// runs.
        /// </summary>
        public new PSetChromPeakFilter Clone()
        {
            return (PSetChromPeakFilter)MakeClone();
        }

        public double SignalToNoiseThreshold
        {
            get { return Get<double>(KeySignalToNoiseThreshold); }
            set { Set(KeySignalToNoiseThreshold, value); }
        }

        /// <summary>Number of peaks summed into interim objects (compounds by integration).</summary>
        public int InterimSumObjectCount { get; set; }
    }

    /// <summary>Which found mass spectrum peaks are kept.</summary>
    [Serializable]
    public class PSetMSPeakFilter : PSetPeakFilterBase, IPSetMsPeakFilter
    {
        public static readonly string KeyEnableAdvancedFilters = "EnableAdvancedFilters";
        public static readonly string KeyEnableHtCorrections = "EnableHtCorrections";

        /// <summary>
        /// Mass spectrum defaults: absolute height and peak-count filters on, 100 counts height,
        /// 0.1 % relative height, and at most 1000 peaks.
        /// </summary>
        public PSetMSPeakFilter()
            : base(PeakFilterType.AbsoluteHeight | PeakFilterType.MaximumPeakCount, 100.0, 0.1, 1000)
        {
            // Both switches are parameters and start off. Because they are parameters, the base
            // copy constructor copies them.
            Put(KeyEnableAdvancedFilters, new BoolParameter(false), "Advanced filters");
            Put(KeyEnableHtCorrections, new BoolParameter(false), "Height corrections");
        }

        public bool EnableAdvancedFilters
        {
            get { return Get<bool>(KeyEnableAdvancedFilters); }
            set { Set(KeyEnableAdvancedFilters, value); }
        }

        public bool EnableHtCorrections
        {
            get { return Get<bool>(KeyEnableHtCorrections); }
            set { Set(KeyEnableHtCorrections, value); }
        }

        /// <summary>
        /// There are no fields here beyond the parameters, so the base copy is enough.
        /// </summary>
        public PSetMSPeakFilter(PSetMSPeakFilter source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMSPeakFilter(this);
        }

        public new PSetMSPeakFilter Clone()
        {
            return (PSetMSPeakFilter)MakeClone();
        }
    }

    /// <summary>Ranges a processing step is restricted to.</summary>
    public interface IPSetRangeCollection : IParameterSet
    {
        bool UseRanges { get; set; }

        /// <summary>
        /// The restricting step reads these only when UseRanges is true.
        /// </summary>
        RangeCollection Ranges { get; set; }

        new IPSetRangeCollection Clone();
    }

    /// <summary>Retention time ranges a processing step is restricted to.</summary>
    [Serializable]
    public class PSetTimeRangeCollection : DataParameterSet, IPSetRangeCollection
    {
        public static readonly string KeyUseRanges = "UseRanges";
        public static readonly string KeyRanges = "Ranges";

        public PSetTimeRangeCollection()
        {
            // Ranges start unused and empty.
            Put(KeyUseRanges, new BoolParameter(false), "Use time ranges");
            Put(KeyRanges, Ranges(DataValueType.RetentionTime, DataUnit.Minutes, 3), "Time ranges");
        }

        public PSetTimeRangeCollection(PSetTimeRangeCollection source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetTimeRangeCollection(this);
        }

        public new IPSetRangeCollection Clone()
        {
            return (IPSetRangeCollection)MakeClone();
        }

        public bool UseRanges
        {
            get { return Get<bool>(KeyUseRanges); }
            set { Set(KeyUseRanges, value); }
        }

        public RangeCollection Ranges
        {
            get { return Get<RangeCollection>(KeyRanges); }
            // Null is replaced by an empty collection, so the getter does not return null after a
            // set. This also lets Validate read Count safely.
            set { Set(KeyRanges, value ?? EmptyRanges(DataValueType.RetentionTime, DataUnit.Minutes, 3)); }
        }

        public override bool Validate()
        {
            // The base checks run first. The range rule can only turn a valid result into an
            // invalid one.
            bool valid = base.Validate();
            // For example, UseRanges true with no ranges makes the set invalid with a message.
            // UseRanges false with no ranges stays valid.
            if (UseRanges && Ranges.Count == 0)
            {
                valid = false;
                ValidationMessage = "Give a time range.";
            }
            // The result is stored as well as returned, so IsValid reflects the last Validate
            // call.
            IsValid = valid;
            return valid;
        }
    }
    #endregion

    #region Integrator settings
    /// <summary>The settings of an integrator.</summary>
    public interface IPSetPeakFind : IParameterSet
    {
    }

    /// <summary>Settings of the ChemStation integrator.</summary>
    public interface IPSetChemStationIntegratorSettings : IPSetPeakFind
    {
        double PeakToValleyRatio { get; set; }

        double FrontSkimHeightRatio { get; set; }

        double TailSkimHeightRatio { get; set; }

        double SkimValleyRatio { get; set; }

        /// <summary>
        /// BaselineCorrectionType aliases mean that, for example, Individual and
        /// BaselinePeakBaseline set the same value.
        /// </summary>
        BaselineCorrectionType BaselineCorrection { get; set; }

        TangentSkimModeType TangentSkimMode { get; set; }

        /// <summary>Initial events: slope, peak width, area reject, height reject, shoulders.</summary>
        ICoreList<T> GetInitialEventsTable<T>() where T : class;

        /// <summary>Timed events in time order.</summary>
        ICoreList<T> GetTimedEventsTable<T>() where T : class;
    }

    /// <summary>Settings of the ChemStation integrator.</summary>
    [Serializable]
    public class PSetChemStationIntegratorSettings : DataParameterSet, IPSetChemStationIntegratorSettings
    {
        public static readonly string KeyPeakToValleyRatio = "PeakToValleyRatio";
        public static readonly string KeyFrontSkimHeightRatio = "FrontSkimHeightRatio";
        public static readonly string KeyTailSkimHeightRatio = "TailSkimHeightRatio";
        public static readonly string KeySkimValleyRatio = "SkimValleyRatio";
        public static readonly string KeyBaselineCorrection = "BaselineCorrection";
        public static readonly string KeyTangentSkimMode = "TangentSkimMode";
        public static readonly string KeyInitialEventsTable = "InitialEventsTable";
        public static readonly string KeyTimedEventsTable = "TimedEventsTable";

        /// <summary>
        /// Events a timed row may use. InitialWidth is not among them, so peak width is only an
        /// initial event. The static array is shared by all instances and is handed out only as a
        /// copy.
        /// </summary>
        private static readonly IntegrationEventType[] s_timedEvents = new IntegrationEventType[] {
            IntegrationEventType.InitialSlope, IntegrationEventType.MinimumArea, IntegrationEventType.MinimumHeight,
            IntegrationEventType.Shoulders, IntegrationEventType.Begin, IntegrationEventType.End, IntegrationEventType.ResetBaseline,
            IntegrationEventType.Valley, IntegrationEventType.BaselineHold, IntegrationEventType.Negative,
            IntegrationEventType.TangentSkimMode };

        public PSetChemStationIntegratorSettings()
        {
            // Peak-to-valley ratio 500, front and tail skim height ratios 12, and skim valley
            // ratio 20 are the starting ratios.
            Put(KeyPeakToValleyRatio, Number(500.0, DataValueType.Double, DataUnit.Dimensionless, 1, 0, LimitType.Inclusive), "Peak to valley ratio");
            Put(KeyFrontSkimHeightRatio, Number(12.0, DataValueType.Double, DataUnit.Dimensionless, 1, 0, LimitType.Inclusive), "Front skim height ratio");
            Put(KeyTailSkimHeightRatio, Number(12.0, DataValueType.Double, DataUnit.Dimensionless, 1, 0, LimitType.Inclusive), "Tail skim height ratio");
            Put(KeySkimValleyRatio, Number(20.0, DataValueType.Double, DataUnit.Dimensionless, 1, 0, LimitType.Inclusive), "Skim valley ratio");
            Put(KeyBaselineCorrection, new EnumParameter<BaselineCorrectionType>(BaselineCorrectionType.Individual), "Baseline correction");
            Put(KeyTangentSkimMode, new EnumParameter<TangentSkimModeType>(TangentSkimModeType.Off), "Tangent skim mode");
            // Five initial rows, all at time 0, in a fixed order: slope 0, peak width 0.02, area
            // reject 0, height reject 0, shoulders Off. Each value is passed explicitly,
            // overriding the event's default.
            CoreList<PSetIntegrationEvent> initial = new CoreList<PSetIntegrationEvent>();
            initial.Add(new PSetIntegrationEvent(IntegrationEventType.InitialSlope, 0.0, 0.0));
            initial.Add(new PSetIntegrationEvent(IntegrationEventType.InitialWidth, 0.0, 0.02));
            initial.Add(new PSetIntegrationEvent(IntegrationEventType.MinimumArea, 0.0, 0.0));
            initial.Add(new PSetIntegrationEvent(IntegrationEventType.MinimumHeight, 0.0, 0.0));
            initial.Add(new PSetIntegrationEvent(IntegrationEventType.Shoulders, 0.0, ShoulderModeType.Off));
            Put(KeyInitialEventsTable, new CollectionParameter<PSetIntegrationEvent>(initial, initial), "Initial events");
            // The timed table starts empty. Rows enter through AddNewTimedEvent.
            Put(KeyTimedEventsTable, new CollectionParameter<PSetIntegrationEvent>(), "Timed events");
        }

        /// <summary>
        /// The base copy carries both event tables along with the other parameters.
        /// </summary>
        public PSetChemStationIntegratorSettings(PSetChemStationIntegratorSettings source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetChemStationIntegratorSettings(this);
        }

        public double PeakToValleyRatio
        {
            get { return Get<double>(KeyPeakToValleyRatio); }
            set { Set(KeyPeakToValleyRatio, value); }
        }

        public double FrontSkimHeightRatio
        {
            get { return Get<double>(KeyFrontSkimHeightRatio); }
            set { Set(KeyFrontSkimHeightRatio, value); }
        }

        public double TailSkimHeightRatio
        {
            get { return Get<double>(KeyTailSkimHeightRatio); }
            set { Set(KeyTailSkimHeightRatio, value); }
        }

        public double SkimValleyRatio
        {
            get { return Get<double>(KeySkimValleyRatio); }
            set { Set(KeySkimValleyRatio, value); }
        }

        public BaselineCorrectionType BaselineCorrection
        {
            get { return Get<BaselineCorrectionType>(KeyBaselineCorrection); }
            set { Set(KeyBaselineCorrection, value); }
        }

        public TangentSkimModeType TangentSkimMode
        {
            get { return Get<TangentSkimModeType>(KeyTangentSkimMode); }
            set { Set(KeyTangentSkimMode, value); }
        }

        public ICoreList<T> GetInitialEventsTable<T>() where T : class
        {
            // The double cast compiles for any T. At run time it succeeds only when the stored
            // list implements ICoreList<T>, as it does for T = PSetIntegrationEvent, and otherwise
            // throws InvalidCastException.
            return (ICoreList<T>)(object)Get<ICoreList<PSetIntegrationEvent>>(KeyInitialEventsTable);
        }

        public ICoreList<T> GetTimedEventsTable<T>() where T : class
        {
            return (ICoreList<T>)(object)Get<ICoreList<PSetIntegrationEvent>>(KeyTimedEventsTable);
        }

        /// <summary>The events the timed events table offers.</summary>
        public IntegrationEventType[] SupportedTimedEvents
        {
            // Returns a copy, so changing the returned array cannot alter the shared list.
            get { return (IntegrationEventType[])s_timedEvents.Clone(); }
        }

        /// <summary>Adds a timed event, keeping the table in time order.</summary>
        public void AddNewTimedEvent(IPSetIntegrationEvent timedEvent)
        {
            PSetIntegrationEvent item = timedEvent as PSetIntegrationEvent;
            // Only the concrete class can be stored in the table. Any other implementation of the
            // interface is rejected here.
            if (item == null)
            {
                throw new ArgumentException("A PSetIntegrationEvent is expected.", "timedEvent");
            }
            // The new row is limited to the events supported for timed rows.
            item.EventValueChoices = SupportedTimedEvents;
            ICoreList<PSetIntegrationEvent> table = Get<ICoreList<PSetIntegrationEvent>>(KeyTimedEventsTable);
            // Walks back from the end past every row with a later time. Equal times therefore keep
            // insertion order. For example, inserting 2.0 into 1.0, 2.0, 3.0 stops at index 2 and
            // gives 1.0, 2.0, new 2.0, 3.0. The result stays sorted only if the table already was.
            int index = table.Count;
            while (index > 0 && table[index - 1].Time > item.Time)
            {
                index--;
            }
            table.Insert(index, item);
            // The list is changed in place rather than through Set, so the change notice is raised
            // here.
            RaiseValueChangeEvent();
        }
    }

    /// <summary>System suitability calculations of integrated peaks.</summary>
    public interface IPSetSystemSuitability : IParameterSet
    {
        bool EnableSuitabilityCalculation { get; set; }
    }

    /// <summary>System suitability calculations of integrated peaks.</summary>
    [Serializable]
    public class PSetSystemSuitability : DataParameterSet, IPSetSystemSuitability
    {
        public static readonly string KeyEnableSuitabilityCalculation = "EnableSuitabilityCalculation";
        public static readonly string KeyColumnLength = "ColumnLength";
        public static readonly string KeyColumnVoidTime = "ColumnVoidTime";
        public static readonly string KeyPharmacopoeiaType = "PharmacopoeiaType";

        public PSetSystemSuitability()
        {
            // Suitability calculation starts off. Column length starts at 100 mm and void time at
            // 0.5 min.
            Put(KeyEnableSuitabilityCalculation, new BoolParameter(false), "Calculate system suitability");
            Put(KeyColumnLength, Number(100.0, DataValueType.Double, DataUnit.Millimeters, 1, 0, LimitType.Exclusive), "Column length");
            Put(KeyColumnVoidTime, Number(0.5, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Column void time");
            // USP is the default pharmacopoeia.
            Put(KeyPharmacopoeiaType, new EnumParameter<Pharmacopoeia>(Pharmacopoeia.USP), "Pharmacopoeia");
        }

        public PSetSystemSuitability(PSetSystemSuitability source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetSystemSuitability(this);
        }

        public bool EnableSuitabilityCalculation
        {
            get { return Get<bool>(KeyEnableSuitabilityCalculation); }
            set { Set(KeyEnableSuitabilityCalculation, value); }
        }

        public double ColumnLength
        {
            get { return Get<double>(KeyColumnLength); }
            set { Set(KeyColumnLength, value); }
        }

        public double ColumnVoidTime
        {
            get { return Get<double>(KeyColumnVoidTime); }
            set { Set(KeyColumnVoidTime, value); }
        }

        /// <summary>The pharmacopoeia whose formulas (plates, resolution, tailing) apply.</summary>
        public Pharmacopoeia PharmacopoeiaType
        {
            get { return Get<Pharmacopoeia>(KeyPharmacopoeiaType); }
            set { Set(KeyPharmacopoeiaType, value); }
        }

        public DataUnit ColumnLengthUnit
        {
            // Fixed, and matches the unit the column length parameter is created with.
            get { return DataUnit.Millimeters; }
        }
    }

    /// <summary>Which integrator integrates a kind of chromatogram.</summary>
    public interface IPSetIntegratorSelection : IParameterSet
    {
        IntegratorAlgorithm IntegratorAlgorithm { get; set; }

        bool UseRTEIntegrator { get; set; }
    }

    /// <summary>Which integrator integrates a kind of chromatogram.</summary>
    [Serializable]
    public class PSetIntegratorSelection : DataParameterSet, IPSetIntegratorSelection
    {
        public static readonly string KeyIntegratorAlgorithm = "IntegratorAlgorithm";

        public PSetIntegratorSelection()
        {
            // The stored default is the algorithm whose value is 3.
            EnumParameter<IntegratorAlgorithm> algorithm = new EnumParameter<IntegratorAlgorithm>(IntegratorAlgorithm.ChemStation);
            // Only these five algorithms are offered as choices, although the enum lists many
            // more.
            algorithm.ValueChoices = new IntegratorAlgorithm[] { IntegratorAlgorithm.ChemStation, IntegratorAlgorithm.RTE,
                IntegratorAlgorithm.Agile, IntegratorAlgorithm.Agile2, IntegratorAlgorithm.Layered };
            Put(KeyIntegratorAlgorithm, algorithm, "Integrator");
        }

        public PSetIntegratorSelection(PSetIntegratorSelection source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetIntegratorSelection(this);
        }

        public IntegratorAlgorithm IntegratorAlgorithm
        {
            get { return Get<IntegratorAlgorithm>(KeyIntegratorAlgorithm); }
            set { Set(KeyIntegratorAlgorithm, value); }
        }

        /// <summary>True selects the RTE integrator (the older switch of this set).</summary>
        public bool UseRTEIntegrator
        {
            // Derived from IntegratorAlgorithm with no storage of its own, so the two properties
            // cannot disagree.
            get { return IntegratorAlgorithm == IntegratorAlgorithm.RTE; }
            set
            {
                // Setting true always selects RTE. Setting false changes things only when RTE is
                // the current choice, and then restores the constructor's default algorithm. For
                // example, false while Agile is selected keeps Agile.
                if (value)
                {
                    IntegratorAlgorithm = IntegratorAlgorithm.RTE;
                }
                else if (IntegratorAlgorithm == IntegratorAlgorithm.RTE)
                {
                    IntegratorAlgorithm = IntegratorAlgorithm.ChemStation;
                }
            }
        }
    }
    #endregion
}
