/*
 * Extends the default event context so that each push of an event manipulator raises
 * ManipulatorStart and each pop raises ManipulatorEnd. Both events carry the manipulator in their
 * arguments, and nothing is raised when no handler is attached.
 */
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    using Agilent.MassSpectrometry.EventManipulating.Model;

    /// <summary>
    ///		DAPlotControl's default event context
    /// </summary>
    internal sealed class DAUIUpdateDefaultEventContext : DefaultEventContext
    {
        internal event DAUIUpdateEventManipulatorEventHandler ManipulatorStart;
        internal event DAUIUpdateEventManipulatorEventHandler ManipulatorEnd;
        
        public override void Push(IEventManipulator em)
        {
            // The base push runs first, so ManipulatorStart handlers see the manipulator already
            // pushed.
            base.Push(em);
            this.OnManipulatorStart(new DAUIUpdateEventManipulatorEventArgs(em));
            
        }

        public override void Pop(IEventManipulator em)
        {
            // ManipulatorEnd likewise fires only after the base pop has completed.
            base.Pop(em);
            this.OnManipulatorEnd(new DAUIUpdateEventManipulatorEventArgs(em));
            
        }

        private void OnManipulatorStart(DAUIUpdateEventManipulatorEventArgs e)
        {
            if(this.ManipulatorStart != null)
                this.ManipulatorStart(this,e);
        }

        private void OnManipulatorEnd(DAUIUpdateEventManipulatorEventArgs e)
        {
            if(this.ManipulatorEnd != null)
                this.ManipulatorEnd(this,e);
        }
        
    }
}
