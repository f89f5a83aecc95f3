namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Expresses the type of the target, and connotes the form in which the search target was expressed when it was given
  /// </summary>
  public enum TargetType
  {
    /// <summary>
    /// None
    /// </summary>
    Unspecified = 0,
    /// <summary>
    /// Neutral molecular formula
    /// </summary>
    NeutralFormula,
    /// <summary>
    /// Anion(ic) molecular formula
    /// </summary>
    AnionFormula,
    /// <summary>
    /// Cation(ic) molecular forumla
    /// </summary>
    CationFormula,
    /// <summary>
    /// Ion pattern
    /// </summary>
    IonPattern,
    /// <summary>
    /// Neutral mass
    /// </summary>
    NeutralMass,
    /// <summary>
    /// Existing compound
    /// </summary>
	ExistingCompound
  }
}
