/*
 * Holds four numeric coefficients for sequence match scoring: an MS pair and an MS/MS pair, each
 * given once in milli-daltons and once in ppm. They are stored as DoubleParameter entries in the
 * base ParameterSet under the public string keys, so the set itself holds all state. The
 * constructor creates all four with their defaults and limits, and both constructors then mark
 * every entry reportable. Each property reads or writes the Value of the entry it finds through
 * the indexer, and Clone goes through MakeClone, which uses the copy constructor.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Properties;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  [Serializable ()]
  public class PSetSequenceMatchScoring : ParameterSet, IPSetSequenceMatchScoring
  {
    /// <summary>
    /// These strings are the names the entries live under in the set; the constructor, the
    /// properties, UpdateReportableFlags and any caller reading the set by key must use the same
    /// text.
    /// </summary>
    public static readonly string KeymsMassCoeffMDa = @"msMassCoeffMDa";
    public static readonly string KeymsMassCoeffPpm = @"msMassCoeffPpm";
    public static readonly string KeymsMsMassCoeffMDa = @"msMsMassCoeffMDa";
    public static readonly string KeymsMsMassCoeffPpm = @"msMsMassCoeffPpm";
    readonly int m_version;

    public PSetSequenceMatchScoring()
    {

      DoubleParameter msMassCoeffMDa = new DoubleParameter(2.0, 2.0, DataValueType.Real, DataUnit.MassAccuracyMilliDaltons, DisplayPrecisionType.Auto, 1);
      this.SetParameter(KeymsMassCoeffMDa, msMassCoeffMDa);
      // The entry is read back from the set after SetParameter, so the conversion, limit and
      // display name settings go to the object the set holds for this key; the same order repeats
      // for the other three coefficients.
      msMassCoeffMDa = this.GetParameter(KeymsMassCoeffMDa) as DoubleParameter;
      // With ConversionSupport.None, the mDa and ppm values stand as separate entries held side by
      // side, each with its own default.
      msMassCoeffMDa.ConversionSupport = ConversionSupport.None;
      // Each coefficient gets its own new limit object with bounds 0 and 100, typed
      // HardLowerHardUpper; the defaults 2.0, 5.6, 5.0 and 7.5 all lie inside that range.
      DoubleParameterLimit limit = new DoubleParameterLimit(0, 100, LimitType.HardLowerHardUpper, LimitType.HardLowerHardUpper);
      msMassCoeffMDa.SetLimits(limit);
      msMassCoeffMDa.DisplayName = BaseUtilities.GetResourceString("PSetSequenceMatchScoring_msMassCoeffMDa");
      
      DoubleParameter msMassCoeffPpm = new DoubleParameter(5.6, 5.6, DataValueType.Real, DataUnit.PartsPerMillion, DisplayPrecisionType.Auto, 1);
      this.SetParameter(KeymsMassCoeffPpm, msMassCoeffPpm);
      msMassCoeffPpm = this.GetParameter(KeymsMassCoeffPpm) as DoubleParameter;
      msMassCoeffPpm.ConversionSupport = ConversionSupport.None;
      limit = new DoubleParameterLimit(0, 100, LimitType.HardLowerHardUpper, LimitType.HardLowerHardUpper);
      msMassCoeffPpm.SetLimits(limit);
      msMassCoeffPpm.DisplayName = BaseUtilities.GetResourceString("PSetSequenceMatchScoring_msMassCoeffPpm");

      DoubleParameter msMsMassCoeffMDa = new DoubleParameter(5.0, 5.0, DataValueType.Real, DataUnit.MassAccuracyMilliDaltons, DisplayPrecisionType.Auto, 1);
      this.SetParameter(KeymsMsMassCoeffMDa, msMsMassCoeffMDa);
      msMsMassCoeffMDa = this.GetParameter(KeymsMsMassCoeffMDa) as DoubleParameter;
      msMsMassCoeffMDa.ConversionSupport = ConversionSupport.None;
      limit = new DoubleParameterLimit(0, 100, LimitType.HardLowerHardUpper, LimitType.HardLowerHardUpper);
      msMsMassCoeffMDa.SetLimits(limit);
      msMsMassCoeffMDa.DisplayName = BaseUtilities.GetResourceString("PSetSequenceMatchScoring_msMsMassCoeffMDa");
      
      DoubleParameter msMsMassCoeffPpm = new DoubleParameter(7.5, 7.5, DataValueType.Real, DataUnit.PartsPerMillion, DisplayPrecisionType.Auto, 1);
      this.SetParameter(KeymsMsMassCoeffPpm, msMsMassCoeffPpm);
      msMsMassCoeffPpm = this.GetParameter(KeymsMsMassCoeffPpm) as DoubleParameter;
      msMsMassCoeffPpm.ConversionSupport = ConversionSupport.None;
      limit = new DoubleParameterLimit(0, 100, LimitType.HardLowerHardUpper, LimitType.HardLowerHardUpper);
      msMsMassCoeffPpm.SetLimits(limit);
      msMsMassCoeffPpm.DisplayName = BaseUtilities.GetResourceString("PSetSequenceMatchScoring_msMsMassCoeffPpm");
      
      // Runs last because it reaches all four entries through the indexer and needs them to exist
      // already.
      UpdateReportableFlags();
    }

    public PSetSequenceMatchScoring(PSetSequenceMatchScoring source): base(source)
    {
      // After the base copy, all four coefficients are marked reportable again, whatever flags the
      // source held.
      UpdateReportableFlags();
    }

    public Double msMassCoeffMDa
    {
      get
      {
        // The as cast yields null if the key holds some other parameter type, and reading Value
        // then throws NullReferenceException; the setter and the other three properties behave the
        // same way.
        IDoubleParameter parameter = this[KeymsMassCoeffMDa] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        IDoubleParameter parameter = this[KeymsMassCoeffMDa] as IDoubleParameter;
        parameter.Value = value;
      }
    }
    public Double msMassCoeffPpm
    {
      get
      {
        IDoubleParameter parameter = this[KeymsMassCoeffPpm] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        IDoubleParameter parameter = this[KeymsMassCoeffPpm] as IDoubleParameter;
        parameter.Value = value;
      }
    }
    public Double msMsMassCoeffMDa
    {
      get
      {
        IDoubleParameter parameter = this[KeymsMsMassCoeffMDa] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        IDoubleParameter parameter = this[KeymsMsMassCoeffMDa] as IDoubleParameter;
        parameter.Value = value;
      }
    }
    public Double msMsMassCoeffPpm
    {
      get
      {
        IDoubleParameter parameter = this[KeymsMsMassCoeffPpm] as IDoubleParameter;
        return parameter.Value;
      }
      set
      {
        IDoubleParameter parameter = this[KeymsMsMassCoeffPpm] as IDoubleParameter;
        parameter.Value = value;
      }
    }
    /// <summary>
    /// Builds the copy through the copy constructor, so a clone also gets its reportable flags
    /// reset; Clone relies on this.
    /// </summary>
    protected override IParameter MakeClone()
    {
      return new PSetSequenceMatchScoring(this);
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


    private void UpdateReportableFlags()
    {
      this[KeymsMassCoeffMDa].IsReportable = true;
      this[KeymsMassCoeffPpm].IsReportable = true;

      this[KeymsMsMassCoeffMDa].IsReportable = true;
      this[KeymsMsMassCoeffPpm].IsReportable = true;
    }

    /// <summary>
    /// The shown MakeClone returns this class, which implements the interface, so the cast yields
    /// the new copy.
    /// </summary>
    public IPSetSequenceMatchScoring Clone()
    {
      return this.MakeClone() as IPSetSequenceMatchScoring;
    }

    public bool Equals(IPSetSequenceMatchScoring other)
    {
      // Equality is left entirely to the base set comparison; no member of this class adds to it.
      return base.Equals(other);
    }
  }
}
