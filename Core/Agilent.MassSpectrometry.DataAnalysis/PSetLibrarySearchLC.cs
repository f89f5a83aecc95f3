/*
 * Holds the settings for an LC spectral library search as named, typed parameters in the base
 * ParameterSet, each stored under one of the Key strings. The constructor builds every current
 * parameter with its default, limits and display name, and the properties then read and write
 * values through the base indexer by key. VGetParameter creates or refreshes some parameters when
 * they are looked up, so a set without those keys still yields parameters with defaults.
 * VReadObsoleteParameter maps entries under keys that have no parameter of their own onto current
 * parameters or private fields. Validate adds one rule to the base checks: a search method must be
 * chosen.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
  using System;
  using System.Xml;

  /// <summary>
  /// PSetLibrarySearchLC
  /// </summary>
  [Serializable()]
  public class PSetLibrarySearchLC :
    ParameterSet,
    IPSetLibrarySearchLC
  {
    #region Public Static Fields

    public const string KeyExcludePrecursorReverseScorePercentage = "ExcludePrecursorReverseScorePercentage";

    /// <summary>
    /// Each key names one parameter in the base set; the constructor and the Create helpers store
    /// under it, and the properties look it up by the same string.
    /// </summary>
    public static readonly string KeySpectralLibraryPath = "SpectralLibraryPath";
    public static readonly string KeyUseMaxHitCount = "UseMaxHitCount";
    public static readonly string KeyMaxHitCount = "MaxHitCount";
    public static readonly string KeySearchCriteria = "SearchCriteria";
    public static readonly string KeyCeTolerance = "CeTolerance";
    public static readonly string KeyPrecursorIonPpm = "PrecursorIonPpm";
    public static readonly string KeyPrecursorIonMz = "PrecursorIonMz";
    public static readonly string KeyProductIonPpm = "ProductIonPpm";
    public static readonly string KeyProductIonMz = "ProductIonMz";
    public static readonly string KeySearchMethod = "SearchMethod";
    /// <summary>
    /// No parameter is ever created under this key; VReadObsoleteParameter copies an entry under it
    /// onto both the forward and the reverse minimum scores.
    /// </summary>
    public static readonly string KeyMinMatchScore = "MinMatchScore";
    public static readonly string KeyMinForwardMatchScore = "MinForwardMatchScore";
    public static readonly string KeyMinReverseMatchScore = "MinReverseMatchScore";
    public static readonly string KeyExcludePrecursorInReverseScore = "ExcludePrecursorInReverseScore";
    /// <summary>
    /// These ten keys also have no parameter in the set; entries under them are read into the
    /// private fields below.
    /// </summary>
    public static readonly string KeySingleMzExpansionMode = "SingleMzExpansionMode";
    public static readonly string KeyAsymmetricMzWidthLow = "AsymmetricMzWidthLow";
    public static readonly string KeyAsymmetricMzWidthHigh = "AsymmetricMzWidthHigh";
    public static readonly string KeySingleMzWidth = "SingleMzWidth";
    public static readonly string KeySinglePpmWidth = "SinglePpmWidth";
    public static readonly string KeyPiSingleMzExpansionMode = "PiSingleMzExpansionMode";
    public static readonly string KeyPiAsymmetricMzWidthLow = "PiAsymmetricMzWidthLow";
    public static readonly string KeyPiAsymmetricMzWidthHigh = "PiAsymmetricMzWidthHigh";
    public static readonly string KeyPiSingleMzWidth = "PiSingleMzWidth";
    public static readonly string KeyPiSinglePpmWidth = "PiSinglePpmWidth";

    #endregion

    #region Private Fields

    readonly int m_version;
    /// <summary>
    /// Set only in VReadObsoleteParameter, each from the value of one entry under the key of the
    /// same name.
    /// </summary>
    SingleMzExpansionMode singleMzExpansionModeValue;
    SingleMzExpansionMode piSingleMzExpansionModeValue;
    double asymmetricMzWidthHighValue;
    double asymmetricMzWidthLowValue;
    double singleMzWidthValue;
    double singlePpmWidthValue;
    double piAsymmetricMzWidthHighValue;
    double piAsymmetricMzWidthLowValue;
    double piSingleMzWidthValue;
    double piSinglePpmWidthValue;
    #endregion

    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="PSetLibrarySearchLC"/> class with default values assigned.</summary>
    public PSetLibrarySearchLC()
    {
      // Each parameter follows the same pattern: add a new instance under its key, fetch back what
      // the set holds for that key, then configure the fetched object, so defaults, limits and
      // display names land on the stored parameter.
      StringParameter param = new StringParameter();
      SetParameter(KeySpectralLibraryPath, param);
      param = this.GetParameter(KeySpectralLibraryPath) as StringParameter;
      param.DefaultValue = string.Empty;
      param.Value = string.Empty;
      param.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearch_SpectralLibraryPath;
      BoolParameter bp = new BoolParameter();
      SetParameter(KeyUseMaxHitCount, bp);
      bp = this.GetParameter(KeyUseMaxHitCount) as BoolParameter;
      bp.DefaultValue = false;
      bp.Value = false;
      bp.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_UseMaxHitCount;
      // MaxHitCount is built by the helper that VGetParameter also uses; passing null makes it
      // create a fresh parameter with value 10.
      this.CreateMaxHitParameter(null);
      EnumParameter<SearchCriteria> enumParameter;
      enumParameter = new EnumParameter<SearchCriteria>();
      this.SetParameter(PSetLibrarySearchLC.KeySearchCriteria, enumParameter);
      enumParameter = this.GetParameter(PSetLibrarySearchLC.KeySearchCriteria) as EnumParameter<SearchCriteria>;
      // Five choices are listed, and both value and default are set to All.
      enumParameter.ValueChoices = new SearchCriteria[] { SearchCriteria.PlusOne, SearchCriteria.PlusTwo, SearchCriteria.Minus, SearchCriteria.NegativeOne, SearchCriteria.NegativeTwo };
      enumParameter.Value = SearchCriteria.All;
      enumParameter.DefaultValue = SearchCriteria.All;
      enumParameter.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_SearchCriteria;
      EnumParameter<SearchMethod> searchMethodsEnum = new EnumParameter<SearchMethod>();
      this.SetParameter(PSetLibrarySearchLC.KeySearchMethod, searchMethodsEnum);
      searchMethodsEnum = this.GetParameter(PSetLibrarySearchLC.KeySearchMethod) as EnumParameter<SearchMethod>;
      // Forward, Reverse and Hybrid are offered, with Reverse as value and default; NotSet is not
      // offered and Validate rejects it.
      searchMethodsEnum.ValueChoices = new SearchMethod[] { SearchMethod.Forward, SearchMethod.Reverse, SearchMethod.Hybrid };
      searchMethodsEnum.Value = SearchMethod.Reverse;
      searchMethodsEnum.DefaultValue = SearchMethod.Reverse;
      searchMethodsEnum.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_SearchMethod;
      DoubleParameter dp;
      // Collision-energy tolerance defaults to 2.0 volts and is shown to one decimal.
      dp = new DoubleParameter(2.0, 2.0, DataValueType.CollisionEnergy, DataUnit.Volts, DisplayPrecisionType.DigitsAfterDecimal, 1);
      this.SetParameter(PSetLibrarySearchLC.KeyCeTolerance, dp);
      dp = this.GetParameter(PSetLibrarySearchLC.KeyCeTolerance) as DoubleParameter;
      dp.ConversionSupport = ConversionSupport.Definite;
      // Only the lower side is Inclusive at 0; the upper side has LimitType.None.
      var limits = new DoubleParameterLimit(0.0, 0.0, LimitType.Inclusive, LimitType.None);
      dp.SetLimits(limits);
      // The four m/z tolerances and the two minimum scores come from the Create helpers;
      // VGetParameter calls the first four again whenever their key is absent.
      this.CreatePrecursorIonPpmParameter();
      this.CreatePrecursorIonMzParameter();
      this.CreateProductIonPpmParameter();
      this.CreateProductIonMzParameter();
      this.CreateMinForwardMatchScoreParameter();
      this.CreateMinReverseMatchScoreParameter();
      // Reverse scoring excludes the precursor by default.
      BoolParameter excludePrecursorParam = new BoolParameter();
      this.SetParameter(KeyExcludePrecursorInReverseScore, excludePrecursorParam);
      excludePrecursorParam = this.GetParameter(KeyExcludePrecursorInReverseScore) as BoolParameter;
      excludePrecursorParam.DefaultValue = true;
      excludePrecursorParam.Value = true;
      excludePrecursorParam.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_ExcludePrecursorInReverseScore;
      // Built here as a plain DoubleParameter with only value, default, limits and name set; the
      // lazy path in CreateExcludePrecursorReverseScorePercentageParameter also gives it the
      // Percent unit and two decimals.
      DoubleParameter excludePrecursorPercentParam = new DoubleParameter();
      this.SetParameter(PSetLibrarySearchLC.KeyExcludePrecursorReverseScorePercentage, excludePrecursorPercentParam);
      excludePrecursorPercentParam = this.GetParameter(KeyExcludePrecursorReverseScorePercentage) as DoubleParameter;
      excludePrecursorPercentParam.DefaultValue = 90.0;
      excludePrecursorPercentParam.Value = 90.0;
      DoubleParameterLimit percentLimit = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.Inclusive);
      excludePrecursorPercentParam.SetLimits(percentLimit);
      excludePrecursorPercentParam.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_ExcludePrecursorReverseScorePercentage;
      // Runs last, once all five keys it marks have been created.
      this.UpdateReportableFlags();
    }

    /// <summary>
    /// All copying of parameters is left to the base constructor; nothing is added here.
    /// </summary>
    public PSetLibrarySearchLC(PSetLibrarySearchLC source)
      : base(source)
    {
    }

    #endregion

    #region Public Properties

    #region Public IPSetLibrarySearch Properties

    /// <summary>
    /// Each property below looks its parameter up by key through the indexer and casts it to the
    /// matching parameter interface, so the value lives in the parameter object, not in a field of
    /// this class.
    /// </summary>
    public string SpectralLibraryPath
    {
      get
      {
        IStringParameter param = this[PSetLibrarySearchLC.KeySpectralLibraryPath] as IStringParameter;
        return param.Value;
      }
      set
      {
        IStringParameter param = this[PSetLibrarySearchLC.KeySpectralLibraryPath] as IStringParameter;
        param.Value = value;
      }
    }
    public bool UseMaxHitCount
    {
      get
      {
        IBoolParameter param = this[PSetLibrarySearchLC.KeyUseMaxHitCount] as IBoolParameter;
        return param.Value;
      }
      set
      {
        IBoolParameter param = this[PSetLibrarySearchLC.KeyUseMaxHitCount] as IBoolParameter;
        param.Value = value;
      }
    }

    /// <summary>
    /// Stored as a long; CreateMaxHitParameter limits it to 0–100.
    /// </summary>
    public long MaxHitCount
    {
      get
      {
        ILongParameter param = this[PSetLibrarySearchLC.KeyMaxHitCount] as ILongParameter;
        return param.Value;
      }
      set
      {
        ILongParameter param = this[PSetLibrarySearchLC.KeyMaxHitCount] as ILongParameter;
        param.Value = value;
      }
    }
    public SearchCriteria SearchCriteria
    {
      get
      {
        IEnumParameter<SearchCriteria> param = this[PSetLibrarySearchLC.KeySearchCriteria] as IEnumParameter<SearchCriteria>;
        return param.Value;
      }
      set
      {
        IEnumParameter<SearchCriteria> param = this[PSetLibrarySearchLC.KeySearchCriteria] as IEnumParameter<SearchCriteria>;
        param.Value = value;
      }
    }

    public SearchMethod SearchMethod
    {
      get
      {
        IEnumParameter<SearchMethod> param = this[PSetLibrarySearchLC.KeySearchMethod] as IEnumParameter<SearchMethod>;
        return param.Value;
      }
      set
      {
        IEnumParameter<SearchMethod> param = this[PSetLibrarySearchLC.KeySearchMethod] as IEnumParameter<SearchMethod>;
        param.Value = value;
      }
    }

    public double CeTolerance
    {
      get
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyCeTolerance] as IDoubleParameter;
        return param.Value;
      }
      set
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyCeTolerance] as IDoubleParameter;
        param.Value = value;
      }
    }

    public double PrecursorIonPpm
    {
      get
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyPrecursorIonPpm] as IDoubleParameter;
        return param.Value;
      }
      set
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyPrecursorIonPpm] as IDoubleParameter;
        param.Value = value;
      }
    }

    public double PrecursorIonMz
    {
      get
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyPrecursorIonMz] as IDoubleParameter;
        return param.Value;
      }
      set
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyPrecursorIonMz] as IDoubleParameter;
        param.Value = value;
      }
    }

    public double ProductIonPpm
    {
      get
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyProductIonPpm] as IDoubleParameter;
        return param.Value;
      }
      set
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyProductIonPpm] as IDoubleParameter;
        param.Value = value;
      }
    }
    public double ProductIonMz
    {
      get
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyProductIonMz] as IDoubleParameter;
        return param.Value;
      }
      set
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyProductIonMz] as IDoubleParameter;
        param.Value = value;
      }
    }

    public double MinMatchScore
    {
      get
      {
        // The single score is kept as the forward and reverse scores (see VReadObsoleteParameter);
        // it reads as the reverse score.
        return this.MinReverseMatchScore;
      }
      // Writing the single score sets both thresholds: after MinMatchScore = 50, forward and
      // reverse both hold 50 and the getter returns 50.
      set
      {
        this.MinForwardMatchScore = value;
        this.MinReverseMatchScore = value;
      }
    }
    public double MinForwardMatchScore
    {
      get
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyMinForwardMatchScore] as IDoubleParameter;
        return param.Value;
      }
      set
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyMinForwardMatchScore] as IDoubleParameter;
        param.Value = value;
      }
    }
    public double MinReverseMatchScore
    {
      get
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyMinReverseMatchScore] as IDoubleParameter;
        return param.Value;
      }
      set
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyMinReverseMatchScore] as IDoubleParameter;
        param.Value = value;
      }
    }
    public bool ExcludePrecursorInReverseScore
    {
      get
      {
        IBoolParameter param = this[PSetLibrarySearchLC.KeyExcludePrecursorInReverseScore] as IBoolParameter;
        return param.Value;
      }
      set
      {
        IBoolParameter param = this[PSetLibrarySearchLC.KeyExcludePrecursorInReverseScore] as IBoolParameter;
        param.Value = value;
      }
    }
    /// <summary>
    /// Limited to 0–100 inclusive, default 90.
    /// </summary>
    public double ExcludePrecursorReverseScorePercentage
    {
      get
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyExcludePrecursorReverseScorePercentage] as IDoubleParameter;
        return param.Value;
      }
      set
      {
        IDoubleParameter param = this[PSetLibrarySearchLC.KeyExcludePrecursorReverseScorePercentage] as IDoubleParameter;
        param.Value = value;
      }
    }
    #endregion

    #endregion

    #region Public Methods

    /// <summary>
    /// MakeClone
    /// </summary>
    /// <returns></returns>
    protected override IParameter MakeClone()
    {
      // Goes through the copy constructor; Clone below uses this.
      return new PSetLibrarySearchLC(this);
    }

    /// <summary>
    /// Validate
    /// </summary>
    /// <returns></returns>
    public override bool Validate()
    {
      // The instance lock is held for the whole check and the IsValid update.
      lock (this)
      {
        bool ok = base.Validate();
        if (ok)
        {
          // Checked only when the base checks pass, so a set that already failed gets no
          // search-method message.
          if (this.SearchMethod == SearchMethod.NotSet)
          {
            // Set as invalid
            ok = false;
            this[KeySearchMethod].IsValid = false;
            this[KeySearchMethod].ValidationMessage = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_SearchMethodNotSpecified;
          }
        }
        // The set-level flag is rewritten on every call, so a later passing Validate sets it back
        // to true.
        this.IsValid = ok;
        return ok;
      }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Marks five parameters reportable; every other parameter keeps whatever IsReportable value it
    /// already had.
    /// </summary>
    private void UpdateReportableFlags()
    {
      this[KeyUseMaxHitCount].IsReportable = true;
      this[KeyMaxHitCount].IsReportable = true;
      this[KeySearchCriteria].IsReportable = true;
      this[KeySearchMethod].IsReportable = true;
      this[KeyCeTolerance].IsReportable = true;
    }

    /// <summary>
    /// VGetParameter
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    protected override IParameter VGetParameter(string key)
    {
      // Runs before the base lookup. For the four tolerance keys, a missing parameter is created
      // with its defaults and a present one is left untouched.
      if (key == KeyPrecursorIonPpm)
      {
        if (!this.ContainsKey(key))
        {
          this.CreatePrecursorIonPpmParameter();
        }
      }
      else if (key == KeyPrecursorIonMz)
      {
        if (!this.ContainsKey(key))
        {
          this.CreatePrecursorIonMzParameter();
        }
      }
      else if (key == KeyProductIonPpm)
      {
        if (!this.ContainsKey(key))
        {
          this.CreateProductIonPpmParameter();
        }
      }
      else if (key == KeyProductIonMz)
      {
        if (!this.ContainsKey(key))
        {
          this.CreateProductIonMzParameter();
        }
      }
      else if (key == KeyMaxHitCount)
      {
        // For MaxHitCount the helper runs even when the key exists: it keeps the stored value but
        // re-applies the 0–100 limits and display name; when the key is absent it creates a
        // parameter with value 10.
        if (this.ContainsKey(key))
        {
          LongParameter param = this.GetParameter(KeyMaxHitCount) as LongParameter;
          this.CreateMaxHitParameter(param);
        }
        else
        {
          this.CreateMaxHitParameter(null);
        }
      }
      else if (key == KeyExcludePrecursorInReverseScore)
      {
        // Same pattern: an existing flag keeps its value and gets its display name, and a missing
        // one is created as true.
        if (this.ContainsKey(key))
        {
          BoolParameter param = this.GetParameter(KeyExcludePrecursorInReverseScore) as BoolParameter;
          this.CreateExcludePrecursorInReverseScoreParameter(param);
        }
        else
        {
          this.CreateExcludePrecursorInReverseScoreParameter(null);
        }
      }
      else if (key == PSetLibrarySearchLC.KeyExcludePrecursorReverseScorePercentage)
      {
        // An existing percentage keeps its value and gets the 0–100 limits and display name; a
        // missing one is created at 90 percent with two decimals.
        if (this.ContainsKey(key))
        {
          DoubleParameter param = this.GetParameter(PSetLibrarySearchLC.KeyExcludePrecursorReverseScorePercentage) as DoubleParameter;
          this.CreateExcludePrecursorReverseScorePercentageParameter(param);
        }
        else
        {
          this.CreateExcludePrecursorReverseScorePercentageParameter(null);
        }
      }
      // The parameter returned comes from the base lookup, after any creation or refresh above.
      return base.VGetParameter(key);
    }

    /// <summary>
    /// VReadObsoleteParameter
    /// </summary>
    /// <param name="paramUsageKey"></param>
    /// <param name="reader"></param>
    protected override void VReadObsoleteParameter(string paramUsageKey, XmlReader reader)
    {
      // The single score is read from the reader's subtree into a throwaway DoubleParameter, and
      // only its value is copied to both thresholds, the same effect as setting MinMatchScore.
      if (paramUsageKey == KeyMinMatchScore)
      {
        DoubleParameter prop = new DoubleParameter();
        prop.ReadXml(reader.ReadSubtree());
        (this[KeyMinForwardMatchScore] as DoubleParameter).Value = prop.Value;
        (this[KeyMinReverseMatchScore] as DoubleParameter).Value = prop.Value;
      }
      // A separate if, not the head of the chain below, so the MinMatchScore key is also tested
      // against the remaining keys, none of which match it.
      if (paramUsageKey == KeySingleMzExpansionMode)
      {
        // Each branch reads the entry's subtree into a temporary parameter and keeps only its
        // value in the matching private field; a key that matches no branch leaves the reader
        // unread here.
        EnumParameter<SingleMzExpansionMode> prop = new EnumParameter<SingleMzExpansionMode>();
        prop.ReadXml(reader.ReadSubtree());
        singleMzExpansionModeValue = prop.Value;
      }
      else if (paramUsageKey == KeySingleMzWidth)
      {
        DoubleParameter prop = new DoubleParameter();
        prop.ReadXml(reader.ReadSubtree());
        singleMzWidthValue = prop.Value;
      }
      else if (paramUsageKey == KeySinglePpmWidth)
      {
        DoubleParameter prop = new DoubleParameter();
        prop.ReadXml(reader.ReadSubtree());
        singlePpmWidthValue = prop.Value;
      }
      else if (paramUsageKey == KeyAsymmetricMzWidthLow)
      {
        DoubleParameter prop = new DoubleParameter();
        prop.ReadXml(reader.ReadSubtree());
        asymmetricMzWidthLowValue = prop.Value;
      }
      else if (paramUsageKey == KeyAsymmetricMzWidthHigh)
      {
        DoubleParameter prop = new DoubleParameter();
        prop.ReadXml(reader.ReadSubtree());
        asymmetricMzWidthHighValue = prop.Value;
      }
      else if (paramUsageKey == KeyPiSingleMzExpansionMode)
      {
        // The Pi entries mirror the five above and fill the pi-prefixed fields.
        EnumParameter<SingleMzExpansionMode> prop = new EnumParameter<SingleMzExpansionMode>();
        prop.ReadXml(reader.ReadSubtree());
        piSingleMzExpansionModeValue = prop.Value;
      }
      else if (paramUsageKey == KeyPiSingleMzWidth)
      {
        DoubleParameter prop = new DoubleParameter();
        prop.ReadXml(reader.ReadSubtree());
        piSingleMzWidthValue = prop.Value;
      }
      else if (paramUsageKey == KeyPiSinglePpmWidth)
      {
        DoubleParameter prop = new DoubleParameter();
        prop.ReadXml(reader.ReadSubtree());
        piSinglePpmWidthValue = prop.Value;
      }
      else if (paramUsageKey == KeyPiAsymmetricMzWidthLow)
      {
        DoubleParameter prop = new DoubleParameter();
        prop.ReadXml(reader.ReadSubtree());
        piAsymmetricMzWidthLowValue = prop.Value;
      }
      else if (paramUsageKey == KeyPiAsymmetricMzWidthHigh)
      {
        DoubleParameter prop = new DoubleParameter();
        prop.ReadXml(reader.ReadSubtree());
        piAsymmetricMzWidthHighValue = prop.Value;
      }
    }

    /// <summary>
    /// ReadXml
    /// </summary>
    /// <param name="reader"></param>
    public override void ReadXml(XmlReader reader)
    {
      base.ReadXml(reader);
    }
    #endregion

    #region CreateParameter

    /// <summary>
    /// CreatePrecursorIonPpmParameter
    /// </summary>
    private void CreatePrecursorIonPpmParameter()
    {
      // Precursor tolerance in ppm: default 10, range 0–1000 inclusive, no unit conversion. Value
      // and default are written after SetLimits, repeating the 10.0 passed to the constructor.
      DoubleParameter dp;
      dp = new DoubleParameter(10.0, 10.0, DataValueType.General, DataUnit.Dimensionless, DisplayPrecisionType.DigitsAfterDecimal, 1);
      this.SetParameter(PSetLibrarySearchLC.KeyPrecursorIonPpm, dp);
      dp = this.GetParameter(PSetLibrarySearchLC.KeyPrecursorIonPpm) as DoubleParameter;
      dp.ConversionSupport = ConversionSupport.None;
      var limits = new DoubleParameterLimit(0.0, 1000.0, LimitType.Inclusive, LimitType.Inclusive);
      dp.SetLimits(limits);
      dp.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_PrecursorIonPpm;
      dp.Value = 10.0;
      dp.DefaultValue = 10.0;
    }
    /// <summary>
    /// CreatePrecursorIonMzParameter
    /// </summary>
    private void CreatePrecursorIonMzParameter()
    {
      DoubleParameter dp;
      // Precursor tolerance in m/z: default 2.0, lower bound 0 inclusive, upper side
      // LimitType.None, with Definite conversion support.
      dp = new DoubleParameter(2.0, 2.0, DataValueType.Measurement, DataUnit.MZ, DisplayPrecisionType.DigitsAfterDecimal, 1);
      this.SetParameter(PSetLibrarySearchLC.KeyPrecursorIonMz, dp);
      dp = this.GetParameter(PSetLibrarySearchLC.KeyPrecursorIonMz) as DoubleParameter;
      dp.ConversionSupport = ConversionSupport.Definite;
      var limits = new DoubleParameterLimit(0.0, 0.0, LimitType.Inclusive, LimitType.None);
      dp.SetLimits(limits);
      dp.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_PrecursorIonMz;
      dp.Value = 2.0;
      dp.DefaultValue = 2.0;
    }
    /// <summary>
    /// CreateProductIonPpmParameter
    /// </summary>
    private void CreateProductIonPpmParameter()
    {
      DoubleParameter dp;
      // Product-ion ppm defaults to 20, twice the precursor's 10, with the same 0–1000 range.
      dp = new DoubleParameter(20.0, 20.0, DataValueType.General, DataUnit.Dimensionless, DisplayPrecisionType.DigitsAfterDecimal, 1);
      this.SetParameter(PSetLibrarySearchLC.KeyProductIonPpm, dp);
      dp = this.GetParameter(PSetLibrarySearchLC.KeyProductIonPpm) as DoubleParameter;
      dp.ConversionSupport = ConversionSupport.None;
      var limits = new DoubleParameterLimit(0.0, 1000.0, LimitType.Inclusive, LimitType.Inclusive);
      dp.SetLimits(limits);
      dp.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_ProductIonPpm;
      dp.Value = 20.0;
      dp.DefaultValue = 20.0;
    }
    /// <summary>
    /// CreateProductIonMzParameter
    /// </summary>
    private void CreateProductIonMzParameter()
    {
      DoubleParameter dp;
      // Product-ion m/z uses the same default, bound and conversion as the precursor m/z.
      dp = new DoubleParameter(2.0, 2.0, DataValueType.Measurement, DataUnit.MZ, DisplayPrecisionType.DigitsAfterDecimal, 1);
      this.SetParameter(PSetLibrarySearchLC.KeyProductIonMz, dp);
      dp = this.GetParameter(PSetLibrarySearchLC.KeyProductIonMz) as DoubleParameter;
      dp.ConversionSupport = ConversionSupport.Definite;
      var limits = new DoubleParameterLimit(0.0, 0.0, LimitType.Inclusive, LimitType.None);
      dp.SetLimits(limits);
      dp.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_ProductIonMz;
      dp.Value = 2.0;
      dp.DefaultValue = 2.0;
    }
    /// <summary>
    /// CreateMinForwardMatchScoreParameter
    /// </summary>
    private void CreateMinForwardMatchScoreParameter()
    {
      DoubleParameter dp;
      // Forward score threshold defaults to 25 on a 0–100 scale, shown to two decimals.
      dp = new DoubleParameter(25.0, 25.0, DataValueType.Score, DataUnit.Dimensionless, DisplayPrecisionType.DigitsAfterDecimal, 2);
      this.SetParameter(PSetLibrarySearchLC.KeyMinForwardMatchScore, dp);
      dp = this.GetParameter(PSetLibrarySearchLC.KeyMinForwardMatchScore) as DoubleParameter;
      dp.ConversionSupport = ConversionSupport.None;
      var limits = new DoubleParameterLimit(0.0, 100.0, LimitType.Inclusive, LimitType.Inclusive);
      dp.SetLimits(limits);
      dp.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_MinForwardMatchScore;
      dp.Value = 25.0;
      dp.DefaultValue = 25.0;
    }

    private void CreateMinReverseMatchScoreParameter()
    {
      DoubleParameter dp;
      // Reverse threshold defaults to 80; MinMatchScore reads this one.
      dp = new DoubleParameter(80.0, 80.0, DataValueType.Score, DataUnit.Dimensionless, DisplayPrecisionType.DigitsAfterDecimal, 2);
      this.SetParameter(PSetLibrarySearchLC.KeyMinReverseMatchScore, dp);
      dp = this.GetParameter(PSetLibrarySearchLC.KeyMinReverseMatchScore) as DoubleParameter;
      dp.ConversionSupport = ConversionSupport.None;
      var limits = new DoubleParameterLimit(0.0, 100.0, LimitType.Inclusive, LimitType.Inclusive);
      dp.SetLimits(limits);
      dp.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_MinReverseMatchScore;
      dp.Value = 80.0;
      dp.DefaultValue = 80.0;
    }

    /// <summary>
    /// Shared by the constructor and VGetParameter. With null it creates and stores a new parameter
    /// (value 10, zero decimals, no conversion); with an existing parameter it skips creation,
    /// keeping that parameter's value and conversion setting. In both cases it applies limits 0–100
    /// and the display name.
    /// </summary>
    private void CreateMaxHitParameter(LongParameter maxHitCount)
    {
      if (maxHitCount == null)
      {
        maxHitCount = new LongParameter(10, 10, DataValueType.General, DataUnit.Dimensionless, DisplayPrecisionType.DigitsAfterDecimal, 0);
        this.SetParameter(KeyMaxHitCount, maxHitCount);
        maxHitCount = this.GetParameter(KeyMaxHitCount) as LongParameter;
        maxHitCount.ConversionSupport = ConversionSupport.None;
      }
      var limits = new LongParameterLimit(0, 100, LimitType.Inclusive, LimitType.Inclusive);
      maxHitCount.SetLimits(limits);
      maxHitCount.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_MaxHitCount;
    }

    /// <summary>
    /// With null it stores a new flag set to true with no conversion; with an existing flag it
    /// keeps that flag's value. Both paths set the display name.
    /// </summary>
    private void CreateExcludePrecursorInReverseScoreParameter(BoolParameter exclude)
    {
      if (exclude == null)
      {
        exclude = new BoolParameter(true);
        this.SetParameter(KeyExcludePrecursorInReverseScore, exclude);
        exclude = this.GetParameter(KeyExcludePrecursorInReverseScore) as BoolParameter;
        exclude.ConversionSupport = ConversionSupport.None;
      }
      exclude.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_ExcludePrecursorInReverseScore;
    }

    /// <summary>
    /// With null it creates a 90 percent parameter in the Percent unit with two decimals; unlike
    /// the other helpers it does not set ConversionSupport. Both paths apply limits 0–100 and the
    /// display name.
    /// </summary>
    private void CreateExcludePrecursorReverseScorePercentageParameter(DoubleParameter percent)
    {
      if (percent == null)
      {
        percent = new DoubleParameter(90.0, 90.0, DataValueType.General, DataUnit.Percent, DisplayPrecisionType.DigitsAfterDecimal, 2);
        this.SetParameter(PSetLibrarySearchLC.KeyExcludePrecursorReverseScorePercentage, percent);
        percent = this.GetParameter(PSetLibrarySearchLC.KeyExcludePrecursorReverseScorePercentage) as DoubleParameter;
      }
      var limits = new DoubleParameterLimit(0, 100, LimitType.Inclusive, LimitType.Inclusive);
      percent.SetLimits(limits);
      percent.DisplayName = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.PSetLibrarySearchLC_ExcludePrecursorReverseScorePercentage;
    }
    #endregion

    /// <summary>
    /// Returns the copy made by MakeClone, cast to the interface with as.
    /// </summary>
    public IPSetLibrarySearchLC Clone()
    {
      return this.MakeClone() as IPSetLibrarySearchLC;
    }

    /// <summary>
    /// Passes the other set to the base Equals; nothing here compares values key by key.
    /// </summary>
    public bool Equals(IPSetLibrarySearchLC other)
    {
      return base.Equals(other);
    }
  }
}
