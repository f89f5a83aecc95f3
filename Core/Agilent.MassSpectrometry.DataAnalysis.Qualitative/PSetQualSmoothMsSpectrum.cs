namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  using Agilent.MassSpectrometry.DataAnalysis.Core;

  /// <summary>
  /// Represents the settings for doing mass spectrum smoothing.  This currently
  /// supports Gaussian and moving average (boxcar) smoothing as well as the
  /// matched filter approach.
  /// </summary>
  [System.Serializable]
  public class PSetQualSmoothMsSpectrum : PSetSmoothing
  {
    // Version
    private readonly int m_version;

    public PSetQualSmoothMsSpectrum()
    {
      //
      // Ensure the gaussian width is set to DataUnit.DeltaMassUnit, and 3.5.
      //
      IDoubleParameter widthOriginal = GetParameter(KeyGaussianWidth) as IDoubleParameter;
      // The spectrum Gaussian width is a plain double of 3.5 in delta-mass units with 2
      // significant digits. Limits, name and usage key are copied from the base parameter, and no
      // unit conversion is applied.
      IDoubleParameter width = new DoubleParameter(3.5, 3.5, DataValueType.Double, DataUnit.DeltaMassUnit, DisplayPrecisionType.SignificantDigits, 2);
      width.DisplayName = widthOriginal.DisplayName;
      width.UsageKey = widthOriginal.UsageKey;
      width.ConversionSupport = ConversionSupport.NoConversion;
      width.SetLimits(widthOriginal.Limits);
      SetParameter(KeyGaussianWidth, width);

      // Set the smoothing function type to Gaussian
      IEnumParameter<SmoothingFunctionType> type = GetParameter(KeySmoothFunction).Clone() as IEnumParameter<SmoothingFunctionType>;
      type.Value = SmoothingFunctionType.Gaussian;
      type.DefaultValue = SmoothingFunctionType.Gaussian;
      SetParameter(KeySmoothFunction, type);

      //
      // Ensure the function width is set to 15
      //
      ILongParameter functionWidth = GetParameter(KeyFunctionWidth).Clone() as ILongParameter;
      // The spectrum function width is 15 as both value and default, the same as for
      // chromatograms.
      functionWidth.Value = 15;
      functionWidth.DefaultValue = 15;
      SetParameter(KeyFunctionWidth, functionWidth);
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="source">The parameter set to copy from</param>
    public PSetQualSmoothMsSpectrum(PSetQualSmoothMsSpectrum source) : base(source) { }


    /// <summary>
    /// Returns a new PSetSmoothing representing a copy of this PSetSmoothing.
    /// </summary>
    /// <returns>A new PSetSmoothing representing a copy of this PSetSmoothing</returns>
    protected override IParameter MakeClone()
    {
      return new PSetQualSmoothMsSpectrum(this);
    }
  }
}
