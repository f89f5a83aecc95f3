/*
 * Defines the qualitative data-analysis method as a set of parameter sets, each stored under a
 * string usage key. The constructor registers which parameter-set type belongs to each key.
 * InitializePSet gives each new set a display name and key-specific defaults. Reading a method
 * fills the sets from XML, then ConvertOldMethodToNewVersion migrates old settings step by step,
 * ending at version 609. The indexer hands out clones, so every edit must be assigned back through
 * it. Save, SaveAs and SaveInAnalysis write the sets plus a method-info file, and the method's
 * origin decides whether a plain Save is allowed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Linq;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.GenieFindPeaks;
using Agilent.MassSpectrometry.DataAnalysis;

using Agilent.MassSpectrometry.DataAnalysis.Chromatography;
using Agilent.MassSpectrometry.DataAnalysis.Consumables;
using Agilent.MassSpectrometry.DataAnalysis.Consumables.Msentity;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// Qual Data Analysis Method
	/// </summary>
	public sealed class QualDAMethod : DAMethod
	{
		#region Parameter keys
		/// <summary>
		/// Usage keys that name each parameter set. These first eight are const, so their values
		/// are compiled into any calling code. The static readonly keys below are read at run time,
		/// so changing a const value here also requires rebuilding its callers.
		/// </summary>
		public const string ParamKeyReportingType = "ReportEngine";
		public const string ParamKeyChromDeconvExtraction = "DeconvChromExtraction";
		public const string ParamKeyDeconvIntegratorChoice = "DeconvIntegratorChoice";
		public const string ParamKeyDeconvRTEIntegration = "DeconvRTEIntegration";
		public const string ParamKeyDeconvChemStationIntegration = "DeconvChemStationIntegration";
		public const string ParamKeyDeconvGenieIntegration = "DeconvGenieIntegration";
		public const string ParamKeyDeconvChromPeakFilters = "DeconvChromPeakFilters";
		public const string ParamKeyDeconvTimeRanges = "DeconvTimeRanges";

		/// <summary>
		/// Every key string must differ from every other key registered in the constructor, because
		/// Dictionary.Add throws ArgumentException on a repeated key. Many keys share one
		/// parameter-set type; only the key tells those sets apart in InitializePSet and
		/// GetUsageKey.
		/// </summary>
		public static readonly string ParamKeyChromatogramSmoothing = "ChromSmoothing";
		public static readonly string ParamKeySpectrumSmoothing = "SpectraSmoothing";
		public static readonly string ParamKeyRTEIntegrationParams = "RTEIntegration";
		public static readonly string ParamKeyMSMSRTEIntegrationParams = "MSMSRTEIntegration";
		public static readonly string ParamKeyUVRTEIntegrationParams = "UVRTEIntegration";
		public static readonly string ParamKeyOtherRTEIntegrationParams = "OtherRTEIntegration";
		public static readonly string ParamKeyMSChemStationIntegrationParams = "MSChemStationIntegration";
		public static readonly string ParamKeyMSMSChemStationIntegrationParams = "MSMSChemStationIntegration";
		public static readonly string ParamKeyUVChemStationIntegrationParams = "UVChemStationIntegration";
		public static readonly string ParamKeyOtherChemStationIntegrationParams = "OtherChemStationIntegration";
		public static readonly string ParamKeyMassExclusionRange = "MZExclusionRanges";
		public static readonly string ParamKeyFileSaveOptions = "FileSaveOptionsKey";
		public static readonly string ParamKeyMsMsIntegrator = "MsMsIntegratorParameterSet";
		public static readonly string ParamKeyGenieIntegrator = "GenieIntegratorParameterSet";
		public static readonly string ParamKeyAgileIntegrator = "AgileIntegratorParameterSet";
		public static readonly string ParamKeyAgileChromatogramSmoothing = "AgileChromatogramSmoothing";
		public static readonly string ParamKeyMSMSGenieIntegrator = "MSMSGenieIntegratorParameterSet";
		public static readonly string ParamKeyUVGenieIntegrator = "UVGenieIntegratorParameterSet";
		public static readonly string ParamKeyOtherGenieIntegrator = "OtherGenieIntegratorParameterSet";
		public static readonly string ParamKeyIntegratorChoice = "IntegratorChoice";
		public static readonly string ParamKeyMSMSIntegratorChoice = "MSMSIntegratorChoice";
		public static readonly string ParamKeyUVIntegratorChoice = "UVIntegratorChoice";
		public static readonly string ParamKeyOtherIntegratorChoice = "OtherIntegratorChoice";
		public static readonly string ParamKeyChromPeakFilters = "ChromPeakFilters";
		public static readonly string ParamKeyMSMSChromPeakFilters = "MSMSChromPeakFilters";
		public static readonly string ParamKeyUVChromPeakFilters = "UVChromPeakFilters";
		public static readonly string ParamKeyOtherChromPeakFilters = "OtherChromPeakFilters";
		public static readonly string ParamKeyFindByFormulaChromPeakFilters = "FindByFormulaChromPeakFilters";
		public static readonly string ParamKeyPeakModelingChromPeakFilters = "PeakModelingChromPeakFilters";
		public static readonly string ParamKeyMaximumEntropyChromPeakFilters = "MaximumEntropyChromPeakFilters";
		public static readonly string ParamKeyPModChromPeakFilters = "PModChromPeakFilters";
		public static readonly string ParamKeyPeakSpectrumExtract = "PeakSpectrumExtract";
		public static readonly string ParamKeyMSMSPeakSpectrumExtract = "MSMSPeakSpectrumExtract";
		public static readonly string ParamKeyUVPeakSpectrumExtract = "UVPeakSpectrumExtract";
		public static readonly string ParamKeyMSChargeStateAssignment = "ChargeStateAssignment";
		public static readonly string ParamKeyMSMSChargeStateAssignment = "MSMSChargeStateAssignment";
		public static readonly string ParamKeyMzDataChargeStateAssignment = "MzDataChargeStateAssignment";
		public static readonly string ParamKeyMzDataMSMSChargeStateAssignment = "MzDataMSMSChargeStateAssignment";
		public static readonly string ParamKeyRIDeconvolutionChargeStateAssignment = "RIDeconvolutionChargeStateAssignment";
		public static readonly string ParamKeyFindCompoundsOptions = "FindCompoundOptions";
		public static readonly string ParamKeyFFAPeakFilters = "FFAPeakFilters";
		public static readonly string ParamKeyMSPeakFilters = "MSPeakFilters";
		public static readonly string ParamKeyRIDeconvolutionPeakFilters = "RIDeconvolutionPeakFilters";
		public static readonly string ParamKeyMSMSPeakFilters = "MSMSPeakFilters";
		public static readonly string ParamKeyMzDataPeakFilters = "MzDataExportPeakFilters";
		public static readonly string ParamKeyMzDataMSMSPeakFilters = "MzDataMSMSPeakFilters";
		public static readonly string ParamKeyTofPeakFinder = "TofPeakFinder";
		public static readonly string ParamKeyMSMSTofPeakFinder = "MSMSTofPeakFinder";
		public static readonly string ParamKeyMzDataTofPeakFinder = "MzDataTofPeakFinder";
		public static readonly string ParamKeyChromatogramDefinitions = "ChromatogramDefinitions";
		public static readonly string ParamKeyAnalysisLoadTimeScripts = "AnalysisLoadTimeScripts";
		public static readonly string ParamKeyAutomationTimeScripts = "AutomationTimeScripts";
		public static readonly string ParamKeyDAExportCommand = "DAExportCommand";
		public static readonly string ParamKeyMzDataExportOptions = "MzDataExportOptions";
		public static readonly string ParamKeyAsrExportOptions = "AsrExportOptions";
		public static readonly string ParamKeySignalToNoise = "SignalToNoise";
		public static readonly string ParamKeyFindCpdsAutoMsMs = "FindCpdsAutoMsMs";
		public static readonly string ParamKeyClearPeakSpectra = "ClearPeakSpectra";
		public static readonly string ParamKeyAutomationSelectedTimeRanges = "AutomationSelectedTimeRanges";
		public static readonly string ParamKeyDeviceDelayInfo = "DeviceDelayInfo";
		public static readonly string ParamKeyMFEProcessing = "MFEProcessing";
		public static readonly string ParamKeyMFEResultFilters = "MFEResultFilters";
		public static readonly string ParamKeyMFEResultsOptions = "MFEResultsOptions";
		public static readonly string ParamKeyMFEDBLocation = "MFEDBLocation";
		public static readonly string ParamKeyManualSpectrumExtraction = "ManualSpectrumExtraction";
		public static readonly string ParamKeyDeconvolution = "Deconvolution";
		public static readonly string ParamKeyRIDeconvolution = "RIDeconvolution";
		public static readonly string ParamKeyFormulaCalculator = "FormulaCalculator";
		public static readonly string ParamKeyMassDefectFilter = "MassDefectFilter";
		public static readonly string ParamKeyIdScoring = "IdScoring";
		public static readonly string ParamKeyReportStyleselection = "SelectedReportStyle";
		public static readonly string ParamKeyDAReportCommand = "DAReportCommand";
		public static readonly string ParamKeyWorklistPrintQualReportOptions = "WorkListPrintQualReportOptions";
		public static readonly string ParamKeyAnalysisReportSettings = "AnalysisReportSettings";
		public static readonly string ParamKeyCompoundReportSettings = "CompoundReportSettings";
		public static readonly string ParamKeyCommonReportSettings = "CommonReportSettings";
		public static readonly string ParamKeyMassListResultsOptions = "MassListResultsOptions";
		public static readonly string ParamKeyStoredDataOptions = "StoredDataOptions";
		public static readonly string ParamKeyMassListOptions = "MassListOptions";
		public static readonly string ParamKeyMassListCpdDBSearch = "MassListCpdDBSearch";
		public static readonly string ParamKeyCpdProcessing = "CpdProcessing";
		public static readonly string ParamKeyCpdDBLocation = "CpdDBLocation";
		public static readonly string ParamKeyMRMSettings = "MRMSettings";
		public static readonly string ParamKeyFbIMassListOptions = "FbIMassListOptions";
		public static readonly string ParamKeyFbIIntegratorChoice = "FbIIntegratorChoice";
		public static readonly string ParamKeyFbIRTEIntegration = "FbIRTEIntegration";
		public static readonly string ParamKeyFbIMSChemStationIntegration = "FbIMSChemStationIntegration";
		public static readonly string ParamKeyFbIGenieIntegratorParameterSet = "FbIGenieIntegratorParameterSet";
		public static readonly string ParamKeyFbIChromPeakFilters = "FbIChromPeakFilters";
		public static readonly string ParamKeyDeconvDeviceDelayInfo = "DeconvDeviceDelayInfo";
		public static readonly string ParamKeyAutoMSMS_RTEIntegrationParams = "AutoMSMS_RTEIntegration";
		public static readonly string ParamKeyAutoMSMS_IntegratorChoice = "AutoMSMS_IntegratorChoice";
		public static readonly string ParamKeyTargetedMSMS_ChromPeakFilters = "TargetedMSMS_ChromPeakFilters";
		public static readonly string ParamKeyTargetedMSMS_Processing = "TargetedMSMS_Processing";
		public static readonly string ParamKeyFindCompoundsFormula = "FindCompoundsFormula";
		public static readonly string ParamKeyFragIonConfirmation = "FragIonConfirmation";
		public static readonly string ParamKeyCpdAutomationResultsOptions = "CpdAutomationResultsOptions";
		public static readonly string ParamKeyCpdDBSearch = "CpdDBSearch";
		public static readonly string ParamKeyProbablePosSpecies = "ProbablePosSpecies";
		public static readonly string ParamKeyProbableNegSpecies = "ProbableNegSpecies";
		public static readonly string ParamKeySequenceMatching_Source = "SequenceMatching_Source";
		public static readonly string ParamKeySequenceMatching_Score = "SequenceMatching_Score";
		public static readonly string ParamKeySequenceMatching_Sequences = "SequenceMatching_Sequences";
		public static readonly string ParamKeySequenceMatching_MassMatch = "SequenceMatching_MassMatch";
		public static readonly string ParamKeySequenceMatching_Results = "SequenceMatching_Results";
		public static readonly string ParamKeyExportSelection = "ExportSelection";
		public static readonly string ParamKeyExportContent = "ExportContent";
		public static readonly string ParamKeyExportDestination = "ExportDestination";
		public static readonly string ParamKeyExportInclusionList = "ExportInclusionList";
		public static readonly string ParamKeyLibrarySearch = "LibrarySearch";
		public static readonly string ParamKeyLibrarySearchLC = "LibrarySearchLC";
		public static readonly string ParamKeyLibraryPeakFilters = "LibraryPeakFilters";
		public static readonly string ParamKeyLibrarySelection = "LibrarySelection";
		public static readonly string ParamkeyChromDeconvolution = "ChromDeconvolution";
		public static readonly string ParamkeyChromDeconvFilter = "ChromDeconvFilter";
		public static readonly string ParamKeySamplePurity = "SamplePurity";
		public static readonly string ParamKeyUVSystemSuitability = "UVSystemSuitability";
		public static readonly string ParamKeyMSSystemSuitability = "MSSystemSuitability";
		public static readonly string ParamKeyMergeIDSettings = "MergeIDSettings";
		public static readonly string ParamKeyUserSpecifiedCompoundSettings = "UserSpecifiedCompoundSettings";
		public static readonly string ParamKeyAlignmentInformation = "RTAlignmentInfo";
		public static readonly string ParamKeyMultipleLibrarySelection = "MultipleLibrarySelection";
		public static readonly string ParamKeySearchLibraryOptions = "SearchLibraryOptions";
		public static readonly string ParamKeyCpdGroupFilters = "CpdGroupFilters";
		#endregion

		/// <summary>
		/// True once the method has been read from an existing qual file, or written by Save,
		/// SaveAs or a SaveInAnalysis into its own source analysis. The copy constructor never
		/// assigns it, so it keeps the bool default false and a clone reports not persisted.
		/// </summary>
		private bool m_persisted;
		/// <summary>
		/// Where the method came from. ConvertOldMethodToNewVersion, IsSaveToOriginAllowed and
		/// DoesAcqMethodExists all branch on it, which is why each loader sets it at a deliberate
		/// point before or after ReadMethod.
		/// </summary>
		private QualMethodOrigin m_methodOrigin;
		/// <summary>
		/// Analysis directory the method was read from, or last saved into with
		/// changeSourceAnalysis; it is empty for the other origins. SaveInAnalysis compares it
		/// case-insensitively to decide whether a write counts as persisting this method.
		/// </summary>
		private string m_sourceAnalysisPath;

		#region Constructors
		/// <summary>
		/// Builds a fresh in-memory method. It stamps the latest version, registers every usage key
		/// with its parameter-set type under one group name, and marks the result as unsaved memory
		/// defaults named QualDAMethod.m.
		/// </summary>
		public QualDAMethod()
		{
			// Starting at the latest version means no migration step applies unless a later read
			// replaces VersionNumber with an older value.
			VersionNumber = m_latestMethodVersion;

            // Key-to-type table handed to AddMethodSubGroup. A key added twice makes Add throw,
            // and then the constructor fails for every caller, including Clone and all the
            // loaders.
            Dictionary<string, Type> subGroupTypeMapping = new Dictionary<string, Type>();
            subGroupTypeMapping.Add(ParamKeyChromatogramSmoothing, typeof(PSetQualSmoothChromatogram));
            subGroupTypeMapping.Add(ParamKeySpectrumSmoothing, typeof(PSetQualSmoothMsSpectrum));
            subGroupTypeMapping.Add(ParamKeyMsMsIntegrator, typeof(PSetMsMsIntegrator));
            subGroupTypeMapping.Add(ParamKeyMassExclusionRange, typeof(PSetExcludeMass));
            subGroupTypeMapping.Add(ParamKeyFileSaveOptions, typeof(PSetFileSaveOptions));
            subGroupTypeMapping.Add(ParamKeyAgileIntegrator, typeof(PSetCoreAgile));
            // The agile smoothing key reuses the chromatogram smoothing type, so only the key
            // keeps the two smoothing sets apart.
            subGroupTypeMapping.Add(ParamKeyAgileChromatogramSmoothing, typeof(PSetQualSmoothChromatogram));
            // One RTE integrator type serves the MS, MSMS, UV and Other keys. GetUsageKey chooses
            // among them by data type.
            subGroupTypeMapping.Add(ParamKeyRTEIntegrationParams, typeof(PSetRTEIntegrator));
            subGroupTypeMapping.Add(ParamKeyMSMSRTEIntegrationParams, typeof(PSetRTEIntegrator));
            subGroupTypeMapping.Add(ParamKeyUVRTEIntegrationParams, typeof(PSetRTEIntegrator));
            subGroupTypeMapping.Add(ParamKeyOtherRTEIntegrationParams, typeof(PSetRTEIntegrator));
            subGroupTypeMapping.Add(ParamKeyGenieIntegrator, typeof(PSetGenieIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyMSMSGenieIntegrator, typeof(PSetGenieIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyUVGenieIntegrator, typeof(PSetGenieIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyOtherGenieIntegrator, typeof(PSetGenieIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyMSChemStationIntegrationParams, typeof(PSetChemStationIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyMSMSChemStationIntegrationParams, typeof(PSetChemStationIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyUVChemStationIntegrationParams, typeof(PSetChemStationIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyOtherChemStationIntegrationParams, typeof(PSetChemStationIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyIntegratorChoice, typeof(PSetIntegratorSelection));
            subGroupTypeMapping.Add(ParamKeyMSMSIntegratorChoice, typeof(PSetIntegratorSelection));
            subGroupTypeMapping.Add(ParamKeyUVIntegratorChoice, typeof(PSetIntegratorSelection));
            subGroupTypeMapping.Add(ParamKeyOtherIntegratorChoice, typeof(PSetIntegratorSelection));
            subGroupTypeMapping.Add(ParamKeyPeakSpectrumExtract, typeof(PSetPeakSpectrumExtraction));
            subGroupTypeMapping.Add(ParamKeyMSMSPeakSpectrumExtract, typeof(PSetPeakSpectrumExtraction));
            subGroupTypeMapping.Add(ParamKeyUVPeakSpectrumExtract, typeof(PSetPeakSpectrumExtraction));
            subGroupTypeMapping.Add(ParamKeyMSChargeStateAssignment, typeof(PSetChargeStateAssignment));
            subGroupTypeMapping.Add(ParamKeyMSMSChargeStateAssignment, typeof(PSetChargeStateAssignment));
            subGroupTypeMapping.Add(ParamKeyRIDeconvolutionChargeStateAssignment, typeof(PSetChargeStateAssignment));
            subGroupTypeMapping.Add(ParamKeyMzDataChargeStateAssignment, typeof(PSetChargeStateAssignment));
            subGroupTypeMapping.Add(ParamKeyMzDataMSMSChargeStateAssignment, typeof(PSetChargeStateAssignment));
            subGroupTypeMapping.Add(ParamKeyFindCompoundsOptions, typeof(PSetResultsOption));
            subGroupTypeMapping.Add(ParamKeyChromPeakFilters, typeof(PSetChromPeakFilter));
            subGroupTypeMapping.Add(ParamKeyMSMSChromPeakFilters, typeof(PSetChromPeakFilter));
            subGroupTypeMapping.Add(ParamKeyUVChromPeakFilters, typeof(PSetChromPeakFilter));
            subGroupTypeMapping.Add(ParamKeyOtherChromPeakFilters, typeof(PSetChromPeakFilter));
            subGroupTypeMapping.Add(ParamKeyFindByFormulaChromPeakFilters, typeof(PSetChromPeakFilter));
            subGroupTypeMapping.Add(ParamKeyPeakModelingChromPeakFilters, typeof(PSetChromPeakFilter));
            subGroupTypeMapping.Add(ParamKeyMaximumEntropyChromPeakFilters, typeof(PSetChromPeakFilter));
            // The PMod filters use their own filter type, unlike the other chromatographic filter
            // keys around it. InitializePSet deliberately leaves them at that type's defaults.
            subGroupTypeMapping.Add(ParamKeyPModChromPeakFilters, typeof(PSetPModChromPeakFilter));
            subGroupTypeMapping.Add(ParamKeyFFAPeakFilters, typeof(PSetMSPeakFilter));
            subGroupTypeMapping.Add(ParamKeyMSPeakFilters, typeof(PSetMSPeakFilter));
            subGroupTypeMapping.Add(ParamKeyMSMSPeakFilters, typeof(PSetMSPeakFilter));
            subGroupTypeMapping.Add(ParamKeyRIDeconvolutionPeakFilters, typeof(PSetMSPeakFilter));
            subGroupTypeMapping.Add(ParamKeyMzDataPeakFilters, typeof(PSetMSPeakFilter));
            subGroupTypeMapping.Add(ParamKeyMzDataMSMSPeakFilters, typeof(PSetMSPeakFilter));
            subGroupTypeMapping.Add(ParamKeyTofPeakFinder, typeof(PSetTofPeakFinder));
            subGroupTypeMapping.Add(ParamKeyMSMSTofPeakFinder, typeof(PSetTofPeakFinder));
            subGroupTypeMapping.Add(ParamKeyMzDataTofPeakFinder, typeof(PSetTofPeakFinder));
            subGroupTypeMapping.Add(ParamKeyChromatogramDefinitions, typeof(PSetChromDefinitions));
            subGroupTypeMapping.Add(ParamKeyAnalysisLoadTimeScripts, typeof(PSetScriptCollection));
            subGroupTypeMapping.Add(ParamKeyAutomationTimeScripts, typeof(PSetScriptCollection));
            subGroupTypeMapping.Add(ParamKeyDAExportCommand, typeof(PSetReportCommandExport));
            subGroupTypeMapping.Add(ParamKeyMzDataExportOptions, typeof(PSetMzDataExportOptions));
            subGroupTypeMapping.Add(ParamKeyAsrExportOptions, typeof(PsetAsrExportOptions));
            subGroupTypeMapping.Add(ParamKeySignalToNoise, typeof(PSetSignalToNoise));
            subGroupTypeMapping.Add(ParamKeyFindCpdsAutoMsMs, typeof(PSetFindCpdsAutoMsMs));	
            // ClearPeakSpectra shares the results-option type with FindCompoundsOptions,
            // MFEResultsOptions and the mass-list, automation and sequence results keys.
            // InitializePSet tells them apart by key and gives each its own AlgorithmType and
            // usage flags.
            subGroupTypeMapping.Add(ParamKeyClearPeakSpectra, typeof(PSetResultsOption));
            subGroupTypeMapping.Add(ParamKeyAutomationSelectedTimeRanges, typeof(PSetTimeRangeCollection));
            subGroupTypeMapping.Add(ParamKeyDeviceDelayInfo, typeof(PSetDeviceDelayInfo));
            subGroupTypeMapping.Add(ParamKeyMFEProcessing, typeof(PSetMassHunterProcessing));
            subGroupTypeMapping.Add(ParamKeyMFEResultFilters, typeof(PSetMassHunterResultFilters));
            subGroupTypeMapping.Add(ParamKeyManualSpectrumExtraction, typeof(PSetManualSpectrumExtraction));
            subGroupTypeMapping.Add(ParamKeyMFEResultsOptions, typeof(PSetResultsOption));
            subGroupTypeMapping.Add(ParamKeyDeconvolution, typeof(PSetDeconvolution));
            subGroupTypeMapping.Add(ParamKeyRIDeconvolution, typeof(PSetRiDeconvolution));
            // The Deconv keys form a parallel integration setup: extraction, integrator choice,
            // three integrators, filters, time ranges and device delay. GetUsageKey returns these
            // keys for MS and UV when useDeconvolutionIntegrationParams is true.
            subGroupTypeMapping.Add(ParamKeyChromDeconvExtraction, typeof(PSetExtractChrom));
            subGroupTypeMapping.Add(ParamKeyDeconvIntegratorChoice, typeof(PSetIntegratorSelection));
            subGroupTypeMapping.Add(ParamKeyDeconvRTEIntegration, typeof(PSetRTEIntegrator));
            subGroupTypeMapping.Add(ParamKeyDeconvChemStationIntegration, typeof(PSetChemStationIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyDeconvGenieIntegration, typeof(PSetGenieIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyDeconvChromPeakFilters, typeof(PSetChromPeakFilter));
            subGroupTypeMapping.Add(ParamKeyDeconvTimeRanges, typeof(PSetTimeRangeCollection));
            subGroupTypeMapping.Add(ParamKeyDeconvDeviceDelayInfo, typeof(PSetDeviceDelayInfo));
            subGroupTypeMapping.Add(ParamKeyFormulaCalculator, typeof(PSetFormulaCalculator));
            subGroupTypeMapping.Add(ParamKeyMassDefectFilter, typeof(PSetMassDefectFilter));
            subGroupTypeMapping.Add(ParamKeyIdScoring, typeof(PSetIdentityScoring));
            subGroupTypeMapping.Add(ParamKeyDAReportCommand, typeof(PSetReportCommand));
            subGroupTypeMapping.Add(ParamKeyReportStyleselection, typeof(PSetReportTemplateSelection));
            subGroupTypeMapping.Add(ParamKeyWorklistPrintQualReportOptions, typeof(PSetPrintQualReportOptions));
            subGroupTypeMapping.Add(ParamKeyAnalysisReportSettings, typeof(PSetAnalysisReportSettings));
            subGroupTypeMapping.Add(ParamKeyCompoundReportSettings, typeof(PSetCompoundReportSettings));
            subGroupTypeMapping.Add(ParamKeyCommonReportSettings, typeof(PSetCommonReportSettings));
            subGroupTypeMapping.Add(ParamKeyReportingType, typeof(PSetReportingType));
            subGroupTypeMapping.Add(ParamKeyStoredDataOptions, typeof(PSetStoredDataOptions));

            subGroupTypeMapping.Add(ParamKeyMassListResultsOptions, typeof(PSetResultsOption));
            subGroupTypeMapping.Add(ParamKeyMassListOptions, typeof(PSetMassListOptions));
            subGroupTypeMapping.Add(ParamKeyMassListCpdDBSearch, typeof(PSetCpdDbSearch));
            subGroupTypeMapping.Add(ParamKeyCpdProcessing, typeof(PSetCpdProcessing));
            subGroupTypeMapping.Add(ParamKeyCpdDBLocation, typeof(PSetCpdDatabase));
            // The MFE and compound database locations share one database type but are stored as
            // separate sets.
            subGroupTypeMapping.Add(ParamKeyMFEDBLocation, typeof(PSetCpdDatabase));
            subGroupTypeMapping.Add(ParamKeyCpdAutomationResultsOptions, typeof(PSetResultsOption));
            
            subGroupTypeMapping.Add(ParamKeyMRMSettings, typeof(PSetMRMSettings));

            //multiple library search
            subGroupTypeMapping.Add(ParamKeyMultipleLibrarySelection, typeof(PSetMultipleLibrarySelection));
            subGroupTypeMapping.Add(ParamKeySearchLibraryOptions, typeof(PSetSearchLibraryOptions));

            // The FbI keys repeat the general MS integration and filter types under their own
            // keys, so their settings can differ from the general ones.
            subGroupTypeMapping.Add(ParamKeyFbIMassListOptions, typeof(PSetMassListOptions));
            subGroupTypeMapping.Add(ParamKeyFbIIntegratorChoice, typeof(PSetIntegratorSelection));
            subGroupTypeMapping.Add(ParamKeyFbIRTEIntegration, typeof(PSetRTEIntegrator));
            subGroupTypeMapping.Add(ParamKeyFbIMSChemStationIntegration, typeof(PSetChemStationIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyFbIGenieIntegratorParameterSet, typeof(PSetGenieIntegratorSettings));
            subGroupTypeMapping.Add(ParamKeyFbIChromPeakFilters, typeof(PSetChromPeakFilter));

            subGroupTypeMapping.Add(ParamKeyAutoMSMS_RTEIntegrationParams, typeof(PSetRTEIntegrator));
            subGroupTypeMapping.Add(ParamKeyAutoMSMS_IntegratorChoice, typeof(PSetIntegratorSelection));

            subGroupTypeMapping.Add(ParamKeyTargetedMSMS_ChromPeakFilters, typeof(PSetChromPeakFilter));
            subGroupTypeMapping.Add(ParamKeyTargetedMSMS_Processing, typeof(PSetFindCpdsTargetedMsMs));

            subGroupTypeMapping.Add(ParamKeyFindCompoundsFormula, typeof(PSetFindCpdsFormula));
            subGroupTypeMapping.Add(ParamKeyFragIonConfirmation, typeof(PSetFragIonConfirmation));

            subGroupTypeMapping.Add(ParamKeyCpdDBSearch, typeof(PSetCpdDbSearch));
            subGroupTypeMapping.Add(ParamKeyProbableNegSpecies, typeof(PSetProbableNegSpecies));
            subGroupTypeMapping.Add(ParamKeyProbablePosSpecies, typeof(PSetProbablePosSpecies));

            subGroupTypeMapping.Add(ParamKeySequenceMatching_Source, typeof(PSetMatchingSource));
            subGroupTypeMapping.Add(ParamKeySequenceMatching_Score, typeof(PSetSequenceMatchScoring));
            subGroupTypeMapping.Add(ParamKeySequenceMatching_Sequences, typeof(PSetSequenceList));
            subGroupTypeMapping.Add(ParamKeySequenceMatching_MassMatch, typeof(PSetSequenceMatching));	
            subGroupTypeMapping.Add(ParamKeySequenceMatching_Results, typeof(PSetResultsOption));	
	
            subGroupTypeMapping.Add(ParamKeyExportSelection, typeof(PSetExportSelection));
            subGroupTypeMapping.Add(ParamKeyExportContent, typeof(PSetExportContent));
            subGroupTypeMapping.Add(ParamKeyExportDestination, typeof(PSetExportDestination));
            subGroupTypeMapping.Add(ParamKeyExportInclusionList, typeof(PSetExportInclusionList));

            subGroupTypeMapping.Add(ParamKeySamplePurity, typeof(PSetSamplePurity));
            subGroupTypeMapping.Add(ParamKeyUVSystemSuitability, typeof(PSetSystemSuitability));
            subGroupTypeMapping.Add(ParamKeyMSSystemSuitability, typeof(PSetSystemSuitability));

            subGroupTypeMapping.Add(ParamKeyLibrarySearch, typeof(PSetLibrarySearch));
            subGroupTypeMapping.Add(ParamKeyLibrarySearchLC, typeof(PSetLibrarySearchLC));
            subGroupTypeMapping.Add(ParamKeyLibraryPeakFilters, typeof(PSetMSPeakFilter));
            subGroupTypeMapping.Add(ParamKeyLibrarySelection, typeof(PSetLibrarySelection));

			// chromatogram deconvolution parameters
			subGroupTypeMapping.Add(ParamkeyChromDeconvolution, typeof(PSetAMDISSettings));
            // command parameter to mark compound as excluded/nonhit
            subGroupTypeMapping.Add(ParamkeyChromDeconvFilter, typeof(PSetChromDeconvolutionCompound));
            // command parameter to group the identifications of the same compounds
            subGroupTypeMapping.Add(ParamKeyMergeIDSettings, typeof(PSetMergeIDSettings));

            //user specified compounds
            subGroupTypeMapping.Add(ParamKeyUserSpecifiedCompoundSettings, typeof(PSetUserSpecifiedCompoundSettings));
            //alignment information
            subGroupTypeMapping.Add(ParamKeyAlignmentInformation, typeof(PSetAlignmentInfo));
            //compound group filters
            subGroupTypeMapping.Add(ParamKeyCpdGroupFilters, typeof(PSetCpdGroupFilters));

            // Registers the table under m_qualDAMethodGroupName. ReadFromXmlFile and
            // WriteToXmlFile receive the same group name, so reading, writing and registration all
            // depend on that one constant.
            AddMethodSubGroup(m_qualDAMethodGroupName, subGroupTypeMapping);

			m_persisted = false;
			MethodName = "QualDAMethod.m";
			// MemoryDefaults makes IsSaveToOriginAllowed and DoesAcqMethodExists both return
			// false, so a fresh method has to go through SaveAs or SaveInAnalysis before it can be
			// stored.
			m_methodOrigin = QualMethodOrigin.MemoryDefaults;
			m_sourceAnalysisPath = "";
		}

		/// <summary>
		/// Copy constructor used by Clone. The base constructor copies the parameter sets; this one
		/// copies only origin and source path, and m_persisted stays false.
		/// </summary>
		public QualDAMethod(QualDAMethod originalMethod)
			: base(originalMethod)
		{
			m_methodOrigin = originalMethod.m_methodOrigin;
			m_sourceAnalysisPath = originalMethod.m_sourceAnalysisPath;
		}
		#endregion

		#region DAMethod methods and properties

		/// <summary>
		/// Initialize the indicated parameter set according to default rules.
		/// </summary>
		/// <param name="psetToInitialize">The parameter set to be initialized</param>
		protected override void InitializePSet(IParameterSet psetToInitialize)
		{
            // we override this function because of specific external requirements:

            // all Display Names of PSets must be unique
            // Requirement: [QUA-1911238]
            base.InitializePSet(psetToInitialize);

			// Looks up a localized display name by usage key. A null or empty result falls back to
			// a name formatted from the key through Resources.UsageKey_0, so every set still gets
			// a name derived from its unique key.
			string tempDisplayName = BaseUtilities.GetResourceString(psetToInitialize.UsageKey, true);
			if (tempDisplayName == null || tempDisplayName.Length == 0)
			{
				psetToInitialize.DisplayName = string.Format(Resources.UsageKey_0, psetToInitialize.UsageKey);
			}
			else
			{
				psetToInitialize.DisplayName = tempDisplayName;
			}

            // all defaults for all PSets are determined by an entity not under direct
            // control of QS (but external?) - e.g. instantiating objects placed in XML
            // method file by MFE. For these PSets, QS will leave them at their defaults
            // unless requirements direct otherwise.

            // because of reasons not yet wellunderstood, MFE kept the initial deafults but
            // QS wants different defaults from what the PSet provides.

            // Requirement: [QUA-1911847]
            if (psetToInitialize.UsageKey == ParamKeyMSMSPeakSpectrumExtract)
            {
                // This cast relies on the constructor mapping the MSMS extraction key to
                // PSetPeakSpectrumExtraction. Any other type there would make the cast null and
                // the next line throw.
                PSetPeakSpectrumExtraction psetPeakSpec = psetToInitialize as PSetPeakSpectrumExtraction;

                // The MSMS extraction set starts with the MSMS spectrum type instead of the type's
                // own default.
                psetPeakSpec.PeakSpectrumType = PeakSpectrumDataType.MSMS;
            }

            if (psetToInitialize.UsageKey == ParamKeyUVPeakSpectrumExtract)
            {
                PSetPeakSpectrumExtraction psetPeakSpec = psetToInitialize as PSetPeakSpectrumExtraction;

                // UV extraction gets the UV spectrum type and marks its TOF options as not
                // applicable.
                psetPeakSpec.PeakSpectrumType = PeakSpectrumDataType.UV;
                psetPeakSpec.TofOptionsApplicable = false;
            }

            if (psetToInitialize.UsageKey == ParamKeyWorklistPrintQualReportOptions)
            {
                // Only the worklist print-options key gets these values; other sets of this type
                // keep the type defaults.
                IPSetPrintQualReportOptions psetWorklist = psetToInitialize as IPSetPrintQualReportOptions;

                psetWorklist.WorklistSettings = true;
                psetWorklist.SeparateReportPerDataFile = true; //Printed worklist: Separate report per data file = true
                psetWorklist.ContentToInclude = ContentToInclude.ReportSummary; //Printed worklist: Include report = Report summary 
            }

            // Requirement: [QUA-1911776]
            if (IsTargetedMSMSPSet(psetToInitialize))
            {
                // From here on one else-if chain runs: the first matching branch wins, and a set
                // caught earlier never reaches the later branches. The three ifs above run
                // regardless of the chain. Targeted MS/MS keys take that algorithm's own defaults.
                FindCpdsManualMsMs.SetToAlgorithmDefaults(psetToInitialize);
            }

            // Requirement: [QUA-1911771]
            else if (IsAutoMSMSPSet(psetToInitialize))
            {
                // Reached by the AutoMSMS RTE integration and integrator-choice keys only.
                FindCpdsAutoMsMs.SetToAlgorithmDefaults(psetToInitialize);
            }
            // Requirement: [QUA-1911505]
            else if (IsFindByFormulaPSet(psetToInitialize))
            {
                // Only the FindByFormula chromatographic peak-filter key reaches this branch.
                FindCpdsByFormula.SetToAlgorithmDefaults(psetToInitialize);
            }
            else if (psetToInitialize.UsageKey == ParamKeyMSMSPeakFilters)
            {
                // Requirement: [QUA-1912049]
                FindPeaksMS.SetToAlgorithmDefaults(psetToInitialize, MSLevel.MSMS); // MSD=MSMS
            }
            else if (psetToInitialize.UsageKey == ParamKeyMSPeakFilters)
            {
                // Requirement: [QUA-1912052]
                FindPeaksMS.SetToAlgorithmDefaults(psetToInitialize, MSLevel.MS);   // MSD=MS
            }
            else if (psetToInitialize.UsageKey == ParamKeyRIDeconvolutionPeakFilters)
            {
                // Requirement: [QUA-1912035]
                MsMath2D.SetToRiDeconvolutionDefaults(psetToInitialize, MSLevel.MS);
            }
            else if (psetToInitialize.UsageKey == ParamKeyMzDataPeakFilters)
            {
                // Requirement: [QUA-1912214]
            }
            else if (psetToInitialize.UsageKey == ParamKeyClearPeakSpectra)
            {
                // Clear-peak-spectra options are not used for compounds and carry the
                // PeakSpectraClearAll algorithm type.
                IPSetResultsOption psetResultsOption = psetToInitialize as IPSetResultsOption;

                psetResultsOption.UsedForCompounds = false;
                psetResultsOption.ResultsAlgorithmType = AlgorithmType.PeakSpectraClearAll;
            }
            else if (psetToInitialize.UsageKey == ParamKeyFindCompoundsOptions)
            {
                // FindCompoundsOptions and, in the next branch, MFEResultsOptions get the same
                // values: used for compounds, with the FindCompounds algorithm type.
                IPSetResultsOption psetResultsOption = psetToInitialize as IPSetResultsOption;

                psetResultsOption.UsedForCompounds = true;
                psetResultsOption.ResultsAlgorithmType = AlgorithmType.FindCompounds;
            }
            else if (psetToInitialize.UsageKey == ParamKeyMFEResultsOptions)
            {
                IPSetResultsOption psetResultsOption = psetToInitialize as IPSetResultsOption;

                psetResultsOption.UsedForCompounds = true;
                psetResultsOption.ResultsAlgorithmType = AlgorithmType.FindCompounds;
            }
            else if (psetToInitialize.UsageKey == ParamKeyMassListResultsOptions)
            {
                IPSetResultsOption psetResultsOption = psetToInitialize as IPSetResultsOption;

                // Mass-list results options are flagged for automation, and UsedForCompounds keeps
                // the type default. The compound automation options below differ only in algorithm
                // type.
                psetResultsOption.ResultsAlgorithmType = AlgorithmType.MassLists;
                psetResultsOption.UsedForAutomation = true;
            }
            else if (psetToInitialize.UsageKey == ParamKeyCpdAutomationResultsOptions)
            {
                IPSetResultsOption psetResultsOption = psetToInitialize as IPSetResultsOption;

                psetResultsOption.ResultsAlgorithmType = AlgorithmType.FindCompounds; //This options group is applicable to compound algorithms
                psetResultsOption.UsedForAutomation = true;
            }
            else if (psetToInitialize.UsageKey == ParamKeySequenceMatching_Results)
            {
                IPSetResultsOption psetResultsOption = psetToInitialize as IPSetResultsOption;

                // Sequence-matching results are tied to the mass-list algorithm type and flagged
                // for match-sequence use instead of automation.
                psetResultsOption.ResultsAlgorithmType = AlgorithmType.MassLists; //This option group is applicable to mass lists
                psetResultsOption.UsedForMatchSequence = true;
            }
            // Requirement: [QUA-1911950]
            else if (psetToInitialize.UsageKey == ParamKeyRIDeconvolutionChargeStateAssignment)
            {
                // Charge-state assignment for RI deconvolution takes the same MS-level RI
                // deconvolution defaults as the RI deconvolution peak filters above.
                MsMath2D.SetToRiDeconvolutionDefaults(psetToInitialize, MSLevel.MS);
            }

            // Requirement: [QUA-1911867]
            else if (psetToInitialize.UsageKey == ParamKeyPeakModelingChromPeakFilters)
            {
                // suppress area filters  
                // allow height filters, but set them at zero and disable their use
                IPSetPeakFilter psetChromPeakFilter = psetToInitialize as IPSetPeakFilter;

                // Area filtering becomes unavailable, and height filtering becomes available and
                // switched on. The three flag clears that follow then strip those filter bits. For
                // example, Area | Abs_Height | Rel_Threshold ends as Rel_Threshold.
                psetChromPeakFilter.AllowAreaFilters = false;
                psetChromPeakFilter.AllowHeightFilters = true;
                psetChromPeakFilter.FilterOnHeight = true;
                psetChromPeakFilter.PeakFilter &= ~PeakFilterType.Area;       // bit flags, clear col's area 
                psetChromPeakFilter.PeakFilter &= ~PeakFilterType.Rel_Height; // bit flags, clear col's height 
                psetChromPeakFilter.PeakFilter &= ~PeakFilterType.Abs_Height; // bit flags, clear col's height
            }

            // Requirement: [QUA-1912177]
            else if (psetToInitialize.UsageKey == ParamKeyMaximumEntropyChromPeakFilters)
            {
                // allow omission of Area processing, others required
                PSetChromPeakFilter psetChromPeakFilter = psetToInitialize as PSetChromPeakFilter;

                // Narrows the offered choices of the PeakFilter parameter to four values without
                // Area. ReadSubClassMethod reapplies the same list after a load through
                // UpdateMaximumEntropyValueChoices.
                EnumParameter<PeakFilterType> cf  = psetChromPeakFilter.GetParameter(PSetChromPeakFilter.KeyPeakFilter) as EnumParameter<PeakFilterType>;
                cf.ValueChoices = new PeakFilterType[]{PeakFilterType.Rel_Threshold, PeakFilterType.Abs_Height, PeakFilterType.Abs_Threshold, PeakFilterType.None};

                // The default combines absolute height and absolute threshold, two of the values
                // just offered.
                psetChromPeakFilter.PeakFilter = PeakFilterType.Abs_Height | PeakFilterType.Abs_Threshold;
            }

            else if (psetToInitialize.UsageKey == ParamKeyPModChromPeakFilters)
            {
                // nothing to do
            }

			else if (QualDAMethod.GetUsageKey(QualFunctionality.ChromIntegrationSelection, QualDataType.MSMS) == psetToInitialize.UsageKey)
			{
                // GetUsageKey with ChromIntegrationSelection and MSMS returns
                // ParamKeyMSMSIntegratorChoice, so this branch makes the MSMS integrator choice
                // start with the RTE integrator off.
                IPSetIntegratorSelection selectPSetOption = psetToInitialize as IPSetIntegratorSelection;

                selectPSetOption.UseRTEIntegrator = false;
			}

            // Requirement: [QUA-1912170]
			else if (psetToInitialize.UsageKey == ParamKeyLibraryPeakFilters)
			{
				IPSetPeakFilter psetPeakFilter = psetToInitialize as IPSetPeakFilter;
                // Library peak filters start at these fixed absolute and percent height
                // thresholds, whatever the type's defaults are.
                psetPeakFilter.PeakHeightAbsThreshold = 100.0;
                psetPeakFilter.PeakHeightPctThreshold = 0.5;
			}
            else if (psetToInitialize.GetType() == typeof(PSetGenieIntegratorSettings))
            {
                // This branch tests the exact runtime type, so a subclass would not match. No
                // earlier branch tests a Genie key, so each key mapped to
                // PSetGenieIntegratorSettings in the constructor ends here with the data scale
                // factor off.
                IPSetGenieIntegratorSettings psetGenieIntSettings = psetToInitialize as IPSetGenieIntegratorSettings;
                psetGenieIntSettings.UseDataScaleFactor = false;
            }
            else if(psetToInitialize.UsageKey == ParamKeyFFAPeakFilters)
            {
                IPSetPeakFilter psetPeakFilter = psetToInitialize as IPSetPeakFilter;
                // Marks this filter set for fragment formula annotation and adds Abs_Height with a
                // bitwise OR, keeping any filter flags already set.
                psetPeakFilter.UsedForFragmentFormulaAnnotation = true;
                psetPeakFilter.PeakFilter |= PeakFilterType.Abs_Height;
            }
            else if (psetToInitialize.UsageKey == ParamKeyChromDeconvExtraction)
            {
                IPSetExtractChrom psetChromExtraction = psetToInitialize as IPSetExtractChrom;
                // Deconvolution extraction starts as an integrated TIC with ordinal number 1.
                psetChromExtraction.Integrate = true;
                psetChromExtraction.ChromatogramType = ChromType.TIC;
                psetChromExtraction.OrdinalNumber = 1;
            }
            else if (psetToInitialize.UsageKey == ParamKeyDeconvChromPeakFilters)
            {
                // Deconvolution chromatographic peak filters take the same MS-level defaults as
                // the MS spectrum peak filters.
                FindPeaksMS.SetToAlgorithmDefaults(psetToInitialize, MSLevel.MS); // MSD=MS
            }
            // The script defaults run outside the else-if chain, so they apply whichever branch
            // matched above. The key test limits this block to the analysis-load collection.
            IPSetScriptCollection ps = psetToInitialize as IPSetScriptCollection;
            if ((ps != null) && 
				(psetToInitialize.UsageKey == ParamKeyAnalysisLoadTimeScripts))
            {
				// A script is added only when QualScriptStore reports it available, so on an
				// installation without it the collection keeps its base initialization.
				if (QualScriptStore.IsScriptAvailable(m_scriptExtractAllChrom))
				{
					ps.Scripts.Add(m_scriptExtractAllChrom);
				}
            }

            IPSetScriptCollection pWorklistDefaultsSetting = psetToInitialize as IPSetScriptCollection;
            if ((pWorklistDefaultsSetting != null) &&
                (psetToInitialize.UsageKey == ParamKeyAutomationTimeScripts))
            {
				// Automation scripts are added as a nested chain: the second only if the first is
				// available, and the third only if the second is. For example, if
				// m_scriptIntegrateAndExtractPeakSpectra is unavailable,
				// m_scriptPrintAnalysisReport is skipped even when available. WriteQualDAMethod
				// later uses this collection's count to flag worklist automation.
				if (QualScriptStore.IsScriptAvailable(m_scriptExtractAllChrom))
				{
					pWorklistDefaultsSetting.Scripts.Add(m_scriptExtractAllChrom);
					if (QualScriptStore.IsScriptAvailable(m_scriptIntegrateAndExtractPeakSpectra))
					{
						pWorklistDefaultsSetting.Scripts.Add(m_scriptIntegrateAndExtractPeakSpectra);
						if (QualScriptStore.IsScriptAvailable(m_scriptPrintAnalysisReport))
						{
							pWorklistDefaultsSetting.Scripts.Add(m_scriptPrintAnalysisReport);
						}
					}
				}
            }

            // Every chromatogram definition set starts with one MS-level, all-scan, mixed-polarity
            // total ion chromatogram with cycle sum turned on.
            IPSetChromDefinitions pset = psetToInitialize as IPSetChromDefinitions;
            if (pset != null)
            {
                // A new PSetExtractChrom is built for each call and appended, so every definitions
                // set passed here gains exactly one entry.
                IPSetExtractChrom tic = new PSetExtractChrom ();
                tic.ChromatogramType = ChromType.TIC;
                tic.MSLevelFilter = MSLevel.MS;
                tic.MSScanTypeFilter = MSScanType.AllMS;
                tic.IonPolarityFilter = IonPolarity.Mixed;
                tic.DoCycleSum = true;

                pset.Append (tic);
            }

            // Runs last for every set, but acts only on the report-command key, where it also
            // writes the set back through the indexer.
            HidePrintPreviewOption(psetToInitialize);  //print preview is not applicable to Qual
        }

        /// <summary>
        /// Migrates a loaded method one step at a time. An older VersionNumber passes every later
        /// threshold in turn, and the method ends stamped 609. For example, a 1.2 method runs the
        /// pre-1.3 block, then the 150, 180, 350, 351, 352, 508 and 609 blocks; a 351 method runs
        /// only the 352, 508 and 609 blocks. Each step reads clones through the indexer and takes
        /// effect only when it assigns them back.
        /// </summary>
        private void ConvertOldMethodToNewVersion()
        {
            // we don't have sample methods to update 
            if ((m_methodOrigin == QualMethodOrigin.DefaultMethodFile) ||
                (m_methodOrigin == QualMethodOrigin.MemoryDefaults))
            {
                // Memory defaults and the default method file are stamped current without any
                // migration.
                VersionNumber = m_latestMethodVersion;
                return;
            }

            // we don't want the software to auto-update our default.m - this is just for samples
            if (IsFactoryInstalledMethod && (MethodName == "Default.m"))
            {
                // A factory-installed Default.m is relabelled as the default method file and
                // stamped current, so it is never migrated.
                m_methodOrigin = QualMethodOrigin.DefaultMethodFile;
                VersionNumber = m_latestMethodVersion;
                return;
            }

            // Requirement [QUA-1912288, QUA-1912194]
            if (VersionNumber < 1.3) 
            {
                // This is for 1.2 --> 1.3 up-versioning
                // Requirement: [QUA-1912269]

                // Create a charge state assignment for the MS level based on the old method
                // The manually specified range of charge states would be in the MassHunter Processing
                PSetMassHunterProcessing psetMassHunter = this[ParamKeyMFEProcessing] as PSetMassHunterProcessing;
                // Both sets are clones; the charge-state set takes its limit from the old
                // processing parameter below.
                PSetChargeStateAssignment pset = this[ParamKeyMSChargeStateAssignment] as PSetChargeStateAssignment;

                // Reads the old maximum charge as a long parameter. If the parameter is missing or
                // of another type, the value is null and the limit is turned off.
                ILongParameter ictLowerValueParameter = psetMassHunter.GetParameter(PSetMassHunterProcessing.KeyMaximumZ) as ILongParameter;
                
                // Only values from 1 to 99 become a limit. For example, 3 gives
                // LimitMaxChargeState true and MaximumChargeState 3, while 0 or 150 turns the
                // limit off and leaves MaximumChargeState as it was.
                if (ictLowerValueParameter != null && ictLowerValueParameter.Value > 0 && ictLowerValueParameter.Value <= 99)
                {
                    pset.LimitMaxChargeState = true;
                    pset.MaximumChargeState = ictLowerValueParameter.Value;
                }
                else
                {
                    pset.LimitMaxChargeState = false;
                }

                // Writes the edited clone back; without this the change would be lost, because the
                // getter returned a copy.
                this[ParamKeyMSChargeStateAssignment] = pset;

                //copy the MS settings to MSMS
                PSetChargeStateAssignment msmsPset = this[ParamKeyMSMSChargeStateAssignment] as PSetChargeStateAssignment;
                // MSMS starts as a copy of the MS settings. Its UsageKey is then set back to the
                // MSMS key so the set is stored under its own name.
                msmsPset.CopyFrom(pset);
                msmsPset.UsageKey = ParamKeyMSMSChargeStateAssignment;

                this[ParamKeyMSMSChargeStateAssignment] = msmsPset;

                // in Qual, we don't need to support a UV ion mode 
                PSetChromDefinitions psetChromDefs = this[ParamKeyChromatogramDefinitions] as PSetChromDefinitions;
                // Every chromatogram definition with UV ionization is switched to ESI. The
                // collection is written back only when at least one definition changed.
                bool convertedValuesFound = false;
                for (int chrdfIndex = 0; chrdfIndex < psetChromDefs.Count; chrdfIndex++)
                {
                    // Definitions are visited by order index through GetKeyForOrderIndex, from 0
                    // to Count minus 1.
                    IPSetExtractChrom psetChrom = psetChromDefs[psetChromDefs.GetKeyForOrderIndex(chrdfIndex)];
                    if (psetChrom.IonizationMode == IonizationMode.UV)
                    {
                        psetChrom.IonizationMode = IonizationMode.ESI;
                        convertedValuesFound = true;
                    }
                }
                if (convertedValuesFound)
                    this[ParamKeyChromatogramDefinitions] = psetChromDefs;

                // default values in ID scoring changed
                // we can't determine if the user edited the new details or not, so just take the old existing settings
                // and update the fragmentation formula settings with the new identity scoring settings
                UpdatePre1_3FormulaCalculator();

                // PSetChromPeakFilter2 was version 1.1 but we fixed the version 1.2 to use this new PSet
                // downgrade when needed
                PSetChromPeakFilter2 psetChromFindCompounds = this[ParamKeyTargetedMSMS_ChromPeakFilters] as PSetChromPeakFilter2;
                // Only a set still stored as PSetChromPeakFilter2 is converted; for any other type
                // the cast gives null and nothing changes. The false flag selects the plain
                // PeakFilterHeight handling.
                if (psetChromFindCompounds != null)
                {
                    UpdatePre1_3FindCompoundsTargetedChromPeakFilters(false, psetChromFindCompounds);
                }

            }
            else if (VersionNumber == 1.3)
            {
                // The intermediate version of MassHunter, 'qual pre-release', had
                // a ChargeStateAssignemnt delivered where by the maxChargeState value set to 0 
                // really meant that NO limit should be applied.  In 1.3, the users must select 
                // the limit and the limit value must be an integer greater than 0.
                UpdatePreRelease1_3ChargeStateAssignment(ParamKeyMSChargeStateAssignment);
                // Exactly 1.3 is treated as the pre-release form: each of the four charge-state
                // sets with a maximum of 0 becomes unlimited with a maximum of 4.
                UpdatePreRelease1_3ChargeStateAssignment(ParamKeyMSMSChargeStateAssignment);
                UpdatePreRelease1_3ChargeStateAssignment(ParamKeyMzDataChargeStateAssignment);
                UpdatePreRelease1_3ChargeStateAssignment(ParamKeyMzDataMSMSChargeStateAssignment);
                
                PSetChromPeakFilter2 psetChromFindCompounds = this[ParamKeyTargetedMSMS_ChromPeakFilters] as PSetChromPeakFilter2;
                if (psetChromFindCompounds != null)
                {
                    // Here the true flag applies the pre-release reconciliation of FilterOnHeight
                    // and PeakFilterHeight.
                    UpdatePre1_3FindCompoundsTargetedChromPeakFilters(true, psetChromFindCompounds);
                }
            }

            if (VersionNumber < 150d)
            {
                // Moves a report template path that still equals the old standard folder.
                UpdateReportTemplateLocation();
            }

            if (VersionNumber < 180d)
            {
                // The 180 step copies the formula calculator's mass and abundance coefficients
                // into identity scoring. For a pre-1.3 method, UpdatePre1_3FormulaCalculator has
                // just set those coefficients, so the two steps must stay in this order.
                UpdateForIdentityScoring();
                
                // This gets updated tied to Identity Scoring
                UpdateFindByFormulaChromPSet();
            }

            if (VersionNumber < 350d)
            {
            	// Copies a library path kept in the library search set into the library selection
            	// set.
            	UpdateForLibraryPath();
            }

            if (VersionNumber < 351d)
            {
                // Turns on advanced filters, height corrections and fast baseline for the MS and
                // MSMS sets.
                UpdateForTofPeakFinder();
            }

            if (VersionNumber < 352d)
            {
                // Replaces the single export script using the export flags as loaded, then
                // switches the signal-to-noise set to automatic noise ranges where allowed.
                UpdateForExportOptions();

                //Auto IIR filter coefficients option is default in this version.
                UpdateForSnrOptions();
            }

            if (VersionNumber < 508d)
            {
                // Updates only the MS peak spectrum extraction set.
                UpdateForApse();
            }

            if (VersionNumber < 609d)
            {
                // Moves a single .l or .xml library into the multiple-library form.
                UpdateForGCLibraryChaining();      
            }

            // Every migration path ends here, so calling this again runs no steps: each threshold
            // test then fails.
            VersionNumber = m_latestMethodVersion;
        }

        /// <summary>
        /// Converts a single library selection into the multiple-library form. When the selected
        /// path ends in .l or .xml in any case, the path becomes one entry of the multiple
        /// selection, the search settings are copied into one entry of its parameter list, and
        /// unit-mass search is forced. For example, a.L gives .l and is migrated, while a.db leaves
        /// all three sets unchanged.
        /// </summary>
        private void UpdateForGCLibraryChaining()
        {
            // Change the library selection to multiple selection if needed
            IPSetLibrarySelection psetLibSrchPath = this[ParamKeyLibrarySelection] as IPSetLibrarySelection;
            string oldLibSrchPath = psetLibSrchPath.SpectralLibraryPath;
            // Lowercasing makes the match case-insensitive, so .L and .XML are migrated too.
            string extension = Path.GetExtension(psetLibSrchPath.SpectralLibraryPath).ToLower(CultureInfo.CurrentUICulture);
            if (extension.Equals(".l") || extension.Equals(".xml"))
            {
                // The new selection set carries only the old path into the multiple selection.
                IPSetLibrarySelection psetMultLibSrchPath = new PSetLibrarySelection();
                psetMultLibSrchPath.SpectralLibraryPath = oldLibSrchPath;
       
                IPSetMultipleLibrarySelection psetMultLibSrchSelection = this[ParamKeyMultipleLibrarySelection] as IPSetMultipleLibrarySelection;
                psetMultLibSrchSelection.Append(psetMultLibSrchPath);
                this[ParamKeyMultipleLibrarySelection] = psetMultLibSrchSelection;

                // Put the library search parameters in a list
                IPSetLibrarySearch psetLibSrch = this[ParamKeyLibrarySearch] as IPSetLibrarySearch;
                IPSetLibrarySearchParameters psetLibSrchParam = new PSetLibrarySearchParameters();

                // Only the fields listed here are carried into the new parameter entry; anything
                // else starts at the PSetLibrarySearchParameters defaults.
                psetLibSrchParam.UseRTMatch = psetLibSrch.UseRTMatch;
                psetLibSrchParam.RTMatchPenalty = psetLibSrch.RTMatchPenalty;
                psetLibSrchParam.StandardDeviation = psetLibSrch.StandardDeviation;
                psetLibSrchParam.RTRangeNoPenalty = psetLibSrch.RTRangeNoPenalty;
                psetLibSrchParam.RTRange = psetLibSrch.RTRange;
                psetLibSrchParam.RTCalibrationFile = psetLibSrch.RTCalibrationFile;
                psetLibSrchParam.RTPenalty = psetLibSrch.RTPenalty;
                psetLibSrchParam.MaxRTPenalty = psetLibSrch.MaxRTPenalty;
                psetLibSrchParam.SingleMzExpansionMode = psetLibSrch.SingleMzExpansionMode;
                psetLibSrchParam.AsymmetricMzWidthLow = psetLibSrch.AsymmetricMzWidthLow;
                psetLibSrchParam.AsymmetricMzWidthHigh = psetLibSrch.AsymmetricMzWidthHigh;
                psetLibSrchParam.SingleMzWidth = psetLibSrch.SingleMzWidth;
                psetLibSrchParam.SinglePpmWidth = psetLibSrch.SinglePpmWidth;
                psetLibSrchParam.EnablePrefiltering = psetLibSrch.EnablePrefiltering;
                psetLibSrchParam.NISTCompatibility = psetLibSrch.NISTCompatibility;

                psetLibSrch.PSetMultipleLibrarySearchParameters.Append(psetLibSrchParam);

                // Assigned back because psetLibSrch is a clone from the indexer; the appended
                // entry lives inside that clone.
                this[ParamKeyLibrarySearch] = psetLibSrch;

                //Force search to be unit mass
                IPSetSearchLibraryOptions psetMultLibSrchPath2 = this[ParamKeySearchLibraryOptions] as IPSetSearchLibraryOptions;
                psetMultLibSrchPath2.PerformUnitMassLibrarySearch = true;
                this[ParamKeySearchLibraryOptions] = psetMultLibSrchPath2;
            }

        }
        private void UpdateForApse()
        {
            IPSetPeakSpectrumExtraction psetPeakSpectrumExtraction = this[ParamKeyPeakSpectrumExtract] as IPSetPeakSpectrumExtraction;
            // Peak spectrum extraction is set never to return an empty spectrum. The old boolean
            // saturation flag then becomes the enum: true maps to SaturationMZRange, false to
            // MSProfileScanMZRange.
            psetPeakSpectrumExtraction.NeverReturnEmptySpectrum = true;

            //Update SaturationMzRangeOption from Boolean to enum.
            if (psetPeakSpectrumExtraction.UseTofSaturationMzRange == true)
                psetPeakSpectrumExtraction.TofSaturationMzRangeOption = MzOperatingRange.SaturationMZRange;
            else
                psetPeakSpectrumExtraction.TofSaturationMzRangeOption = MzOperatingRange.MSProfileScanMZRange; //"use TotalMzRange", but need to check AnalyzerType
            this[ParamKeyPeakSpectrumExtract] = psetPeakSpectrumExtraction;
        }
        private void UpdateForFindByFormula()
        {
        }
        /// <summary>
        /// Change the defulat used in QSLV7 to QSLV3.
        /// </summary>
        private void UpdateForSnrOptions()
        {
            // Switches to automatic noise range selection only when it is off, the noise type is
            // not FFTCoefficient and no noise regions are defined. If any of these fails, the set
            // stays as loaded and nothing is written back.
            IPSetSignalToNoise psetSNR = this[ParamKeySignalToNoise] as IPSetSignalToNoise;
            if (!psetSNR.AutoNoiseRangeSelection && psetSNR.NoiseTypeDefinition != NoiseType.FFTCoefficient && psetSNR.NoiseRegions.IsEmpty())
            {
                psetSNR.AutoNoiseRangeSelection = true;
                this[ParamKeySignalToNoise] = psetSNR;
            }
        }
        /// <summary>
        /// Splits the single export script m_scriptExport into one script per export format enabled
        /// in the export selection. This is done in both the automation and the analysis-load
        /// script collections. For example, with only Asr and Mgf enabled, m_scriptExport is
        /// replaced by m_scriptExportASR and then m_scriptExportMGF. A collection without
        /// m_scriptExport keeps its scripts.
        /// </summary>
        private void UpdateForExportOptions()
        {
            IPSetExportSelection psetSelection = this[ParamKeyExportSelection] as IPSetExportSelection;

            //update auto script
            IPSetScriptCollection PSetScriptCollection = this[ParamKeyAutomationTimeScripts] as IPSetScriptCollection;
            // The added scripts follow a fixed order: ASR, CEF, CSV, MGF, mzData, inclusion list.
            if (PSetScriptCollection.Scripts.Contains(m_scriptExport))
            {
                PSetScriptCollection.Scripts.Remove(m_scriptExport);

                if (psetSelection.GetExportFlag(ExportFormat.Asr))
                    PSetScriptCollection.Scripts.Add(this.m_scriptExportASR);
                if (psetSelection.GetExportFlag(ExportFormat.CompoundExchange))
                    PSetScriptCollection.Scripts.Add(this.m_scriptExportCEF);
                if (psetSelection.GetExportFlag(ExportFormat.CompoundSummaryCsv))
                    PSetScriptCollection.Scripts.Add(this.m_scriptExportCSV);
                if (psetSelection.GetExportFlag(ExportFormat.Mgf))
                    PSetScriptCollection.Scripts.Add(this.m_scriptExportMGF);
                if (psetSelection.GetExportFlag(ExportFormat.MzData))
                    PSetScriptCollection.Scripts.Add(this.m_scriptExportMZ);
                if (psetSelection.GetExportFlag(ExportFormat.ExportInclusionList))
                    PSetScriptCollection.Scripts.Add(this.m_scriptExportInclusionList);
            }
                // The automation collection is assigned back whether or not its script list
                // changed.
                this[ParamKeyAutomationTimeScripts] = PSetScriptCollection;

            //update analysis load script
            IPSetScriptCollection PSetAnalysisLoadScriptCollection = this[ParamKeyAnalysisLoadTimeScripts] as IPSetScriptCollection;
            // The same replacement runs for the analysis-load collection, driven by the same
            // selection flags read once above.
            if (PSetAnalysisLoadScriptCollection.Scripts.Contains(m_scriptExport))
            {
                PSetAnalysisLoadScriptCollection.Scripts.Remove(m_scriptExport);
                if (psetSelection.GetExportFlag(ExportFormat.Asr))
                    PSetAnalysisLoadScriptCollection.Scripts.Add(this.m_scriptExportASR);
                if (psetSelection.GetExportFlag(ExportFormat.CompoundExchange))
                    PSetAnalysisLoadScriptCollection.Scripts.Add(this.m_scriptExportCEF);
                if (psetSelection.GetExportFlag(ExportFormat.CompoundSummaryCsv))
                    PSetAnalysisLoadScriptCollection.Scripts.Add(this.m_scriptExportCSV);
                if (psetSelection.GetExportFlag(ExportFormat.Mgf))
                    PSetAnalysisLoadScriptCollection.Scripts.Add(this.m_scriptExportMGF);
                if (psetSelection.GetExportFlag(ExportFormat.MzData))
                    PSetAnalysisLoadScriptCollection.Scripts.Add(this.m_scriptExportMZ);
                if (psetSelection.GetExportFlag(ExportFormat.ExportInclusionList))
                    PSetAnalysisLoadScriptCollection.Scripts.Add(this.m_scriptExportInclusionList);
            }
                this[ParamKeyAnalysisLoadTimeScripts] = PSetAnalysisLoadScriptCollection;
        }
        private void UpdateForTofPeakFinder()
        {
           //update MS peak filter psets
            IPSetMsPeakFilter psetMSPeakFilter = this[ParamKeyMSPeakFilters] as IPSetMsPeakFilter;
            psetMSPeakFilter.EnableAdvancedFilters = true;
            psetMSPeakFilter.EnableHtCorrections = true;
            this[ParamKeyMSPeakFilters] = psetMSPeakFilter;

            psetMSPeakFilter = this[ParamKeyMSMSPeakFilters] as IPSetMsPeakFilter;
            psetMSPeakFilter.EnableAdvancedFilters = true;
            psetMSPeakFilter.EnableHtCorrections = true;
            this[ParamKeyMSMSPeakFilters] = psetMSPeakFilter;

            //update TofPeakfinder option for Apse peak detection.
            IPSetTofPeakFinder psetTofPeakFinder = this[ParamKeyTofPeakFinder] as IPSetTofPeakFinder;
            psetTofPeakFinder.FastBaseline = true;
            this[ParamKeyTofPeakFinder] = psetTofPeakFinder;

            psetTofPeakFinder = this[ParamKeyMSMSTofPeakFinder] as IPSetTofPeakFinder;
            psetTofPeakFinder.FastBaseline = true;
            this[ParamKeyMSMSTofPeakFinder] = psetTofPeakFinder;
        }
		private void UpdateForLibraryPath()
		{
			// looking literally for "" does not suffice on this PSet
			IPSetLibrarySearch psetLibSrch = this[ParamKeyLibrarySearch] as IPSetLibrarySearch;
			if (psetLibSrch.SpectralLibraryPath != null
			    && psetLibSrch.SpectralLibraryPath != string.Empty) // look for null first
			{
				IPSetLibrarySelection psetLibSelection = this[ParamKeyLibrarySelection] as IPSetLibrarySelection;
				psetLibSelection.SpectralLibraryPath = psetLibSrch.SpectralLibraryPath;
				psetLibSrch.SpectralLibraryPath = string.Empty;
				this[ParamKeyLibrarySelection] = psetLibSelection;
			}

		}
        /// <summary>
        /// Update paramater for identity scoring to match input to identity scoring instead of targeted chromatogram.
        /// </summary>
        private void UpdateForIdentityScoring()
        {
            // Copies the MS and MSMS mass-error coefficients, in mDa and ppm, and the MS abundance
            // percent from the formula calculator into identity scoring. Only identity scoring is
            // written back.
            IPSetFormulaCalculator psetFormulaCalculator = (this[ParamKeyFormulaCalculator] as IPSetFormulaCalculator);
            IPSetIdentityScoring psetIdentityScoring = (this[ParamKeyIdScoring] as IPSetIdentityScoring);
            psetIdentityScoring.MsMassErrorCoeffMDa = psetFormulaCalculator.MsMassCoeffMDa;
            psetIdentityScoring.MsMassErrorCoeffPpm = psetFormulaCalculator.MsMassCoeffPpm;
            psetIdentityScoring.MsMsMassErrorCoeffMDa = psetFormulaCalculator.MsMsMassCoeffMDa;
            psetIdentityScoring.MsMsMassErrorCoeffPpm = psetFormulaCalculator.MsMsMassCoeffPpm;
            psetIdentityScoring.MsAbundanceErrorPct = psetFormulaCalculator.MsAbundancePct;

	        this[ParamKeyIdScoring] = psetIdentityScoring;
        }
        private void UpdateFindByFormulaChromPSet()
        {
            // For any positive VersionNumber, stores a copy of the general chromatographic peak
            // filters under the FindByFormula key.
            if (VersionNumber > 0)
            {
                IPSetPeakFilter psetChromPF = this[ParamKeyChromPeakFilters] as IPSetPeakFilter;

                // even through most things are similar we need to create a new one
                // because of the fact that unlike the previous versions
                // of the same PSet we cannot downgrade the UsageKey
                // while upgrading the PSet (one key maps to one PSet)
                IPSetPeakFilter psetChromFbF = this[ParamKeyFindByFormulaChromPeakFilters] as IPSetPeakFilter; 
                // The set actually stored is the clone of the general filters. Its UsageKey is
                // changed so the indexer files it under the FindByFormula key.
                psetChromFbF = psetChromPF;
                psetChromFbF.UsageKey = ParamKeyFindByFormulaChromPeakFilters;

                this[ParamKeyFindByFormulaChromPeakFilters] = psetChromFbF;
            }
        }
        private void UpdateReportTemplateLocation()
        {
			// Moves a template path that still equals the old standard folder, customer home plus
			// Report Templates plus Qual, into a subfolder for the current Qual version and then
			// Letter. For example, home H gives H/Report Templates/Qual, which becomes H/Report
			// Templates/Qual/<version>/Letter. The comparison is an exact, case-sensitive string
			// match, so a trailing separator or different case leaves the path alone.
			IPSetReportTemplateSelection psetReportStyle 
				= this[ParamKeyReportStyleselection] as IPSetReportTemplateSelection;

			IPSetAvailableReportTemplates psetAvailTemplates 
				= psetReportStyle.PSetAvailableReportTemplates;
			
			string oldPath = psetAvailTemplates.Path;
			
			// the location used in QSLV1
            string standardPathV1 
            	= CoreUtilities.GetCustomerHomePath() + Path.DirectorySeparatorChar + "Report Templates"
            	  + Path.DirectorySeparatorChar + "Qual";
			
			if (oldPath == standardPathV1)
			{
	            string standardPathV2 
	            	= standardPathV1 + Path.DirectorySeparatorChar + QualUtilities.GetQualVersion()
	            	  + Path.DirectorySeparatorChar + "Letter";
			
				psetAvailTemplates.Path = standardPathV2;
				// The edited templates set is assigned back into the style set, and the style set
				// back into the method through the indexer.
				psetReportStyle.PSetAvailableReportTemplates = psetAvailTemplates;
				this[ParamKeyReportStyleselection] = psetReportStyle;
			}
        }

        /// <summary>
        /// prerelease 1.3 method files wrote out the MaximumChargeState as 0 but really meant that
        /// there should be no limit.  Now we have to have a non-zero integer.
        /// </summary>
        /// <param name="key">The parameter that contains the Charge State assignment</param>
        private void UpdatePreRelease1_3ChargeStateAssignment(string key)
        {
            // A stored maximum of 0 becomes no limit with a maximum of 4; any other value is left
            // as loaded. For example, 0 gives LimitMaxChargeState false and MaximumChargeState 4,
            // while 6 stays 6 with its limit flag unchanged.
            PSetChargeStateAssignment pset 
                = this[key] as PSetChargeStateAssignment;

            if ((0==pset.MaximumChargeState))
            {
                pset.LimitMaxChargeState = false;
                pset.MaximumChargeState = 4;
                this[key] = pset;
            }
        }

        /// <summary>
        /// Loading pre 1.3 methods that contain the FormulaCalculator set of parameters
        /// </summary>
        private void UpdatePre1_3FormulaCalculator()
        {
            // Sets the strict nitrogen rule and fixed filter and abundance defaults. It then
            // splits the single old mass error into separate mDa and ppm coefficients for MS and
            // MSMS.
            IPSetFormulaCalculator psetFormulaCalculator = (this[ParamKeyFormulaCalculator] as IPSetFormulaCalculator);

            psetFormulaCalculator.NitrogenRule = NitrogenRule.Strict;

            #region IDScoringDefaults
            //should filter options will be set explictily in ReadParameter method if old value isn't read from previous.
            psetFormulaCalculator.FilterOnMassError = true;
            psetFormulaCalculator.FilterOnScore = true;
            psetFormulaCalculator.FilterOnDBE = false;
            psetFormulaCalculator.LimitNumberOfHits = false;
            psetFormulaCalculator.MsAbundancePct = 7.5;

            // Update Ms and MsMs Mass error parameter
            double massError = psetFormulaCalculator.MaximumMzError;
            DataUnit units = psetFormulaCalculator.MzErrorUnits;
            if (units == DataUnit.mDa)
            {
                psetFormulaCalculator.MsMassCoeffMDa = massError;
                psetFormulaCalculator.MsMassCoeffPpm = 6.0;
                psetFormulaCalculator.MsMsMassCoeffMDa = massError;
                psetFormulaCalculator.MsMsMassCoeffPpm = 6.0;
            }
            else // This assumes that default state MzErrorUnit is set to "Ppm"
            {
                psetFormulaCalculator.MsMassCoeffMDa = 5.0;
                psetFormulaCalculator.MsMassCoeffPpm = massError;
                psetFormulaCalculator.MsMsMassCoeffMDa = 5.0;
                psetFormulaCalculator.MsMsMassCoeffPpm = massError;
            }
           
            #endregion IDScoringDefaults
            // Written back so that the 180 identity-scoring step, which reads this set afterwards,
            // sees these coefficients.
            this[ParamKeyFormulaCalculator] = psetFormulaCalculator;
        }

		/// <summary>
		/// Loading pre 1.3 methods that contain extra settings for 
		/// targeted MS/MS
		/// </summary>
		/// <remarks>prereleaseB0103 controlled how to handle the 
		/// some of the data added just before release of 1.3 and
		/// is different from prerelease0112
		/// </remarks>
		/// <param name="psetCPF2"></param>
		private void UpdatePre1_3FindCompoundsTargetedChromPeakFilters(bool preReleaseB0103, PSetChromPeakFilter2 psetCPF2) 
		{
			// Rebuilds the targeted MS/MS peak filters as a plain PSetChromPeakFilter from the
			// PSetChromPeakFilter2 read from the file. It then stores the result under the same
			// usage key, replacing the older type in the collection.
			PSetChromPeakFilter psetCPF = new PSetChromPeakFilter();
			// An exception during the copy is swallowed, leaving every field not yet copied at the
			// PSetChromPeakFilter defaults.
			try
			{
			    psetCPF.PeakFilter =psetCPF2.PeakFilter;
			    psetCPF.MaximumPeakCount = psetCPF2.MaximumPeakCount;
			    psetCPF.DisplayThreshold = psetCPF2.DisplayThreshold;
			    psetCPF.SignalToNoiseThreshold = psetCPF2.SignalToNoiseThreshold;
			    psetCPF.PeakHeightAbsThreshold = psetCPF2.PeakHeightAbsThreshold;
			    psetCPF.PeakHeightPctThreshold = psetCPF2.PeakHeightPctThreshold;
			    psetCPF.PeakAreaAbsThreshold = psetCPF2.PeakAreaAbsThreshold;
			    psetCPF.PeakAreaPctThreshold = psetCPF2.PeakAreaPctThreshold;
			    psetCPF.InterimSumObjectCount = psetCPF2.InterimSumObjectCount;
			    psetCPF.AllowAreaFilters = psetCPF2.AllowAreaFilters;
			    psetCPF.AllowHeightFilters = psetCPF2.AllowHeightFilters;
			}
			catch (Exception)
			{
				// should not happen but just protecting
			}
			
			// With preReleaseB0103, FilterOnHeight takes the shared value when FilterOnHeight and
			// PeakFilterHeight agree, and becomes true when they differ. For example, false and
			// false give false, while true and false give true. An exception while reading them
			// leaves the default. Without the flag, PeakFilterHeight alone decides.
			if (preReleaseB0103)
			try
			{
				if (psetCPF2.FilterOnHeight == psetCPF2.PeakFilterHeight)
				{
			   		psetCPF.FilterOnHeight = psetCPF2.PeakFilterHeight;
				}
				else
				{
					//numbers do not match so make sure we choose valid settings
					psetCPF.FilterOnHeight = true;
				}
			}
			catch (Exception)
			{
				//  edge condition where only ONE of these PSet is set from the day we
				//  accidentally added PeakFilterHeight rather than FilterOnHeight
				//  to the PSet
			}
			else
			{
					psetCPF.FilterOnHeight = psetCPF2.PeakFilterHeight;
			}
	   		// The new set takes the old usage key before it is stored, so the indexer files it
	   		// where the old set was.
	   		psetCPF.UsageKey = psetCPF2.UsageKey;

	   		// put the PSetChromPeakFilter into the PSetCollection for future use
			this[psetCPF2.UsageKey] = psetCPF;
		}

        /// <summary>
        /// Hides print preview option for reports on Reports tab. MassHunter does not support print preview.
        /// This is only backend fix, to do this in UI PSetReportCommand's "DestinationApplicable" flag is
        /// false for all destinations except DESTINATION_FILE.
        /// </summary>
        /// <param name="psetToInitialize"></param>
        private void HidePrintPreviewOption(IParameterSet psetToInitialize)
        {
            // Acts only on the report-command set: it selects file output, marks the destination
            // parameter not applicable and stores the set. Both InitializePSet and
            // ReadSubClassMethod call it, so new defaults and loaded methods end with the same
            // destination. The cast relies on the key being mapped to PSetReportCommand.
            if (psetToInitialize.UsageKey == ParamKeyDAReportCommand)
		    {
		        PSetReportCommand psetReportCommand = psetToInitialize as PSetReportCommand;

		        // Force default settings to un-support print preview -
		        // print preview in MassHunter dones't work and crashes the app.
                psetReportCommand.SelectedDestination = ReportDestination.DESTINATION_FILE;
		        psetToInitialize[PSetReportCommandBase.KeyReportDestination].Applicable = false;
		        // The write-back matters because ReadSubClassMethod passes in a clone from the
		        // indexer; without it the stored set would keep its old destination.
		        this[ParamKeyDAReportCommand] = psetToInitialize;
		    }

		}

        private void UpdateMaximumEntropyValueChoices(IParameterSet psetToInitialize)
        {
            // Reapplies the four-value choice list, without Area, to the maximum-entropy peak
            // filter after a load. Unlike InitializePSet, it keeps the loaded PeakFilter value and
            // writes nothing back through the indexer.
            if (psetToInitialize.UsageKey == ParamKeyMaximumEntropyChromPeakFilters)
            {
                // allow omission of Area processing, others required
                PSetChromPeakFilter psetChromPeakFilter = psetToInitialize as PSetChromPeakFilter;

                EnumParameter<PeakFilterType> cf = psetChromPeakFilter.GetParameter(PSetChromPeakFilter.KeyPeakFilter) as EnumParameter<PeakFilterType>;
                cf.ValueChoices = new PeakFilterType[] { PeakFilterType.Rel_Threshold, PeakFilterType.Abs_Height, PeakFilterType.Abs_Threshold, PeakFilterType.None };
            }
        }

		private void UpdateParametersInPSetLibrarySearch(PSetLibrarySearch psetLibSrch)
		{
		    // Sets IsAdvancedSelected according to whether the advanced-features entry is
		    // applicable in the application configuration, then writes the set back. A null
		    // argument, such as a stored set of another type, changes nothing.
		    if (psetLibSrch != null)
		    {
                if (psetLibSrch != null)
                {
                    // If not entitled then set to investigative
                    psetLibSrch.IsAdvancedSelected = AppFeatureConfig.Configuration.IsApplicable(QualFeatureConfig.Key_AdvancedFeatures);

                    this[QualDAMethod.ParamKeyLibrarySearch] = psetLibSrch;
                }
		    }

		}
        #region Helper methods

        /// <summary>
        /// Group name shared by the constructor's key table and the XML read and write calls; all
        /// three must use this same string.
        /// </summary>
        private const string m_qualDAMethodGroupName = "QualDAmethodPSetGroup";

        /// <summary>
        /// Script identifiers that InitializePSet, UpdateForExportOptions and WriteQualDAMethod add
        /// and test by exact string value in the script collections.
        /// </summary>
        private readonly string m_scriptExtractAllChrom = "script1";
        private readonly string m_scriptIntegrateAndExtractPeakSpectra = "script2";
        private readonly string m_scriptPrintAnalysisReport = "script3";
        private readonly string m_scriptFindByFormula = "script21";
        private readonly string m_scriptCmpdAutoWOReport = "script24";
        private readonly string m_scriptMatchSequences = "script26";
        private readonly string m_scriptCmpdAutoWReport = "script27";
        /// <summary>
        /// The single export script that UpdateForExportOptions replaces with the per-format
        /// scripts declared below it.
        /// </summary>
        private readonly string m_scriptExport = "script9";
        private readonly string m_scriptExportASR = "script37";
        private readonly string m_scriptExportCEF = "script38";
        private readonly string m_scriptExportCSV = "script39";
        private readonly string m_scriptExportMGF = "script40";
        private readonly string m_scriptExportMZ = "script41";
        private readonly string m_scriptExportInclusionList = "script42";

		/// <summary>
		/// Folder name that CopyAllExceptQual skips at every depth when copying a method directory;
		/// the comparison is case-sensitive.
		/// </summary>
		private readonly string m_qualFolderName = "Qual";

        /// <summary>
        /// Flags gathered by WriteQualDAMethod and written beside the method; they hold the values
        /// from the most recent write.
        /// </summary>
        private MethodInfo m_methodInfo = new MethodInfo();

        // This should be the version number after the version loader, loading files newer than this 
        // should give failure message.
        private readonly double m_latestMethodVersion = 609d;

        /// <summary>
        /// Recursively copies a method directory. It creates destDir if needed and overwrites files
        /// already there, but skips every subdirectory named Qual. Files directly inside sourceDir
        /// are always copied; only folders are filtered.
        /// </summary>
        private void CopyAllExceptQual(string sourceDir, string destDir)
        {
            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }
            // Copy files in sourceDir to destDir

            string[] files = Directory.GetFiles(sourceDir);

            string srcFileName;
            string destFileName;
            foreach (string file in files)
            {
                srcFileName = Path.GetFileName(file);
                destFileName = Path.Combine(destDir, srcFileName);
                if (File.Exists(destFileName))
                {
                    // Setting the attributes to Normal clears a read-only flag, which would
                    // otherwise make File.Copy with overwrite fail.
                    File.SetAttributes(destFileName, FileAttributes.Normal);
                }
                File.Copy(file, destFileName, true);
            }

            string[] dirs = Directory.GetDirectories(sourceDir);

            string srcDirName;
            string destDirName;
            foreach (string dir in dirs)
            {
                srcDirName = Path.GetFileName(dir);
                destDirName = Path.Combine(destDir, srcDirName);

                // Only the folder name is compared, so a Qual folder at any depth is skipped
                // together with everything beneath it.
                if (srcDirName != m_qualFolderName)
                {
                    CopyAllExceptQual(dir, destDirName);
                }
            }
        }
        #endregion

		#region Persistance methods
		public bool DoesAcqMethodExists()
		{
			// Memory defaults return false without consulting any directory; every other origin
			// asks CoreUtilities about MethodDirectoryPath.
			if (m_methodOrigin == QualMethodOrigin.MemoryDefaults)
			{
				return false;
			}

			return CoreUtilities.DoesAcqMethodExists(MethodDirectoryPath);
		}

		public QualMethodOrigin MethodOrigin
		{
			get {return m_methodOrigin;}
		}

		public string SourceAnalysisPath
		{
			get {return m_sourceAnalysisPath;}
		}

		/// <summary>
		/// Is the current method allowed to be saved at the current origin? (MemoryDefaults always returns false)
		/// </summary>
		/// <returns></returns>
		public bool IsSaveToOriginAllowed()
		{
			// Only a method loaded from a method file that is not factory-installed may be saved
			// in place. Defaults, the default method file, factory files and analysis methods need
			// SaveAs or SaveInAnalysis. An origin value not listed here throws
			// NotImplementedException.
			switch (m_methodOrigin)
			{
				case QualMethodOrigin.MemoryDefaults:
					return false;
				case QualMethodOrigin.DefaultMethodFile:
					return false;
				case QualMethodOrigin.MethodFile:
					if(IsFactoryInstalledMethod)
					{
						return false;
					}
					else
					{
						return true;
					}
				case QualMethodOrigin.AnalysisMethod:
					return false;
			}

			throw new System.NotImplementedException(m_methodOrigin.ToString());
		}

		public void Save()
		{
			// Throws before writing anything, so a refused Save leaves the files and m_persisted
			// unchanged.
			if (!IsSaveToOriginAllowed())
			{
				throw new Exception("Saving method " + MethodName + " to original location is not allowed. Please use save as.");
			}

			WriteQualDAMethod(MethodDirectoryPath);

			m_persisted = true;
		}
		
		/// <summary>
		/// Save the method to the specified path
		/// used by File->Save As on the main form
		/// </summary>
		/// <param name="methodDirName"></param>
		/// <param name="saveAcqMethod"></param>
		public void SaveAs(string methodDirName, bool saveAcqMethod)
		{
			// Copies the source directory, without its Qual folders, before writing the method,
			// and only when the caller asks for it and an acquisition method exists.
			if (saveAcqMethod && DoesAcqMethodExists())
			{
				// only include files necessary for an external acq method
				CopyAllExceptQual(MethodDirectoryPath, methodDirName);
			}

			//DACP will overwrite dir contents, creating method copy
			WriteQualDAMethod(methodDirName);

			m_persisted = true;
			// The method now counts as an ordinary method file, so a later Save is allowed unless
			// the method is factory-installed.
			m_methodOrigin = QualMethodOrigin.MethodFile;
			m_sourceAnalysisPath = "";
		}

		/// <summary>
		/// Replaces the method stored in an analysis result directory. Every directory there
		/// matching *.m is deleted recursively, then this method is written under its MethodName.
		/// </summary>
		public void SaveInAnalysis(string analysisDirPath, int resultVersion, bool changeSourceAnalysis)
		{
			// Get results directory path
			string resultDirPath = QualUtilities.GetQualResultDirectory(analysisDirPath, resultVersion);

			// Delete exisitng method from the directory
			string[] existingMethodPaths = Directory.GetDirectories(resultDirPath, "*.m");
			bool recursiveDelete = true;
			foreach (string existingMethodPath in existingMethodPaths)
			{
				Directory.Delete(existingMethodPath, recursiveDelete);
			}

			// Write in the method
			string qualDAMethodPath = resultDirPath + Path.DirectorySeparatorChar + this.MethodName;
			WriteQualDAMethod(qualDAMethodPath);

			// Change the method origin
			if (m_methodOrigin == QualMethodOrigin.AnalysisMethod
			    && string.Compare(m_sourceAnalysisPath, analysisDirPath, true) == 0)
			{
				m_persisted = true;
			}
			if (changeSourceAnalysis)
			{
				// With changeSourceAnalysis the method now belongs to this analysis, which also
				// makes IsSaveToOriginAllowed refuse a plain Save.
				m_methodOrigin = QualMethodOrigin.AnalysisMethod;
				m_sourceAnalysisPath = analysisDirPath;
			}
		}

		private void WriteQualDAMethod(string daMethodPath)
		{
			// Writes the method through WriteMethod first. It then derives three flags from the
			// stored script and processing settings and writes them through MethodInfo into the
			// qual subdirectory of the same path.
			WriteMethod(daMethodPath); // save non-specialized methods as well

        // Requirement [QUA-1912192]
        IPSetScriptCollection pWorklistDefaultsSetting = this[ParamKeyAutomationTimeScripts] as IPSetScriptCollection;
        // Any automation script at all marks worklist automation as supported; an empty collection
        // marks it as not.
        if (pWorklistDefaultsSetting.Scripts.Count > 0)
        {
            m_methodInfo.SupportsWorkListAutomation = true;
        }
        else
        {
            m_methodInfo.SupportsWorkListAutomation = false;
        }

        // Requirements [QUA-1912068, QUA-1912338]
        IPSetFindCpdsFormula psetFormulaConfirmation = this[ParamKeyFindCompoundsFormula] as IPSetFindCpdsFormula;
        IPSetCpdProcessing psetCpdProcessing = this[ParamKeyCpdProcessing] as IPSetCpdProcessing;
        // A formula column is required only when formulas are confirmed from the chemical-formula
        // column and automation runs either the find-by-formula script or a compound-automation
        // script, with or without report, whose mining algorithm is find-by-formula. For example,
        // ChemFormulaColumn with only m_scriptCmpdAutoWOReport and another mining algorithm gives
        // false.
        if (psetFormulaConfirmation.FormulaSourceToConfirm == FormulaSource.ChemFormulaColumn)
        {
            if (pWorklistDefaultsSetting.Scripts.Contains(m_scriptFindByFormula) || (pWorklistDefaultsSetting.Scripts.Contains(m_scriptCmpdAutoWOReport) && psetCpdProcessing.CpdMiningAlgorithm == CpdMiningAlgorithm.FindCompoundByFormula) || (pWorklistDefaultsSetting.Scripts.Contains(m_scriptCmpdAutoWReport) && psetCpdProcessing.CpdMiningAlgorithm == CpdMiningAlgorithm.FindCompoundByFormula))
            {
                m_methodInfo.RequiresMFCColumn = true;
            }
            else
            {
                m_methodInfo.RequiresMFCColumn = false;
            }
        }
        else
        {
            m_methodInfo.RequiresMFCColumn = false;
        }
        // Requirement [QUA-1912337]
        IPSetMatchingSource psetMatchingSource = this[ParamKeySequenceMatching_Source] as IPSetMatchingSource;
        IPSetSequenceMatchScoring psetMatchingDbSearch = this[ParamKeySequenceMatching_Score] as IPSetSequenceMatchScoring;
        // Same pattern for the protein column: the source must be SearchFromProteinColumn, and
        // automation must run the match-sequences script or a compound-automation script with
        // MatchSequences on.
        if (psetMatchingSource.Source == MatchSource.SearchFromProteinColumn)
        {
            if (pWorklistDefaultsSetting.Scripts.Contains(m_scriptMatchSequences) || (pWorklistDefaultsSetting.Scripts.Contains(m_scriptCmpdAutoWOReport) && psetCpdProcessing.MatchSequences == true) || (pWorklistDefaultsSetting.Scripts.Contains(m_scriptCmpdAutoWReport) && psetCpdProcessing.MatchSequences == true))
            {
                m_methodInfo.RequiresProteinColumn = true;
            }
            else
            {
                m_methodInfo.RequiresProteinColumn = false;
            }
        }
        else
        {
            m_methodInfo.RequiresProteinColumn = false;
        }

        // The flags go into the qual subdirectory of the path just written, not into the method
        // root.
        m_methodInfo.WriteMethodInfo(QualUtilities.GetQualMethodSubDir(daMethodPath, true));
		}
		#endregion

		#region Load Methods

        /// <summary>
        /// Checks only that the default method directory exists; its contents are not examined.
        /// </summary>
        public static bool IsDefaultMethodPresent()
        {
            // QuaL only has one defaults method
            string methodPath = QualUtilities.GetDefaultQualMethod();

            // QualMethod is a directory, not a file
            return (Directory.Exists(methodPath));
        }

		public static QualDAMethod LoadDefaultMethod()
		{
			if (!IsDefaultMethodPresent())
			{
				// Throws a plain Exception when the directory is missing; callers can test
				// IsDefaultMethodPresent first.
				throw new Exception("Default method not found.");
			}

			string methodPath = QualUtilities.GetDefaultQualMethod();

			QualDAMethod qualDAMethod = new QualDAMethod();
			qualDAMethod.ReadMethod(methodPath);
			// The origin is set after ReadMethod, so code run by the read that checks
			// m_methodOrigin sees the constructor's MemoryDefaults. ConvertOldMethodToNewVersion
			// treats that origin as current and does no migration.
			qualDAMethod.m_methodOrigin = QualMethodOrigin.DefaultMethodFile;

			return qualDAMethod;
		}

        /// <summary>
        /// Key tests that InitializePSet uses to route a set to an algorithm's own defaults; they
        /// compare only the UsageKey, not the type.
        /// </summary>
        public bool IsAutoMSMSPSet(IParameterSet pset)
        {
            if (pset.UsageKey == ParamKeyAutoMSMS_RTEIntegrationParams ||
                pset.UsageKey == ParamKeyAutoMSMS_IntegratorChoice)
            {
                return true;
            }

            return false;
        }

        public bool IsTargetedMSMSPSet(IParameterSet pset)
        {
            // True for the targeted MS/MS peak-filter and processing keys, which InitializePSet
            // tests first in its else-if chain.
            if (pset.UsageKey == ParamKeyTargetedMSMS_ChromPeakFilters ||
                pset.UsageKey == ParamKeyTargetedMSMS_Processing)
            {
                return true;
            }

            return false;
        }

        public bool IsFindByFormulaPSet(IParameterSet pset)
        {
            if (pset.UsageKey == ParamKeyFindByFormulaChromPeakFilters)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a functionality and data type to the usage key of the set holding its parameters.
        /// useDeconvolutionIntegrationParams matters only for MS and UV in the five chromatographic
        /// functionalities, where both map to the one Deconv key. For example, ChromPeakFilters
        /// with UV gives DeconvChromPeakFilters when the flag is true and UVChromPeakFilters when
        /// it is false; with MSMS the flag is ignored.
        /// </summary>
        public static string GetUsageKey(QualFunctionality functionality, QualDataType dataType, bool useDeconvolutionIntegrationParams = false)
        {
            switch (functionality)
            {
                case QualFunctionality.ChargeStateAssignment:
                    switch (dataType)
                    {
                        case QualDataType.MS:
                            return ParamKeyMSChargeStateAssignment;
                        case QualDataType.MSMS:
                            return ParamKeyMSMSChargeStateAssignment;
                    }
                    // A data type without a case breaks out of the inner switch and reaches the
                    // final NotSupportedException, whose message names both values. For example,
                    // ChargeStateAssignment with UV throws with ChargeStateAssignment for UV. An
                    // unknown functionality throws in the default case with only its own name.
                    break;
                case QualFunctionality.ChromGeneralIntegration:
                    switch (dataType)
                    {
                        case QualDataType.MS:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyRTEIntegrationParams;
                            else
                                return ParamKeyDeconvRTEIntegration;
                        case QualDataType.MSMS:
                            return ParamKeyMSMSRTEIntegrationParams;
                        case QualDataType.UV:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyUVRTEIntegrationParams;
                            else
                                return ParamKeyDeconvRTEIntegration;
                        case QualDataType.Other:
                            return ParamKeyOtherRTEIntegrationParams;
                    }
                    break;

                case QualFunctionality.ChromChemStationIntegration:
                    switch (dataType)
                    {
                        case QualDataType.MS:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyMSChemStationIntegrationParams;
                            else
                                return ParamKeyDeconvChemStationIntegration;
                        case QualDataType.MSMS:
                            return ParamKeyMSMSChemStationIntegrationParams;
                        case QualDataType.UV:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyUVChemStationIntegrationParams;
                            else
                                return ParamKeyDeconvChemStationIntegration;
                        case QualDataType.Other:
                            return ParamKeyOtherChemStationIntegrationParams;
                    }
                    break;

                case QualFunctionality.ChromIntegrationSelection:
                    switch (dataType)
                    {
                        case QualDataType.MS:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyIntegratorChoice;
                            else
                                return ParamKeyDeconvIntegratorChoice;
                        case QualDataType.MSMS:
                            return ParamKeyMSMSIntegratorChoice;
                        case QualDataType.UV:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyUVIntegratorChoice;
                            else
                                return ParamKeyDeconvIntegratorChoice;
                        case QualDataType.Other:
                            return ParamKeyOtherIntegratorChoice;
                    }
                    break;
                case QualFunctionality.GenieIntegration:
                    switch (dataType)
                    {
                        case QualDataType.MS:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyGenieIntegrator;
                            else
                                return ParamKeyDeconvGenieIntegration;
                        case QualDataType.MSMS:
                            return ParamKeyMSMSGenieIntegrator;
                        case QualDataType.UV:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyUVGenieIntegrator;
                            else
                                return ParamKeyDeconvGenieIntegration;
                        case QualDataType.Other:
                            return ParamKeyOtherGenieIntegrator;
                    }
                    break;
                case QualFunctionality.ChromPeakFilters:
                    switch (dataType)
                    {
                        case QualDataType.MS:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyChromPeakFilters;
                            else
                                return ParamKeyDeconvChromPeakFilters;
                        case QualDataType.MSMS:
                            return ParamKeyMSMSChromPeakFilters;
                        case QualDataType.UV:
                            if (!useDeconvolutionIntegrationParams)
                                return ParamKeyUVChromPeakFilters;
                            else
                                return ParamKeyDeconvChromPeakFilters;
                        case QualDataType.Other:
                            return ParamKeyOtherChromPeakFilters;
                    }
                    break;
                // Peak spectrum extraction has MS, MSMS and UV keys, so Other throws.
                case QualFunctionality.PeakSpectrumExtract:
                    switch (dataType)
                    {
                        case QualDataType.MS:
                            return ParamKeyPeakSpectrumExtract;
                        case QualDataType.MSMS:
                            return ParamKeyMSMSPeakSpectrumExtract;
                        case QualDataType.UV:
                            return ParamKeyUVPeakSpectrumExtract;
                    }
                    break;
                // Spectrum peak filters and the spectrum peak finder exist only for MS and MSMS;
                // UV and Other throw.
                case QualFunctionality.SpectrumPeakFilters:
                    switch (dataType)
                    {
                        case QualDataType.MS:
                            return ParamKeyMSPeakFilters;
                        case QualDataType.MSMS:
                            return ParamKeyMSMSPeakFilters;
                    }
                    break;
                case QualFunctionality.SpectrumPeakFinder:
                    switch (dataType)
                    {
                        case QualDataType.MS:
                            return ParamKeyTofPeakFinder;
                        case QualDataType.MSMS:
                            return ParamKeyMSMSTofPeakFinder;
                    }
                    break;
                default:
                    throw new NotSupportedException(functionality.ToString());
            }
            throw new NotSupportedException(functionality.ToString() + " for " + dataType.ToString());
        }

		public static bool IsAnalysisMethodPresent(
			string analysisDirPath, 
			int resultVersion, 
			AnalysisMethodLoadOptions loadOptions)
		{
			// Each supported option checks its own location. Any other option throws
			// ArgumentException instead of returning false.
			if (loadOptions == AnalysisMethodLoadOptions.PreferAnalysisMethod)
			{
				return QualUtilities.IsQualResultDAMethodAvailable(analysisDirPath);
			}
			if (loadOptions == AnalysisMethodLoadOptions.PreferAcqMethod)
			{
				return QualUtilities.IsQualAcqDataDAMethodAvailable(analysisDirPath);
			}
			throw new ArgumentException(loadOptions.ToString() + " Not supported.");
		}

		public static QualDAMethod LoadAnalysisMethod(
			string analysisDirPath, 
			int resultVersion, 
			AnalysisMethodLoadOptions loadOptions)
		{
			if (!IsAnalysisMethodPresent(analysisDirPath, resultVersion, loadOptions))
			{
				// Throws a plain Exception naming the analysis when the chosen location holds no
				// method.
				throw new Exception("Analysis " + analysisDirPath + " does not contain method");
			}

			string daMethodPath;
			if (loadOptions == AnalysisMethodLoadOptions.PreferAnalysisMethod)
			{
				daMethodPath = QualUtilities.GetResultDAMethodPathFromAnalysisPath(analysisDirPath, resultVersion);
			}
			else if (loadOptions == AnalysisMethodLoadOptions.PreferAcqMethod)
			{
				daMethodPath = QualUtilities.GetQualAcqDataDAMethod(analysisDirPath);
			}
			else
			{
				throw new ArgumentException(loadOptions.ToString() + " Not supported.");
			}

			QualDAMethod qualDAMethod = new QualDAMethod();
			// The origin is set before ReadMethod, so code run by the read that checks
			// m_methodOrigin sees AnalysisMethod, not MemoryDefaults. The source path is recorded
			// after the read.
			qualDAMethod.m_methodOrigin = QualMethodOrigin.AnalysisMethod;
			qualDAMethod.ReadMethod(daMethodPath);
			qualDAMethod.m_sourceAnalysisPath = analysisDirPath; // The path corresponding to the method read

			return qualDAMethod;
		}

		public static QualDAMethod LoadMethod(string methodDirPath)
		{
			QualDAMethod dAMethod = new QualDAMethod();

            // Paths are compared after ToLower, so only differences in case are tolerated. A
            // trailing separator or a relative form of the default path is treated as an ordinary
            // method file.
            if (methodDirPath.ToLower() == QualUtilities.GetDefaultQualMethod().ToLower())
            {
                dAMethod.m_methodOrigin = QualMethodOrigin.DefaultMethodFile;
            }
            else
            {
                dAMethod.m_methodOrigin = QualMethodOrigin.MethodFile;
            }

            // The origin is set before the read, so ConvertOldMethodToNewVersion skips migration
            // for the default method file and migrates any other file.
            dAMethod.ReadMethod(methodDirPath);
			
			// A method newer than this code shows a message box and returns null instead of
			// throwing, so callers must handle null.
			if (dAMethod.VersionNumber > dAMethod.m_latestMethodVersion)
			{
				MessageBox.Show(BaseUtilities.GetResourceString("NEW_METHOD_OPENED", true));
				return null;
			}

			return dAMethod;
		}
		#endregion

		/// <summary>
		/// Each get returns a clone of the stored set, so changing the returned object alters
		/// nothing until it is assigned back through set; this is why the update methods end with
		/// this[key] = pset. ReadSubClassMethod uses base[...] for the maximum-entropy filters,
		/// which skips this clone.
		/// </summary>
		public override IParameterSet this[string usageKey]
		{
			get
			{
				IParameterSet pset = ((IParameter)base[usageKey]).Clone() as IParameterSet;
				return pset;
			}
			set
			{
				base[usageKey] = value;
			}
		}

		/// <summary>
		/// Creates an object of the same subclass.
		/// </summary>
		/// <returns>the newly created object</returns>
		public override DAMethod CreateSubClassMethod()
		{
			// Returns a fresh instance from the default constructor, with the full key table
			// registered and memory-default origin.
			return new QualDAMethod();
		}

		/// <summary>
		/// Read from a method file.
		/// </summary>
		/// <param name="methodDirPath">The path to the method file.</param>
		public override void ReadSubClassMethod(string methodDirPath)
		{
			// reads in the qual method

			bool validatePropertyTypes = true;
			// Order matters here: the XML is read if present, the name and directory are set, the
			// report command is adjusted and old versions are converted. Only then are the entropy
			// choices and the library-search flag applied, so they act on migrated values.
			string qualDAMethodPath = QualUtilities.GetQualitativeFilePath(methodDirPath, validatePropertyTypes);
			// Without a qual file the sets keep their defaults and this method leaves m_persisted
			// unchanged.
			if (File.Exists(qualDAMethodPath))
			{
				ReadFromXmlFile(qualDAMethodPath, validatePropertyTypes, m_qualDAMethodGroupName);
				m_persisted = true;
			}

			MethodName = BaseUtilities.GetMethodNameFromPath(methodDirPath);

			SetMethodDirectoryPath(methodDirPath);

            // hide print preview option from the reports tab, MassHunter doesn't support print preview
            HidePrintPreviewOption(this[ParamKeyDAReportCommand]);

            // convert old methods to new versions if there is a mapping
            // so we can have the correct values to show the user on the UI as the user sees the selected
            // items not the default ones
            ConvertOldMethodToNewVersion();

            // Uses the base indexer, so the choice list is applied without this class's cloning
            // getter and without a write-back.
            UpdateMaximumEntropyValueChoices(base[ParamKeyMaximumEntropyChromPeakFilters]);
			// The getter's clone is cast to PSetLibrarySearch; a stored set of another type gives
			// null and is skipped.
			UpdateParametersInPSetLibrarySearch(this[ParamKeyLibrarySearch] as PSetLibrarySearch);
		}

	    /// <summary>
	    /// Writes out the method
	    /// </summary>
	    /// <param name="methodDirPath">The method directory path</param>
	    public override void WriteSubClassMethod(string methodDirPath)
		{
			// Writes the qual sets to the file path derived from the directory, then takes
			// MethodName from that directory path, so the name follows wherever the method was
			// last written.
			string qualDAMethodPath = QualUtilities.GetQualitativeFilePath(methodDirPath, true);

			WriteToXmlFile(qualDAMethodPath, true, m_qualDAMethodGroupName);

            MethodName = BaseUtilities.GetMethodNameFromPath(methodDirPath);
		}

        
		/// <summary>
		/// Denotes whether the method has been written out to disk.
		/// </summary>
		public override bool Persisted
		{
			// Reflects m_persisted; SaveInAnalysis into a different analysis is the one write that
			// does not set it.
			get { return m_persisted; }
		}

		/// <summary>
		/// Clone in the subclass
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Copies through the copy constructor, so the clone keeps the origin and source
			// analysis path but reports Persisted as false.
			QualDAMethod clonedMethod = new QualDAMethod(this);
			return clonedMethod;
		}
		#endregion
	}
}
