/*
 * Builds and maintains the keyed set of parameters that configures a spectral library search:
 * library path, m/z range, match score and hit limits, retention-time matching and penalties, m/z
 * window widths, and multi-library options. The constructor registers every parameter through
 * SetParameter and then applies its defaults, limits and display names. The typed properties read
 * and write values through the indexer. VGetParameter intercepts lookups of the later-added keys
 * and runs the matching Create helper, which restores that key's defaults and limits or adds the
 * parameter when the set lacks it. Validate and UpdateReportableFlags decide which parameters are
 * valid and which are marked reportable, based on the current RT-match and m/z-expansion choices.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using System.Diagnostics.CodeAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Typed facade over a ParameterSet: every value lives in the base store under one of the
	/// string keys below, and the properties, validation and reportable flags all reach it by key.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", 
		Justification = "This type does not declare coupling between types because the use of the meta object system prevents that analysis.")]
	[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
	[Serializable]
	public class PSetLibrarySearch : ParameterSet, IPSetLibrarySearch
	{
		private readonly int m_version;

		#region Constructors

		/// <summary>
		/// Registers every parameter the class exposes. UpdateReportableFlags runs near the end
		/// because it indexes almost every key and would fail if any were still missing.
		/// InitializeForAppFeatureConfiguration on the base runs last, after the whole set exists.
		/// </summary>
		public PSetLibrarySearch()
		{
			#region Library Search Parameters

			// Empty by default; UpdateReportableFlags always marks the library path as not
			// reportable.
			StringParameter spectralLibraryPath = new StringParameter();
			SetParameter(KeySpectralLibraryPath, spectralLibraryPath);

			// Each parameter is configured through the instance that GetParameter returns for the
			// key rather than through the local, so the settings land on whatever object the set
			// holds under that key; the same register-then-refetch pattern repeats for every
			// parameter below.
			spectralLibraryPath = GetParameter(KeySpectralLibraryPath) as StringParameter;

			spectralLibraryPath.DefaultValue = string.Empty;
			spectralLibraryPath.Value = string.Empty;
			spectralLibraryPath.DisplayName = Properties.Resources.PSetLibrarySearch_SpectralLibraryPath;

			// Minimum m/z with 30.0 as both the initial and default value, shown to two decimal
			// places and exempt from unit conversion.
			DoubleParameter minMz = new DoubleParameter(30.0, 30.0, DataValueType.Double, DataUnit.None, 
				DisplayPrecisionType.DecimalPlaces, 2);
			SetParameter(KeyMinMZ, minMz);

			minMz = GetParameter(KeyMinMZ) as DoubleParameter;

			// Lower bound 0 is marked HardAccept while the upper bound of double.MaxValue is
			// marked LimitType.None; the standard deviation, RT range and maximum RT penalty
			// parameters use the same limit shape.
			DoubleParameterLimit minMzLimit = new DoubleParameterLimit(0, double.MaxValue,
			  LimitType.HardAccept, LimitType.None);
			minMz.ConversionSupport = ConversionSupport.None;
			minMz.SetLimits(minMzLimit);
			minMz.DisplayName = Properties.Resources.PSetLibrarySearch_MinMZ;

			// Match score defaults to 50.0 and is bounded on both sides, 0 to 100, each side
			// marked HardAccept.
			DoubleParameter minMatchScore = new DoubleParameter(50.0, 50.0, DataValueType.Double, DataUnit.None, 
				DisplayPrecisionType.DecimalPlaces, 2);
			SetParameter(KeyMinMatchScore, minMatchScore);

			minMatchScore = GetParameter(KeyMinMatchScore) as DoubleParameter;

			DoubleParameterLimit minMatchScoreLimit = new DoubleParameterLimit(0, 100,
			  LimitType.HardAccept, LimitType.HardAccept);
			minMatchScore.ConversionSupport = ConversionSupport.None;
			minMatchScore.SetLimits(minMatchScoreLimit);
			minMatchScore.DisplayName = Properties.Resources.PSetLibrarySearch_MinMatchScore;

			// Passing null makes the helper create and register the hit-count parameter;
			// VGetParameter passes an existing instance instead, which only has its limits and
			// display name reapplied.
			CreateMaxHitCount(null);

			#region RT Penalty parameters
			// Offers only Constant and Adaptive as choices and starts at Constant. This choice
			// decides which RT tolerance fields Validate checks and which ones it marks
			// reportable.
			EnumParameter<RTMatchPenalty> rtMatchPenalty = new EnumParameter<RTMatchPenalty>();
			SetParameter(KeyRTMatchPenalty, rtMatchPenalty);

			rtMatchPenalty = GetParameter(KeyRTMatchPenalty) as EnumParameter<RTMatchPenalty>;
			rtMatchPenalty.ValueChoices = new RTMatchPenalty[] { RTMatchPenalty.Constant,
				RTMatchPenalty.Adaptive };
			rtMatchPenalty.Value = RTMatchPenalty.Constant;
			rtMatchPenalty.DefaultValue = RTMatchPenalty.Constant;

			rtMatchPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_RTMatchPenalty;

			// Standard deviation starts at 0.1; Validate marks it reportable only when RT matching
			// is on and the penalty kind is Constant.
			DoubleParameter stdDev = new DoubleParameter(0.1, 0.1, DataValueType.Double, DataUnit.None, 
				DisplayPrecisionType.DecimalPlaces, 2);
			SetParameter(KeyStandardDeviation, stdDev);

			stdDev = GetParameter(KeyStandardDeviation) as DoubleParameter;

			DoubleParameterLimit stdDevLimit = new DoubleParameterLimit(0, double.MaxValue,
			  LimitType.HardAccept, LimitType.None);
			stdDev.ConversionSupport = ConversionSupport.None;
			stdDev.SetLimits(stdDevLimit);
			stdDev.DisplayName = Properties.Resources.PSetLibrarySearch_StandardDeviation;

			// The no-penalty range starts at 0.0, below the 0.1 RT range, so the default values
			// pass the Adaptive check in Validate that rejects RTRangeNoPenalty greater than
			// RTRange.
			DoubleParameter rtRangeNoPenalty = new DoubleParameter(0.0, 0.0, DataValueType.Double, DataUnit.None, 
				DisplayPrecisionType.DecimalPlaces, 2);
			SetParameter(KeyRTRangeNoPenalty, rtRangeNoPenalty);

			rtRangeNoPenalty = GetParameter(KeyRTRangeNoPenalty) as DoubleParameter;

			DoubleParameterLimit rtRangeNoPenaltyLimit = new DoubleParameterLimit(0, double.MaxValue,
			  LimitType.HardAccept, LimitType.None);
			rtRangeNoPenalty.ConversionSupport = ConversionSupport.None;
			rtRangeNoPenalty.SetLimits(rtRangeNoPenaltyLimit);
			rtRangeNoPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_RTRangeNoPenalty;

			// Outer RT range starts at 0.1; under Adaptive it must be at least RTRangeNoPenalty
			// for Validate to succeed.
			DoubleParameter rtRange = new DoubleParameter(0.1, 0.1, DataValueType.Double, DataUnit.None, 
				DisplayPrecisionType.DecimalPlaces, 2);
			SetParameter(KeyRTRange, rtRange);

			rtRange = GetParameter(KeyRTRange) as DoubleParameter;

			DoubleParameterLimit rtRangeLimit = new DoubleParameterLimit(0, double.MaxValue,
			  LimitType.HardAccept, LimitType.None);
			rtRange.ConversionSupport = ConversionSupport.None;
			rtRange.SetLimits(rtRangeLimit);
			rtRange.DisplayName = Properties.Resources.PSetLibrarySearch_RTRange;
			#endregion

			// Adds the UseRTMatch flag, initially false, which is the switch Validate uses before
			// checking the calibration file or the RT ranges.
			CreateRTMatch(null);

			// Hit-count limiting is on by default; Validate mirrors this flag into whether
			// MaxHitCount is reportable.
			BoolParameter useMaxHitCount = new BoolParameter();
			SetParameter(KeyUseMaxHitCount, useMaxHitCount);

			useMaxHitCount = GetParameter(KeyUseMaxHitCount) as BoolParameter;

			useMaxHitCount.DefaultValue = true;
			useMaxHitCount.Value = true;
			useMaxHitCount.DisplayName = Properties.Resources.PSetLibrarySearch_UseMaxHitCount;

			// An empty calibration file path is accepted by Validate; only a non-blank path is
			// checked for extension, existence and readability.
			StringParameter rtCalibrationFile = new StringParameter();
			SetParameter(KeyRTCalibrationFile, rtCalibrationFile);

			rtCalibrationFile = GetParameter(KeyRTCalibrationFile) as StringParameter;

			rtCalibrationFile.DefaultValue = string.Empty;
			rtCalibrationFile.Value = string.Empty;
			rtCalibrationFile.DisplayName = Properties.Resources.PSetLibrarySearch_RTCalibrationFile;

			// RTPenalty is an enum separate from RTMatchPenalty: it defaults to Adaptive, while
			// RTMatchPenalty defaults to Constant, and it controls whether MaxRTPenalty is
			// reportable.
			CreateRTPenaltyType(null);

			// Uses the same default of 20.0 and the same limits that VGetParameter applies when it
			// adds a missing MaxRTPenalty; keep both places in step when changing either.
			DoubleParameter maxRTPenalty = new DoubleParameter(20.0, 20.0, DataValueType.Double, DataUnit.None, 
				DisplayPrecisionType.DecimalPlaces, 2);
			SetParameter(KeyMaxRTPenalty, maxRTPenalty);

			maxRTPenalty = GetParameter(KeyMaxRTPenalty) as DoubleParameter;

			DoubleParameterLimit maxRTPenaltyLimit = new DoubleParameterLimit(0, double.MaxValue,
			  LimitType.HardAccept, LimitType.None);
			maxRTPenalty.ConversionSupport = ConversionSupport.None;
			maxRTPenalty.SetLimits(maxRTPenaltyLimit);
			maxRTPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_MaxRTPenalty;

			// Adds the expansion-mode choice, defaulting to Asymmetric, which selects which of the
			// m/z width parameters below UpdateReportableFlags marks reportable.
			CreateSingleMzExpansionModeParam(null);

			// Unlike the plain numeric parameters, the m/z widths are typed as Mass in
			// MilliMassUnit with GridReport conversion support and one decimal place; here
			// ConversionSupport is set before registration rather than after the refetch.
			DoubleParameter singleMzWidth = new DoubleParameter(
					0.5, 0.5, DataValueType.Mass, DataUnit.MilliMassUnit, DisplayPrecisionType.DecimalPlaces, 1);
			singleMzWidth.ConversionSupport = ConversionSupport.GridReport;
			SetParameter(KeySingleMzWidth, singleMzWidth);

			singleMzWidth = GetParameter(KeySingleMzWidth) as DoubleParameter;
			singleMzWidth.DisplayName = Properties.Resources.PSetLibrarySearch_SingleMzWidth;

			DoubleParameterLimit singleMzWidthLimit = new DoubleParameterLimit(0, 0,
				LimitType.HardAccept, LimitType.None);
			singleMzWidth.SetLimits(singleMzWidthLimit);

			// The ppm width is created by a helper so that VGetParameter can add it later with the
			// same default and limits.
			CreateSinglePpmWidthParameter(null);

			// Low and high asymmetric widths default to 0.3 and 0.7 and are each limited to 0
			// through 10, HardAccept on both sides.
			DoubleParameter asymmetricMzWidthLow = new DoubleParameter(0.3, 0.3, DataValueType.Mass, 
				DataUnit.MilliMassUnit, DisplayPrecisionType.DecimalPlaces, 1);
			SetParameter(KeyAsymmetricMzWidthLow, asymmetricMzWidthLow);

			asymmetricMzWidthLow = GetParameter(KeyAsymmetricMzWidthLow) as DoubleParameter;
			asymmetricMzWidthLow.ConversionSupport = ConversionSupport.GridReport;
			asymmetricMzWidthLow.DisplayName = Properties.Resources.PSetLibrarySearch_AsymWidthLow;

			DoubleParameterLimit asymmetricMzWidthLowLimit = new DoubleParameterLimit(0, 10,
				LimitType.HardAccept, LimitType.HardAccept);
			asymmetricMzWidthLow.SetLimits(asymmetricMzWidthLowLimit);

			DoubleParameter asymmetricMzWidthHigh = new DoubleParameter(0.7, 0.7, DataValueType.Mass,
				DataUnit.MilliMassUnit, DisplayPrecisionType.DecimalPlaces, 1);
			SetParameter(KeyAsymmetricMzWidthHigh, asymmetricMzWidthHigh);

			asymmetricMzWidthHigh = GetParameter(KeyAsymmetricMzWidthHigh) as DoubleParameter;
			asymmetricMzWidthHigh.ConversionSupport = ConversionSupport.GridReport;
			asymmetricMzWidthHigh.DisplayName = Properties.Resources.PSetLibrarySearch_AsymWidthHigh;

			DoubleParameterLimit asymmetricMzWidthHighLimit = new DoubleParameterLimit(0, 10,
				LimitType.HardAccept, LimitType.HardAccept);
			asymmetricMzWidthHigh.SetLimits(asymmetricMzWidthHighLimit);

			#endregion

			// Each helper is called with null, so each creates and registers its parameter with
			// defaults; the same helpers serve VGetParameter for sets that lack these keys.
			CreateNISTCompatibilityParameter(null);

			CreateEnablePrefileteringParameter(null);

			CreateMultipleLibSearchParamPSet(null);

			CreateRatioPercentUncertainty(null);

			CreateMultipleLibrarySearchType(null);

			CreateMaxMZ(null);

			CreateIsAdvancedSelected(null);

			// Must follow every registration above, since it indexes the keys directly and uses
			// the RTMatchPenalty, RTPenalty and SingleMzExpansionMode values.
			UpdateReportableFlags();
			base.InitializeForAppFeatureConfiguration();
		}

		/// <summary>
		/// The base constructor takes the parameters from the source set; the reportable flags are
		/// then recomputed from the current values instead of being kept as the source had them.
		/// </summary>
		public PSetLibrarySearch(PSetLibrarySearch source)
			: base(source)
		{
			UpdateReportableFlags();
		}

		#endregion

		#region Keys

		/// <summary>
		/// These strings are the lookup keys into the base store and are matched exactly by the
		/// properties, Validate and VGetParameter; renaming one changes which stored parameter it
		/// finds.
		/// </summary>
		public static readonly string KeySpectralLibraryPath = "SpectralLibraryPath";
		public static readonly string KeyMinMZ = "MinMZ";
		public static readonly string KeyMinMatchScore = "MinMatchScore";
		public static readonly string KeyMaxHitCount = "MaxHitCount";
		public static readonly string KeyRTMatchPenalty = "RTMatchPenalty";
		public static readonly string KeyStandardDeviation = "StandardDeviation";
		public static readonly string KeyRTRangeNoPenalty = "RTRangeNoPenalty";
		public static readonly string KeyRTRange = "RTRange";
		public static readonly string KeyUseRTMatch = "UseRTMatch";
		public static readonly string KeyUseMaxHitCount = "UseMaxHitCount";
		public static readonly string KeyRTCalibrationFile = "RTCalibrationFile";
		public static readonly string KeyRTPenalty = "RTPenalty";
		public static readonly string KeyMaxRTPenalty = "MaxRTPenalty";

		public static readonly string KeySingleMzWidth = "SingleMzWidth";
		public static readonly string KeySinglePpmWidth = "SinglePpmWidth";
		public static readonly string KeyAsymmetricMzWidthLow = "AsymmetricMzWidthLow";
		public static readonly string KeyAsymmetricMzWidthHigh = "AsymmetricMzWidthHigh";
		public static readonly string KeySingleMzExpansionMode = "SingleMzExpansionMode";
		public static readonly string KeyEnablePrefiltering = "EnablePrefiltering";
		/// <summary>
		/// Key for NIST compatibility parameter
		/// </summary>
		public static readonly string KeyNISTCompatibility = "NISTCompatibility";
		public static readonly string KeyRatioPercentUncertainty = "RatioPercentUncertainty";
		public static readonly string KeyMaxMZ = "MaxMZ";
		public static readonly string KeyMultipleLibSearchType = "MultipleLibSearchType";
		public static readonly string KeyPSetMultipleLibrarySearchParameters = "PSetMultipleLibrarySearchParameters";
		public static readonly string KeyIsAdvancedSelected = "IsAdvancedSelected";

		#endregion

		#region Interface Properties

		/// <summary>
		/// Every property below follows one pattern: index by key, cast with as, then read or write
		/// Value. If the stored object is not of the cast type, the cast yields null and the access
		/// throws NullReferenceException.
		/// </summary>
		public string SpectralLibraryPath
		{
			get
			{
				IStringParameter param = this[KeySpectralLibraryPath] as IStringParameter;
				return param.Value;
			}
			set
			{
				IStringParameter param = this[KeySpectralLibraryPath] as IStringParameter;
				param.Value = value;
			}
		}

		public double MinMZ
		{
			get
			{
				IDoubleParameter param = this[KeyMinMZ] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyMinMZ] as IDoubleParameter;
				param.Value = value;
			}
		}

		public double MinMatchScore
		{
			get
			{
				IDoubleParameter param = this[KeyMinMatchScore] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyMinMatchScore] as IDoubleParameter;
				param.Value = value;
			}
		}

		public long MaxHitCount
		{
			get
			{
				ILongParameter param = this[KeyMaxHitCount] as ILongParameter;
				return param.Value;
			}
			set
			{
				ILongParameter param = this[KeyMaxHitCount] as ILongParameter;
				param.Value = value;
			}
		}

		public RTMatchPenalty RTMatchPenalty
		{
			get
			{
				IEnumParameter<RTMatchPenalty> param = this[KeyRTMatchPenalty] as IEnumParameter<RTMatchPenalty>;
				return param.Value;
			}
			set
			{
				IEnumParameter<RTMatchPenalty> param = this[KeyRTMatchPenalty] as IEnumParameter<RTMatchPenalty>;
				param.Value = value;
			}
		}

		public double StandardDeviation
		{
			get
			{
				IDoubleParameter param = this[KeyStandardDeviation] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyStandardDeviation] as IDoubleParameter;
				param.Value = value;
			}
		}

		public double RTRangeNoPenalty
		{
			get
			{
				IDoubleParameter param = this[KeyRTRangeNoPenalty] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyRTRangeNoPenalty] as IDoubleParameter;
				param.Value = value;
			}
		}

		public double RTRange
		{
			get
			{
				IDoubleParameter param = this[KeyRTRange] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyRTRange] as IDoubleParameter;
				param.Value = value;
			}
		}

		public bool UseRTMatch
		{
			get
			{
				IBoolParameter param = this[KeyUseRTMatch] as IBoolParameter;
				return param.Value;
			}
			set
			{
				IBoolParameter param = this[KeyUseRTMatch] as IBoolParameter;
				param.Value = value;
			}
		}

		public bool UseMaxHitCount
		{
			get
			{
				IBoolParameter param = this[KeyUseMaxHitCount] as IBoolParameter;
				return param.Value;
			}
			set
			{
				IBoolParameter param = this[KeyUseMaxHitCount] as IBoolParameter;
				param.Value = value;
			}
		}

		public string RTCalibrationFile
		{
			get
			{
				IStringParameter param = this[KeyRTCalibrationFile] as IStringParameter;
				return param.Value;
			}
			set
			{
				IStringParameter param = this[KeyRTCalibrationFile] as IStringParameter;
				param.Value = value;
			}
		}

		public RTPenalty RTPenalty
		{
			get
			{
				IEnumParameter<RTPenalty> param = this[KeyRTPenalty] as IEnumParameter<RTPenalty>;
				return param.Value;
			}
			set
			{
				IEnumParameter<RTPenalty> param = this[KeyRTPenalty] as IEnumParameter<RTPenalty>;
				param.Value = value;
			}
		}

		public double MaxRTPenalty
		{
			get
			{
				IDoubleParameter param = this[KeyMaxRTPenalty] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyMaxRTPenalty] as IDoubleParameter;
				param.Value = value;
			}
		}

		public double SingleMzWidth
		{
			get
			{
				IDoubleParameter param = this[KeySingleMzWidth] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeySingleMzWidth] as IDoubleParameter;
				param.Value = value;
			}
		}

		public double SinglePpmWidth
		{
			get
			{
				IDoubleParameter param = this[KeySinglePpmWidth] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeySinglePpmWidth] as IDoubleParameter;
				param.Value = value;
			}
		}

		public double AsymmetricMzWidthLow
		{
			get
			{
				IDoubleParameter param = this[KeyAsymmetricMzWidthLow] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyAsymmetricMzWidthLow] as IDoubleParameter;
				param.Value = value;
			}
		}

		public double AsymmetricMzWidthHigh
		{
			get
			{
				IDoubleParameter param = this[KeyAsymmetricMzWidthHigh] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyAsymmetricMzWidthHigh] as IDoubleParameter;
				param.Value = value;
			}
		}

		public SingleMzExpansionMode SingleMzExpansionMode
		{
			get
			{
				IEnumParameter<SingleMzExpansionMode> param = this[KeySingleMzExpansionMode] as IEnumParameter<SingleMzExpansionMode>;
				return param.Value;
			}
			set
			{
				IEnumParameter<SingleMzExpansionMode> param = this[KeySingleMzExpansionMode] as IEnumParameter<SingleMzExpansionMode>;
				param.Value = value;
			}
		}

		/// <summary>
		/// This property, NISTCompatibility, MultipleLibSearchType and IsAdvancedSelected cast to
		/// the concrete parameter classes rather than to interfaces, so a stored object that only
		/// implements the interface would fail here.
		/// </summary>
		public bool EnablePrefiltering
		{
			get
			{
				BoolParameter param = this[KeyEnablePrefiltering] as BoolParameter;
				return param.Value;
			}
			set
			{
				BoolParameter param = this[KeyEnablePrefiltering] as BoolParameter;
				param.Value = value;
			}
		}

		/// <summary>
		/// NIST Compatibility Parameter.
		/// </summary>
		public bool NISTCompatibility
		{
			get
			{
				BoolParameter param = this[KeyNISTCompatibility] as BoolParameter;
				return param.Value;
			}
			set
			{
				BoolParameter param = this[KeyNISTCompatibility] as BoolParameter;
				param.Value = value;
			}
		}

		public double RatioPercentUncertainty
		{
			get
			{
				IDoubleParameter param = this[KeyRatioPercentUncertainty] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyRatioPercentUncertainty] as IDoubleParameter;
				param.Value = value;
			}
		}

		public double MaxMZ
		{
			get
			{
				IDoubleParameter param = this[KeyMaxMZ] as IDoubleParameter;
				return param.Value;
			}
			set
			{
				IDoubleParameter param = this[KeyMaxMZ] as IDoubleParameter;
				param.Value = value;
			}
		}

		public MultipleLibrarySearchType MultipleLibSearchType
		{
			get
			{
				EnumParameter<MultipleLibrarySearchType> param = this[KeyMultipleLibSearchType] as EnumParameter<MultipleLibrarySearchType>;
				return param.Value;
			}
			set
			{
				EnumParameter<MultipleLibrarySearchType> param = this[KeyMultipleLibSearchType] as EnumParameter<MultipleLibrarySearchType>;
				param.Value = value;
			}
		}

		/// <summary>
		/// The stored entry is itself a nested parameter set, so the getter returns that object
		/// directly and callers change the nested values in place.
		/// </summary>
		public IPSetMultipleLibrarySearchParameters PSetMultipleLibrarySearchParameters
		{
			get
			{
				IPSetMultipleLibrarySearchParameters param = this[KeyPSetMultipleLibrarySearchParameters] as IPSetMultipleLibrarySearchParameters;
				return param;
			}
			// The setter accepts only the concrete PSetMultipleLibrarySearchParameters type and
			// only when it validates. The first check throws InvalidCastException, including for
			// null, and the second throws ArgumentException; nothing is stored unless both pass.
			set
			{
				PSetMultipleLibrarySearchParameters param = value as PSetMultipleLibrarySearchParameters;
				if (param == null)
				{
					throw new InvalidCastException("Wrong type of Pset formula calculator.");
				}
				if (!param.Validate())
				{
					throw new ArgumentException("Invalid PSet for setting formula calculator.");
				}
				// Replaces the whole nested set under the key rather than copying values into the
				// existing one.
				SetParameter(KeyPSetMultipleLibrarySearchParameters, value);
			}
		}

        public bool IsAdvancedSelected
        {
            get
            {
                BoolParameter param = this[KeyIsAdvancedSelected] as BoolParameter;
                return param.Value;
            }
            set
            {
                BoolParameter param = this[KeyIsAdvancedSelected] as BoolParameter;
                param.Value = value;
            }
        }

		#endregion

		#region Miscellaneous private methods

		#region Parameter initializers

		/// <summary>
		/// Like the other Create helpers, takes null to create, register and initialize the
		/// parameter, or an existing instance whose settings are reapplied; here only the limits
		/// are reapplied, so the display name and ConversionSupport are set on creation alone.
		/// </summary>
		private void CreateSinglePpmWidthParameter(DoubleParameter singlePpmWidth)
		{
			if (singlePpmWidth == null)
			{
				singlePpmWidth = new DoubleParameter(
						100.0, 100.0, DataValueType.Double, DataUnit.None, DisplayPrecisionType.DecimalPlaces, 1);
				singlePpmWidth.ConversionSupport = ConversionSupport.None;
				SetParameter(KeySinglePpmWidth, singlePpmWidth);

				singlePpmWidth = GetParameter(KeySinglePpmWidth) as DoubleParameter;
				singlePpmWidth.DisplayName = Properties.Resources.PSetLibrarySearch_SinglePpmWidth;
			}
			// Applied in both cases, so a ppm width restored from the store regains the range of
			// 0.01 through 1000, e.g. a stored value of 0 falls outside it.
			DoubleParameterLimit singlePpmWidthLimit = new DoubleParameterLimit(0.01, 1000, LimitType.HardAccept, LimitType.HardAccept);
			singlePpmWidth.SetLimits(singlePpmWidthLimit);
		}

		/// <summary>
		/// Default and initial hit count are both 10. The 0–100 limits and the display name are
		/// reapplied on every call, but ConversionSupport is set only when the parameter is
		/// created.
		/// </summary>
		private void CreateMaxHitCount(LongParameter maxHitCount)
		{
			if (maxHitCount == null)
			{
				maxHitCount = new LongParameter(10, 10);
				SetParameter(KeyMaxHitCount, maxHitCount);

				maxHitCount = GetParameter(KeyMaxHitCount) as LongParameter;
				maxHitCount.ConversionSupport = ConversionSupport.None;
			}
			LongParameterLimit maxHitCountLimit = new LongParameterLimit(0, 100, LimitType.HardAccept, LimitType.HardAccept);
			maxHitCount.SetLimits(maxHitCountLimit);
			maxHitCount.DisplayName = Properties.Resources.PSetLibrarySearch_MaxHitCount;
		}

		/// <summary>
		/// A newly created flag gets Value false and its display name. An existing one only has
		/// DefaultValue forced to false, so its current value and display name are left as stored.
		/// </summary>
		private void CreateRTMatch(BoolParameter useRTMatch)
		{
			if (useRTMatch == null)
			{
				useRTMatch = new BoolParameter();
				SetParameter(KeyUseRTMatch, useRTMatch);

				useRTMatch = GetParameter(KeyUseRTMatch) as BoolParameter;
				useRTMatch.Value = false;
				useRTMatch.DisplayName = Properties.Resources.PSetLibrarySearch_UseRTMatch;
			}
			useRTMatch.DefaultValue = false;
		}

		/// <summary>
		/// Both paths set DefaultValue false and the display name; Value is set to false only when
		/// the parameter is newly created, so an existing true value survives.
		/// </summary>
		private void CreateEnablePrefileteringParameter(BoolParameter enablePrefiltering)
		{
			if (enablePrefiltering == null)
			{
				enablePrefiltering = new BoolParameter();
				SetParameter(KeyEnablePrefiltering, enablePrefiltering);

				enablePrefiltering = GetParameter(KeyEnablePrefiltering) as BoolParameter;
				enablePrefiltering.Value = false;
			}
			enablePrefiltering.DefaultValue = false;
			enablePrefiltering.DisplayName = Properties.Resources.PSetLibrarySearch_EnablePrefiltering;
		}

		/// <summary>
		/// Helper method for creating the NIST Compatibility Parameter if it
		/// is not already created
		/// </summary>
		/// <param name="NISTCompatibility">The parameter</param>
		private void CreateNISTCompatibilityParameter(BoolParameter NISTCompatibility)
		{
			// When an existing instance is passed, nothing is changed at all; only a missing
			// parameter is created, with Value and DefaultValue both true.
			if (NISTCompatibility == null)
			{
				NISTCompatibility = new BoolParameter();
				SetParameter(KeyNISTCompatibility, NISTCompatibility);

				NISTCompatibility = GetParameter(KeyNISTCompatibility) as BoolParameter;
				NISTCompatibility.Value = true;
				NISTCompatibility.DefaultValue = true;
				NISTCompatibility.DisplayName = Properties.Resources.PSetLibrarySearch_NISTCompatibility;
			}
		}

		/// <summary>
		/// A new parameter offers Constant and Adaptive and starts at Adaptive. For an existing
		/// one, only DefaultValue is reset to Adaptive, so its chosen value, choices and display
		/// name are kept.
		/// </summary>
		private void CreateRTPenaltyType(EnumParameter<RTPenalty> rtPenalty)
		{
			if (rtPenalty == null)
			{
				rtPenalty = new EnumParameter<RTPenalty>();
				SetParameter(KeyRTPenalty, rtPenalty);

				rtPenalty = GetParameter(KeyRTPenalty) as EnumParameter<RTPenalty>;
				rtPenalty.ValueChoices = new RTPenalty[] { RTPenalty.Constant, RTPenalty.Adaptive };
				rtPenalty.Value = RTPenalty.Adaptive;
				rtPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_RTPenaltyType;
			}
			rtPenalty.DefaultValue = RTPenalty.Adaptive;
		}

		/// <summary>
		/// A new parameter offers three modes and starts at Asymmetric. An existing one only has
		/// its DefaultValue reset to Asymmetric.
		/// </summary>
		private void CreateSingleMzExpansionModeParam(EnumParameter<SingleMzExpansionMode> singleMzExpansionMode)
		{
			if (singleMzExpansionMode == null)
			{
				singleMzExpansionMode = new EnumParameter<SingleMzExpansionMode>();
				SetParameter(KeySingleMzExpansionMode, singleMzExpansionMode);

				singleMzExpansionMode = GetParameter(KeySingleMzExpansionMode) as EnumParameter<SingleMzExpansionMode>;
				singleMzExpansionMode.ValueChoices = new SingleMzExpansionMode[] { SingleMzExpansionMode.ConstantMassUnit, SingleMzExpansionMode.ConstantPpmUnit, SingleMzExpansionMode.Asymmetric };
				singleMzExpansionMode.Value = SingleMzExpansionMode.Asymmetric;
				singleMzExpansionMode.DisplayName = Properties.Resources.PSetLibrarySearch_SingleMzExp;
			}
			singleMzExpansionMode.DefaultValue = SingleMzExpansionMode.Asymmetric;
		}
		/// <summary>
		/// Does nothing to an existing nested set; a missing one is created with that type's own
		/// defaults.
		/// </summary>
		private void CreateMultipleLibSearchParamPSet(PSetMultipleLibrarySearchParameters multipleLibSrchParams)
		{
			if (multipleLibSrchParams == null)
			{
				multipleLibSrchParams = new PSetMultipleLibrarySearchParameters();
				SetParameter(KeyPSetMultipleLibrarySearchParameters, multipleLibSrchParams);
				multipleLibSrchParams = GetParameter(KeyPSetMultipleLibrarySearchParameters) as PSetMultipleLibrarySearchParameters;
			}
		}

		/// <summary>
		/// Default and initial value are both 40.0. The 0–100 limits are attached only at creation,
		/// but the display name is reapplied on every call.
		/// </summary>
		private void CreateRatioPercentUncertainty(DoubleParameter ratioPercentUncertainty)
		{
			if (ratioPercentUncertainty == null)
			{
				ratioPercentUncertainty = new DoubleParameter(40.0, 40.0, DataValueType.Double, DataUnit.None, DisplayPrecisionType.DecimalPlaces, 2);

				ratioPercentUncertainty.ConversionSupport = ConversionSupport.None;
				SetParameter(KeyRatioPercentUncertainty, ratioPercentUncertainty);

				ratioPercentUncertainty = GetParameter(KeyRatioPercentUncertainty) as DoubleParameter;
				DoubleParameterLimit ratioPercentLimits = new DoubleParameterLimit(0, 100, LimitType.HardAccept, LimitType.HardAccept);
				ratioPercentUncertainty.SetLimits(ratioPercentLimits);
			}
			ratioPercentUncertainty.DisplayName = Properties.Resources.PSetLibrarySearch_RatioPercentUncertainty;
		}

		/// <summary>
		/// A new parameter starts at Simple; both paths reset DefaultValue to Simple and reapply
		/// the display name.
		/// </summary>
		private void CreateMultipleLibrarySearchType(EnumParameter<MultipleLibrarySearchType> multipleLibSrchType)
		{
			if (multipleLibSrchType == null)
			{
				multipleLibSrchType = new EnumParameter<MultipleLibrarySearchType>();
				SetParameter(KeyMultipleLibSearchType, multipleLibSrchType);

				multipleLibSrchType = GetParameter(KeyMultipleLibSearchType) as EnumParameter<MultipleLibrarySearchType>;
				MultipleLibrarySearchType[] searchTypeChoices = new MultipleLibrarySearchType[3];
				searchTypeChoices[0] = MultipleLibrarySearchType.Simple;
				searchTypeChoices[1] = MultipleLibrarySearchType.Advanced;
				multipleLibSrchType.ValueChoices = searchTypeChoices;
				multipleLibSrchType.Value = MultipleLibrarySearchType.Simple;
			}
			multipleLibSrchType.DefaultValue = MultipleLibrarySearchType.Simple;
			multipleLibSrchType.DisplayName = Properties.Resources.PSetLibrarySearch_MultiLibrarySearchType;
		}

		/// <summary>
		/// Default and initial value are 300 with no limits attached; only the display name is
		/// reapplied to an existing instance.
		/// </summary>
		private void CreateMaxMZ(DoubleParameter maxMZ)
		{
			if (maxMZ == null)
			{
				maxMZ = new DoubleParameter(300, 300, DataValueType.Double, DataUnit.None, DisplayPrecisionType.DecimalPlaces, 2);
				maxMZ.ConversionSupport = ConversionSupport.None;
				SetParameter(KeyMaxMZ, maxMZ);

				maxMZ = GetParameter(KeyMaxMZ) as DoubleParameter;
			}
			maxMZ.DisplayName = Properties.Resources.PSetLibrarySearch_MaxMz;
		}

		/// <summary>
		/// Carries no display name and is always marked not reportable; a new parameter starts
		/// false, and DefaultValue is forced to false on every call.
		/// </summary>
		private void CreateIsAdvancedSelected(BoolParameter advSelected)
		{
			if (advSelected == null)
			{
				advSelected = new BoolParameter();
				SetParameter(KeyIsAdvancedSelected, advSelected);

				advSelected = GetParameter(KeyIsAdvancedSelected) as BoolParameter;
				advSelected.Value = false;
			}
			advSelected.DefaultValue = false;
		}

		#endregion

		#endregion

		#region Assorted protected methods

		/// <summary>
		/// Cloning goes through the copy constructor, so a clone also gets its reportable flags
		/// recomputed from the copied values.
		/// </summary>
		protected override IParameter MakeClone()
		{
			return new PSetLibrarySearch(this);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
			Justification = "This method is only complex because of the DRY-style code resues.")]
		public override bool Validate()
		{
			// Validation both reads values and writes validity and reportable flags, so it runs
			// under a lock on the instance to keep concurrent Validate calls from interleaving
			// those writes.
			lock (this)
			{
				bool isValid;

				// The class-specific checks run only when the base validation passes; on failure
				// the result is still stored in IsValid at the end.
				isValid = base.Validate();

				if (isValid)
				{

					// The calibration-file state is reset before checking, so an earlier failure
					// message does not persist once the path becomes blank or valid.
					if (UseRTMatch)
					{
						StringParameter calFile = this[KeyRTCalibrationFile] as StringParameter;
						calFile.IsValid = true;
						calFile.ValidationMessage = String.Empty;

						// Whitespace-only paths count as empty and skip all file checks.
						if (calFile.Value.Trim() != string.Empty)
						{
							// The extension compare is case-insensitive through ToLower, so
							// "cal.CSV" passes this check while "cal.txt" fails with the
							// invalid-file message.
							if (Path.GetExtension(calFile.Value).ToLower() != ".csv")
							{
								isValid = false;
								calFile.IsValid = false;
								calFile.ValidationMessage = string.Format(CultureInfo.CurrentUICulture,
									Properties.Resources.InvalidCalFile, calFile.Value);
							}
							else if (!File.Exists(calFile.Value))
							{
								isValid = false;
								calFile.IsValid = false;
								calFile.ValidationMessage = string.Format(
									CultureInfo.CurrentUICulture, Properties.Resources.LibDoesntExist, calFile.Value);
							}
							else
							{
								// A full read is attempted as the final check; any exception from
								// ReadFromFile marks the file invalid, and the loaded table is
								// discarded.
								try
								{
									RTCalibrationTable calibrationTable = new RTCalibrationTable();
									calibrationTable.ReadFromFile(calFile.Value);
								}
								catch
								{
									isValid = false;
									calFile.IsValid = false;
									calFile.ValidationMessage = string.Format(
										CultureInfo.CurrentUICulture, Properties.Resources.InvalidCalFile, calFile.Value);
								}
							}
						}
					}

					// MaxHitCount is reported only when hit-count limiting is on, whatever the
					// validity of other parameters.
					if (UseMaxHitCount)
					{
						this[KeyMaxHitCount].IsReportable = true;
					}
					else
					{
						this[KeyMaxHitCount].IsReportable = false;
					}

					// The RT tolerance fields are checked and flagged only when RT matching is
					// enabled.
					if (UseRTMatch)
					{
						if (RTMatchPenalty == RTMatchPenalty.Adaptive)
						{
							// For example, a no-penalty range of 0.2 with an RT range of 0.1
							// fails, while equal values such as 0.1 and 0.1 pass, since only a
							// strictly greater value is rejected.
							if (RTRangeNoPenalty > RTRange)
							{
								var validationMessage = new StringBuilder();
								validationMessage.Append(
									Properties.Resources.PSetLibrarySearch_InvalidRTRangeNoPenalty);
								this[KeyRTRangeNoPenalty].IsValid = false;
								this[KeyRTRangeNoPenalty].ValidationMessage = validationMessage.ToString();
								isValid = false;
							}
							// Under Adaptive the two RT range fields are reported and the standard
							// deviation is hidden; the Constant branch below does the reverse.
							this[KeyRTRange].IsReportable = true;
							this[KeyRTRangeNoPenalty].IsReportable = true;
							this[KeyStandardDeviation].IsReportable = false;
						}
						else if (RTMatchPenalty == RTMatchPenalty.Constant)
						{
							this[KeyRTRange].IsReportable = false;
							this[KeyRTRangeNoPenalty].IsReportable = false;
							this[KeyStandardDeviation].IsReportable = true;
						}
						else
						{
							// Any value other than the two handled here throws instead of
							// returning false, so adding a new RTMatchPenalty member requires a
							// branch here.
							throw new NotSupportedException(RTMatchPenalty.ToString());
						}
					}
					else
					{
						// With RT matching off, all RT tolerance fields and the penalty kind
						// itself are hidden from reporting.
						this[KeyRTRange].IsReportable = false;
						this[KeyRTRangeNoPenalty].IsReportable = false;
						this[KeyStandardDeviation].IsReportable = false;
						this[KeyRTMatchPenalty].IsReportable = false;
					}
				}

				// The result is stored on the set as well as returned, so IsValid reflects the
				// most recent Validate call.
				IsValid = isValid;
				return isValid;
			}
		}

		/// <summary>
		/// Marks each parameter reportable or not from the current values. Called by both
		/// constructors; Validate adjusts some of the same flags again later.
		/// </summary>
		private void UpdateReportableFlags()
		{
			// The RT range flag follows the match-penalty kind: hidden under Constant, reported
			// otherwise.
			if (RTMatchPenalty == RTMatchPenalty.Constant)
			{
				this[KeyStandardDeviation].IsReportable = true;
				this[KeyRTRange].IsReportable = false;
				this[KeyRTRangeNoPenalty].IsReportable = false;
			}
			else
			{
				this[KeyStandardDeviation].IsReportable = false;
				this[KeyRTRange].IsReportable = true;
				this[KeyRTRangeNoPenalty].IsReportable = true;
			}
			// Each flag from here on is assigned after the penalty-dependent block above, so where
			// a key appears in both places, the later assignment is the one that stays.
			this[KeySpectralLibraryPath].IsReportable = false;
			this[KeyMinMZ].IsReportable = true;
			this[KeyMinMatchScore].IsReportable = true;
			this[KeyMaxHitCount].IsReportable = true;
			this[KeyRTMatchPenalty].IsReportable = true;
			this[KeyStandardDeviation].IsReportable = true;
			this[KeyRTRangeNoPenalty].IsReportable = true;
			this[KeyUseRTMatch].IsReportable = true;
			this[KeyUseMaxHitCount].IsReportable = true;
			this[KeyRTCalibrationFile].IsReportable = true;
			// MaxRTPenalty is reported only when RTPenalty is not Constant, which includes the
			// default Adaptive.
			if (RTPenalty == RTPenalty.Constant)
				this[KeyMaxRTPenalty].IsReportable = false;
			else
				this[KeyMaxRTPenalty].IsReportable = true;
			this[KeyRTPenalty].IsReportable = true;
			// All four width flags are cleared first, so exactly the widths for the current mode
			// end up reported; with the default Asymmetric mode, only the low and high asymmetric
			// widths are.
			this[KeyAsymmetricMzWidthHigh].IsReportable = false;
			this[KeyAsymmetricMzWidthLow].IsReportable = false;
			this[KeySingleMzWidth].IsReportable = false;
			this[KeySinglePpmWidth].IsReportable = false;
			// There is no default branch, so a mode other than these three leaves all four width
			// parameters unreported.
			switch (SingleMzExpansionMode)
			{
				case SingleMzExpansionMode.ConstantMassUnit:
					this[KeySingleMzWidth].IsReportable = true;
					break;
				case SingleMzExpansionMode.ConstantPpmUnit:
					this[KeySinglePpmWidth].IsReportable = true;
					break;
				case SingleMzExpansionMode.Asymmetric:
					this[KeyAsymmetricMzWidthHigh].IsReportable = true;
					this[KeyAsymmetricMzWidthLow].IsReportable = true;
					break;
			}
			// The nested multi-library set and the advanced-selection flag are always hidden,
			// while the ratio uncertainty and search type are always reported.
			this[KeyRatioPercentUncertainty].IsReportable = true;
			this[KeyMultipleLibSearchType].IsReportable = true;
			this[KeyPSetMultipleLibrarySearchParameters].IsReportable = false;
			this[KeyIsAdvancedSelected].IsReportable = false;
		}

		#endregion

		#region VGetParam

		/// <summary>
		/// Runs before each keyed lookup handled here. For the listed keys, it calls the matching
		/// Create helper to add a missing parameter or reapply the settings of an existing one, so
		/// property access works on sets that lack newer keys. Other keys pass straight to the
		/// base.
		/// </summary>
		protected override IParameter VGetParameter(string key)
		{
			// For an existing ppm width, this only reapplies its 0.01–1000 limits; when the key is
			// absent, the parameter is created with its default of 100.
			if (key == KeySinglePpmWidth)
			{
				if (ContainsKey(KeySinglePpmWidth))
				{
					DoubleParameter singlePpmWidth = GetParameter(KeySinglePpmWidth) as DoubleParameter;
					CreateSinglePpmWidthParameter(singlePpmWidth);
				}
				else
				{
					CreateSinglePpmWidthParameter(null);
				}
			}
			else if (key == KeyRTPenalty || key == KeyMaxRTPenalty)
			{
				// A lookup of RTPenalty or MaxRTPenalty repairs the RTPenalty parameter and adds
				// MaxRTPenalty with its default value when it is missing.
				if (ContainsKey(KeyMaxRTPenalty))
				{
					EnumParameter<RTPenalty> rtPenalty = GetParameter(KeyRTPenalty)
							as EnumParameter<RTPenalty>;
					CreateRTPenaltyType(rtPenalty);
				}
				else
				{
					EnumParameter<RTPenalty> rtPenalty = ContainsKey(KeyRTPenalty)
							? GetParameter(KeyRTPenalty) as EnumParameter<RTPenalty> : null;
					CreateRTPenaltyType(rtPenalty);

					DoubleParameter maxRTPenalty = new DoubleParameter(20.0, 20.0, DataValueType.Double, DataUnit.None,
						DisplayPrecisionType.DecimalPlaces, 2);
					SetParameter(KeyMaxRTPenalty, maxRTPenalty);
					maxRTPenalty = GetParameter(KeyMaxRTPenalty) as DoubleParameter;
					DoubleParameterLimit maxRTPenaltyLimit = new DoubleParameterLimit(0, double.MaxValue,
					  LimitType.HardAccept, LimitType.None);
					maxRTPenalty.ConversionSupport = ConversionSupport.None;
					maxRTPenalty.SetLimits(maxRTPenaltyLimit);
					maxRTPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_MaxRTPenalty;
				}
			}
			else if (key == KeySingleMzExpansionMode)
			{
				// Present or not, the expansion mode ends up with DefaultValue Asymmetric; only a
				// missing one also gets its choices, value and display name.
				if (ContainsKey(KeySingleMzExpansionMode))
				{
					EnumParameter<SingleMzExpansionMode> asymmetricWidthMode =
							GetParameter(KeySingleMzExpansionMode) as
							EnumParameter<SingleMzExpansionMode>;
					CreateSingleMzExpansionModeParam(asymmetricWidthMode);
				}
				else
				{
					CreateSingleMzExpansionModeParam(null);
				}
			}
			else if (key == KeyUseRTMatch)
			{
				// An existing UseRTMatch keeps its value, and only a missing one is added as
				// false.
				if (ContainsKey(KeyUseRTMatch))
				{
					BoolParameter useRTMatch = GetParameter(KeyUseRTMatch) as BoolParameter;
					CreateRTMatch(useRTMatch);
				}
				else
				{
					CreateRTMatch(null);
				}
			}
			else if (key == KeyMaxHitCount)
			{
				// The hit-count limits are reapplied on every lookup of this key, so a set built
				// elsewhere ends up with the 0–100 range.
				if (ContainsKey(KeyMaxHitCount))
				{
					LongParameter maxHitCount = GetParameter(KeyMaxHitCount) as LongParameter;
					CreateMaxHitCount(maxHitCount);
				}
				else
				{
					CreateMaxHitCount(null);
				}
			}
			else if (key == KeyEnablePrefiltering)
			{
				if (ContainsKey(KeyEnablePrefiltering))
				{
					BoolParameter enablePrefilteringParam = GetParameter(KeyEnablePrefiltering)
						as BoolParameter;
					CreateEnablePrefileteringParameter(enablePrefilteringParam);
				}
				else
				{
					CreateEnablePrefileteringParameter(null);
				}

			}
			else if (key == KeyNISTCompatibility)
			{
				if (ContainsKey(KeyNISTCompatibility))
				{
					BoolParameter NISTCompatibiltyParam = GetParameter(KeyNISTCompatibility)
						as BoolParameter;
					CreateNISTCompatibilityParameter(NISTCompatibiltyParam);
				}
				else
				{
					CreateNISTCompatibilityParameter(null);
				}

			}
			else if (key == KeyPSetMultipleLibrarySearchParameters)
			{
				// A missing nested multi-library set is created here, so the
				// PSetMultipleLibrarySearchParameters getter does not return null for a set that
				// lacked it.
				if (ContainsKey(KeyPSetMultipleLibrarySearchParameters))
				{
					PSetMultipleLibrarySearchParameters multipleLibSrchParams = GetParameter(KeyPSetMultipleLibrarySearchParameters)
						as PSetMultipleLibrarySearchParameters;
					CreateMultipleLibSearchParamPSet(multipleLibSrchParams);
				}
				else
				{
					CreateMultipleLibSearchParamPSet(null);
				}

			}
			else if (key == KeyRatioPercentUncertainty)
			{
				if (ContainsKey(KeyRatioPercentUncertainty))
				{
					DoubleParameter ratioPercentUncertainty = GetParameter(KeyRatioPercentUncertainty) as DoubleParameter;
					CreateRatioPercentUncertainty(ratioPercentUncertainty);
				}
				else
				{
					CreateRatioPercentUncertainty(null);
				}
			}
			else if (key == KeyMultipleLibSearchType)
			{
				if (ContainsKey(KeyMultipleLibSearchType))
				{
					EnumParameter<MultipleLibrarySearchType> multipleLibSrchType = GetParameter(KeyMultipleLibSearchType) as EnumParameter<MultipleLibrarySearchType>;
					CreateMultipleLibrarySearchType(multipleLibSrchType);
				}
				else
				{
					CreateMultipleLibrarySearchType(null);

				}
			}
			else if (key == KeyMaxMZ)
			{
				if (ContainsKey(KeyMaxMZ))
				{
					DoubleParameter maxMZ = GetParameter(KeyMaxMZ) as DoubleParameter;
					CreateMaxMZ(maxMZ);
				}
				else
				{
					CreateMaxMZ(null);
				}
			}
			else if (key == KeyIsAdvancedSelected)
			{
				if (ContainsKey(KeyIsAdvancedSelected))
				{
					BoolParameter isAdvSelected = GetParameter(KeyIsAdvancedSelected) as BoolParameter;
					CreateIsAdvancedSelected(isAdvSelected);
				}
				else
				{
					CreateIsAdvancedSelected(null);

				}
			}

			// After any repair above, the base performs the actual lookup, so the returned
			// parameter is the one now stored under the key.
			return base.VGetParameter(key);
		}

		#endregion



		#region IPSetLibrarySearch Members

		/// <summary>
		/// Returns the clone built by MakeClone; the as cast yields null only if MakeClone is
		/// overridden to return another type.
		/// </summary>
		public IPSetLibrarySearch Clone()
		{
			return MakeClone() as IPSetLibrarySearch;
		}

        /// <summary>
        /// Delegates entirely to the base comparison, so equality is decided by the base
        /// ParameterSet rules rather than by the library-search properties here.
        /// </summary>
        public bool Equals(IPSetLibrarySearch other)
        {
            return base.Equals(other);
        }

		#endregion
	}
}
