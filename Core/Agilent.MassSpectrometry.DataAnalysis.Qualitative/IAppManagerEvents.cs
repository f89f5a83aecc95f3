using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Raised with memory status details when the memory level changes.
    /// </summary>
    public delegate void MemoryStatusEventHandler(object sender, MemoryStatusEventArgs e);
    /// <summary>
    /// Subscribe to these events to receive events from the AppBusinessManager.
    /// Memory management related events.
    /// </summary>
    public interface IAppManagerEvents
    {
        /// <summary>
        /// Triggers when data items are updated.
        /// </summary>
        event UpdatedDataItemsEventHandler UpdatedDataItems;

        /// <summary>
        /// Triggers when memory level changes, contains information about the memory status
        /// </summary>
        event MemoryStatusEventHandler MemoryStatusEvent;
    }
}
