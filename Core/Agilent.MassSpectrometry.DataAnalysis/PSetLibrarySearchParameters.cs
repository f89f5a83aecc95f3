namespace Agilent.MassSpectrometry.DataAnalysis
{
	using System;
	using System.Text;
	using System.Globalization;
	using System.IO;
	using Agilent.MassSpectrometry.DataAnalysis.Properties;

	/// <summary>
	/// Parameters to be used to perform LibrarySearch.
	/// </summary>
	[Serializable]
	public class PSetLibrarySearchParameters : ParameterSet, IPSetLibrarySearchParameters
	{
		/// <summary>
		/// The set is serializable, so this field travels with stored instances.
		/// </summary>
		private readonly int m_version;

		/// <summary>
		/// Initializes a new instance of the <see cref="PSetLibrarySearchParameters"/> class.
		/// </summary>
		public PSetLibrarySearchParameters()
		{
			// All the key should be in the same order as the declaration order
			//RTMatch Penalty
			EnumParameter<RTMatchPenalty> rtMatchPenalty = new EnumParameter<RTMatchPenalty>();
			// Register the local instance first, then configure the instance read back from the
			// set under the key.
			this.SetParameter(PSetLibrarySearchParameters.KeyRTMatchPenalty, rtMatchPenalty);
			rtMatchPenalty = this.GetParameter(KeyRTMatchPenalty) as EnumParameter<RTMatchPenalty>;
			// Only Soft and Hard can be chosen, and Validate throws for any other value while RT
			// matching is on.
			rtMatchPenalty.ValueChoices = new RTMatchPenalty[] { RTMatchPenalty.Soft, RTMatchPenalty.Hard };
			rtMatchPenalty.Value = RTMatchPenalty.Soft;
			rtMatchPenalty.DefaultValue = RTMatchPenalty.Soft;
			rtMatchPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_RTMatchPenalty;

			//StandardDev
			DoubleParameter standardDev = new DoubleParameter(0.1, 0.1, DataValueType.None, DataUnit.None, DisplayPrecisionType.None, 2);

			this.SetParameter(PSetLibrarySearchParameters.KeyStandardDeviation, standardDev);
			standardDev = this.GetParameter(KeyStandardDeviation) as DoubleParameter;
			standardDev.ConversionSupport = ConversionSupport.None;
			// The lower bound 0 is inclusive and double.MaxValue is exclusive, so the standard
			// deviation may be 0 but not MaxValue.
			DoubleParameterLimit standardDevLimit = new DoubleParameterLimit(0.0, double.MaxValue, LimitType.Inclusive, LimitType.Exclusive);
			standardDev.SetLimits(standardDevLimit);
			standardDev.DisplayName = Properties.Resources.PSetLibrarySearch_StandardDeviation;

			//RTRangeNoPenalty
			DoubleParameter rtRangeNoPenalty = new DoubleParameter(0.0, 0.0, DataValueType.None, DataUnit.None, DisplayPrecisionType.None, 2);
			this.SetParameter(PSetLibrarySearchParameters.KeyRTRangeNoPenalty, rtRangeNoPenalty);
			rtRangeNoPenalty = this.GetParameter(KeyRTRangeNoPenalty) as DoubleParameter;
			rtRangeNoPenalty.ConversionSupport = ConversionSupport.None;
			DoubleParameterLimit rtNoPenLimit = new DoubleParameterLimit(0.0, double.MaxValue, LimitType.Inclusive, LimitType.Exclusive);
			rtRangeNoPenalty.SetLimits(rtNoPenLimit);
			rtRangeNoPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_RTRangeNoPenalty;

			//RTRange
			DoubleParameter rtRange = new DoubleParameter(0.1, 0.1, DataValueType.None, DataUnit.None, DisplayPrecisionType.None, 2);
			this.SetParameter(PSetLibrarySearchParameters.KeyRTRange, rtRange);
			rtRange = this.GetParameter(KeyRTRange) as DoubleParameter;
			rtRange.ConversionSupport = ConversionSupport.None;
			DoubleParameterLimit rtRangeLimit = new DoubleParameterLimit(0.0, double.MaxValue, LimitType.Inclusive, LimitType.Exclusive);
			rtRange.SetLimits(rtRangeLimit);
			rtRange.DisplayName = Properties.Resources.PSetLibrarySearch_RTRange;

			//UseRTMatch
			this.CreateRTMatch(null);

			//RT CalibrationFile
			StringParameter rtCalFile = new StringParameter();
			this.SetParameter(PSetLibrarySearchParameters.KeyRTCalibrationFile, rtCalFile);
			rtCalFile = this.GetParameter(KeyRTCalibrationFile) as StringParameter;
			// An empty path is accepted by Validate and is never checked for extension or
			// existence.
			rtCalFile.DefaultValue = string.Empty;
			rtCalFile.Value = string.Empty;
			rtCalFile.DisplayName = Properties.Resources.PSetLibrarySearch_RTCalibrationFile;

			//RTPenaltyType
			this.CreateRTPenaltyType(null);

			//MaxRTPenalty
			DoubleParameter maxRTPenalty = new DoubleParameter(20, 20, DataValueType.None, DataUnit.None, DisplayPrecisionType.None, 2);
			this.SetParameter(PSetLibrarySearchParameters.KeyMaxRTPenalty, maxRTPenalty);
			maxRTPenalty = this.GetParameter(KeyMaxRTPenalty) as DoubleParameter;
			maxRTPenalty.ConversionSupport = ConversionSupport.None;
			DoubleParameterLimit maxRTPenaltyLimit = new DoubleParameterLimit(0.0, double.MaxValue, LimitType.Inclusive, LimitType.Exclusive);
			maxRTPenalty.SetLimits(maxRTPenaltyLimit);
			maxRTPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_MaxRTPenalty;
		
			//SingleMzExpansionMode
			this.CreateSingleMzExpansionModeParam(null);
			
			//SingleMzWidth
			DoubleParameter singleMzWidth = new DoubleParameter(0.5, 0.5, DataValueType.Real, DataUnit.MzAbsolute, DisplayPrecisionType.None, 1);
			singleMzWidth.ConversionSupport = ConversionSupport.MassWindowConversion;
			this.SetParameter(PSetLibrarySearchParameters.KeySingleMzWidth, singleMzWidth);
			singleMzWidth = this.GetParameter(KeySingleMzWidth) as DoubleParameter;
			singleMzWidth.DisplayName = Properties.Resources.PSetLibrarySearch_SingleMzWidth;
			DoubleParameterLimit singleWidthLimit = new DoubleParameterLimit(0, 0, LimitType.Inclusive, LimitType.Exclusive);
			singleMzWidth.SetLimits(singleWidthLimit);

			//SinglePpmWidth
			DoubleParameter singlePpmWidth = new DoubleParameter(100, 100, DataValueType.None, DataUnit.None, DisplayPrecisionType.None, 1);
			singlePpmWidth.ConversionSupport = ConversionSupport.None;
			this.SetParameter(PSetLibrarySearchParameters.KeySinglePpmWidth, singlePpmWidth);
			singlePpmWidth = this.GetParameter(KeySinglePpmWidth) as DoubleParameter;
			singlePpmWidth.DisplayName = Properties.Resources.PSetLibrarySearch_SinglePpmWidth;
			// The ppm width must lie between 10 and 1000 inclusive. For example, 5 or 1500 would
			// fail the limit.
			DoubleParameterLimit singlePpmWidthLimit = new DoubleParameterLimit(10, 1000, LimitType.Inclusive, LimitType.Inclusive);
			singlePpmWidth.SetLimits(singlePpmWidthLimit);
			
			//AsymmetricMzWidthLow
			DoubleParameter asymmetricMzWidthLow = new DoubleParameter(0.3, 0.3, DataValueType.Real, DataUnit.MzAbsolute, DisplayPrecisionType.None, 1);
			asymmetricMzWidthLow.ConversionSupport = ConversionSupport.MassWindowConversion;
			this.SetParameter(PSetLibrarySearchParameters.KeyAsymmetricMzWidthLow, asymmetricMzWidthLow);
			asymmetricMzWidthLow = this.GetParameter(KeyAsymmetricMzWidthLow) as DoubleParameter;
			asymmetricMzWidthLow.DisplayName = Properties.Resources.PSetLibrarySearch_AsymWidthLow;
			// The lower and upper asymmetric widths each lie in [0, 10] inclusive. Their defaults
			// are 0.3 below and 0.7 above.
			DoubleParameterLimit lowerLimit = new DoubleParameterLimit(0, 10, LimitType.Inclusive, LimitType.Inclusive);
			asymmetricMzWidthLow.SetLimits(lowerLimit);

			//AsymmetricMzWidthHigh
			DoubleParameter asymmetricMzWidthHigh = new DoubleParameter(0.7, 0.7, DataValueType.Real, DataUnit.MzAbsolute, DisplayPrecisionType.None, 1);
			asymmetricMzWidthHigh.ConversionSupport = ConversionSupport.MassWindowConversion;
			this.SetParameter(PSetLibrarySearchParameters.KeyAsymmetricMzWidthHigh, asymmetricMzWidthHigh);
			asymmetricMzWidthHigh = this.GetParameter(KeyAsymmetricMzWidthHigh) as DoubleParameter;
			asymmetricMzWidthHigh.DisplayName = Properties.Resources.PSetLibrarySearch_AsymWidthHigh;
			DoubleParameterLimit upperLimit = new DoubleParameterLimit(0, 10, LimitType.Inclusive, LimitType.Inclusive);
			asymmetricMzWidthHigh.SetLimits(upperLimit);

			//Nist compatibility mode
			this.CreateNISTCompatibilityParameter(null);

			//Adding the bool parameter enablePrefiltering in the parameterset
			this.CreateEnablePrefileteringParameter(null);

			// SearchMethod parameter
			this.CreateSearchMethodParam();

			// Parameters for Reverse search method
			this.CreateMinForwardMatchScoreParameter();
			this.CreateMinReverseMatchScoreParameter();

			//Exclude Precursor Parameter
			this.CreateExcludePrecursorParam();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PSetLibrarySearchParameters"/> class from a source instance.
		/// </summary>
		/// <param name="source">
		/// source
		/// </param>
		public PSetLibrarySearchParameters(PSetLibrarySearchParameters source)
			: base(source)
		{
			// The base copies the entries, and then the reporting flags are recomputed from the
			// copied values.
			UpdateReportableFlags();
		}

		/// <summary>
		/// Gets or sets RTMatchPenalty.
		/// </summary>
		public RTMatchPenalty RTMatchPenalty
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTMatchPenalty] as IEnumParameter<RTMatchPenalty>;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTMatchPenalty] as IEnumParameter<RTMatchPenalty>;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the Standard Deviation for Soft Match.
		/// </summary>
		public double StandardDeviation
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyStandardDeviation] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyStandardDeviation] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the Free RT Range without any Penalty.
		/// </summary>
		public double RTRangeNoPenalty
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTRangeNoPenalty] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTRangeNoPenalty] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the RT Range for Hard Match.
		/// </summary>
		public double RTRange
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTRange] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTRange] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use RTMatch.
		/// </summary>
		public bool UseRTMatch
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyUseRTMatch] as IBoolParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyUseRTMatch] as IBoolParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the RT CalibrationFile.
		/// </summary>
		public string RTCalibrationFile
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTCalibrationFile] as IStringParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTCalibrationFile] as IStringParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the RT Penalty type to use.
		/// </summary>
		public RTPenalty RTPenalty
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTPenalty] as IEnumParameter<RTPenalty>;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyRTPenalty] as IEnumParameter<RTPenalty>;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the Max Penalty to use.
		/// </summary>
		public double MaxRTPenalty
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyMaxRTPenalty] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyMaxRTPenalty] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the single m/z width.
		/// </summary>
		public double SingleMzWidth
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeySingleMzWidth] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeySingleMzWidth] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the single ppm width.
		/// </summary>
		public double SinglePpmWidth
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeySinglePpmWidth] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeySinglePpmWidth] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the lower limit of asymmetric m/z width
		/// </summary>
		public double AsymmetricMzWidthLow
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyAsymmetricMzWidthLow] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyAsymmetricMzWidthLow] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the upper limit of asymmetric m/z width
		/// </summary>
		public double AsymmetricMzWidthHigh
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyAsymmetricMzWidthHigh] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyAsymmetricMzWidthHigh] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the single mass expansion mode, for example absolute mass (m/z), ppm, or asymmetric m/z range
		/// </summary>
		public SingleMzExpansionMode SingleMzExpansionMode
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeySingleMzExpansionMode] as IEnumParameter<SingleMzExpansionMode>;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeySingleMzExpansionMode] as IEnumParameter<SingleMzExpansionMode>;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether X value prefiltering is enabled during spectral search
		/// </summary>
		public bool EnablePrefiltering
		{
			get
			{
				var parameter = (BoolParameter)this[PSetLibrarySearchParameters.KeyEnablePrefiltering];
				return parameter.Value;
			}

			set
			{
				var parameter = (BoolParameter)this[PSetLibrarySearchParameters.KeyEnablePrefiltering];
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether NIST compatible mode should be used during spectral search.
		/// </summary>
		public bool NISTCompatibility
		{
			get
			{
				var parameter = (BoolParameter)this[PSetLibrarySearchParameters.KeyNISTCompatibility];
				return parameter.Value;
			}

			set
			{
				var parameter = (BoolParameter)this[PSetLibrarySearchParameters.KeyNISTCompatibility];
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the search method.
		/// </summary>
		public SearchMethod SearchMethod
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeySearchMethod] as IEnumParameter<SearchMethod>;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeySearchMethod] as IEnumParameter<SearchMethod>;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum forward match score.
		/// </summary>
		public double MinForwardMatchScore
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyMinForwardMatchScore] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyMinForwardMatchScore] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum reverse match score.
		/// </summary>
		public double MinReverseMatchScore
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyMinReverseMatchScore] as IDoubleParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyMinReverseMatchScore] as IDoubleParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to exclude precursor from ion in the reverse score calculation or not.
		/// </summary>
		public bool ExcludePrecursorInReverseScore
		{
			get
			{
				var parameter = this[PSetLibrarySearchParameters.KeyExcludePrecursorInReverseScore] as IBoolParameter;
				return parameter.Value;
			}

			set
			{
				var parameter = this[PSetLibrarySearchParameters.KeyExcludePrecursorInReverseScore] as IBoolParameter;
				parameter.Value = value;
			}
		}

		/// <summary>
		/// This function takes care of the conditional creation of the RTMatch 
		/// </summary>
		/// <param name="useRTMatch">
		/// useRTMatch
		/// </param>
		private void CreateRTMatch(BoolParameter useRTMatch)
		{
			// Null means the entry does not exist yet: create it, register it, then configure the
			// instance read back from the set. A non-null argument is an entry loaded from a saved
			// set, and only its default is reset so its stored value survives.
			if (null == useRTMatch)
			{
				useRTMatch = new BoolParameter();
				this.SetParameter(PSetLibrarySearchParameters.KeyUseRTMatch, useRTMatch);
				// Configure the instance held by the set rather than the local one, so the
				// settings land on whatever the set stores under the key.
				useRTMatch = this.GetParameter(KeyUseRTMatch) as BoolParameter;
				useRTMatch.Value = false;
				useRTMatch.DisplayName = Properties.Resources.PSetLibrarySearch_UseRTMatch;
			}

			useRTMatch.DefaultValue = false;
		}

		/// <summary>
		/// This function takes care of the conditional creation of the EnablePrefilter 
		/// </summary>
		/// <param name="enablePrefiltering">
		/// enablePrefiltering
		/// </param>
		private void CreateEnablePrefileteringParameter(BoolParameter enablePrefiltering)
		{
			// Unlike the other create methods, the display name is refreshed for loaded entries
			// too, so a saved set picks up the current resource text.
			if (null == enablePrefiltering)
			{
				enablePrefiltering = new BoolParameter();
				this.SetParameter(PSetLibrarySearchParameters.KeyEnablePrefiltering, enablePrefiltering);
				enablePrefiltering = this.GetParameter(KeyEnablePrefiltering) as BoolParameter;
				enablePrefiltering.Value = false;
			}

			enablePrefiltering.DefaultValue = false;
			enablePrefiltering.DisplayName = Properties.Resources.PSetLibrarySearch_EnablePrefiltering;
		}

		/// <summary>
		/// This function takes care of the conditional creation of the Nist Compatibility Parameter
		/// </summary>
		/// <param name="nistCompatibility">
		/// nistCompatibility
		/// </param>
		private void CreateNISTCompatibilityParameter(BoolParameter nistCompatibility)
		{
			// Both the value and the default start as true. A non-null entry is left exactly as
			// loaded.
			if (null == nistCompatibility)
			{
				nistCompatibility = new BoolParameter();
				this.SetParameter(PSetLibrarySearchParameters.KeyNISTCompatibility, nistCompatibility);
				nistCompatibility = this.GetParameter(KeyNISTCompatibility) as BoolParameter;
				nistCompatibility.Value = true;
				nistCompatibility.DefaultValue = true;
				nistCompatibility.DisplayName = Properties.Resources.PSetLibrarySearch_NISTCompatibility;
			}
		}

		/// <summary>
		/// This function takes care of the conditional creation of the RTPenaltyType
		/// </summary>
		/// <param name="rtPenalty">
		/// rtPenalty
		/// </param>
		private void CreateRTPenaltyType(EnumParameter<RTPenalty> rtPenalty)
		{
			// Only Incremental and Heteroscedastic are offered, and a new entry starts on
			// Heteroscedastic. A loaded entry keeps its value and choices and only gets its
			// default reset.
			if (null == rtPenalty)
			{
				rtPenalty = new EnumParameter<RTPenalty>();
				this.SetParameter(PSetLibrarySearchParameters.KeyRTPenalty, rtPenalty);
				rtPenalty = this.GetParameter(KeyRTPenalty) as EnumParameter<RTPenalty>;
				rtPenalty.ValueChoices = new RTPenalty[] 
				                         	{ 
				                         		RTPenalty.Incremental,
					                        	RTPenalty.Heteroscedastic
				                         	};
				rtPenalty.Value = RTPenalty.Heteroscedastic;
				rtPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_RTPenaltyType;
			}

			rtPenalty.DefaultValue = RTPenalty.Heteroscedastic;
		}

		/// <summary>
		/// This functions take of the conditional creation of the Single MassExpansion mode
		/// </summary>
		/// <param name="singleMzExpansionMode">
		/// singleMzExpansionMode
		/// </param>
		private void CreateSingleMzExpansionModeParam(EnumParameter<SingleMzExpansionMode> singleMzExpansionMode)
		{
			// A new entry offers Absolute, Ppm and AsymmetricMzRange and starts on
			// AsymmetricMzRange. A loaded entry keeps its value and only gets the default reset.
			if (null == singleMzExpansionMode)
			{
				singleMzExpansionMode = new EnumParameter<SingleMzExpansionMode>();
				this.SetParameter(PSetLibrarySearchParameters.KeySingleMzExpansionMode, singleMzExpansionMode);
				singleMzExpansionMode = this.GetParameter(KeySingleMzExpansionMode) as EnumParameter<SingleMzExpansionMode>;
				singleMzExpansionMode.ValueChoices = new SingleMzExpansionMode[]
				                                     	{
				                                     		SingleMzExpansionMode.Absolute, 
				                                     		SingleMzExpansionMode.Ppm, 
				                                     		SingleMzExpansionMode.AsymmetricMzRange
				                                     	};
				singleMzExpansionMode.Value = SingleMzExpansionMode.AsymmetricMzRange;
				singleMzExpansionMode.DisplayName = Properties.Resources.PSetLibrarySearch_SingleMzExp;
			}

			singleMzExpansionMode.DefaultValue = SingleMzExpansionMode.AsymmetricMzRange;
		
		}

		/// <summary>
		/// This function creates search method parameter.
		/// </summary>
		private void CreateSearchMethodParam()
		{
			// Forward, ForwardAndReverse and Reverse are offered, and both the value and the
			// default are ForwardAndReverse.
			EnumParameter<SearchMethod> searchMethodParam = new EnumParameter<SearchMethod>();
			this.SetParameter(PSetLibrarySearchParameters.KeySearchMethod, searchMethodParam);
			searchMethodParam = this.GetParameter(KeySearchMethod) as EnumParameter<SearchMethod>;
			searchMethodParam.ValueChoices = new SearchMethod[] { SearchMethod.Forward, SearchMethod.ForwardAndReverse, SearchMethod.Reverse };
			searchMethodParam.Value = SearchMethod.ForwardAndReverse;
			searchMethodParam.DefaultValue = SearchMethod.ForwardAndReverse;
			searchMethodParam.DisplayName = Properties.Resources.PSetLibrarySearchLC_SearchMethod;
		}

		/// <summary>
		/// This function creates minimum Forward Match Score parameter.
		/// </summary>
		private void CreateMinForwardMatchScoreParameter()
		{
			// This is a percentage limited to 0 to 100 inclusive, with a default of 25.
			DoubleParameter minForwardMatchScore = new DoubleParameter(25, 25, DataValueType.Percentage, DataUnit.None, DisplayPrecisionType.None, 2);
			this.SetParameter(PSetLibrarySearchParameters.KeyMinForwardMatchScore, minForwardMatchScore);
			minForwardMatchScore = this.GetParameter(KeyMinForwardMatchScore) as DoubleParameter;
			minForwardMatchScore.ConversionSupport = ConversionSupport.None;
			DoubleParameterLimit minForwardMatchScoreLimit = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.Inclusive);
			minForwardMatchScore.SetLimits(minForwardMatchScoreLimit);
			minForwardMatchScore.DisplayName = Properties.Resources.PSetLibrarySearchLC_MinForwardMatchScore;
			// The value and default are set again after the limits are attached, so the stored
			// value is known to sit inside [0, 100].
			minForwardMatchScore.Value = 25;
			minForwardMatchScore.DefaultValue = 25;
		}

		/// <summary>
		/// This function creates minimum Reverse Match Score parameter.
		/// </summary>
		private void CreateMinReverseMatchScoreParameter()
		{
			// This is a percentage limited to 0 to 100 inclusive, with a default of 80.
			DoubleParameter minReverseMatchScore = new DoubleParameter(80, 80, DataValueType.Percentage, DataUnit.None, DisplayPrecisionType.None, 2);
			this.SetParameter(PSetLibrarySearchParameters.KeyMinReverseMatchScore, minReverseMatchScore);
			minReverseMatchScore = this.GetParameter(KeyMinReverseMatchScore) as DoubleParameter;
			minReverseMatchScore.ConversionSupport = ConversionSupport.None;
			DoubleParameterLimit minReverseMatchScoreLimit = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.Inclusive);
			minReverseMatchScore.SetLimits(minReverseMatchScoreLimit);
			minReverseMatchScore.DisplayName = Properties.Resources.PSetLibrarySearchLC_MinReverseMatchScore;
			minReverseMatchScore.Value = 80;
			minReverseMatchScore.DefaultValue = 80;
		}

		/// <summary>
		/// This function takes care of the creation of the ExcludePrecursor parameter
		/// </summary>
		private void CreateExcludePrecursorParam()
		{
			// Precursor exclusion is on by default. This entry gets no display name.
			BoolParameter excludePrecursor = new BoolParameter();
			this.SetParameter(PSetLibrarySearchParameters.KeyExcludePrecursorInReverseScore, excludePrecursor);
			excludePrecursor = this.GetParameter(KeyExcludePrecursorInReverseScore) as BoolParameter;
			excludePrecursor.DefaultValue = true;
			excludePrecursor.Value = true;
		}

		#region Cloning

		/// <summary>
		/// Make clone of this instance.
		/// </summary>
		/// <returns>
		/// Returns a parameter.
		/// </returns>
		protected override IParameter MakeClone()
		{
			return new PSetLibrarySearchParameters(this);
		}

		#endregion

		/// <summary>
		/// Validate parameter values.
		/// </summary>
		/// <returns>
		/// true if valid, false otherwise.
		/// </returns>
		public override bool Validate()
		{
			bool isValid;

			// The lock keeps the validity flags and reporting flags from being written by two
			// validations at once.
			lock (this)
			{
				// The RT checks below run only when the base validation passes. The overall
				// IsValid is still written afterwards either way.
				isValid = base.Validate();

				if (isValid)
				{
					////If UseRTMatch is checked
					if (this.UseRTMatch)
					{
						////get the specified file path
						StringParameter parameter = this[KeyRTCalibrationFile] as StringParameter;
						// Surrounding whitespace is ignored, so a path of only spaces counts as
						// empty and passes.
						if (parameter.Value.Trim() != string.Empty)
						{
							////if file type is not csv
							if (Path.GetExtension(parameter.Value).ToLower() != ".csv")
							{
								isValid = false;
								parameter.IsValid = false;
								parameter.ValidationMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.InvalidCalFile, parameter.Value);
							}
							else if (!File.Exists(parameter.Value))////if the file doesnt exist at the specified path
							{
								isValid = false;
								parameter.IsValid = false;
								parameter.ValidationMessage = string.Format(CultureInfo.CurrentUICulture, Properties.Resources.LibDoesntExist, parameter.Value);
							}
						}
					}

					if (this.UseRTMatch)
					{
						if (this.RTMatchPenalty == RTMatchPenalty.Hard)
						{
							// An equal value is allowed. For example, a no-penalty range of 0.2
							// with an RT range of 0.1 fails, while 0.1 and 0.1 passes.
							if (this.RTRangeNoPenalty > this.RTRange)
							{
								StringBuilder msg = new StringBuilder();
								msg.Append(Properties.Resources.PSetLibrarySearch_InvalidRTRangeNoPenalty);
								this[KeyRTRangeNoPenalty].IsValid = false;
								this[KeyRTRangeNoPenalty].ValidationMessage = msg.ToString();
								isValid = false;
							}

							// In Hard mode the ranges are reported and the standard deviation is
							// not. Soft mode reverses this.
							this[KeyRTRange].IsReportable = true;
							this[KeyRTRangeNoPenalty].IsReportable = true;
							this[KeyStandardDeviation].IsReportable = false;
						}
						else if (this.RTMatchPenalty == RTMatchPenalty.Soft)
						{
							this[KeyRTRange].IsReportable = false;
							this[KeyRTRangeNoPenalty].IsReportable = false;
							this[KeyStandardDeviation].IsReportable = true;
						}
						else
						{
							// This guards against any RT match penalty other than Soft or Hard
							// reaching this point.
							throw new NotSupportedException(this.RTMatchPenalty.ToString());
						}
					}
					else
					{
						// With RT matching off, none of the RT range, standard deviation or match
						// penalty entries are reported.
						this[KeyRTRange].IsReportable = false;
						this[KeyRTRangeNoPenalty].IsReportable = false;
						this[KeyStandardDeviation].IsReportable = false;
						this[KeyRTMatchPenalty].IsReportable = false;
					}
				}

				// The set's own flag always mirrors the result of this call.
				this.IsValid = isValid;
			}

			return isValid;
		}

		/// <summary>
		/// This function takes care of the GUI related Reportable flags depending
		/// on the selected search type
		/// </summary>
		private void UpdateReportableFlags()
		{
			// Any RT match penalty other than Soft falls into the Hard layout here.
			if (this.RTMatchPenalty == RTMatchPenalty.Soft)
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

			this[KeyRTMatchPenalty].IsReportable = true;
			this[KeyStandardDeviation].IsReportable = true;
			this[KeyRTRangeNoPenalty].IsReportable = true;
			this[KeyUseRTMatch].IsReportable = true;
			this[KeyRTCalibrationFile].IsReportable = true;

			if (this.RTPenalty == RTPenalty.Incremental)
			{
				this[KeyMaxRTPenalty].IsReportable = false;
			}
			else
			{
				this[KeyMaxRTPenalty].IsReportable = true;
			}

			////On for heteroscedastic
			if (this.RTPenalty == RTPenalty.Incremental)
			{
				this[KeyMaxRTPenalty].IsReportable = false;
			}
			else
			{
				this[KeyMaxRTPenalty].IsReportable = true;
			}


			this[KeyRTPenalty].IsReportable = true;

			// All width flags are cleared first so that only the ones for the current mode are
			// turned back on. A mode not listed in the switch leaves every width hidden.
			this[KeyAsymmetricMzWidthHigh].IsReportable = false;
			this[KeyAsymmetricMzWidthLow].IsReportable = false;
			this[KeySingleMzWidth].IsReportable = false;
			this[KeySinglePpmWidth].IsReportable = false;

			switch (this.SingleMzExpansionMode)
			{
				case SingleMzExpansionMode.Absolute:
					this[KeySingleMzWidth].IsReportable = true;
					break;
				case SingleMzExpansionMode.Ppm:
					this[KeySinglePpmWidth].IsReportable = true;
					break;
				case SingleMzExpansionMode.AsymmetricMzRange:
					this[KeyAsymmetricMzWidthHigh].IsReportable = true;
					this[KeyAsymmetricMzWidthLow].IsReportable = true;
					break;
			 }
		}

		/// <summary>
		/// Get parameter for specified key.
		/// </summary>
		/// <param name="key">
		/// Key.
		/// </param>
		/// <returns>
		/// Returns a parameter.
		/// </returns>
		protected override IParameter VGetParameter(string key)
		{
			// This lookup runs before the base lookup, so a set loaded without one of the keys
			// below gets that entry created with its defaults before the read. A set that already
			// has the entry keeps its stored value and only has its default value reapplied.
			if (KeyRTPenalty == key || KeyMaxRTPenalty == key)
			{
				// Looking up either penalty key makes sure the RT penalty type entry exists and
				// carries its default, and creates a missing max penalty entry with its defaults.
				if (this.ContainsKey(PSetLibrarySearchParameters.KeyRTPenalty))
				{
					EnumParameter<RTPenalty> rtPenalty = this.GetParameter(KeyRTPenalty) as EnumParameter<RTPenalty>;
					this.CreateRTPenaltyType(rtPenalty);
				}
				else
				{
					this.CreateRTPenaltyType(null);
				}
				if (!this.ContainsKey(PSetLibrarySearchParameters.KeyMaxRTPenalty))
				{
					DoubleParameter maxRTPenalty = new DoubleParameter(20, 20, DataValueType.None, DataUnit.None, DisplayPrecisionType.None, 2);
					this.SetParameter(PSetLibrarySearchParameters.KeyMaxRTPenalty, maxRTPenalty);
					maxRTPenalty = this.GetParameter(KeyMaxRTPenalty) as DoubleParameter;
					maxRTPenalty.ConversionSupport = ConversionSupport.None;
					maxRTPenalty.SetLimits(new DoubleParameterLimit(0.0, double.MaxValue, LimitType.Inclusive, LimitType.Exclusive));
					maxRTPenalty.DisplayName = Properties.Resources.PSetLibrarySearch_MaxRTPenalty;
				}
			}
			else if (KeySingleMzExpansionMode == key)
			{
				// When the entry exists, only its default is reapplied. Its choices, value and
				// display name stay as loaded.
				if (this.ContainsKey(PSetLibrarySearchParameters.KeySingleMzExpansionMode))
				{
					EnumParameter<SingleMzExpansionMode> massExpansionMode = this.GetParameter(KeySingleMzExpansionMode) as EnumParameter<SingleMzExpansionMode>;
					this.CreateSingleMzExpansionModeParam(massExpansionMode);
				}
				else
				{
					this.CreateSingleMzExpansionModeParam(null);
				}
			}
			else if (KeyUseRTMatch == key)
			{
				// When the entry exists, only the default (false) is reapplied, and the loaded
				// value is kept.
				if (this.ContainsKey(PSetLibrarySearchParameters.KeyUseRTMatch))
				{
					BoolParameter useRTMatch = this.GetParameter(KeyUseRTMatch) as BoolParameter;
					this.CreateRTMatch(useRTMatch);
				}
				else
				{
					this.CreateRTMatch(null);
				}
			}
			else if (KeyEnablePrefiltering == key)
			{
				// When the entry exists, its default and display name are refreshed and its loaded
				// value is kept.
				if (this.ContainsKey(PSetLibrarySearchParameters.KeyEnablePrefiltering))
				{
					BoolParameter enablePrefiltering = this.GetParameter(KeyEnablePrefiltering) as BoolParameter;
					this.CreateEnablePrefileteringParameter(enablePrefiltering);
				}
				else
				{
					this.CreateEnablePrefileteringParameter(null);
				}
			}
			else if (KeyNISTCompatibility == key)
			{
				// An existing entry is passed through and left unchanged, because this create
				// method only acts when it is given null.
				if (this.ContainsKey(PSetLibrarySearchParameters.KeyNISTCompatibility))
				{
					BoolParameter nistCompatibility = this.GetParameter(KeyNISTCompatibility) as BoolParameter;
					this.CreateNISTCompatibilityParameter(nistCompatibility);
				}
				else
				{
					this.CreateNISTCompatibilityParameter(null);
				}
			}
			else if (KeySearchMethod == key)
			{
				// These four entries are created only when absent, and an existing entry is never
				// touched.
				if (!this.ContainsKey(key))
				{
					this.CreateSearchMethodParam();
				}
			}
			else if (KeyMinForwardMatchScore == key)
			{
				if (!this.ContainsKey(key))
				{
					this.CreateMinForwardMatchScoreParameter();
				}
			}
			else if (KeyMinReverseMatchScore == key)
			{
				if (!this.ContainsKey(key))
				{
					this.CreateMinReverseMatchScoreParameter();
				}
			}
			else if (KeyExcludePrecursorInReverseScore == key)
			{
				if (!this.ContainsKey(key))
				{
					this.CreateExcludePrecursorParam();
				}
			}
			
			// By the time the base lookup runs, the requested key is present if it is one of the
			// keys handled above.
			return base.VGetParameter(key);
		}

		/// <summary>
		/// Clone this instance
		/// </summary>
		/// <returns>
		/// Cloned instance.
		/// </returns>
		public IPSetLibrarySearchParameters Clone()
		{
			// The clone is built through the copy constructor, so its reporting flags are
			// recomputed.
			return this.MakeClone() as IPSetLibrarySearchParameters;
		}

		/// <summary>
		/// Whether this equals other instance.
		/// </summary>
		/// <param name="other">
		/// other instance.
		/// </param>
		/// <returns>
		/// true if equal, false otherwise.
		/// </returns>
		public bool Equals(IPSetLibrarySearchParameters other)
		{
			// Equality is left entirely to the base set comparison.
			return base.Equals(other);
		}

		#region Constants
		
		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyRTMatchPenalty = "RTMatchPenalty";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyStandardDeviation = "StandardDeviation";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyRTRangeNoPenalty = "RTRangeNoPenalty";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyRTRange = "RTRange";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyUseRTMatch = "UseRTMatch";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyRTCalibrationFile = "RTCalibrationFile";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyRTPenalty = "RTPenalty";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyMaxRTPenalty = "MaxRTPenalty";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeySingleMzWidth = "SingleMzWidth";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeySinglePpmWidth = "SinglePpmWidth";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyAsymmetricMzWidthLow = "AsymmetricMzWidthLow";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyAsymmetricMzWidthHigh = "AsymmetricMzWidthHigh";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeySingleMzExpansionMode = "SingleMzExpansionMode";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyEnablePrefiltering = "EnablePrefiltering";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyNISTCompatibility = "NISTCompatibility";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeySearchMethod = "SearchMethod";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyMinForwardMatchScore = "MinForwardMatchScore";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyMinReverseMatchScore = "MinReverseMatchScore";

		/// <summary>
		/// Key for querying.
		/// </summary>
		public static readonly string KeyExcludePrecursorInReverseScore = "ExcludePrecursorInReverseScore";
		#endregion
	}
}
