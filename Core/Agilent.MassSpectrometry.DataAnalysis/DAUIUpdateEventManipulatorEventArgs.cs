/*
 * Carries the event manipulator being pushed or popped to handlers of the context's start and end
 * events; the value is set at construction and is read-only afterwards.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    using Agilent.MassSpectrometry.EventManipulating.Model;

    internal sealed class DAUIUpdateEventManipulatorEventArgs : EventArgs
    {
        private IEventManipulator manipulator;
        
        internal DAUIUpdateEventManipulatorEventArgs(IEventManipulator em)
        {
            manipulator = em;
        }

        internal IEventManipulator EventManipulator
        {
            get{return manipulator;}
        }
    }
}
