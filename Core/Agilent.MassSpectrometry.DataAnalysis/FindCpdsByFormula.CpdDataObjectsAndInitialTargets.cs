/*
 * Rebuilds the data objects for one compound already found by formula, and builds the starting
 * target list for a find-by-formula run. The objects are the EIC, the complete and cleaned MS
 * spectra, the MS/MS product ion spectra, and the high-energy spectrum and chromatograms.
 * GetCpdDataObjects takes a lock, fills the shared m_fbfp parameters from the compound details and
 * result options, and calls PrepareForStdUnitOperation to switch the data access to RtMS units
 * with no MS delay. It then extracts the requested objects, converts them back to the
 * application's units and delay, and restores the data access in its finally block.
 * MergeEvidencePeaks joins the stored evidence peaks with the peaks found in a re-read spectrum.
 * GetInitialTargetList reads targets from the configured source, numbers them and sets each
 * target's EIC retention-time window.
 */
using System;
using System.Collections.Generic;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Csv;
using Agilent.MassSpectrometry.DataAnalysis.FormulaToolsLib;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
	{
		/// <summary>
		/// Puts the compound's evidence peaks into the peak list found in its spectrum: a found
		/// peak within half an isotope spacing (by the evidence peak's charge) of an evidence peak
		/// takes the evidence peak's ion species, charge and calculated m/z; an evidence peak
		/// without such a peak is added. The list is then in m/z order.
		/// </summary>
		private static void MergeEvidencePeaks(ref IMsPeakList peakList, IMsPeakList evidencePeaks)
		{
			// With no evidence peaks the caller's list is left as it is, even when it is null.
			if (evidencePeaks == null || evidencePeaks.Count == 0)
			{
				return;
			}
			// Found peaks are copied into a working list. A null peakList gives an empty start, so
			// the result then holds only the evidence peaks.
			List<IMsPeak> merged = new List<IMsPeak>();
			if (peakList != null)
			{
				foreach (IPeak peak in peakList)
				{
					merged.Add((IMsPeak)peak);
				}
			}
			foreach (IPeak evidence in evidencePeaks)
			{
				IMsPeak evidencePeak = (IMsPeak)evidence;
				// The match window is half an isotope spacing for the evidence peak's charge, and
				// charge 0 counts as 1. For example, z = 2 gives 0.5 / 2 = 0.25 m/z, while z = 0
				// or ±1 gives 0.5 m/z.
				double window = 0.5 / Math.Max(1, Math.Abs(evidencePeak.ChargeState));
				IMsPeak nearest = null;
				// The working list also holds clones added for earlier evidence peaks, so a later
				// evidence peak can match one of them.
				foreach (IMsPeak peak in merged)
				{
					// This keeps the closest peak inside the window. The strict less-than keeps
					// the first peak met when two are equally close.
					if (Math.Abs(peak.CenterX - evidencePeak.CenterX) <= window
						&& (nearest == null || Math.Abs(peak.CenterX - evidencePeak.CenterX) < Math.Abs(nearest.CenterX - evidencePeak.CenterX)))
					{
						nearest = peak;
					}
				}
				if (nearest == null)
				{
					// An unmatched evidence peak is added as a clone at the end of the list. The
					// sort below puts it in its place.
					merged.Add(evidencePeak.Clone());
					continue;
				}
				// The matched peak keeps its own m/z and abundance; only its ion species and
				// charge are overwritten.
				nearest.IonSpecies = evidencePeak.IonSpecies;
				nearest.ChargeState = evidencePeak.ChargeState;
				// The calculated m/z is copied only when the evidence peak has one set; otherwise
				// the found peak keeps its own value.
				if (evidencePeak.HasValue(ResultAttribute.CalculatedMz))
				{
					nearest.CalculatedMz = evidencePeak.CalculatedMz;
				}
			}
			// The list is sorted by CenterX because added evidence peaks sit at the end of the
			// list, out of order.
			merged.Sort(delegate(IMsPeak a, IMsPeak b) { return a.CenterX.CompareTo(b.CenterX); });
			IMsPeakList result = new MsPeakList<MsPeak>();
			foreach (IMsPeak peak in merged)
			{
				result.Add(peak);
			}
			// The caller's reference is replaced with the new, sorted list.
			peakList = result;
		}

		/// <summary>
		/// Builds the objects chosen by the bit flags in type. Spectra need an EIC and its
		/// chromatogram peaks when no spectrum filter is stored, so EIC extraction can run even
		/// when only spectra are requested. The returned list is in the application's units and
		/// delay.
		/// </summary>
		List<IFXData> IFindCompounds.GetCpdDataObjects(ICompound compound, ICpdDetails details, CpdDataObjectType type,
			IDataAccess dataAccess, IParameterSet resultOptions)
		{
			// The lock serializes calls, because m_fbfp and the unit and delay fields are shared
			// instance state that each call overwrites.
			lock (m_myLock)
			{
				// The details must be find-by-formula details; anything else raises a user message
				// exception.
				var fbfResultOptions = details as CpdDetailsFindByFormula; // details should be CpdDetailsFindByFormula
				if (fbfResultOptions == null)
				{
					var e = new UserMessage(0, string.Empty, ProgramModule.CCCoreCtrls, FindCpdsMessages.Msg_FbF_NoCpdDetails);
					throw new MSDAApplicationException(e);
				}

				// The result options must be a find-by-formula parameter set; otherwise an
				// ArgumentException is thrown.
				var extractionOptions = resultOptions as IPSetFindCpdsFormula;
				if (extractionOptions == null)
				{
					throw new ArgumentException("ResultOptions is not a PSetFindCpdsFormula");
				}

				var fxDatas = new List<IFXData>();
				// A compound counts as having an MS/MS score only when the score attribute is set
				// and TgtMatchScore is positive.
				var hasMsMsScore = compound.HasValue(ResultAttribute.MSMS_MATCH_SCORE)
					&& (compound.TgtMatchScore > 0);
				// full result?
				var partialResultExtraction = fbfResultOptions.MzRangeCollection != null
					&& fbfResultOptions.PsetRteIntegrator == null
					&& fbfResultOptions.PsetChromPeakFilter == null
					&& fbfResultOptions.PSetAPSE == null && fbfResultOptions.AgileIntegratorParameters == null;

				// Cleaned spectra built from evidence peaks need both the score and the
				// MsSpectrumWhenTgtMatchScoreAny flag. partialResultExtraction means the details
				// hold m/z ranges but no integrator, filter or peak-spectrum parameters.
				var fullMsResultExtraction = hasMsMsScore && ((type & CpdDataObjectType.MsSpectrumWhenTgtMatchScoreAny) > 0);
				// Raw spectra are read when MsSpectrum is requested with a score, or when cleaned
				// spectra are wanted and the details are not partial-only. The cleaned path uses
				// the raw spectrum's data source.
				var partialMsResultExtraction = (hasMsMsScore && ((type & CpdDataObjectType.MsSpectrum) > 0))
									   || (fullMsResultExtraction && !partialResultExtraction);
				// The EIC is extracted when it is requested, or when raw spectra must be read from
				// full details, because the APSE spectrum path below needs the EIC and its peaks.
				var msResultExtraction = (type & CpdDataObjectType.ChromEIC) > 0;
				msResultExtraction |= (partialMsResultExtraction && (!partialResultExtraction));

				// MS/MS spectra need the score only for ProductIonSpectraAll. Either of the two
				// TgtMatchScorePositive flags requests them on its own.
				var hasMsMsResult = (hasMsMsScore && ((type & CpdDataObjectType.ProductIonSpectraAll) > 0))
					|| (type & CpdDataObjectType.ProductIonSpectraWhenTgtMatchScorePositiveAverage) > 0
					|| (type & CpdDataObjectType.ProductIonSpectraWhenTgtMatchScorePositiveNonaveraged) > 0;

				// When nothing is requested, the empty list is returned before m_fbfp or the data
				// access is touched.
				if (!partialMsResultExtraction && !msResultExtraction && !fullMsResultExtraction && !hasMsMsResult)
					return fxDatas;

				// EIC and spectrum work cannot go on without stored m/z ranges and integrator
				// parameters.
				if (msResultExtraction || partialMsResultExtraction)
				{
					// EIC or spectrum extraction needs m/z ranges and integrator parameters;
					// spectra without a stored spectrum filter are rebuilt from the peak-spectrum
					// parameters below.
					if ((fbfResultOptions.MzRangeCollection == null)
						|| (fbfResultOptions.IntegratorParameters == null))
					{
						// Raised when the stored details are too incomplete for the requested
						// extraction.
						UserMessage e = new UserMessage(0, string.Empty, ProgramModule.CCCoreCtrls,
							FindCpdsMessages.Cannot_Extract_Complete_Result_Set);
						throw new MSDAApplicationException(e);
					}
				}


				// These two flags ask for the high-energy spectrum and the fragment-ion
				// chromatograms. Both also need bDoFragIonConfirm and all-ions or EI data further
				// down.
				bool msHEnergyResultExtraction = ((type & CpdDataObjectType.MsHighECorrection) > 0);
				bool chromHEnergyResultExtraction = ((type & CpdDataObjectType.FragIonFormulaChroms) > 0);

				bool cleanMsResultExtraction = false;  // clean ms review
				// The clean high-energy spectrum is offered only when the compound's all-ions
				// result has at least one confirmed fragment.
				var ifraio = compound.ResultList.ResultOfType(typeof(IFragAllIonsResultList)) as IFragAllIonsResultList;
				if (ifraio != null)
				{
					if (ifraio.NumFragConfirmed > 0)
						cleanMsResultExtraction = ((type & CpdDataObjectType.MsCleanPlot) > 0);
				}

				// parameters cached using pset
				m_fbfp = new FbfParameters();

				// Initialize some FBF values to default
				m_fbfp.TimeRangeFilters = null;
				// Setup the dataAccess as needed for extraction
				m_fbfp.DataAccess = dataAccess;

				// Note that the report processor should not ask for MS/MS data allowing us to have this flag on by default
				m_fbfp.MsMsDoExtract = hasMsMsResult;
				// This default storage type is overridden below when compound fragment details are
				// present.
				m_fbfp.MsStorageType = m_fbfp.DataAccess.DesiredMSStorageTypeToUse; // Assume the same spectral data type as original data access we started with

				// The stored option sets CE averaging. The Average request flag then forces it on,
				// and is checked first, so it wins when both request flags are set.
				m_fbfp.MsMsAverageCe = extractionOptions.AverageMsMsSpecForCe;
				if (hasMsMsResult)
				{
					// The request flags override the stored averaging option only when MS/MS
					// extraction is on.
					if ((type & CpdDataObjectType.ProductIonSpectraWhenTgtMatchScorePositiveAverage) > 0)
						m_fbfp.MsMsAverageCe = true;
					else if ((type & CpdDataObjectType.ProductIonSpectraWhenTgtMatchScorePositiveNonaveraged) > 0)
						m_fbfp.MsMsAverageCe = false;
				}

				// Raw-spectrum clipping settings are copied only when raw spectra are to be read.
				if (partialMsResultExtraction)
				{
					m_fbfp.ClipRawSpectrum = extractionOptions.ClipRawSpectrum;
					m_fbfp.RawSpectrumExpansionMode = extractionOptions.ExtractedSpectrumMzExpansionMode;
					m_fbfp.ClipRawSpectrumAsymWidthHigh = extractionOptions.ClipRawSpectrumAsymWidthHigh;
					m_fbfp.ClipRawSpectrumAsymWidthLow = extractionOptions.ClipRawSpectrumAsymWidthLow;
					m_fbfp.ClipRawSpectrumSingleMzWidth = extractionOptions.ClipRawSpectrumSingleMzWidth;
					m_fbfp.PreferProfileRawSpectrum = extractionOptions.PreferProfileRawSpectra;
					var bda = m_fbfp.DataAccess.BaseDataAccess;
					var fileinfo = bda.FileInformation;
					var scanFileInfo = fileinfo.MSScanFileInformation;
					// The file's own spectral format overrides the profile preference. Peak-only
					// data forces false and profile data forces true; any other format keeps the
					// stored option.
					if (scanFileInfo.SpectraFormat == MSStorageMode.PeakData)
						// the spectral data type of the data file decides the raw spectrum type for extraction
					{
						m_fbfp.PreferProfileRawSpectrum = false;
					}
					else if (scanFileInfo.SpectraFormat == MSStorageMode.ProfileData)
					{
						m_fbfp.PreferProfileRawSpectrum = true;
					}
				}

				// These deisotoping settings apply to the MS/MS spectra built in DoMsMsExtraction.
				m_fbfp.MsMsDeisotope = extractionOptions.DeisotopeMsMsSpectrum;
				m_fbfp.MsMsPfParameters = fbfResultOptions.MsMsDeisotopeParameters;

				// The algorithm info recorded for MS/MS extraction follows the averaging setting
				// chosen above.
				var partialAlgorithmInfo = PartialAlgorithmInfo;
				if (m_fbfp.MsMsAverageCe)
					partialAlgorithmInfo = PartialAlgorithmInfoAvgCe;

				// This single peak finder is shared by the positive and negative MS/MS
				// extractions.
				var fmgsb = new FindPeaksMS();
				var cpdFragDetails = fbfResultOptions.CpdFragDetails;
				// Without fragment details the high-energy voltages, energies and device type stay
				// at their defaults.
				if (cpdFragDetails != null)
				{
					m_fbfp.High_FVs = cpdFragDetails.FVHighE;
					m_fbfp.High_CEs = cpdFragDetails.CEHighE;
					m_fbfp.bMultipleCEs = cpdFragDetails.bMultipleCEs;
					m_fbfp.DevType = cpdFragDetails.DevType;
					m_fbfp.MsStorageType = cpdFragDetails.MSStorageType;
				}

				// for comparison, avg'ing needed
				m_fbfp.Low_FV = fbfResultOptions.FragmentorVoltage;
				// The low-energy voltage and energy come from the compound details and are kept
				// for comparison with the high-energy values.
				m_fbfp.Low_CE = fbfResultOptions.CollisionEnergy;

				// Variable that takes the decision over old-way, where F&R was done in Centroid mode
				// or in the new way where F&R is controlled by the user.
				m_fbfp.ms1ScanType = fbfResultOptions.MS1ScanType;

				// These three flags gate every high-energy extraction near the end of the method.
				m_fbfp.bDoFragIonConfirm = fbfResultOptions.bDoFragIonConfirm;
				m_fbfp.bAllIonsData = fbfResultOptions.bAllIonsData;
				m_fbfp.bEIData = fbfResultOptions.bEIData;

				// This call changes the data access's units and delay, which the finally block
				// below restores.
				PrepareForStdUnitOperation(dataAccess);

				try
				{
					// Each polarity keeps its own EIC and peak list; eic and chromPeaks hold the
					// ones finally chosen.
					IBDAChromData eic = null;
					ILwChromPeakList chromPeaks = null;
					IBDAChromData posEic = null;
					ILwChromPeakList posChromPeaks = null;
					IBDAChromData negEic = null;
					ILwChromPeakList negChromPeaks = null;

					// Try to get the ion polarity from the data access
					IonPolarity ionization = dataAccess.FileInformation.MSScanFileInformation.IonPolarity;

					// Get the RT values from the compound and convert them from the original units and delay
					// to RTMS units without delay, because our algorithms work on RTMS
					var rtms = compound.HasValue(ResultAttribute.RetentionTime) ? compound.RetentionTime : 0.0;
					// A missing RT, start or end value becomes 0.0 and is still converted below.
					var rtStart = compound.HasValue(ResultAttribute.RetentionTimeStart) ? compound.StartTime : 0.0;
					var rtEnd = compound.HasValue(ResultAttribute.RetentionTimeEnd) ? compound.EndTime : 0.0;
					// The delay is removed in the original units first, and the result is then
					// converted to RtMS. Doing it the other way round would apply the delay in the
					// wrong units.
					rtms = DelayCalculator.Adjust(m_originalMsDelayTime, 0.0, m_originalRtDataUnit, rtms);
					rtms = m_unitConverter.Interpolate(m_originalRtDataUnit, DataUnit.RtMS, rtms);
					rtStart = DelayCalculator.Adjust(m_originalMsDelayTime, 0.0, m_originalRtDataUnit, rtStart);
					rtStart = m_unitConverter.Interpolate(m_originalRtDataUnit, DataUnit.RtMS, rtStart);
					rtEnd = DelayCalculator.Adjust(m_originalMsDelayTime, 0.0, m_originalRtDataUnit, rtEnd);
					rtEnd = m_unitConverter.Interpolate(m_originalRtDataUnit, DataUnit.RtMS, rtEnd);

					// Evidence peaks are split by sign, since a negative CenterX marks a
					// negative-mode peak. Those peaks are cloned with a positive m/z, so -301.1
					// goes to the negative list as 301.1, and 0.0 counts as positive.
					IMsPeakList posEvidencePeaks = new MsPeakList<MsPeak>();
					IMsPeakList negEvidencePeaks = new MsPeakList<MsPeak>();

					IMsPeakList allEvidencePeaks = ((IImportExportDetails)fbfResultOptions).MsPeakList;
					if (allEvidencePeaks != null)
					{
						foreach (IMsPeak v in allEvidencePeaks)
						{
							if (v.CenterX >= 0.0)
								posEvidencePeaks.Add(v);
							else
							{
								var v2 = v.Clone() as IMsPeak;
								v2.CenterX *= -1.0;
								negEvidencePeaks.Add(v2);
							}
						}
						// When the file does not define the polarity, it is inferred only if the
						// evidence peaks are all on one side; otherwise it stays NotDefined and
						// both polarities are processed.
						if (ionization == IonPolarity.NotDefined)
						{
							if ((posEvidencePeaks.Count > 0) && (negEvidencePeaks.Count == 0))
								ionization = IonPolarity.Positive;
							else if ((posEvidencePeaks.Count == 0) && (negEvidencePeaks.Count > 0))
								ionization = IonPolarity.Negative;
						}
					}

					// An EIC is extracted per needed polarity; a manual EIC range replaces
					// automatic peak finding.
					if (msResultExtraction)
					{
						var integratorAlgorithm = fbfResultOptions.IntegratorAlgorithm;
						ILwIntegrator integrator = InitChromPeakFinder(integratorAlgorithm);
						var findPeaksParameters = fbfResultOptions.IntegratorParameters;

						var isEvidencePosNeg = false;
						// This is the same score test as hasMsMsScore and is passed to
						// RemoveNonHitChromPeaks.
						var epNeutralize = compound.HasValue(ResultAttribute.MSMS_MATCH_SCORE) && (compound.TgtMatchScore > 0);


						if ((ionization == IonPolarity.Positive) || (ionization == IonPolarity.NotDefined))
						{
							// The positive pass runs for positive or undefined polarity.
							posEic = ReextractEIC(dataAccess, fbfResultOptions, IonPolarity.Positive);
							eic = posEic;
							// A manual range is integrated as given, and peak pruning is skipped.
							if (fbfResultOptions.ManualEICRange != null)
								chromPeaks = posChromPeaks = IntegrateEICManually(eic, integrator, new RangeCollection() { fbfResultOptions.ManualEICRange });
							else
							{
								chromPeaks = posChromPeaks = integrator.FindChromPeaks(findPeaksParameters, posEic);
								// The peak closest to the compound's RTMS retention time is taken
								// as the primary peak for pruning.
								var primaryPeakIndex = posChromPeaks.ClosestPeakIndex(rtms);
								RemoveNonHitChromPeaks(primaryPeakIndex, isEvidencePosNeg, epNeutralize, ref chromPeaks);
							}

						}


						if ((ionization == IonPolarity.Negative) || (ionization == IonPolarity.NotDefined))
						{
							// For undefined polarity, this negative pass also runs and overwrites
							// eic and chromPeaks. The choice between the two is made just below.
							negEic = ReextractEIC(dataAccess, fbfResultOptions, IonPolarity.Negative);
							eic = negEic;
							if (fbfResultOptions.ManualEICRange != null)
								chromPeaks = negChromPeaks = IntegrateEICManually(eic, integrator, new RangeCollection() { fbfResultOptions.ManualEICRange });
							else
							{
								chromPeaks = negChromPeaks = integrator.FindChromPeaks(findPeaksParameters, negEic);
								var primaryPeakIndex = negChromPeaks.ClosestPeakIndex(rtms);
								RemoveNonHitChromPeaks(primaryPeakIndex, isEvidencePosNeg, epNeutralize, ref negChromPeaks);
							}
						}

						// Undefined polarity picks the result in this order: peaks on both sides
						// means the EICs are merged and integrated again; peaks on the negative
						// side only means the negative result; otherwise the positive result, even
						// when it has no peaks.
						if (ionization == IonPolarity.NotDefined)
						{
							if ((posChromPeaks.Count > 0) && (negChromPeaks.Count > 0))
							{
								// isEvidencePosNeg is set only for the merged EIC and is passed
								// into its pruning.
								isEvidencePosNeg = true;
								eic = MergePosNegEics(posEic, negEic);
								chromPeaks = integrator.FindChromPeaks(findPeaksParameters, eic);
								var primaryPeakIndex = chromPeaks.ClosestPeakIndex(rtms);
								RemoveNonHitChromPeaks(primaryPeakIndex, isEvidencePosNeg, epNeutralize, ref chromPeaks);
							}
							else if (negChromPeaks.Count > 0)
							{
								eic = negEic;
								chromPeaks = negChromPeaks;
							}
							else
							{
								eic = posEic;
								chromPeaks = posChromPeaks;
							}
						}

						// The EIC goes into the output only when it was requested, even though it
						// may have been extracted just to feed spectrum reading.
						if ((type & CpdDataObjectType.ChromEIC) > 0)
						{
							// If the resultOptions indicate extraction of the EIC, prepare it and add it to the result list.
							var fxDataEic = CreateEic(eic, chromPeaks, compound.CompoundNumber);
							fxDatas.Add(fxDataEic);
						}
					}



					// now mass spectra
					IMassSpectrum posCompleteSpec = null;
					IMassSpectrum negCompleteSpec = null;
					IMassSpectrum posCleanedSpec = null;
					IMassSpectrum negCleanedSpec = null;

					List<IMassSpectrum> posMsnSpecs = new List<IMassSpectrum>();
					List<IMassSpectrum> negMsnSpecs = new List<IMassSpectrum>();

					IBDASpecData bdaPosCompleteMassSpec = null;
					IBDASpecData bdaNegCompleteMassSpec = null;

					// Raw spectra are read per polarity, either from a stored spectrum filter or
					// rebuilt from the peak-spectrum parameters using the EIC and its peaks.
					if (partialMsResultExtraction)
					{
						var bda = dataAccess.BaseDataAccess;
						var daToBDAConversion = dataAccess as IBDAConversion;

						if ((ionization == IonPolarity.Positive) || (ionization == IonPolarity.NotDefined))	// read in positive spectrum
						{
							// A stored filter is read directly; its storage type is set from the
							// profile preference first.
							if (fbfResultOptions.PosSpecFilter != null)
							{
								var filter = fbfResultOptions.PosSpecFilter;
								filter.DesiredMSStorageType = DesiredMSStorageType.PeakElsePeakThenProfile;
								if (extractionOptions.PreferProfileRawSpectra)
									filter.DesiredMSStorageType = DesiredMSStorageType.ProfileElsePeakThenProfile;

								var specDatas = bda.ReadSpectrum(filter);
								// Only the first spectrum returned is used.
								bdaPosCompleteMassSpec = specDatas[0];
							}
							else if (fbfResultOptions.PosSpecFilter == null && fbfResultOptions.NegSpecFilter == null
								&& fbfResultOptions.PSetAPSE != null && posEic != null && posChromPeaks.Count > 0)
							{
								// Rebuilding needs both stored filters to be null, the
								// peak-spectrum parameters, and a positive EIC with at least one
								// peak.
								FilterPropagator fp = new FilterPropagator();
								var filter = fp.CreateSpectrumRequest(dataAccess.DesiredMSStorageTypeToUse, posEic);

								var bdaFilter = daToBDAConversion.ToBdaPeakSpecFilter(fbfResultOptions.PSetAPSE,
									 SpecType.Peak, MSLevel.MS);

								//also, the filter above was created from BDAPeakSpecFilter, and that class 
								//has a lot of properties with somewhat weird default values. This is just
								//to make sure we get all the mz saturation ranges in here.
								bdaFilter.GetSaturationMzRangesFromChromatogram = false;
								bdaFilter.AvoidReturningEmtpySpectrum = false;

								// The spectrum request is built from the EIC and its chromatogram
								// peaks, at peak index 0.
								var findPeaksParameter = daToBDAConversion.ToBdaPeakSpectrumParameters(bdaFilter, filter, posEic, posChromPeaks, (int)0);
								var specDatas = bda.ReadSpectrum(findPeaksParameter);
								bdaPosCompleteMassSpec = specDatas[0];
								// The filter used for this spectrum is stored back on the details
								// so later requests can read the positive spectrum directly.
								fbfResultOptions.PosSpecFilter = bdaPosCompleteMassSpec.SpecFilter;
							}
							// Raw spectra are returned only when MsSpectrum was requested; for
							// cleaned-only requests the spectrum just supplies the data source
							// below.
							if (bdaPosCompleteMassSpec != null)
							{
								if ((type & CpdDataObjectType.MsSpectrum) > 0)
								{
									// Clipping trims the spectrum to m/z ranges around the
									// evidence peaks. Data that is not peak-only is trimmed along
									// the x axis.
									if ((posEvidencePeaks.Count > 0) && extractionOptions.ClipRawSpectrum)
									{
										var mzClipRanges = GetMzClipRanges(posEvidencePeaks);
										var horizontal = bdaPosCompleteMassSpec.MSStorageMode != MSStorageMode.PeakData;
										bdaPosCompleteMassSpec.TrimXRange(mzClipRanges, horizontal);
									}

									// build cleaned peak list from complete peak list
									ILwMsPeakFinder peakFinder = new LwMsPeakFinder();
									// Peaks are found in the possibly clipped spectrum and then
									// merged with the evidence peaks, so the returned peak list
									// carries their ion species and charges.
									var lwPeakList = GetBasePeakList(bdaPosCompleteMassSpec, peakFinder);

									var posPeakList = LwMsUtilities.ConvertLwPeakList(lwPeakList);

									MergeEvidencePeaks(ref posPeakList, posEvidencePeaks);
									posCompleteSpec = (m_fbfp.DataAccess as IBDAConversion).FromBdaSpecData(bdaPosCompleteMassSpec) as IMassSpectrum;
									posCompleteSpec.PeakList = posPeakList;
									AddProcessingHistoryToSpectrum(posCompleteSpec);

								}
								else if (fullMsResultExtraction)
									posCompleteSpec = (m_fbfp.DataAccess as IBDAConversion).FromBdaSpecData(bdaPosCompleteMassSpec) as IMassSpectrum;
							}
						}

						// The negative pass mirrors the positive one, using the negative filter,
						// EIC and evidence peaks.
						if ((ionization == IonPolarity.Negative) || (ionization == IonPolarity.NotDefined))	// read to negative spectrum
						{
							if (fbfResultOptions.NegSpecFilter != null)
							{
								var filter = fbfResultOptions.NegSpecFilter;
								var specDatas = bda.ReadSpectrum(filter);
								// Only the first spectrum returned is used.
								bdaNegCompleteMassSpec = specDatas[0];
							}
							else if (fbfResultOptions.NegSpecFilter == null && fbfResultOptions.NegSpecFilter == null
								&& fbfResultOptions.PSetAPSE != null && negEic != null && negChromPeaks.Count > 0)
							{
								FilterPropagator fp = new FilterPropagator();
								var filter = fp.CreateSpectrumRequest(dataAccess.DesiredMSStorageTypeToUse, negEic);

								var bdaFilter = daToBDAConversion.ToBdaPeakSpecFilter(fbfResultOptions.PSetAPSE,
									 SpecType.Peak, MSLevel.MS);

								//also, the filter above was created from BDAPeakSpecFilter, and that class 
								//has a lot of properties with somewhat weird default values. This is just
								//to make sure we get all the mz saturation ranges in here.
								bdaFilter.GetSaturationMzRangesFromChromatogram = false;
								bdaFilter.AvoidReturningEmtpySpectrum = false;

								var findPeaksParameter = daToBDAConversion.ToBdaPeakSpectrumParameters(bdaFilter, filter, negEic, negChromPeaks, (int)0);
								var specDatas = bda.ReadSpectrum(findPeaksParameter);
								bdaNegCompleteMassSpec = specDatas[0];
								// The filter is stored back so later requests read the negative
								// spectrum directly.
								fbfResultOptions.NegSpecFilter = bdaNegCompleteMassSpec.SpecFilter;
							}
							if (bdaNegCompleteMassSpec != null)
							{
								if ((type & CpdDataObjectType.MsSpectrum) > 0)
								{
									if ((negEvidencePeaks.Count > 0) && extractionOptions.ClipRawSpectrum)
									{
										// Clip ranges come from the negative evidence peaks, whose
										// m/z values are already positive.
										var mzClipRanges = GetMzClipRanges(negEvidencePeaks);
										var horizontal = bdaNegCompleteMassSpec.MSStorageMode != MSStorageMode.PeakData;
										bdaNegCompleteMassSpec.TrimXRange(mzClipRanges, horizontal);
									}

									// build cleaned peak list from complete peak list
									ILwMsPeakFinder peakFinder = new LwMsPeakFinder();
									var lwPeakList = GetBasePeakList(bdaNegCompleteMassSpec, peakFinder);

									var negPeakList = LwMsUtilities.ConvertLwPeakList(lwPeakList);

									// Negative evidence peaks are merged the same way as the
									// positive ones.
									MergeEvidencePeaks(ref negPeakList, negEvidencePeaks);
									negCompleteSpec = (m_fbfp.DataAccess as IBDAConversion).FromBdaSpecData(bdaNegCompleteMassSpec) as IMassSpectrum;
									negCompleteSpec.PeakList = negPeakList;
									AddProcessingHistoryToSpectrum(negCompleteSpec);
								}
								else if (fullMsResultExtraction)
									negCompleteSpec = (m_fbfp.DataAccess as IBDAConversion).FromBdaSpecData(bdaNegCompleteMassSpec) as IMassSpectrum;
							}
						}

						// The peak-spectrum parameters are cleared once spectra have been read;
						// later requests read the spectrum filters stored above.
						fbfResultOptions.PSetAPSE = null;
					}

					// Cleaned spectra are calculated from the evidence peaks, not read from the
					// data.
					if (fullMsResultExtraction)
					{
						var dataSource = fbfResultOptions.DataSource;
						// if the mass spectra are not there, compute it from the evidence peaks read in.
						if (dataSource == null)
						{
							// Without a data source in the details, the source of a raw spectrum
							// read above is used. With neither, no cleaned spectrum is built.
							if (posCompleteSpec != null)
								dataSource = posCompleteSpec.Description.DataSource;
							else if (negCompleteSpec != null)
								dataSource = negCompleteSpec.Description.DataSource;
						}
						if (dataSource != null)
						{
							if ((posEvidencePeaks.Count > 0) || (negEvidencePeaks.Count > 0))
							{
								RangeCollection scanRanges = null;
								RangeCollection bgRanges = null;
								// With no stored filter, the scan range is the compound's
								// start-to-end RT window in RtMS. For example, 4.80 to 5.10 min
								// gives one range [4.80, 5.10].
								if ((fbfResultOptions.PosSpecFilter == null) && (fbfResultOptions.NegSpecFilter == null))
								{
									var retentionRange = new MinMaxRange(rtStart, rtEnd);
									retentionRange.DataValueType = DataValueType.Retention;
									retentionRange.DataUnit = DataUnit.RtMS;
									scanRanges = new RangeCollection();
									scanRanges.DataValueType = DataValueType.Retention;
									scanRanges.DataUnit = DataUnit.RtMS;
									scanRanges.Add(retentionRange);
									var prec = PrecisionLibrary.GetPrecision(DataValueType.Retention, DataUnit.RtMS);
									scanRanges.PrecisionType = prec.PrecisionType;
									scanRanges.PrecisionDigits = prec.Digits;
								}

								if (posEvidencePeaks.Count > 0)
								{
									// A stored filter's scan and background ranges take the place
									// of the RT window. If NegSpecFilter is null, the negative
									// spectrum reuses whatever ranges the positive side left.
									if (fbfResultOptions.PosSpecFilter != null)
									{
										scanRanges = MakeRangeCollection(fbfResultOptions.PosSpecFilter.ScanRange);
										bgRanges = MakeRangeCollection(fbfResultOptions.PosSpecFilter.BackgroundScanRanges);
									}
									posCleanedSpec = CreateCleanedSpectrum(posEvidencePeaks, dataSource,
										IonPolarity.Positive,
										scanRanges, bgRanges, compound.CompoundNumber, SpecType.Calculated);
									AddProcessingHistoryToSpectrum(posCleanedSpec);
									// Precursor m/z values for this polarity become the spectrum's
									// selection ions when there are any.
									var precursors = fbfResultOptions.PrecursorMzArray(IonPolarity.Positive);
									if (precursors != null && precursors.Length > 0)
										posCleanedSpec.SelectionIons = new List<double>(precursors);
								}
								if (negEvidencePeaks.Count > 0)
								{
									if (fbfResultOptions.NegSpecFilter != null)
									{
										scanRanges = MakeRangeCollection(fbfResultOptions.NegSpecFilter.ScanRange);
										bgRanges = MakeRangeCollection(fbfResultOptions.NegSpecFilter.BackgroundScanRanges);
									}
									negCleanedSpec = CreateCleanedSpectrum(negEvidencePeaks, dataSource,
										IonPolarity.Negative,
										scanRanges, bgRanges, compound.CompoundNumber, SpecType.Calculated);
									AddProcessingHistoryToSpectrum(negCleanedSpec);
									var precursors = fbfResultOptions.PrecursorMzArray(IonPolarity.Negative);
									if (precursors != null && precursors.Length > 0)
										negCleanedSpec.SelectionIons = new List<double>(precursors);
								}
							}
						}

					}

					// and MS/MS
					if (hasMsMsResult)
					{
						// MS/MS spectra are extracted per polarity from the stored precursor
						// charges, m/z values and scan info.
						if ((ionization == IonPolarity.Positive) || (ionization == IonPolarity.NotDefined))
						{
							var precursorZ = fbfResultOptions.PrecursorZArray(IonPolarity.Positive);
							var precursorMz = fbfResultOptions.PrecursorMzArray(IonPolarity.Positive);
							var msMsReadbackArray = fbfResultOptions.MsMsScanInfo(IonPolarity.Positive);
							// All three arrays must be present, or that polarity yields no product
							// ion spectra.
							if (precursorZ != null && precursorMz != null && msMsReadbackArray != null)
							{
								DoMsMsExtraction(precursorZ, precursorMz, msMsReadbackArray, partialAlgorithmInfo, fmgsb, ref posMsnSpecs);
								// Ion species are assigned from the full, unsplit evidence list,
								// where negative peaks still have negative m/z.
								MsMsExtractUtils.AssignIonSpeciesToProductIonSpectra(posMsnSpecs, ((IImportExportDetails)fbfResultOptions).MsPeakList);
							}
						}

						if ((ionization == IonPolarity.Negative) || (ionization == IonPolarity.NotDefined))
						{
							var precursorZ = fbfResultOptions.PrecursorZArray(IonPolarity.Negative);
							var precursorMz = fbfResultOptions.PrecursorMzArray(IonPolarity.Negative);
							var msMsReadbackArray = fbfResultOptions.MsMsScanInfo(IonPolarity.Negative);
							if (precursorZ != null && precursorMz != null && msMsReadbackArray != null)
							{
								DoMsMsExtraction(precursorZ, precursorMz, msMsReadbackArray, partialAlgorithmInfo, fmgsb, ref negMsnSpecs);
								MsMsExtractUtils.AssignIonSpeciesToProductIonSpectra(negMsnSpecs, ((IImportExportDetails)fbfResultOptions).MsPeakList);
							}
						}
					}


					#region evaluate what was extracted and add these objects to result list

					// Output order is: positive cleaned, positive complete, positive MS/MS, then
					// the same three for negative, then the high-energy objects.
					if ((posCleanedSpec != null) && ((type & CpdDataObjectType.MsSpectrumWhenTgtMatchScoreAny) > 0))
						fxDatas.Add(posCleanedSpec);
					if ((posCompleteSpec != null) && ((type & CpdDataObjectType.MsSpectrum) > 0))
						fxDatas.Add(posCompleteSpec);

					if (posMsnSpecs != null)
					{
						if (hasMsMsResult)
						{
							foreach (var y in posMsnSpecs) { fxDatas.Add(y); }
						}
					}

					if ((negCleanedSpec != null) && ((type & CpdDataObjectType.MsSpectrumWhenTgtMatchScoreAny) > 0))
						fxDatas.Add(negCleanedSpec);
					if ((negCompleteSpec != null) && ((type & CpdDataObjectType.MsSpectrum) > 0))
						fxDatas.Add(negCompleteSpec);
					if (negMsnSpecs != null)
					{
						if (hasMsMsResult)
						{
							foreach (var y in negMsnSpecs) { fxDatas.Add(y); }
						}
					}

					// if ions are to be extracted, then extract the entire mass spectrum at the apex of the FragIon chromatogram
					// while the MS4 data acquisition parameters well etc are still set and ready for re-acquisition
					IMassSpectrum massSpecHE = null;
					// massSpecHE is reused as input to the clean high-energy spectrum below.
					if (msHEnergyResultExtraction && m_fbfp.bDoFragIonConfirm)
					{
						if (m_fbfp.bAllIonsData || m_fbfp.bEIData)
						{
							massSpecHE = ExtractMSSpectrumForHEnergy(compound);
							// The spectrum is added only when fragment processing info is present,
							// after its fragment ions are colored.
							if ((massSpecHE != null) && (cpdFragDetails.FragIonProcessInfo != null))
							{
								ColorFragmentIonsInSpectrum(massSpecHE, new List<FragIonProcessInfo>(cpdFragDetails.FragIonProcessInfo));
								fxDatas.Add(massSpecHE);
							}
						}
					}

					if (chromHEnergyResultExtraction && m_fbfp.bDoFragIonConfirm)
					{
						if (m_fbfp.bAllIonsData || m_fbfp.bEIData)
						{
							// Fragment chromatograms are re-extracted for the compound and all of
							// them are appended.
							var chromsHE = ReextractFragChromAtograms(compound, dataAccess);
							fxDatas.AddRange(chromsHE);
						}
					}

					if (cleanMsResultExtraction && m_fbfp.bDoFragIonConfirm)
					{
						if (m_fbfp.bAllIonsData || m_fbfp.bEIData)
						{
							// massSpecHE is null here unless the high-energy spectrum was also
							// requested and extracted.
							var hEnergySpec = ExtractCleanHighESpectrum(massSpecHE, compound, compound.IonPolarity,
								new List<FragIonProcessInfo>(cpdFragDetails.FragIonProcessInfo));

							fxDatas.Add(hEnergySpec);
						}
					}

					// Outputs were built in RtMS, so they are converted back to the application's
					// units. Each item must implement IConvertibleValueContainer.
					if (m_appHasNonStdUnits)
					{
						foreach (var fxData in fxDatas)
						{
							var nonStdFxData = fxData as IConvertibleValueContainer;
							nonStdFxData.ConvertUnits(m_psetAppUnits, m_unitConverter);
						}
					}

					// Each item is shifted back to the original MS delay and must implement
					// IDelayTimeContainer.
					if (m_appHasNonStdDelay)
					{
						foreach (var fxData in fxDatas)
						{
							var delayContainer = fxData as IDelayTimeContainer;
							delayContainer.AdjustToDelay(m_originalMsDelayTime);
						}
					}

					return fxDatas;
					#endregion
				}
				finally
				{
					// The finally block restores the MS delay, the units and the converter delay,
					// whether the extraction returns or throws.
					if (m_appHasNonStdDelay)
					{
						int lastParam = 1; // the first MS device
						var delayInfo = new PSetDeviceDelayInfo(m_msDeviceType, lastParam, m_originalMsDelayTime);
						dataAccess.UpdateDelayInformation(delayInfo);
					}

					if (m_appHasNonStdUnits)
					{
						dataAccess.SetUnitValue(m_psetAppUnits);
					}
					// This puts back the converter delay that PrepareForStdUnitOperation saved.
					FXDataBase.UnitConverterDelayRestore(m_unitConverter, m_originalConverterDelay);
				}
			}
		}


		/// <summary>
		/// Switches the data access to RtMS units and zero MS delay, and records the original
		/// units, delay and converter delay in fields for the restore in GetCpdDataObjects. It then
		/// converts the time ranges held in m_fbfp to the new basis.
		/// </summary>
		private void PrepareForStdUnitOperation(IDataAccess dataAccess)
		{
			// The flags are reset, so each call decides the restore afresh.
			m_appHasNonStdUnits = false;
			m_appHasNonStdDelay = false;

			m_psetAppUnits = dataAccess.DataUnit;
			m_msDeviceType = DeviceType.Quad;	// deviceType doesn't really matter on how delay is handled below
			m_unitConverter = null;
			m_originalConverterDelay = 0.0;

			// determine rt units
			m_originalRtDataUnit = m_psetAppUnits.ChromXValueUnitType;

			// determine delay time
			if (dataAccess.GetMsDeviceDelayTime(out m_originalMsDelayTime) == false)
			{
				// If the device delay cannot be read, it is treated as 0, and no delay switch
				// happens.
				m_originalMsDelayTime = 0.0;
			}

			// determine units
			if (m_psetAppUnits.ChromXValueUnitType != DataUnit.RtMS)
			{
				// A clone is changed, so m_psetAppUnits keeps the original units for the later
				// restore.
				var standardUnitsParams = (m_psetAppUnits).Clone();
				standardUnitsParams.ChromXValueUnitType = DataUnit.RtMS;
				dataAccess.SetUnitValue(standardUnitsParams);

				m_appHasNonStdUnits = true;
			}

			// Any nonzero delay is replaced with a zero delay on the first MS device; the original
			// is kept in m_originalMsDelayTime.
			if (m_originalMsDelayTime != 0.0)
			{
				// Delaytime function needs deivce type
				m_msDeviceType = MsDeviceType(dataAccess);
				int lastParam = 1; // the first MS device
				var delayInfo = new PSetDeviceDelayInfo(m_msDeviceType, lastParam, 0.0);
				dataAccess.UpdateDelayInformation(delayInfo);

				m_appHasNonStdDelay = true;
			}

			// The converter's delay is set to 0, and the returned old value is kept for the
			// restore.
			m_unitConverter = dataAccess.AcquisitionMetaData;
			m_originalConverterDelay = FXDataBase.UnitConverterDelayChange(ref m_unitConverter, 0.0);

			// if non-standard unit is used, convert rt range to standard unit
			if (m_appHasNonStdDelay || m_appHasNonStdUnits)
			{
				// Right now only the parameters that we know contain times will be converted as part
				// of the unit/delay context switch.
				// RangeCollection
				var rangeCollection = m_fbfp.TimeRangeFilters;
				// Time ranges are changed in place: the delay is removed first, then the units are
				// converted to RtMS.
				if (rangeCollection != null)
				{
					DelayCalculator.Adjust(m_originalMsDelayTime, 0.0, rangeCollection.DataUnit, rangeCollection);
					m_unitConverter.Convert(rangeCollection.DataUnit, DataUnit.RtMS, rangeCollection);
				}

				if (m_fbfp.IntegratorParameters != null)
				{
					// Only a time-range parameter set inside the integrator parameters is
					// converted; with no such set, nothing changes.
					var pset = m_fbfp.IntegratorParameters.ParameterSetByType(typeof(PSetTimeRangeCollection)) as IPSetRangeCollection;
					if (pset != null)
						rangeCollection = pset.Ranges;
					else
						rangeCollection = null;
					if (rangeCollection != null)
					{
						DelayCalculator.Adjust(m_originalMsDelayTime, 0.0, rangeCollection.DataUnit, rangeCollection);
						m_unitConverter.Convert(rangeCollection.DataUnit, DataUnit.RtMS, rangeCollection);
					}
				}
			}
		}
		/// <summary>
		/// Reads targets from the source in m_fbfp.TargetSource, numbers them from 1 and clears
		/// their EIC ranges. It sets an RT window on each target whose retention times are all
		/// known. numFullRtRangeTargets returns how many targets kept the full RT range.
		/// </summary>
		private List<FbfTarget> GetInitialTargetList(ref bool cancelled, out int numFullRtRangeTargets)
		{
			var targetList = new List<FbfTarget>();
			// A source outside the six handled values throws NotSupportedException.
			switch (m_fbfp.TargetSource)
			{
				case FormulaSource.CEF:
					targetList = this.GetTargetsFromCef();
					break;
				case FormulaSource.Database:
					targetList = this.GetTargetsFromDatabase();
					break;
				case FormulaSource.Method:
					targetList = this.GetTargetsFromMethodFormulas();
					break;
				case FormulaSource.Worklist:
					targetList = this.GetTargetsFromWorklist();
					break;
				case FormulaSource.Compound:
					targetList = GetTargetsFromExistingCpd();
					break;
				case FormulaSource.CompoundGroup:
					targetList = GetTargetsFromCompoundGroups();
					break;
				default:
					throw new NotSupportedException("Unsupported target source");
			}



			// add targetID
			for (int y = 0; y < targetList.Count; y++)
			{
				// IDs follow list order starting at 1, so three targets get IDs 1, 2 and 3.
				targetList[y].ID = (y + 1);
			}

			// now, after the targets with the individual ranges and RT windows were created, the pair of counter-ion
			// masked formula pairs with the combined windows (array[2])
			numFullRtRangeTargets = 0;
			if (targetList != null)
			{
				// The count starts at the number of targets and is lowered for each target that
				// gets a limited window.
				numFullRtRangeTargets = targetList.Count;
				IRange rtRange = null;
				// One range object acts as a template; its Center is moved for each end of each
				// target's window. Any other mode leaves it null, and no window is set.
				if (m_fbfp.RtExpansionMode == RtExpansionMode.Center)
				{
					rtRange = new CenterWidthRange(0.0, 2.0 * m_fbfp.RtExpansionWidth);
				}
				else if (m_fbfp.RtExpansionMode == RtExpansionMode.Asymmetric)
				{
					rtRange = new AsymmetricRange(0.0, m_fbfp.AsymRtLow, m_fbfp.AsymRtHigh);
				}


				foreach (var target in targetList)
				{
					// Both EIC range sets are emptied and tagged with the target's ID.
					target.PosEicRtMzRanges.Clear();
					target.PosEicRtMzRanges.ID = target.ID;
					target.NegEicRtMzRanges.Clear();
					target.NegEicRtMzRanges.ID = target.ID;

					// NaN means no limited window. Because comparisons with NaN are false, an
					// unknown target RT or a manual extract keeps these NaN through the loop
					// below.
					var rMin = double.NaN;
					var rMax = double.NaN;

					if (!(double.IsNaN(target.RT) || m_fbfp.ManualCpdExtract))
					{
						rMin = target.RT;
						rMax = target.RT;
					}

					if (target.IsoformulaicTargets != null)
					{
						foreach (var y in target.IsoformulaicTargets)
						{
							// One isoformulaic target with an unknown RT cancels the window for
							// the whole group.
							if (double.IsNaN(y.RT) && !m_fbfp.ManualCpdExtract)
							{
								rMin = double.NaN;
								rMax = double.NaN;
								break;
							}

							// The window spans all the group's RTs. For example, a target at 5.0
							// with partners at 4.2 and 5.6 gives rMin 4.2 and rMax 5.6.
							if (y.RT < rMin)
								rMin = y.RT;
							if (y.RT > rMax)
								rMax = y.RT;
						}
					}

					// A window is set only when EIC extraction is limited and the mode is Center
					// or Asymmetric; otherwise the target keeps the full range and is still
					// counted.
					if (!double.IsNaN(rMin) && m_fbfp.LimitEicExtractionRange)
					{
						if (m_fbfp.RtExpansionMode == RtExpansionMode.Center)
						{
							((CenterWidthRange)rtRange).Center = rMin;
							// RtMin is the start of the range centered on the earliest RT, and
							// RtMax is the end of the range centered on the latest RT.
							target.PosEicRtMzRanges.RtMin = rtRange.Start;
							target.NegEicRtMzRanges.RtMin = rtRange.Start;

							((CenterWidthRange)rtRange).Center = rMax;
							target.PosEicRtMzRanges.RtMax = rtRange.End;
							target.NegEicRtMzRanges.RtMax = rtRange.End;

							numFullRtRangeTargets--;
						}
						else if (m_fbfp.RtExpansionMode == RtExpansionMode.Asymmetric)
						{
							((AsymmetricRange)rtRange).Center = rMin;
							// This is the same two-center build, using the asymmetric low and high
							// widths.
							target.PosEicRtMzRanges.RtMin = rtRange.Start;
							target.NegEicRtMzRanges.RtMin = rtRange.Start;

							((AsymmetricRange)rtRange).Center = rMax;
							target.PosEicRtMzRanges.RtMax = rtRange.End;
							target.NegEicRtMzRanges.RtMax = rtRange.End;

							numFullRtRangeTargets--;
						}

					}
				}
			}
			// Targets are returned in source order with their IDs and RT windows set.
			return targetList;
		}


	}
}
