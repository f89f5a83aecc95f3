/*
 * A manual peak change manipulator that adds no behaviour of its own. It passes the event context
 * and the manual integration object to its base and writes enter and finish trace lines around an
 * otherwise empty constructor.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using Agilent.MassSpectrometry.GUI.Plot;
    using Agilent.MassSpectrometry.EventManipulating.Model;
    using System.Diagnostics;
    using System.Windows.Forms;


    /// <summary>
    /// Manual Peak Change EventManupulaor
    /// </summary>
    internal class DAPlotManualPeakChangeEventManipulator : DAPlotManuanIntegrationEventManipulator
    {
        private const string CatBase = "DAPlotManualPeakChangeEventManipulator";
        private const string CatEnter = "[ENTER] DAPlotManualPeakChangeEventManipulator";
        private const string CatFinish = "[FINISH] DAPlotManualPeakChangeEventManipulator";
        private const string CatVerbose = "[VERBOSE] DAPlotManualPeakChangeEventManipulator";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DAPlotManualPeakChangeEventManipulator(IEventContext context, IManualIntegration manualIntegration)
            : base(context, manualIntegration)
        {
            // The base constructor has already run when these lines are written, so the trace
            // brackets only this empty body.
            Trace.WriteLineIf(ts.TraceInfo, "Enter - Constructor", CatEnter);
            Trace.WriteLineIf(ts.TraceInfo, "Finish - Constructor", CatFinish);
        }
    }
}
