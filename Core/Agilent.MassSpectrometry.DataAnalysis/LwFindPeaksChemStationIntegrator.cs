/*
 * Runs peak finding on a chromatogram with the TwelveTone library and returns the peaks as an
 * ILwChromPeakList. FindChromPeaks holds a lock for the whole call because ValidateInput first
 * stores the parameter sets in instance fields, and the conversion methods then read those fields.
 * GetScdaParameters turns the settings into TwelveToneParameters in three steps (options, initial
 * events, timed events), GetRangeLimits turns them into time windows, and GetScdaData turns the
 * chromatogram into signal data. After integration, MakeLwChromPeakList filters the library's
 * peaks by time range, height, area and count. It then converts each peak it keeps, filling in
 * indices, end flags and baseline-adjusted start and end heights. Manual integration is not
 * offered.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator;
using Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.DataStructures;
using Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    // Wrapper for the IntegratePeaks_ChemStation algorithm.
    public class LwFindPeaksChemStationIntegrator : ILwIntegrator
    {
        // private algorithm identification fields
        private string m_algorithmName = "Integrate";
        /// <summary>
        /// Identification strings for the algorithm; nothing in this class reads them.
        /// </summary>
        private string m_algorithmVariationName = "ChemStation";
        private string m_algorithmVersion = "1.0.0.0";
        private string m_algorithmAuthor = "Agilent Technologies, Inc.";

        /// <summary>
        /// Per-call parameter sets. ValidateInput clears and refills them on every FindChromPeaks
        /// call, and the conversion methods read them afterwards, so they are shared instance state
        /// guarded by _lock.
        /// </summary>
        private IPSetChemStationIntegratorSettings m_psetIntSettings;
        private IPSetSystemSuitability m_psetSysSuit;
        private IPSetPeakFilter m_psetPeakFilters;
        private IPSetRangeCollection m_psetRangeCollection;

        /// <summary>
        /// Serializes FindChromPeaks calls on one instance, so one call cannot overwrite the
        /// parameter fields while another is still reading them.
        /// </summary>
        private object _lock = new object();

        #region ILwIntegrator Members

        // Integrates peaks in a chromatogram.
        ILwChromPeakList ILwIntegrator.FindChromPeaks(IFindPeaksParameters parameters, ILwXyData chromatogram)
        {
            // Assigned only on the success path; any exception leaves the method before the
            // return.
            ILwChromPeakList returnList;
            bool lockTaken = false;

            try
            {
                // The ref overload sets lockTaken only once the lock is actually held, so the
                // finally block exits the monitor only when it entered it.
                Monitor.Enter(_lock, ref lockTaken);

                // Must come first: it resets and fills the m_pset fields that the next two calls
                // read, and it throws for non-chromatograms, chromatograms that cannot be
                // integrated, or bad parameters.
                ValidateInput(chromatogram, parameters);
                TwelveToneParameters scdaParameters = GetScdaParameters();
                List<IMinMaxRange> rangeLimits = GetRangeLimits(m_psetRangeCollection);

                // Cannot be null here, because ValidateInput already rejected any input that is
                // not an IBDAChromData.
                IBDAChromData chromData = chromatogram as IBDAChromData;
                // Copies the float intensities into a double array for the library; the x values
                // are passed through unchanged.
                ISignalData scdaData = GetScdaData(chromData);

                try
                {
                    // Stays null when the chromatogram has no points, which MakeLwChromPeakList
                    // turns into an empty result.
                    IList<Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak> scdaPkList = null;

                    // With an empty intensity array the library is not called at all, and the
                    // method returns an empty peak list.
                    if (chromData.YArray.Length > 0)
                    {
                        TwelveTone.DoIntegration(scdaData, scdaParameters, ref scdaPkList);
                    }

                    // The as-cast yields null if the returned IList is not a List, and
                    // MakeLwChromPeakList treats null the same as no peaks.
                    returnList = MakeLwChromPeakList(chromData, scdaPkList as List<Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak>, rangeLimits, m_psetPeakFilters);
                }
                catch (COMException)
                {
                    // A COMException raised while integrating or converting peaks is reported as
                    // the MSG_ComDllsNotRegistered user message instead of surfacing directly.
                    UserMessage userMessage = new UserMessage(ProgramModule.CoreScda, CoreScdaMessages.MSG_ComDllsNotRegistered);
                    throw new MSDAApplicationException(userMessage);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    // Released even when validation or integration throws, so later calls are not
                    // blocked.
                    Monitor.Exit(_lock);
                }
            }
            return returnList;
        }

        // Does not support manual integration.
        bool ILwIntegrator.SupportsManualIntegration { get { return false; } }

        // Manual Integration is not supported.
        ILwChromPeak ILwIntegrator.ManualPeak(ILwXyData chromatogram, IFindPeaksParameters parameters, double base1X, double base2X, double base1Y, double base2Y, ref ILwChromPeakList peakList)
        {
            // Callers should check SupportsManualIntegration, which is false, before calling this.
            throw new NotSupportedException();
        }
        #endregion

        #region ValidateInput
        // Validates inputs.  
        // May throw exceptions of type ArgumentException
        private void ValidateInput(ILwXyData data, IFindPeaksParameters parameters)
        {
            // Clears the previous call's parameter sets so nothing from an earlier call survives
            // if validation throws part-way through.
            m_psetIntSettings = null;
            m_psetSysSuit = null;
            m_psetPeakFilters = null;
            m_psetRangeCollection = null;

            // Must be a chromatogram
            if (!data.IsChromatogram)
                throw new ArgumentException(BaseUtilities.GetResourceString("Input_Is_Not_Chromatogram", true));

            // Check for integrateable data
            IBDAChromData curChromData = data as IBDAChromData;
            // Also fails when the input is not an IBDAChromData, because
            // IsIntegrateableChromatogram returns false for null.
            if (!IsIntegrateableChromatogram(curChromData))
            {
                UserMessage userMessage = new UserMessage(ProgramModule.CoreScda, CoreScdaMessages.MSG_Non_Integrateable_Chromatogram);
                throw new MSDAApplicationException(userMessage);
            }

            // A null parameter object means all defaults: default integrator settings, system
            // suitability and peak filter, and no time ranges.
            if (parameters == null)
            {
                // Use default values
                m_psetIntSettings = new PSetChemStationIntegratorSettings();
                m_psetSysSuit = new PSetSystemSuitability();
                m_psetPeakFilters = new PSetChromPeakFilter();
                m_psetRangeCollection = new PSetTimeRangeCollection();
                // With UseRanges false, GetRangeLimits returns an empty list and
                // MakeLwChromPeakList applies no time-range filter.
                m_psetRangeCollection.UseRanges = false;    // There are no ranges.  A NULL range collection also works.
            }
            else
            {
                // Required parameters , must be of correct type
                FindPeaksChemStationIntegratorParameters localParams = parameters as FindPeaksChemStationIntegratorParameters;
                // Any parameter object of another IFindPeaksParameters type is rejected.
                if (localParams == null)
                {
                    throw new System.ArgumentException("ChemStation Integrator requires parameters of type FindPeaksChemStationIntegratorParameters.");
                }

                m_psetIntSettings = localParams.IntegratorSettings;
                m_psetPeakFilters = localParams.PeakFilterParameters;
                m_psetRangeCollection = localParams.TimeRangeRestrictions;
                // Time-range restrictions are optional; a missing collection is replaced by one
                // that disables range filtering.
                if (m_psetRangeCollection == null)
                {
                    m_psetRangeCollection = new PSetTimeRangeCollection();
                    m_psetRangeCollection.UseRanges = false;    // There are no ranges.  A zero length range collection also works.
                }

                // Check required parameters.
                // Missing required parameters, may throw an exception.
                if ((m_psetIntSettings == null) || (m_psetPeakFilters == null))
                {
                    // Builds the list of missing sets for the message; if both are null it reads
                    // "PSetChemStationIntegratorSettings and PSetChromPeakFilter".
                    StringBuilder name = new StringBuilder();
                    if (m_psetIntSettings == null) name.Append("PSetChemStationIntegratorSettings");
                    if (m_psetPeakFilters == null)
                    {
                        if (name.Length > 0) name.Append(" and ");
                        name.Append("PSetChromPeakFilter");
                    }
                    throw new ArgumentException("ChemStation Integrator: Missing required input parameters of type " + name.ToString());
                }
            }
        }

        // Tests the chromatogram for integrateability
        private bool IsIntegrateableChromatogram(IBDAChromData chromData)
        {
            // Every device type not listed in the switch counts as integrateable.
            bool isIntegrateable = true;
            if (chromData == null) return false;

            switch (chromData.DeviceType)
            {
                case DeviceType.QqqMS:
                case DeviceType.QqqScan:
                case DeviceType.MS:
                    MSScanType scanType = chromData.MSScanType;
                    // For the three MS device types, a chromatogram whose scan type mixes MS/MS
                    // with MS is rejected unless it is cycle-summed.
                    if (BaseUtilities.IsScanTypeMixedMSMS_MS(scanType) && !chromData.IsCycleSummed)
                        return false;
                    break;
            }
            return isIntegrateable;
        }
        #endregion


        #region Convert Integrator Parameters to SCDA Algorithm Parameters
        // Convert MassHunter integrator parameters to equivalent SCDA algorithm parameters.
        private TwelveToneParameters GetScdaParameters()
        {
            // Starts from the library's default parameters. When settings are present, the three
            // setters override them in order: options, initial events, then timed events.
            TwelveToneParameters scdaParms = new TwelveToneParameters();
            if (m_psetIntSettings != null)
            {
                SetOptionValues(ref scdaParms);
                SetInitialEvents(ref scdaParms);
                SetTimedEvents(ref scdaParms);
            }
            return scdaParms;
        }
        private void SetOptionValues(ref TwelveToneParameters parms)
        {
            // Copies the ratio settings straight across, then maps the baseline correction and
            // tangent skim enums.
            if ((m_psetIntSettings == null) || (parms == null)) return;
            parms.BaselineParameters.PeakValleyRatio = m_psetIntSettings.PeakToValleyRatio;
            parms.SkimmingParameters.FSkimHeightRatio = m_psetIntSettings.FrontSkimHeightRatio;
            parms.SkimmingParameters.TSkimHeightRatio = m_psetIntSettings.TailSkimHeightRatio;
            parms.SkimmingParameters.ValleyRatio = m_psetIntSettings.SkimValleyRatio;

            // A BaselineCorrection value not listed here leaves the library's default correction
            // mode in place.
            switch (m_psetIntSettings.BaselineCorrection)
            {
                case BaselineCorrectionType.BaselinePeakBaseline:
                    parms.BaselineParameters.CorrectionMode = BaselineCorrection.PEAKBASE;
                    break;
                case BaselineCorrectionType.BaselineReset:
                    parms.BaselineParameters.CorrectionMode = BaselineCorrection.RESET;
                    break;
                case BaselineCorrectionType.BaselineStraight:
                    parms.BaselineParameters.CorrectionMode = BaselineCorrection.STRAIGHT;
                    break;
            }

            // Each of the four tangent skim modes maps to one library model; any other value keeps
            // the default.
            switch (m_psetIntSettings.TangentSkimMode)
            {
                case TangentSkimModeType.ForcedOff:
                    parms.SkimmingParameters.Model = TangentSkimModel.OFF;
                    break;
                case TangentSkimModeType.ForcedOn:
                    parms.SkimmingParameters.Model = TangentSkimModel.ON;
                    break;
                case TangentSkimModeType.Automatic:
                    parms.SkimmingParameters.Model = TangentSkimModel.AUTO;
                    break;
                case TangentSkimModeType.AutomaticChromPlusTwo:
                    parms.SkimmingParameters.Model = TangentSkimModel.AUTOCHROM2;
                    break;
            }
        }
        private void SetInitialEvents(ref TwelveToneParameters parms)
        {
            if ((m_psetIntSettings == null) || (parms == null)) return;

            // Rows are applied in table order, so if the same event appears twice the later row
            // wins.
            ICoreList<PSetIntegrationEvent> initialEvents = m_psetIntSettings.GetInitialEventsTable<PSetIntegrationEvent>();

            foreach (IPSetIntegrationEvent iPsetEvent in initialEvents)
            {
                IIntegrationEventInfo evInfo = iPsetEvent.IntegrationEvent;
                switch (evInfo.Event)
                {
                    case IntegrationEventType.InitialSlope:
                        // Each initial numeric event overwrites the matching peak-detection
                        // parameter with the event's value.
                        parms.PeakParameters.InitialSlope = (double)evInfo.EventValue;
                        break;
                    case IntegrationEventType.InitialWidth:
                        parms.PeakParameters.InitialWidth = (double)evInfo.EventValue;
                        break;
                    case IntegrationEventType.InitialAreaReject:
                        parms.PeakParameters.AreaReject = (double)evInfo.EventValue;
                        break;
                    case IntegrationEventType.InitialHeightReject:
                        parms.PeakParameters.HeightReject = (double)evInfo.EventValue;
                        break;
                    case IntegrationEventType.InitialShouldersMode:
                        // The event value holds a ShoulderModeType, which is mapped one-to-one
                        // onto the library's shoulders mode; an unlisted value leaves the default.
                        ShoulderModeType sm = (ShoulderModeType)evInfo.EventValue;
                        switch (sm)
                        {
                            case ShoulderModeType.Off: 
                                parms.SkimmingParameters.ShouldersMode = Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.ShouldersModeType.OFF;
                                break;
                            case ShoulderModeType.On:
                                parms.SkimmingParameters.ShouldersMode = Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.ShouldersModeType.ON;
                                break;
                            case ShoulderModeType.Indicated: 
                                parms.SkimmingParameters.ShouldersMode = Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.ShouldersModeType.INDICATED;
                                break;
                        }
                        break;
                    // Peak-width events have no initial-parameter counterpart here and are ignored
                    // in this table; they are handled as timed events.
                    case IntegrationEventType.InitialPeakWidthProportional:
                        break;
                    case IntegrationEventType.InitialPeakWidthAbsolute:
                        break;
                    default:
                        break;
                }
            }
        }

        private void SetTimedEvents(ref TwelveToneParameters parms)
        {
            if ((m_psetIntSettings == null) || (parms == null)) return;
            // Empties the library's timed-event list first, so the rows of the timed table become
            // its only timed events.
            parms.TimedEventClearAll();
            ICoreList<PSetIntegrationEvent> timedEventTable = m_psetIntSettings.GetTimedEventsTable<PSetIntegrationEvent>();

            foreach (IPSetIntegrationEvent iPsetEvent in timedEventTable)
            {
                IIntegrationEventInfo evInfo = iPsetEvent.IntegrationEvent;
                // A fresh event for each row, carrying that row's time; Value stays at its default
                // unless the case below sets it.
                TimedEvent te = new TimedEvent();

                te.Time = iPsetEvent.Time;
                switch (evInfo.Event)
                {
                    case IntegrationEventType.BeginWashPeaks:
                        // For the Begin... events, the boolean value chooses between the start
                        // code (true) and the matching end code (false).
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_START_WASH;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_END_WASH;
                        }
                        break;
                    case IntegrationEventType.InitialAreaReject:
                        te.EventCode = TimedEventType.P_TE_AREA;
                        // Area reject, drop-to-baseline and slope are the cases here that carry a
                        // numeric value.
                        te.Value = (double)evInfo.EventValue;
                        break;
                    case IntegrationEventType.BeginBaselineReset:
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_RESET;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_END_RESET;
                        }
                        break;
                    case IntegrationEventType.ResetBaseline:
                        // Single-point events such as reset baseline, valley detection,
                        // baseline-now and next-valley need only a code and a time.
                        te.EventCode = TimedEventType.P_TE_FORCE;
                        break;
                    case IntegrationEventType.BeginManualIntegration:
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_MANUAL;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_END_MANUAL;
                        }
                        break;
                    case IntegrationEventType.ForceValleyDetection:
                        te.EventCode = TimedEventType.P_TE_VALLEYS_ON;
                        break;
                    case IntegrationEventType.BeginDropBaseline:
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_GDROP;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_END_GDROP;
                        }
                        break;
                    case IntegrationEventType.BeginBaselineHold:
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_HOLD;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_END_HOLD;
                        }
                        break;
                    case IntegrationEventType.SetBaselineNow:
                        te.EventCode = TimedEventType.P_TE_BASELINE_NOW;
                        break;
                    case IntegrationEventType.BeginAreaSum:
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_AREA_SUM;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_END_AREA_SUM;
                        }
                        break;
                    case IntegrationEventType.ForceDropToBaseline:
                        te.EventCode = TimedEventType.P_TE_DROP_TO_BASE;
                        te.Value = (double)evInfo.EventValue;
                        break;
                    case IntegrationEventType.InitialPeakWidthProportional:
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_END_BUNCH;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_BUNCH;
                        }
                        break;
                    case IntegrationEventType.InitialPeakWidthAbsolute:
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_FIXED_WIDTH;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_END_FIXED_WIDTH;
                        }
                        break;
                    case IntegrationEventType.InitialShouldersMode:
                        ShoulderModeType sm = (ShoulderModeType)evInfo.EventValue;
                        // The shoulder mode value selects one of three codes.
                        switch (sm)
                        {
                            case ShoulderModeType.Off:
                                te.EventCode = TimedEventType.P_TE_SHOULDERS_OFF;
                                break;
                            case ShoulderModeType.On:
                                te.EventCode = TimedEventType.P_TE_SHOULDERS_ON;
                                break;
                            case ShoulderModeType.Indicated:
                                te.EventCode = TimedEventType.ShouldersExtended;
                                break;
                        }
                        break;
                    case IntegrationEventType.InitialSlope:
                        te.EventCode = TimedEventType.P_TE_SLOPE;
                        te.Value = (double)evInfo.EventValue;
                        break;
                    case IntegrationEventType.BeginNegativePeakDetection:
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_NEGATIVE;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_END_NEGATIVE;
                        }
                        break;
                    case IntegrationEventType.SetBaselineNextValley:
                        te.EventCode = TimedEventType.P_TE_NEXT_VALLEY;
                        break;
                    case IntegrationEventType.BeginSkimDetection:
                        if ((bool)evInfo.EventValue)
                        {
                            te.EventCode = TimedEventType.P_TE_SKIM;
                        }
                        else
                        {
                            te.EventCode = TimedEventType.P_TE_END_SKIM;
                        }
                        break;
                    case IntegrationEventType.BeginTangentSkimDetection:
                        te.EventCode = TimedEventType.P_TE_TANSKIM_MODE;
                        // The library receives one code with a numeric mode: ForcedOff gives 0.0,
                        // Automatic 2.0 and ForcedOn 3.0; any other mode keeps the default Value.
                        TangentSkimModeType tsm = (TangentSkimModeType)evInfo.EventValue; // Uses same enum as integration settings
                        switch (tsm)
                        {
                            case TangentSkimModeType.ForcedOff:
                                te.Value = 0.0;
                                break;
                            case TangentSkimModeType.Automatic:
                                te.Value = 2.0;
                                break;
                            case TangentSkimModeType.ForcedOn:
                                te.Value = 3.0;
                                break;
                        }
                        break;
                    default:
                        // Event types not mapped above are set to null so the check below skips
                        // them.
                        te = null;
                        break;
                }
                if (te != null)
                {
                    // Passes time, value and code separately instead of the TimedEvent object
                    // itself.
                    parms.AddTimedEvent(te.Time, te.Value, te.EventCode);
                }
            }
        }
       #endregion

        #region Other Conversion Routines
        private ISignalData GetScdaData(IBDAChromData data)
        {
            double[] x = data.XArray;
            float[] y = data.YArray;

            NonEquidistantSignalData scdaData = null;
            // Widens each float intensity to double, for example {1.5f, 2f} becomes {1.5, 2.0};
            // the library input pairs it with the original x array.
            double[] yd = new double[y.Length];
            for (int i = 0; i < y.Length; i++) yd[i] = y[i];

            scdaData = new NonEquidistantSignalData(x, yd);
            // The time unit is marked Insignificant, so the x values are passed to the library as
            // plain numbers.
            scdaData.XUnitType = TimeUnitType.Insignificant;

            return scdaData;
        }
        // x arrays are in increasing order.
        private List<IMinMaxRange> GetRangeLimits(IPSetRangeCollection rcPset)
        {
            // An empty list signals no range restriction to MakeLwChromPeakList; it is returned
            // when ranges are absent or switched off.
            List<IMinMaxRange> ranges = new List<IMinMaxRange>();

            if ((rcPset == null) || (!rcPset.UseRanges) || (rcPset.Ranges == null))
                return ranges;

            // Copy the ranges with start != end.
            foreach (IRange r in rcPset.Ranges)
            {
                // Null entries and zero-width ranges, for example Start = End = 2.0, are dropped;
                // other ranges are kept as given.
                if ((r != null) && (r.Start != r.End))
                {
                    ranges.Add(new MinMaxRange(r.Start, r.End));
                }
            }
            return ranges;
        }
        private ILwChromPeakList MakeLwChromPeakList(IBDAChromData chromData, List<Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak> scdaPkList, List<IMinMaxRange> rangeLimits, IPSetPeakFilter psetFilters)
        {
            // The result is always a new list, so empty or null library output gives an empty list
            // rather than null.
            ILwChromPeakList mlPkList = new LwChromPeakList();
            if ((scdaPkList == null) || (scdaPkList.Count == 0))
                return mlPkList;

            bool useRanges = rangeLimits.Count > 0;
            double heightThreshold = 0.0;
            double areaThreshold = 0.0;
            // Each filter is enabled by its own bit in PeakFilter; more than one may be on at
            // once.
            bool useAbsHeight = (((int)psetFilters.PeakFilter & (int)PeakFilterMask.PEAK_ABS_HEIGHT) > 0);
            bool usePctHeight = (((int)psetFilters.PeakFilter & (int)PeakFilterMask.PEAK_PCT_HEIGHT) > 0);
            bool useAbsArea = (((int)psetFilters.PeakFilter & (int)PeakFilterMask.PEAK_ABS_AREA) > 0);
            bool usePctArea = (((int)psetFilters.PeakFilter & (int)PeakFilterMask.PEAK_PCT_AREA) > 0);

            // Height & Area Filters
            double maxPkHeight = double.MinValue;
            double maxPkArea = double.MinValue;
            for (int i = 0; i < scdaPkList.Count; i++)
            {
                Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak scdaPk = scdaPkList[i];
                double pkArea = scdaPk.Area;
                if (pkArea > maxPkArea) maxPkArea = pkArea;
                if (scdaPk.RetentionHeight > maxPkHeight) maxPkHeight = scdaPk.RetentionHeight;
            }
            
            // When both absolute and percent filters are on, the larger threshold wins. For
            // example, an absolute height of 100 and 5% of a 4000 maximum (200) give 200. With a
            // filter off, its threshold stays 0.0, so only peaks with a negative value fail it.
            if (useAbsHeight) heightThreshold = psetFilters.PeakHeightAbsThreshold;
            if (usePctHeight)
            {
                double pctHeight = maxPkHeight * psetFilters.PeakHeightPctThreshold / 100.0;
                if (pctHeight > heightThreshold) heightThreshold = pctHeight;
            }

            if (useAbsArea) areaThreshold = psetFilters.PeakAreaAbsThreshold;
            if (usePctArea)
            {
                double pctArea = maxPkArea * psetFilters.PeakAreaPctThreshold / 100.0;
                if (pctArea > areaThreshold) areaThreshold = pctArea;
            }

            // Convert scdaPk to ILwPeak and save it in the return list
            for (int i = 0; i < scdaPkList.Count; i++)
            {
                Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak scdaPk = scdaPkList[i];
                bool keepIt = true;

                // Filter by ranges
                if (useRanges)
                {
                    keepIt = false;
                    double apexX = scdaPk.RetentionTime;
                    for (int rl = 0; rl < rangeLimits.Count; rl++)
                    {
                        IMinMaxRange limit = rangeLimits[rl];
                        if ((apexX >= limit.Start) && (apexX <= limit.End))
                        {
                            keepIt = true;
                            break;
                        }
                    }
                }

                // Check height & area limits
                if (keepIt)
                {
                    // A peak must meet both the area and the height threshold to survive.
                    if ((scdaPk.Area < areaThreshold) || (scdaPk.RetentionHeight < heightThreshold))
                        keepIt = false;
                }

                // Convert scdaPeak to LwChromPeak, set the peak characteristics, and save it in return collection
                if (keepIt)
                {
                    // Conversion must come before AddDerivedPeakData, which reads the StartX and
                    // EndX set here.
                    ILwChromPeak curPeak = GetMassHunterPeak(scdaPk);
                    AddDerivedPeakData(curPeak, scdaPk, chromData);
                    mlPkList.Add(curPeak);

                    // Truncate peak list to maximum allowed size if maximum peak count is on
                    if (((int)psetFilters.PeakFilter & (int)PeakFilterMask.PEAK_MAX_PEAK_COUNT) > 0)
                    {
                        long maxPkCount = psetFilters.MaximumPeakCount;
                        
                        if (mlPkList.Count > maxPkCount)
                        {
                            mlPkList.Sort(LwPeakAttribute.Height, SortDirection.Descending);
                            // The long limit is cast to int for Truncate.
                            mlPkList.Truncate((int)maxPkCount);
                            mlPkList.Sort(LwPeakAttribute.CenterX, SortDirection.Ascending);
                        }
                    }
                }
            }

            return mlPkList;
        }
        private ILwChromPeak GetMassHunterPeak(Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak scdaPk)
        {
            // Maps the library peak one field at a time. The start and end heights are narrowed to
            // float here and raised by the baseline in AddDerivedPeakData, and Width is stored as
            // Fwhm.
            ILwChromPeak mlPk = new LwChromPeak();
            mlPk.CenterX = scdaPk.RetentionTime;
            mlPk.Area = scdaPk.Area;
            mlPk.Height = scdaPk.RetentionHeight;
            mlPk.StartX = scdaPk.StartTime;
            mlPk.StartY = (float)scdaPk.StartHeight;
            mlPk.EndX = scdaPk.EndTime;
            mlPk.EndY = (float)scdaPk.EndHeight;
            mlPk.Fwhm = scdaPk.Width;
            return mlPk;
        }
        private void AddDerivedPeakData(ILwChromPeak iPk, Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak scdaPk, IBDAChromData chromData)
        {
            SetBaselineCoefficients(iPk, scdaPk);
            
            // Make an array to find important indices
            double[] xArray = chromData.XArray;
            float[] yArray = chromData.YArray;

            // Indices are those of the nearest data points to the library's start, end and apex
            // times.
            iPk.StartIndex = IndexAtX(scdaPk.StartTime, xArray, ClosestType.FirstInIncreasingOrder);
            iPk.EndIndex = IndexAtX(scdaPk.EndTime, xArray, ClosestType.FirstInIncreasingOrder);

            int apexIndex = IndexAtX(scdaPk.RetentionTime, xArray, ClosestType.FirstInIncreasingOrder);
            // ApexY is the raw intensity at the data point nearest the retention time, so it can
            // differ from Height, which comes from the library.
            iPk.ApexY = yArray[apexIndex];

            // The first two characters of the library's peak code give the start and end flags.
            SetStartEndFlags(iPk, scdaPk.PeakCode);
            SetPeakType(iPk, scdaPk.PeakType);

            double retentionBase = scdaPk.RetentionBase;
            long peakFlags = scdaPk.PeakFlags;

            // Make sure that the start Y and end Y agree with the baseline.
            IBaseline b = scdaPk.Base;
            // Adds the baseline value at each end to the library's start and end heights, so
            // StartY and EndY are on the same scale as the chromatogram intensities.
            double yStart = b.GetYValue(iPk.StartX);
            double yEnd = b.GetYValue(iPk.EndX);
            iPk.StartY = (float)(iPk.StartY + yStart);
            iPk.EndY = (float)(iPk.EndY + yEnd);
        }
        #endregion

        #region Private utility methods

        private bool IsMsData(IBDAChromData chromData)
        {
            // True for the five MS-related device types, false for all others.
            switch (chromData.DeviceType)
            {
                case DeviceType.MS:
                case DeviceType.QqqMS:
                case DeviceType.QqqMsHrRaw:
                case DeviceType.QqqScan:
                case DeviceType.MassSelectiveDetector:
                    return true;
            }
            return false;
        }

        // Returns the index of the x value at or closest to the given x value.  x's are assumed to be
        // in strictly increasing order.
        private int IndexAtX(double x, double[] xArray, ClosestType closestType)
        {
            // Array.BinarySearch returns the index on an exact match, or otherwise the bitwise
            // complement of the index of the first larger element.
            int result = Array.BinarySearch(xArray, x);
            if (result >= 0)
                return result;

            result = ~result;

            // Values beyond the last x give the last index, and values before the first x give
            // index 0.
            if (result >= xArray.Length)
                return result - 1;
            else if (result == 0)
                return result;
            else
            {
                // Between two points the nearer one wins, and a tie goes to the lower index. For
                // example, with {1, 2, 3} and x = 2.4, result is 2; the distances are 0.6 to 3 and
                // 0.4 to 2, so index 1 is returned.
                double dist1 = Math.Abs(xArray[result] - x);
                double dist2 = Math.Abs(xArray[result - 1] - x);
                if (dist1 < dist2)
                    return result;
                else
                    return result - 1;
            }
        }

        private void SetStartEndFlags(ILwChromPeak iPk, string code)
        {
            // Codes shorter than two characters leave both flags as they are; otherwise character
            // 0 sets the start flag and character 1 the end flag.
            if ((iPk != null) && (code.Length >= 2))
            {
                for (int i = 0; i <= 1; i++)
                {
                    LwPeakEndFlags flag = LwPeakEndFlags.None;
                    // For example, "BV" gives ValleyValley at the start and Skim at the end; M, G
                    // and any unknown character give None.
                    switch (code[i])
                    {
                        case 'B':
                        case 'b':
                            flag = LwPeakEndFlags.ValleyValley;
                            break;
                        case 'P':
                            flag = LwPeakEndFlags.PerpendicularDrop;
                            break;
                        case 'V':
                        case 'v':
                            flag = LwPeakEndFlags.Skim;
                            break;
                        case 'H':
                            flag = LwPeakEndFlags.Hook;
                            break;
                        case 'F':
                            flag = LwPeakEndFlags.EndOfLastPeak;
                            break;
                        case 'M':
                        case 'G':
                        default:
                            break;
                    }
                    if (i == 0)
                    {
                        iPk.BaseStartFlag = flag;
                    }
                    else
                    {
                        iPk.BaseEndFlag = flag;
                    }
                }
            }
        }

        private void SetPeakType(ILwChromPeak iPk, Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.PeakTypeEnum scdaType)
        {
        }

        private void SetBaselineCoefficients(ILwChromPeak ipk, Agilent.Chromatography.DataAnalysis.TwelveToneIntegrator.Interfaces.IPeak scdaPk)
        {
            // Copies the library's start and end baseline heights onto the peak unchanged.
            double sb = scdaPk.StartBase;
            double eb = scdaPk.EndBase;

            ipk.BaseStartY = sb;
            ipk.BaseEndY = eb;
        }
        #endregion
    }
}
