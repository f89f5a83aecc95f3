// Stand-in for the outside chromatogram integrator library (see TwelveTone.cs): its parameters,
// timed events and signal container. Enum members that the callers spell two ways (two versions
// of the library) are members of the same value.
using System;
using System.Collections.Generic;
using Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces;

namespace Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator
{
    /// <summary>Unit of a signal's X values.</summary>
    public enum TimeUnitType
    {
        /// <summary>X is used as it is.</summary>
        Insignificant = 0,
        Seconds = 1,
        Minutes = 2,
    }

    /// <summary>How the baseline of a group of touching peaks is corrected where the signal dips under it.</summary>
    public enum BaselineCorrection
    {
        /// <summary>The baseline is drawn from group start to group end, whatever the signal does.</summary>
        NoCorrection = 0,
        STRAIGHT = NoCorrection,
        /// <summary>Where the signal dips under the baseline, the group is split there (each part on its own baseline).</summary>
        IndividualBackgroundCorrection = 1,
        PEAKBASE = IndividualBackgroundCorrection,
        /// <summary>As individual, and the split also starts a new baseline from that point.</summary>
        ConsecutiveBackgroundCorrection = 2,
        RESET = ConsecutiveBackgroundCorrection,
    }

    /// <summary>Tangent skimming of small peaks on the tail of large ones (the stand-in does not skim).</summary>
    public enum TangentSkimModel
    {
        TangentSkimOff = 0,
        OFF = TangentSkimOff,
        TangentSkimOn = 1,
        ON = TangentSkimOn,
        TangentSkimVariable = 2,
        AUTO = TangentSkimVariable,
        TangentSkimVery = 3,
        AUTOCHROM2 = 4,
    }

    /// <summary>Shoulder detection (the stand-in reports shoulders as part of their peak).</summary>
    public enum ShouldersModeType
    {
        ShouldersOff = 0,
        OFF = ShouldersOff,
        ShouldersOn = 1,
        ON = ShouldersOn,
        ShouldersExtended = 2,
        INDICATED = ShouldersExtended,
    }

    /// <summary>
    /// Timed events. The stand-in acts on: integration off/on/stop, area reject, height reject,
    /// slope sensitivity, negative peaks on/off, valley drop on/off, and baseline reset. Other
    /// events are accepted and have no effect.
    /// </summary>
    public enum TimedEventType
    {
        None = 0,
        IntegrateOff,
        IntegrateOn,
        IntegrateStop,
        IntegrateStartEnd,
        IntegrateEndStart,
        StartEnd,
        EndStart,
        AreaReject,
        P_TE_AREA = AreaReject,
        HeightReject,
        InitialSlope,
        P_TE_SLOPE = InitialSlope,
        NegativePeaks,
        P_TE_NEGATIVE = NegativePeaks,
        NegativePeaksOff,
        P_TE_END_NEGATIVE = NegativePeaksOff,
        ValleyOn,
        P_TE_VALLEYS_ON = ValleyOn,
        ValleyOff,
        ResetBaseline,
        P_TE_FORCE = ResetBaseline,
        BaselineOn,
        BaselineOff,
        BaselineHoldOn,
        P_TE_HOLD = BaselineHoldOn,
        BaselineHoldOff,
        P_TE_END_HOLD = BaselineHoldOff,
        TangentSkimFrontOn,
        TangentSkimFrontOff,
        TangentSkimOn,
        TangentSkimTailOn,
        TangentSkimTailOff,
        TangentSkim,
        P_TE_TANSKIM_MODE = TangentSkim,
        ShouldersOn,
        P_TE_SHOULDERS_ON = ShouldersOn,
        ShouldersOff,
        P_TE_SHOULDERS_OFF = ShouldersOff,
        ShouldersExtended,
        ReportAreaPercent,
        PeakMarkersOn,
        PeakMarkersOff,
        P_TE_START_WASH,
        P_TE_END_WASH,
        P_TE_RESET,
        P_TE_END_RESET,
        P_TE_MANUAL,
        P_TE_END_MANUAL,
        P_TE_GDROP,
        P_TE_END_GDROP,
        P_TE_BASELINE_NOW,
        P_TE_AREA_SUM,
        P_TE_END_AREA_SUM,
        P_TE_DROP_TO_BASE,
        P_TE_BUNCH,
        P_TE_END_BUNCH,
        P_TE_FIXED_WIDTH,
        P_TE_END_FIXED_WIDTH,
        P_TE_NEXT_VALLEY,
        P_TE_SKIM,
        P_TE_END_SKIM,
    }

    /// <summary>One timed event: at Time, EventCode (with Value where the event takes one).</summary>
    public class TimedEvent
    {
        public double Time { get; set; }

        public double Value { get; set; }

        public TimedEventType EventCode { get; set; }
    }

    /// <summary>Peak detection settings.</summary>
    public class PeakParameters
    {
        /// <summary>Slope sensitivity (signal per X unit); 0 lets the integrator estimate it from the signal.</summary>
        public double InitialSlope { get; set; }

        /// <summary>Expected peak width in X units; the signal is smoothed over half of it before detection (0: no smoothing).</summary>
        public double InitialWidth { get; set; }

        /// <summary>Peaks with a smaller area are dropped.</summary>
        public double AreaReject { get; set; }

        /// <summary>Peaks with a smaller height are dropped.</summary>
        public double HeightReject { get; set; }
    }

    /// <summary>Baseline settings.</summary>
    public class BaselineParameters
    {
        /// <summary>
        /// Two touching peaks are split by a drop line when the smaller apex is at least this many
        /// times the valley height (above the group baseline); otherwise each gets its own baseline
        /// through the valley. 0 always drops a line.
        /// </summary>
        public double PeakValleyRatio { get; set; }

        public BaselineCorrection CorrectionMode { get; set; }
    }

    /// <summary>Skimming settings (kept; the stand-in does not skim).</summary>
    public class SkimmingParameters
    {
        public double FSkimHeightRatio { get; set; }

        public double TSkimHeightRatio { get; set; }

        public double ValleyRatio { get; set; }

        public TangentSkimModel Model { get; set; }

        public ShouldersModeType ShouldersMode { get; set; }
    }

    /// <summary>All settings of one integration.</summary>
    public class TwelveToneParameters
    {
        private readonly List<TimedEvent> m_timedEvents = new List<TimedEvent>();

        public TwelveToneParameters()
        {
            PeakParameters = new PeakParameters();
            BaselineParameters = new BaselineParameters();
            SkimmingParameters = new SkimmingParameters();
            BaselineParameters.PeakValleyRatio = 500;
            BaselineParameters.CorrectionMode = BaselineCorrection.IndividualBackgroundCorrection;
        }

        public PeakParameters PeakParameters { get; private set; }

        public BaselineParameters BaselineParameters { get; private set; }

        public SkimmingParameters SkimmingParameters { get; private set; }

        /// <summary>The timed events, in time order.</summary>
        public IList<TimedEvent> TimedEvents
        {
            get { return m_timedEvents.AsReadOnly(); }
        }

        public void TimedEventClearAll()
        {
            m_timedEvents.Clear();
        }

        public void AddTimedEvent(double time, double value, TimedEventType eventCode)
        {
            TimedEvent timedEvent = new TimedEvent();
            timedEvent.Time = time;
            timedEvent.Value = value;
            timedEvent.EventCode = eventCode;
            int index = m_timedEvents.Count;
            while (index > 0 && m_timedEvents[index - 1].Time > time)
            {
                index--;
            }
            m_timedEvents.Insert(index, timedEvent);
        }
    }
}

namespace Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.DataStructures
{
    /// <summary>A signal sampled at arbitrary (ascending) X values.</summary>
    public class NonEquidistantSignalData : ISignalData
    {
        private readonly double[] m_x;
        private readonly double[] m_y;

        public NonEquidistantSignalData(double[] x, double[] y)
        {
            if (x == null || y == null)
            {
                throw new ArgumentNullException(x == null ? "x" : "y");
            }
            if (x.Length != y.Length)
            {
                throw new ArgumentException("X and Y arrays differ in length.");
            }
            m_x = x;
            m_y = y;
        }

        public double[] XValues
        {
            get { return m_x; }
        }

        public double[] YValues
        {
            get { return m_y; }
        }

        public TimeUnitType XUnitType { get; set; }
    }
}
