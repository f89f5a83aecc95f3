/*
 * Holds the parameters for matching sequences against observed masses. For MS there is a unit
 * choice (ppm or mass units) and a window size in each unit, and MS/MS has the same trio. Six
 * scoring values follow: MS score, MS/MS score, scored peak intensity, matched ion score, a
 * top-peak count and an MS/MS score threshold. The constructor builds the MS entries inline and
 * the rest through the Create methods. VGetParameter calls the same Create methods to add any
 * MS/MS or scoring entry a set lacks when it is looked up. UpdateReportableFlags marks only the
 * window size that matches each chosen unit as reportable, and the properties read and write the
 * entries' Value through the indexer.
 */
using System;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;


namespace Agilent.MassSpectrometry.DataAnalysis
{
  [Serializable ()]
  public class PSetSequenceMatching : ParameterSet, IPSetSequenceMatching
  {
    /// <summary>
    /// The key strings name entries in the base set; the constructor, the Create methods,
    /// VGetParameter, UpdateReportableFlags and the properties all look entries up by these same
    /// strings.
    /// </summary>
    public static readonly string KeyMassWindow = @"MassWindow";
    public static readonly string KeyDeltaWindowSizePpm = @"DeltaWindowSizePpm";
    public static readonly string KeyDeltaWindowSizeDa = @"DeltaWindowSizeDa";
    public static readonly string KeyMSMSMassWindow = @"MSMSMassWindow";
    public static readonly string KeyMSMSDeltaWindowSizePpm = @"MSMSDeltaWindowSizePpm";
    public static readonly string KeyMSMSDeltaWindowSizeDa = @"MSMSDeltaWindowSizeDa";
    public static readonly string KeyMSScore = @"MSScore";
    public static readonly string KeyMSMSScore = @"MSMSScore";
    public static readonly string KeyMSMSScoredPeakIntensity = @"MSMSScoredPeakIntensity";
    public static readonly string KeyMSMSMatchedIonScore = @"MSMSMatchedIonScore";
    public static readonly string KeyUseTopPeak = @"UseTopPeak";
    public static readonly string KeyMSMSScoreThreshold = @"MSMSScoreThreshold";

    readonly int m_version;

    // Project-wide default value for the sequence matching delta window size in (ppm).
    private const Double m_deltaWindowSizePpmDefaultValue = 5.0;
    // Project-wide limit for the observed peak selection delta window size in (ppm).
    private const Double m_deltaWindowSizePpmLimit = 0.0;
    // Project-wide default value for the sequence matching delta window size in (Da).
    private const Double m_deltaWindowSizeDaDefaultValue = 0.05;
    // Project-wide limit for the observed peak selection delta window size in (Da).
    private const Double m_deltaWindowSizeDaLimit = 0.0;

    // Project-wide default value for the MS/MS sequence matching delta window size in (ppm).
    private const Double m_msmsDeltaWindowSizePpmDefaultValue = 50;
    // Project-wide default value for the MS/MS sequence matching delta window size in (Da).
    private const Double m_msmsDeltaWindowSizeDaDefaultValue = 0.05;

    // Project-wide default for the MS score.
    private const Double m_msScoreDefault = 30.0;
    // Project-wide default for the MS/MS score.
    private const Double m_msmsScoreDefault = 70.0;
    // Project-wide default for the MS/MS score peak intentity.
    private const Double m_msmsScoredPeakIntensityDefault = 50.0;
    // Project-wide default for the MS/MS match ion score.
    private const Double m_msmsMatchedIonScoreDefault = 50.0;
    // Project-wide default for the MS/MS score use top peak.
    private const int m_useTopPeakDefault = 25;
    // Project-wide default for the MS/MS score threshold.
    private const Double m_msmsScoreThresholdDefault = 0.0;


    public PSetSequenceMatching()
    {
      string exceptionText = string.Empty;
      // thisClassName is the first part of each display name resource identifier; it is a fixed
      // string, so renaming the class would not change the lookups.
      string thisClassName = string.Format(CultureInfo.InvariantCulture, "PSetSequenceMatching");
      // The MS unit starts as PPM, so a new set reports the ppm window size and not the Da one.
      EnumParameter<MassWindowType> tmpEnumParameter = new EnumParameter<MassWindowType>();
      this.SetParameter(KeyMassWindow, tmpEnumParameter);
      // Read back after SetParameter, so that Value, DefaultValue and DisplayName go to the object
      // the set holds for the key; each Create method below follows the same order.
      tmpEnumParameter = this.GetParameter(KeyMassWindow) as EnumParameter<MassWindowType>;
      tmpEnumParameter.Value = MassWindowType.PPM;
      tmpEnumParameter.DefaultValue = MassWindowType.PPM;
      // Display names are looked up as resources under a "class name + key" identifier built from
      // Properties.Resource.StringFormat_0_1.
      exceptionText = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, thisClassName, KeyMassWindow);
      tmpEnumParameter.DisplayName = BaseUtilities.GetResourceString(exceptionText);

      // The 5.0 ppm default constant fills both of the first two arguments, and the entry uses the
      // PpmDelta data type with the PartsPerMillion unit.
      DoubleParameter tmpParameter = new DoubleParameter(PSetSequenceMatching.m_deltaWindowSizePpmDefaultValue, PSetSequenceMatching.m_deltaWindowSizePpmDefaultValue,
        DataValueType.PpmDelta, DataUnit.PartsPerMillion, DisplayPrecisionType.Auto, 3);
      // Unlike the scoring entries, the window entries use ConversionSupport.Restricted, and here
      // it is set on the local object before SetParameter.
      tmpParameter.ConversionSupport = ConversionSupport.Restricted;
      this.SetParameter(KeyDeltaWindowSizePpm, tmpParameter);
      tmpParameter = this.GetParameter(KeyDeltaWindowSizePpm) as DoubleParameter;
      // The lower bound 0 is hard. The second value is the 0.0 limit constant, but the limit types
      // HardLowerOnly and None name no upper bound, so by those types only the floor applies, and
      // a window such as 5.0 ppm lies above it.
      DoubleParameterLimit tmpParameterLimit = new DoubleParameterLimit(0, PSetSequenceMatching.m_deltaWindowSizePpmLimit, LimitType.HardLowerOnly, LimitType.None);
      tmpParameter.SetLimits(tmpParameterLimit);
      exceptionText = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, thisClassName, KeyDeltaWindowSizePpm);
      tmpParameter.DisplayName = BaseUtilities.GetResourceString(exceptionText);

      // The Da window defaults to 0.05 and uses MassDelta with MassUnits instead of the ppm pair;
      // both MS windows exist side by side whatever unit is chosen.
      tmpParameter = new DoubleParameter(PSetSequenceMatching.m_deltaWindowSizeDaDefaultValue, PSetSequenceMatching.m_deltaWindowSizeDaDefaultValue,
        DataValueType.MassDelta, DataUnit.MassUnits, DisplayPrecisionType.Auto, 3);
      tmpParameter.ConversionSupport = ConversionSupport.Restricted;
      this.SetParameter(KeyDeltaWindowSizeDa, tmpParameter);
      tmpParameter = this.GetParameter(KeyDeltaWindowSizeDa) as DoubleParameter;
      tmpParameterLimit = new DoubleParameterLimit(0, PSetSequenceMatching.m_deltaWindowSizeDaLimit, LimitType.HardLowerOnly, LimitType.None);
      tmpParameter.SetLimits(tmpParameterLimit);
      exceptionText = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, thisClassName, KeyDeltaWindowSizeDa);
      tmpParameter.DisplayName = BaseUtilities.GetResourceString(exceptionText);

      // The MS/MS unit and both MS/MS sizes must exist before UpdateReportableFlags runs, because
      // it reads the MS/MS unit and sets flags on both MS/MS sizes.
      this.CreateMSMSMassMatchingToleranceParameter();
      this.UpdateReportableFlags();
      // The six scoring entries come after the flags step, which does not touch them, so their
      // reportable state is whatever the new parameters start with.
      this.CreateMSScoreParameter();
      this.CreateMSMSScoreParameter();
      this.CreateMSMSScoredPeakIntensityParameter();
      this.CreateMSMSMatchedIonScoreParameter();
      this.CreateUseTopPeakParameter();
      this.CreateMSMSScoreThresholdParameter();
    }

    public PSetSequenceMatching(PSetSequenceMatching source) : base(source)
    {
      // The flags are recomputed from the unit choices copied from source, so each copy reports
      // the window sizes that match its own units.
      this.UpdateReportableFlags();
    }

    /// <summary>
    /// For each of the MS and MS/MS pairs, this marks the ppm size reportable and the Da size not
    /// when the unit is PPM, and the reverse when it is MassUnits. For any other unit value, both
    /// flags of that pair stay as they were. Only the two constructors call it, and the unit
    /// setters do not, so changing a unit later leaves the flags set at construction.
    /// </summary>
    private void UpdateReportableFlags()
    {
      if (this.DeltaWindowType == MassWindowType.PPM)
      {
        this[KeyDeltaWindowSizePpm].IsReportable = true;
        this[KeyDeltaWindowSizeDa].IsReportable = false;
      }
      else if (this.DeltaWindowType == MassWindowType.MassUnits)
      {
        this[KeyDeltaWindowSizePpm].IsReportable = false;
        this[KeyDeltaWindowSizeDa].IsReportable = true;
      }
      if (this.MSMSDeltaWindowType == MassWindowType.PPM)
      {
        this[KeyMSMSDeltaWindowSizePpm].IsReportable = true;
        this[KeyMSMSDeltaWindowSizeDa].IsReportable = false;
      }
      else if (this.MSMSDeltaWindowType == MassWindowType.MassUnits)
      {
        this[KeyMSMSDeltaWindowSizePpm].IsReportable = false;
        this[KeyMSMSDeltaWindowSizeDa].IsReportable = true;
      }
    }

    protected override IParameter MakeClone()
    {
      return new PSetSequenceMatching(this);
    }

    public override Boolean Validate()
    {
      Boolean result;
      // The lock on this instance covers both base validation and the IsValid store, so other code
      // locking the same object sees the two steps together.
      lock (this)
      {
        result = base.Validate();

        this.IsValid = result;
      }
      return result;
    }
    /// <summary>
    /// MakeClone returns a new PSetSequenceMatching built by the copy constructor, so the cast
    /// yields that copy with its flags recomputed.
    /// </summary>
    public IPSetSequenceMatching Clone()
    {
      return this.MakeClone() as IPSetSequenceMatching;
    }

    /// <summary>
    /// Equality is left entirely to the base set comparison.
    /// </summary>
    public bool Equals(IPSetSequenceMatching other)
    {
      return base.Equals(other);
    }

    public MassWindowType DeltaWindowType
    {
      get
      {
        // As in every property here, a wrong entry type under the key makes the as cast null and
        // the Value access throw NullReferenceException.
        IEnumParameter<MassWindowType> deltaWindowUnits = this[KeyMassWindow] as IEnumParameter<MassWindowType>;
        return deltaWindowUnits.Value;
      }
      set
      {
        // Setting the unit leaves both window sizes and their reportable flags unchanged.
        IEnumParameter<MassWindowType> deltaWindowUnits = this[KeyMassWindow] as IEnumParameter<MassWindowType>;
        deltaWindowUnits.Value = value;
      }
    }

    public Double DeltaWindowSizePpm
    {
      get
      {
        // Reading the ppm size does not check DeltaWindowType, so the value is returned even when
        // mass units are chosen; the Da property acts the same way.
        DoubleParameter deltaWindowSize = this[KeyDeltaWindowSizePpm] as DoubleParameter;
        return deltaWindowSize.Value;
      }
      set
      {
        DoubleParameter deltaWindowSize = this[KeyDeltaWindowSizePpm] as DoubleParameter;
        deltaWindowSize.Value = value;
      }
    }

    public Double DeltaWindowSizeDa
    {
      get
      {
        DoubleParameter deltaWindowSize = this[KeyDeltaWindowSizeDa] as DoubleParameter;
        return deltaWindowSize.Value;
      }
      set
      {
        DoubleParameter deltaWindowSize = this[KeyDeltaWindowSizeDa] as DoubleParameter;
        deltaWindowSize.Value = value;
      }
    }

    public MassWindowType MSMSDeltaWindowType
    {
      get
      {
        // The MS/MS unit is an entry of its own, separate from the MS unit under KeyMassWindow, so
        // the two stages can hold different units.
        IEnumParameter<MassWindowType> deltaWindowUnits = this[KeyMSMSMassWindow] as IEnumParameter<MassWindowType>;
        return deltaWindowUnits.Value;
      }
      set
      {
        IEnumParameter<MassWindowType> deltaWindowUnits = this[KeyMSMSMassWindow] as IEnumParameter<MassWindowType>;
        deltaWindowUnits.Value = value;
      }
    }

    public Double MSMSDeltaWindowSizePpm
    {
      get
      {
        DoubleParameter deltaWindowSize = this[KeyMSMSDeltaWindowSizePpm] as DoubleParameter;
        return deltaWindowSize.Value;
      }
      set
      {
        DoubleParameter deltaWindowSize = this[KeyMSMSDeltaWindowSizePpm] as DoubleParameter;
        deltaWindowSize.Value = value;
      }
    }

    public Double MSMSDeltaWindowSizeDa
    {
      get
      {
        DoubleParameter deltaWindowSize = this[KeyMSMSDeltaWindowSizeDa] as DoubleParameter;
        return deltaWindowSize.Value;
      }
      set
      {
        DoubleParameter deltaWindowSize = this[KeyMSMSDeltaWindowSizeDa] as DoubleParameter;
        deltaWindowSize.Value = value;
      }
    }

    public Double MSScore
    {
      get
      {
        IDoubleParameter parameter = this[KeyMSScore] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        IDoubleParameter parameter = this[KeyMSScore] as IDoubleParameter;
        parameter.Value = value;
      }
    }

    public Double MSMSScore
    {
      get
      {
        IDoubleParameter parameter = this[KeyMSMSScore] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        IDoubleParameter parameter = this[KeyMSMSScore] as IDoubleParameter;
        parameter.Value = value;
      }
    }

    public Double MSMSScoredPeakIntensity
    {
      get
      {
        IDoubleParameter parameter = this[KeyMSMSScoredPeakIntensity] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        IDoubleParameter parameter = this[KeyMSMSScoredPeakIntensity] as IDoubleParameter;
        parameter.Value = value;
      }
    }

    public Double MSMSMatchedIonScore
    {
      get
      {
        IDoubleParameter parameter = this[KeyMSMSMatchedIonScore] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        IDoubleParameter parameter = this[KeyMSMSMatchedIonScore] as IDoubleParameter;
        parameter.Value = value;
      }
    }

    public long UseTopPeak
    {
      get
      {
        // UseTopPeak is stored as a LongParameter, so this reads ILongParameter; casting to
        // IDoubleParameter as the score properties do would give null.
        ILongParameter parameter = this[KeyUseTopPeak] as ILongParameter;
        return parameter.Value;
      }
      set
      {
        ILongParameter parameter = this[KeyUseTopPeak] as ILongParameter;
        parameter.Value = value;
      }
    }

    public Double MSMSScoreThreshold
    {
      get
      {
        IDoubleParameter parameter = this[KeyMSMSScoreThreshold] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        IDoubleParameter parameter = this[KeyMSMSScoreThreshold] as IDoubleParameter;
        parameter.Value = value;
      }
    }

    /// <summary>
    /// Builds the MS/MS Da window with default 0.05 and the same hard 0 floor as the MS Da window.
    /// It is called from the constructor through CreateMSMSMassMatchingToleranceParameter and from
    /// VGetParameter when the key is absent.
    /// </summary>
    private void CreateMSMSDeltaWindowSizeDaParameter()
    {
      string exceptionText = string.Empty;
      string thisClassName = string.Format(CultureInfo.InvariantCulture, "PSetSequenceMatching");
      DoubleParameter tmpParameter = new DoubleParameter(PSetSequenceMatching.m_msmsDeltaWindowSizeDaDefaultValue,
        PSetSequenceMatching.m_deltaWindowSizeDaDefaultValue, DataValueType.MassDelta, DataUnit.MassUnits, DisplayPrecisionType.Auto, 3);
      tmpParameter.ConversionSupport = ConversionSupport.Restricted;
      this.SetParameter(KeyMSMSDeltaWindowSizeDa, tmpParameter);
      tmpParameter = this.GetParameter(KeyMSMSDeltaWindowSizeDa) as DoubleParameter;
      DoubleParameterLimit tmpParameterLimit = new DoubleParameterLimit(0, PSetSequenceMatching.m_deltaWindowSizeDaLimit, LimitType.HardLowerOnly, LimitType.None);
      tmpParameter.SetLimits(tmpParameterLimit);
      exceptionText = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, thisClassName, KeyMSMSDeltaWindowSizeDa);
      tmpParameter.DisplayName = BaseUtilities.GetResourceString(exceptionText);
    }

    private void CreateMSMSDeltaWindowSizePpmParameter()
    {
      string exceptionText = string.Empty;
      string thisClassName = string.Format(CultureInfo.InvariantCulture, "PSetSequenceMatching");
      // The MS/MS ppm window defaults to 50, ten times the MS default of 5.0, and reuses the MS
      // ppm limit constant for its floor.
      DoubleParameter tmpParameter = new DoubleParameter(PSetSequenceMatching.m_msmsDeltaWindowSizePpmDefaultValue,
        PSetSequenceMatching.m_msmsDeltaWindowSizePpmDefaultValue, DataValueType.PpmDelta, DataUnit.PartsPerMillion, DisplayPrecisionType.Auto, 3);
      tmpParameter.ConversionSupport = ConversionSupport.Restricted;
      this.SetParameter(KeyMSMSDeltaWindowSizePpm, tmpParameter);
      tmpParameter = this.GetParameter(KeyMSMSDeltaWindowSizePpm) as DoubleParameter;
      DoubleParameterLimit tmpParameterLimit = new DoubleParameterLimit(0, PSetSequenceMatching.m_deltaWindowSizePpmLimit, LimitType.HardLowerOnly, LimitType.None);
      tmpParameter.SetLimits(tmpParameterLimit);
      exceptionText = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, thisClassName, KeyMSMSDeltaWindowSizePpm);
      tmpParameter.DisplayName = BaseUtilities.GetResourceString(exceptionText);
    }

    /// <summary>
    /// Creates the MS/MS unit entry with PPM as both value and default, matching the MS unit entry
    /// made in the constructor.
    /// </summary>
    private void CreateMSMSMassWindowParameter()
    {
      string exceptionText = string.Empty;
      string thisClassName = string.Format(CultureInfo.InvariantCulture, "PSetSequenceMatching");
      EnumParameter<MassWindowType> tmpEnumParameter = new EnumParameter<MassWindowType>();
      this.SetParameter(KeyMSMSMassWindow, tmpEnumParameter);
      tmpEnumParameter = this.GetParameter(KeyMSMSMassWindow) as EnumParameter<MassWindowType>;
      tmpEnumParameter.Value = MassWindowType.PPM;
      tmpEnumParameter.DefaultValue = MassWindowType.PPM;
      exceptionText = string.Format(CultureInfo.InvariantCulture, Properties.Resource.StringFormat_0_1, thisClassName, KeyMSMSMassWindow);
      tmpEnumParameter.DisplayName = BaseUtilities.GetResourceString(exceptionText);
    }

    /// <summary>
    /// Groups the three MS/MS matching entries so the constructor adds them in one step, unit
    /// first; VGetParameter calls the three parts one by one instead.
    /// </summary>
    private void CreateMSMSMassMatchingToleranceParameter()
    {
      this.CreateMSMSMassWindowParameter();
      this.CreateMSMSDeltaWindowSizePpmParameter();
      this.CreateMSMSDeltaWindowSizeDaParameter();
    }

    /// <summary>
    /// MS score defaults to 30 with limit values 0 and 100. Unlike the window entries, it uses
    /// ConversionSupport.None with no data type or unit, and it takes its display name straight
    /// from a resource property rather than the class-plus-key lookup.
    /// </summary>
    private void CreateMSScoreParameter()
    {
      DoubleParameter tmpParameter = new DoubleParameter(PSetSequenceMatching.m_msScoreDefault, PSetSequenceMatching.m_msScoreDefault,
              DataValueType.Unspecified, DataUnit.Undefined, DisplayPrecisionType.Auto, 2);
      this.SetParameter(KeyMSScore, tmpParameter);
      tmpParameter = this.GetParameter(KeyMSScore) as DoubleParameter;
      tmpParameter.ConversionSupport = ConversionSupport.None;
      DoubleParameterLimit tmpParameterLimit = new DoubleParameterLimit(0, 100, LimitType.HardLowerHardUpper, LimitType.HardLowerHardUpper);
      tmpParameter.SetLimits(tmpParameterLimit);
      tmpParameter.DisplayName = Properties.Resource.PSetMsScore_MSScore;
    }

    /// <summary>
    /// Same shape as the MS score, with default 70.
    /// </summary>
    private void CreateMSMSScoreParameter()
    {
      DoubleParameter tmpParameter = new DoubleParameter(PSetSequenceMatching.m_msmsScoreDefault, PSetSequenceMatching.m_msmsScoreDefault,
        DataValueType.Unspecified, DataUnit.Undefined, DisplayPrecisionType.Auto, 2);
      this.SetParameter(KeyMSMSScore, tmpParameter);
      tmpParameter = this.GetParameter(KeyMSMSScore) as DoubleParameter;
      tmpParameter.ConversionSupport = ConversionSupport.None;
      DoubleParameterLimit tmpParameterLimit = new DoubleParameterLimit(0, 100, LimitType.HardLowerHardUpper, LimitType.HardLowerHardUpper);
      tmpParameter.SetLimits(tmpParameterLimit);
      tmpParameter.DisplayName = Properties.Resource.PSetMsScore_MSMSScore;
    }

    /// <summary>
    /// Same shape as the MS score, with default 50.
    /// </summary>
    private void CreateMSMSScoredPeakIntensityParameter()
    {
      DoubleParameter tmpParameter = new DoubleParameter(PSetSequenceMatching.m_msmsScoredPeakIntensityDefault, PSetSequenceMatching.m_msmsScoredPeakIntensityDefault,
        DataValueType.Unspecified, DataUnit.Undefined, DisplayPrecisionType.Auto, 2);
      this.SetParameter(KeyMSMSScoredPeakIntensity, tmpParameter);
      tmpParameter = this.GetParameter(KeyMSMSScoredPeakIntensity) as DoubleParameter;
      tmpParameter.ConversionSupport = ConversionSupport.None;
      DoubleParameterLimit tmpParameterLimit = new DoubleParameterLimit(0, 100, LimitType.HardLowerHardUpper, LimitType.HardLowerHardUpper);
      tmpParameter.SetLimits(tmpParameterLimit);
      tmpParameter.DisplayName = Properties.Resource.PSetMsScore_MSMSScoredPeakIntensity;
    }

    /// <summary>
    /// Same shape as the MS score, with default 50.
    /// </summary>
    private void CreateMSMSMatchedIonScoreParameter()
    {
      DoubleParameter tmpParameter = new DoubleParameter(PSetSequenceMatching.m_msmsMatchedIonScoreDefault, PSetSequenceMatching.m_msmsMatchedIonScoreDefault,
        DataValueType.Unspecified, DataUnit.Undefined, DisplayPrecisionType.Auto, 2);
      this.SetParameter(KeyMSMSMatchedIonScore, tmpParameter);
      tmpParameter = this.GetParameter(KeyMSMSMatchedIonScore) as DoubleParameter;
      tmpParameter.ConversionSupport = ConversionSupport.None;
      DoubleParameterLimit tmpParameterLimit = new DoubleParameterLimit(0, 100, LimitType.HardLowerHardUpper, LimitType.HardLowerHardUpper);
      tmpParameter.SetLimits(tmpParameterLimit);
      tmpParameter.DisplayName = Properties.Resource.PSetMsScore_MSMSMatchedIonScore;
    }

    /// <summary>
    /// The top-peak count is a whole number with default 25 and limit values 1 and 100. Its second
    /// limit type is None where the double scoring entries use HardLowerHardUpper, and its last
    /// constructor argument is 0 where the scores pass 2.
    /// </summary>
    private void CreateUseTopPeakParameter()
    {
      LongParameter tmpParameter = new LongParameter(PSetSequenceMatching.m_useTopPeakDefault, PSetSequenceMatching.m_useTopPeakDefault,
        DataValueType.Unspecified, DataUnit.Undefined, DisplayPrecisionType.Auto, 0);
      this.SetParameter(KeyUseTopPeak, tmpParameter);
      tmpParameter = this.GetParameter(KeyUseTopPeak) as LongParameter;
      tmpParameter.ConversionSupport = ConversionSupport.None;
      LongParameterLimit tmpParameterLimit = new LongParameterLimit(1, 100, LimitType.HardLowerHardUpper, LimitType.None);
      tmpParameter.SetLimits(tmpParameterLimit);
      tmpParameter.DisplayName = Properties.Resource.PSetMsScore_UseTopPeak;
    }

    /// <summary>
    /// The default 0.0 sits exactly on the lower bound of the 0 to 100 limit.
    /// </summary>
    private void CreateMSMSScoreThresholdParameter()
    {
      DoubleParameter tmpParameter = new DoubleParameter(PSetSequenceMatching.m_msmsScoreThresholdDefault, PSetSequenceMatching.m_msmsScoreThresholdDefault,
        DataValueType.Unspecified, DataUnit.Undefined, DisplayPrecisionType.Auto, 2);
      this.SetParameter(KeyMSMSScoreThreshold, tmpParameter);
      tmpParameter = this.GetParameter(KeyMSMSScoreThreshold) as DoubleParameter;
      tmpParameter.ConversionSupport = ConversionSupport.None;
      DoubleParameterLimit tmpParameterLimit = new DoubleParameterLimit(0, 100, LimitType.HardLowerHardUpper, LimitType.HardLowerHardUpper);
      tmpParameter.SetLimits(tmpParameterLimit);
      tmpParameter.DisplayName = Properties.Resource.PSetMsScore_MSMSScoreThreshold;
    }

    /// <summary>
    /// Before the base lookup, this adds the default entry for any MS/MS window or scoring key the
    /// set does not hold, so a set copied from a source without those entries still answers those
    /// properties. The MS unit and the MS window sizes have no such branch and are made only by the
    /// default constructor. A key already present is left as it is, and a lazily added entry does
    /// not update the reportable flags.
    /// </summary>
    protected override IParameter VGetParameter(string key)
    {

      // Keys are compared with string equality, so callers must pass the same text as the public
      // key fields for a missing entry to be created.
      if (key == KeyMSMSDeltaWindowSizeDa)
      {
        if (!ContainsKey(key))
        {
          this.CreateMSMSDeltaWindowSizeDaParameter();
        }
      }
      else if (key == KeyMSMSDeltaWindowSizePpm)
      {
        if (!ContainsKey(key))
        {
          this.CreateMSMSDeltaWindowSizePpmParameter();
        }
      }
      else if (key == KeyMSMSMassWindow)
      {
        if (!ContainsKey(key))
        {
          this.CreateMSMSMassWindowParameter();
        }
      }
      else if (key == KeyMSScore)
      {
        if (!ContainsKey(key))
        {
          this.CreateMSScoreParameter();
        }
      }
      else if (key == KeyMSMSScore)
      {
        if (!ContainsKey(key))
        {
          this.CreateMSMSScoreParameter();
        }
      }
      else if (key == KeyMSMSScoredPeakIntensity)
      {
        if (!ContainsKey(key))
        {
          this.CreateMSMSScoredPeakIntensityParameter();
        }
      }
      else if (key == KeyMSMSMatchedIonScore)
      {
        if (!ContainsKey(key))
        {
          this.CreateMSMSMatchedIonScoreParameter();
        }
      }
      else if (key == KeyUseTopPeak)
      {
        if (!ContainsKey(key))
        {
          this.CreateUseTopPeakParameter();
        }
      }
      else if (key == KeyMSMSScoreThreshold)
      {
        if (!ContainsKey(key))
        {
          this.CreateMSMSScoreThresholdParameter();
        }
      }
      // Every path ends here, so a key with no branch, or one already present, is resolved by the
      // base set alone.
      return base.VGetParameter(key);
    }

  }
}
