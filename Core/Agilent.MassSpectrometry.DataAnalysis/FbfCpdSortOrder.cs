namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// The available sort orders for results of find by MSMS for compounds
  /// </summary>
  [System.Flags]
  public enum FbfCpdSortOrder
  {
    /// <summary>
    /// No sorting
    /// </summary>
    Unspecified = 0,
    /// <summary>
    /// Order corresponds to the sequence the target were given in
    /// </summary>
    TargetInputOrder = 1,
    /// <summary>
    /// Order by increasing mass
    /// </summary>
    NeutralMass = 2,
    /// <summary>
    /// Ordered by name of Compound
    /// </summary>
    CpdName = 4,
    /// <summary>
    /// Order by increasing expected rt
    /// </summary>
    ExpectedRt = 8
  }
}
