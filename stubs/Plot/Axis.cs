// Stand-in for the outside plot library: axes. Every pane has an X and a Y axis (PaneAxis); the
// control has one linked X axis per pane column and one linked Y axis per pane row (LinkedAxis),
// drawn along the bottom and the left of the panes. A linked pane's axes read and write the range
// of its column's X axis and its row's Y axis. Axis coordinates are pixels relative to the pane
// (for a linked axis, to the panes of its column or row); the data range maps onto the plot area.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Agilent.MassSpectrometry.GUI.Plot
{
    /// <summary>
    /// A title: the text and its look.
    /// </summary>
    public class PlotTitle
    {
        private readonly PlotControl m_control;
        private string m_text = string.Empty;
        private Color m_color = Color.Black;
        private Font m_font;
        private bool m_visible = true;
        private int m_extent;
        private StringAlignment m_alignment = StringAlignment.Near;

        internal PlotTitle(PlotControl control, int extent)
        {
            m_control = control;
            m_extent = extent;
        }

        public string Text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; m_control.Invalidate(); }
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; m_control.Invalidate(); }
        }

        /// <summary>
        /// Font of the title; the control's font unless set.
        /// </summary>
        public Font Font
        {
            get { return m_font ?? m_control.Font; }
            set { m_font = value; m_control.Invalidate(); }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; m_control.Invalidate(); }
        }

        /// <summary>
        /// Pixels the title takes at the top of a pane.
        /// </summary>
        public int Extent
        {
            get { return m_extent; }
            set { m_extent = Math.Max(0, value); m_control.Invalidate(); }
        }

        public StringAlignment Alignment
        {
            get { return m_alignment; }
            set { m_alignment = value; m_control.Invalidate(); }
        }
    }

    /// <summary>
    /// Grid lines drawn across the plot area at an axis' ticks.
    /// </summary>
    public class Gridlines
    {
        private readonly PlotControl m_control;
        private bool m_visible;
        private Color m_color = Color.Gainsboro;

        internal Gridlines(PlotControl control, bool visible)
        {
            m_control = control;
            m_visible = visible;
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; m_control.Invalidate(); }
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; m_control.Invalidate(); }
        }
    }

    /// <summary>
    /// An axis: a data range shown along the plot area, with ticks, tick labels and a title.
    /// </summary>
    public abstract class Axis
    {
        private readonly PlotControl m_control;
        private readonly bool m_horizontal;
        private readonly PlotTitle m_title;
        private readonly Gridlines m_majorGridlines;
        private readonly Gridlines m_minorGridlines;
        private double m_min;
        private double m_max = 1;
        private bool m_isLogScale;
        private bool m_visible = true;
        private bool m_minorTickVisible = true;
        private bool m_majorTickVisible = true;
        private bool m_majorTickLabelVisible = true;
        private bool m_minorTickLabelVisible;
        private bool m_drawZeroLine;
        private string m_tickLabelFormat = "G";
        private int m_exponentLabelOffset;

        internal Axis(PlotControl control, bool horizontal)
        {
            m_control = control;
            m_horizontal = horizontal;
            m_title = new PlotTitle(control, 0);
            m_title.Alignment = StringAlignment.Center;
            m_majorGridlines = new Gridlines(control, false);
            m_minorGridlines = new Gridlines(control, false);
        }

        public PlotControl PlotControl
        {
            get { return m_control; }
        }

        public bool IsHorizontal
        {
            get { return m_horizontal; }
        }

        /// <summary>
        /// Lowest value shown.
        /// </summary>
        public double MinValue
        {
            get { return Storage.m_min; }
            set { Storage.SetRange(value, Storage.m_max); }
        }

        /// <summary>
        /// Highest value shown.
        /// </summary>
        public double MaxValue
        {
            get { return Storage.m_max; }
            set { Storage.SetRange(Storage.m_min, value); }
        }

        /// <summary>
        /// Values map to pixels by their logarithm (values at or below zero sit at the low end).
        /// </summary>
        public bool IsLogScale
        {
            get { return Storage.m_isLogScale; }
            set { Storage.m_isLogScale = value; m_control.Invalidate(); }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; m_control.Invalidate(); }
        }

        public PlotTitle Title
        {
            get { return m_title; }
        }

        /// <summary>
        /// Format of the tick labels: "G" (as many decimals as the tick step needs), a .NET
        /// number format, or "SeparateExponentFormat" (mantissas at the ticks and one "x10^n"
        /// label for the axis when the values are large or small).
        /// </summary>
        public string TickLabelFormat
        {
            get { return m_tickLabelFormat; }
            set { m_tickLabelFormat = string.IsNullOrEmpty(value) ? "G" : value; m_control.Invalidate(); }
        }

        public bool MinorTickVisible
        {
            get { return m_minorTickVisible; }
            set { m_minorTickVisible = value; m_control.Invalidate(); }
        }

        public bool MajorTickVisible
        {
            get { return m_majorTickVisible; }
            set { m_majorTickVisible = value; m_control.Invalidate(); }
        }

        public bool MajorTickLabelVisible
        {
            get { return m_majorTickLabelVisible; }
            set { m_majorTickLabelVisible = value; m_control.Invalidate(); }
        }

        /// <summary>
        /// Label the minor ticks too (on a log scale, the 2..9 multiples of each decade).
        /// </summary>
        public bool MinorTickLabelVisible
        {
            get { return m_minorTickLabelVisible; }
            set { m_minorTickLabelVisible = value; m_control.Invalidate(); }
        }

        /// <summary>
        /// Draw a line across the plot area at the value 0.
        /// </summary>
        public bool DrawZeroLine
        {
            get { return m_drawZeroLine; }
            set { m_drawZeroLine = value; m_control.Invalidate(); }
        }

        /// <summary>
        /// Pixels the separate exponent label is moved along the axis strip (negative: inwards,
        /// towards the plot area).
        /// </summary>
        public int ExponentLabelOffset
        {
            get { return m_exponentLabelOffset; }
            set { m_exponentLabelOffset = value; m_control.Invalidate(); }
        }

        public Gridlines MajorGridlines
        {
            get { return m_majorGridlines; }
        }

        public Gridlines MinorGridlines
        {
            get { return m_minorGridlines; }
        }

        /// <summary>
        /// The axis' data span on the control: along the axis the plot area's extent, across it
        /// the strip the axis is drawn in.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                int origin, start, length;
                GetSpan(out origin, out start, out length);
                Rectangle strip = GetStrip();
                return m_horizontal
                    ? new Rectangle(origin + start, strip.Top, length, strip.Height)
                    : new Rectangle(strip.Left, origin + start, strip.Width, length);
            }
        }

        /// <summary>
        /// Sets the range from the data the axis shows (see PlotControl.AutoScaleAxis).
        /// </summary>
        public void AutoScale()
        {
            m_control.AutoScaleAxis(this);
        }

        /// <summary>
        /// Pixel (in axis coordinates) of a data value.
        /// </summary>
        public int DataToCoordinate(double value)
        {
            double coordinate = DataToCoordinateD(value);
            return double.IsNaN(coordinate) ? 0 : (int)Math.Round(Math.Max(-1000000, Math.Min(1000000, coordinate)));
        }

        /// <summary>
        /// Data value at a pixel in axis coordinates.
        /// </summary>
        public double CoordinateToData(int coordinate)
        {
            int origin, start, length;
            GetSpan(out origin, out start, out length);
            double min = Transform(MinValue);
            double max = Transform(MaxValue);
            double fraction = length <= 0 ? 0 : (coordinate - start) / (double)length;
            if (!m_horizontal)
            {
                fraction = 1 - fraction;
            }
            double t = min + fraction * (max - min);
            return IsLogScale ? Math.Pow(10, t) : t;
        }

        /// <summary>
        /// Converts a control pixel along the axis to axis coordinates.
        /// </summary>
        public int ControlCoordinateToPaneCoordinate(int coordinate)
        {
            int origin, start, length;
            GetSpan(out origin, out start, out length);
            return coordinate - origin;
        }

        internal double DataToCoordinateD(double value)
        {
            int origin, start, length;
            GetSpan(out origin, out start, out length);
            double min = Transform(MinValue);
            double max = Transform(MaxValue);
            double fraction = max == min ? 0 : (Transform(value) - min) / (max - min);
            if (!m_horizontal)
            {
                fraction = 1 - fraction;
            }
            return start + fraction * length;
        }

        /// <summary>
        /// The axis whose range this axis shows (itself unless linked).
        /// </summary>
        internal virtual Axis Storage
        {
            get { return this; }
        }

        /// <summary>
        /// Control pixel of axis coordinate 0, and the plot area's span in axis coordinates.
        /// </summary>
        internal abstract void GetSpan(out int origin, out int start, out int length);

        /// <summary>
        /// Control rectangle the axis' ticks, labels and title are drawn in.
        /// </summary>
        internal abstract Rectangle GetStrip();

        internal virtual void SetRange(double min, double max)
        {
            m_min = min;
            m_max = max;
            m_control.Invalidate();
        }

        internal double Transform(double value)
        {
            if (!IsLogScale)
            {
                return value;
            }
            return Math.Log10(value > 0 ? value : double.Epsilon);
        }

        /// <summary>
        /// Values of the major ticks inside the range, about one per 50 pixels (one per decade on
        /// a log scale).
        /// </summary>
        internal List<double> GetMajorTicks(out double step)
        {
            List<double> ticks = new List<double>();
            double min = Math.Min(MinValue, MaxValue);
            double max = Math.Max(MinValue, MaxValue);
            int origin, start, length;
            GetSpan(out origin, out start, out length);
            step = 0;
            if (!(max > min) || double.IsInfinity(max - min) || length <= 0)
            {
                return ticks;
            }
            if (IsLogScale)
            {
                double low = Math.Floor(Transform(min));
                double high = Math.Ceiling(Transform(max));
                for (double e = low; e <= high && ticks.Count < 40; e++)
                {
                    double v = Math.Pow(10, e);
                    if (v >= min && v <= max)
                    {
                        ticks.Add(v);
                    }
                }
                step = 10;
                return ticks;
            }
            step = NiceStep((max - min) / Math.Max(1, length / 50.0));
            for (double v = Math.Ceiling(min / step) * step; v <= max + step * 1e-9 && ticks.Count < 200; v += step)
            {
                ticks.Add(Math.Abs(v) < step * 1e-9 ? 0 : v);
            }
            return ticks;
        }

        /// <summary>
        /// Text of a tick label; exponent receives the power of ten of the separate exponent
        /// label (0 when there is none).
        /// </summary>
        internal string FormatTick(double value, double step, out int exponent)
        {
            exponent = 0;
            if (IsLogScale && m_tickLabelFormat == "G")
            {
                return value.ToString("G4", CultureInfo.CurrentCulture);
            }
            if (m_tickLabelFormat == "SeparateExponentFormat")
            {
                double largest = Math.Max(Math.Abs(MinValue), Math.Abs(MaxValue));
                if (largest > 0)
                {
                    int e = (int)Math.Floor(Math.Log10(largest));
                    if (e >= 4 || e <= -3)
                    {
                        exponent = e;
                        double scale = Math.Pow(10, e);
                        return (value / scale).ToString("F" + Decimals(step / scale), CultureInfo.CurrentCulture);
                    }
                }
                return value.ToString("F" + Decimals(step), CultureInfo.CurrentCulture);
            }
            if (m_tickLabelFormat == "G")
            {
                return value.ToString("F" + Decimals(step), CultureInfo.CurrentCulture);
            }
            return value.ToString(m_tickLabelFormat, CultureInfo.CurrentCulture);
        }

        private static int Decimals(double step)
        {
            if (!(step > 0))
            {
                return 0;
            }
            return Math.Max(0, Math.Min(10, (int)Math.Ceiling(-Math.Log10(step) - 1e-9)));
        }

        private static double NiceStep(double raw)
        {
            double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double fraction = raw / power;
            double nice = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
            return nice * power;
        }
    }

    /// <summary>
    /// An axis of one pane. When the pane is linked it shows the range of the linked axis of its
    /// column (X) or row (Y).
    /// </summary>
    public class PaneAxis : Axis
    {
        private readonly Pane m_pane;

        internal PaneAxis(Pane pane, bool horizontal)
            : base(pane.PlotControl, horizontal)
        {
            m_pane = pane;
        }

        public Pane Pane
        {
            get { return m_pane; }
        }

        internal override Axis Storage
        {
            get
            {
                if (m_pane.Linked)
                {
                    LinkedAxisCollection linked = IsHorizontal ? PlotControl.LinkedAxesX : PlotControl.LinkedAxesY;
                    int index = IsHorizontal ? m_pane.Column : m_pane.Row;
                    if (0 <= index && index < linked.Count)
                    {
                        return linked[index];
                    }
                }
                return this;
            }
        }

        internal override void GetSpan(out int origin, out int start, out int length)
        {
            Rectangle area = m_pane.PlotArea.Bounds;
            origin = IsHorizontal ? m_pane.Bounds.Left : m_pane.Bounds.Top;
            start = IsHorizontal ? area.Left : area.Top;
            length = IsHorizontal ? area.Width : area.Height;
        }

        internal override Rectangle GetStrip()
        {
            Rectangle area = m_pane.PlotArea.Bounds;
            area.Offset(m_pane.Bounds.Location);
            return IsHorizontal
                ? new Rectangle(area.Left, area.Bottom, area.Width, PlotControl.PaneAxisExtent(true))
                : new Rectangle(area.Left - PlotControl.PaneAxisExtent(false), area.Top, PlotControl.PaneAxisExtent(false), area.Height);
        }
    }

    /// <summary>
    /// The axis shared by the panes of one column (X) or one row (Y).
    /// </summary>
    public class LinkedAxis : Axis
    {
        private readonly LinkedAxisCollection m_owner;

        internal LinkedAxis(LinkedAxisCollection owner, bool horizontal)
            : base(owner.PlotControl, horizontal)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Column (X) or row (Y) of the axis.
        /// </summary>
        internal int Index
        {
            get { return m_owner.IndexOf(this); }
        }

        internal override void SetRange(double min, double max)
        {
            base.SetRange(min, max);
            // With all Y axes linked, every row shows the same range.
            if (!IsHorizontal && m_owner.LinkAll)
            {
                foreach (LinkedAxis other in m_owner)
                {
                    if (!object.ReferenceEquals(other, this) && (other.MinValue != min || other.MaxValue != max))
                    {
                        other.SetRangeOnly(min, max);
                    }
                }
            }
        }

        internal void SetRangeOnly(double min, double max)
        {
            base.SetRange(min, max);
        }

        internal override void GetSpan(out int origin, out int start, out int length)
        {
            PlotControl.GetLinkedSpan(IsHorizontal, Index, out origin, out start, out length);
        }

        internal override Rectangle GetStrip()
        {
            return PlotControl.GetLinkedStrip(IsHorizontal, Index);
        }
    }

    /// <summary>
    /// The linked axes of the control along one direction: one per pane column (X) or row (Y).
    /// </summary>
    public class LinkedAxisCollection : IEnumerable<LinkedAxis>
    {
        private readonly PlotControl m_control;
        private readonly bool m_horizontal;
        private readonly List<LinkedAxis> m_axes = new List<LinkedAxis>();
        private bool m_visible = true;
        private bool m_titlesVisible = true;
        private bool m_linkAll;
        private int m_extent;

        internal LinkedAxisCollection(PlotControl control, bool horizontal, int extent)
        {
            m_control = control;
            m_horizontal = horizontal;
            m_extent = extent;
        }

        internal PlotControl PlotControl
        {
            get { return m_control; }
        }

        public int Count
        {
            get { return m_axes.Count; }
        }

        public LinkedAxis this[int index]
        {
            get { return m_axes[index]; }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; m_control.LayoutChanged(); }
        }

        public bool TitlesVisible
        {
            get { return m_titlesVisible; }
            set { m_titlesVisible = value; m_control.Invalidate(); }
        }

        /// <summary>
        /// Pixels of the strip the axes are drawn in (height for X, width for Y).
        /// </summary>
        public int Extent
        {
            get { return m_extent; }
            set { m_extent = Math.Max(0, value); m_control.LayoutChanged(); }
        }

        /// <summary>
        /// When set, all axes show one range: the first axis' range is given to the others, and
        /// setting any of them sets all.
        /// </summary>
        public bool LinkAll
        {
            get { return m_linkAll; }
            set
            {
                m_linkAll = value;
                if (value && m_axes.Count > 0)
                {
                    m_axes[0].SetRange(m_axes[0].MinValue, m_axes[0].MaxValue);
                }
            }
        }

        internal int IndexOf(LinkedAxis axis)
        {
            return m_axes.IndexOf(axis);
        }

        /// <summary>
        /// Sets the number of axes; new axes take the range of the first one.
        /// </summary>
        internal void SetCount(int count)
        {
            while (m_axes.Count > count)
            {
                m_axes.RemoveAt(m_axes.Count - 1);
            }
            while (m_axes.Count < count)
            {
                LinkedAxis axis = new LinkedAxis(this, m_horizontal);
                if (m_axes.Count > 0)
                {
                    axis.SetRangeOnly(m_axes[0].MinValue, m_axes[0].MaxValue);
                }
                m_axes.Add(axis);
            }
        }

        public IEnumerator<LinkedAxis> GetEnumerator()
        {
            return m_axes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
