using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry
{
    /// <summary>
    /// This class has a set of functions, which can be used to manage the business logic for the application.
    /// </summary>
    public class AppBusinessManager : DataAnalysis.Compounds.DisposableBase
    {
		/// <summary>
		/// Flag which indicates that is operating in a 'special' Time units for mass spec mode
		/// and if so forces the operation to continue in Time units rather than defaulting
		/// to base on 'PSetXaxisUnits' setting.  Added specifically to allow for special testing
		/// on an opetional Quant application (Raptor) which operates with a TOF with Time -as-an-axis
		/// but without a backoffice application in place.
		/// </summary>
		bool TofTimeUnits()
		{
			// Check for special flags embeded in Validation file environment
			if (m_forceTofTimeUnits == "uninitialized")
			{
				// The flag is read once and cached in the field below; the sentinel value
				// "uninitialized" marks that no read has happened yet, so later calls skip the
				// lookup.
				m_forceTofTimeUnits = CoreUtilities.GetSpecialTestFlags();
			}

			// Only the exact lowercase value "timeunits" turns the mode on; any other value,
			// including null, leaves it off.
			if (m_forceTofTimeUnits == "timeunits")
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sentinel for lazy initialisation in TofTimeUnits; must differ from every value
		/// GetSpecialTestFlags can return, or the lookup would repeat or be skipped.
		/// </summary>
		string m_forceTofTimeUnits = "uninitialized";


		/// <summary>
		/// The am set store.
		/// </summary>
		private AppManager m_pSetStore;

		/// <summary>
		/// The m_ data file name.
		/// </summary>
		private string m_DataFileName = "";

		/// <summary>
		/// The m_ data access obj.
		/// </summary>
		private IDataAccess m_DataAccessObj = new DataAnalysis.DataAccess();

		// Cache of the background Spectrum for MassHunterSpectra Deconvolute so that we only have to compute it
		// when the pset changes.  This should fix the performance problem with backgound spectra in the deconvoluted spectrum view.
		IPSetExtractSpectrum m_cachedBackgroundSpecPset = null;
		/// <summary>
		/// Paired with m_cachedBackgroundSpecPset: the spectrum is reused only when a new request
		/// equals that stored request, so the two are always written together.
		/// </summary>
		ISpectrum m_cachedBackgroundSpec = null;

		/// <summary>
		/// The f filter propagator.
		/// </summary>
		private IFilterPropagator m_filterPropagator = new FilterPropagator();

		/// <summary>
		/// Initializes a new instance of the AppBusinessManager class.
		/// 
		/// </summary>
		///   Constructor which takes the AppManager which holds all of our psetStore.
		public AppBusinessManager(AppManager psetStore)
        {
            m_pSetStore = psetStore;
        }

		/// <summary>
		/// Read/Write property to indicate whether we should use the special deconvolution integration parameters
		/// when locating and defining the set of FindPeak parameters,
		/// </summary>
		internal bool UseDeconvolutionIntegrationParameters { get; set; }

		/// <summary>
		/// Releases resources used by this object.
		/// 
		/// </summary>
		///   
		///   Dispose data file name
		///   
		protected override void Cleanup()
        {
            // A null name means Cleanup already ran; the access object is then left alone and the
            // second Dispose only reaches the base cleanup.
            if (m_DataFileName != null)
            {
                if (m_DataFileName.Length > 0 && m_DataAccessObj != null)
                {                                
                    // The file is closed only if a name was recorded; OpenDataFile records the
                    // name even when opening failed, so this may also run after a failed open.
                    m_DataAccessObj.CloseDataFile();
                }
                // Clearing the reference makes later calls through DataAccessObject see null
                // instead of a closed object.
                m_DataAccessObj = null;

            }
            base.Cleanup();
        }
        /// <summary>
        /// Gets the data access object.
        /// 
        /// </summary>
        ///   Gets the expose the data access object for did.
        /// 
        /// <value/>
        public IDataAccess DataAccessObject
        {
            get { return m_DataAccessObj; }
        }
        /// <summary>
        /// Opens the data file.
        /// 
        /// </summary>
        ///   open a data file. It stores the file name in m_DataFileName.It also updates the cache in m_DataAccessObj
        /// <param name="strDataFileName">
        /// The str data file name.
        /// </param>
        /// <param name="actions">
        /// The actions.
        /// </param>
        public void OpenDataFile(string strDataFileName, ActionItemCollection actions)
		{
			Trace.WriteLineIf(Ts.TraceVerbose, Tm.Start);
			try
			{
				m_DataAccessObj.OpenDataFile(strDataFileName);
			}
			catch (IOException ioe)
			{
				throw new MSDAApplicationException(new QualUserMessage(QualMessage.OpenFile_0_FailedWithError_1, strDataFileName, ioe.Message));
			}
			finally
			{
				// Runs on success and failure alike, so after a failed open Cleanup will still try
				// to close this name.
				m_DataFileName = strDataFileName; // in the case of exception, we still want to update DataFileName
				Trace.WriteLineIf(Ts.TraceVerbose, Tm.Finish);
			}
		}

		/// <summary>
		/// Finds peaks in an interval.
		/// </summary>
		/// <param name="plot">The chromatogram or spectrum (i.e. plot) to search for peaks</param>
		/// <param name="selectedRanges">Ranges to integrate, may be null</param>
		/// <returns>The peaks found.</returns>
		public IPeakList FindPeaksInPlot(IFXData plot, RangeCollection selectedRanges)
		{
			IPeakList pkList = null;
			try
			{
				Trace.WriteLineIf(Ts.TraceVerbose, Tm.Start);				
				IFindPeaks peakFinder;
				IFindPeaksParameters peakFindParams;
				// Both out values stay null for a plot that is neither a mass spectrum nor a
				// chromatogram, and nothing is searched then.
				GetPeakFinderForPlot(plot, selectedRanges, out peakFinder, out peakFindParams);
				if (peakFinder != null)
				{
					pkList = FindPeaksInPlot(plot, peakFinder, peakFindParams);
				}
			}
			finally
			{
				Trace.WriteLineIf(Ts.TraceVerbose, Tm.Finish);
			}

			return pkList;
		}

		/// <summary>
		/// Checks whether plot is integrateable or not.
		/// </summary>
		/// <param name="fxData">Data to check.</param>
		/// <returns>True = peaks to be integrated.
		/// Otherwise, false.
		/// </returns>
		private bool IsIntegrateableChromatogram(IFXData fxData)
		{
			// The value starts true and every non-chromatogram keeps it, so only a mixed MS/MSMS
			// MS chromatogram that is not cycle summed can change the result.
			var retVal = true;
			// Check if the fxData is IChromatogram
			if (!(fxData is IChromatogram))
			{
				retVal = true;
			}

			// Check if the fxData is IMSChromatogram
			if (retVal && fxData is IMSChromatogram)
			{
				// Check if the MS Chrom Description MSDetails
				// If the MSScan type is of type Mixed MSMS and MS, then we should not
				// allow integration if the chromatogram is not cycle summed
				var chromDescription = fxData.Description as IMSChromDescription;
				// Assumes an IMSChromatogram always carries an IMSChromDescription; a description
				// of another type gives a null reference here.
				var msScanType = chromDescription.MSDetails.MSScanType;
				if (DataAnalysis.BaseUtilities.IsScanTypeMixedMSMS_MS(msScanType))
				{
					if (!(chromDescription.IsCycleSummed))
					{
						// This assignment is never seen by the caller: the branch always ends by
						// throwing, so the method either returns true or throws.
						retVal = false;

						IUserMessage userMessage = null;
						// The user message depends on the file, not on the chromatogram: with
						// fixed cycle length data integration is refused outright, otherwise the
						// user is told to cycle sum.
						var MSInfo = m_DataAccessObj.FileInformation.MSScanFileInformation;

						// If the fixed cycle length data is present, then integration is not possible
						if (MSInfo.IsFixedCycleLengthDataPresent())
						{
							userMessage = new QualUserMessage(QualMessage.MSG_Non_Integrateable_Chromatogram);
						}
						else
						{
							// If the fixed cycle length data is not present, then integration could be possible
							// if the chromatogram is cycle summed
							userMessage = new QualUserMessage(QualMessage.MSG_Non_Integrateable_Chromatogram_Cannot_Cycle_Summed);
						}

						// throw the application level exception.
						throw new MSDAApplicationException(userMessage);


					}
				}
			}

			return retVal;
		}

		

		/// <summary>
		/// Finds peaks in an interval.
		/// </summary>
		/// <param name="plot">The chromatogram or spectrum (i.e. plot) to search for peaks</param>
		/// <param name="peakFinder">An implementor of FindPeaks Interface</param>
		/// <param name="peakFindParams">Options required by implementors of the FindPeaks Interface</param>
		/// <returns>The peaks found.</returns>
		public IPeakList FindPeaksInPlot(IFXData plot, IFindPeaks peakFinder, IFindPeaksParameters peakFindParams)
		{
			IPeakList pkList = null;

			Trace.WriteLineIf(Ts.TraceVerbose, "Started peakfinding");

			// When integration is refused here, the plot's existing peak list is left untouched
			// and null is returned.
			if (IsIntegrateableChromatogram(plot))
			{
				// Do peak finding for unintegrated chromatograms
				peakFinder.FindPeaks(plot, peakFindParams, ref pkList);

				// if the integration results in No peaks found, check the last error of the integrator
				if (pkList != null && pkList.Count == 0)
				{
					// Only an empty list, not a null one, is checked for an integrator error; a
					// null list goes straight to the retry below.
					var aOp = pkList as ILastOperation;
					if (aOp != null)
					{
						IUserMessage newMessage = null;
						var lastError = aOp.LastError;
						switch (lastError)
						{
							// Codes 1, 2, 3, 4 and 6 are treated as hard integrator errors and
							// abort with the integrator's own message; any other code falls
							// through to the widened retry.
							case 3:
							case 2:
							case 6:
							case 1:
							case 4:
								// This should really be an exception, as Operation is designed to emit
								// exceptions. but the exception classes requires the native exception relating to
								// the data store, and it isnt available at this level when we have the core classes
								// as a external API.
								newMessage = new QualUserMessage(QualMessage.Integrator_Error, aOp.LastErrorMessage);
								throw new MSDAApplicationException(newMessage);
						}
					}
				}

				// Integration was not successful at the provided level of peak width    
				// Get current spinner value and extend both sides by max extension value
				if (pkList == null || pkList.Count < 1)
				{
					var msChrom = plot as IMSChromatogram;
					if (msChrom != null)
					{
						// The point count of the XY store decides whether a retry is tried; e.g.
						// 50 points retries, 5 or 100 points do not.
						var xDataPrev = msChrom.XYStore.Limits.Count;

						// Here we set the limits for the integration retries; 
						// This Functionality is pretty dodgy and will likely break with new integration implementations
						if ((xDataPrev > 5) && (xDataPrev < 100))
						{
							// time range extension and retry
							pkList = FindPeaksUtilities.ExtendAndIntegrate(msChrom, peakFinder, peakFindParams);
						}
					}
				}

				Trace.WriteLineIf(Ts.TraceVerbose, "Completed peakfinding");
				// Stored even when null or empty, so an earlier peak list is replaced by the
				// result of this run.
				plot.PeakList = pkList;

				// Unit conversion and labelling must follow the assignment above, because
				// SetupPeakList reads plot.PeakList.
				SetupPeakList(plot);
			}

			return pkList;
		}

		/// <summary>
		/// The manual integrate chromatogram.
		/// </summary>
		/// <param name="chromatogram">
		/// The chromatogram.
		/// </param>
		/// <param name="startX">
		/// The start x.
		/// </param>
		/// <param name="startY">
		/// The start y.
		/// </param>
		/// <param name="endX">
		/// The end x.
		/// </param>
		/// <param name="endY">
		/// The end y.
		/// </param>
		/// <param name="newlyAddedPeakKey">
		/// The newly added peak key.
		/// </param>
		/// <returns>
		/// The manually integrated peak keys.
		/// </returns> 
		public int[] ManuallyIntegrateChromatogram(IChromatogram chromatogram, double startX, double startY,
												   double endX, double endY, out int newlyAddedPeakKey)
		{
			// -1 stays the value when the integrator adds no new peak.
			newlyAddedPeakKey = -1; // Initialized as no peak created yet.
			int[] peakKeys = null;

			var manIntPSet = new PSetManualIntegration
			{
				TestForBadBaselines = true,
				Baseline1X = startX,
				Baseline1Y = startY,
				Baseline2X = endX,
				Baseline2Y = endY
			};

			// A null peak list means the chromatogram was never integrated; the integrator is then
			// chosen from the current settings, otherwise from the processing history so that
			// manual peaks match how the existing peaks were found.
			var pkList = chromatogram.PeakList;

			// The manual integration implementations should be patterned after the FindPeaks interface, so we can create a Find Peaks strategy
			// pattern for them.
			if (pkList == null)
			{
				// We have no peaks in this chrom, the type of the chromatogram will define the peak integrator.
				var chromDataType = AppHelper.GetQualDataType(chromatogram);
				var intSelParam =
					m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.IntegratorSelection, chromDataType, false)] as IPSetIntegratorSelection;

				// Assumes the integrator selection set is always present for this data type; a
				// missing entry gives a null reference here.
				if (intSelParam.IntegratorAlgorithm == IntegratorAlgorithm.Agile)
				{
					ManualIntegrationWithAgile(chromatogram, manIntPSet, ref newlyAddedPeakKey, ref peakKeys, ref pkList, AgileIntegratorVersion.CoreAgileIntegrator);					
				}
				else if (intSelParam.IntegratorAlgorithm == IntegratorAlgorithm.Agile2)
				{
					ManualIntegrationWithAgile(chromatogram, manIntPSet, ref newlyAddedPeakKey, ref peakKeys, ref pkList,
										  AgileIntegratorVersion.CoreAgileIntegrator2);
				}
				else
				{
					ManualIntegrationWithRTE(chromatogram, manIntPSet, ref newlyAddedPeakKey, ref peakKeys, ref pkList);					
				}
			}
			else // We have peaks already, need to find what type of processor we need to use to do the Manual Integration.
			{
				// Use the Peak List to get the integrator name.
				var peakFinderName = FindChromPeakFinderName(chromatogram);

				// The names compared here are the variation names recorded in history by the Agile
				// wrappers; an empty name, meaning no integrate step was found, falls back to RTE.
				if (peakFinderName == "Agile")
				{
					ManualIntegrationWithAgile(chromatogram, manIntPSet, ref newlyAddedPeakKey, ref peakKeys, ref pkList, AgileIntegratorVersion.CoreAgileIntegrator);
				}
				else if (peakFinderName == "Agile2")
				{
					ManualIntegrationWithAgile(chromatogram, manIntPSet, ref newlyAddedPeakKey, ref peakKeys, ref pkList, AgileIntegratorVersion.CoreAgileIntegrator2);
				}
				else
				{
					ManualIntegrationWithRTE(chromatogram, manIntPSet, ref newlyAddedPeakKey, ref peakKeys, ref pkList);					
				}
			}

			// The integrators work on the list passed by ref and may replace it, so the result is
			// written back before setup.
			chromatogram.PeakList = pkList;
			SetupPeakList(chromatogram); 
			return peakKeys;
		}


		private void ManualIntegrationWithRTE(IChromatogram chromatogram, IPSetManualIntegration manIntPSet, ref int newlyAddedPeakKey, ref int[] modifiedPeaks, ref IPeakList pkList)
		{
			IFindPeaks findPeaks = new FindPeaksGeneralChrom();
			// Guards against FindPeaksGeneralChrom losing manual support; the cast below relies on
			// it being that concrete type.
			if (findPeaks.SupportsManualPeakFinding == false)
			{
				string message = "Algorithm " + typeof(FindPeaksGeneralChrom).Name + "does not support manual integration";
				Trace.WriteLineIf(Ts.TraceError, message);
				throw new Exception(message);
			}

			var param = new FindPeaksManualGeneralChromParameters();
			var chromDataType = AppHelper.GetQualDataType(chromatogram);
			// Unlike automatic peak finding, manual integration always uses the non-deconvolution
			// parameter sets.
			param.PeakFinderParameters =
				m_pSetStore[
					 QualDAMethod.GetUsageKey(QualFunctionality.Integration, chromDataType, false)] as IPSetRTEIntegrator;

			param.PeakFilterParameters =
				m_pSetStore[
					 QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType, false)] as IPSetPeakFilter;

			param.ManualPeakParameters = manIntPSet;
			IFindPeaksParameters fpParameters = param;

			var manualIntegrator = findPeaks as FindPeaksGeneralChrom;
			modifiedPeaks = manualIntegrator.FindManualPeak(chromatogram, fpParameters, ref pkList,
															ref newlyAddedPeakKey);
		}

		private void ManualIntegrationWithAgile(IChromatogram chromatogram, IPSetManualIntegration manIntPSet, ref int newlyAddedPeakKey, ref int[] modifiedPeaks, ref IPeakList pkList, AgileIntegratorVersion integratorVersion)
		{
			IFindPeaks findPeaks = new CoreAgileIntegratorWrapper(integratorVersion);
			if (findPeaks.SupportsManualPeakFinding == false)
			{
				// The message names FindPeaksGeneralChrom although the integrator here is the
				// Agile wrapper.
				string message = "Algorithm " + typeof(FindPeaksGeneralChrom).Name + "does not support manual integration";
				Trace.WriteLineIf(Ts.TraceError, message);
				throw new Exception(message);
			}

			var param = new FindPeaksManualAgileParameters();
			// Agile manual integration reads the fixed Agile and chromatogram filter keys, not the
			// per-data-type usage keys used for RTE.
			param.PeakFinderParameters = m_pSetStore[QualDAMethod.ParamKeyAgileIntegrator] as IPSetCoreAgile;
			param.PeakFilterParameters = m_pSetStore[QualDAMethod.ParamKeyChromPeakFilters] as IPSetPeakFilter;

			param.ManualPeakParameters = manIntPSet;
			var fpParameters = param;

			var manualIntegrator = findPeaks as CoreAgileIntegratorWrapper;
			modifiedPeaks = manualIntegrator.FindManualPeak(chromatogram, fpParameters, ref pkList,
															ref newlyAddedPeakKey);
		}

		private string FindChromPeakFinderName(IChromatogram chromatogram)
		{
			if (chromatogram == null)
			{
				throw new NullReferenceException("Chromatogram is null!");
			}

			var pkList = chromatogram.PeakList;
			// Unreachable from ManuallyIntegrateChromatogram, which only calls this when a peak
			// list exists; returns empty for other callers.
			if (pkList == null)
			{
				// the caller is responsible for checking this condition and thus we will never 'return' here.
				return string.Empty;
			}

			var procHist = chromatogram.XYProcessingHistory;
			IAlgorithmInfo algo = null;

			// Walks only the first-operand chain from newest to oldest, so the most recent
			// integrate or manual integrate step wins.
			while (procHist != null)
			{
				algo = procHist.AlgorithmInfo;
				if (algo != null)
				{
					if (algo.Name == "Manual Integrate" || algo.Name == "Integrate")
					{
						return algo.VariationName;
					}
				}

				// Second operands are never examined; an integrate step recorded only there is not
				// found.
				procHist = procHist.FirstOperandProcessingHistory;
			}
			return string.Empty;
		}

		/// <summary>
		/// Closes a data file.
		/// </summary>
		public void CloseDataFile ()
		{
			Trace.WriteLineIf(Ts.TraceVerbose, "Enter CloseDataFile");

			// Tolerates a call after Cleanup, which nulls the access object.
			if (m_DataAccessObj == null)
			{
				Trace.WriteLineIf(Ts.TraceError, "DataAccessObject is not created");
				return;
			}

			try
			{
				m_DataAccessObj.CloseDataFile ();

				// Cleared only on success; if closing throws, the name is kept and Cleanup will
				// try to close again.
				m_DataFileName = "";
			}
			
			catch (Exception e)
			{
				Trace.WriteLineIf(Ts.TraceError, "CloseDataFile failed with error: {0}", e.Message);
				throw;
			}

			finally
			{
				Trace.WriteLineIf(Ts.TraceVerbose, "Exit CloseDataFile");
			}
		}

		/// <summary>
		/// The get peak finder for plot.
		/// </summary>
		/// <param name="plot">
		/// The plot.
		/// </param>
		/// <param name="selectedRanges">
		/// The selected ranges.
		/// </param>
		/// <param name="peakFinder">
		/// The peak finder.
		/// </param>
		/// <param name="peakFinderParams">
		/// The peak finder params.
		/// </param>
		public void GetPeakFinderForPlot(IFXData plot, RangeCollection selectedRanges, out IFindPeaks peakFinder, out IFindPeaksParameters peakFinderParams)
		{
			// Both outputs start null so callers can test peakFinder for null on plots of other
			// types.
			peakFinder = null;
			peakFinderParams = null;

			// Check if this is MSData Spectrum
			if (plot is IMassSpectrum)
			{
				GetPeakFinderFrorMassSpectrum(plot, ref peakFinder, ref peakFinderParams);
			}
			else if (plot is IChromatogram)
			{
				GetPeakFinderForChromatogram(plot as IChromatogram, selectedRanges, ref peakFinder,
											 ref peakFinderParams);
			}
		}

		/// <summary>
		/// Pass in a IntegratorAlgorithm enum and chromatogram type enum
		/// and return the Find Peaks parameter object which should
		/// be passed in to do peak finding
		/// 
		/// Does not currently support:
		///		FindPeaksMS
		///		CurveFit
		/// </summary>
		/// <param name="algo"></param>
		/// <param name="peakFilterOverride"></param>
		/// <returns></returns>
		public IFindPeaksParameters GetFindPeaksParameters(IntegratorAlgorithm algo, QualDataType chromDataType, IPSetPeakFilter peakFilterOverride, IPSetRangeCollection timeRangeOverride)
		{
			switch (algo)
			{
				// Unlike GetPeakFinderForChromatogram, every usage key here is built with the
				// deconvolution flag false, whatever UseDeconvolutionIntegrationParameters says.
				case IntegratorAlgorithm.RTE:
					var fpMSChromParamRTE = new FindPeaksGeneralChromParameters();
					fpMSChromParamRTE.PeakFinderParameters =
						m_pSetStore[
							QualDAMethod.GetUsageKey(QualFunctionality.Integration, chromDataType, false)] as IPSetRTEIntegrator;
					if (peakFilterOverride != null)
					{
						fpMSChromParamRTE.PeakFilterParameters = peakFilterOverride;
					}
					else
					{
						fpMSChromParamRTE.PeakFilterParameters =
							m_pSetStore[
								QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType, false)] as IPSetPeakFilter;
					}

					if (timeRangeOverride != null)
					{
						fpMSChromParamRTE.TimeRangeRestrictions = timeRangeOverride;
					}

					return fpMSChromParamRTE;

				// These integrators take no integrator settings through this parameter object,
				// only filters and time ranges.
				case IntegratorAlgorithm.OriginalMsMs:
				case IntegratorAlgorithm.LcMsMs:
				case IntegratorAlgorithm.LcMsMsFlat:
				case IntegratorAlgorithm.GcMsFlat:
				case IntegratorAlgorithm.GcMs:
					var fpMsMsChromParam = new FindPeaksMsMsChromParameters();

					if (peakFilterOverride != null)
					{
						fpMsMsChromParam.PeakFilterParameters = peakFilterOverride;
					}
					else
					{
						fpMsMsChromParam.PeakFilterParameters =
							m_pSetStore[
								QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType, false)] as IPSetPeakFilter;
					}

					if (timeRangeOverride != null)
					{
						fpMsMsChromParam.TimeRangeRestrictions = timeRangeOverride;
					}

					return fpMsMsChromParam;

				// The ChemStation settings set is taken whole from the store; no peak widths are
				// derived.
				case IntegratorAlgorithm.ChemStation:
					//ChemStation integrator settings are now defined by the UI and peak widths are not used	
					var fpChemStationParam = new FindPeaksChemStationIntegratorParameters();

					fpChemStationParam.IntegratorSettings =
						m_pSetStore[
							QualDAMethod.GetUsageKey(QualFunctionality.ChemStationIntegrator, chromDataType, false)] as IPSetChemStationIntegratorSettings;

					if (peakFilterOverride != null)
					{
						fpChemStationParam.PeakFilterParameters = peakFilterOverride;
					}
					else
					{
						fpChemStationParam.PeakFilterParameters =
							m_pSetStore[
								QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType, false)] as IPSetPeakFilter;
					}

					if (timeRangeOverride != null)
					{
						fpChemStationParam.TimeRangeRestrictions = timeRangeOverride;
					}

					return fpChemStationParam;

				case IntegratorAlgorithm.Layered:
					// Genie works on observed data where as RTE works on smoothed or cleaned data, so
					// integration settings can be different for each type of data
					var fpLayeredParam = new GenieFindPeaksParameters();
					// Set the Genie Integrator parameters
					var psetGenieIntegratorSettings =
						m_pSetStore[
							QualDAMethod.GetUsageKey(QualFunctionality.LayeredIntegrator, chromDataType, false)] as
						PSetGenieIntegratorSettings;

					fpLayeredParam.Parameters =
						QualUtilities.ConvertToGenieAlgorithmPSet(psetGenieIntegratorSettings);

					if (peakFilterOverride != null)
					{
						fpLayeredParam.PeakFilterParameters = peakFilterOverride;
					}
					else
					{
						fpLayeredParam.PeakFilterParameters =
							m_pSetStore[
								QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType, false)] as IPSetPeakFilter;
					}

					if (timeRangeOverride != null)
					{
						// The override is kept only when not null, so null leaves the parameter
						// object's default time restriction.
						fpLayeredParam.TimeRangeRestrictions = (IPSetRangeCollection)timeRangeOverride;
					}

					return fpLayeredParam;

				case IntegratorAlgorithm.Agile:
				case IntegratorAlgorithm.Agile2:
					var chromFilters = peakFilterOverride;
					if (chromFilters == null)
					{
						chromFilters =
						m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType, false)] as IPSetPeakFilter;
					}

					IFindPeaksParameters fpcoreAgileParams = null;
					if (timeRangeOverride != null)
					{
						// A time range override passes only its Ranges on;
						// InitializeAgileIntegratorParameters rebuilds a new collection with
						// UseRanges set true, so the override's own UseRanges value is not carried
						// over.
						fpcoreAgileParams = InitializeAgileIntegratorParameters(null, timeRangeOverride.Ranges, chromFilters, chromDataType);
					}
					else
					{
						fpcoreAgileParams = InitializeAgileIntegratorParameters(null, null, chromFilters, chromDataType);
					}
					
					return fpcoreAgileParams;
				// NIST is accepted by GetSelectedIntegrator but not here, so selecting it makes
				// this method throw.
				default:
					throw new Exception(algo + " is not supported.");
			}
		}

		/// <summary>
		/// The get peak finder for chromatogram.
		/// </summary>
		/// <param name="chrom">
		/// The chrom.
		/// </param>
		/// <param name="selectedRanges">
		/// The selected ranges.
		/// </param>
		/// <param name="peakFinder">
		/// The peak finder.
		/// </param>
		/// <param name="peakFinderParams">
		/// The peak finder params.
		/// </param>
		private void GetPeakFinderForChromatogram(IChromatogram chrom, RangeCollection selectedRanges, ref IFindPeaks peakFinder, ref IFindPeaksParameters peakFinderParams)
		{
			// The settings set is fetched before the integrator, and both read the same selection
			// key, so they agree on the algorithm.
			var integratorSettingParameterSet = GetSelectedIntegratorParamSet(chrom);

			var chromDataType = AppHelper.GetQualDataType(chrom);
			peakFinder = GetSelectedIntegrator(chromDataType);

			// The branches test the concrete type returned by GetSelectedIntegrator; every type
			// without its own branch, such as the MSMS and GC/LC integrators, falls to the last
			// branch.
			if (peakFinder is FindPeaksGeneralChrom)
			{
				var fpMSChromParam = new FindPeaksGeneralChromParameters();
				fpMSChromParam.PeakFinderParameters = integratorSettingParameterSet as IPSetRTEIntegrator;

				fpMSChromParam.PeakFilterParameters =
					m_pSetStore[
						QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType,
											   UseDeconvolutionIntegrationParameters)] as IPSetPeakFilter;

				// A null selection leaves TimeRangeRestrictions null, meaning the whole
				// chromatogram is searched.
				PSetTimeRangeCollection timeRange = null;
				if (selectedRanges != null)
				{
					timeRange = new PSetTimeRangeCollection();
					IPSetRangeCollection psetOfSelectedRanges = timeRange;
					psetOfSelectedRanges.Ranges = selectedRanges;
					psetOfSelectedRanges.UseRanges = true;
				}

				fpMSChromParam.TimeRangeRestrictions = timeRange;

				peakFinderParams = fpMSChromParam;
			}
			else if (peakFinder is FindPeaksChemStationIntegrator)
			{
				var fpChemStationParam = new FindPeaksChemStationIntegratorParameters();

				fpChemStationParam.IntegratorSettings =
					integratorSettingParameterSet as IPSetChemStationIntegratorSettings;
				fpChemStationParam.PeakFilterParameters =
					m_pSetStore[
						QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType,
											   UseDeconvolutionIntegrationParameters)] as IPSetPeakFilter;

				PSetTimeRangeCollection timeRange = null;
				if (selectedRanges != null)
				{
					timeRange = new PSetTimeRangeCollection();
					IPSetRangeCollection psetOfSelectedRanges = timeRange;
					psetOfSelectedRanges.Ranges = selectedRanges;
					psetOfSelectedRanges.UseRanges = true;
				}

				fpChemStationParam.TimeRangeRestrictions = timeRange;

				peakFinderParams = fpChemStationParam;
			}
			else if (peakFinder is DataAnalysis.GenieFindPeaks)
			{
				// Here the Genie filter uses the non-deconvolution key even when
				// UseDeconvolutionIntegrationParameters is set, unlike the other branches.
				peakFinderParams = new GenieFindPeaksParameters();
				var fpLayeredParam = peakFinderParams as IGenieFindPeaksParameters;
				var psetGenieIntegratorSettings =
					m_pSetStore[
						QualDAMethod.GetUsageKey(QualFunctionality.LayeredIntegrator, chromDataType,
											   UseDeconvolutionIntegrationParameters)] as PSetGenieIntegratorSettings;

				fpLayeredParam.Parameters =
					QualUtilities.ConvertToGenieAlgorithmPSet(psetGenieIntegratorSettings);


				fpLayeredParam.Filter =
					m_pSetStore[
						QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType, false)] as IPSetPeakFilter;

				PSetTimeRangeCollection timeRange = null;
				if (selectedRanges != null)
				{
					timeRange = new PSetTimeRangeCollection();
					IPSetRangeCollection psetOfSelectedRanges = timeRange;
					psetOfSelectedRanges.Ranges = selectedRanges;
					psetOfSelectedRanges.UseRanges = true;
				}

				fpLayeredParam.TimeRangeRestrictions = timeRange;
			}
			else if (peakFinder is CoreAgileIntegratorWrapper)
			{
				// CoreAgileIntegrator.CoreAgileIntegrator algorithm
				peakFinderParams = InitializeAgileIntegratorParameters(chrom, selectedRanges, null, chromDataType);
			}
			else
			{
				var fpMsMsChromParam = new FindPeaksMsMsChromParameters();

				fpMsMsChromParam.PeakFilterParameters =
					m_pSetStore[
						QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType,
											   UseDeconvolutionIntegrationParameters)] as IPSetPeakFilter;

				PSetTimeRangeCollection timeRange = null;
				if (selectedRanges != null)
				{
					timeRange = new PSetTimeRangeCollection();
					IPSetRangeCollection psetOfSelectedRanges = timeRange;
					psetOfSelectedRanges.Ranges = selectedRanges;
					psetOfSelectedRanges.UseRanges = true;
				}

				fpMsMsChromParam.TimeRangeRestrictions = timeRange;

				peakFinderParams = fpMsMsChromParam;
			}
		}

    	/// <summary>
		/// The initialize agile integrator parameters.
		/// </summary>
		/// <param name="chrom">
		/// The chrom.
		/// </param>
		/// <param name="selectedRanges">
		/// The selected ranges.
		/// </param>
		/// <param name="peakFilterOverride">
		/// The peak filter override.
		/// </param>
		/// <returns>
		/// The positive new child region.
		/// </returns>
		public IFindPeaksParameters InitializeAgileIntegratorParameters(
			IChromatogram chrom,
			RangeCollection selectedRanges,
			IPSetPeakFilter peakFilterOverride,
			QualDataType chromDataType)
		{
			// A fresh parameter object is built on each call, but the Agile settings set assigned
			// below is shared from the store and is modified in place.
			IFindPeaksParameters fpcoreAgileParams = new CoreAgileParameters();
			var coreAgileParams = fpcoreAgileParams as ICoreAgileFindPeaksParameters;

			PSetTimeRangeCollection timeRange = null;
			if (selectedRanges != null)
			{
				timeRange = new PSetTimeRangeCollection();
				IPSetRangeCollection psetOfSelectedRanges = timeRange;
				psetOfSelectedRanges.Ranges = selectedRanges;
				psetOfSelectedRanges.UseRanges = true;
			}

			coreAgileParams.TimeRangeRestrictions = timeRange;

			if (peakFilterOverride == null)
			{
				coreAgileParams.Filter =
					m_pSetStore[
						QualDAMethod.GetUsageKey(QualFunctionality.ChromPeakFilters, chromDataType,
											   UseDeconvolutionIntegrationParameters)] as IPSetPeakFilter;
			}
			else
			{
				coreAgileParams.Filter = peakFilterOverride;
			}

			var segmentRanges = new CoreList<double>();
			// Add time segments only if MS data is present in the file
			if (m_DataAccessObj.FileInformation.IsMSDataPresent())
			{
				var timeRanges = m_DataAccessObj.GetTimeSegmentRanges();
				// Convert the CoreArray into an array of doubles of same size as the Core array
				double[] segStartTimes = new double[timeRanges.Count];
				// Only segment start times are kept; e.g. segments 0-5 and 5-12 min give the list
				// 0, 5.
				for (int i = 0; i < timeRanges.Count; i++)
				{
					IRange range = timeRanges[i];
					segStartTimes[i] = range.Start;
				}

				foreach (var segStartTime in segStartTimes)
				{
					var retVal = (double)segStartTime;
					segmentRanges.Add(retVal);
				}
			}

			coreAgileParams.AgileIntegratorSettings =
				m_pSetStore[QualDAMethod.ParamKeyAgileIntegrator] as IPSetCoreAgile;

			// Smoothing is detected from the chromatogram's text form containing "Smo"; any other
			// chromatogram resets the width to 0.
			if (chrom != null && chrom.ToString().Contains("Smo"))
			{
				var smoothParams = GetPSetSmoothing(chrom);
				if (smoothParams != null)
					coreAgileParams.AgileIntegratorSettings.SmoothFunctionWidth = smoothParams.FunctionWidth;
				else coreAgileParams.AgileIntegratorSettings.SmoothFunctionWidth = 0;

			}
			else
				coreAgileParams.AgileIntegratorSettings.SmoothFunctionWidth = 0;

			// Also written to the shared store set, replacing segments left by an earlier file.
			coreAgileParams.AgileIntegratorSettings.TimeSegments = segmentRanges;

			return fpcoreAgileParams;
		}

		/// <summary>
		/// The get pset smoothing.
		/// </summary>
		/// <param name="fxData">
		/// The fx data.
		/// </param>
		/// <returns>
		/// The if smoothing parameters found else null.
		/// </returns>
		private IPSetSmoothing GetPSetSmoothing(IFXData fxData)
		{


			if (fxData != null)
			{
				var xyProcHistory = fxData.XYProcessingHistory;

				while (xyProcHistory != null)
				{
					// Assumes every history node has AlgorithmInfo; a node without it gives a null
					// reference here.
					if (xyProcHistory.AlgorithmInfo.Name == "Smooth")
					{
						var paramSetListForAlgo = xyProcHistory.AlgorithmInfo.ParameterSets;
						IPSetSmoothing psetSmooth = null;

						// Returns the first smoothing set of the newest Smooth step; a Smooth step
						// without such a set lets the walk continue to older steps.
						for (int indexPSet = 0; indexPSet < paramSetListForAlgo.Count; indexPSet++)
						{
							psetSmooth = paramSetListForAlgo[indexPSet] as IPSetSmoothing;
							if (psetSmooth != null)
							{
								return psetSmooth;
							}
						}
					}

					xyProcHistory = xyProcHistory.FirstOperandProcessingHistory;
				}
			}

			return null;
		}


		/// <summary>
		/// The get selected integrator param set.
		/// </summary>
		/// <param name="chrom">
		/// The chrom.
		/// </param>
		/// <returns>
		/// The <see cref="IPSetPeakFind"/>.
		/// </returns>
		public IPSetPeakFind GetSelectedIntegratorParamSet(IChromatogram chrom)
		{
			var chromDataType = AppHelper.GetQualDataType(chrom);
			return GetSelectedIntegratorParamSet(chromDataType);
		}

		/// <summary>
		/// The get selected integrator param set.
		/// </summary>
		/// <param name="chromDataType">
		/// The chrom data type.
		/// </param>
		/// <returns>
		/// The <see cref="IPSetPeakFind"/>.
		/// </returns>
		public IPSetPeakFind GetSelectedIntegratorParamSet(QualDataType chromDataType)
		{
			// Check if the integrator type selection is still revelant for workspace
			IPSetPeakFind psetIntegratorParam = null;

			// The selection, and therefore the integrator, follows
			// UseDeconvolutionIntegrationParameters, so the same data type can use different
			// integrators in the two modes.
			var intSelParam =
				m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.IntegratorSelection, chromDataType, UseDeconvolutionIntegrationParameters)] as IPSetIntegratorSelection;

			switch (intSelParam.IntegratorAlgorithm)
			{
				case IntegratorAlgorithm.RTE:
					psetIntegratorParam =
						m_pSetStore[
							QualDAMethod.GetUsageKey(QualFunctionality.Integration, chromDataType, UseDeconvolutionIntegrationParameters)] as
						IPSetPeakFind;
					break;
				case IntegratorAlgorithm.OriginalMsMs:
				case IntegratorAlgorithm.LcMsMs:
				case IntegratorAlgorithm.LcMsMsFlat:
				case IntegratorAlgorithm.GcMsFlat:
				case IntegratorAlgorithm.GcMs:
				// NIST shares the MSMS integrator settings set with the other MSMS and GC/LC
				// integrators.
				case IntegratorAlgorithm.NIST:

					psetIntegratorParam =
						m_pSetStore[QualDAMethod.ParamKeyMsMsIntegrator] as IPSetPeakFind;
					break;

				case IntegratorAlgorithm.ChemStation:
					psetIntegratorParam =
						m_pSetStore[
							QualDAMethod.GetUsageKey(QualFunctionality.ChemStationIntegrator, chromDataType, UseDeconvolutionIntegrationParameters)] as IPSetPeakFind;
					break;

				case IntegratorAlgorithm.Layered:
					var genieParams =
						m_pSetStore[
							QualDAMethod.GetUsageKey(QualFunctionality.LayeredIntegrator, chromDataType, UseDeconvolutionIntegrationParameters)] as PSetGenieIntegratorSettings;

					// The Layered settings are converted on each call, so the result is a new
					// object rather than the stored set.
					psetIntegratorParam =
						QualUtilities.ConvertToGenieAlgorithmPSet(genieParams);
					break;

				case IntegratorAlgorithm.Agile:
				case IntegratorAlgorithm.Agile2:
					psetIntegratorParam =
						m_pSetStore[QualDAMethod.ParamKeyAgileIntegrator] as IPSetPeakFind;
					break;

				default:
					throw new Exception(intSelParam.IntegratorAlgorithm + " is not supported.");
			}

			return psetIntegratorParam;
		}

		/// <summary>
		/// The get selected integrator.
		/// </summary>
		/// <param name="chromDataType">
		/// The chrom data type.
		/// </param>
		/// <returns>
		/// The <see cref="IFindPeaks"/>.
		/// </returns>
		public IFindPeaks GetSelectedIntegrator(QualDataType chromDataType)
		{
			// Check if the integrator type selection is still revelant for workspace
			var intSelParam =
				m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.IntegratorSelection, chromDataType, UseDeconvolutionIntegrationParameters)] as IPSetIntegratorSelection;

			switch (intSelParam.IntegratorAlgorithm)
			{
				case IntegratorAlgorithm.RTE:
					return new FindPeaksGeneralChrom();

				case IntegratorAlgorithm.OriginalMsMs:
					return new OriginalMsMsInt();

				case IntegratorAlgorithm.LcMsMsFlat:
					return new LcMsMsIntFlatBase();

				case IntegratorAlgorithm.GcMsFlat:
					return new GcMsIntFlatBase();

				case IntegratorAlgorithm.LcMsMs:
					return new LcMsMsIntCurvedBase();

				case IntegratorAlgorithm.GcMs:
					return new GcMsIntCurvedBase();

				case IntegratorAlgorithm.NIST:
					return new MsMsIntPlayground();

				case IntegratorAlgorithm.ChemStation:
					return new FindPeaksChemStationIntegrator();

				case IntegratorAlgorithm.Layered:
					return new DataAnalysis.GenieFindPeaks();

				case IntegratorAlgorithm.Agile:
					return new CoreAgileIntegratorWrapper(AgileIntegratorVersion.CoreAgileIntegrator);

				case IntegratorAlgorithm.Agile2:
					return new CoreAgileIntegratorWrapper(AgileIntegratorVersion.CoreAgileIntegrator2);

				default:
					throw new Exception(intSelParam.IntegratorAlgorithm + " is not supported.");
			}
		}

		/// <summary>
		/// The get peak finder from mass spectrum.
		/// </summary>
		/// <param name="plot">
		/// The plot.
		/// </param>
		/// <param name="peakFinder">
		/// The peak finder.
		/// </param>
		/// <param name="peakFinderParams">
		/// The peak finder params.
		/// </param>
		public void GetPeakFinderFrorMassSpectrum(IFXData plot, ref IFindPeaks peakFinder, ref IFindPeaksParameters peakFinderParams)
		{
			var massSpectrum = plot as IMassSpectrum;
			var spectrumDataType = AppHelper.GetQualDataType(massSpectrum);

			// Spectra always use FindPeaksMS regardless of the integrator selection, which applies
			// only to chromatograms.
			peakFinder = new FindPeaksMS();
			var fpMSChromParam = new FindPeaksMSParameters();

			fpMSChromParam.TOFParameters =
				m_pSetStore[
					QualDAMethod.GetUsageKey(QualFunctionality.TofPeakFind, spectrumDataType, false)] as IPSetTofPeakFinder;

			fpMSChromParam.PeakFilterParameters =
				m_pSetStore[
					QualDAMethod.GetUsageKey(QualFunctionality.MsPeakFilters, spectrumDataType, false)] as IPSetPeakFilter;

			fpMSChromParam.ChargeStateParameters = GetAppropriateChargeStateParameters(massSpectrum);

			peakFinderParams = fpMSChromParam;
		}

		/// <summary>
		/// The get peak finder for ri deconvolute.
		/// </summary>
		/// <param name="spectrum">
		/// The spectrum.
		/// </param>
		/// <param name="peakFinder">
		/// The peak finder.
		/// </param>
		/// <param name="peakFinderParams">
		/// The peak finder params.
		/// </param>
		public void GetPeakFinderForRiDeconvolute(IMassSpectrum spectrum, out IFindPeaks peakFinder, out IFindPeaksParameters peakFinderParams)
		{
			var spectrumType = AppHelper.GetQualDataType(spectrum);

			peakFinder = new FindPeaksMS();
			var fpMSChromParam = new FindPeaksMSParameters();

			fpMSChromParam.TOFParameters =
				m_pSetStore[
					QualDAMethod.GetUsageKey(QualFunctionality.TofPeakFind, spectrumType, false)] as IPSetTofPeakFinder;

			// RI deconvolution has its own fixed filter and charge state keys instead of the
			// per-data-type keys used for other spectra.
			fpMSChromParam.PeakFilterParameters =
				m_pSetStore[
					QualDAMethod.ParamKeyRIDeconvolutionPeakFilters] as IPSetPeakFilter;

			fpMSChromParam.ChargeStateParameters =
				m_pSetStore[QualDAMethod.ParamKeyRIDeconvolutionChargeStateAssignment] as IPSetChargeStateAssignment;

			peakFinderParams = fpMSChromParam;
		}

		/// <summary>
		/// The smooth chromatogram.
		/// </summary>
		/// <param name="chromToSmooth">
		/// The chrom to smooth.
		/// </param>
		/// <param name="smoothParams">
		/// The smooth params.
		/// </param>
		/// <returns>
		/// The <see cref="IChromatogram"/>.
		/// </returns>
		internal IChromatogram SmoothChromatogram(IChromatogram chromToSmooth, IPSetSmoothing smoothParams)
		{
			// The clone is smoothed so the caller's chromatogram stays unchanged; results are
			// cleared because peaks of the input do not fit the smoothed trace.
			var smoothedChrom = chromToSmooth.Clone();
			smoothedChrom.ClearResults();
			// remove temp state information if any exists in the clone
			IObjectMath2D ompath = new ObjMath2D();

			ompath.Smooth(smoothedChrom, smoothParams);

			return smoothedChrom;
		}

		/// <summary>
		/// The find peaks in spectrum.
		/// </summary>
		/// <param name="spectrumToSmooth">
		/// The spectrum to smooth.
		/// </param>
		/// <param name="smoothParams">
		/// The smooth params.
		/// </param>
		/// <returns>
		/// The <see cref="ISpectrum"/>.
		/// </returns>
		internal ISpectrum SmoothSpectrum(ISpectrum spectrumToSmooth, IPSetSmoothing smoothParams)
		{
			// Unlike SmoothChromatogram, the clone keeps its results and then has its peaks found
			// again on the smoothed data.
			var smoothedSpec = spectrumToSmooth.Clone();

			IObjectMath2D ompath = new ObjMath2D();


			ompath.Smooth(smoothedSpec, smoothParams);
			FindPeaksInPlot(smoothedSpec, null);

			return smoothedSpec;
		}

		/// <summary>
		/// The deconvolute spectrum.
		/// </summary>
		/// <param name="spectrumToDeconvolute">
		/// The spectrum to deconvolute.
		/// </param>
		/// <param name="deconParams">
		/// The decon params.
		/// </param>
		/// <returns>
		/// The deconvoluted <see cref="Spectrum"/>.
		/// </returns>
		internal ISpectrum DeconvoluteSpectrum(ISpectrum spectrumToDeconvolute, IPSetRiDeconvolution deconParams)
		{
			// Make a copy so that the original doens't get modified
			var deconvolutedSpectrum = spectrumToDeconvolute.Clone();

			// Deconvolution uses math primitives to determine the molecule distribution and mass of the molecule.
			// For RI Spectra in particular it will re-create file information from the spectral scan data itself, which can't get everything we need like acquired mass range and 
			// so we need to pass the original fileInformation through to make sure the deconvoluted spectrum is set up properly.
			var massOb = deconvolutedSpectrum as IFXData;
			IMsMath2D msMath = new MsMath2D();
			// The open file's information is passed because RI deconvolution would otherwise
			// rebuild it from the scan and lack values such as the acquired mass range.
			msMath.RiDeconvolute(massOb, deconParams, DataAccessObject.FileInformation);

			FindPeaksInPlot(deconvolutedSpectrum, null);
			return deconvolutedSpectrum; // Return the deconvoluted spectrum
		}

		/// <summary>
		/// Returns chromatograms extracted per PSetExtractChrom parameter.
		/// </summary>
		/// <param name="extractChromParamSet"></param>
		/// <param name="excludeMassParamSet"></param>
		/// <param name="arrSpectra"></param>
		/// <returns></returns>
		public IChromatogram[] ExtractChromatogram(IPSetExtractChrom extractChromParamSet,IPSetExcludeMass excludeMassParamSet, ISpectrum[] arrSpectra)
		{
			// An empty or null spectrum array leaves the request as given.
			extractChromParamSet = GetChromDefinitionFromSpectra(extractChromParamSet, arrSpectra);
			return DataAccessObject.ReadChromatogram(extractChromParamSet,excludeMassParamSet);
		}

		/// <summary>
		/// The get eic chrom definition from spectra.
		/// </summary>
		/// <param name="extractChromParamSet">
		/// The extract chrom param set.
		/// </param>
		/// <param name="arrSpectra">
		/// The arr spectra.
		/// </param>
		/// <returns>
		/// The <see cref="IPSetExtractChrom"/>.
		/// </returns>
		public IPSetExtractChrom GetEICChromDefinitionFromSpectra(IPSetExtractChrom extractChromParamSet, ISpectrum[] arrSpectra)
		{
			if (arrSpectra == null)
			{
				return extractChromParamSet;
			}

			// Null and empty arrays both return the request unchanged; only a non-empty array
			// rebuilds it from the spectra.
			if (arrSpectra.Length <= 0)
			{
				return extractChromParamSet;
			}

            // Builds a new request from the chromatogram type and mass ranges of the given set;
            // its other settings are not passed on.
            extractChromParamSet = m_filterPropagator.CreateChromatogramRequest(extractChromParamSet.ChromatogramType, extractChromParamSet.IncludeMassRanges, arrSpectra);
			
			 return extractChromParamSet;
		}			
		
		/// <summary>
		/// The get chrom definition from spectra.
		/// </summary>
		/// <param name="extractChromParamSet">
		/// The extract chrom param set.
		/// </param>
		/// <param name="arrSpectra">
		/// The arr spectra.
		/// </param>
		/// <returns>
		/// The <see cref="IPSetExtractChrom"/>.
		/// </returns>
		public IPSetExtractChrom GetChromDefinitionFromSpectra(
			IPSetExtractChrom extractChromParamSet, ISpectrum[] arrSpectra)
		{
			if (arrSpectra == null)
			{
				return extractChromParamSet;
			}

			if (arrSpectra.Length <= 0)
			{
				return extractChromParamSet;
			}

			// Unlike GetEICChromDefinitionFromSpectra, the whole set is passed on, so its other
			// settings can be kept.
			extractChromParamSet =
				m_filterPropagator.CreateChromatogramRequest(
					extractChromParamSet, arrSpectra);

			return extractChromParamSet;
		}

		/// <summary>
		/// The extract spectrum.
		/// </summary>
		/// <param name="rangeCol">
		/// The range col.
		/// </param>
		/// <param name="arrChroms">
		/// The arr chroms.
		/// </param>
		/// <param name="backgroundSpectra">
		/// The background spectra.
		/// </param>
		/// <param name="typeOfSpectrum">
		/// The type of spectrum.
		/// </param>
		/// <returns>
		/// The <see cref="Spectrum[]"/>.
		/// </returns>
		public ISpectrum[] ExtractSpectrum(RangeCollection rangeCol, IChromatogram[] arrChroms, ISpectrum[] backgroundSpectra, SpecType typeOfSpectrum)
		{
			var specRequest = m_filterPropagator.CreateSpectrumRequest(DataAccessObject.DesiredMSStorageTypeToUse, arrChroms, rangeCol);
			// Unspecified keeps the type chosen by the propagator from the chromatograms.
			if (typeOfSpectrum != SpecType.Unspecified)
			{
				FilterPropagator.ChangeSpecTypeOfSpectrumRequest(specRequest, typeOfSpectrum);
			}

			return ExtractSpectrum(specRequest, backgroundSpectra);
		}


		internal void SetExtractDataOption(ActionItemCollection actions)
		{
			// The extraction modes are applied before the file format is checked, so a mismatch
			// only produces a warning and does not block the setting.
			var psetSOD = m_pSetStore[QualDAMethod.ParamKeyStoredDataOptions] as IPSetStoredDataOptions;

			DataAccessObject.DesiredMSStorageTypeToUse = psetSOD.ExtractionMode;

			// A static setting: it changes chromatogram extraction for every PSetExtractChrom, not
			// only this file.
			PSetExtractChrom.ChromExtractionFormat = psetSOD.ChromExtractionMode;

			bool bIsMismatch = false;
			bool bIsSpecMismatch = false;
			bool bIsChromeMismatch = false;

			// Files without MS scan information skip the check; the modes set above still apply.
			if (m_DataAccessObj.FileInformation.MSScanFileInformation == null)
			{
				return;
			}

			var storageMode = m_DataAccessObj.FileInformation.MSScanFileInformation.SpectraFormat;

			// External scan record storage cannot supply ProfileElsePeak, and peak storage cannot
			// supply Profile; other pairs raise no warning.
			if (storageMode == MSStorageMode.ExternalScanRecord)
			{
				if (psetSOD.ExtractionMode == DesiredMSStorageType.ProfileElsePeak ||
					psetSOD.ChromExtractionMode == DesiredMSStorageType.ProfileElsePeak)
				{
					bIsMismatch = true;

					if (psetSOD.ExtractionMode == DesiredMSStorageType.ProfileElsePeak)
					{
						bIsSpecMismatch = true;
					}

					if (psetSOD.ChromExtractionMode == DesiredMSStorageType.ProfileElsePeak)
					{
						bIsChromeMismatch = true;
					}
				}

			}
			else if (storageMode == MSStorageMode.Peak)
			{
				if (psetSOD.ExtractionMode == DesiredMSStorageType.Profile ||
					psetSOD.ChromExtractionMode == DesiredMSStorageType.Profile)
				{
					bIsMismatch = true;

					if (psetSOD.ExtractionMode == DesiredMSStorageType.Profile)
					{
						bIsSpecMismatch = true;
					}

					if (psetSOD.ChromExtractionMode == DesiredMSStorageType.Profile)
					{
						bIsChromeMismatch = true;
					}
				}
			}

			// At most one message is added: a combined one when both modes mismatch, otherwise one
			// for the side that mismatches.
			if (bIsMismatch)
			{
				if (bIsSpecMismatch)
				{
					if (bIsChromeMismatch)
					{
						actions.AddUserMessage(new QualUserMessage(QualMessage.SpectrumExtractDataFormat_0_ChromExctractionDataFormat_1_DoesNotMatchStoredDataFormat_2_OfFile_3, BaseUtilities.GetEnumString(psetSOD.ExtractionMode, true), BaseUtilities.GetEnumString(psetSOD.ChromExtractionMode, true), BaseUtilities.GetEnumString(storageMode, true), Path.GetFileName(m_DataAccessObj.DataFileName)));
						return;
					}
				}

				if (bIsSpecMismatch)
				{
					actions.AddUserMessage(new QualUserMessage(QualMessage.SpectrumExctractionDataFormat_0_DoesNotMatchStoredDataFormat_1_OfFile_2, BaseUtilities.GetEnumString(psetSOD.ExtractionMode, true), BaseUtilities.GetEnumString(storageMode, true), Path.GetFileName(m_DataAccessObj.DataFileName)));
				}
				else
				{
					if (bIsChromeMismatch)
					{
						actions.AddUserMessage(new QualUserMessage(QualMessage.ChromExctractionDataFormat_0_DoesNotMatchStoredDataFormat_1_OfFile_2, BaseUtilities.GetEnumString(psetSOD.ChromExtractionMode, true), BaseUtilities.GetEnumString(storageMode, true), Path.GetFileName(m_DataAccessObj.DataFileName)));
					}
				}
			}
		}

		/// <summary>
		/// The extract spectrum.
		/// </summary>
		/// <param name="specRequest">
		/// The spec request.
		/// </param>
		/// <param name="backgroundSpectra">
		/// The background spectra.
		/// </param>
		/// <returns>
		/// The <see cref="Spectrum[]"/>.
		/// </returns>
		internal ISpectrum[] ExtractSpectrum(IPSetExtractSpectrum specRequest, ISpectrum[] backgroundSpectra)
		{
            // The default extraction also finds peaks in each spectrum.
            return ExtractSpectrum(specRequest, backgroundSpectra, true);
		}

        /// <summary>
        /// The extract spectrum.
        /// </summary>
        /// <param name="specRequest">
        /// The spec request.
        /// </param>
        /// <param name="backgroundSpectra">
        /// The background spectra.
        /// </param>
        /// <param name="doPeakFind">
        /// Whether to find peaks in the extracted spectra.
        /// </param>
        /// <returns>
        /// The <see cref="Spectrum[]"/>.
        /// </returns>
        internal ISpectrum[] ExtractSpectrum(IPSetExtractSpectrum specRequest, ISpectrum[] backgroundSpectra, bool doPeakFind)
        {
			// Avoid 'mass' type units requests if this is a TOF in timeunits forced mode
	  		if (TofTimeUnits())
			{
				// Changes the caller's request object, not a copy.
				specRequest.MassUnits = false;
			}

			ISpectrum[] arrSpec = null;


			// RI requests ignore background spectra even when some are given.
			if ((backgroundSpectra == null) || backgroundSpectra.Length == 0 || specRequest.SpectrumType == SpecType.RI)
			{
				arrSpec = DataAccessObject.ReadSpectrum(specRequest);
			}
			else
			{
				arrSpec = DataAccessObject.ReadSpectrum(specRequest, backgroundSpectra);
			}

			// A null read is passed on as null; an empty array is returned as is.
			if (arrSpec == null)
			{
				return null;
			}
            if (doPeakFind)
            {
                for (int i = 0; i < arrSpec.Length; i++)
                {
                    FindPeaksInPlot(arrSpec[i], null);
                }
            }

			return arrSpec;
		}

		/// <summary>
		/// The add spectrum.
		/// </summary>
		/// <param name="spec1">
		/// The spec 1.
		/// </param>
		/// <param name="spec2">
		/// The spec 2.
		/// </param>
		/// <returns>
		/// The new spectrum.
		/// </returns>
		public ISpectrum AddSpectrum(ISpectrum spec1, ISpectrum spec2)
		{
			// m_math is static, so one math instance is shared by all managers.
			var sumSpec = m_math.Add(spec1, spec2) as ISpectrum;

			if (sumSpec == null)
			{
				Trace.WriteLineIf(Ts.TraceError, "null spectrum returned by math lib ");
				return null;
			}

			FindPeaksInPlot(sumSpec, null);
			return sumSpec;
		}

		/// <summary>
		/// The subtract spectrum.
		/// </summary>
		/// <param name="spec1">
		/// The spec 1.
		/// </param>
		/// <param name="spec2">
		/// The spec 2.
		/// </param>
		/// <returns>
		/// The subtracted spectrum.
		/// </returns>
		public ISpectrum SubtractSpectrum(ISpectrum spec1, ISpectrum spec2	)
		{
			bool suppressNegativeYValues = true;
			// Negative values are kept only when both spectra are UV; any mass spectrum involved
			// suppresses them.
			if (AppHelper.IsUVSpectra(spec1.Description) && AppHelper.IsUVSpectra(spec2.Description))
			{
				suppressNegativeYValues = false;
			}

			var diffSpec = m_math.Subtract(spec1, spec2, suppressNegativeYValues) as ISpectrum;

			if (diffSpec == null)
			{
				Trace.WriteLineIf(Ts.TraceError, "null spectrum returned by math lib ");
				return null;
			}

			var isUvSpectrum = (diffSpec.Description.SpecType == SpecType.Uv);
			// Peak finding is skipped for UV results and for results with no points, and any
			// inherited peak list is removed.
			if ((diffSpec.XYStore.Limits.Count == 0) || isUvSpectrum)
			{
				diffSpec.PeakList = null;
				return diffSpec;
			}

			FindPeaksInPlot(diffSpec, null);
			return diffSpec;
		}

		/// <summary>
		/// The subtract chromatogram.
		/// </summary>
		/// <param name="chrom1">
		/// The chrom 1.
		/// </param>
		/// <param name="chrom2">
		/// The chrom 2.
		/// </param>
		/// <returns>
		/// The subtracted chromatogram.
		/// </returns>
		public IChromatogram SubtractChromatogram(IChromatogram chrom1, IChromatogram chrom2)
		{
			// Chromatogram differences always keep negative values, and the result remembers this
			// as its default.
			bool suppressNegativeYValues = false;
			var diffChrom = m_math.Subtract(chrom1, chrom2, suppressNegativeYValues) as IChromatogram;


			if (diffChrom == null)
			{
				Trace.WriteLineIf(Ts.TraceError, "null chromatogram returned by math lib ");
				return null;
			}

			diffChrom.DefaultSuppressNegativeYValues = false;
			return diffChrom;
		}

		/// <summary>
		/// The assign charge state.
		/// </summary>
		/// <param name="spectrum">
		/// The spectrum.
		/// </param>
		public void AssignChargeState(ISpectrum spectrum)
		{
			var chargeParams = GetAppropriateChargeStateParameters(spectrum);

			// Works on the existing peak list; a spectrum whose peaks were never found passes a
			// null list.
			ChargeStateAssignment.AssignChargeStates(chargeParams, spectrum.PeakList);
		}

		/// <summary>
		/// The get appropriate charge state parameters.
		/// </summary>
		/// <param name="spectrum">
		/// The spectrum.
		/// </param>
		/// <returns>
		/// The <see cref="IPSetChargeStateAssignment"/>.
		/// </returns>
		public IPSetChargeStateAssignment GetAppropriateChargeStateParameters(ISpectrum spectrum)
		{
			// Get the actual parameter set to be used
			return m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.MsChargeStateDeconvolution, AppHelper.GetQualDataType(spectrum), false)] as IPSetChargeStateAssignment;
		}

		/// <summary>
		/// Generates the default TIC method.
		/// </summary>
		/// <returns>
		/// The <see cref="Chromatogram[]"/>.
		/// </returns>
		public IChromatogram[] GenerateDefaultTIC()
		{
			Trace.WriteLineIf(Ts.TraceVerbose, "Enter GenerateTIC");

			IChromatogram[] arrChrom = null;

			try
			{
				var psetExtract = new PSetExtractChrom();
				psetExtract.ChromatogramType = ChromType.TotalIon;
				// The set uses default values except for the total ion type.
				arrChrom = DataAccessObject.ReadChromatogram(psetExtract);
			}

			catch (Exception e)
			{
				Trace.WriteLineIf(Ts.TraceError, "GenerateTIC failed with error: {0}", e.Message);
				throw;
			}

			finally
			{
				Trace.WriteLineIf(Ts.TraceVerbose, "Exit GenerateTIC");
			}

			return arrChrom;
		}

		/// <summary>
		/// Clones a spectrum.
		/// </summary>
		/// <param name="origSpectrum">
		/// The orig spectrum.
		/// </param>
		/// <returns>
		/// The <see cref="Spectrum"/>.
		/// </returns>
		public ISpectrum CloneSpectrum(ISpectrum origSpectrum)
		{
			// Clone the spetrum
			var spectrum = origSpectrum.Clone();

			return spectrum;
		}

		/// <summary>
		/// The extract ms actuals.
		/// </summary>
		/// <param name="spectrum">
		/// The spectrum.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		public bool ExtractMsActuals(IMassSpectrum spectrum)
		{
			if (spectrum == null)
			{
				return false;
			}

			// An existing actuals entry is never replaced; false means nothing new was read, not
			// that actuals are missing.
			if (spectrum.MSActualsInfo != null)
			{
				return false;
			}

			if (spectrum.Description.AcqTimeRanges == null || spectrum.Description.AcqTimeRanges.Count < 1)
			{
				var message = "Spectrums AcqTimeRanges is null or empty, can not extract actuals for " + spectrum.ToString();
				Trace.WriteLineIf(Ts.TraceError, message);
				return false;
			}

			// Get the center time for the spec from the description and get the actuals from the msta
			// This can cause a performance problem in QuickView if we do this for each spectrum
			// in a multi spec pane, so callers should make sure not to do this if they are adding a bunch of spectra.
			var range = spectrum.Description.AcqTimeRanges[0];
			// A plain range uses its start time; a centre-width range uses its centre, e.g. centre
			// 2.5 width 0.2 reads actuals at 2.5 rather than 2.4.
			var timeToUse = range.Start;
			if (range is ICenterWidthRange)
			{
				timeToUse = ((ICenterWidthRange)range).Center;
			}

			var msStorageLibraryDataSet = DataAccessObject.GetActuals(timeToUse);
			var  actualsInfo = new MSActualsInfo
								   {
									   MSActuals = msStorageLibraryDataSet,
									   AcquisitionTime = timeToUse,
									   DataUnit = range.DataUnit,
									   DataValueType = range.DataValueType,
									   PrecisionDigits = range.PrecisionDigits,
									   PrecisionType = range.PrecisionType
								   };

			spectrum.MSActualsInfo = actualsInfo;
			return true;
		}

		/// <summary>
		/// The calculate signal to noise ratio.
		/// </summary>
		/// <param name="plot">
		/// The plot.
		/// </param>
		/// <param name="selectedXRanges">
		/// The selected x ranges.
		/// </param>
		public void CalculateSignalToNoiseRatio(IFXData plot, RangeCollection selectedXRanges)
		{
			IFindPeaks peakFinder;
			IFindPeaksParameters peakFinderParams;

			GetPeakFinderForPlot(plot, selectedXRanges, out peakFinder, out peakFinderParams);

			var sigToNoise = new SignalToNoise();

			INoiseResult prevNoiseResults = null;
			// The old list is kept to detect whether the calculation replaced the list or its
			// noise results.
			IPeakList oldPeakList = plot.PeakList;

			// Check if we already have noise results attached to the PeakList
			if (oldPeakList != null)
			{
				prevNoiseResults = oldPeakList.NoiseResults as INoiseResult;
			}

			sigToNoise.CalculateSignalToNoise(plot,
											  m_pSetStore[QualDAMethod.ParamKeySignalToNoise] as IPSetSignalToNoise,
											  peakFinder, peakFinderParams);


			INoiseResult newPeakNoiseResults = null;

			// It should be possible that the peak list doesnt exist, one example being an SNR calc on a chromatogram with no peaks.
			// We should skip peak list resetup in this case.
			if (plot.PeakList != null)
			{
				newPeakNoiseResults = plot.PeakList.NoiseResults as INoiseResult;
			}

			// Setup runs again only when the list object changed or new noise results differ from
			// the earlier ones, which avoids relabelling an unchanged list.
			if (!(object.ReferenceEquals(oldPeakList, plot.PeakList)) || (newPeakNoiseResults != null && !newPeakNoiseResults.Equals(prevNoiseResults)))
			{
				SetupPeakList(plot);
			}

		}

		/// <summary>
		/// The sets up peak list.
		/// </summary>
		/// <param name="plot">
		/// The plot.
		/// </param>
		public void SetupPeakList(IFXData plot)
		{
			var pkList = plot.PeakList;

			if (pkList == null)
			{
				return;
			}

			var xUnits = m_pSetStore[CommonAppSettingsMethod.ParamKeyXUnits] as IPSetUnits;
			var pkListValues = pkList as IConvertibleValueContainer;

			// Assumes every peak list supports unit conversion and every plot is a units
			// converter; other types fail the cast here.
			pkListValues.ConvertUnits(xUnits, (IUnitsConverter)plot);
			pkListValues.UpdatePrecision();

			if (plot is IChromatogram)
			{
				LabelChromPeakList(plot as IChromatogram);
			}
			else if (plot is ISpectrum)
			{
				LabelSpectrumPeakList(plot as ISpectrum);
			}
		}

		/// <summary>
		/// The setup up spectrum internals.
		/// </summary>
		/// <param name="newSpectrum">
		/// The new spectrum.
		/// </param>
		/// <param name="group">
		/// The group.
		/// </param>
		internal void SetupSpectrumInternals(ISpectrum newSpectrum, ItemGroup group)
		{
			if (group == ItemGroup.BackgroundSpectra)
			{
				newSpectrum.BkgrndIndicator = true;
			}
			else
			{
				newSpectrum.BkgrndIndicator = false;
			}

			bool applyNormalization = true;

			// Only end point spectra are normalised; background and other groups never are.
			if (group != ItemGroup.EndPointSpectra)
			{
				applyNormalization = false;
			}

			if (newSpectrum.Description.SpecType == SpecType.Uv || newSpectrum.Description.SpecType == SpecType.RI)
			{
				applyNormalization = false;
			}

			// We do not apply normalizations for RI and UV spectra, cuz - 
			// Normalization to TIC will not make sense for devices other than
			// MS and if we do normalization for current spectra, everytime we change the settings, an xml action will be generated
			// and anyway, we do not want UV and RI spectra to be normalized.
			if (applyNormalization)
			{
				var normalization = m_pSetStore.NormalizationSettings[ItemType.Spectrum];
				SetNormalization(newSpectrum, normalization);
			}

			// Any mode other than None extracts actuals for every spectrum set up here; non-mass
			// spectra pass null, which ExtractMsActuals turns into false.
			if (m_pSetStore.CurrentMsActualExtractionMode != MsActualsExtractionMode.None)
			{
				ExtractMsActuals(newSpectrum as IMassSpectrum);
			}
		}

		/// <summary>
		/// Sets up the preferences for the spectrum.
		/// </summary>
		/// <param name="newSpectrum">
		/// The new spectrum.
		/// </param>
		/// <param name="displayPreferences">
		/// The display preferences.
		/// </param>
		/// <returns>
		/// The <see cref="PlotPreferences"/>.
		/// </returns>
		private PlotPreferences SetupSepctrumPlotPreferences(ISpectrum newSpectrum, DisplayPreferences displayPreferences)
		{
			var spectrumPlotPrefs = new PlotPreferences(displayPreferences);
			

			// The preferences must be initialised from the spectrum before annotations change
			// them.
			newSpectrum.InitializePlotPreferences(spectrumPlotPrefs); 

			if (newSpectrum is IMassSpectrum) 
			{
				SetSpectrumAnnotations(newSpectrum.Description as IMassSpecDescription,
												   spectrumPlotPrefs, m_pSetStore[QualAppSettingsMethod.ParamKeySpectrumAnnotations] as IPSetMSAnnotation);

				SetupSpectrumPredicatedFormulaPattern(newSpectrum, spectrumPlotPrefs);
				SetupSpectrumStructureInfo(m_pSetStore[QualAppSettingsMethod.ParamKeySpectrumAnnotations] as IPSetMSAnnotation, spectrumPlotPrefs);
			}

			return spectrumPlotPrefs;
		}

		/// <summary>
        /// The setup spectrum structure.
		/// </summary>
		/// <param name="msAnnotations">
		/// The msAnnotations.
		/// </param>
		/// <param name="plotPreferences">
		/// The plotPreferences.
		/// </param>
        public static void SetupSpectrumStructureInfo(IPSetMSAnnotation msAnnotations, IPlotPreferences plotPreferences)
		{
			plotPreferences.ShowStructure = msAnnotations.ShowStructure;
			plotPreferences.UsePlotColorForStrcture = msAnnotations.UsePlotColorForStrcture;
			plotPreferences.StructureColor = msAnnotations.StructureColor;
		}

		/// <summary>
		/// The setup spectrum predicated formula pattern.
		/// </summary>
		/// <param name="newSpectrum">
		/// The new spectrum.
		/// </param>
		/// <param name="plotPreferences">
		/// The plot preferences.
		/// </param>
		internal void SetupSpectrumPredicatedFormulaPattern(IFXData newSpectrum, IPlotPreferences plotPreferences)
		{
			// Old isotope symbols are cleared first so that a spectrum without formula results
			// shows none.
			plotPreferences.SetPlotSymbolList(PlotPreferences.KeyPlotSymbol_IsotopeAbundance, null);
            var formulaCalcResUncast = newSpectrum.ResultList.ResultOfType(typeof(IFormulaCalculatorResults));
            var formulaCalcRes = formulaCalcResUncast as IFormulaCalculatorResults;

			// SetupSpectrumPredicatedFormulaPattern has to be called after calculating formula
			// if not, it is older annotation for the spectrum and remove it.

			if (formulaCalcRes != null)
			{
				var psetUnit = m_pSetStore[CommonAppSettingsMethod.ParamKeyLineDefinitions] as IPSetLineDefinitions;
				var colorForIsotopePattern = psetUnit.BestIsotopePatternLineDefinition.Color;

				var annotation = formulaCalcRes as IPlotItemAnnotation;
				if (annotation == null)
				{
					return;
				}

				annotation.SetPlotAnnotations(plotPreferences,
					  PlotPreferences.KeyPlotSymbol_IsotopeAbundance, ItemsToAnnotate.AssignedIsotopeFormula, colorForIsotopePattern);

				// use the width of the peak for the isotope formula plot if there is no set width
				var listPlotSymbols = plotPreferences.GetPlotSymbolList(PlotPreferences.KeyPlotSymbol_IsotopeAbundance);
				if (listPlotSymbols != null)
				{
					foreach (var plotSymbol in listPlotSymbols)
					{
						var plotSymbolPosition = plotSymbol.XCoordinate;
						// Each symbol is matched to the peak with the nearest centre; an empty
						// peak list makes First throw, and a null list fails on the call.
						var correspondingPeak =
							newSpectrum.PeakList.OrderBy(p => Math.Abs(p.CenterX - plotSymbolPosition)).First() as
							IProfileMsPeak;

						if (correspondingPeak != null)
						{
							var correspondingProfileMsPeak = correspondingPeak as ProfileMsPeak;
							if (correspondingProfileMsPeak != null)
							{
								var resultAttForPeak = correspondingProfileMsPeak as IResultAttributes;
								// Only peaks that carry a width at base lend their width; others
								// keep the symbol's width.
								if (resultAttForPeak != null &&
									resultAttForPeak.HasValue(ResultAttribute.WidthAtBase))
								{
									plotSymbol.Width = correspondingPeak.Width;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the highlighted formula.
		/// </summary>
		/// <param name="formulaList"></param>
		/// <returns></returns>
		private IFormula GetHighlightedFormula(IFormulaList formulaList)
		{
			for (int i = 0; i < formulaList.Count; i++)
			{
				if (formulaList[i].Highlighted)
				{
					return formulaList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// The setup spectrum predicated formula pattern.
		/// </summary>
		/// <param name="dtSpectrum">
		/// The dt spectrum.
		/// </param>
		/// <param name="actions">
		/// The actions.
		/// </param>
		public void SetupSpectrumPredicatedFormulaPattern(DataItem dtSpectrum, ActionItemCollection actions)
		{
			var mySpectrum = (dtSpectrum.InnerDataObject as IMassSpectrum);

			if (mySpectrum == null)
			{
				return; // nothing we can do about it if the data object isnt a mass spectrum
			}

			// DeConvoluted spectra can have more than 1 value for ms stage. So, assigning charges
			// should be done identical when ms stage value is 1.
			if (mySpectrum.Description.MSDetails.MSStage > 1)
			{
				return;
			}


			// keep the action item for undo
			var dai = actions.StartDataItemUpdate(DataAction.UpdateSpectrumPredicatedFormula, dtSpectrum);

			SetupSpectrumPredicatedFormulaPattern(mySpectrum, dtSpectrum.DisplayPreferences as IPlotPreferences);

			actions.EndDataItemUpdate(dai);
		}
		
		/// <summary>
		/// Sets up the spectrum preferences.
		/// </summary>
		/// <param name="newSpectrum">
		/// The new spectrum.
		/// </param>
		/// <param name="displayPreferences">
		/// The display preferences.
		/// </param>
		/// <param name="group">
		/// The group.
		/// </param>
		internal PlotPreferences SetupSpectrumAndPlotPreferences(ISpectrum newSpectrum, DisplayPreferences displayPreferences, ItemGroup group)
		{
			if (displayPreferences == null)
			{
				displayPreferences = new DisplayPreferences();
			}

			// Plot preferences are set up before the spectrum internals, so normalisation below
			// does not affect the preferences made here.
			var spectrumPlotPrefs = SetupSepctrumPlotPreferences(newSpectrum, displayPreferences);
			SetupSpectrumInternals(newSpectrum, group);
			return spectrumPlotPrefs;
		}

		/// <summary>
		/// The extract peak spectrum.
		/// </summary>
		/// <param name="chrom">
		/// The chrom.
		/// </param>
		/// <param name="peak">
		/// The peak.
		/// </param>
		/// <param name="typeOfSpectrum">
		/// The type of spectrum.
		/// </param>
		/// <param name="backgroundSpectrum">
		/// The background spectrum.
		/// </param>
		/// <returns>
		/// The <see cref="Spectrum[]"/>.
		/// </returns>
		public ISpectrum[] ExtractPeakSpectrum(IChromatogram chrom, IPeak peak, SpecType typeOfSpectrum, ISpectrum[] backgroundSpectrum)
		{
			/* Extract the whole spectrum first */

			var specRequest = m_filterPropagator.CreateSpectrumRequest(DataAccessObject.DesiredMSStorageTypeToUse, chrom);

			if (typeOfSpectrum != SpecType.Unspecified)
			{
				FilterPropagator.ChangeSpecTypeOfSpectrumRequest(specRequest, typeOfSpectrum);
			}

			ISpectrum[] peakSpectrum = null;
			// UV is tested before mass types; any other spectrum type throws.
			if (AppHelper.IsUVSpectra(specRequest.SpectrumType))
			{
				var peakSpecParams =
					m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.PeakSpectrumExtraction, QualDataType.Uv, false)] as
					IPSetPeakSpectrumExtraction;

				peakSpectrum = ExtractPeakSpectra(chrom, peak, backgroundSpectrum, peakSpecParams, specRequest);
			}
			else if (AppHelper.IsMassSpectra(specRequest.SpectrumType))
			{
				// Each MS level reads its own peak spectrum extraction settings.
				switch (specRequest.MSLevelFilter)
				{
					case MSLevel.AllMSLevels:
						// for time of flight, there is no good way to identify MS vs MSMS
						// we have to full extract first to find out.
						var resultList = GetMSAllPeakSpectraInTwoSteps(chrom, peak, backgroundSpectrum, specRequest);
						peakSpectrum = resultList.ToArray();
						break;
					case MSLevel.MS:
						peakSpectrum = ExtractPeakSpectra(chrom, peak, backgroundSpectrum, m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.PeakSpectrumExtraction, QualDataType.Ms, false)]
							as IPSetPeakSpectrumExtraction, specRequest);

						break;
					case MSLevel.MSMS:
						peakSpectrum = ExtractPeakSpectra(chrom, peak, backgroundSpectrum, m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.PeakSpectrumExtraction, QualDataType.Msms, false)]
							as IPSetPeakSpectrumExtraction, specRequest);
						break;

					default:
						throw new NotImplementedException(specRequest.MSLevelFilter.ToString());
				}
			}
			else
			{
				throw new NotImplementedException("Unknown spectrum type for peaks pectrum extraction");
			}

			// Assumes peakSpectrum is never null here; a null read from ReadSpectrum would fail
			// this loop.
			for (int i = 0; i < peakSpectrum.Length; i++)
			{
				FindPeaksInPlot(peakSpectrum[i], null);
			}

			return peakSpectrum;
		}

		/// <summary>
		/// The extract ms spectrum from uv peak.
		/// </summary>
		/// <param name="uvChrom">
		/// The uv chrom.
		/// </param>
		/// <param name="uvPeak">
		/// The uv peak.
		/// </param>
		/// <param name="msChrom">
		/// The ms chrom.
		/// </param>
		/// <param name="backgroundSpectrum">
		/// The background spectrum.
		/// </param>
		/// <returns>
		/// The <see cref="Spectrum[]"/>.
		/// </returns>
		public ISpectrum[] ExtractMSSpectrumFromUVPeak(IChromatogram uvChrom, IPeak uvPeak,
													   IChromatogram msChrom, ISpectrum[] backgroundSpectrum)
		{
			// The request comes from the MS chromatogram, but the peak and its boundaries come
			// from the UV chromatogram.
			var specRequest = m_filterPropagator.CreateSpectrumRequest(
				DataAccessObject.DesiredMSStorageTypeToUse, msChrom);

			var peakSpecParams =
				m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.PeakSpectrumExtraction, QualDataType.Ms, false)] as IPSetPeakSpectrumExtraction;

			var peakSpectrum = ExtractPeakSpectra(uvChrom, uvPeak, backgroundSpectrum, peakSpecParams, specRequest);

			foreach (ISpectrum spectrum in peakSpectrum)
			{
			    FindPeaksInPlot(spectrum, null);
			}

			return peakSpectrum;
		}

		/// <summary>
		/// The get ms all peak spectra in two steps.
		/// </summary>
		/// <param name="chrom">
		/// The chrom.
		/// </param>
		/// <param name="peak">
		/// The peak.
		/// </param>
		/// <param name="backgroundSpectrum">
		/// The background spectrum.
		/// </param>
		/// <param name="psetExtractSpec">
		/// The pset extract spec.
		/// </param>
		/// <returns>
		/// The <see cref="List"/>.
		/// </returns>
		private List<ISpectrum> GetMSAllPeakSpectraInTwoSteps(IChromatogram chrom, IPeak peak, ISpectrum[] backgroundSpectrum, IPSetExtractSpectrum psetExtractSpec)
		{
			// Changes the caller's request; on return its level filter is left at MSMS.
			psetExtractSpec.MSLevelFilter = MSLevel.MS;
			ISpectrum[] msSpectrum = null;
			// Each level is read only if the file holds it; e.g. an MS-only file gives only MS
			// spectra.
			if (m_DataAccessObj.FileInformation.MSScanFileInformation.MSLevel == MSLevel.AllMSLevels ||
				m_DataAccessObj.FileInformation.MSScanFileInformation.MSLevel == MSLevel.MS)
			{
				msSpectrum = ExtractPeakSpectra(chrom, peak, backgroundSpectrum,
												m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.PeakSpectrumExtraction, QualDataType.Ms, false)]
												as IPSetPeakSpectrumExtraction, psetExtractSpec);
			}

			psetExtractSpec.MSLevelFilter = MSLevel.MSMS;

			ISpectrum[] msmsSpectrum = null;

			if (m_DataAccessObj.FileInformation.MSScanFileInformation.MSLevel == MSLevel.AllMSLevels ||
				m_DataAccessObj.FileInformation.MSScanFileInformation.MSLevel == MSLevel.MSMS)
			{
				msmsSpectrum = ExtractPeakSpectra(chrom, peak, backgroundSpectrum,
												  m_pSetStore[QualDAMethod.GetUsageKey(QualFunctionality.PeakSpectrumExtraction, QualDataType.Msms, false)]
												  as IPSetPeakSpectrumExtraction, psetExtractSpec);
			}

			// MS spectra always come before MSMS spectra in the result.
			var resultList = new List<ISpectrum>();

			if (msSpectrum != null)
			{
				foreach (var spectrum in msSpectrum)
				{
					resultList.Add(spectrum);
				}
			}

			if (msmsSpectrum != null)
			{
				foreach (var spectrum in msmsSpectrum)
				{
					resultList.Add(spectrum);
				}
			}

			return resultList;
		}

		/// <summary>
		/// The extract peak spectra.
		/// </summary>
		/// <param name="chrom">
		/// The chrom.
		/// </param>
		/// <param name="peak">
		/// The peak.
		/// </param>
		/// <param name="backgroundSpectra">
		/// The background spectra.
		/// </param>
		/// <param name="peakSpectrumExtracttion">
		/// The peak spectrum extracttion.
		/// </param>
		/// <param name="psetExtractSpec">
		/// The pset extract spec.
		/// </param>
		/// <returns>
		/// The <see cref="Spectrum[]"/>.
		/// </returns>
		private ISpectrum[] ExtractPeakSpectra(IChromatogram chrom, IPeak peak, ISpectrum[] backgroundSpectra, IPSetPeakSpectrumExtraction peakSpectrumExtracttion, IPSetExtractSpectrum psetExtractSpec)
		{
			// The peak must belong to this chromatogram's list; otherwise IndexOf gives -1 and
			// that index is passed on.
			var lngPksexindex = chrom.PeakList.IndexOf(peak);

			var spectra = DataAccessObject.ReadSpectrum(peakSpectrumExtracttion, psetExtractSpec, chrom, backgroundSpectra, lngPksexindex);
			return spectra;
		}

		/// <summary>
		/// The set spectrum annotations.
		/// </summary>
		/// <param name="spectrumDescription">
		/// The spectrum description.
		/// </param>
		/// <param name="spectrumPlotPrefs">
		/// The spectrum plot prefs.
		/// </param>
		/// <param name="msAnnotations">
		/// The msAnnotations.
		/// </param>
		public static void SetSpectrumAnnotations(IMassSpecDescription spectrumDescription,
												IPlotPreferences spectrumPlotPrefs,
												IPSetMSAnnotation msAnnotations)
		{
			var listPlotSymbols = spectrumPlotPrefs.GetPlotSymbolList(PlotPreferences.KeyPlotSymbol_Precursors);
			if (listPlotSymbols != null)
			{
				if (listPlotSymbols.Count > 0)
				{
					foreach (var plotSymbol in listPlotSymbols)
					{
						// Precursor symbols are coloured by stage: above 1 uses the MSMS settings,
						// otherwise the MS settings.
						if (spectrumDescription.MSDetails.MSStage > 1)
						{
							plotSymbol.Color = msAnnotations.MsMsSelectedIonSymbolColor;
							plotSymbol.SymbolFillled = msAnnotations.MsMsSelectedIonSymbolFill;
						}
						else
						{
							plotSymbol.Color = msAnnotations.MsSelectedIonSymbolColor;
							plotSymbol.SymbolFillled = msAnnotations.MsSelectedIonSymbolFill;
						}
					}
				}
			}
		}

		/// <summary>
		/// Make a parameter set for an unmeasured TIC
		/// </summary>
		/// <returns></returns>
		public static IPSetExtractChrom MakeTicPSet()
		{
			var tic = new PSetExtractChrom
						  {
							  MSLevelFilter = MSLevel.MS,
							  MSScanTypeFilter = MSScanType.All,
							  ChromatogramType = ChromType.TotalIon,
							  DesiredMSStorage = DesiredMSStorageType.Best,
							  DoCycleSum = true,
							  ExtractOneChromatogramPerScanSegment = false,
							  IonPolarityFilter = IonPolarity.Both
						  };

			return tic;
		}

		/// <summary>
		/// Make a parameter set for an unmeasured BPC
		/// </summary>
		/// <returns></returns>
		public static IPSetExtractChrom MakeBpcPSet(RangeCollection bpcMzRanges)
		{
			var bpc = new PSetExtractChrom
						  {
							  MSLevelFilter = MSLevel.MS,
							  MSScanTypeFilter = MSScanType.All,
							  ChromatogramType = ChromType.BasePeak,
							  DesiredMSStorage = DesiredMSStorageType.Best,
							  DoCycleSum = true,
							  ExtractOneChromatogramPerScanSegment = false,
							  IonPolarityFilter = IonPolarity.Both
						  };

			// A null or empty range list leaves the full mass range.
			if (bpcMzRanges != null && bpcMzRanges.Count > 0)
			{
				bpc.IncludeMassRanges = bpcMzRanges;
			}

			return bpc;
		}

		/// <summary>
		/// Make a parameter set for an unmeasured TWC
		/// </summary>
		/// <returns></returns>
		public static IPSetExtractChrom MakeTwcPSet()
		{
			var psetExtractChrom = new PSetExtractChrom();

			var datFileInfo = DeviceConfigInfo.GetDeviceConfigInformation();
			psetExtractChrom.FileInformation = datFileInfo;

			// Default value for DAD. For a device with multiple instances along with link, we depend upon UI or Testplug in
			// at this point to set the device to the appropriate one. This will default to a unlinked instance
			psetExtractChrom.DeviceName = "DAD";
			psetExtractChrom.OrdinalNumber = 1;
			psetExtractChrom.ChromatogramType = ChromType.TotalWavelength;

			return psetExtractChrom;
		}

		/// <summary>
		/// Make a parameter set for an unmeasured Signal P$et
		/// </summary>
		/// <returns></returns>
		public static IPSetExtractChrom MakeSignalPSet(string deviceName, long ordinalNumber, DeviceType deviceType)
		{
			// With a device name and an ordinal number > 0 the pset creation is based on the specified values.
			if ((string.IsNullOrEmpty(deviceName)) || (ordinalNumber <= 0))
			{
				// Use just the DeviceType to create the PSet.
				return MakeSignalPSet(deviceType);
			}

			var psetExtractChrom = new PSetExtractChrom();

			var datFileInfo = DeviceConfigInfo.GetDeviceConfigInformation();
			psetExtractChrom.FileInformation = datFileInfo;
			psetExtractChrom.DeviceName = deviceName;
			psetExtractChrom.OrdinalNumber = ordinalNumber;
			psetExtractChrom.ChromatogramType = ChromType.ProfileSignal;
			psetExtractChrom.SignalName = "A";
			psetExtractChrom.SignalDescription = String.Empty;

			return psetExtractChrom;
		}

		/// <summary>
		/// Make a parameter set for an unmeasured Signal P$et
		/// </summary>
		/// <returns></returns>
		public static IPSetExtractChrom MakeSignalPSet(DeviceType deviceType)
		{
			var psetExtractChrom = new PSetExtractChrom();

			var datFileInfo = DeviceConfigInfo.GetDeviceConfigInformation();
			psetExtractChrom.FileInformation = datFileInfo;
			switch (deviceType)
			{
				// Default value for DAD. For a device with multiple instances along with link, we depend upon UI or Testplug in
				// at this point to set the device to the appropriate one. This will default to a unlinked instance
				case DeviceType.DAD:
					psetExtractChrom.DeviceName = "DAD";
					break;

				case DeviceType.ADC:
					psetExtractChrom.DeviceName = "ADC";
					break;

				default:
					throw new ArgumentException("Unsupported device time for Mass List:" + deviceType);
			}

			psetExtractChrom.OrdinalNumber = 1;
			psetExtractChrom.ChromatogramType = ChromType.ProfileSignal;
			psetExtractChrom.SignalName = "A";
			psetExtractChrom.SignalDescription = String.Empty;

			return psetExtractChrom;
		}

		/// <summary>
		/// The set normalization.
		/// </summary>
		/// <param name="fxData">
		/// The fx data.
		/// </param>
		/// <param name="normalizationSettings">
		/// The normalization settings.
		/// </param>
		public static bool SetNormalization(IFXData fxData, INormalizationInfo normalizationSettings)
		{
			var fxDataBase = fxData as FXDataBase;

			if (fxDataBase == null)
			{
				Trace.WriteLineIf(Ts.TraceError, "Unexpected condition : xydatabase is null, ignoring the data object for normalization");
				return false;
			}

			// Fixed copies the settings; RangeMax computes from this data over the given range;
			// Undefined only takes over when the data already has a normalisation, which removes
			// it. Other modes return false without change.
			switch (normalizationSettings.NormalizationMode)
			{
				case NormalizationModes.Fixed:
					fxDataBase.CopyNormalizationInfoFrom(normalizationSettings);
					return true;

				case NormalizationModes.RangeMax:
					FXDataBase.ComputeAndSetNormalizationInfo(normalizationSettings.NormalizationMode, new[] { fxDataBase }, normalizationSettings.XNormalizationRange);
					return true;

				case NormalizationModes.Undefined:
					if (fxDataBase.NormalizationInfo.NormalizationMode != NormalizationModes.Undefined)
					{
						// if normalization is already applied then take over the one as given in the newly provided
						// Normalization info object.
						fxDataBase.CopyNormalizationInfoFrom(normalizationSettings);
						return true;
					}

					break;
			}

			return false;
		}

		/// <summary>
		/// Sets the annotations to plot preferences.
		/// </summary>
		/// <param name="chromAnnotation">The chrom annotation.</param>
		/// <param name="lineDefinitions">The lineDefinitions.</param>
		/// <param name="plotPreferences">The plot preferences.</param>
		/// <param name="noiseResults">The noiseResults.</param>
		public static void SetChromAnnotationsToPlotPreferences(IPSetChromAnnotation chromAnnotation, IPSetLineDefinitions lineDefinitions, IPlotPreferences plotPreferences, INoiseResult noiseResults)
		{
			plotPreferences.FillPeaks = chromAnnotation.FillPeaks;
			plotPreferences.PeakFillStyle = chromAnnotation.PeakFillStyle;
			plotPreferences.DrawBaseline = chromAnnotation.DrawBaseline;
			plotPreferences.IdentifyBaselineCalcPoints = chromAnnotation.IdentifyBaselineCalcPoints;
			plotPreferences.IdentifyPeakStartEnd = chromAnnotation.IdentifyPeakStartEnd;
			plotPreferences.TimeSegmentAnnotationColor = lineDefinitions.TimeSegmentAnnotationLineDefinition.Color;

			plotPreferences.TimeSegmentAnnotations = chromAnnotation.TimeSegmentAnnotation;

			// Peak Highlight annotations setup
			plotPreferences.PeakHighlightAnnotations = chromAnnotation.PeakHighlightAnnotation;
			plotPreferences.PeakHighlightColor = lineDefinitions.PeakHighlightLineDefinition.Color;


			// Noise regions are shown only when noise results exist with regions; otherwise the
			// second title and bold regions are turned off.
			if (noiseResults != null && noiseResults.NoiseRegions != null && !noiseResults.NoiseRegions.IsEmpty())
			{
				plotPreferences.ShowSecondTitle = chromAnnotation.ShowSecondTitle;
				if (chromAnnotation.ShowNoiseRegionsInBold)
				{
					plotPreferences.BoldXRegions = noiseResults.NoiseRegions;
				}
				else
				{
					plotPreferences.BoldXRegions = null;
				}
			}
			else
			{
				plotPreferences.ShowSecondTitle = false;
				plotPreferences.BoldXRegions = null;
			}
		}

		/// <summary>
		/// The label peaks.
		/// </summary>
		/// <param name="peakList">
		/// The peak list.
		/// </param>
		/// <param name="psetPeakLabel">
		/// The pset peak label.
		/// </param>
		public static void LabelPeaks (IPeakList peakList, IPSetPeakLabel psetPeakLabel)
		{
			if ((peakList == null) || (psetPeakLabel == null))
			{
				return;
			}

			var resultAttributeList = new List<ResultAttribute>();
			
			// Order matters: primary label first, then secondary.
			resultAttributeList.Add(psetPeakLabel.PrimaryPeakLabel);
			resultAttributeList.Add(psetPeakLabel.SecondaryPeakLabel);

			peakList.AssignLabels(resultAttributeList);
		}

		/// <summary>
		/// The label msms peaks.
		/// </summary>
		/// <param name="peakList">
		/// The peak list.
		/// </param>
		/// <param name="psetMsMsPeakLabel">
		/// The pset ms ms peak label.
		/// </param>
		public static void LabelMsMsPeaks(IPeakList peakList, IPSetMSMSPeakLabel psetMsMsPeakLabel)
		{
			if ((peakList == null) || (psetMsMsPeakLabel == null))
			{
				return;
			}

			var resultAttributeList = new List<ResultAttribute>();
			
			resultAttributeList.Add(psetMsMsPeakLabel.MSMSPrimaryPeakLabel);
			resultAttributeList.Add(psetMsMsPeakLabel.MSMSSecondaryPeakLabel);

			peakList.AssignLabels(resultAttributeList);
		}

		/// <summary>
		/// The label spectrum peak list.
		/// </summary>
		/// <param name="spectrum">
		/// The spectrum.
		/// </param>
		public void LabelSpectrumPeakList(ISpectrum spectrum)
		{
			if (spectrum == null)
			{
				return;
			}

			if (spectrum.PeakList != null)
			{
				var massSpectrum = spectrum as IMassSpectrum;

				if (massSpectrum == null)
				{
					return;
				}

				// Stage 1 uses MS labels and higher stages MSMS labels; a stage of 0 or below gets
				// no labels.
				if (massSpectrum.Description.MSDetails.MSStage == 1)
				{
					var peakLabelSettings = GetPeakLabelSettingForSpectrum(massSpectrum.Description);
					LabelPeaks(spectrum.PeakList, peakLabelSettings);
				}
				else if (massSpectrum.Description.MSDetails.MSStage > 1)
				{
					var peakLabelSettings = GetPeakLabelSettingForMsMsSpectrum(massSpectrum.Description);
					LabelMsMsPeaks(spectrum.PeakList, peakLabelSettings);
				}
			}
		}

		/// <summary>
		/// The get peak label setting for spectrum.
		/// </summary>
		/// <param name="specDescription">
		/// The .
		/// </param>
		/// <returns>
		/// The <see cref="IPSetPeakLabel"/>.
		/// </returns>
		private IPSetPeakLabel GetPeakLabelSettingForSpectrum(ISpecDescription specDescription)
		{
			string paramKey;
			if(AppHelper.IsDeconvolutedSpectrum(specDescription))
			{
				paramKey = QualAppSettingsMethod.ParamKeyDeconvolutedPeakLabel;
			} 
			else
			{
				paramKey = QualAppSettingsMethod.ParamKeyMsPeakLabel;
			}
			var massPeakLabelSettings =
				 m_pSetStore[paramKey] as IPSetPeakLabel;
			return massPeakLabelSettings;
		}

		/// <summary>
		/// The get peak label setting for ms ms spectrum.
		/// </summary>
		/// <param name="specDescription">
		/// The .
		/// </param>
		/// <returns>
		/// The <see cref="IPSetMSMSPeakLabel"/>.
		/// </returns>
		private IPSetMSMSPeakLabel GetPeakLabelSettingForMsMsSpectrum(ISpecDescription specDescription)
		{
			string paramKey;
			if (AppHelper.IsDeconvolutedSpectrum(specDescription))
			{
				// Deconvoluted MSMS spectra read the deconvoluted key as an MSMS label set; if
				// that set is not of that type the cast gives null and labelling is skipped.
				paramKey = QualAppSettingsMethod.ParamKeyDeconvolutedPeakLabel;
			}
			else
			{
				paramKey = QualAppSettingsMethod.ParamKeyMSMSPeakLabel;
			}
			var massPeakLabelSettings =
				 m_pSetStore[paramKey] as IPSetMSMSPeakLabel;
			return massPeakLabelSettings;
		}

		/// <summary>
		/// The label chrom peak list.
		/// </summary>
		/// <param name="chrom">
		/// The chrom.
		/// </param>
		public void LabelChromPeakList(IChromatogram chrom)
		{
			if (chrom == null)
			{
				return;
			}

			// if chrom doesnt contain a peak list, we really shouldnt be doing this...
			if (chrom.PeakList != null)
			{
				var peakLabelSettings =
					 m_pSetStore[QualAppSettingsMethod.ParamKeyChromPeakLabel] as IPSetPeakLabel;
				LabelPeaks(chrom.PeakList, peakLabelSettings);
			}
		}

		/// <summary>
		/// Say whether the specified FXData can be reconstructed and therefore can
		/// be exported.
		/// </summary>
		/// <param name="fxData"></param>
		/// <returns></returns>
		public bool CanReconstruct(IFXData fxData)
		{
			if(fxData == null)
			{
				return false;
			}

			if (fxData.XYProcessingHistory == null)
			{
				return false;
			}

			return CanReconstruct(fxData.XYProcessingHistory);
		}

		/// <summary>
		/// The set up and process.
		/// </summary>
		/// <param name="processingHistory">
		/// The .
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		private bool CanReconstruct(IXYProcessingHistory processingHistory)
		{
			if (processingHistory == null)
			{
				// A missing operand counts as reconstructible, so leaf and unary nodes pass the
				// operand checks.
				return true;
			}

			if (processingHistory.AlgorithmInfo == null)
			{
				Trace.WriteLineIf(Ts.TraceWarning, "Algorithm info is null");
				return false;
			}

			if (CanReconstruct(processingHistory.FirstOperandProcessingHistory) &&
					CanReconstruct(processingHistory.SecondOperandProcessingHistory))
			{
				// Info-only nodes need a first operand to attach to, since reconstruction copies
				// them onto that operand.
				if (processingHistory.InfoOnly && processingHistory.FirstOperandProcessingHistory != null) //We ignore InfoOnly nodes with no first operand - can not be reconstructed
				{
					return true; 
				}
				return CanReconstruct(processingHistory.AlgorithmInfo, processingHistory.FirstOperandProcessingHistory, processingHistory.SecondOperandProcessingHistory);
			}

			return false;
		}


		/// <summary>
		/// The set up and process.
		/// </summary>
		/// <param name="algorithm">
		/// The algortithm.
		/// </param>
		/// <param name="firstOperandHistory">
		/// The first operandHistory.
		/// </param>
		/// <param name="secondOperandHistory">
		/// The second operandHistory.
		/// </param>
		/// <returns>
		/// The <see cref="bool"/>.
		/// </returns>
		private bool CanReconstruct(IAlgorithmInfo algorithm, IXYProcessingHistory firstOperandHistory,
			IXYProcessingHistory secondOperandHistory)
		{
			var paramSetList = algorithm.ParameterSets;

			switch (algorithm.Name)
			{
				case "ReadSpectrum":
					IPSetExtractSpectrum specReq = null;
					for (var i = 0; i < paramSetList.Count; i++)
					{
						specReq = paramSetList[i] as IPSetExtractSpectrum;
						// A read step is reconstructible only if it holds a spectrum request set.
						if (specReq != null) { return true; }
					}
					return false;

				case "Find Peak":
					return true;

				case "AdjustDelayTime":
					return firstOperandHistory != null;
				case "Subtract":
					//for subtraction both files should be identical.
					return firstOperandHistory.Description.DataSource.SourcePath.ToLower() == secondOperandHistory.Description.DataSource.SourcePath.ToLower();

				case "Clip":
					return firstOperandHistory != null; //Only if first operand is IXYProcessingHistory

				case "Deisotope":
					return firstOperandHistory != null; //Only if first operand is IXYProcessingHistory

				default:
					return false;
			}
			
		}

		// This routine reconstructs a data item based on the original user applied processing options.  Another
		// approach that may be feasible for groupinating chromatogram data objects would be to just dig the
		// FxData out of the master spectrum, which would preserve all scans.
		public IFXData ReconstructFXData(IXYProcessingHistory processingHistory, IResultList resultsToAttach )
		{
			((IConvertibleValueContainer)processingHistory).ConvertUnits((IPSetUnits)m_pSetStore[CommonAppSettingsMethod.ParamKeyXUnits],
				(IUnitsConverter)this.m_DataAccessObj.AcquisitionMetaData);

			return ReconstructFXData(processingHistory, false, resultsToAttach);
		}

		/// <summary>
		/// The get spectrum from processing history.
		/// </summary>
		/// <param name="processingHistory">
		/// The processing history.
		/// </param>
		/// <param name="useCache">The use Cache.</param>
		/// <param name="resultsToAttach">List of results to attach to the recreated FXData</param>
		/// <returns>The recreated fxData - hopefully.
		/// </returns>
		private IFXData ReconstructFXData(IXYProcessingHistory processingHistory, bool useCache, IResultList resultsToAttach)
		{
			if (processingHistory == null)
			{
				return null;
			}

			if (processingHistory.AlgorithmInfo == null)
			{
				throw new Exception("Algorithm info is null");
			}

			// Operands are rebuilt first; the second always uses the background cache, the first
			// only when the caller asked.
			var firstOperand = ReconstructFXData(processingHistory.FirstOperandProcessingHistory, useCache, resultsToAttach);
			var secondOperand = ReconstructFXData(processingHistory.SecondOperandProcessingHistory, true, resultsToAttach);

			
			if(processingHistory.InfoOnly)
			{
				// An info-only node adds no processing; it is copied onto the rebuilt first
				// operand's history, which must not be null.
				firstOperand.XYProcessingHistory.CopyInfoNode(processingHistory, firstOperand.XYProcessingHistory);
				return firstOperand;
			}

			return ReconstructFXData(processingHistory.AlgorithmInfo, firstOperand, secondOperand,
										useCache, resultsToAttach);
		}

		/// <summary>
		/// The recreate fx data.
		/// </summary>
		/// <param name="algorithm">
		/// The algorithm.
		/// </param>
		/// <param name="firstOperand">
		/// The first operand.
		/// </param>
		/// <param name="secondOperand">
		/// The second operand.
		/// </param>
		/// <param name="useCache">
		/// The use Cache.
		/// </param>
		/// <param name="resultsToAttach">List of results to attach to the recreated FXData</param>
		/// <returns>The <see cref="IFXData"/>.
		/// </returns>
		private IFXData ReconstructFXData(IAlgorithmInfo algorithm, IFXData firstOperand,
			 IFXData secondOperand, bool useCache, IResultList resultsToAttach)
		{
			var paramSetList = algorithm.ParameterSets;

			IFXData myData;

			switch (algorithm.Name)
			{
				case "ReadSpectrum":
					if (algorithm.VariationName.Equals("PeakSpectrumExtraction"))
					{
						myData = ReconstructPeakSpectrum(algorithm);
					}
					else if (algorithm.VariationName.Equals("PeakSpectrumBackgroundExtraction"))
					{
						myData = ReconstructPeakSpectrumBackground(algorithm);
					}
					else
					{
						myData = ReconstructSpectrum(algorithm, useCache);
					}
					// Only read steps take the attached results; later steps carry them on through
					// their operand.
					myData.ResultList = resultsToAttach;
					return myData;
				case "Find Peak":
					// Operand data case
					return firstOperand;
					
				case "Subtract":
					return SubtractSpectrum(firstOperand as ISpectrum, secondOperand as ISpectrum);

				case "AdjustDelayTime":
					PSetDeviceDelayInfo deviceDelayInfo = null;
					for (int i = 0; i < paramSetList.Count; i++)
					{
						deviceDelayInfo = paramSetList[i] as PSetDeviceDelayInfo;
						if (deviceDelayInfo != null)
						{
                            // The first device delay set found is used.
                            break;
						}
					}

					if(deviceDelayInfo != null)
                    {
						firstOperand.DelayTime = GetDelayTime(deviceDelayInfo);
                    }
					return firstOperand;

				case "Clip":
					var objMath = new ObjMath2D();
					// Clip uses only the first parameter set as its ranges.
					objMath.Clip(ref firstOperand, algorithm.ParameterSets[0] as IPSetRangeCollection);
					return firstOperand;

				case "Deisotope":
					var ms = firstOperand as IMassSpectrum;
					if (ms != null)
					{
						DeisotopeMassSpectrum.DeisotopeSpectrumByPeakIsotopeCluster(ms);
					}
					// Returns null when the operand is not a mass spectrum.
					return ms;
				default:
					throw new Exception("Cant reconstruct" + algorithm.Name);
			}

		}

		private double GetDelayTime(PSetDeviceDelayInfo psetDeviceDelay)
		{
			// Assuming that we have only one segmentID
			ParameterSet pSetData = psetDeviceDelay;
			// Only the MS1 delay is read; a missing or unused entry gives a delay of 0.
			if(pSetData.GetParameter("MS1") != null)
			{
				var delayParmInfo = ((ParameterSet)psetDeviceDelay)["MS1"] as IDeviceDelayInfoParameter;
				if(delayParmInfo != null &&
					delayParmInfo.Used)
				{
					return delayParmInfo.Delay;
				}
			}

			return 0;
		}

		/// <summary>
		/// The reconstruct spectrum.
		/// </summary>
		/// <param name="algorithm">
		/// The algorithm.
		/// </param>
		/// <param name="useCache">
		/// The use Cache.
		/// </param>
		/// <returns>
		/// The <see cref="ISpectrum"/>.
		/// </returns>
		private ISpectrum ReconstructSpectrum(IAlgorithmInfo algorithm, bool useCache)
		{
			var paramSetList = algorithm.ParameterSets;
			IPSetExtractSpectrum specReq = null;
			for (var i = 0; i < paramSetList.Count; i++)
			{
				specReq = paramSetList[i] as IPSetExtractSpectrum;
				if (specReq != null) { break; }
			}
			if (specReq == null)
			{
				throw new Exception("Unable to reconstruct FXData, spectrum exctract pset not found");
			}

			// Check if we have cached the spectrum
			if (useCache && m_cachedBackgroundSpecPset != null && m_cachedBackgroundSpecPset.Equals(specReq) && m_cachedBackgroundSpec != null)
			{
				return m_cachedBackgroundSpec;
			}

			// Peaks are not found on rebuilt spectra.
			var specs = ExtractSpectrum(specReq, null, false);
			// More than one spectrum is only logged and the first is used; an empty result fails
			// on the index below.
			if (specs.Length != 1)
			{
				Trace.WriteLineIf(Ts.TraceError, "Only one spectra expected but got " + specs.Length);
			}
			var newSpec = specs[0];

			// Cache the spectrum
			if (useCache)
			{
				m_cachedBackgroundSpec = newSpec;
				m_cachedBackgroundSpecPset = specReq;
			}
			return newSpec;
		}

		/// <summary>
		/// The reconstruct peak spectrum.
		/// </summary>
		/// <param name="algorithm">
		/// The algorithm.
		/// </param>
		/// <returns>
		/// The <see cref="ISpectrum"/>.
		/// </returns>
		private ISpectrum ReconstructPeakSpectrum(IAlgorithmInfo algorithm)
		{
			var paramSetList = algorithm.ParameterSets;

			// paramSetList[0]: Spectrum extraction Param,
			// paramSetList[1]: Peak spectrum extraction pset,
			// paramSetList[2]: Peak
			if (paramSetList.Count != 3)
			{
				throw new Exception("Unable to reconstruct FXData, insufficient psets");
			}

			var specReq = paramSetList[0] as IPSetExtractSpectrum;
			if (specReq == null)
			{
				throw new Exception("Unable to reconstruct FXData, spectrum exctract pset not found");
			}

			var peakSpecExType = paramSetList[1] as PSetPeakSpectrumExtraction;
			if (peakSpecExType == null)
			{
				throw new Exception("Unable to reconstruct FXData, peak spectrum extract pset not found");
			}

			var peakID = paramSetList[2] as PSetPeakID;
			if (peakID == null)
			{
				throw new Exception("Unable to reconstruct FXData, peak ID pset not found");
			}

			var specs = ExtractPeakSpectrum(specReq, peakSpecExType, peakID);
			if (specs.Length != 1)
			{
				Trace.WriteLineIf(Ts.TraceError, "Only one spectra expected but got " + specs.Length);
			}
			return specs[0];
		}

		/// <summary>
		/// The reconstruct peak spectrum background.
		/// </summary>
		/// <param name="algorithm">
		/// The algorithm.
		/// </param>
		/// <returns>
		/// The <see cref="ISpectrum"/>.
		/// </returns>
		private ISpectrum ReconstructPeakSpectrumBackground(IAlgorithmInfo algorithm)
		{
			var paramSetList = algorithm.ParameterSets;

			// paramSetList[0]: Spectrum extraction Param,
			// paramSetList[1]: Peak spectrum extraction pset,
			// paramSetList[2]: Peak
			// paramSetList[3]: background
			if (paramSetList.Count != 4)
			{
				throw new Exception("Unable to reconstruct FXData, insufficient psets");
			}

			var specReq = paramSetList[0] as IPSetExtractSpectrum;
			if (specReq == null)
			{
				throw new Exception("Unable to reconstruct FXData, spectrum exctract pset not found");
			}

			var peakSpecExType = paramSetList[1] as PSetPeakSpectrumExtraction;
			if (peakSpecExType == null)
			{
				throw new Exception("Unable to reconstruct FXData, peak spectrum extract pset not found");
			}

			var peakID = paramSetList[2] as PSetPeakID;
			if (peakID == null)
			{
				throw new Exception("Unable to reconstruct FXData, peak spectrum ID not found");
			}

			var startEndTime = paramSetList[3] as PSetTimeRangeCollection;
			if (startEndTime == null)
			{
				throw new Exception("Unable to reconstruct FXData, background spectrum time range pset not found");
			}

			var specs = ExtractPeakSpectrumBackground(specReq, peakSpecExType, peakID, startEndTime);
			if (specs.Length != 1)
			{
				Trace.WriteLineIf(Ts.TraceError, "Only one spectra expected but got " + specs.Length);
			}

			return specs[0];
		}

		/// <summary>
		/// The extract peak spectrum.
		/// </summary>
		/// <param name="specRequest">
		/// The spec request.
		/// </param>
		/// <param name="apseParameters">
		/// The apse parameters.
		/// </param>
		/// <param name="peakIDParam">
		/// The peak ID param.
		/// </param>
		/// <returns>
		/// The <see cref="Spectrum[]"/>.
		/// </returns>
		private ISpectrum[] ExtractPeakSpectrum(IPSetExtractSpectrum specRequest, IPSetPeakSpectrumExtraction apseParameters, PSetPeakID peakIDParam)
		{
			ISpectrum[] arrSpec = null;

			arrSpec = DataAccessObject.ReadSpectrum(specRequest, apseParameters, peakIDParam);
			if (arrSpec == null)
			{
				return null;
			}

			for (int i = 0; i < arrSpec.Length; i++)
			{
				FindPeaksInPlot(arrSpec[i], null);
			}

			return arrSpec;
		}


		/// <summary>
		/// The extract peak spectrum background.
		/// </summary>
		/// <param name="specRequest">
		/// The spec request.
		/// </param>
		/// <param name="apseParameters">
		/// The apse parameters.
		/// </param>
		/// <param name="peakIDParam">
		/// The peak ID param.
		/// </param>
		/// <param name="startEndTimeRanges">
		/// The start end time ranges.
		/// </param>
		/// <returns>
		/// The <see cref="Spectrum[]"/>.
		/// </returns>
		private ISpectrum[] ExtractPeakSpectrumBackground(IPSetExtractSpectrum specRequest, IPSetPeakSpectrumExtraction apseParameters, PSetPeakID peakIDParam, IPSetRangeCollection startEndTimeRanges)
		{
			ISpectrum[] arrSpec = null;


			arrSpec = DataAccessObject.ReadSpectrum(specRequest, apseParameters, peakIDParam,
													startEndTimeRanges);

			if (arrSpec == null)
			{
				return null;
			}

			for (int i = 0; i < arrSpec.Length; i++)
			{
				FindPeaksInPlot(arrSpec[i], null);
			}

			return arrSpec;
		}

		/// <summary>
		/// The get spectrum extraction PSet.
		/// </summary>
		private IPSetExtractSpectrum GetSpectrumExtractionPSet(ISpectrum spectrum)
		{
			var history = spectrum.XYProcessingHistory;
			var extractionInfo=history ;
		    // Walks to the oldest first-operand node, which holds the original extraction request.
		    while (history != null)
		    {
		        extractionInfo = history;
		        history = history.FirstOperandProcessingHistory;
		    }

			if (extractionInfo != null)
			{
				var paramSetList = extractionInfo.AlgorithmInfo.ParameterSets;
				IPSetExtractSpectrum retVal = null;
				for (var i = 0; i < paramSetList.Count; i++)
				{
					retVal = paramSetList[i] as IPSetExtractSpectrum;
					if (retVal != null)
					{
						return retVal;
					}
				}
			}

			throw new Exception("IPSetExtractSpectrum not found in processing history");
		}

		/// <summary>
		/// The check whether instrument is hires.
		/// </summary>
		public bool IsHiResolutionInstrument()
		{
			var modelType = "";

			// get device information based on the instrument type
			var table = m_DataAccessObj.FileInformation.GetDeviceTable(StoredDataType.MassSpecDevice);

			// The model is read only when exactly one MS device is listed; zero or several devices
			// count as not high resolution.
			if (table.Rows.Count == 1)
			{
				modelType = (string)table.Rows[0]["ModelNumber"];
			}

			// for AllOthers we use the old way, that is to try to recognize model type from the modelnumber
			if(modelType != "")
			{
				// Compared in upper case, so the stored model number case does not matter.
				modelType = modelType.ToUpper();
				if(modelType == BaseUtilities.HIGH_RESOLUTION_QTOF_MODELNUMBER1 || modelType == BaseUtilities.HIGH_RESOLUTION_QTOF_MODELNUMBER2 || modelType == BaseUtilities.HIGH_RESOLUTION_CHRONOS_MODELNUMBER)
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
        /// The math.
        /// </summary>
        private static IObjectMath2D m_math = new ObjMath2D();
    }
}
