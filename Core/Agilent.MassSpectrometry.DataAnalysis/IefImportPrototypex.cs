/*
 * Declares a public class with no members beyond an empty parameterless constructor.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class IefImportPrototypex
    {
        public IefImportPrototypex()
        {
        }
    }
}
