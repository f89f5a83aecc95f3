/*
 * Declares the settings of three chromatogram integrators (the layered Genie one, the Agile one
 * and the MS/MS one) and a light-weight chromatogram definition. Each settings class is a
 * parameter set: its constructor registers every setting under a string key, and its properties
 * read and write under that same key. Cloning goes through MakeClone, which calls the copying
 * constructor, so a clone keeps its exact runtime type. The Genie set also keeps a list of timed
 * events outside its keyed parameters, and its copying constructor deep-copies that list by hand.
 * CorePSet turns the light-weight definition into a full one by copying its settings and attaching
 * file information.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Events of the layered (Genie) integrator.</summary>
    public enum GenieTimedEventCode
    {
        /// <summary>
        /// Only NoEvent has a fixed number, and the other members count up from it (PeakWidth is 1,
        /// BaselineEndAreaReverse is 17). Inserting or reordering members therefore changes the
        /// integer of every later code wherever codes are kept as numbers.
        /// </summary>
        NoEvent = 0,
        PeakWidth,
        AreaReject,
        ShoulderDetectionOn,
        ShoulderDetectionOff,
        BaselineSetAndHold,
        BaselineSetAndRelease,
        BaselineSetPeakMinimum,
        BaselineStartAndHold,
        BaselineStartAndRelease,
        BaselineStartPeakStart,
        BaselineStartAreaForward,
        BaselineStartAreaReverse,
        BaselineEndAndHold,
        BaselineEndAndRelease,
        BaselineEndPeakEnd,
        BaselineEndAreaForward,
        BaselineEndAreaReverse,
    }

    /// <summary>Versions of the Agile integrator.</summary>
    public enum AgileIntegratorVersion
    {
        /// <summary>
        /// Several names share a value: AgileVersionChrom and aiv1x equal CoreAgileIntegrator (0),
        /// and AgileIntegrator2 equals CoreAgileIntegrator2 (1). Enum.ToString on such a value may
        /// return any of its names, so compare values rather than names.
        /// </summary>
        CoreAgileIntegrator = 0,
        AgileVersionChrom = CoreAgileIntegrator,
        aiv1x = CoreAgileIntegrator,
        CoreAgileIntegrator2 = 1,
        AgileIntegrator2 = CoreAgileIntegrator2,
        AgileVersionTOF = 2,
        Xcalibur = 3,
    }

    /// <summary>A timed event of the layered (Genie) integrator.</summary>
    [Serializable]
    public class GenieTimedEvent
    {
        /// <summary>
        /// A bare holder of three values with no checks, so any time, code and value are accepted
        /// as given.
        /// </summary>
        public double Time { get; set; }

        public GenieTimedEventCode Code { get; set; }

        public double Value { get; set; }
    }

    /// <summary>The layered (Genie) integrator's own settings (made from the method's settings).</summary>
    public interface IPSetGenieIntegrator : IPSetPeakFind
    {
        /// <summary>Detection threshold (signal units; 0: estimated from the noise).</summary>
        double InitialThreshold { get; set; }

        /// <summary>Expected peak width (minutes).</summary>
        double InitialPeakWidth { get; set; }

        double InitialAreaReject { get; set; }

        bool InitialEnableShoulders { get; set; }

        bool UseDataScaleFactor { get; set; }

        List<GenieTimedEvent> TimedEvents { get; }
    }

    /// <summary>The layered (Genie) integrator's own settings.</summary>
    [Serializable]
    public class PSetGenieIntegrator : DataParameterSet, IPSetGenieIntegrator
    {
        /// <summary>
        /// These keys are shared by the constructor's Put calls and the property accessors below,
        /// and a property reads back only what was registered under its own key.
        /// </summary>
        public static readonly string KeyInitialThreshold = "InitialThreshold";
        public static readonly string KeyInitialPeakWidth = "InitialPeakWidth";
        public static readonly string KeyInitialAreaReject = "InitialAreaReject";
        public static readonly string KeyInitialEnableShoulders = "InitialEnableShoulders";
        public static readonly string KeyUseDataScaleFactor = "UseDataScaleFactor";

        /// <summary>
        /// The timed events are a plain field, not a keyed parameter, so only the copying
        /// constructor below copies them. The list starts empty and is never reassigned in this
        /// class.
        /// </summary>
        private List<GenieTimedEvent> m_timedEvents = new List<GenieTimedEvent>();

        public PSetGenieIntegrator()
        {
            // Each property below reads one of these five keys, so a new setting needs both a
            // registration here and a matching key and property.
            Put(KeyInitialThreshold, Number(0.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Threshold");
            Put(KeyInitialPeakWidth, Number(0.02, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Inclusive), "Peak width (min)");
            Put(KeyInitialAreaReject, Number(0.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Area reject");
            Put(KeyInitialEnableShoulders, new BoolParameter(false), "Shoulders");
            Put(KeyUseDataScaleFactor, new BoolParameter(false), "Use the data's scale factor");
        }

        public PSetGenieIntegrator(PSetGenieIntegrator source)
            : base(source)
        {
            // Deep-copies each event into a new GenieTimedEvent and keeps the list order, so
            // editing a clone's events through TimedEvents never touches the source's event
            // objects.
            foreach (GenieTimedEvent timedEvent in source.m_timedEvents)
            {
                GenieTimedEvent copy = new GenieTimedEvent();
                copy.Time = timedEvent.Time;
                copy.Code = timedEvent.Code;
                copy.Value = timedEvent.Value;
                m_timedEvents.Add(copy);
            }
        }

        /// <summary>
        /// Returns the copying constructor's result, so a clone stays a PSetGenieIntegrator with
        /// its own separate event list.
        /// </summary>
        protected override IParameter MakeClone()
        {
            return new PSetGenieIntegrator(this);
        }

        public double InitialThreshold
        {
            get { return Get<double>(KeyInitialThreshold); }
            set { Set(KeyInitialThreshold, value); }
        }

        public double InitialPeakWidth
        {
            get { return Get<double>(KeyInitialPeakWidth); }
            set { Set(KeyInitialPeakWidth, value); }
        }

        public double InitialAreaReject
        {
            get { return Get<double>(KeyInitialAreaReject); }
            set { Set(KeyInitialAreaReject, value); }
        }

        public bool InitialEnableShoulders
        {
            get { return Get<bool>(KeyInitialEnableShoulders); }
            set { Set(KeyInitialEnableShoulders, value); }
        }

        public bool UseDataScaleFactor
        {
            get { return Get<bool>(KeyUseDataScaleFactor); }
            set { Set(KeyUseDataScaleFactor, value); }
        }

        /// <summary>
        /// Returns the live list, not a copy: callers add, remove and edit events in place, and
        /// there is no setter to replace the list.
        /// </summary>
        public List<GenieTimedEvent> TimedEvents
        {
            get { return m_timedEvents; }
        }
    }

    /// <summary>Settings of the Agile integrator.</summary>
    public interface IPSetCoreAgile : IPSetPeakFind
    {
        /// <summary>Points the chromatogram was smoothed over (0: not smoothed).</summary>
        long SmoothFunctionWidth { get; set; }

        /// <summary>Start times (minutes) of the acquisition's time segments (peaks do not cross their boundaries).</summary>
        ICoreList<double> TimeSegments { get; set; }

        /// <summary>Relative threshold of peak detection (percent of the largest peak).</summary>
        double PeakThreshold { get; set; }
    }

    /// <summary>Settings of the Agile integrator.</summary>
    [Serializable]
    public class PSetCoreAgile : DataParameterSet, IPSetCoreAgile
    {
        public static readonly string KeySmoothFunctionWidth = "SmoothFunctionWidth";
        public static readonly string KeyTimeSegments = "TimeSegments";
        public static readonly string KeyPeakThreshold = "PeakThreshold";

        public PSetCoreAgile()
        {
            // Two separate empty CoreList instances are passed for the time segments, so the
            // parameter's two lists never start out as the same object.
            Put(KeySmoothFunctionWidth, Whole(0, 0, 999), "Smoothing width (points)");
            Put(KeyTimeSegments, new DoubleListParameter(new CoreList<double>(), new CoreList<double>(), DataValueType.RetentionTime, DataUnit.Minutes,
                DisplayPrecisionType.DecimalPlaces, 3), "Time segment starts");
            Put(KeyPeakThreshold, Number(0.1, DataValueType.Percent, DataUnit.Percent, 2, 0, 100), "Peak threshold (% of largest)");
        }

        public PSetCoreAgile(PSetCoreAgile source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetCoreAgile(this);
        }

        public long SmoothFunctionWidth
        {
            get { return Get<long>(KeySmoothFunctionWidth); }
            set { Set(KeySmoothFunctionWidth, value); }
        }

        public ICoreList<double> TimeSegments
        {
            get { return Get<ICoreList<double>>(KeyTimeSegments); }
            // A null assignment is stored as a new empty list, so after any set through this
            // property readers can iterate TimeSegments without a null check.
            set { Set(KeyTimeSegments, value ?? new CoreList<double>()); }
        }

        public double PeakThreshold
        {
            get { return Get<double>(KeyPeakThreshold); }
            set { Set(KeyPeakThreshold, value); }
        }
    }

    /// <summary>Settings of the MS/MS chromatogram integrators (flat or curved baseline).</summary>
    [Serializable]
    public class PSetMsMsIntegrator : DataParameterSet, IPSetPeakFind
    {
        /// <summary>
        /// This class has no interface of its own beyond IPSetPeakFind, so its three settings are
        /// reached through the class type or by key.
        /// </summary>
        public static readonly string KeyPeakWidth = "PeakWidth";
        public static readonly string KeyCurvedBaseline = "CurvedBaseline";
        public static readonly string KeyThreshold = "Threshold";

        public PSetMsMsIntegrator()
        {
            Put(KeyPeakWidth, Number(0.05, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Exclusive), "Peak width (min)");
            Put(KeyCurvedBaseline, new BoolParameter(false), "Curved baseline");
            Put(KeyThreshold, Number(0.0, DataValueType.Intensity, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Threshold");
        }

        public PSetMsMsIntegrator(PSetMsMsIntegrator source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMsMsIntegrator(this);
        }

        public double PeakWidth
        {
            get { return Get<double>(KeyPeakWidth); }
            set { Set(KeyPeakWidth, value); }
        }

        public bool CurvedBaseline
        {
            get { return Get<bool>(KeyCurvedBaseline); }
            set { Set(KeyCurvedBaseline, value); }
        }

        public double Threshold
        {
            get { return Get<double>(KeyThreshold); }
            set { Set(KeyThreshold, value); }
        }
    }

    /// <summary>A chromatogram definition of light-weight data (made into a full one with the file's information).</summary>
    [Serializable]
    public class PSetExtractChromLw : PSetExtractChrom
    {
        public PSetExtractChromLw()
        {
        }

        public PSetExtractChromLw(PSetExtractChromLw source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetExtractChromLw(this);
        }

        /// <summary>The full definition for the data file (its device information).</summary>
        public IPSetExtractChrom CorePSet(IBDAFileInformation fileInformation)
        {
            // Builds a new PSetExtractChrom instead of returning this object, so the result has
            // the base type. CopyFrom carries this definition's settings into it, and
            // FileInformation is set only on the new object, never on this one. Each call returns
            // a fresh object.
            PSetExtractChrom core = new PSetExtractChrom();
            core.CopyFrom(this);
            core.FileInformation = fileInformation;
            return core;
        }
    }

    /// <summary>Which peaks of mass spectra are kept, with the TOF peak finder's advanced filters.</summary>
    public interface IPSetMsPeakFilter : IPSetMSPeakFilter
    {
        bool EnableAdvancedFilters { get; set; }

        bool EnableHtCorrections { get; set; }
    }
}
