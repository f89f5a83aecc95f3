// Stand-in for the outside plot library: panes. A pane is one cell of the control's grid of
// panes: a title strip on top and a plot area below, drawing its plot, peak and marker data.
// Pane coordinates are pixels from the pane's top-left corner; Bounds is the pane's rectangle on
// the control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Agilent.MassSpectrometry.GUI.Plot
{
    /// <summary>
    /// The plot area of a pane.
    /// </summary>
    public class PlotArea
    {
        private readonly Pane m_pane;
        private Color m_backColor = SystemColors.Window;
        private int m_bottomMargin;

        internal PlotArea(Pane pane)
        {
            m_pane = pane;
        }

        /// <summary>
        /// The plot area in pane coordinates.
        /// </summary>
        public Rectangle Bounds
        {
            get { return m_pane.GetPlotAreaBounds(); }
        }

        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; m_pane.Invalidate(); }
        }

        /// <summary>
        /// Pixels left free under the plot area.
        /// </summary>
        public int BottomMargin
        {
            get { return m_bottomMargin; }
            set { m_bottomMargin = Math.Max(0, value); m_pane.Invalidate(); }
        }
    }

    /// <summary>
    /// How a pane labels its peaks.
    /// </summary>
    public class PeakLabels
    {
        private readonly Pane m_pane;
        private bool m_visible = true;
        private PeakLabelMode m_mode = PeakLabelMode.ShowAll;
        private int m_modeParameter;
        private bool m_vertical;
        private ICustomDrawPeakLabels m_customDraw;

        internal PeakLabels(Pane pane)
        {
            m_pane = pane;
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; m_pane.Invalidate(); }
        }

        public PeakLabelMode Mode
        {
            get { return m_mode; }
            set { m_mode = value; m_pane.Invalidate(); }
        }

        /// <summary>
        /// For PeakLabelMode.Threshold: the lowest peak labelled, in percent of the highest peak in
        /// view.
        /// </summary>
        public int ModeParameter
        {
            get { return m_modeParameter; }
            set { m_modeParameter = value; m_pane.Invalidate(); }
        }

        /// <summary>
        /// Labels read upwards from the peak.
        /// </summary>
        public bool Vertical
        {
            get { return m_vertical; }
            set { m_vertical = value; m_pane.Invalidate(); }
        }

        /// <summary>
        /// When set, draws and measures the labels in place of the pane.
        /// </summary>
        public ICustomDrawPeakLabels CustomDraw
        {
            get { return m_customDraw; }
            set { m_customDraw = value; m_pane.Invalidate(); }
        }
    }

    /// <summary>
    /// One pane of a PlotControl.
    /// </summary>
    public class Pane : IDisposable
    {
        private readonly PlotControl m_control;
        private readonly PaneAxis m_axisX;
        private readonly PaneAxis m_axisY;
        private readonly PlotTitle m_title;
        private readonly PlotArea m_plotArea;
        private readonly PeakLabels m_peakLabels;
        private IPlotData m_plotData;
        private IPeakData m_peakData;
        private IMarkerData m_markerData;
        private bool m_linked;
        private bool m_selected;
        private bool m_drawMarkers = true;
        private bool m_drawPeakMarkers = true;
        private bool m_fillPeaks = true;
        private int m_borderWidth = 1;
        private Color m_backColor = SystemColors.Window;
        private int m_row = -1;
        private int m_column = -1;
        private Rectangle m_bounds;
        private bool m_disposed;

        internal Pane(PlotControl control)
        {
            m_control = control;
            m_axisX = new PaneAxis(this, true);
            m_axisY = new PaneAxis(this, false);
            m_title = new PlotTitle(control, control.Font.Height + 10);
            m_plotArea = new PlotArea(this);
            m_plotArea.BackColor = control.DefaultPlotAreaBackColor;
            m_peakLabels = new PeakLabels(this);
        }

        public PlotControl PlotControl
        {
            get { return m_control; }
        }

        public IPlotData PlotData
        {
            get { return m_plotData; }
            set { m_plotData = value; Invalidate(); }
        }

        public IPeakData PeakData
        {
            get { return m_peakData; }
            set { m_peakData = value; Invalidate(); }
        }

        public IMarkerData MarkerData
        {
            get { return m_markerData; }
            set { m_markerData = value; Invalidate(); }
        }

        public PaneAxis AxisX
        {
            get { return m_axisX; }
        }

        public PaneAxis AxisY
        {
            get { return m_axisY; }
        }

        public PlotTitle Title
        {
            get { return m_title; }
        }

        public PlotArea PlotArea
        {
            get { return m_plotArea; }
        }

        public PeakLabels PeakLabels
        {
            get { return m_peakLabels; }
        }

        /// <summary>
        /// When set, the pane shows the ranges of the linked axes of its column and row.
        /// </summary>
        public bool Linked
        {
            get { return m_linked; }
            set { m_linked = value; Invalidate(); }
        }

        public bool Selected
        {
            get { return m_selected; }
            set
            {
                if (m_selected != value)
                {
                    m_selected = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Draw the marker data's markers.
        /// </summary>
        public bool DrawMarkers
        {
            get { return m_drawMarkers; }
            set { m_drawMarkers = value; Invalidate(); }
        }

        /// <summary>
        /// Draw the peak data's markers.
        /// </summary>
        public bool DrawPeakMarkers
        {
            get { return m_drawPeakMarkers; }
            set { m_drawPeakMarkers = value; Invalidate(); }
        }

        /// <summary>
        /// Draw the peak data's fills and baselines.
        /// </summary>
        public bool FillPeaks
        {
            get { return m_fillPeaks; }
            set { m_fillPeaks = value; Invalidate(); }
        }

        public int BorderWidth
        {
            get { return m_borderWidth; }
            set { m_borderWidth = Math.Max(0, value); Invalidate(); }
        }

        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; Invalidate(); }
        }

        /// <summary>
        /// Row of the pane in the control's grid, or -1 when it is not placed.
        /// </summary>
        public int Row
        {
            get { return m_row; }
        }

        /// <summary>
        /// Column of the pane in the control's grid, or -1 when it is not placed.
        /// </summary>
        public int Column
        {
            get { return m_column; }
        }

        /// <summary>
        /// The pane's rectangle on the control (empty while the pane is not on the current page).
        /// </summary>
        public Rectangle Bounds
        {
            get { m_control.EnsureLayout(); return m_bounds; }
        }

        internal bool IsDisposed
        {
            get { return m_disposed; }
        }

        public Point ControlPointToPanePoint(Point point)
        {
            Rectangle bounds = Bounds;
            return new Point(point.X - bounds.Left, point.Y - bounds.Top);
        }

        public Point PanePointToControlPoint(Point point)
        {
            Rectangle bounds = Bounds;
            return new Point(point.X + bounds.Left, point.Y + bounds.Top);
        }

        /// <summary>
        /// Data values at a point in pane coordinates.
        /// </summary>
        public void PointToData(Point point, out double x, out double y)
        {
            x = m_axisX.CoordinateToData(point.X);
            y = m_axisY.CoordinateToData(point.Y);
        }

        /// <summary>
        /// Point in pane coordinates of data values.
        /// </summary>
        public Point DataToPoint(double x, double y)
        {
            return new Point(m_axisX.DataToCoordinate(x), m_axisY.DataToCoordinate(y));
        }

        /// <summary>
        /// Repaints the pane.
        /// </summary>
        public void Invalidate()
        {
            if (m_disposed)
            {
                return;
            }
            if (m_bounds.IsEmpty)
            {
                m_control.Invalidate();
            }
            else
            {
                m_control.Invalidate(m_bounds);
            }
        }

        /// <summary>
        /// Scrolls the control so that the pane's row is on the page.
        /// </summary>
        public void EnsureVisible()
        {
            if (m_row >= 0)
            {
                m_control.EnsureRowVisible(m_row);
            }
        }

        /// <summary>
        /// Takes the pane out of its control's grid and drops its data (through the control's
        /// DisposePane).
        /// </summary>
        public void Dispose()
        {
            if (!m_disposed)
            {
                m_control.DisposePaneInternal(this);
            }
        }

        internal void Release()
        {
            if (m_disposed)
            {
                return;
            }
            m_disposed = true;
            m_control.Panes.Remove(this);
            m_plotData = null;
            m_peakData = null;
            m_markerData = null;
            m_control.Invalidate();
        }

        internal void SetPosition(int row, int column)
        {
            m_row = row;
            m_column = column;
        }

        internal void SetBounds(Rectangle bounds)
        {
            m_bounds = bounds;
        }

        internal Rectangle GetPlotAreaBounds()
        {
            Rectangle bounds = Bounds;
            int left = m_axisY.Visible ? m_control.PaneAxisExtent(false) : 0;
            int top = m_title.Visible ? m_title.Extent : 0;
            int bottom = (m_axisX.Visible ? m_control.PaneAxisExtent(true) : 0) + m_plotArea.BottomMargin;
            int right = 2;
            return new Rectangle(left, top, Math.Max(0, bounds.Width - left - right), Math.Max(0, bounds.Height - top - bottom));
        }
    }

    /// <summary>
    /// The grid of panes of a PlotControl. Cells may be empty (null).
    /// </summary>
    public class PaneCollection : IEnumerable<Pane>
    {
        private readonly PlotControl m_control;
        private Pane[,] m_cells = new Pane[0, 0];

        internal PaneCollection(PlotControl control)
        {
            m_control = control;
        }

        /// <summary>
        /// Rows of the grid; setting it resizes the grid keeping the remaining panes.
        /// </summary>
        public int RowCount
        {
            get { return m_cells.GetLength(0); }
            set { SetDimension(value, ColumnCount, true, false); }
        }

        /// <summary>
        /// Columns of the grid; setting it resizes the grid keeping the remaining panes.
        /// </summary>
        public int ColumnCount
        {
            get { return m_cells.GetLength(1); }
            set { SetDimension(RowCount, value, true, false); }
        }

        /// <summary>
        /// The pane in a cell, or null. Setting a cell disposes the pane it held.
        /// </summary>
        public Pane this[int row, int column]
        {
            get { return m_cells[row, column]; }
            set
            {
                Pane old = m_cells[row, column];
                if (object.ReferenceEquals(old, value))
                {
                    return;
                }
                m_cells[row, column] = null;
                if (old != null)
                {
                    old.SetPosition(-1, -1);
                    if (!old.IsDisposed)
                    {
                        m_control.DisposePaneInternal(old);
                    }
                }
                if (value != null)
                {
                    Remove(value);
                    value.SetPosition(row, column);
                    m_cells[row, column] = value;
                }
                m_control.LayoutChanged();
            }
        }

        /// <summary>
        /// A new pane of this control, not yet placed in a cell.
        /// </summary>
        public Pane CreateNew()
        {
            return new Pane(m_control);
        }

        /// <summary>
        /// Resizes the grid to rows x columns keeping the panes in the remaining cells, and fills
        /// empty cells with new panes.
        /// </summary>
        public void SetDimension(int rows, int columns)
        {
            SetDimension(rows, columns, true, false);
        }

        /// <summary>
        /// Resizes the grid. With keepPanes the panes of cells still inside the grid stay (the
        /// others are disposed); without it every pane is disposed. With createPanes every empty
        /// cell gets a new pane.
        /// </summary>
        public void SetDimension(int rows, int columns, bool keepPanes, bool createPanes)
        {
            rows = Math.Max(0, rows);
            columns = Math.Max(0, columns);
            Pane[,] old = m_cells;
            Pane[,] cells = new Pane[rows, columns];
            for (int r = 0; r < old.GetLength(0); r++)
            {
                for (int c = 0; c < old.GetLength(1); c++)
                {
                    Pane pane = old[r, c];
                    if (pane == null)
                    {
                        continue;
                    }
                    if (keepPanes && r < rows && c < columns)
                    {
                        cells[r, c] = pane;
                    }
                    else
                    {
                        pane.SetPosition(-1, -1);
                        old[r, c] = null;
                        m_control.DisposePaneInternal(pane);
                    }
                }
            }
            if (createPanes)
            {
                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < columns; c++)
                    {
                        if (cells[r, c] == null)
                        {
                            cells[r, c] = CreateNew();
                            cells[r, c].SetPosition(r, c);
                        }
                    }
                }
            }
            m_cells = cells;
            m_control.OnDimensionSet();
        }

        internal void Remove(Pane pane)
        {
            int row = pane.Row;
            int column = pane.Column;
            if (0 <= row && row < RowCount && 0 <= column && column < ColumnCount
                && object.ReferenceEquals(m_cells[row, column], pane))
            {
                m_cells[row, column] = null;
                pane.SetPosition(-1, -1);
                m_control.LayoutChanged();
            }
        }

        /// <summary>
        /// Every cell in row order, empty ones as null.
        /// </summary>
        public IEnumerator<Pane> GetEnumerator()
        {
            Pane[,] cells = m_cells;
            for (int r = 0; r < cells.GetLength(0); r++)
            {
                for (int c = 0; c < cells.GetLength(1); c++)
                {
                    yield return cells[r, c];
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A pane while it is drawn: its graphics and data-to-control conversions.
    /// </summary>
    public class PlotPane
    {
        private readonly Pane m_pane;
        private readonly Graphics m_graphics;

        internal PlotPane(Pane pane, Graphics graphics)
        {
            m_pane = pane;
            m_graphics = graphics;
        }

        public Pane Pane
        {
            get { return m_pane; }
        }

        public Graphics Graphics
        {
            get { return m_graphics; }
        }

        /// <summary>Control X of a data X.</summary>
        public double DataToWindowXD(double x)
        {
            return m_pane.Bounds.Left + m_pane.AxisX.DataToCoordinateD(x);
        }

        /// <summary>Control Y of a data Y.</summary>
        public double DataToWindowYD(double y)
        {
            return m_pane.Bounds.Top + m_pane.AxisY.DataToCoordinateD(y);
        }

        /// <summary>Control Y of the plot area's top.</summary>
        public int AreaTop
        {
            get { return m_pane.Bounds.Top + m_pane.PlotArea.Bounds.Top; }
        }

        public int AreaHeight
        {
            get { return m_pane.PlotArea.Bounds.Height; }
        }

        /// <summary>Control X of the plot area's left.</summary>
        public int AreaLeft
        {
            get { return m_pane.Bounds.Left + m_pane.PlotArea.Bounds.Left; }
        }

        public int AreaWidth
        {
            get { return m_pane.PlotArea.Bounds.Width; }
        }
    }
}
