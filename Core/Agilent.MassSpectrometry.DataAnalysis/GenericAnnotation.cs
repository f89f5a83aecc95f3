using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// What the text, image and caliper annotations share: an id, where the body sits (a data
    /// point when anchored, a place of the pane in percent when floating), the body size in pixels,
    /// the pointer of an anchored annotation, and the body rectangle of the last drawing, which the
    /// selection decorators frame and hit-test.
    /// </summary>
    [Serializable]
    public abstract class GenericAnnotation : IAnnotation
    {
        private int m_id;
        private AnnotationType m_type = AnnotationType.Anchored;
        private double m_bodyXDC;
        private double m_bodyYDC;
        private double m_bodyW;
        private double m_bodyH;
        private AnchoredProperties m_anchored = new AnchoredProperties();
        private FloatingProperties m_floating = new FloatingProperties();
        private Orientation m_orientation = Orientation.Normal;
        private bool m_ghost;
        private bool m_merged;
        [NonSerialized]
        private INormalizationInfo m_normalization;
        [NonSerialized]
        private Rectangle m_bodyRectangle;
        [NonSerialized]
        private Point m_tipPoint;
        [NonSerialized]
        private bool m_drawn;

        protected GenericAnnotation()
        {
        }

        protected GenericAnnotation(GenericAnnotation source)
        {
            if (source == null)
            {
                return;
            }
            m_id = source.m_id;
            m_type = source.m_type;
            m_bodyXDC = source.m_bodyXDC;
            m_bodyYDC = source.m_bodyYDC;
            m_bodyW = source.m_bodyW;
            m_bodyH = source.m_bodyH;
            m_anchored = new AnchoredProperties(source.m_anchored);
            m_floating = new FloatingProperties(source.m_floating);
            m_orientation = source.m_orientation;
            m_ghost = source.m_ghost;
            m_merged = source.m_merged;
            m_normalization = source.m_normalization;
        }

        public int Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public AnnotationType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public double BodyXDC
        {
            get { return m_bodyXDC; }
            set { m_bodyXDC = value; }
        }

        public double BodyYDC
        {
            get { return m_bodyYDC; }
            set { m_bodyYDC = value; }
        }

        public virtual double BodyW
        {
            get { return m_bodyW; }
            set { m_bodyW = value; }
        }

        public virtual double BodyH
        {
            get { return m_bodyH; }
            set { m_bodyH = value; }
        }

        public AnchoredProperties AnchoredProperties
        {
            get { return m_anchored; }
        }

        public FloatingProperties FloatingProperties
        {
            get { return m_floating; }
        }

        /// <summary>How the body is turned.</summary>
        public Orientation AnnotationOrientation
        {
            get { return m_orientation; }
            set { m_orientation = value; }
        }

        /// <summary>An annotation being added: drawn with a dashed frame until the user confirms it.</summary>
        public bool IsGhostAnnotation
        {
            get { return m_ghost; }
            set { m_ghost = value; }
        }

        /// <summary>
        /// An annotation that stands for several selected ones in the properties dialog; its
        /// values that differ among them hold "leave unchanged" marks.
        /// </summary>
        public bool IsMergedAnnotation
        {
            get { return m_merged; }
            set { m_merged = value; }
        }

        /// <summary>The normalization of the data the annotation is drawn over (set before each drawing).</summary>
        public INormalizationInfo NormalizationInformation
        {
            get { return m_normalization; }
            set { m_normalization = value; }
        }

        /// <summary>The body's rectangle (control pixels) of the last drawing; empty before it.</summary>
        public Rectangle BodyRectangle
        {
            get { return m_drawn ? m_bodyRectangle : Rectangle.Empty; }
        }

        /// <summary>The pointer's tip (control pixels) of the last drawing.</summary>
        public Point TipPoint
        {
            get { return m_tipPoint; }
        }

        /// <summary>Whether the last drawing drew a pointer.</summary>
        public bool PointerDrawn
        {
            get { return m_drawn && m_type == AnnotationType.Anchored && m_anchored.ShowPointer; }
        }

        /// <summary>
        /// Takes a new body place (pane pixels) as the floating place: X in percent of the pane's
        /// width, Y in percent of its plot area's height.
        /// </summary>
        public void UpdateFloatPosition(Pane pane, Point bodyPoint)
        {
            if (pane == null)
            {
                return;
            }
            int width = pane.Bounds.Width;
            int height = pane.PlotArea.Bounds.Height;
            if (width > 0)
            {
                m_floating.RelPercentageX = bodyPoint.X * 100.0 / width;
            }
            if (height > 0)
            {
                m_floating.RelPercentageY = bodyPoint.Y * 100.0 / height;
            }
        }

        /// <summary>The body's top-left corner in control pixels.</summary>
        protected virtual Point BodyLocation(Pane pane)
        {
            if (m_type == AnnotationType.Floating)
            {
                Point panePoint = new Point((int)(m_floating.RelPercentageX * pane.Bounds.Width / 100.0),
                                            (int)(m_floating.RelPercentageY * pane.PlotArea.Bounds.Height / 100.0));
                return pane.PanePointToControlPoint(panePoint);
            }
            return pane.PanePointToControlPoint(pane.DataToPoint(m_bodyXDC, m_bodyYDC));
        }

        /// <summary>The body's size in pixels (text is measured with the graphics when there is one).</summary>
        protected abstract Size BodySize(Graphics graphics);

        /// <summary>Draws the body into its rectangle.</summary>
        protected abstract void DrawBody(Graphics graphics, Rectangle body);

        /// <summary>The rectangle the annotation covers (control pixels); the body unless overridden.</summary>
        protected virtual Rectangle HitRectangle(Pane pane)
        {
            return ComputeBody(pane, null);
        }

        private Rectangle ComputeBody(Pane pane, Graphics graphics)
        {
            Point location = BodyLocation(pane);
            Size size = BodySize(graphics);
            m_bodyRectangle = new Rectangle(location, size);
            return m_bodyRectangle;
        }

        public virtual void Draw(Graphics graphics, Pane pane, Rectangle paneRectangle)
        {
            if (graphics == null || pane == null)
            {
                return;
            }
            Rectangle body = ComputeBody(pane, graphics);
            m_drawn = true;
            if (m_type == AnnotationType.Anchored && m_anchored.ShowPointer)
            {
                m_tipPoint = pane.PanePointToControlPoint(pane.DataToPoint(m_anchored.TipDataX, m_anchored.TipDataY));
                DrawPointer(graphics, body, m_tipPoint);
            }
            DrawBody(graphics, body);
            if (m_ghost)
            {
                using (Pen pen = new Pen(Color.Gray))
                {
                    pen.DashStyle = DashStyle.Dash;
                    graphics.DrawRectangle(pen, body);
                }
            }
        }

        private void DrawPointer(Graphics graphics, Rectangle body, Point tip)
        {
            if (body.Contains(tip))
            {
                return;
            }
            // The pointer leaves the body at the point of its edge nearest to the tip.
            Point from = new Point(Math.Max(body.Left, Math.Min(body.Right, tip.X)), Math.Max(body.Top, Math.Min(body.Bottom, tip.Y)));
            Color color = m_anchored.PointerColor.IsEmpty ? Color.Black : m_anchored.PointerColor;
            float weight = (float)Math.Max(1.0, double.IsInfinity(m_anchored.LineWeight) ? 1.0 : m_anchored.LineWeight);
            using (Pen pen = new Pen(color, weight))
            {
                pen.DashStyle = ToDashStyle(m_anchored.LinePattern);
                if (m_anchored.PointerTip == PointerTip.Arrow)
                {
                    pen.CustomEndCap = new AdjustableArrowCap(4, 4);
                }
                graphics.DrawLine(pen, from, tip);
            }
        }

        internal static DashStyle ToDashStyle(LinePattern pattern)
        {
            switch (pattern)
            {
                case LinePattern.Dashed: return DashStyle.Dash;
                case LinePattern.DashDot: return DashStyle.DashDot;
                case LinePattern.DashDotDot: return DashStyle.DashDotDot;
                case LinePattern.Dotted: return DashStyle.Dot;
                default: return DashStyle.Solid;
            }
        }

        public virtual bool IsHit(int xcc, int ycc, Pane pane)
        {
            if (pane == null)
            {
                return false;
            }
            Rectangle rectangle = HitRectangle(pane);
            rectangle.Inflate(2, 2);
            return rectangle.Contains(xcc, ycc);
        }

        public virtual bool IsHit(Rectangle rectangle, Pane pane)
        {
            if (pane == null)
            {
                return false;
            }
            return rectangle.IntersectsWith(HitRectangle(pane));
        }

        public abstract object Clone();

        public override bool Equals(object obj)
        {
            GenericAnnotation other = obj as GenericAnnotation;
            if (other == null || other.GetType() != GetType())
            {
                return false;
            }
            return m_id == other.m_id && m_type == other.m_type && m_bodyXDC == other.m_bodyXDC && m_bodyYDC == other.m_bodyYDC
                && m_bodyW == other.m_bodyW && m_bodyH == other.m_bodyH && m_orientation == other.m_orientation
                && m_ghost == other.m_ghost && m_merged == other.m_merged
                && m_anchored.TipDataX == other.m_anchored.TipDataX && m_anchored.TipDataY == other.m_anchored.TipDataY
                && m_anchored.ShowPointer == other.m_anchored.ShowPointer && m_anchored.PointerTip == other.m_anchored.PointerTip
                && m_anchored.PointerColor == other.m_anchored.PointerColor && m_anchored.LinePattern == other.m_anchored.LinePattern
                && m_anchored.LineWeight == other.m_anchored.LineWeight
                && m_floating.RelPercentageX == other.m_floating.RelPercentageX && m_floating.RelPercentageY == other.m_floating.RelPercentageY;
        }

        public override int GetHashCode()
        {
            return m_id ^ m_bodyXDC.GetHashCode() ^ m_bodyYDC.GetHashCode();
        }
    }
}
