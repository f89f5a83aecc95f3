// Stand-in for the outside mouse-event library: rubber bands, the shapes a drag draws over a
// control while it lasts. Each move erases the previous shape (the control repaints itself) and
// draws the new one on top; GraphicsHelper draws the lines in the inverse of the given colour, so
// they stand out on the usual light plot background.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.EventManipulating
{
    /// <summary>
    /// A shape that follows the mouse during a drag.
    /// </summary>
    public interface IRubberBand
    {
        /// <summary>
        /// Erases the shape drawn last and draws it again at the given control point.
        /// </summary>
        void Move(Control ctrl, Point point);

        /// <summary>
        /// Erases the shape drawn last, if any.
        /// </summary>
        void Erase();
    }

    /// <summary>
    /// Base class of rubber bands: keeps the control and the point drawn last.
    /// </summary>
    public abstract class RubberBand : IRubberBand
    {
        private Control m_control;
        private Point m_lastPoint;
        private bool m_drawn;

        /// <summary>
        /// Point the shape was drawn at last.
        /// </summary>
        public Point LastPoint
        {
            get { return m_lastPoint; }
        }

        public void Move(Control ctrl, Point point)
        {
            Erase();
            m_control = ctrl;
            m_lastPoint = point;
            Draw(ctrl, point);
            m_drawn = true;
        }

        public void Erase()
        {
            if (m_drawn && m_control != null && !m_control.IsDisposed)
            {
                m_control.Invalidate();
                m_control.Update();
            }
            m_drawn = false;
        }

        /// <summary>
        /// Draws the shape for the given control point.
        /// </summary>
        protected abstract void Draw(Control ctrl, Point point);
    }

    /// <summary>
    /// A rectangle from the drag's start point to the mouse, kept inside a region of the control.
    /// </summary>
    public class BoxRubberBand : RubberBand
    {
        private readonly Point m_startPoint;
        private readonly Rectangle m_region;

        public BoxRubberBand(Point startPoint, Rectangle region)
        {
            m_startPoint = startPoint;
            m_region = region;
        }

        public Point StartPoint
        {
            get { return m_startPoint; }
        }

        /// <summary>
        /// Control area the rectangle is kept inside.
        /// </summary>
        public Rectangle Region
        {
            get { return m_region; }
        }

        protected override void Draw(Control ctrl, Point point)
        {
            int left = Clamp(Math.Min(m_startPoint.X, point.X), m_region.Left, m_region.Right);
            int right = Clamp(Math.Max(m_startPoint.X, point.X), m_region.Left, m_region.Right);
            int top = Clamp(Math.Min(m_startPoint.Y, point.Y), m_region.Top, m_region.Bottom);
            int bottom = Clamp(Math.Max(m_startPoint.Y, point.Y), m_region.Top, m_region.Bottom);
            using (Graphics g = ctrl.CreateGraphics())
            {
                GraphicsHelper.DrawLineInvert(g, left, top, right, top, Color.White);
                GraphicsHelper.DrawLineInvert(g, right, top, right, bottom, Color.White);
                GraphicsHelper.DrawLineInvert(g, right, bottom, left, bottom, Color.White);
                GraphicsHelper.DrawLineInvert(g, left, bottom, left, top, Color.White);
            }
        }

        private static int Clamp(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }

    /// <summary>
    /// Drawing helpers for rubber bands.
    /// </summary>
    public static class GraphicsHelper
    {
        /// <summary>
        /// Draws a one-pixel dotted line in the inverse of the given colour (white gives black).
        /// </summary>
        public static void DrawLineInvert(Graphics g, int x1, int y1, int x2, int y2, Color color)
        {
            Color inverse = Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);
            using (Pen pen = new Pen(inverse))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }
    }
}
