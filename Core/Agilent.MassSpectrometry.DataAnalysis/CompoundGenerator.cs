using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// A helper class that contains reusable compounds processing code.
  /// </summary>
  internal static class CompoundGenerator
  {
    #region Static Methods
    public static ICompound Compound(string analysisFile)
    {
      // New compounds are always typed Mass and tagged with the analysis file they came from.
      ICompound cpd = new Compound();
      cpd.CpdSpectralTypes = CpdSpectralTypes.Mass;
      cpd.DataFileName = analysisFile;

      return cpd;
    }
    #endregion
  }
}
