using System;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How a line is drawn: its colour, dash pattern and weight (in pixels).
    /// </summary>
    public interface ILineDefinition
    {
        Color Color { get; set; }

        LinePattern Pattern { get; set; }

        double Weight { get; set; }

        /// <summary>A copy of this definition.</summary>
        ILineDefinition Clone();
    }

    /// <summary>
    /// A line's colour, dash pattern and weight; by default a solid black line of weight 1.
    /// Two definitions are equal when all three are.
    /// </summary>
    [Serializable]
    public class LineDefinition : ILineDefinition
    {
        private Color m_color = Color.Black;
        private LinePattern m_pattern = LinePattern.Solid;
        private double m_weight = 1.0;

        public LineDefinition()
        {
        }

        public LineDefinition(Color color, LinePattern pattern, double weight)
        {
            m_color = color;
            m_pattern = pattern;
            m_weight = weight;
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public LinePattern Pattern
        {
            get { return m_pattern; }
            set { m_pattern = value; }
        }

        public double Weight
        {
            get { return m_weight; }
            set { m_weight = value; }
        }

        public ILineDefinition Clone()
        {
            return new LineDefinition(m_color, m_pattern, m_weight);
        }

        /// <summary>Takes the colour, pattern and weight of the other definition.</summary>
        public void CopyFrom(ILineDefinition other)
        {
            m_color = other.Color;
            m_pattern = other.Pattern;
            m_weight = other.Weight;
        }

        public override bool Equals(object obj)
        {
            ILineDefinition other = obj as ILineDefinition;
            return other != null && other.Color.ToArgb() == m_color.ToArgb() && other.Pattern == m_pattern && other.Weight == m_weight;
        }

        public override int GetHashCode()
        {
            return m_color.ToArgb() ^ ((int)m_pattern << 24) ^ m_weight.GetHashCode();
        }

        public override string ToString()
        {
            return m_color.Name + ", " + m_pattern + ", " + m_weight;
        }
    }
}
