// Stand-in for the outside plot library: the contracts through which a pane reads what it draws
// (series points and line style, peaks with their labels, fills and markers, and free markers),
// the markers the library draws itself, and the range types. Written from the callers in the
// plot panes (027).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Agilent.MassSpectrometry.GUI.Plot
{
    /// <summary>
    /// How a series is drawn.
    /// </summary>
    public enum PlotModes
    {
        /// <summary>Points joined by lines.</summary>
        Line = 1,
        /// <summary>A vertical line from zero to each point (sticks).</summary>
        Column = 2,
        /// <summary>A dot at each point.</summary>
        Dot = 3,
    }

    /// <summary>
    /// Which peak labels a pane draws. The callers name each mode several ways; the names of one
    /// mode share its value.
    /// </summary>
    public enum PeakLabelMode
    {
        /// <summary>Every label, even where labels overlap.</summary>
        ShowAll = 0,
        LabelCollisionsAllowed = 0,
        StackPrevention = 0,
        /// <summary>A label that would overlap one already drawn (higher peaks first) is left out.</summary>
        ShowNonOverlapping = 1,
        NoLabelCollisions = 1,
        StackWithoutPrevention = 1,
        /// <summary>Only peaks at least ModeParameter percent of the highest peak in view are labelled.</summary>
        Threshold = 2,
    }

    /// <summary>
    /// The series a pane draws.
    /// </summary>
    public interface IPlotData
    {
        int GetSeriesCount();
        bool DisplaySeries(int series);
        void GetSeriesLineStyle(int series, out PlotModes mode, out Color color, out DashStyle dashStyle, out int thickness);
        int GetPointCount(int series);
        void GetPoint(int series, int point, out double x, out double y);
    }

    /// <summary>
    /// The peaks of a pane's series: their apex, label, fill and marker.
    /// </summary>
    public interface IPeakData
    {
        int GetPeakCount(int series);
        void GetPeak(int series, int index, out double x, out double y);

        /// <summary>
        /// Returns false when the peak gets no label; may change the text and colour.
        /// </summary>
        bool DisplayLabel(int series, int index, ref string text, ref Color color);

        /// <summary>
        /// Returns true when the area between the series points startIndex..endIndex and the
        /// baseline from (startBaselineX, startBaselineY) to (endBaselineX, endBaselineY) is
        /// filled with fillColor and the baseline drawn with lineColor.
        /// </summary>
        bool Fill(int series, int index, ref int startIndex, ref int endIndex,
                  ref double startBaselineX, ref double startBaselineY,
                  ref double endBaselineX, ref double endBaselineY,
                  ref Color lineColor, ref Color fillColor);

        /// <summary>
        /// Returns true with a marker to draw at the peak's apex.
        /// </summary>
        bool DisplayMarker(int series, int index, ref Marker marker);
    }

    /// <summary>
    /// Free markers of a pane (e.g. selected ranges).
    /// </summary>
    public interface IMarkerData
    {
        int GetCount();
        bool DisplayMarker(int index);
        void GetMarker(int index, ref double x, ref double y, ref Marker marker);
    }

    /// <summary>
    /// Draws peak labels in place of the pane's plain text labels.
    /// </summary>
    public interface ICustomDrawPeakLabels
    {
        void DrawLabel(PlotPane plotPane, Font font, RectangleF rect, Color color, string text, double x, double y);
        RectangleF MeasureLabel(PlotPane plotPane, Font font, string text, double x, double y);
    }

    /// <summary>
    /// A shape drawn at a data point of a pane.
    /// </summary>
    public abstract class Marker
    {
        private bool m_visible = true;

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        /// <summary>
        /// Draws the marker for the data point (x, y).
        /// </summary>
        public abstract void Draw(PlotPane plotPane, double x, double y);
    }

    /// <summary>
    /// A band over the plot area's full height from x to x + Width.
    /// </summary>
    public class XRangeMarker : Marker
    {
        private double m_width;
        private Color m_lineColor = Color.DarkGray;
        private Color m_color = Color.FromArgb(0x20, Color.Black);

        public double Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        /// <summary>Colour of the band's edges.</summary>
        public Color LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        /// <summary>Fill colour of the band.</summary>
        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public override void Draw(PlotPane plotPane, double x, double y)
        {
            float left = (float)plotPane.DataToWindowXD(x);
            float right = (float)plotPane.DataToWindowXD(x + m_width);
            float top = plotPane.AreaTop;
            float bottom = plotPane.AreaTop + plotPane.AreaHeight;
            using (Brush brush = new SolidBrush(m_color))
            {
                plotPane.Graphics.FillRectangle(brush, Math.Min(left, right), top, Math.Abs(right - left), bottom - top);
            }
            using (Pen pen = new Pen(m_lineColor))
            {
                plotPane.Graphics.DrawLine(pen, left, top, left, bottom);
                plotPane.Graphics.DrawLine(pen, right, top, right, bottom);
            }
        }
    }

    /// <summary>
    /// A vertical line at X from StartY to Y; the marker's own coordinates stand for the point's.
    /// </summary>
    public class VerticalLineMarker : Marker
    {
        private double m_x;
        private double m_y;
        private double m_startY;
        private Color m_color = Color.Black;

        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }

        public double Y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        public double StartY
        {
            get { return m_startY; }
            set { m_startY = value; }
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public override void Draw(PlotPane plotPane, double x, double y)
        {
            float wx = (float)plotPane.DataToWindowXD(m_x);
            using (Pen pen = new Pen(m_color))
            {
                plotPane.Graphics.DrawLine(pen, wx, (float)plotPane.DataToWindowYD(m_startY), wx, (float)plotPane.DataToWindowYD(m_y));
            }
        }
    }

    /// <summary>
    /// The baseline of a peak being integrated by hand, from (StartX, StartY) to (EndX, EndY), with
    /// a grab square at each end.
    /// </summary>
    public class ManualIntegrationPeakMarker : Marker
    {
        private const int HandleSize = 3;
        private double m_startX;
        private double m_startY;
        private double m_endX;
        private double m_endY;

        public double StartX
        {
            get { return m_startX; }
            set { m_startX = value; }
        }

        public double StartY
        {
            get { return m_startY; }
            set { m_startY = value; }
        }

        public double EndX
        {
            get { return m_endX; }
            set { m_endX = value; }
        }

        public double EndY
        {
            get { return m_endY; }
            set { m_endY = value; }
        }

        public override void Draw(PlotPane plotPane, double x, double y)
        {
            PointF start = new PointF((float)plotPane.DataToWindowXD(m_startX), (float)plotPane.DataToWindowYD(m_startY));
            PointF end = new PointF((float)plotPane.DataToWindowXD(m_endX), (float)plotPane.DataToWindowYD(m_endY));
            using (Pen pen = new Pen(Color.Black))
            {
                plotPane.Graphics.DrawLine(pen, start, end);
                plotPane.Graphics.DrawRectangle(pen, start.X - HandleSize, start.Y - HandleSize, 2 * HandleSize, 2 * HandleSize);
                plotPane.Graphics.DrawRectangle(pen, end.X - HandleSize, end.Y - HandleSize, 2 * HandleSize, 2 * HandleSize);
            }
        }
    }

    /// <summary>
    /// A data range from Min to Max.
    /// </summary>
    public struct PlotRange
    {
        private double m_min;
        private double m_max;

        public PlotRange(double min, double max)
        {
            m_min = min;
            m_max = max;
        }

        public double Min
        {
            get { return m_min; }
            set { m_min = value; }
        }

        public double Max
        {
            get { return m_max; }
            set { m_max = value; }
        }
    }

    /// <summary>
    /// The X and Y ranges of a pane.
    /// </summary>
    public class PaneRange
    {
        private readonly PlotRange m_xRange;
        private readonly PlotRange m_yRange;

        public PaneRange(PlotRange xRange, PlotRange yRange)
        {
            m_xRange = xRange;
            m_yRange = yRange;
        }

        public PlotRange XRange
        {
            get { return m_xRange; }
        }

        public PlotRange YRange
        {
            get { return m_yRange; }
        }
    }
}
