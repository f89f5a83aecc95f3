using Agilent.MassSpectrometry.Utilities;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Interface implemented by the Export Manager
    /// </summary>
    public interface IExportManager : IInterruptAlgorithm
    {
        /// <summary>
        /// Runs an export with the given settings. It can be interrupted through
        /// IInterruptAlgorithm.
        /// </summary>
        void Export(IExportSettings p);
    }

    /// <summary>
    /// Interface implemented by Export Manager and Export Report
    /// </summary>
    public interface IExport : IInterruptAlgorithm
    {
        /// <summary>
        /// Runs an export with the given settings. It can be interrupted through
        /// IInterruptAlgorithm.
        /// </summary>
        void Export(IExportSettings p);
    }
}
