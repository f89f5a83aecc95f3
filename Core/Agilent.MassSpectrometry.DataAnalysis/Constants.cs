namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Names the program's parts share.</summary>
    public static class Constants
    {
        /// <summary>The feature configuration keys that make compound finding settings read-only.</summary>
        public static class AppFeatures
        {
            public const string FindCompoundsByFormula = "FindCompoundsByFormula";
            public const string FindCompoundsByFormulaStrict = "FindCompoundsByFormulaStrict";
            public const string FindCompoundsByMass = "FindCompoundsByMass";
            public const string FindCompoundsByExactMass = "FindCompoundsByExactMass";
        }
    }
}
