namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// Expresses the energy type
  /// </summary>
  public enum EnergyType
  {
    /// <summary>
    /// Unknown energy
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Fragmentor Voltage
    /// </summary>
    FV,
    /// <summary>
    /// Collision Energy
    /// </summary>
    CE
  }
}
