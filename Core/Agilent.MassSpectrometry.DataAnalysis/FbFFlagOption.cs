namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Expresses how a flag should be reacted
  /// </summary>
  public enum FbFFlagOption
  {
    /// <summary>
    /// Ignore such a flag
    /// </summary>
    Ignore,
    /// <summary>
    /// Issue warning
    /// </summary>
    Warn,
    /// <summary>
    /// Issue error
    /// </summary>
    Reject
  }
}
