namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  using Agilent.MassSpectrometry.DataAnalysis.Core;

  /// <summary>
  /// Represents the settings for doing chromatogram smoothing.  This currently
  /// supports Gaussian and moving average (boxcar) smoothing as well as the
  /// matched filter approach.
  /// </summary>
  [System.Serializable]
  public class PSetQualSmoothChromatogram : PSetSmoothing
  {
    // Version
    private readonly int m_version;

    public PSetQualSmoothChromatogram()
    {
      //
      // Ensure the gaussian width is set to DataUnit.Minute, and 5.
      //
      IDoubleParameter widthOriginal = GetParameter(KeyGaussianWidth) as IDoubleParameter;
      // The Gaussian width is replaced with a new parameter of 5.0 minutes (value and default)
      // shown to 3 significant digits, with no unit conversion. Its display name, usage key and
      // limits are copied from the base so only the unit and value change.
      IDoubleParameter width = new DoubleParameter(5.0, 5.0, DataValueType.AcqTime, DataUnit.Minute, DisplayPrecisionType.SignificantDigits, 3);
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
      // A function width of 15 is both the value and the default, so SetToDefault also gives 15.
      functionWidth.Value = 15;
      functionWidth.DefaultValue = 15;
      SetParameter(KeyFunctionWidth, functionWidth);
    }
    
    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="source">The parameter set to copy from</param>
    public PSetQualSmoothChromatogram(PSetQualSmoothChromatogram source) : base(source) { }


    /// <summary>
    /// Returns a new PSetSmoothing representing a copy of this PSetSmoothing.
    /// </summary>
    /// <returns>A new PSetSmoothing representing a copy of this PSetSmoothing</returns>
    protected override IParameter MakeClone()
    {
      return new PSetQualSmoothChromatogram(this);
    }
  }
}
