using System.Drawing;
using Agilent.MassSpectrometry.EventManipulating.Model;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Shift - Drag to pan within an axis
    /// </summary>
    public class DAPlotShiftEventManipulator : ShiftEventManipulator
    {
        /// <summary>
        /// contructor
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="axis">axis</param>
        /// <param name="startPoint">startPoint</param>
        public DAPlotShiftEventManipulator(IEventContext context, Axis axis, Point startPoint) : base(context, axis, startPoint) { }

        /// <summary>
        /// Ends event manipulating.
        /// </summary>
        public override void OnEnd()
        {
            base.OnEnd();
            // A pan counts as a zoom for this axis once it ends; a null axis passes a null
            // control.
            DAPlotEventManipulatorBase.SetZoomed(Axis != null ? Axis.PlotControl as UIUpdateDisplayPlotControlBase : null, Axis, true);
        }
    }
}
