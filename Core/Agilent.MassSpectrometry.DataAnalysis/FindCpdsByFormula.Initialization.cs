/*
 * Turns the caller's find-by-formula parameter sets into the algorithm's internal state: a new
 * FbfInputData and an FbfParameters object in m_fbfp. It checks that the required sets are present
 * and throws on missing or conflicting inputs. When fragment-ion confirmation or all-ion search is
 * asked for, and both the data file and the compound database accessor support it,
 * InitializeWithAllIonsMethodParams fills the all-ion fields after calling
 * GetMS1ScanTypeForAllIons. InitializeAlgorithm then overwrites several m_fbfp fields, so it
 * relies on m_fbfp already being built. The file also holds the cancel indicator, a lock-free
 * progress event and a locked accessor for the data list creator.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAccess;
using Agilent.MassSpectrometry.DataAccess.Definitions;
using Agilent.MassSpectrometry.DataAnalysis.Definitions;
using Agilent.MassSpectrometry.GIFindPeaks;
using Agilent.MassSpectrometry.DataAnalysis.Agile.Envoy.Sourcing;


namespace Agilent.MassSpectrometry.DataAnalysis
{
	public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
	{
		#region Input Parameter Handling

		/// <summary>
		/// Initialize all internal data structures from input parameters
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		private bool InitializeParameters(IFindCompoundsParameters parameters)
		{
			#region Parameter checking
			// The checks up to the MS-data test run before m_fbfp is replaced. The later throws
			// (manual compound, database accessor, CEF path, smoothing, all-ion sets) happen after
			// a new m_fbfp has been assigned and partly filled.
			if (parameters == null)
			{
				throw new ArgumentNullException("IFindCompoundsParameters must be specified");
			}
			if (parameters.DataAccess == null)
			{
				throw new ArgumentNullException("DataAccess must not be null");
			}

			// The interface type is only the signature; the sets read below exist only on the
			// concrete FindCpdsByFormulaParameters.
			if (!(parameters is FindCpdsByFormulaParameters))
			{
				throw new ArgumentException("parameters are not correct type for this algorithm");
			}

			FindCpdsByFormulaParameters parms =	parameters as FindCpdsByFormulaParameters;

			// Each set listed here is read below without a further null check. The TOF peak
			// finder, charge-state, MS/MS peak filter and smoothing sets are optional and are
			// handled one by one.
			if (parms.PSetFindCpdsFormula  == null || parms.PSetPeakSpectrumExtraction == null || parms.PSetIdentityScoring == null || 
				parms.PositiveProbableSpecies == null || parms.NegativeProbableSpecies == null || 
				parms.PSetIntegratorSelection == null || parms.IntegratorParameters == null ||
				parms.PsetTimeRangeFilters == null	||
				parms.PSetFragIonConfirmation == null
				)
			{
				throw new ArgumentNullException("Required parameter object not specified");
			}

			IPSetFindCpdsFormula fcParams = parms.PSetFindCpdsFormula;
			IPSetTofPeakFinder tofPhParams = null;
			if (parms.IPSetTofPeakFinder != null)
			{
				tofPhParams = parms.IPSetTofPeakFinder.Clone();
			}
			else
			{
				// note:  the peak height required valley here is set to match the spec peak threshold
				tofPhParams = new PSetTofPeakFinder();
				tofPhParams.DetectRequiredValley = 0.7;
			}
			// Without a charge-state set, a default PSetChargeStateAssignment supplies the isotope
			// model and the spacing tolerances read at the switch further down.
			IPSetChargeStateAssignment peakParameters = null;
			if (parms.PSetChargeStateAssignment != null)
			{
				peakParameters = parms.PSetChargeStateAssignment.Clone();
			}
			else
			{
				peakParameters = new PSetChargeStateAssignment();
			}
			IPSetPeakFilter peakFilter = null;
			// peakFilter stays null when no MS/MS filter set is given. That is rejected only when
			// MS/MS spectra are both extracted and deisotoped; in every other case a null filter
			// reaches MsMsPfParameters.
			if (parms.PSetPeakFilterMsMs != null)
			{
				peakFilter = parms.PSetPeakFilterMsMs.Clone();
			}
			else
			{
				if (fcParams.DeisotopeMsMsSpectrum && fcParams.ExtractMsMsSpectrum)
				{
					throw new ArgumentNullException("MS/MS peak filter parameters required to deisotope MS/MS spectra");
				}
			}

			// The data access object is used as a converter further down to build ApseFilter from
			// the peak spectrum extraction set.
			IBDAConversion bdaConv = parameters.DataAccess as IBDAConversion;
			// A file without MS data returns false before m_fbfp is replaced, so the caller gets
			// false rather than an exception.
			if (!parameters.DataAccess.FileInformation.IsMSDataPresent())
			{
				return false;
			}
			#endregion

			m_fbfData = new FbfInputData();
			m_fbfp = new FbfParameters();

			// Coverage comes in as a percentage and is stored as a fraction: 75 becomes 0.75.
			m_fbfp.MinEicClusterFraction = fcParams.MinEicClusterCoverage / 100.0;
			m_fbfp.MaxEicClusterIons = fcParams.MaxEicClusterIons;

			m_fbfp.CpdSortOrder = FbfCpdSortOrder.TargetInputOrder;
			m_fbfp.MatchMfgScoring = true;
			m_fbfp.HighSensitivityMode = true;

			m_fbfp.DataAccess = parameters.DataAccess;
			m_fbfp.DataFileName = parameters.AnalysisFileName;

			m_fbfp.FirstCpdNumber = parameters.FirstCompoundNumber;

			// Time ranges apply only when the set enables them and holds at least one range;
			// otherwise TimeRangeFilters stays null.
			m_fbfp.TimeRangeFilters = null;
			if (parms.PsetTimeRangeFilters != null && parms.PsetTimeRangeFilters.UseRanges &&
				!parms.PsetTimeRangeFilters.Ranges.IsEmpty())
			{
				m_fbfp.TimeRangeFilters = parms.PsetTimeRangeFilters.Ranges.Clone();
			}

			m_fbfp.ManualCompound = parms.ManualExtractionCpd;
			// Manual extraction needs a time window. A manual compound together with absent,
			// disabled or empty ranges throws.
			if (m_fbfp.ManualCompound != null && (m_fbfp.TimeRangeFilters == null))
			{
				throw new ArgumentException("TimeRangeFilters must be specified if ManualExtractCompound is not null");
			}
			m_fbfp.ManualCpdExtract = !(m_fbfp.ManualCompound == null);

			m_fbfp.TargetSource = fcParams.FormulaSourceToConfirm;
			m_fbfp.CpdDbSearchFields = fcParams.SearchFields;
			IPrecisionInfo prec = PrecisionLibrary.GetPrecision(DataValueType.RetentionTime, DataUnit.Min);
			m_fbfp.RtDisplayDigits = prec.Digits;

			// ScoreUsingRt is true when either RT field is searched. RtIsOptional depends only on
			// RetentionTimeOptional, not on RetentionTimeRequired.
			m_fbfp.ScoreUsingRt = ((m_fbfp.CpdDbSearchFields & CpdDbSearchFields.RetentionTimeOptional) > 0) || 
				((m_fbfp.CpdDbSearchFields & CpdDbSearchFields.RetentionTimeRequired) > 0);
			m_fbfp.RtIsOptional = (m_fbfp.CpdDbSearchFields & CpdDbSearchFields.RetentionTimeOptional) > 0;
			// Only the local database, CEF and formula calculator sources keep RT scoring. Any
			// other source turns it off even when RT search fields are set.
			if (m_fbfp.TargetSource != FormulaSource.LocalCompoundDatabaseASCII &&
				m_fbfp.TargetSource != FormulaSource.CompoundExchangeFormat &&
				m_fbfp.TargetSource != FormulaSource.MfgCalculator)
			{
				// don't score using retention time in these cases because the RT fields are not filled in
				m_fbfp.ScoreUsingRt = false;
			}
			// The switch to ManualEntry comes after the RT decision, so RT scoring for a manual
			// compound follows the configured source.
			if (m_fbfp.ManualCompound != null)
			{
				m_fbfp.TargetSource = FormulaSource.ManualEntry;
			}
			// m_fbfp gets its own list of the formula strings; a null input gives an empty list,
			// not null.
			m_fbfp.SpecifiedFormulas = new List<string>();
			if (fcParams.SpecifiedFormulas != null)
			{
				foreach (string formula in fcParams.SpecifiedFormulas)
				{
					m_fbfp.SpecifiedFormulas.Add(formula);
				}
			}
			m_fbfp.CefPath = fcParams.CefPath;
			m_fbfp.CpdDbAccessor = parms.CpdDbAccessor;
			// Each external source needs its locator: an accessor for the local database, a
			// non-empty path for CEF files. Other sources need neither.
			if (m_fbfp.TargetSource == FormulaSource.LocalCompoundDatabaseASCII)
			{
				if (m_fbfp.CpdDbAccessor == null)
				{
					throw new ArgumentNullException("Database accessor required");
				}
			}
			else if (m_fbfp.TargetSource == FormulaSource.CompoundExchangeFormat)
			{
				if (m_fbfp.CefPath == null || m_fbfp.CefPath == String.Empty || m_fbfp.CefPath.Length == 0)
				{
					throw new ArgumentException("CEF file path is required");
				}
			}

			// The cast to int drops any fractional part of MaxHitsPerTarget.
			m_fbfp.MaxCpdsPerTarget = (int)fcParams.MaxHitsPerTarget;
			m_fbfp.ExpandMaxCpdsForIsoformulaTargets = fcParams.AutoIncrementIsomericMaxMatches; 

			m_fbfp.UseAbsMassTolerance = fcParams.UseAbsoluteMassTolerance;				
			m_fbfp.AbsMassTolerance = fcParams.AbsoluteMassTolerance;   
			m_fbfp.RelMassTolerance = fcParams.RelativeMassTolerance;   
			m_fbfp.RtTolerance = fcParams.RetentionTimeTolerance;

			m_fbfp.SingleMzExpansionMode = fcParams.SingleMzExpansionMode;
			m_fbfp.SingleMzWidth = fcParams.SingleMzWidth;
			m_fbfp.SinglePpmWidth = fcParams.SinglePpmWidth;
			m_fbfp.AsymMzWidthHigh = fcParams.AsymmetricMzWidthHigh;
			m_fbfp.AsymMzWidthLow = fcParams.AsymmetricMzWidthLow;
			m_fbfp.LimitEicExtractionRange_User = fcParams.LimitEicExtractionRange;
			// Both fields start from the same user value; the _User field keeps the requested
			// setting.
			m_fbfp.LimitEicExtractionRange = m_fbfp.LimitEicExtractionRange_User;
			m_fbfp.RtExpansionWidth = fcParams.RetentionTimeExpansionWidth;
			// The parameter set holds one width for both sides of the retention time.
			m_fbfp.RtExpansionMode = RtExpansionMode.Symmetric;
			// Both bounds get the single width: a width of 0.5 gives AsymRtHigh = AsymRtLow = 0.5.
			m_fbfp.AsymRtHigh = fcParams.RetentionTimeExpansionWidth;
			m_fbfp.AsymRtLow = fcParams.RetentionTimeExpansionWidth;

			m_fbfp.PsetProbSpeciesPos = parms.PositiveProbableSpecies;
			m_fbfp.PsetProbSpeciesNeg = parms.NegativeProbableSpecies;
			m_fbfp.PsetIdScoring = parms.PSetIdentityScoring;

			// prec is reused here to get the display digits for match scores.
			prec = PrecisionLibrary.GetPrecision(DataValueType.NanoScale, DataUnit.Factor);
			m_fbfp.MatchScoreDigits = prec.Digits;

			m_fbfp.MsIonGroupingParameters = new IonGroupingParameters();
			// Each of the five charge-state isotope models maps to one ion grouping model; any
			// other value throws NotImplementedException.
			switch (peakParameters.IsotopeModel)
			{
				case IsotopeModelType.NonPolar:
					m_fbfp.MsIonGroupingParameters.IsotopeModel = IsotopeModel.NonPolar;
					break;
				case IsotopeModelType.NonPolarRespectSpacing:
					m_fbfp.MsIonGroupingParameters.IsotopeModel = IsotopeModel.NonPolarRepectOverlap;
					break;
				case IsotopeModelType.Polar:
					m_fbfp.MsIonGroupingParameters.IsotopeModel = IsotopeModel.Polar;
					break;
				case IsotopeModelType.PolarRespectSpacing:
					m_fbfp.MsIonGroupingParameters.IsotopeModel = IsotopeModel.PolarRepectOverlap;
					break;
				case IsotopeModelType.MaxAbundanceOnly:
					m_fbfp.MsIonGroupingParameters.IsotopeModel = IsotopeModel.MaxAbundanceOnly;
					break;
				default:
					throw new NotImplementedException(string.Format("Unsupported isotope model: {0}",peakParameters.IsotopeModel.ToString()));
			}
			// The absolute tolerance is multiplied by 1000 into milli-units: 0.0025 becomes 2.5
			// mDa.
			m_fbfp.MsIonGroupingParameters.MzSpacingToleranceMDa = peakParameters.AbsoluteTolerance * 1000.0;
			m_fbfp.MsIonGroupingParameters.MzSpacingTolerancePpm = peakParameters.RelativeTolerance;
			m_fbfp.ExpectedDeviationParameters = new ExpectedDeviationParameters();
			m_fbfp.ExpectedDeviationParameters.AbundanceDeviationPct = parms.PSetIdentityScoring.MsAbundanceErrorPct;
			m_fbfp.ExpectedDeviationParameters.MzDeviationMDa = parms.PSetIdentityScoring.MsMassErrorCoeffMDa;
			m_fbfp.ExpectedDeviationParameters.MzDeviationPpm = parms.PSetIdentityScoring.MsMassErrorCoeffPpm;
			m_fbfp.ExpectedDeviationParameters.RtDeviationMin = parms.PSetIdentityScoring.RetentionTimeError;
			m_fbfp.ScoreWeightingParameters = new ScoreWeightingParameters();
			m_fbfp.ScoreWeightingParameters.IonAbundanceScoreWeight = (float)parms.PSetIdentityScoring.AbundanceScoreWeight;
			m_fbfp.ScoreWeightingParameters.IonSpacingScoreWeight = (float)parms.PSetIdentityScoring.SpacingScoreWeight;
			m_fbfp.ScoreWeightingParameters.MassScoreWeight = (float)parms.PSetIdentityScoring.MassScoreWeight;
			m_fbfp.ScoreWeightingParameters.RtScoreWeight = (float)parms.PSetIdentityScoring.RetentionTimeScoreWeight;

			// ReportAllCpds may be forced to true later on the all-ion path, while
			// ReortAllCpds_Original keeps the user's value.
			m_fbfp.ReortAllCpds_Original = fcParams.ReturnAllCpds;
			m_fbfp.ReportAllCpds = fcParams.ReturnAllCpds;
			m_fbfp.MinScoreWarnThreshold = fcParams.WarnScoreThreshold;
			// Disabled score checks are stored as -1.0 and disabled single-ion checks as
			// double.MaxValue. A threshold field is not left at its configured value when its
			// check is off.
			if (!fcParams.WarnOnLowScore)
			{
				m_fbfp.MinScoreWarnThreshold = -1.0;
			}
			m_fbfp.MinScoreRejectThreshold = fcParams.RejectScoreThreshold;
			if (!fcParams.RejectOnLowScore)
			{
				m_fbfp.MinScoreRejectThreshold = -1.0;
			}
			// flagSingleIons is true when either the warn check or the reject check on single ions
			// is enabled.
			m_fbfp.flagSingleIons = (fcParams.WarnOnSingleIon || fcParams.RejectOnSingleIon);
			m_fbfp.SingleIonWarnThreshold = fcParams.WarnSingleIonThreshold;
			if (!fcParams.WarnOnSingleIon)
			{
				m_fbfp.SingleIonWarnThreshold = double.MaxValue;
			}
			m_fbfp.SingleIonRejectThreshold = fcParams.RejectSingleIonThreshold;
			if (!fcParams.RejectOnSingleIon)
			{
				m_fbfp.SingleIonRejectThreshold = double.MaxValue;
			}
			m_fbfp.ExtractEic = fcParams.ExtractEIC;
			m_fbfp.ExtractCleanedSpectrum = fcParams.ExtractCleanedSpectrum;
			m_fbfp.ShowStructures = fcParams.IncludeStructure;
			m_fbfp.ExtractRawSpectrum = fcParams.ExtractRawSpectrum;
			m_fbfp.PreferProfileRawSpectrum = fcParams.PreferProfileRawSpectra;
			IBDADataAccess baseDa = m_fbfp.DataAccess.BaseDataAccess;
			IBDAFileInformation fileInfo = baseDa.FileInformation;
			IBDAMSScanFileInformation ms1Scan = fileInfo.MSScanFileInformation;
			// The file's stored format overrides the user's preference: continuum-only data forces
			// false, profile-only data forces true, and any other format keeps the user's choice.
			if (ms1Scan.SpectraFormat == MSStorageMode.ContinuumSpectra)
			{
				// force continuum extraction if data is only continuum
				m_fbfp.PreferProfileRawSpectrum = false;
			}
			else if (ms1Scan.SpectraFormat == MSStorageMode.ProfileSpectra)
			{
				// force profile extraction if data is only profile
				m_fbfp.PreferProfileRawSpectrum = true;
			}
			
			m_fbfp.ClipRawSpectrum = fcParams.ClipRawSpectrum;
			m_fbfp.RawSpectrumExpansionMode = fcParams.ExtractedSpectrumMzExpansionMode;
			m_fbfp.ClipRawSpectrumAsymWidthHigh = fcParams.ClipRawSpectrumAsymWidthHigh;
			m_fbfp.ClipRawSpectrumAsymWidthLow = fcParams.ClipRawSpectrumAsymWidthLow;
			m_fbfp.ClipRawSpectrumSingleMzWidth = fcParams.ClipRawSpectrumSingleMzWidth;
			m_fbfp.MsMsDoExtract = fcParams.ExtractMsMsSpectrum;
			m_fbfp.MsMsAverageCe = fcParams.AverageMsMsSpecForCe;
			m_fbfp.MsMsPrecTolType = fcParams.PrecursorToleranceUnit;
			m_fbfp.MsMsTolMz = fcParams.PrecursorToleranceMz;
			m_fbfp.MsMsTolPpm = fcParams.PrecursorTolerancePpm;
			m_fbfp.MsMsDeisotope = fcParams.DeisotopeMsMsSpectrum;
			// The MS/MS peak finder combines the TOF, charge-state and filter sets resolved at the
			// top of the method.
			m_fbfp.MsMsPfParameters = new FindPeaksMSParameters();
			m_fbfp.MsMsPfParameters.TOFParameters = tofPhParams;
			m_fbfp.MsMsPfParameters.ChargeStateParameters = peakParameters;
			m_fbfp.MsMsPfParameters.PeakFilterParameters = peakFilter;

			m_fbfp.SmoothEics = fcParams.SmoothEics;
			// The smoothing set is required only when smoothing is on. If given while smoothing is
			// off, its values are still copied. FunctionWidth is truncated to int.
			if (m_fbfp.SmoothEics && parms.PsetSmoothing == null)
			{
				throw new ArgumentNullException("Smoothing parameters not specified");
			}
			if (parms.PsetSmoothing != null)
			{
				m_fbfp.SmoothType = parms.PsetSmoothing.SmoothingFunction;
				m_fbfp.SmoothFunctionWidth = (int)parms.PsetSmoothing.FunctionWidth;
				m_fbfp.SmoothGaussianWidth = parms.PsetSmoothing.GaussianWidth;
			}
			m_fbfp.IntegratorAlgorithm = parms.PSetIntegratorSelection.IntegratorAlgorithm;
			m_fbfp.IntegratorParameters = parms.IntegratorParameters; 
			// ApseFilter is built for MS-level profile spectra; InitializeAlgorithm's classic
			// branch later changes two of its flags.
			m_fbfp.ApseFilter = bdaConv.ToBdaPeakSpecFilter(parms.PSetPeakSpectrumExtraction, SpecType.ProfileSpectrum, MSLevel.MS);
			m_fbfp.DualApseEvaluation = parms.PSetPeakSpectrumExtraction.EvaluateNoBackground;
			// MsPfParameters is built from the caller's TOF and charge-state sets as passed, not
			// from the cloned or defaulted objects above.
			m_fbfp.MsPfParameters = LwMsPeakFinderParameters.LwTofPfParameters(parms.IPSetTofPeakFinder, null, parms.PSetChargeStateAssignment);

			// Get search ion all ions search;
			if (parms.PSetFragIonConfirmation.DoFragIonConfirm || (parms.PSetFragIonConfirmation.EnergyType == SearchPrecursionIon.AllIon))
			{
				// These three sets are needed only on this path, so they are checked here rather
				// than with the others.
				if (parms.PSetFormulaCalculator == null || parms.PSetFragAnnotationPeakFilter == null || parms.PSetSignalToNoise == null)
				{
					throw new ArgumentNullException("Required parameter object for Allions not specified");
				}

				double lowCE = double.NaN;
				double[] highCEs = null;
				bool bMultipleCEs = false;
				bool bMSEData = false;
				bool bhasEIData = false;

				m_fbfp.bDoFragIonConfirm = parms.PSetFragIonConfirmation.DoFragIonConfirm;
				m_fbfp.bMolecularIonOptional = parms.PSetFragIonConfirmation.MolecularIsOptional;
				
				// Only the local database source, with one of the four listed accessor types,
				// marks the formula source as valid for all-ion search.
				if (m_fbfp.TargetSource == FormulaSource.LocalCompoundDatabaseASCII)
				{
					if ((m_fbfp.CpdDbAccessor is PcdlCpdDbAccessor) ||
						(m_fbfp.CpdDbAccessor is DotLCpdDbAccessor) ||
						(m_fbfp.CpdDbAccessor is CsvCpdDbAccessor) || 
						(m_fbfp.CpdDbAccessor is XmlCpdDbAccessor))
					{
						// formula source supports AllIon search
						m_fbfp.validFormulaSourceForAllions = true;
					}
				}
				if (!m_fbfp.validFormulaSourceForAllions)
				{
					// set this flag to false if formula source doesnt support Allion search.
					m_fbfp.bSupportAllIonAlgorithm = false;
				}
				// Check if DA supports all ions
				bool hasAllIonSupport = FindCpdsUtilities.HasAllIonSupport(m_fbfp.DataAccess,
												out  lowCE,
												out highCEs,
												out bMultipleCEs,
												out bMSEData, out bhasEIData);
				// IonizationMode is stored whether or not all-ion search is supported; the device
				// type is stored only inside the supported branch.
				DeviceType devType = m_fbfp.DataAccess.FileInformation.MSScanFileInformation.DeviceType;
				m_fbfp.IonizationMode = m_fbfp.DataAccess.FileInformation.MSScanFileInformation.IonModes;
				if (hasAllIonSupport && m_fbfp.validFormulaSourceForAllions)
				{
					m_fbfp.bSupportAllIonAlgorithm = true;

					m_fbfp.DevType = devType;
					// With MSE data, a Q-TOF with multiple energies stores the values as CE
					// fields. A triple quad, or a Q-TOF without multiple energies, stores the same
					// values as FV fields. Other devices store neither but are still flagged as
					// all-ion data.
					if (bMSEData)
					{
						if (m_fbfp.DevType == DeviceType.QuadrupoleTimeOfFlight && bMultipleCEs != false)
						{
							//Get base CE
							m_fbfp.Low_CE = lowCE;
							// Get array of higher levels of CE
							m_fbfp.High_CEs = highCEs;

							m_fbfp.bMultipleCEs = true;
						}
						else if (m_fbfp.DevType == DeviceType.TripleQuadrupole || m_fbfp.DevType == DeviceType.QuadrupoleTimeOfFlight)
						{
							m_fbfp.Low_FV = lowCE;
							m_fbfp.High_FVs = highCEs;
						}
						m_fbfp.bAllIonsData = true;
					}
					else
						m_fbfp.bEIData = bhasEIData;
					
					// This call reads m_fbfp.DataAccess and overwrites several all-ion fields, so
					// it must follow the flag assignments above.
					InitializeWithAllIonsMethodParams(parms);

					// With an optional molecular ion, all compounds are reported even when the
					// user turned that off.
					if (m_fbfp.bMolecularIonOptional && !fcParams.ReturnAllCpds)
						m_fbfp.ReportAllCpds = true;

				}
				else
				{
					// When support is missing on either side, the search falls back to all
					// spectra.
					m_fbfp.bAllIonsData = false;
					m_fbfp.bFbFAllSpectra = true;
				}
			}
			else
				m_fbfp.bFbFAllSpectra = true;

			m_fbfp.DbColumnNames = null;
			m_fbfp.DdeMsMsScanRecords = null;
			m_fbfp.AllMsMsScanRecords = null;
			// Any MS level other than plain MS counts as MS/MS data being present.
			m_fbfp.FileHasMsMsData = !(m_fbfp.DataAccess.FileInformation.MSScanFileInformation.MSLevel == MSLevel.MS);
			m_fbfp.FileHasAutoMsMsData = m_fbfp.DataAccess.IsDataDependentScanInfoPresent();
			IonPolarity fileIonPolarity = m_fbfp.DataAccess.FileInformation.MSScanFileInformation.IonPolarity;
			// A file with both polarities sets both flags to true.
			m_fbfp.FileHasPositiveIonData = 
				(fileIonPolarity == IonPolarity.Positive || fileIonPolarity == IonPolarity.Both);
			m_fbfp.FileHasNegativeIonData = 
				(fileIonPolarity == IonPolarity.Negative || fileIonPolarity == IonPolarity.Both);
			m_fbfp.ChromStorageType = PSetExtractChrom.ChromExtractionFormat;
			m_fbfp.MsStorageType = m_fbfp.DataAccess.DesiredMSStorageTypeToUse;

			IMSChromatogram inExtParams;
			// With a forced chromatogram format, PreferContinuum becomes Continuum and
			// PreferProfile becomes Profile; an MS type that is already forced is kept.
			if (m_fbfp.ChromStorageType == DesiredMSStorageType.ContinuumSpectra || 
				m_fbfp.ChromStorageType == DesiredMSStorageType.ProfileSpectra)
			{
				// overide the MS desired storage type because that isnt written to file at analysis time
				if (m_fbfp.MsStorageType != DesiredMSStorageType.ContinuumSpectra &&
					m_fbfp.MsStorageType != DesiredMSStorageType.ProfileSpectra)
				{
					if (m_fbfp.MsStorageType == DesiredMSStorageType.PreferContinuumSpectra)
					{
						m_fbfp.MsStorageType = DesiredMSStorageType.ContinuumSpectra;
					}
					else if (m_fbfp.MsStorageType == DesiredMSStorageType.PreferProfileSpectra)
					{
						m_fbfp.MsStorageType = DesiredMSStorageType.ProfileSpectra;
					}
				}
				FindCpdsUtilities.ValidateMsDataPresence(m_fbfp.DataAccess,false,MSLevel.MS);
			}
			else
			{
				// override the scan storage type also if the extracted chrom storage type is forced.  if this is not done, then
				// in some cases when performing re-extracts of EICs and MS spectra (eg. when user selects clip spectum option), 
				// the spectra are going where the chroms are coming from, rather than being reloaded

				if (m_fbfp.MsStorageType != DesiredMSStorageType.ContinuumSpectra &&
					m_fbfp.MsStorageType != DesiredMSStorageType.ProfileSpectra)
				{
					if (m_fbfp.ChromStorageType == DesiredMSStorageType.PreferContinuumSpectra &&
						m_fbfp.MsStorageType == DesiredMSStorageType.PreferProfileSpectra)
					{
						// MS storage prefers Profile while chroms prefer Centroid,
						// so override to force Profile
						m_fbfp.MsStorageType = DesiredMSStorageType.ProfileSpectra;
					}
					else if (m_fbfp.ChromStorageType == DesiredMSStorageType.PreferProfileSpectra &&
						m_fbfp.MsStorageType == DesiredMSStorageType.PreferContinuumSpectra)
					{
						// MS storage prefers Centroid while chroms prefer Profile,
						// so override to force Centroid
						m_fbfp.MsStorageType = DesiredMSStorageType.ContinuumSpectra;
					}
				}

				// With a preferred chromatogram format, the MS1 storage type is resolved against
				// the file's ion polarity after the two mismatched cases above are forced.
				FindCpdsUtilities.GetStorageTypeToUse(m_fbfp.DataAccess, m_fbfp.DataAccess.FileInformation.MSScanFileInformation.IonPolarity,
					false, MSLevel.MS, out inExtParams);
			}

			// CompoundGroups keeps its default unless the caller supplies groups.
			if (parms.CompoundGroups != null)
			{
				m_fbfp.CompoundGroups = parms.CompoundGroups;
			}
			
			// true means m_fbfp is fully populated and ready for InitializeAlgorithm.
			return true;
		}

		/// <summary>
		/// Assign all AllIon settings from Method parameters to FbF
		/// </summary>
		/// <param name="algoParms"></param>
		private void InitializeWithAllIonsMethodParams(FindCpdsByFormulaParameters algoParms)
		{
			//CE based get MS1 scan. 
			GetMS1ScanTypeForAllIons(); //has the ms1 scan (1,2,4,8)

			// Called only from InitializeParameters once all-ion support is confirmed, so m_fbfp
			// and its DataAccess are already set.
			IPSetFragIonConfirmation psetFragIonConfirm = algoParms.PSetFragIonConfirmation;

			m_fbfp.bConfirmBasedOnAbsNum = psetFragIonConfirm.bConfirmBasedOnAbsNum; 
			m_fbfp.bLibraryAsIonSource = psetFragIonConfirm.bLibraryAsIonSource;
			m_fbfp.CoelutionScore = psetFragIonConfirm.CoelutionScore; 
			m_fbfp.AllIonsRTDifference = psetFragIonConfirm.RTDifference;
			m_fbfp.IsSNRatioRequired = psetFragIonConfirm.IsSNRatioDefined;
			m_fbfp.SNRatio = psetFragIonConfirm.SNRatio;
			m_fbfp.NumOfIonsFromLibrary = (int)psetFragIonConfirm.NumOfIonsFromLibrary;
			m_fbfp.NumOfIonsFromSpectrum = (int)psetFragIonConfirm.NumOfIonsFromSpectrum;
			m_fbfp.PercentOfConfirmedFragments = psetFragIonConfirm.PercentOfConfirmedFragments;
			m_fbfp.NumOfConfirmedFragments = (int)psetFragIonConfirm.NumOfConfirmedFragments;
			m_fbfp.psetSignalToNoise = algoParms.PSetSignalToNoise;
			// The file's MS scan mass range is stored for the all-ion search.
			m_fbfp.measuredMassRang = m_fbfp.DataAccess.FileInformation.MSScanFileInformation.MassRange;
			m_fbfp.PSetFormulaCalculator = algoParms.PSetFormulaCalculator;
			m_fbfp.PSetFragAnnotationPeakFilter = algoParms.PSetFragAnnotationPeakFilter;

			// The per-polarity exclusion m/z lists are loaded only when the mass list file opens;
			// otherwise they keep their defaults.
			IMassListReader reader = new MassListReader();
			bool Ret = reader.OpenMassListFile(string.Empty);
			if (Ret)
			{
				m_fbfp.posExclusionMZList = reader.GetMasses("ESI-ALLIONSPositive");
				m_fbfp.negExclusionMZList = reader.GetMasses("ESI-ALLIONSNegative");
			}

			// The threshold is either an absolute count or a percentage of the library or spectrum
			// ion count, truncated: 60% of 7 library ions gives (int)4.2 = 4.
			if (m_fbfp.bConfirmBasedOnAbsNum)
				m_fbfp.numQualifiedIonThreshold = m_fbfp.NumOfConfirmedFragments;
			else
			{
				if (m_fbfp.bLibraryAsIonSource)
					m_fbfp.numQualifiedIonThreshold = (int)(m_fbfp.PercentOfConfirmedFragments / 100.0 * m_fbfp.NumOfIonsFromLibrary);
				else
					m_fbfp.numQualifiedIonThreshold = (int)(m_fbfp.PercentOfConfirmedFragments / 100.0 * m_fbfp.NumOfIonsFromSpectrum);
			}
		}

		private void GetMS1ScanTypeForAllIons()
		{
			// ScanTypes is a bit set, and the first flag found in the order AllIon, SIM, SMRM,
			// FullScan wins. A file with both SIM and FullScan gets SIM; with none of them,
			// ms1ScanType is left unchanged.
			MSScanType msScantype = m_fbfp.DataAccess.FileInformation.MSScanFileInformation.ScanTypes;
			if ((msScantype & MSScanType.AllIon) != 0)
				m_fbfp.ms1ScanType = MSScanType.AllIon;
			else if ((msScantype & MSScanType.SIM) != 0)
				m_fbfp.ms1ScanType = MSScanType.SIM;
			else if ((msScantype & MSScanType.SMRM) != 0)
				m_fbfp.ms1ScanType = MSScanType.SMRM;
			else if ((msScantype & MSScanType.FullScan) != 0)
				m_fbfp.ms1ScanType = MSScanType.FullScan;
		}

		/// <summary>
		/// Initialize calculator and other internal parameters based upon the classic flag
		/// </summary>
		private void InitializeAlgorithm()
		{
			// Must run after InitializeParameters, because it overwrites m_fbfp fields that the
			// earlier method set from the user's parameters.
			m_scoreCalculator = new AmrtScoreCalculator();
			m_lastReportedPct = 0;
			m_maxEicExtractBatchSize = 300;	// don't want this number generalized to centralized points
			m_maxProfileMsBatchSize = 20;	// don't want this number generalized to centralized points
			m_maxCentroidMsBatchSize = 100;	// don't want this number generalized to centralized points

			// Classic mode returns one hit per target and turns off structures, spectrum clipping
			// and MS/MS extraction. It disables the score and single-ion checks with the same -1.0
			// and double.MaxValue values used above.
			if (m_classicAlgorithm)
			{
				m_clearRtIfUnused = true;
				m_fbfp.MatchMfgScoring = false;
				m_fbfp.MaxCpdsPerTarget = 1;
				m_fbfp.ExpandMaxCpdsForIsoformulaTargets = false;
				m_fbfp.ShowStructures = false;
				// Dereferences the ApseFilter built in InitializeParameters.
				m_fbfp.ApseFilter.GetSaturationMzRangesFromChromatogram = false;
				m_fbfp.ApseFilter.AvoidReturningEmtpySpectrum = false;
				m_fbfp.MinScoreRejectThreshold = -1.0;
				m_fbfp.MinScoreWarnThreshold = -1.0;
				m_fbfp.SingleIonRejectThreshold = double.MaxValue;
				m_fbfp.SingleIonWarnThreshold = double.MaxValue;
				m_fbfp.PreferProfileRawSpectrum = false;
				m_fbfp.ClipRawSpectrum = false;
				m_fbfp.MsMsDoExtract = false;
			}
			else
			{
				// Non-classic mode keeps the configured thresholds and only sets the adduct flag
				// options.
				m_clearRtIfUnused = false;
				m_fbfp.MatchMfgScoring = true;
				m_fbfp.MissingHAdductOption = FbFFlagOption.Warn;
				m_fbfp.MMinusNOption = FbFFlagOption.Ignore;
			}
		}

		/// <summary>
		/// Dummy constructor
		/// </summary>
		public FindCpdsByFormula()
		{
			// m_csvSw stays null until a caller assigns LogWriter.
			m_csvSw = null;
		}

		/// <summary>
		/// The property is write-only; the writer is kept in m_csvSw.
		/// </summary>
		public StreamWriter LogWriter
		{
			set
			{
				m_csvSw = value;
			}
		}

		#endregion



		#region Interface implementation

		#region IInterruptAlgorithm

		/// <summary>
		/// Explicit implementation, so the indicator is reachable only through an
		/// IInterruptAlgorithm reference.
		/// </summary>
		CancelIndicator IInterruptAlgorithm.CancelIndicator
		{
			get { return m_cancelIndicator; }
			set { m_cancelIndicator = value; }
		}

		/// <summary>
		/// The handlers of ProgressEvent.
		/// </summary>
		private ProgressEventHandler m_progressEventHandler;

		/// <summary>
		/// Event used for notification of progress for this IInterruptAlgorithm
		/// </summary>
		public event ProgressEventHandler ProgressEvent
		{
			// Takes a snapshot, combines it with value and stores the result with CompareExchange
			// only if no other thread changed the field meanwhile. After a race it retries with
			// the newer delegate, so no subscription is lost.
			add
			{
				// Use safe approach rather than the += operator.
				ProgressEventHandler progressEvent;
				ProgressEventHandler current = m_progressEventHandler;
				do
				{
					progressEvent = current;
					ProgressEventHandler combined = progressEvent + value;
					current = System.Threading.Interlocked.CompareExchange(ref m_progressEventHandler, combined, progressEvent);
				}
				while ((object) current != (object) progressEvent);
			}
			// Same retry loop for removal; removing a handler that is not subscribed leaves the
			// delegate unchanged.
			remove
			{
				// Use safe approach rather than the -= operator.
				ProgressEventHandler progressEvent;
				ProgressEventHandler current = m_progressEventHandler;
				do
				{
					progressEvent = current;
					ProgressEventHandler reduced = progressEvent - value;
					current = System.Threading.Interlocked.CompareExchange(ref m_progressEventHandler, reduced, progressEvent);
				}
				while ((object) current != (object) progressEvent);
			}
		}
		#endregion IInterruptAlgorithm

		#region IFindCompounds

		/// <summary>
		/// Guards m_fxDataCoreListCreator so reads and writes from different threads do not
		/// interleave.
		/// </summary>
		private object m_myLock = new object();

		/// <summary>
		/// Explicit interface property; both accessors take m_myLock.
		/// </summary>
		ICreateFXDataList IFindCompounds.FXDataCoreListCreator
		{
			get
			{
				lock (m_myLock)
				{
					return m_fxDataCoreListCreator;
				}
			}
			set
			{
				lock (m_myLock)
				{
					m_fxDataCoreListCreator = value;
				}
			}
		}
		#endregion IFindCompounds

		#endregion
	}
}
