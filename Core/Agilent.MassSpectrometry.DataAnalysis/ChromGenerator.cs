using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// A helper class that contains reusable chromatogram processing code.
  /// </summary>
  internal static class ChromGenerator
  {
    #region Static Methods

    /// <summary>
    /// Modifies a IMSChromDescription so it represents a MS Chromatogram.
    /// </summary>
    public static IMSChromDescription MSChromDescription(IMSChromDescription chromDesc)
    {
      // Works on a clone so the caller's description is left unchanged; the result is null if
      // Clone does not return an IMSChromDescription, and the next line then throws.
      IMSChromDescription msChrom = chromDesc.Clone() as IMSChromDescription;

      msChrom.ChromType = ChromType.MassSpec;
      // Forces stage 1 with scan type MS, so any MS/MS settings in the source description are
      // overwritten.
      msChrom.MSDetails.MSStage = 1;
      msChrom.MSDetails.MSScanType = MSScanType.MS;
      return msChrom;
    }


    #endregion Static Methods

  }
}
