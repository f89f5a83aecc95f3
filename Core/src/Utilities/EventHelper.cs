using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Raises events: each handler of the event's invocation list is called on its own, so a
    /// failing handler does not keep the others from being called.
    /// </summary>
    public static class EventHelper
    {
        /// <summary>
        /// Calls every handler of the event on the calling thread and waits for each.
        /// </summary>
        /// <param name="eventDelegate">The event (may be null when nobody listens).</param>
        /// <param name="args">The arguments handed to each handler (sender first).</param>
        public static void FireEventSynchronously(Delegate eventDelegate, params object[] args)
        {
            if (eventDelegate == null)
            {
                return;
            }
            foreach (Delegate handler in eventDelegate.GetInvocationList())
            {
                try
                {
                    handler.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    System.Diagnostics.Trace.WriteLine(Tm.Caught + ": " + ex.InnerException);
                }
            }
        }

        /// <summary>
        /// Calls every handler of the event without waiting: a handler that is a control's method
        /// is posted to the control's thread; any other runs on a thread-pool thread.
        /// </summary>
        /// <param name="eventDelegate">The event (may be null when nobody listens).</param>
        /// <param name="args">The arguments handed to each handler (sender first).</param>
        public static void FireEventAsynchronously(Delegate eventDelegate, params object[] args)
        {
            if (eventDelegate == null)
            {
                return;
            }
            foreach (Delegate handler in eventDelegate.GetInvocationList())
            {
                Delegate target = handler;
                System.ComponentModel.ISynchronizeInvoke sync = target.Target as System.ComponentModel.ISynchronizeInvoke;
                System.Windows.Forms.Control control = sync as System.Windows.Forms.Control;
                if (control != null && control.IsHandleCreated)
                {
                    control.BeginInvoke(target, args);
                }
                else
                {
                    System.Threading.ThreadPool.QueueUserWorkItem(delegate
                    {
                        try
                        {
                            target.DynamicInvoke(args);
                        }
                        catch (System.Reflection.TargetInvocationException ex)
                        {
                            System.Diagnostics.Trace.WriteLine(Tm.Caught + ": " + ex.InnerException);
                        }
                    });
                }
            }
        }
    }
}
