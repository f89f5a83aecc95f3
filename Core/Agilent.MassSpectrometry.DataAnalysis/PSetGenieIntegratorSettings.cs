/*
 * Holds the settings of the Genie chromatogram integrator as named entries of a ParameterSet,
 * together with a list of timed integration events. The default constructor registers the entries
 * and restricts shoulder detection to Off and On. The scalar properties read and write entries by
 * key. AddNewIntegrationEvent gives each new event an unused "EventN" usage key, appends it to the
 * live event list and raises a change event. Validate combines the base checks with a check of
 * every timed event. SupportedTimedEvents lists the event types this integrator accepts.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Settings of the Genie chromatogram integrator: initial threshold, peak width, area reject, shoulder detection and the timed events.</summary>
    public interface IPSetGenieIntegratorSettings : IParameterSet
    {
        double Threshold { get; set; }

        double PeakWidth { get; set; }

        double AreaReject { get; set; }

        ShoulderModeType ShoulderDetection { get; set; }

        bool UseDataScaleFactor { get; set; }

        ICoreList<T> GetIntegrationEvents<T>() where T : IParameter;

        void AddNewIntegrationEvent(PSetIntegrationEvent integrationEvent);

        IntegrationEventType[] SupportedTimedEvents { get; }
    }

    /// <summary>Settings of the Genie chromatogram integrator: initial threshold, peak width, area reject, shoulder detection and the timed events.</summary>
    [Serializable]
    public class PSetGenieIntegratorSettings : ParameterSet, IPSetGenieIntegratorSettings
    {
        /// <summary>
        /// The entries are stored and looked up under these keys, and KeyTimedEvents holds the
        /// event collection that GetIntegrationEvents casts back.
        /// </summary>
        public static readonly string KeyThreshold = "Threshold";
        public static readonly string KeyPeakWidth = "PeakWidth";
        public static readonly string KeyAreaReject = "AreaReject";
        public static readonly string KeyShoulderDetection = "ShoulderDetection";
        public static readonly string KeyUseDataScaleFactor = "UseDataScaleFactor";
        public static readonly string KeyTimedEvents = "TimedEvents";

        public PSetGenieIntegratorSettings()
        {
            // The threshold and area reject start at 0 with zero as an inclusive lower limit. The
            // peak width starts at 0.02 minutes with zero excluded, so a width of exactly 0 is out
            // of range.
            PSetParameters.Put(this, KeyThreshold, PSetParameters.DoubleAbove(0.0, DataValueType.Intensity, DataUnit.Counts, 2, 0, LimitType.Inclusive), "Threshold");
            PSetParameters.Put(this, KeyPeakWidth, PSetParameters.DoubleAbove(0.02, DataValueType.RetentionTime, DataUnit.Minutes, 3, 0, LimitType.Exclusive), "Peak width (min)");
            PSetParameters.Put(this, KeyAreaReject, PSetParameters.DoubleAbove(0.0, DataValueType.PeakArea, DataUnit.Counts, 0, 0, LimitType.Inclusive), "Area reject");
            PSetParameters.Put(this, KeyShoulderDetection, PSetParameters.Enum<ShoulderModeType>(ShoulderModeType.Off), "Shoulder detection");
            PSetParameters.Put(this, KeyUseDataScaleFactor, PSetParameters.Bool(true), "Use the data scale factor");
            // The event collection starts empty, with a separate empty default list, so adding
            // events does not change the default.
            PSetParameters.Put(this, KeyTimedEvents, new CollectionParameter<PSetIntegrationEvent>(new CoreList<PSetIntegrationEvent>(), new CoreList<PSetIntegrationEvent>()), "Timed events");
            // This must follow the Put for KeyShoulderDetection. Once restricted, only Off and On
            // are accepted, even if ShoulderModeType has other members.
            IEnumParameter<ShoulderModeType> shoulders = (IEnumParameter<ShoulderModeType>)this[KeyShoulderDetection];
            shoulders.ValueChoices = new ShoulderModeType[] { ShoulderModeType.Off, ShoulderModeType.On };
            shoulders.RestrictValueToChoices = true;
        }

        public PSetGenieIntegratorSettings(PSetGenieIntegratorSettings source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetGenieIntegratorSettings(this);
        }

        public double Threshold
        {
            get { return PSetParameters.Get<double>(this, KeyThreshold); }
            set { PSetParameters.Set<double>(this, KeyThreshold, value); }
        }

        public double PeakWidth
        {
            get { return PSetParameters.Get<double>(this, KeyPeakWidth); }
            set { PSetParameters.Set<double>(this, KeyPeakWidth, value); }
        }

        public double AreaReject
        {
            get { return PSetParameters.Get<double>(this, KeyAreaReject); }
            set { PSetParameters.Set<double>(this, KeyAreaReject, value); }
        }

        public ShoulderModeType ShoulderDetection
        {
            get { return PSetParameters.Get<ShoulderModeType>(this, KeyShoulderDetection); }
            set { PSetParameters.Set<ShoulderModeType>(this, KeyShoulderDetection, value); }
        }

        public bool UseDataScaleFactor
        {
            get { return PSetParameters.Get<bool>(this, KeyUseDataScaleFactor); }
            set { PSetParameters.Set<bool>(this, KeyUseDataScaleFactor, value); }
        }

        /// <summary>The timed events the Genie integrator supports.</summary>
        public IntegrationEventType[] SupportedTimedEvents
        {
            get
            {
                // A new array is built on each read, so a caller that changes it does not change
                // what later reads return.
                return new IntegrationEventType[]
                {
                    IntegrationEventType.PeakWidth, IntegrationEventType.AreaReject, IntegrationEventType.Shoulders,
                    IntegrationEventType.BaselineSetLock, IntegrationEventType.BaselineSetUnlock,
                    IntegrationEventType.BaselineStartLock, IntegrationEventType.BaselineStartUnlock,
                    IntegrationEventType.BaselineEndLock, IntegrationEventType.BaselineEndUnlock,
                    IntegrationEventType.AreaForward, IntegrationEventType.AreaReverse,
                };
            }
        }

        /// <summary>The timed events, in time order of entry (the list itself: changes to it change the set).</summary>
        public ICoreList<T> GetIntegrationEvents<T>() where T : IParameter
        {
            // This returns the stored list itself, not a copy. The cast holds for T =
            // PSetIntegrationEvent, the type the collection is built with.
            return ((ICollectionParameter<T>)this[KeyTimedEvents]).Value;
        }

        /// <summary>Adds a timed event under a usage key of its own.</summary>
        public void AddNewIntegrationEvent(PSetIntegrationEvent integrationEvent)
        {
            // The search for a free number starts at the current count, which is usually already
            // free.
            ICoreList<PSetIntegrationEvent> events = GetIntegrationEvents<PSetIntegrationEvent>();
            int index = events.Count;
            // With events keyed Event0 and Event2, the count is 2: Event2 is taken, so the loop
            // moves to Event3 and uses it. The anonymous method reads index anew on each check.
            while (events.Exists(delegate(PSetIntegrationEvent e) { return e.UsageKey == "Event" + index; }))
            {
                index++;
            }
            // Any usage key the event already had is overwritten, and a null event throws here,
            // before anything is added.
            integrationEvent.UsageKey = "Event" + index;
            events.Add(integrationEvent);
            // The change event is raised after the Add, so listeners already see the new event in
            // the list.
            RaiseValueChangeEvent();
        }

        /// <summary>Checks the parameters and each timed event.</summary>
        public override bool Validate()
        {
            bool valid = base.Validate();
            // &= evaluates its right side every time, so every timed event is validated even after
            // one fails. The combined result is stored in IsValid and returned.
            foreach (PSetIntegrationEvent integrationEvent in GetIntegrationEvents<PSetIntegrationEvent>())
            {
                valid &= integrationEvent.Validate();
            }
            IsValid = valid;
            return valid;
        }
    }
}
