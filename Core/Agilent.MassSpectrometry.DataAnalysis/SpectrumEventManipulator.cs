/*
 * A spectrum event manipulator that adds no behavior of its own; it only passes the event context
 * to DefaultEventManipulatorBase.
 */
using Agilent.MassSpectrometry.EventManipulating.Model;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
	/// Summary description for SpectrumEventManipulator.
	/// </summary>
	public class SpectrumEventManipulator : DefaultEventManipulatorBase
    {

        public SpectrumEventManipulator(IEventContext context): base(context)
        {
        }
    }

}
