using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Hands out line definitions (colours) in turn, one turn per key: each kind of data item
    /// (the key is its item type's name, or the command that asks) walks the list of line
    /// definitions from the first, and starts over after the last. The program keeps one cycle
    /// for all data (AppManager.CommonColorCycle) and one per analysis (Analysis.ColorCycle);
    /// an analysis drawn in one colour has a cycle that always gives that colour.
    /// Saved with an analysis's results (binary serialization), so a reopened analysis goes on
    /// where it stopped.
    /// </summary>
    [Serializable]
    public class LineCycle
    {
        private PSetLineDefinitions m_lineDefinitions;
        private ILineDefinition m_singleLine;
        private Dictionary<string, int> m_positions = new Dictionary<string, int>();

        /// <summary>
        /// A cycle over the default line definitions.
        /// </summary>
        public LineCycle()
            : this(new PSetLineDefinitions())
        {
        }

        /// <summary>
        /// A cycle over the given line definitions (a copy: later edits of the settings do not
        /// change a running cycle).
        /// </summary>
        public LineCycle(PSetLineDefinitions lineDefinitions)
        {
            if (lineDefinitions == null)
            {
                throw new ArgumentNullException("lineDefinitions");
            }
            m_lineDefinitions = lineDefinitions.Clone() as PSetLineDefinitions;
        }

        /// <summary>
        /// A cycle that gives the one line definition every time (an analysis drawn in its own
        /// colour); its line definitions are the given ones.
        /// </summary>
        public LineCycle(PSetLineDefinitions lineDefinitions, ILineDefinition singleLine)
            : this(lineDefinitions)
        {
            m_singleLine = singleLine == null ? null : singleLine.Clone();
        }

        /// <summary>
        /// The line definitions the cycle walks.
        /// </summary>
        public PSetLineDefinitions PSetLineDefinitions
        {
            get { return m_lineDefinitions; }
        }

        /// <summary>
        /// The one line definition this cycle gives, or null when it walks the list.
        /// </summary>
        public ILineDefinition SingleLine
        {
            get { return m_singleLine; }
        }

        /// <summary>
        /// The next line definition for the key (a copy, which the caller may keep); null when
        /// there are no line definitions.
        /// </summary>
        public ILineDefinition NextLine(string key)
        {
            if (m_singleLine != null)
            {
                return m_singleLine.Clone();
            }
            int count = m_lineDefinitions.ListCount;
            if (count <= 0)
            {
                return null;
            }
            key = key ?? string.Empty;
            int position;
            m_positions.TryGetValue(key, out position);
            if (position >= count)
            {
                position = 0;
            }
            ILineDefinition line = m_lineDefinitions.GetLineDefinition(position);
            m_positions[key] = position + 1;
            return line == null ? null : line.Clone();
        }

        /// <summary>
        /// The key's next turn starts from the first line definition.
        /// </summary>
        public void ResetCycle(string key)
        {
            m_positions.Remove(key ?? string.Empty);
        }

        /// <summary>
        /// Every key's next turn starts from the first line definition.
        /// </summary>
        public void ResetAllCycles()
        {
            m_positions.Clear();
        }

        /// <summary>
        /// A copy with the same line definitions and positions.
        /// </summary>
        public LineCycle Clone()
        {
            LineCycle copy = new LineCycle(m_lineDefinitions, m_singleLine);
            copy.m_positions = new Dictionary<string, int>(m_positions);
            return copy;
        }
    }
}
