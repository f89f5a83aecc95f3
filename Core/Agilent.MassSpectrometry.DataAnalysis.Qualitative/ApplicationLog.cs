using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// defines a Log class that will record the last user actions, up to its capacity,
    /// and writes them out to the trace
    /// </summary>
    internal class ApplicationLog
    {
        #region Private member variables
        /// <summary>
        /// Oldest entries are dropped once Count reaches this limit, so at most capacity actions
        /// are kept.
        /// </summary>
        private int m_capacity;
        private Queue<string> m_logQueue;
        #endregion

        #region Internal Methods

        internal ApplicationLog(int capacity)
        {
            // Zero or negative capacity is rejected because the queue could never hold an entry.
            if (capacity <= 0)
                throw new ArgumentException("Not valid capacity :" + capacity.ToString());

            m_capacity = capacity;

            // create the queue
            m_logQueue = new Queue<string>();
        }

        internal void Append(string message)
        {
            // if the capacity is already reached
            // dequeue an item. Then enqueue new item
            if (m_logQueue.Count >= m_capacity)
                m_logQueue.Dequeue();

            // Each entry is stamped with local time when appended, not when written to the trace.
            m_logQueue.Enqueue(DateTime.Now.ToString() + " : " + message);
        }

        /// <summary>
        /// Writes the recorded actions to the trace.
        /// </summary>
        internal void WriteLogToTrace()
        {
            Trace.WriteLine("__________________________Application (applogic) log starts___________________");
            Trace.WriteLine(string.Format("Writing last {0} application actions recorded", m_logQueue.Count));

            // Writes a snapshot in oldest-first order.
            foreach (string msg in m_logQueue.ToArray())
            {
                Trace.WriteLine(msg);
            }

            Trace.WriteLine("__________________________Application (Applogic) log ends_____________________");

        }
        #endregion
    }
}
