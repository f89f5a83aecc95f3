using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.Integration;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// No compound matching. Just extracts chromatograms and spectra according to local criteria. Reports
    /// the number of hits for each target - which can be used as an indicator of its coelution score.
    /// My original application was when the targets were internal standards whose target definitions contained
    /// number profiles.
    /// </summary>
    internal class FbfParameters
    {
        #region Public Members
        /// <summary>
        /// Needed for reading spectra etc.
        /// </summary>
        public IDataAccess DataAccess;
        /// <summary>
        /// Used to read spectra for the data file being searched.
        /// </summary>
        public string DataFileName;
        public int FirstCpdNumber;
        /// <summary>
        /// If true, then this is an extraction of a specific Compound for FindAnalyte.
        /// </summary>
        public bool ManualCpdExtract;
        /// <summary>
        /// Only valid if ManualCpdExtract.
        /// </summary>
        public ICompound ManualCompound;
        /// <summary>
        /// Time range to search - if Empty, whole range.
        /// </summary>
        public RangeCollection TimeRangeFilters;
        /// <summary>
        /// Overall detector MS storage setting
        /// </summary>
        public DesiredMSStorageType ChromStorageType;
        /// <summary>
        /// July 2007 - how to extract spectra.
        /// </summary>
        public DesiredMSStorageType MsStorageType;
        /// <summary>
        /// What kind of formula source to expect - CefFile, PcdlDb, SpecifiedFormulaList, Unspecified. If the source specified by the 
        /// BdaConfiguration was not compatible with this feature, an error leading to throw was stored in the 
        /// FindAnomaliesMgr's backing data structure.
        /// </summary>
        public FormulaSource TargetSource;
        /// <summary>
        /// One or more formulas to utilize in indentifying species if the TargetSource is SpecifiedFormulaList, else an empty set.
        /// </summary>
        public List<string> SpecifiedFormulas;
        /// <summary>
        /// Non-empty only if TargetSource= CefFile
        /// </summary>
        public string CefPath;
        
        /// <summary>
        /// Is non-null if TargetSource= Database
        /// </summary>
        public ICpdDbAccessor CpdDbAccessor;
        /// <summary>
        /// Limits the number of hits generated from each target
        /// </summary>
        public int MaxCpdsPerTarget;
        /// <summary>
        /// Allows increasing MaxCpdsPerTarget when using an IsoFormula to Formula target list.
        /// </summary>
        public bool ExpandMaxCpdsForIsoformulaTargets;
        /// <summary>
        /// A mask of which fields of the CpdDbSearch DatabaseRows to copy into corresponding fields of the Compound.
        /// </summary>
        public CpdDbSearchFields CpdDbSearchFields;
        /// <summary>
        /// Score (and rank) according to distance from expected rt. If False, simply rank in order of [coelution*0.8+fragnum]. ;
        /// </summary>
        public bool ScoreUsingRt;
        /// <summary>
        /// Used only if scoremode= scoreWithRt. Used both in selection of EIC peaks matching a species and in selecting the hit stored
        /// for a species target.
        /// If this is false (the default) then a visible EIC peak for a target is used for the coelution count scoring only if its
        /// retention time value is within the compound's rt range. If true, then this check is bypassed and the informational 
        /// scores downgraded accordingly
        /// </summary>
        public bool RtIsOptional;
        /// <summary>
        /// Used in tInformationalScore and tCoelutionCountReport cstrs. Value set in RunLocalIntegrationMethod after
        /// the params object is created.
        /// </summary>
        public int RtDisplayDigits;

        /// <summary>
        /// Selects AbsMassTolerance over RelMassTolerance when matching masses.
        /// </summary>
        public bool UseAbsMassTolerance;
        /// <summary>
        /// Often provided by a CDA list (mz tolerance).
        /// </summary>
        public double AbsMassTolerance;
		/// <summary>
		/// Relative counterpart of AbsMassTolerance, used when UseAbsMassTolerance is false.
		/// </summary>
		public double RelMassTolerance;
        /// <summary>
        /// If this is NaN (default) then allow each compound's RTWindow range to supply the 
        /// specification. If non-NaN, then specifies a symmetric window around the expected compoun
        /// RT as opposed to the wider window in the range.
        /// </summary>
        public double RtTolerance;

        /// <summary>
        /// Enumerates how to derive a mz Range for extraction based on a mz target.
        ///  Corresponds to MassRangeMode parameter.
        /// </summary>
        public SingleMzExpansionMode SingleMzExpansionMode;
        /// <summary>
        /// Corresponds to MassRangeWidth in CDA lists.
        /// </summary>
        public double SingleMzWidth;
        /// <summary>
        /// Corresponds to MassRangePpmWidth in CDA lists. Units are PPM
        /// </summary>
        public double SinglePpmWidth;
        /// <summary>
        /// Corresponds to MassRangeWidth and MassRangeLowWidth in CDA lists in asymmetric mode.
        /// </summary>
        public double AsymMzWidthHigh;
        /// <summary>
        /// Corresponds to MassRangeWidth and MassRangeLowWidth in CDA lists. In CDA lists before version 3.0, this parameter
        /// set EicWidth. I am not sure how these versions handle ppm expansion, so I will allow that to be treated as a calculated
        /// width in consistent manner as to sinmzwidth case.
        /// </summary>
        public double AsymMzWidthLow;
        /// <summary>
        /// The user's choice, kept apart from LimitEicExtractionRange, which is the value actually
        /// applied.
        /// </summary>
        public bool LimitEicExtractionRange_User;
        /// <summary>
        /// User should not set this directly - just has the effect of taking the RtWindow out of play in determining the EIC mass
        /// ranges. Useful for testing the value of the pc relative to mass resolution.
        /// </summary>
        public bool LimitEicExtractionRange;
        /// <summary>
        /// Corresponds to RtWindow / 2 in CDA lists.
        /// </summary>
        public double RtExpansionWidth;

        /// <summary>
        /// Parameter specifying how to calculate EIC extraction mass range
        /// from specified i.s. data
        /// </summary>
        public RtExpansionMode RtExpansionMode;
        /// <summary>
        /// Corresponds to "RtRangeStart" (asymmetric) extract rt expansion
        /// parameter in CDA lists.
        /// </summary>

        public double AsymRtHigh;
        /// <summary>
        /// Corresponds to "RtRangeEnd"`(asymmetric) extract rt expansion
        /// parameter in CDA lists.
        /// </summary>
        public double AsymRtLow;

        /// <summary>
        /// What the EIC scoring score is based on.
        /// </summary>
        public IPSetProbableSpecies PsetProbSpeciesPos;
        /// <summary>
        /// Negative-mode counterpart of PsetProbSpeciesPos.
        /// </summary>
        public IPSetProbableSpecies PsetProbSpeciesNeg;

        // ================ matchscores
        /// <summary>
        /// For compound identity cats - does mz-spacing match model - in ScoreMatch method.
        /// </summary>
        public IPSetIdentityScoring PsetIdScoring;
        /// <summary>
        /// for match scores printed in the informationalScores annotation of the pc hit list.
        /// </summary>
        public int MatchScoreDigits;

        // ========== ScoreEvidence windows
        /// <summary>
        /// for IonGrouping settings
        /// </summary>
        public IIonGroupingParameters MsIonGroupingParameters;
        public IExpectedDeviationParameters ExpectedDeviationParameters;
        public IScoreWeightingParameters ScoreWeightingParameters;
        /// <summary>
        /// Count of qualified ions used as a threshold when scoring evidence.
        /// </summary>
        public int numQualifiedIonThreshold;

        public double MinEicClusterFraction;
        /// <summary>
        /// Bounds how many ions an EIC cluster may hold; MinEicClusterFraction is the fractional
        /// lower bound.
        /// </summary>
        public double MaxEicClusterIons;

        /// <summary>
        /// This parameter is meant to overwrite the value in the PresetTableElement<bool> ReportAllCpds. It is not
        /// accessible to the tPresetTableElement (programmer's limitation) - so I use a second, public member to achieve
        /// the same goal.
        /// </summary>
        public bool ReportAllCpds;
        /// <summary>
        /// Retains the original state of the preset element while allowing the actual utilized value of
        /// ReportAll to be equal to the FBF_MethodUI's version. There seems no way to change the state
        /// of a PresetTableElement.
        /// </summary>
        public bool ReortAllCpds_Original;
        /// <summary>
        /// Warn thresholds sit with reject thresholds; a score between the two is flagged rather
        /// than dropped.
        /// </summary>
        public double MinScoreWarnThreshold;
        public double MinScoreRejectThreshold;
        public double SingleIonWarnThreshold;
        public double SingleIonRejectThreshold;
        /// <summary>
        /// Turns on the SingleIonWarnThreshold and SingleIonRejectThreshold checks.
        /// </summary>
        public bool flagSingleIons;

        /// <summary>
        /// Flag options as defined in CS.
        /// </summary>
        public FbFFlagOption MissingHAdductOption;
        /// <summary>
        /// Flag option for the M minus N case, alongside MissingHAdductOption.
        /// </summary>
        public FbFFlagOption MMinusNOption;

        // These 2 are not in optimizer
        /// <summary>
        /// Same thing as the extractsingleimie in plugin_aq - not useable in optimizer
        /// </summary>       
        public bool ExtractEic;
        /// <summary>
        /// one or more coelution spectra for a later hit. (max to pc chunk size at this point)
        /// </summary>
        public bool ExtractCleanedSpectrum;

        public bool ShowStructures;

        /// <summary>
        /// Extract coelution spectrum and store to the FindAnomaliesResults (..ExtractedCompoundsInfo) if a coelution
        /// accompanies a detected compound.
        /// </summary>
        public bool ExtractRawSpectrum;
        /// <summary>
        /// Asks for profile data over centroid data when a raw spectrum is taken.
        /// </summary>
        public bool PreferProfileRawSpectrum;
        /// <summary>
        /// 1. if extracting nspectra and this union spectrum gets... or
        /// 2. if the above is false but clipspectrum is true...
        /// </summary>
        public bool ClipRawSpectrum;
        /// <summary>
        /// How the clip range around each mz is derived; the three widths below feed the matching
        /// mode.
        /// </summary>
        public SingleMzExpansionMode RawSpectrumExpansionMode;
        public double ClipRawSpectrumAsymWidthHigh;
        public double ClipRawSpectrumAsymWidthLow;
        public double ClipRawSpectrumSingleMzWidth;

        public bool MsMsDoExtract;

        /// <summary>
        /// Chooses whether MS/MS spectra taken at different collision energies are averaged.
        /// </summary>
        public bool MsMsAverageCe;

        /// <summary>
        /// Picks MsMsTolMz or MsMsTolPpm as the precursor tolerance.
        /// </summary>
        public ToleranceWindowMzPpm MsMsPrecTolType;
        public double MsMsTolMz;
        public double MsMsTolPpm;
        public bool MsMsDeisotope;
        public FindPeaksMSParameters MsMsPfParameters;


        /// <summary>
        /// global smoothing setting, uses same params as the integrator
        /// </summary>
        public bool SmoothEics;

        /// <summary>
        /// Parameters for smoothing both the EIC chromatogram and the extracted spectra
        /// </summary>        
        public SmoothingFunctionType SmoothType;
        /// <summary>
        /// Width for the smoothing function; SmoothGaussianWidth applies to Gaussian smoothing.
        /// </summary>
        public int SmoothFunctionWidth;
        public double SmoothGaussianWidth;
        /// <summary>
        /// Keep in step with SmoothType, SmoothFunctionWidth and SmoothGaussianWidth, which it
        /// duplicates.
        /// </summary>
        public IPSetSmoothing SmoothPset; // maintained separately from discrete params like these so it can be passed around easier.
        /// <summary>
        /// Specify the integration implementation
        /// </summary>
        public IntegratorAlgorithm IntegratorAlgorithm;
        // These parameters are from the integrator - need two parameter objs, so decided to make 2 attributes for this class.
        public IFindPeaksParameters IntegratorParameters;

        public IBDAPeakSpecFilter ApseFilter;

        public bool DualApseEvaluation;

        /// <summary>
        /// Parameters set up while executing ReportSpeciesTargetResults according to PsetProbableSpecies rules.
        /// </summary>
        public IFindPeaksParameters MsPfParameters;
        
        #region unused
        /// <summary>
        /// Never set.
        /// </summary>
        public List<ICompoundGroup> CompoundGroups;
        #endregion
        #region Support All Ions Algorithm

        /// <summary>
        /// Indicates if SAIA is supported.
        /// </summary>
        public bool bSupportAllIonAlgorithm;

        /// <summary>
        /// True if mass specrum collected on deivce is all ions profile data - i.e.TOF.
        /// </summary>
        public bool bAllIonsData;
        /// <summary>
        /// True if mass spectrum collected on device is EI - otherwise CI.
        /// </summary>
        public bool bEIData;
        public DeviceType DevType;
        /// <summary>
        /// True if mass spectrum in FBF peak cluster is EI or true all ion profile ms data.
        /// </summary>
        public bool bFbFAllSpectra;
        /// <summary>
        /// Param for FragIonConfirm
        /// </summary>
        public double Low_FV = double.NaN;
        /// <summary>
        /// NaN means no low collision energy given; Low_FV follows the same rule.
        /// </summary>
        public double Low_CE = double.NaN;
        /// <summary>
        /// Will alw. two CEs E.g. EI/CI or low CE, high CE.
        /// </summary>
        public bool bMultipleCEs;
        /// <summary>
        /// High-energy fragmentor voltages, read together with High_CEs.
        /// </summary>
        public double[] High_FVs;
        public double[] High_CEs;

        /// <summary>
        /// Scan description for the initially extracted PosEicPeak cluster.
        /// </summary>
        public MSScanType ms1ScanType;
        /// <summary>
        /// for e.ms - check for valid formula source (CQL Target with specs).
        /// </summary>
        public bool validFormulaSourceForAllions;
        /// <summary>
        /// For fragment ion confirming on any spec.type.
        /// </summary>
        public bool bDoFragIonConfirm;
        /// <summary>
        /// For fragment ion confirming on any spec.type.
        /// </summary>
        public double CoelutionScore = double.NaN;

        /// <summary>
        /// Used as a search item for peaks which cannot be matched on a non-window error
        /// criterion in the eic and instead use FragIonConfirm with re-extracted ms spectra. 
        /// </summary>
        public double AllIonsRTDifference;
        /// <summary>
        /// AllIonsRTDifference converted into the units the current system uses.
        /// </summary>
        public double AllIonsRTDiffInCurrentSysUnit;

        public double SNRatio;

        /// <summary>
        /// Specifies the ion type of the molcular ion from the library if available.
        /// </summary>
        public bool bMolecularIonOptional;
        public bool bLibraryAsIonSource;
        public bool bConfirmBasedOnAbsNum;
        /// <summary>
        /// Used with bConfirmBasedOnAbsNum to choose an absolute-count confirmation over a
        /// percentage.
        /// </summary>
        public int NumOfIonsFromLibrary;
        /// <summary>
        /// Analogous to SAIA_ConfirmBADNum.
        /// </summary>
        public int NumOfIonsFromSpectrum;
        /// <summary>
        /// Analogous to FragIonConfirm_Rel - a percentage of fragemnt conf.
        /// </summary>
        public double PercentOfConfirmedFragments;
        /// <summary>
        /// Analogous to FragIonConfirm_ABS.
        /// </summary>
        public int NumOfConfirmedFragments;
        /// <summary>
        /// Fragment EIC peaks at or below this height are not taken as the fragment's peak.
        /// </summary>
        public double AbundanceCutoff;
        /// <summary>
        /// If 0, default specified is to be used. 
        /// </summary>
        public double minFragScoreThreshold;

        /// <summary>
        /// Defaults to true, so the signal to noise check runs unless turned off.
        /// </summary>
        public bool IsSNRatioRequired = true;
        /// <summary>
        /// Is used to find a matching peak between library and spectrum.
        /// </summary>
        public UncertaintyType AllIonsMZComparisionType = UncertaintyType.DeltaMZ;
        public bool bSpecialCSV;

        #endregion    // support all ion alogorithm - data acquisition in profile mode.

        #region New modules
        public IPSetSignalToNoise psetSignalToNoise;
        public IPSetFormulaCalculator PSetFormulaCalculator;
        public IPSetPeakFilter PSetFragAnnotationPeakFilter;
        public IRange measuredMassRang;
        /// <summary>
        /// m/z values to exclude for positive ions; negExclusionMZList does the same for negative
        /// ions.
        /// </summary>
        public double[] posExclusionMZList;
        public double[] negExclusionMZList;
        public IonizationMode IonizationMode;
        #endregion

        /// <summary>
        /// added May 2007 to handle quad systems (not all ions data) where FbF can find useful and reliable spectra only
        /// if the CK hit is filtered against the MSMS spec cat.
        /// </summary>
        public bool FileHasPositiveIonData;
        public bool FileHasNegativeIonData;
        public bool FileHasMsMsData;
        public bool FileHasAutoMsMsData;

        /// <summary>
        /// Column names of the compound database, read with CpdDbSearchFields.
        /// </summary>
        public List<string> DbColumnNames;

        /// <summary>
        /// These record collections are not stored in eic case.
        /// </summary>
        public IBdaMsScanRecordCollection DdeMsMsScanRecords;
        /// <summary>
        /// DdeMsMsScanRecords holds the data-dependent subset; both stay unfilled for EIC-only
        /// runs.
        /// </summary>
        public IBdaMsScanRecordCollection AllMsMsScanRecords;

        public FbfCpdSortOrder CpdSortOrder;

        public bool MatchMfgScoring;

        /// <summary>
        /// Selects a search mode tuned for higher sensitivity.
        /// </summary>
        public bool HighSensitivityMode;
        
        #endregion
    }
}
