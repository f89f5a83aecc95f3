/*
 * Runs an external peak integrator (TwelveTone) over a chromatogram and returns the program's own
 * peak list. Each FindPeaks call first validates the input and stores its parameter sets in
 * instance fields. It then turns those settings into integrator options, initial events and timed
 * events, and converts the chromatogram's X/Y arrays into integrator signal data. The integrator's
 * peaks are filtered by any retention-time ranges, copied into ChromPeak or MsChromPeak objects
 * with derived data such as indices, flags and baseline coefficients, and post-processed by the
 * peak filters. Finally the algorithm and its parameter sets are recorded in the chromatogram's
 * processing history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator;
using Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.DataStructures;
using Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Provides access to the SCDA ChemStation Integrator (TwelveTone Integrator).
    /// </summary>
    public class FindPeaksChemStationIntegrator : FindPeaksChromBase, IFindPeaks
    {
        #region Private Data
        /// <summary>
        /// Integrator settings for the current call. ValidateInput sets this and the next three
        /// fields on every call, and the later steps of FindPeaks read them, so they are shared
        /// state guarded by _lock.
        /// </summary>
        private IPSetChemStationIntegratorSettings m_psetIntSettings;
        /// <summary>
        /// Only filled with a default instance when no parameters are given; when a parameters
        /// object is supplied it stays null and is left out of the processing history.
        /// </summary>
        private IPSetSystemSuitability m_psetSysSuit;
        private IPSetPeakFilter m_psetPeakFilters;
        /// <summary>
        /// Retention-time ranges; after ValidateInput it is never null, and the ranges are applied
        /// only when UseRanges is true.
        /// </summary>
        private IPSetRangeCollection m_psetRangeCollection;
        /// <summary>
        /// This field and the next three are the algorithm name, variation, version and author
        /// passed to AlgorithmInfo when the processing history is written.
        /// </summary>
        private string m_algorithmName = "Integrate";
        private string m_algorithmVariationName = "ChemStation";
        private string m_algorithmVersion = "1.0.0.0";
        private string m_algorithmAuthor = "Agilent Technologies, Inc.";
        /// <summary>
        /// Serializes FindPeaks calls on one instance, because the parameter-set fields are
        /// overwritten by each call and read throughout it.
        /// </summary>
        private object _lock = new object();
        #endregion

        /// <summary>
        /// Passes DataUnit.DateTime and a base peak value of 0.0 to FindPeaksChromBase.
        /// </summary>
        public FindPeaksChemStationIntegrator()
            : base(DataUnit.DateTime, 0.0) //give a base peak value of 0.0 for chemstation integrator
        {
        }

        #region IFindPeaks members
        /// <summary>
        /// Steps run in a fixed order: validation fills the parameter fields, GetScdaParameters
        /// reads them, and the app-unit chromatogram and ranges must be assigned before the
        /// standard-unit properties are read back.
        /// </summary>
        void IFindPeaks.FindPeaks(IFXData chrom, IFindPeaksParameters parameters, ref IPeakList peakList)
		{
            // The whole call is locked, since a concurrent call would replace the parameter sets
            // mid-run.
            lock (_lock)
            {
                // Throws for non-chromatograms, non-integrateable data or wrong parameter types,
                // before any state beyond the four fields is touched.
                ValidateInput(chrom, parameters);

                // Built before the data is converted; it depends only on the fields ValidateInput
                // just set.
                TwelveToneParameters scdaParms = GetScdaParameters();

                // Set base appunits values.  The Standard units values are set up when set occurs
                this.Chrom_AppUnits = chrom;
                // Ranges are handed to the base class only when enabled; a disabled or default
                // collection adds no range restriction here.
                if (m_psetRangeCollection != null && m_psetRangeCollection.UseRanges)
                {
                    // Setting the app-unit ranges lets the base class supply
                    // RtRangeLimits_StdUnits in the same units as the standard-unit chromatogram.
                    this.RtRangeLimits_AppUnits = m_psetRangeCollection.Ranges;

                }
                // Standard-unit data is used for integration and peak building so that peak times
                // match the minute-based X units declared in GetScdaData and
                // GetChromatogramUpList.
                IFXData chromStd = Chrom_StandardUnits;
                // Ranges whose Start equals End are dropped, so an all-point collection yields an
                // empty list and no filtering.
                List<IMinMaxRange> rangeLimits = GetRangeLimits(RtRangeLimits_StdUnits);

                // Conversion happens outside the try, so only errors raised inside the try are
                // turned into the registration message.
                ISignalData sigData = GetScdaData(chromStd);

                // A COMException from the integrator or the later steps is rethrown as an
                // application exception with a user message.
                try
                {
                    // Stays null when the chromatogram has no limits, which produces an empty peak
                    // list instead of an integration call.
                    IList<Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak> scdaPeakLst = null;
                    // Integration runs only when the standard-unit store reports at least one
                    // limit entry.
                    if (chromStd.XYStore.Limits.Count > 0)
                    {
                        // Fills scdaPeakLst through the ref argument with the integrator's peaks.
                        TwelveTone.DoIntegration(sigData, scdaParms, ref scdaPeakLst);
                    }

                    // Convert ChromPeak to MH peak
                    peakList = MakeMassHunterPeakList(chromStd, scdaPeakLst as List<Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak>, rangeLimits);

                    // Post process
                    this.FilterAndPostProcessPeakList(ref peakList, m_psetPeakFilters);

                    m_algorithmName = "Integrate";
                    // Null parameter sets among the four are dropped inside
                    // UpdateProcessingHistory before the history entry is built.
                    this.UpdateProcessingHistory(chrom, m_algorithmName, m_psetIntSettings, m_psetSysSuit, m_psetPeakFilters, m_psetRangeCollection);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // this error indicates the machine is not set up correctly for this to run
                    UserMessage userMessage = new UserMessage(ProgramModule.CoreScda, CoreScdaMessages.MSG_ComDllsNotRegistered);
                    throw new MSDAApplicationException(userMessage);
                }
            }
        }
        
		/// <summary>
		/// Callers should check this first; ManualPeak below always throws.
		/// </summary>
		bool IFindPeaks.SupportsManualPeakFinding { get { return false; } }
		/// <summary>
		/// Manual peak placement is not offered by this wrapper; the call always throws
		/// NotImplementedException with a resource message.
		/// </summary>
		IPeak IFindPeaks.ManualPeak(IFXData chrom, IFindPeaksParameters parameters, 
            ref IPeakList peakList)
		{
            throw new NotImplementedException(
                BaseUtilities.GetResourceString(
                    "Manual_Integration_Not_Implemented_In_ChemStation_Wrapper"));
		}
        #endregion
        /// <summary>
        /// Validate input to FindPeaks and set up parent param objs
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parameters"></param>
        private void ValidateInput(IFXData data, IFindPeaksParameters parameters)
        {
            // Cleared first so settings from an earlier call never survive into a call that fails
            // validation or supplies only some sets.
            m_psetIntSettings = null;
            m_psetSysSuit = null;
            m_psetPeakFilters = null;
            m_psetRangeCollection = null;
            // Checked again inside IsIntegrateableChromatogram, but this check gives the specific
            // not-a-chromatogram message.
            if (!(data is IChromatogram))
            {
                throw new ArgumentException(BaseUtilities.GetResourceString("Input_Is_Not_Chromatogram"));
            }
            // Rejects MS chromatograms of mixed MS/MS-MS scan type that are not cycle summed, with
            // a user-facing message.
            if (!IsIntegrateableChromatogram(data))
            {
                UserMessage userMessage = new UserMessage(ProgramModule.CoreScda, CoreScdaMessages.MSG_Non_Integrateable_Chromatogram);
                throw new MSDAApplicationException(userMessage);
            }
            // Allow no param obj - use defaults
            if (parameters == null)
            {
                // Null parameters give default settings, default system suitability and default
                // peak filters, with ranges switched off.
                this.m_psetIntSettings = new PSetChemStationIntegratorSettings();
                this.m_psetSysSuit = new PSetSystemSuitability();
                this.m_psetPeakFilters = new PSetChromPeakFilter();

                this.m_psetRangeCollection = new PSetTimeRangeCollection();
                this.m_psetRangeCollection.UseRanges = false;
            }
            else
            {
                // Any other IFindPeaksParameters implementation is rejected rather than ignored.
                FindPeaksChemStationIntegratorParameters intParams = parameters as FindPeaksChemStationIntegratorParameters;
                if (intParams == null)
                {
                    throw new System.ArgumentException("ChemStation Integrator requires parameters of type FindPeaksChemStationIntegratorParameters.");
                }
                this.m_psetIntSettings = intParams.IntegratorSettings;
                this.m_psetPeakFilters = intParams.PeakFilterParameters;
                this.m_psetRangeCollection = intParams.TimeRangeRestrictions;
                // A missing range collection is not an error; it becomes a disabled default so
                // later code can read UseRanges without a null check.
                if (m_psetRangeCollection == null)
                {
                    this.m_psetRangeCollection = new PSetTimeRangeCollection();
                    this.m_psetRangeCollection.UseRanges = false;
                }
                // Settings and peak filters are both required. For example, when both are null the
                // message ends with "PSetChemStationIntegratorSettings and PSetChromPeakFilter".
                if (this.m_psetIntSettings == null || m_psetPeakFilters == null)
                {
                    StringBuilder sb = new StringBuilder();
                    if (this.m_psetIntSettings == null)
                    {
                        sb.Append("PSetChemStationIntegratorSettings");
                    }
                    if (this.m_psetPeakFilters == null)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" and ");
                        }
                        sb.Append("PSetChromPeakFilter");
                    }
                    throw new System.ArgumentException("ChemStation Integrator: Missing required input parameters of type " + sb.ToString());

                }
            }
        }
		/// <summary>
		/// Put our param objs into scda param obj
		/// </summary>
		/// <returns></returns>
		private TwelveToneParameters GetScdaParameters()
		{
            // With no settings the integrator's own defaults are returned unchanged.
            TwelveToneParameters parms = new TwelveToneParameters();
            if (m_psetIntSettings == null)
            {
                return parms;
            }

            // Put option values in params
            SetOptionValues(ref parms);

            // Put initial events in params
            SetInitialEvents(ref parms);

            // Put timed events in params
            SetTimedEvents(ref parms);

			// Options, initial events and timed events are applied in that order; SetTimedEvents
			// clears any timed events already present before adding its own.
			return parms;
		}
        /// <summary>
        /// Copies the four ratio settings directly, then maps the baseline-correction and
        /// tangent-skim enums. Enum values without a case leave the integrator's defaults in place.
        /// </summary>
        private void SetOptionValues(ref TwelveToneParameters parms)
        {
            // This guard repeats in each Set method so they can be called on their own.
            if (m_psetIntSettings == null ||
                parms == null)
            {
                return;
            }
            parms.BaselineParameters.PeakValleyRatio = m_psetIntSettings.PeakToValleyRatio;
            parms.SkimmingParameters.FSkimHeightRatio = m_psetIntSettings.FrontSkimHeightRatio;
            parms.SkimmingParameters.TSkimHeightRatio = m_psetIntSettings.TailSkimHeightRatio;
            parms.SkimmingParameters.ValleyRatio = m_psetIntSettings.SkimValleyRatio;

            switch (m_psetIntSettings.BaselineCorrection)
            {
                case BaselineCorrectionType.Off:
                    parms.BaselineParameters.CorrectionMode = BaselineCorrection.NoCorrection;
                    break;
                case BaselineCorrectionType.Individual:
                    parms.BaselineParameters.CorrectionMode = BaselineCorrection.IndividualBackgroundCorrection;
                    break;
                case BaselineCorrectionType.Consecutive:
                    parms.BaselineParameters.CorrectionMode = BaselineCorrection.ConsecutiveBackgroundCorrection;
                    break;
            }

            switch (m_psetIntSettings.TangentSkimMode)
            {
                case TangentSkimModeType.Off:
                    parms.SkimmingParameters.Model = TangentSkimModel.TangentSkimOff;
                    break;
                case TangentSkimModeType.On:
                    parms.SkimmingParameters.Model = TangentSkimModel.TangentSkimOn;
                    break;
                case TangentSkimModeType.Variable:
                    parms.SkimmingParameters.Model = TangentSkimModel.TangentSkimVariable;
                    break;
                case TangentSkimModeType.Very:
                    parms.SkimmingParameters.Model = TangentSkimModel.TangentSkimVery;
                    break;
            }
        }
        /// <summary>
        /// Applies the settings' initial-events table as starting peak parameters. Numeric events
        /// must hold a boxed double, because unboxing any other numeric type with a (double) cast
        /// throws InvalidCastException. When an event type appears more than once, the last row in
        /// the table wins.
        /// </summary>
        private void SetInitialEvents(ref TwelveToneParameters parms)
        {
            if (m_psetIntSettings == null ||
                parms == null)
            {
                return;
            }
            ICoreList<PSetIntegrationEvent> pSetInitialEvents = m_psetIntSettings.GetInitialEventsTable<PSetIntegrationEvent>();
            foreach (IPSetIntegrationEvent pSetInitialEvent in pSetInitialEvents)
            {
                IIntegrationEventInfo psEventInfo = pSetInitialEvent.IntegrationEvent;
                switch (psEventInfo.Event)
                {
                    case IntegrationEventType.InitialSlope:
                        parms.PeakParameters.InitialSlope = (double)psEventInfo.EventValue;
                        break;

                    case IntegrationEventType.InitialWidth:
                        parms.PeakParameters.InitialWidth = (double)psEventInfo.EventValue;
                        break;

                    case IntegrationEventType.MinimumArea:
                        parms.PeakParameters.AreaReject = (double)psEventInfo.EventValue;
                        break;

                    case IntegrationEventType.MinimumHeight:
                        parms.PeakParameters.HeightReject = (double)psEventInfo.EventValue;
                        break;

                    case IntegrationEventType.Shoulders:
                        // Settings and integrator use different shoulder names: Manual maps to
                        // ShouldersExtended and Automatic to ShouldersOn.
                        ShoulderModeType shoulderMode = (ShoulderModeType)psEventInfo.EventValue;
                        switch (shoulderMode)
                        {
                            case ShoulderModeType.Off:
                                parms.SkimmingParameters.ShouldersMode = ShouldersModeType.ShouldersOff;
                                break;
                            case ShoulderModeType.Manual:
                                parms.SkimmingParameters.ShouldersMode = ShouldersModeType.ShouldersExtended;
                                break;
                            case ShoulderModeType.Automatic:
                                parms.SkimmingParameters.ShouldersMode = ShouldersModeType.ShouldersOn;
                                break;
                        }
                        break;
                    // Valley and BaselineHold initial events leave the parameters unchanged; they
                    // are handled only as timed events.
                    case IntegrationEventType.Valley:
                        break;
                    case IntegrationEventType.BaselineHold:
                        break;
                }
            }
        }
        /// <summary>
        /// Converts every row of the timed-events table into an integrator timed event carrying the
        /// row's Time. Boolean events pick an on/off code, for example Baseline with true at 2.5
        /// minutes becomes BaselineOn at 2.5. Numeric events also carry a Value. Event types
        /// without a case are skipped.
        /// </summary>
        private void SetTimedEvents(ref TwelveToneParameters parms)
        {
            if (m_psetIntSettings == null ||
                parms == null)
            {
                return;
            }
            // Clearing first keeps repeated builds of the same parameters object from accumulating
            // duplicate events.
            parms.TimedEventClearAll();
            ICoreList<PSetIntegrationEvent> psetTimedEvenets = m_psetIntSettings.GetTimedEventsTable<PSetIntegrationEvent>();
            foreach (IPSetIntegrationEvent pSetTimedEvent in psetTimedEvenets)
            {
                IIntegrationEventInfo psEventInfo = pSetTimedEvent.IntegrationEvent;
                // Value keeps the TimedEvent default unless a case below sets it, so flag-only
                // events are added with that default value.
                TimedEvent timedEvent = new TimedEvent();
                timedEvent.Time = pSetTimedEvent.Time;
                switch (psEventInfo.Event)
                {
                    case IntegrationEventType.Baseline:
                        // EventValue must be a boxed bool for the on/off events; any other type
                        // throws InvalidCastException.
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.BaselineOn;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.BaselineOff;
                        }
                        break;
                    case IntegrationEventType.MinimumArea:
                        timedEvent.EventCode = TimedEventType.AreaReject;
                        timedEvent.Value = (double)psEventInfo.EventValue;
                        break;
                    case IntegrationEventType.Begin:
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.IntegrateOn;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.IntegrateOff;
                        }
                        break;
                    case IntegrationEventType.ResetBaseline:
                        timedEvent.EventCode = TimedEventType.ResetBaseline;
                        break;
                    // True maps to IntegrateStartEnd and false to IntegrateEndStart.
                    case IntegrationEventType.EndBegin:
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.IntegrateStartEnd;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.IntegrateEndStart;
                        }
                        break;
                    case IntegrationEventType.End:
                        timedEvent.EventCode = TimedEventType.IntegrateStop;
                        break;
                    // True maps to StartEnd and false to EndStart.
                    case IntegrationEventType.EndStartEnd:
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.StartEnd;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.EndStart;
                        }
                        break;
                    case IntegrationEventType.Tangent:
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.TangentSkimFrontOn;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.TangentSkimFrontOff;
                        }
                        break;
                    case IntegrationEventType.TangentSkim:
                        timedEvent.EventCode = TimedEventType.TangentSkimOn;
                        break;
                    case IntegrationEventType.TangentTail:
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.TangentSkimTailOn;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.TangentSkimTailOff;
                        }
                        break;
                    case IntegrationEventType.HeightReject:
                        timedEvent.EventCode = TimedEventType.HeightReject;
                        timedEvent.Value = (double)psEventInfo.EventValue;
                        break;
                    case IntegrationEventType.Valley:
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.ValleyOn;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.ValleyOff;
                        }
                        break;
                    case IntegrationEventType.BaselineHold:
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.BaselineHoldOn;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.BaselineHoldOff;
                        }
                        break;
                    case IntegrationEventType.Shoulders:
                        ShoulderModeType shoulderMode = (ShoulderModeType)psEventInfo.EventValue;
                        // Uses the same shoulder mapping as the initial events: Manual becomes
                        // ShouldersExtended and Automatic becomes ShouldersOn.
                        switch (shoulderMode)
                        {
                            case ShoulderModeType.Off:
                                timedEvent.EventCode = TimedEventType.ShouldersOff;
                                break;
                            case ShoulderModeType.Manual:
                                timedEvent.EventCode = TimedEventType.ShouldersExtended;
                                break;
                            case ShoulderModeType.Automatic:
                                timedEvent.EventCode = TimedEventType.ShouldersOn;
                                break;
                        }
                        break;
                    case IntegrationEventType.InitialSlope:
                        timedEvent.EventCode = TimedEventType.InitialSlope;
                        timedEvent.Value = (double)psEventInfo.EventValue;
                        break;
                    case IntegrationEventType.Negative:
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.NegativePeaks;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.NegativePeaksOff;
                        }
                        break;
                    case IntegrationEventType.Area_Percent:
                        timedEvent.EventCode = TimedEventType.ReportAreaPercent;
                        break;
                    case IntegrationEventType.Peak_Markers:
                        if ((bool)psEventInfo.EventValue)
                        {
                            timedEvent.EventCode = TimedEventType.PeakMarkersOn;
                        }
                        else
                        {
                            timedEvent.EventCode = TimedEventType.PeakMarkersOff;
                        }
                        break;
                    // The tangent-skim mode travels as the Value of a single TangentSkim event
                    // code: Off sends 0.0, On sends 2.0 and Very sends 3.0.
                    case IntegrationEventType.TangentSkimMode:
                        TangentSkimModeType mode = (TangentSkimModeType)psEventInfo.EventValue;
                        timedEvent.EventCode = TimedEventType.TangentSkim;
                        switch (mode)
                        {
                            case TangentSkimModeType.Off:
                                timedEvent.Value = 0.0;
                                break;
                            case TangentSkimModeType.On:
                                timedEvent.Value = 2.0;
                                break;
                            case TangentSkimModeType.Very:
                                timedEvent.Value = 3.0;
                                break;
                        }
                        break;
                    default:
                        // Nulling the event makes the check below skip it, so unknown event types
                        // add nothing.
                        timedEvent = null;
                        break;
                }
                if (timedEvent != null)
                {
                    parms.AddTimedEvent(timedEvent.Time, timedEvent.Value, timedEvent.EventCode);
                }
            }
        }

        /// <summary>
        /// Builds non-equidistant signal data from the store's arrays. The store must be an
        /// IFXArrayStore. X values pass through unchanged and are labelled as minutes, and each
        /// float Y is widened to double, so 5 points give 5 doubles.
        /// </summary>
        private ISignalData GetScdaData(IFXData data)
        {
            IFXStore store = data.XYStore;
            IFXArrayStore store2 = store as IFXArrayStore;
            double[] x = store2.GetXArray();
            float[] y = store2.GetYArray();

            NonEquidistantSignalData fdata = null;

            double[] yConvert = new double[y.Length];
            for (int i = 0; i < y.Length; i++)
            {
                yConvert[i] = (double)y[i];
            }
            fdata = new NonEquidistantSignalData(x, yConvert);
            fdata.XUnitType = TimeUnitType.Minutes;
            return fdata;
        }
        
        /// <summary>
        /// Chooses the peak class from the chromatogram type and builds an empty list with matching
        /// units. A null integrator list leaves it empty, otherwise the integrator's peaks are
        /// converted and range-filtered into it.
        /// </summary>
        private IPeakList MakeMassHunterPeakList(IFXData chrom, List<Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak> scdaPkList, List<IMinMaxRange> rangeLimits)
        {
            List<IUnitsAndPrecision> upList = GetChromatogramUpList(chrom);
            // Determine ChromPeak or MsChromPeak
            bool useMsPeaks = this.UseMsChromPeaks(chrom);
            IPeakList pkList = null;
            IChromPeak templatePeak = null;
            if (useMsPeaks)
            {
                pkList = new ChromPeakList<MsChromPeak>(upList);
                // One template peak carries the units list; every output peak is a clone of it, so
                // all peaks share the same unit setup.
                templatePeak = new MsChromPeak(upList);
            }
            else
            {
                pkList = new ChromPeakList<ChromPeak>(upList);
                templatePeak = new ChromPeak(upList);
            }
            
            if (scdaPkList != null)
            {
                // Copy to MH peaks and output
                this.AddPeaks(pkList, templatePeak, chrom, scdaPkList, rangeLimits);
            }

            return pkList;
        }
        /// <summary>
        /// Returns false for data that is not a chromatogram, and for MS chromatograms whose scan
        /// type is mixed MS/MS-MS and not cycle summed; everything else is treated as
        /// integrateable.
        /// </summary>
        private bool IsIntegrateableChromatogram(IFXData fxData)
        {
            bool result = true;
            //Bail out early for nonIntegrateable chromatograms (TIC or others) instead of crashing
            if (!(fxData is IChromatogram))
            {
                result = false;
            }
            if (result && fxData is IMSChromatogram)
            {
                // Assumes every IMSChromatogram has an IMSChromDescription with MSDetails.
                IMSChromDescription desc = fxData.Description as IMSChromDescription;
                MSScanType scanType = desc.MSDetails.MSScanType;
                //Mixed Mode and raw MIDAC is not OK - need to summed MIDAC instead (or normalized MIDAC)
                if (BaseUtilities.IsScanTypeMixedMSMS_MS(scanType) && !desc.IsCycleSummed)
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Builds the units list for output peaks in a fixed order: X in standard minutes,
        /// DateTime, the store's Y units, four supplement key units derived from Y, then user set
        /// name and peak set key.
        /// </summary>
        private List<IUnitsAndPrecision> GetChromatogramUpList(IFXData chrom)
        {
            IFXStore store = chrom.XYStore;
            List<IUnitsAndPrecision> chromList = new List<IUnitsAndPrecision>();
            //set up x units and precision
            IUnitsAndPrecision upGen = null;    // Peak DvTypes same as chromatogram's X and Y defaults
            upGen = new DvTypeAndUnits(DataValueType.XAxis, DataUnit.MinutesTimeStd);
            chromList.Add(upGen);

            upGen = new DvTypeAndUnits(DataValueType.DateTime, DataUnit.DateTime);
            chromList.Add(upGen);

            //set up y units and precision
            IUnitsAndPrecision xyUp = store.YUnitsAndPrecision;
            chromList.Add(xyUp);
            
            DataValueType dvType = xyUp.DataValueType;
            // Each supplement entry starts as a copy of the Y units and then gets its own
            // DataValueType, so its precision follows Y.
            IUnitsAndPrecision upTypeUnits = new DvTypeAndUnits(xyUp);
            upTypeUnits.DataValueType = DataValueType.MHPeakKey_Supplement1;

            IUnitsAndPrecision upTypeUnits2 = new DvTypeAndUnits(xyUp);
            upTypeUnits2.DataValueType = DataValueType.MHPeakKey_Supplement2;

            IUnitsAndPrecision upTypeUnits3 = new DvTypeAndUnits(xyUp);
            upTypeUnits3.DataValueType = DataValueType.MHPeakKey_Supplement3;

            IUnitsAndPrecision upTypeUnits4 = new DvTypeAndUnits(xyUp);
            upTypeUnits4.DataValueType = DataValueType.MHPeakKey_Supplement4;

            // The supplement units depend on the Y value type; for example Measurement data gives
            // Counts for all four supplement keys, and any type without a case falls to
            // GenericAxisUnit.
            switch (dvType)
            {
                case DataValueType.GeneralNumber:
                    upTypeUnits.DataUnit = DataUnit.AbsoluteEnergy;
                    upTypeUnits2.DataUnit = DataUnit.AbsoluteEnergy;
                    upTypeUnits3.DataUnit = DataUnit.AbsoluteEnergy;
                    upTypeUnits4.DataUnit = DataUnit.AbsoluteEnergy;
                    break;
                case DataValueType.Measurement:
                    upTypeUnits.DataUnit = DataUnit.Counts;
                    upTypeUnits2.DataUnit = DataUnit.Counts;
                    upTypeUnits3.DataUnit = DataUnit.Counts;
                    upTypeUnits4.DataUnit = DataUnit.Counts;
                    break;
                case DataValueType.PercentAbundance:
                    upTypeUnits.DataUnit = DataUnit.PercentTimes100;
                    upTypeUnits2.DataUnit = DataUnit.PercentTimes100;
                    upTypeUnits3.DataUnit = DataUnit.PercentTimes100;
                    upTypeUnits4.DataUnit = DataUnit.PercentTimes100;
                    break;
                default:
                    upTypeUnits.DataUnit = DataUnit.GenericAxisUnit;
                    upTypeUnits2.DataUnit = DataUnit.GenericAxisUnit;
                    upTypeUnits3.DataUnit = DataUnit.GenericAxisUnit;
                    upTypeUnits4.DataUnit = DataUnit.GenericAxisUnit;
                    break;
            }
            chromList.Add(upTypeUnits);
            chromList.Add(upTypeUnits2);
            chromList.Add(upTypeUnits3);
            chromList.Add(upTypeUnits4);

            upGen = new DvTypeAndUnits(DataValueType.UserSetName, DataUnit.GenericNonNumericUnit);
            chromList.Add(upGen);
            upGen = new DvTypeAndUnits(DataValueType.PeakSetKey, DataUnit.GenericNonNumericUnit);
            chromList.Add(upGen);

            return chromList;
        }

        /// <summary>
        /// Tests the concrete MSChromatogram class, so only that class gets MsChromPeak output.
        /// </summary>
        private bool UseMsChromPeaks(IFXData chrom)
        {
            if (chrom is MSChromatogram)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Keeps each integrator peak whose retention time lies inside at least one range, with
        /// both ends inclusive; an empty range list keeps every peak. For example, with ranges
        /// [1,2] and [5,6], peaks at 2.0 and 5.5 minutes are kept and one at 3.0 is dropped.
        /// </summary>
        private void AddPeaks(IPeakList pkList, IChromPeak templatePeak, IFXData chrom, List<Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak> scdaPkList, List<IMinMaxRange> rangeLimits)
        {
            bool useLimits = rangeLimits.Count > 0;
            for (int i = 0; i < scdaPkList.Count; i++)
            {
                Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak scdaPk = scdaPkList[i];
                bool useThisPeak = true;
                if (useLimits)
                {
                    useThisPeak = false;
                    double pkRt = scdaPk.RetentionTime;
                    for (int j = 0; j < rangeLimits.Count; j++)
                    {
                        IMinMaxRange lim = rangeLimits[j];
                        if (pkRt >= lim.Start &&
                            pkRt <= lim.End)
                        {
                            useThisPeak = true;
                            break;
                        }
                    }
                }

                if (useThisPeak)
                {
                    // The peak must be built before AddDerivedPeakData, which reads its StartX and
                    // EndX and adds to its StartY and EndY.
                    IChromPeak newPeak = GetMassHunterPeak(templatePeak, scdaPk);
                    AddDerivedPeakData(newPeak, scdaPk, chrom);
                    pkList.Add(newPeak);
                }
            }
        }
        /// <summary>
        /// Clones the template and copies position, area, height, bounds and width from the
        /// integrator peak. Retention height becomes Height, and Width also fills
        /// InitialWidthInMinutes, which needs the clone to be a ChromPeak.
        /// </summary>
        private IChromPeak GetMassHunterPeak(IChromPeak templatePeak, Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak scdaPk)
        {
            IChromPeak retPk = templatePeak.Clone() as IChromPeak;
            retPk.CenterX = scdaPk.RetentionTime;
            retPk.Area = scdaPk.Area;
            retPk.Height = scdaPk.RetentionHeight;
            retPk.StartX = scdaPk.StartTime;
            retPk.StartY = scdaPk.StartHeight;
            retPk.EndX = scdaPk.EndTime;
            retPk.EndY = scdaPk.EndHeight;
            retPk.Width = scdaPk.Width;
            ((ChromPeak)retPk).InitialWidthInMinutes = scdaPk.Width;

            return retPk;
        }
        /// <summary>
        /// Fills in data the integrator does not give directly: baseline coefficients, data-point
        /// indices for start and end, the Y value at the apex point, start/end flags and peak type.
        /// It also turns the start and end heights into absolute values, and for MS peaks it adds
        /// base peak m/z and accumulation time.
        /// </summary>
        private void AddDerivedPeakData(IChromPeak iPk, Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak scdaPk, IFXData chrom)
        {
            this.SetBaselineCoefficients(iPk, scdaPk);
            IFXStore store = chrom.XYStore;
            IFXStore store2 = null;
            store2 = store;
            // Indices are looked up in the chromatogram store from the integrator's times;
            // ValidIndices marks them as set.
            iPk.StartIndex = store2.IndexAtX(scdaPk.StartTime);
            iPk.EndIndex = store2.IndexAtX(scdaPk.EndTime);
            iPk.ValidIndices = true;
            // Get MaxY of peak
            int maxIndex = store2.IndexAtX(scdaPk.RetentionTime);
            iPk.MaxY = store2.GetY(maxIndex);
            //Convert start,end to peak flags StartEndFlags
            this.SetStartEndFlags(iPk, scdaPk.PeakCode);

            // Convert peak type to the peak flags
            this.SetPeakType(iPk, scdaPk.PeakType);

            float retentionBase = scdaPk.RetentionBase;
            uint peakFlags = scdaPk.PeakFlags;

            // Adjust peak's Y values by it's baseline
            IBaseline baseObj = scdaPk.Base;
            // Baseline Y is read at the peak's StartX and EndX and added to StartY and EndY,
            // giving heights on the chromatogram's own scale.
            double startBase = baseObj.GetYValue(iPk.StartX);
            double endBase = baseObj.GetYValue(iPk.EndX);
            iPk.StartY += startBase;
            iPk.EndY += endBase;

            // Calc pk ave accum time, bpm
            IMsChromPeak msPeak = iPk as IMsChromPeak;
            if (msPeak != null)
            {
                double retTime = scdaPk.RetentionTime;
                // Uses the ClosestType.Minimum lookup, unlike the apex index above, to pick the
                // time used to find the nearest scan for the base peak m/z.
                int index = chrom.XYStore.IndexAtX(retTime, ClosestType.Minimum);
                double minTime = chrom.XYStore.GetX(index);

                IAcqMetaData metaData = chrom.AcquisitionMetaData;
                int scanIndex = metaData.GetClosestIndexAtRT(minTime);
                msPeak.BasePeakMz = metaData.GetBPM(scanIndex);
                double accumTime = store2.GetAccumulationTime(maxIndex);
                // Accumulation time is stored only when positive, so a zero or negative value
                // leaves the peak's existing value.
                if (accumTime > 0)
                {
                    msPeak.AccumulationTime = accumTime;
                }
            }
        }
        /// <summary>
        /// The first two characters of the integrator's peak code become the start and end flags.
        /// For example, "BV" gives DropLine at the start and ValleyToValley at the end, and a
        /// character without a case gives PeakDetected. Codes shorter than two characters, and
        /// peaks that are not ChromPeak, are left unchanged.
        /// </summary>
        private void SetStartEndFlags(IChromPeak iPk, string code)
        {
            ChromPeak chromPeak = iPk as ChromPeak;
            if (chromPeak != null &&
                code.Length >= 2)
            {
                for (int i = 0; i <= 1; i++)
                {
                    StartEndFlags flag = StartEndFlags.PeakDetected;
                    char endPtFlag = code[i];
                    switch (endPtFlag)
                    {
                        case 'P':
                            flag = StartEndFlags.PeakDetection;
                            break;
                        case 'B':
                        case 'b':
                            flag = StartEndFlags.DropLine;
                            break;
                        case 'v':
                        case 'V':
                            flag = StartEndFlags.ValleyToValley;
                            break;
                        case 'F':
                            flag = StartEndFlags.ForcedStart;
                            break;
                        case 'H':
                            flag = StartEndFlags.HorizontalBase;
                            break;
                    }
                    if (i == 0)
                    {
                        chromPeak.StartFlags = flag;
                    }
                    else
                    {
                        chromPeak.EndFlags = flag;
                    }
                }
            }
        }
        /// <summary>
        /// Maps integrator peak types to peak flags; several types can share one flag, and
        /// SkimPartial types combine UnResolved with Skim. Types without a case keep the template's
        /// PeakType.
        /// </summary>
        private void SetPeakType(IChromPeak iPk, Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.PeakTypeEnum scdaType)
        {
            if (iPk == null)
            {
                return;
            }
            switch (scdaType)
            {
                case PeakTypeEnum.SingleType3:
                    iPk.PeakType = PeakFlags.Baseline;
                    break;
                case PeakTypeEnum.PartialTypeRight:
                case PeakTypeEnum.PartialTypeLeft:
                case PeakTypeEnum.DoublePartialTypeRight:
                    iPk.PeakType = PeakFlags.UnResolved;
                    break;
                case PeakTypeEnum.MergedPartialTypeLeft:
                case PeakTypeEnum.MergedPartialTypeRight:
                case PeakTypeEnum.MergedPartialTypeBoth:
                    iPk.PeakType = PeakFlags.Merged;
                    break;
                case PeakTypeEnum.SkimPartialLeft:
                case PeakTypeEnum.SkimPartialRight:
                case PeakTypeEnum.SkimPartialBoth:
                    iPk.PeakType = PeakFlags.UnResolved | PeakFlags.Skim;
                    break;
                case PeakTypeEnum.PartialLeft:
                case PeakTypeEnum.PartialRight:
                case PeakTypeEnum.PartialBoth:
                    iPk.PeakType = PeakFlags.Partial;
                    break;
                case PeakTypeEnum.Negative:
                    iPk.PeakType = PeakFlags.Negative;
                    break;
                case PeakTypeEnum.ValleyLongTail:
                    iPk.PeakType = PeakFlags.Tailing;
                    break;
                case PeakTypeEnum.FrontSkim:
                case PeakTypeEnum.TailSkim:
                case PeakTypeEnum.TangentSkim:
                    iPk.PeakType = PeakFlags.Skim;
                    break;
                case PeakTypeEnum.Unknown:
                case PeakTypeEnum.SkimSpikeSpoofValley:
                case PeakTypeEnum.SkimSpikeSpoofPeak:
                case PeakTypeEnum.ShoulderTID:
                case PeakTypeEnum.ShoulderLeft:
                case PeakTypeEnum.ShoulderRight:
                case PeakTypeEnum.ShoulderSpoofPeak:
                case PeakTypeEnum.ShoulderSpoofValley:
                    iPk.PeakType = PeakFlags.None;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Stores a straight baseline as [Y at the start, slope], where the intercept is the
        /// baseline at StartTime, not at zero. For example, start 1.0 min with base 100 and end 1.5
        /// min with base 150 give [100, 100].
        /// </summary>
        private void SetBaselineCoefficients(IChromPeak ipk, Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak scdaPk)
        {
            double x1 = scdaPk.StartTime;
            double x2 = scdaPk.EndTime;
            double y1 = scdaPk.StartBase;
            double y2 = scdaPk.EndBase;
            double[] baseCoef = new double[2];
            baseCoef[0] = y1;
            baseCoef[1] = (y2 - y1) / (x2 - x1);
            ipk.BaselineCoefficients = baseCoef;

        }
        /// <summary>
        /// Copies each non-null range whose Start differs from End into a MinMaxRange; a null or
        /// empty collection gives an empty list, which AddPeaks treats as no restriction.
        /// </summary>
        private List<IMinMaxRange> GetRangeLimits(RangeCollection rColl)
        {
            List<IMinMaxRange> limList = new List<IMinMaxRange>();
            if (rColl != null && !rColl.IsEmpty())
            {
                for (int i = 0; i < rColl.Count; i++)
                {
                    IRange range = rColl[i];
                    if (range != null && range.Start != range.End)
                    {
                        // Only process range if it is defined - a single point is not defined
                        limList.Add(new MinMaxRange(range.Start, range.End));
                    }
                }
            }
            return limList;
        }
        private double YScaleFactor(IFXData chrom, bool negateY, out double yOffset)
        {
            yOffset = 0.0;
            if (chrom is IMSChromatogram)
            {
                return 1.0;
            }
            //get limit
            IFXLimits lim = chrom.Limits;
            double ymin = lim.YMin;
            double ymax = lim.YMax;
            if (negateY)
            {
                ymin = -lim.YMax;
                ymax = -lim.YMin;
            }

            // compensate for negative data.  
            if (ymin < 0)
            {
                yOffset = -ymin;
            }

            double maxFactor = long.MaxValue/ymax;
            if (maxFactor > 1000000)
            {
                return 1000000;
            }
            else if (maxFactor > 1000)
            {
                return 1000;
            }

            return 1.0;
        }

        private static void AddText(FileStream fs, string value)
        {
            byte[] info = new UTF8Encoding(true).GetBytes(value);
            fs.Write(info, 0, info.Length);
        }
        /// <summary>
        /// Null parameter sets are dropped first, so a default-less system suitability set simply
        /// does not appear. The same chromatogram is passed as both the input and the result of the
        /// history entry.
        /// </summary>
        private void UpdateProcessingHistory(IFXData resultObject, string algorithmName, params IParameterSet[] psets)
        {
            List<IParameterSet> psetList = new List<IParameterSet>();
            for (int i = 0; i < psets.Length; i++)
            {
                if (psets[i] != null)
                {
                    psetList.Add(psets[i]);
                }
            }
            //Update Processing history
            List<IFXData> inputListArg = new List<IFXData>();
            inputListArg.Add(resultObject);
            IAlgorithmInfo info = new AlgorithmInfo(algorithmName, this.m_algorithmVariationName, m_algorithmVersion, m_algorithmAuthor, psetList);
            XYProcessingHistory.CreateAndFillProcessingHistory(info, inputListArg, resultObject);
        }
    }
}
