/*
 * Holds two settings objects that place annotations. Anchored ones store the data point the
 * pointer aims at, plus how the pointer looks. Floating ones store a position in percent of the
 * pane. Each class has a copy constructor that copies every field, and Clone goes through it. All
 * fields are value types, so a clone shares nothing mutable with its source.
 */
using System;
using System.Drawing;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How an anchored annotation points at its data point: the point (data units) and the
    /// pointer's look.
    /// </summary>
    [Serializable]
    public class AnchoredProperties : ICloneable
    {
        private double m_tipDataX;
        private double m_tipDataY;
        /// <summary>
        /// A new anchored annotation shows a solid black arrow pointer of weight 1 until these are
        /// changed.
        /// </summary>
        private bool m_showPointer = true;
        private PointerTip m_pointerTip = PointerTip.Arrow;
        private Color m_pointerColor = Color.Black;
        private LinePattern m_linePattern = LinePattern.Solid;
        private double m_lineWeight = 1.0;

        public AnchoredProperties()
        {
        }

        /// <summary>
        /// Source must not be null. All seven fields are copied, and because each is a value type,
        /// later changes to either object don't reach the other.
        /// </summary>
        public AnchoredProperties(AnchoredProperties source)
        {
            m_tipDataX = source.m_tipDataX;
            m_tipDataY = source.m_tipDataY;
            m_showPointer = source.m_showPointer;
            m_pointerTip = source.m_pointerTip;
            m_pointerColor = source.m_pointerColor;
            m_linePattern = source.m_linePattern;
            m_lineWeight = source.m_lineWeight;
        }

        /// <summary>X of the point the pointer points at (data units).</summary>
        public double TipDataX
        {
            get { return m_tipDataX; }
            set { m_tipDataX = value; }
        }

        /// <summary>Y of the point the pointer points at (data units).</summary>
        public double TipDataY
        {
            get { return m_tipDataY; }
            set { m_tipDataY = value; }
        }

        public bool ShowPointer
        {
            get { return m_showPointer; }
            set { m_showPointer = value; }
        }

        public PointerTip PointerTip
        {
            get { return m_pointerTip; }
            set { m_pointerTip = value; }
        }

        public Color PointerColor
        {
            get { return m_pointerColor; }
            set { m_pointerColor = value; }
        }

        public LinePattern LinePattern
        {
            get { return m_linePattern; }
            set { m_linePattern = value; }
        }

        public double LineWeight
        {
            // Stored as given; no range is applied here.
            get { return m_lineWeight; }
            set { m_lineWeight = value; }
        }

        public object Clone()
        {
            return new AnchoredProperties(this);
        }
    }

    /// <summary>Where a floating annotation sits: in percent of its pane's width and height.</summary>
    [Serializable]
    public class FloatingProperties : ICloneable
    {
        /// <summary>
        /// Both start at 0 and are not range-checked here, so values outside 0 to 100 are stored as
        /// given.
        /// </summary>
        private double m_relPercentageX;
        private double m_relPercentageY;

        public FloatingProperties()
        {
        }

        /// <summary>
        /// Source must not be null; both percentages are copied.
        /// </summary>
        public FloatingProperties(FloatingProperties source)
        {
            m_relPercentageX = source.m_relPercentageX;
            m_relPercentageY = source.m_relPercentageY;
        }

        public double RelPercentageX
        {
            get { return m_relPercentageX; }
            set { m_relPercentageX = value; }
        }

        public double RelPercentageY
        {
            get { return m_relPercentageY; }
            set { m_relPercentageY = value; }
        }

        public object Clone()
        {
            return new FloatingProperties(this);
        }
    }
}
