/*
 * Bounded last-in, first-out store of IQualCommand objects, kept in a list with the top of the
 * stack at the end. Pushing past capacity drops the oldest entry at index 0.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal class CommandStack
    {

        #region Private member Varibales
        private int m_capacity;
        private List<IQualCommand> m_commandList = new List<IQualCommand>();
        #endregion

        #region Constructors

        public CommandStack(int capacity)
        {
            if (capacity <= 0)
                throw new ArgumentException("capacity should be > 0");

            m_capacity = capacity;
        }
        #endregion

        #region Public Methods

        public void Push(IQualCommand qualCmd)
        {
            // If we have hit the capacity,
            // then we remove one command from bottom of the stack
            if (m_commandList.Count >= m_capacity)
            {
                // Example: capacity 3 holding a, b, c; pushing d removes a, leaving b, c, d.
                m_commandList.RemoveAt(0);
            }

            // Push the command
            m_commandList.Add(qualCmd);
        }

        /// <summary>
        /// Count must be above zero. On an empty stack the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IQualCommand Pop()
        {
            // get the last command
            int last = m_commandList.Count - 1;
            IQualCommand item = m_commandList[last];

            // remove that command
            m_commandList.RemoveAt(last);

            // return to client
            return item;
        }

        public int Count
        {
            get { return m_commandList.Count; }
        }

        public List<IQualCommand> Peek(int n)
        {
            // if requesting command higher than count
            if (n > m_commandList.Count)
            {
                throw new ArgumentException();
            }

            List<IQualCommand> list = new List<IQualCommand>();
            // Walks from the top down, so with a, b, c stored, Peek(2) returns c then b without
            // removing them. An n of zero or less returns an empty list.
            for (int ind = m_commandList.Count - 1; ind >= m_commandList.Count - n; ind--)
            {
                list.Add(m_commandList[ind]);
            }

            return list;

        }

        public void Clear()
        {
            m_commandList.Clear();
        }
        #endregion
    }
}
