// Stand-in for the outside plot library: the plot control. It shows a grid of panes a page at a
// time (NumRowsPerPage x NumColumnsPerPage; the first AnchorRows rows stay, the others scroll from
// FirstVisibleRow), the linked X axes under the panes and the linked Y axes left of them, and
// draws each pane with GDI+: its series (IPlotData), peak fills, markers and labels (IPeakData),
// free markers (IMarkerData), then lets derived controls and DrawPane handlers draw on top. Mouse
// and key events go to the manipulators of an event context registered by the derived control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Agilent.MassSpectrometry.GUI.Plot.Events;

namespace Agilent.MassSpectrometry.GUI.Plot
{
    /// <summary>
    /// What part of the control a point is on.
    /// </summary>
    public enum HitTestType
    {
        /// <summary>Outside the panes and axes, or in a pane outside its title and plot area.</summary>
        PlotBackground,
        /// <summary>The plot area of a pane.</summary>
        PlotArea,
        /// <summary>The title strip of a pane.</summary>
        PaneTitle,
        /// <summary>The linked X axis of a column.</summary>
        LinkedAxisX,
        /// <summary>The linked Y axis of a row.</summary>
        LinkedAxisY,
        /// <summary>A plotted item (not reported by this control's HitTest).</summary>
        DataItem,
        /// <summary>A legend (not reported by this control's HitTest).</summary>
        Legend,
        /// <summary>A grab handle (not reported by this control's HitTest).</summary>
        GRABHANDLE,
    }

    /// <summary>
    /// How clicks select panes.
    /// </summary>
    public enum PaneSelectionMode
    {
        /// <summary>Clicks select nothing and no pane is drawn as selected.</summary>
        NoneSelected,
        /// <summary>A click selects the clicked pane only.</summary>
        PaneFocus,
        /// <summary>A click selects the clicked pane only; Ctrl-click toggles a pane.</summary>
        Multiple,
    }

    /// <summary>
    /// The result of PlotControl.HitTest.
    /// </summary>
    public class HitTestInfo
    {
        private readonly HitTestType m_type;
        private readonly Pane m_pane;
        private readonly int m_row;
        private readonly int m_column;
        private readonly Axis m_axis;

        internal HitTestInfo(HitTestType type, Pane pane, int row, int column, Axis axis)
        {
            m_type = type;
            m_pane = pane;
            m_row = row;
            m_column = column;
            m_axis = axis;
        }

        public HitTestType Type
        {
            get { return m_type; }
        }

        /// <summary>The pane at the point, or null.</summary>
        public Pane Pane
        {
            get { return m_pane; }
        }

        /// <summary>Row of the pane or linked Y axis at the point, or -1.</summary>
        public int Row
        {
            get { return m_row; }
        }

        /// <summary>Column of the pane or linked X axis at the point, or -1.</summary>
        public int Column
        {
            get { return m_column; }
        }

        /// <summary>The linked axis at the point, or null.</summary>
        public Axis Axis
        {
            get { return m_axis; }
        }
    }

    /// <summary>
    /// Puts a picture of a plot control's current page on the clipboard.
    /// </summary>
    public static class PaneDataObject
    {
        public static void PutPageImageOnClipboard(PlotControl control)
        {
            DataObject dataObj = new DataObject();
            PutPageImageOnClipboard(control, dataObj);
            Clipboard.SetDataObject(dataObj, true);
        }

        /// <summary>
        /// Adds the picture to the data object (as a bitmap) for the caller to put on the
        /// clipboard.
        /// </summary>
        public static void PutPageImageOnClipboard(PlotControl control, DataObject dataObj)
        {
            int width = Math.Max(1, control.ClientSize.Width);
            int height = Math.Max(1, control.ClientSize.Height);
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                control.PaintPage(g, new Rectangle(0, 0, width, height));
            }
            dataObj.SetData(DataFormats.Bitmap, true, bitmap);
        }
    }

    /// <summary>
    /// A control showing a grid of plot panes.
    /// </summary>
    public class PlotControl : Control, ISupportInitialize
    {
        private static readonly object EventDrawPane = new object();
        private const int TickSize = 4;

        private readonly PaneCollection m_panes;
        private readonly LinkedAxisCollection m_linkedAxesX;
        private readonly LinkedAxisCollection m_linkedAxesY;
        private readonly ZoomHistory m_zoomHistory;
        private readonly VScrollBar m_scrollBar;
        private short m_numRowsPerPage = 1;
        private short m_numColumnsPerPage = 1;
        private short m_anchorRows;
        private short m_anchorColumns;
        private int m_firstVisibleRow;
        private PaneSelectionMode m_paneSelectionMode = PaneSelectionMode.PaneFocus;
        private Color m_selectedPaneBorderColor = Color.Blue;
        private bool m_suppressOmitDrawing;
        private Color m_defaultPlotAreaBackColor = SystemColors.Window;
        private Color m_paneBorderColor = SystemColors.ControlDark;
        private int m_initCount;
        private Point m_rightDownPoint;

        // layout of the current page
        private bool m_layoutValid;
        private Rectangle m_grid;
        private readonly List<int> m_pageRows = new List<int>();
        private int m_pageColumns;
        private int m_cellWidth;
        private int m_cellHeight;

        public PlotControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                     | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            int extent = Font.Height * 2 + 8;
            m_panes = new PaneCollection(this);
            m_linkedAxesX = new LinkedAxisCollection(this, true, extent);
            m_linkedAxesY = new LinkedAxisCollection(this, false, extent);
            m_zoomHistory = new ZoomHistory(this);
            m_scrollBar = new VScrollBar();
            m_scrollBar.Visible = false;
            m_scrollBar.Dock = DockStyle.Right;
            m_scrollBar.Scroll += OnScrollBarScroll;
            Controls.Add(m_scrollBar);
        }

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaneCollection Panes
        {
            get { return m_panes; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LinkedAxisCollection LinkedAxesX
        {
            get { return m_linkedAxesX; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LinkedAxisCollection LinkedAxesY
        {
            get { return m_linkedAxesY; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ZoomHistory ZoomHistory
        {
            get { return m_zoomHistory; }
        }

        /// <summary>
        /// Pane rows shown at a time (at least 1).
        /// </summary>
        [DefaultValue((short)1)]
        public short NumRowsPerPage
        {
            get { return m_numRowsPerPage; }
            set
            {
                m_numRowsPerPage = Math.Max((short)1, value);
                FirstVisibleRow = m_firstVisibleRow;
                LayoutChanged();
            }
        }

        /// <summary>
        /// Pane columns shown at a time (at least 1).
        /// </summary>
        [DefaultValue((short)1)]
        public short NumColumnsPerPage
        {
            get { return m_numColumnsPerPage; }
            set
            {
                m_numColumnsPerPage = Math.Max((short)1, value);
                LayoutChanged();
            }
        }

        /// <summary>
        /// Leading rows that stay on the page while the others scroll.
        /// </summary>
        [DefaultValue((short)0)]
        public short AnchorRows
        {
            get { return m_anchorRows; }
            set
            {
                m_anchorRows = Math.Max((short)0, value);
                FirstVisibleRow = m_firstVisibleRow;
                LayoutChanged();
            }
        }

        /// <summary>
        /// Leading columns that stay on the page (the columns of a page do not scroll).
        /// </summary>
        [DefaultValue((short)0)]
        public short AnchorColumns
        {
            get { return m_anchorColumns; }
            set
            {
                m_anchorColumns = Math.Max((short)0, value);
                LayoutChanged();
            }
        }

        /// <summary>
        /// Offset of the scrolling rows: page slot i (past the anchored rows) shows row
        /// FirstVisibleRow + i.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FirstVisibleRow
        {
            get { return m_firstVisibleRow; }
            set
            {
                int max = Math.Max(0, m_panes.RowCount - m_numRowsPerPage);
                int row = Math.Max(0, Math.Min(max, value));
                if (row != m_firstVisibleRow)
                {
                    m_firstVisibleRow = row;
                    LayoutChanged();
                    OnFirstVisibleRowChanged(EventArgs.Empty);
                }
            }
        }

        [DefaultValue(PaneSelectionMode.PaneFocus)]
        public PaneSelectionMode PaneSelectionMode
        {
            get { return m_paneSelectionMode; }
            set { m_paneSelectionMode = value; Invalidate(); }
        }

        public Color SelectedPaneBorderColor
        {
            get { return m_selectedPaneBorderColor; }
            set { m_selectedPaneBorderColor = value; Invalidate(); }
        }

        /// <summary>
        /// Plot area colour of new panes.
        /// </summary>
        public Color DefaultPlotAreaBackColor
        {
            get { return m_defaultPlotAreaBackColor; }
            set { m_defaultPlotAreaBackColor = value; }
        }

        /// <summary>
        /// Border colour of panes that are not selected.
        /// </summary>
        public Color PaneBorderColor
        {
            get { return m_paneBorderColor; }
            set { m_paneBorderColor = value; Invalidate(); }
        }

        /// <summary>
        /// When set, every paint draws every pane of the page; otherwise panes outside the area to
        /// repaint are left out.
        /// </summary>
        [DefaultValue(false)]
        public bool SuppressOmitDrawing
        {
            get { return m_suppressOmitDrawing; }
            set { m_suppressOmitDrawing = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after a pane has been drawn, to draw on top of it.
        /// </summary>
        public event EventHandler<DrawPaneEventArgs> DrawPane
        {
            add { Events.AddHandler(EventDrawPane, value); }
            remove { Events.RemoveHandler(EventDrawPane, value); }
        }

        /// <summary>
        /// Invokes the handlers stored in Events under the key.
        /// </summary>
        protected void FireEvent(object key, object sender, EventArgs e)
        {
            Delegate handler = Events[key];
            if (handler == null)
            {
                return;
            }
            try
            {
                handler.DynamicInvoke(sender, e);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // a handler's exception reaches the caller as itself
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        protected virtual void OnDrawPane(DrawPaneEventArgs e)
        {
            EventHandler<DrawPaneEventArgs> handler = (EventHandler<DrawPaneEventArgs>)Events[EventDrawPane];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnPaneDimensionChanged(EventArgs e)
        {
        }

        protected virtual void OnFirstVisibleRowChanged(EventArgs e)
        {
        }

        protected virtual void OnZoomHistoryChanged(ZoomHistoryEventArgs e)
        {
        }

        /// <summary>
        /// Raised by a right click that did not drag.
        /// </summary>
        protected virtual void OnDisplayContextMenu(EventArgs e)
        {
        }

        /// <summary>
        /// Autoscales the linked X and/or Y axes; the state before is pushed on the zoom history.
        /// </summary>
        protected virtual void OnAutoScaleButtonClick(bool x, bool y)
        {
            ZoomInfo zoomInfo = new ZoomInfo(this);
            if (x)
            {
                foreach (LinkedAxis axis in m_linkedAxesX)
                {
                    axis.AutoScale();
                }
            }
            if (y)
            {
                foreach (LinkedAxis axis in m_linkedAxesY)
                {
                    axis.AutoScale();
                    if (m_linkedAxesY.LinkAll)
                    {
                        break;
                    }
                }
            }
            m_zoomHistory.Push(zoomInfo);
        }

        /// <summary>
        /// Selects panes on a mouse press as PaneSelectionMode says.
        /// </summary>
        protected virtual void ProcessMouseDown(MouseEventArgs e)
        {
            if (m_paneSelectionMode == PaneSelectionMode.NoneSelected)
            {
                return;
            }
            Pane pane = PaneFromPoint(e.Location);
            if (pane == null)
            {
                return;
            }
            if (m_paneSelectionMode == PaneSelectionMode.Multiple && (ModifierKeys & Keys.Control) != 0)
            {
                pane.Selected = !pane.Selected;
                return;
            }
            foreach (Pane p in m_panes)
            {
                if (p != null)
                {
                    p.Selected = object.ReferenceEquals(p, pane);
                }
            }
        }

        /// <summary>
        /// Releases a pane the grid drops.
        /// </summary>
        protected virtual void DisposePane(Pane pane)
        {
            if (pane != null)
            {
                pane.Release();
            }
        }

        internal void DisposePaneInternal(Pane pane)
        {
            DisposePane(pane);
        }

        internal void RaiseZoomHistoryChanged(ZoomHistoryEventArgs e)
        {
            OnZoomHistoryChanged(e);
        }

        #endregion

        #region ISupportInitialize

        /// <summary>
        /// Stops painting until the matching EndInit.
        /// </summary>
        public void BeginInit()
        {
            m_initCount++;
        }

        public void EndInit()
        {
            if (m_initCount > 0)
            {
                m_initCount--;
            }
            if (m_initCount == 0)
            {
                LayoutChanged();
            }
        }

        #endregion

        #region Ranges

        /// <summary>
        /// Sets an axis' range from the data it shows: an X axis from the X extent of its panes'
        /// series, a Y axis from the Y extent of the points inside each pane's X range, both kept
        /// inside the preferred range limits.
        /// </summary>
        public virtual void AutoScaleAxis(Axis axis)
        {
            if (axis == null)
            {
                return;
            }
            PaneAxis paneAxis = axis as PaneAxis;
            if (paneAxis != null && paneAxis.Storage is LinkedAxis)
            {
                AutoScaleAxis(paneAxis.Storage);
                return;
            }
            List<Pane> panes = new List<Pane>();
            if (paneAxis != null)
            {
                panes.Add(paneAxis.Pane);
            }
            else
            {
                int index = ((LinkedAxis)axis).Index;
                foreach (Pane pane in m_panes)
                {
                    if (pane != null && (axis.IsHorizontal ? pane.Column == index : (pane.Row == index || m_linkedAxesY.LinkAll)))
                    {
                        panes.Add(pane);
                    }
                }
            }
            double min = double.MaxValue;
            double max = double.MinValue;
            PlotRange limit = new PlotRange(-double.MaxValue, double.MaxValue);
            foreach (Pane pane in panes)
            {
                PlotRange range = axis.IsHorizontal
                    ? GetAutoScaleRangeX(pane)
                    : GetAutoScaleRangeY(pane, pane.AxisX.MinValue, pane.AxisX.MaxValue);
                if (range.Min <= range.Max)
                {
                    min = Math.Min(min, range.Min);
                    max = Math.Max(max, range.Max);
                }
                limit = axis.IsHorizontal
                    ? GetPreferredXRangeLimit(Math.Max(0, pane.Row), Math.Max(0, pane.Column))
                    : GetPreferredYRangeLimit(Math.Max(0, pane.Row), Math.Max(0, pane.Column));
            }
            if (min > max)
            {
                return;
            }
            min = Math.Max(min, limit.Min);
            max = Math.Min(max, limit.Max);
            if (min >= max)
            {
                double half = Math.Abs(min) > 0 ? Math.Abs(min) * 0.05 : 0.5;
                min -= half;
                max += half;
            }
            axis.MinValue = min;
            axis.MaxValue = max;
            Invalidate();
        }

        /// <summary>
        /// X extent of the pane's shown series (0..1 when it has no points).
        /// </summary>
        public virtual PlotRange GetAutoScaleRangeX(Pane pane)
        {
            double min = double.MaxValue;
            double max = double.MinValue;
            IPlotData data = pane != null ? pane.PlotData : null;
            if (data != null)
            {
                for (int s = 0; s < data.GetSeriesCount(); s++)
                {
                    if (!data.DisplaySeries(s))
                    {
                        continue;
                    }
                    int count = data.GetPointCount(s);
                    for (int i = 0; i < count; i++)
                    {
                        double x, y;
                        data.GetPoint(s, i, out x, out y);
                        if (IsFinite(x))
                        {
                            min = Math.Min(min, x);
                            max = Math.Max(max, x);
                        }
                    }
                }
            }
            return min <= max ? new PlotRange(min, max) : new PlotRange(0, 1);
        }

        /// <summary>
        /// Y extent of the pane's shown series over the points with minX &lt;= x &lt;= maxX (0..1 when
        /// there are none).
        /// </summary>
        public virtual PlotRange GetAutoScaleRangeY(Pane pane, double minX, double maxX)
        {
            double min = double.MaxValue;
            double max = double.MinValue;
            IPlotData data = pane != null ? pane.PlotData : null;
            if (data != null)
            {
                for (int s = 0; s < data.GetSeriesCount(); s++)
                {
                    if (!data.DisplaySeries(s))
                    {
                        continue;
                    }
                    int count = data.GetPointCount(s);
                    for (int i = 0; i < count; i++)
                    {
                        double x, y;
                        data.GetPoint(s, i, out x, out y);
                        if (x >= minX && x <= maxX && IsFinite(y))
                        {
                            min = Math.Min(min, y);
                            max = Math.Max(max, y);
                        }
                    }
                }
            }
            return min <= max ? new PlotRange(min, max) : new PlotRange(0, 1);
        }

        /// <summary>
        /// The X range a pane's axis may show (unlimited here).
        /// </summary>
        public virtual PlotRange GetPreferredXRangeLimit(int row, int column)
        {
            return new PlotRange(-double.MaxValue, double.MaxValue);
        }

        /// <summary>
        /// The Y range a pane's axis may show (unlimited here).
        /// </summary>
        public virtual PlotRange GetPreferredYRangeLimit(int row, int column)
        {
            return new PlotRange(-double.MaxValue, double.MaxValue);
        }

        private static bool IsFinite(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        #endregion

        #region Panes and hit testing

        /// <summary>
        /// Scrolls the rows so that the given row is on the page.
        /// </summary>
        public void EnsureRowVisible(int row)
        {
            if (row < m_anchorRows || row >= m_panes.RowCount)
            {
                return;
            }
            if (row < m_firstVisibleRow + m_anchorRows)
            {
                FirstVisibleRow = row - m_anchorRows;
            }
            else if (row > m_firstVisibleRow + m_numRowsPerPage - 1)
            {
                FirstVisibleRow = row - m_numRowsPerPage + 1;
            }
        }

        /// <summary>
        /// The pane of the current page under a control point, or null.
        /// </summary>
        public Pane PaneFromPoint(Point point)
        {
            EnsureLayout();
            foreach (Pane pane in m_panes)
            {
                if (pane != null && pane.Bounds.Contains(point))
                {
                    return pane;
                }
            }
            return null;
        }

        /// <summary>
        /// The first selected pane in row order, or null.
        /// </summary>
        public Pane GetSelectedPane()
        {
            foreach (Pane pane in m_panes)
            {
                if (pane != null && pane.Selected)
                {
                    return pane;
                }
            }
            return null;
        }

        /// <summary>
        /// What is under a control point.
        /// </summary>
        public HitTestInfo HitTest(Point point)
        {
            EnsureLayout();
            Pane pane = PaneFromPoint(point);
            if (pane != null)
            {
                Point local = pane.ControlPointToPanePoint(point);
                HitTestType type = HitTestType.PlotBackground;
                if (pane.Title.Visible && local.Y < pane.Title.Extent)
                {
                    type = HitTestType.PaneTitle;
                }
                else if (pane.PlotArea.Bounds.Contains(local))
                {
                    type = HitTestType.PlotArea;
                }
                return new HitTestInfo(type, pane, pane.Row, pane.Column, null);
            }
            if (m_linkedAxesY.Visible)
            {
                foreach (int row in m_pageRows)
                {
                    if (row < m_linkedAxesY.Count && GetLinkedStrip(false, row).Contains(point))
                    {
                        return new HitTestInfo(HitTestType.LinkedAxisY, null, row, -1, m_linkedAxesY[row]);
                    }
                }
            }
            if (m_linkedAxesX.Visible)
            {
                for (int column = 0; column < m_pageColumns && column < m_linkedAxesX.Count; column++)
                {
                    if (GetLinkedStrip(true, column).Contains(point))
                    {
                        return new HitTestInfo(HitTestType.LinkedAxisX, null, -1, column, m_linkedAxesX[column]);
                    }
                }
            }
            return new HitTestInfo(HitTestType.PlotBackground, null, -1, -1, null);
        }

        #endregion

        #region Layout

        internal void LayoutChanged()
        {
            m_layoutValid = false;
            Invalidate();
        }

        internal void OnDimensionSet()
        {
            m_linkedAxesX.SetCount(m_panes.ColumnCount);
            m_linkedAxesY.SetCount(m_panes.RowCount);
            m_layoutValid = false;
            int max = Math.Max(0, m_panes.RowCount - m_numRowsPerPage);
            if (m_firstVisibleRow > max)
            {
                FirstVisibleRow = max;
            }
            LayoutChanged();
            OnPaneDimensionChanged(EventArgs.Empty);
        }

        protected override void OnResize(EventArgs e)
        {
            m_layoutValid = false;
            base.OnResize(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            m_layoutValid = false;
            base.OnFontChanged(e);
        }

        internal int PaneAxisExtent(bool horizontal)
        {
            return Font.Height * 2 + 8;
        }

        /// <summary>
        /// Places the panes of the current page in their cells (the others get empty bounds).
        /// </summary>
        internal void EnsureLayout()
        {
            if (m_layoutValid)
            {
                return;
            }
            m_layoutValid = true;

            int rows = m_panes.RowCount;
            int columns = m_panes.ColumnCount;
            int pageRows = Math.Min((int)m_numRowsPerPage, rows);
            m_pageColumns = Math.Min((int)m_numColumnsPerPage, columns);

            m_pageRows.Clear();
            for (int slot = 0; slot < pageRows; slot++)
            {
                int row = slot < m_anchorRows ? slot : m_firstVisibleRow + slot;
                if (row < rows)
                {
                    m_pageRows.Add(row);
                }
            }

            bool scroll = rows > pageRows && pageRows > m_anchorRows;
            Rectangle client = ClientRectangle;
            if (scroll)
            {
                client.Width -= m_scrollBar.Width;
            }
            int left = m_linkedAxesY.Visible ? m_linkedAxesY.Extent : 0;
            int bottom = m_linkedAxesX.Visible ? m_linkedAxesX.Extent : 0;
            m_grid = new Rectangle(client.Left + left, client.Top, Math.Max(0, client.Width - left), Math.Max(0, client.Height - bottom));
            m_cellWidth = m_pageColumns > 0 ? m_grid.Width / m_pageColumns : 0;
            m_cellHeight = m_pageRows.Count > 0 ? m_grid.Height / m_pageRows.Count : 0;

            foreach (Pane pane in m_panes)
            {
                if (pane != null)
                {
                    pane.SetBounds(Rectangle.Empty);
                }
            }
            for (int slot = 0; slot < m_pageRows.Count; slot++)
            {
                for (int column = 0; column < m_pageColumns; column++)
                {
                    Pane pane = m_panes[m_pageRows[slot], column];
                    if (pane != null)
                    {
                        pane.SetBounds(GetCell(slot, column));
                    }
                }
            }

            if (scroll)
            {
                int page = Math.Max(1, pageRows - m_anchorRows);
                m_scrollBar.Minimum = 0;
                m_scrollBar.LargeChange = page;
                m_scrollBar.SmallChange = 1;
                m_scrollBar.Maximum = Math.Max(0, rows - pageRows) + page - 1;
                m_scrollBar.Value = Math.Min(m_firstVisibleRow, m_scrollBar.Maximum);
            }
            if (m_scrollBar.Visible != scroll)
            {
                m_scrollBar.Visible = scroll;
            }
        }

        private Rectangle GetCell(int slot, int column)
        {
            int x = m_grid.Left + column * m_cellWidth;
            int y = m_grid.Top + slot * m_cellHeight;
            int width = column == m_pageColumns - 1 ? m_grid.Right - x : m_cellWidth;
            int height = slot == m_pageRows.Count - 1 ? m_grid.Bottom - y : m_cellHeight;
            return new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Span of a linked axis: control pixel of coordinate 0 (the cell's left or top) and the
        /// plot area's extent of the column's or row's first pane on the page.
        /// </summary>
        internal void GetLinkedSpan(bool horizontal, int index, out int origin, out int start, out int length)
        {
            EnsureLayout();
            origin = 0;
            start = 0;
            length = 0;
            if (horizontal)
            {
                if (index < 0 || index >= m_pageColumns || m_pageRows.Count == 0)
                {
                    return;
                }
                Rectangle cell = GetCell(0, index);
                origin = cell.Left;
                start = 0;
                length = Math.Max(0, cell.Width - 2);
                foreach (int row in m_pageRows)
                {
                    Pane pane = m_panes[row, index];
                    if (pane != null)
                    {
                        Rectangle area = pane.PlotArea.Bounds;
                        start = area.Left;
                        length = area.Width;
                        break;
                    }
                }
            }
            else
            {
                int slot = m_pageRows.IndexOf(index);
                if (slot < 0 || m_pageColumns == 0)
                {
                    return;
                }
                Rectangle cell = GetCell(slot, 0);
                origin = cell.Top;
                start = 0;
                length = cell.Height;
                for (int column = 0; column < m_pageColumns; column++)
                {
                    Pane pane = m_panes[index, column];
                    if (pane != null)
                    {
                        Rectangle area = pane.PlotArea.Bounds;
                        start = area.Top;
                        length = area.Height;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The strip a linked axis is drawn in: under its column or left of its row.
        /// </summary>
        internal Rectangle GetLinkedStrip(bool horizontal, int index)
        {
            EnsureLayout();
            if (horizontal)
            {
                if (index < 0 || index >= m_pageColumns || m_pageRows.Count == 0)
                {
                    return Rectangle.Empty;
                }
                Rectangle cell = GetCell(0, index);
                return new Rectangle(cell.Left, m_grid.Bottom, cell.Width, m_linkedAxesX.Extent);
            }
            int slot = m_pageRows.IndexOf(index);
            if (slot < 0 || m_pageColumns == 0)
            {
                return Rectangle.Empty;
            }
            Rectangle rowCell = GetCell(slot, 0);
            return new Rectangle(m_grid.Left - m_linkedAxesY.Extent, rowCell.Top, m_linkedAxesY.Extent, rowCell.Height);
        }

        private void OnScrollBarScroll(object sender, ScrollEventArgs e)
        {
            FirstVisibleRow = e.NewValue;
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused)
            {
                Focus();
            }
            ProcessMouseDown(e);
            if (e.Button == MouseButtons.Right)
            {
                m_rightDownPoint = e.Location;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right
                && Math.Abs(e.X - m_rightDownPoint.X) <= 4 && Math.Abs(e.Y - m_rightDownPoint.Y) <= 4)
            {
                OnDisplayContextMenu(EventArgs.Empty);
            }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_initCount > 0)
            {
                return;
            }
            PaintPage(e.Graphics, e.ClipRectangle);
            base.OnPaint(e);
        }

        /// <summary>
        /// Draws the current page: the panes that meet the clip rectangle (all of them with
        /// SuppressOmitDrawing) and the linked axes.
        /// </summary>
        internal void PaintPage(Graphics g, Rectangle clip)
        {
            EnsureLayout();
            using (Brush back = new SolidBrush(BackColor))
            {
                g.FillRectangle(back, ClientRectangle);
            }
            foreach (int row in m_pageRows)
            {
                for (int column = 0; column < m_pageColumns; column++)
                {
                    Pane pane = m_panes[row, column];
                    if (pane != null && (m_suppressOmitDrawing || clip.IntersectsWith(pane.Bounds)))
                    {
                        PaintPane(g, pane);
                    }
                }
            }
            if (m_linkedAxesX.Visible)
            {
                for (int column = 0; column < m_pageColumns && column < m_linkedAxesX.Count; column++)
                {
                    DrawAxis(g, m_linkedAxesX[column], m_linkedAxesX.TitlesVisible);
                }
            }
            if (m_linkedAxesY.Visible)
            {
                foreach (int row in m_pageRows)
                {
                    if (row < m_linkedAxesY.Count)
                    {
                        DrawAxis(g, m_linkedAxesY[row], m_linkedAxesY.TitlesVisible);
                    }
                }
            }
        }

        private void PaintPane(Graphics g, Pane pane)
        {
            Rectangle bounds = pane.Bounds;
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            Region oldClip = g.Clip;
            try
            {
                g.SetClip(bounds);
                using (Brush brush = new SolidBrush(pane.BackColor))
                {
                    g.FillRectangle(brush, bounds);
                }
                Rectangle area = pane.PlotArea.Bounds;
                area.Offset(bounds.Location);
                using (Brush brush = new SolidBrush(pane.PlotArea.BackColor))
                {
                    g.FillRectangle(brush, area);
                }

                if (pane.Title.Visible && pane.Title.Extent > 0 && pane.Title.Text.Length > 0)
                {
                    using (Brush brush = new SolidBrush(pane.Title.Color))
                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = pane.Title.Alignment;
                        format.Trimming = StringTrimming.EllipsisCharacter;
                        RectangleF titleRect = new RectangleF(bounds.Left + 4, bounds.Top + 2, bounds.Width - 8, pane.Title.Extent - 2);
                        g.DrawString(pane.Title.Text, pane.Title.Font, brush, titleRect, format);
                    }
                }

                PlotPane plotPane = new PlotPane(pane, g);
                g.SetClip(Rectangle.Intersect(area, bounds));
                DrawGridlines(g, pane, area);
                DrawPaneData(plotPane, pane);
                g.SetClip(bounds);
                DrawPeakLabels(plotPane, pane);
                if (pane.AxisX.Visible)
                {
                    DrawAxis(g, pane.AxisX, false);
                }
                if (pane.AxisY.Visible)
                {
                    DrawAxis(g, pane.AxisY, false);
                }

                OnDrawPane(new DrawPaneEventArgs(g, pane, bounds));
            }
            finally
            {
                g.Clip = oldClip;
            }

            bool selected = pane.Selected && m_paneSelectionMode != PaneSelectionMode.NoneSelected;
            int width = selected ? pane.BorderWidth + 1 : pane.BorderWidth;
            if (width > 0)
            {
                using (Pen pen = new Pen(selected ? m_selectedPaneBorderColor : m_paneBorderColor, width))
                {
                    pen.Alignment = PenAlignment.Inset;
                    g.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                }
            }
        }

        private void DrawGridlines(Graphics g, Pane pane, Rectangle area)
        {
            double step;
            using (Pen pen = new Pen(ForeColor))
            {
                if (pane.AxisY.DrawZeroLine && Math.Min(pane.AxisY.MinValue, pane.AxisY.MaxValue) < 0 && Math.Max(pane.AxisY.MinValue, pane.AxisY.MaxValue) > 0)
                {
                    float y = (float)(pane.Bounds.Top + pane.AxisY.DataToCoordinateD(0));
                    g.DrawLine(pen, area.Left, y, area.Right, y);
                }
                if (pane.AxisX.DrawZeroLine && Math.Min(pane.AxisX.MinValue, pane.AxisX.MaxValue) < 0 && Math.Max(pane.AxisX.MinValue, pane.AxisX.MaxValue) > 0)
                {
                    float x = (float)(pane.Bounds.Left + pane.AxisX.DataToCoordinateD(0));
                    g.DrawLine(pen, x, area.Top, x, area.Bottom);
                }
            }
            if (pane.AxisX.MajorGridlines.Visible)
            {
                using (Pen pen = new Pen(pane.AxisX.MajorGridlines.Color))
                {
                    foreach (double tick in pane.AxisX.GetMajorTicks(out step))
                    {
                        float x = (float)(pane.Bounds.Left + pane.AxisX.DataToCoordinateD(tick));
                        g.DrawLine(pen, x, area.Top, x, area.Bottom);
                    }
                }
            }
            if (pane.AxisY.MajorGridlines.Visible)
            {
                using (Pen pen = new Pen(pane.AxisY.MajorGridlines.Color))
                {
                    foreach (double tick in pane.AxisY.GetMajorTicks(out step))
                    {
                        float y = (float)(pane.Bounds.Top + pane.AxisY.DataToCoordinateD(tick));
                        g.DrawLine(pen, area.Left, y, area.Right, y);
                    }
                }
            }
        }

        private static PointF ToWindow(PlotPane plotPane, double x, double y)
        {
            return new PointF(ClampPixel(plotPane.DataToWindowXD(x)), ClampPixel(plotPane.DataToWindowYD(y)));
        }

        private static float ClampPixel(double value)
        {
            if (double.IsNaN(value))
            {
                return 0;
            }
            return (float)Math.Max(-100000, Math.Min(100000, value));
        }

        /// <summary>
        /// Draws the marker data's markers, the peak fills and baselines, the series and the peak
        /// markers, in that order.
        /// </summary>
        private static void DrawPaneData(PlotPane plotPane, Pane pane)
        {
            Graphics g = plotPane.Graphics;
            IMarkerData markerData = pane.MarkerData;
            if (pane.DrawMarkers && markerData != null)
            {
                for (int i = 0; i < markerData.GetCount(); i++)
                {
                    if (markerData.DisplayMarker(i))
                    {
                        double x = 0, y = 0;
                        Marker marker = null;
                        markerData.GetMarker(i, ref x, ref y, ref marker);
                        if (marker != null)
                        {
                            marker.Draw(plotPane, x, y);
                        }
                    }
                }
            }

            IPlotData data = pane.PlotData;
            if (data == null)
            {
                return;
            }
            IPeakData peakData = pane.PeakData;
            int seriesCount = data.GetSeriesCount();

            if (pane.FillPeaks && peakData != null)
            {
                for (int s = 0; s < seriesCount; s++)
                {
                    if (data.DisplaySeries(s))
                    {
                        DrawPeakFills(plotPane, data, peakData, s);
                    }
                }
            }

            for (int s = 0; s < seriesCount; s++)
            {
                if (!data.DisplaySeries(s))
                {
                    continue;
                }
                PlotModes mode;
                Color color;
                DashStyle dashStyle;
                int thickness;
                data.GetSeriesLineStyle(s, out mode, out color, out dashStyle, out thickness);
                int count = data.GetPointCount(s);
                if (count <= 0 || color.A == 0)
                {
                    continue;
                }
                PointF[] points = new PointF[count];
                for (int i = 0; i < count; i++)
                {
                    double x, y;
                    data.GetPoint(s, i, out x, out y);
                    points[i] = ToWindow(plotPane, x, y);
                }
                using (Pen pen = new Pen(color, Math.Max(1, thickness)))
                {
                    pen.DashStyle = dashStyle;
                    switch (mode)
                    {
                        case PlotModes.Column:
                            {
                                Axis axisY = pane.AxisY;
                                double zero = Math.Max(Math.Min(0, Math.Max(axisY.MinValue, axisY.MaxValue)), Math.Min(axisY.MinValue, axisY.MaxValue));
                                float baseY = ClampPixel(plotPane.DataToWindowYD(zero));
                                foreach (PointF p in points)
                                {
                                    g.DrawLine(pen, p.X, baseY, p.X, p.Y);
                                }
                                break;
                            }
                        case PlotModes.Dot:
                            using (Brush brush = new SolidBrush(color))
                            {
                                foreach (PointF p in points)
                                {
                                    g.FillRectangle(brush, p.X - 1, p.Y - 1, 2, 2);
                                }
                            }
                            break;
                        default:
                            if (count == 1)
                            {
                                g.DrawLine(pen, points[0].X - 1, points[0].Y, points[0].X + 1, points[0].Y);
                            }
                            else
                            {
                                g.DrawLines(pen, points);
                            }
                            break;
                    }
                }
            }

            if (pane.DrawPeakMarkers && peakData != null)
            {
                for (int s = 0; s < seriesCount; s++)
                {
                    if (!data.DisplaySeries(s))
                    {
                        continue;
                    }
                    int peaks = peakData.GetPeakCount(s);
                    for (int k = 0; k < peaks; k++)
                    {
                        Marker marker = null;
                        if (peakData.DisplayMarker(s, k, ref marker) && marker != null)
                        {
                            double x, y;
                            peakData.GetPeak(s, k, out x, out y);
                            marker.Draw(plotPane, x, y);
                        }
                    }
                }
            }
        }

        private static void DrawPeakFills(PlotPane plotPane, IPlotData data, IPeakData peakData, int series)
        {
            Graphics g = plotPane.Graphics;
            int count = data.GetPointCount(series);
            int peaks = peakData.GetPeakCount(series);
            for (int k = 0; k < peaks; k++)
            {
                int startIndex = -1, endIndex = -1;
                double startX = 0, startY = 0, endX = 0, endY = 0;
                Color lineColor = Color.Transparent;
                Color fillColor = Color.Transparent;
                if (!peakData.Fill(series, k, ref startIndex, ref endIndex, ref startX, ref startY, ref endX, ref endY, ref lineColor, ref fillColor))
                {
                    continue;
                }
                if (fillColor.A > 0 && 0 <= startIndex && startIndex <= endIndex && endIndex < count)
                {
                    List<PointF> polygon = new List<PointF>();
                    polygon.Add(ToWindow(plotPane, startX, startY));
                    for (int i = startIndex; i <= endIndex; i++)
                    {
                        double x, y;
                        data.GetPoint(series, i, out x, out y);
                        polygon.Add(ToWindow(plotPane, x, y));
                    }
                    polygon.Add(ToWindow(plotPane, endX, endY));
                    using (Brush brush = new SolidBrush(fillColor))
                    {
                        g.FillPolygon(brush, polygon.ToArray());
                    }
                }
                if (lineColor.A > 0)
                {
                    using (Pen pen = new Pen(lineColor))
                    {
                        g.DrawLine(pen, ToWindow(plotPane, startX, startY), ToWindow(plotPane, endX, endY));
                    }
                }
            }
        }

        private struct PeakLabel
        {
            internal double X;
            internal double Y;
            internal string Text;
            internal Color Color;
        }

        /// <summary>
        /// Draws the labels of the peaks in view, highest peaks first, as the pane's PeakLabels
        /// say.
        /// </summary>
        private void DrawPeakLabels(PlotPane plotPane, Pane pane)
        {
            IPlotData data = pane.PlotData;
            IPeakData peakData = pane.PeakData;
            PeakLabels settings = pane.PeakLabels;
            if (!settings.Visible || data == null || peakData == null)
            {
                return;
            }
            double minX = Math.Min(pane.AxisX.MinValue, pane.AxisX.MaxValue);
            double maxX = Math.Max(pane.AxisX.MinValue, pane.AxisX.MaxValue);
            List<PeakLabel> labels = new List<PeakLabel>();
            double highest = double.MinValue;
            for (int s = 0; s < data.GetSeriesCount(); s++)
            {
                if (!data.DisplaySeries(s))
                {
                    continue;
                }
                PlotModes mode;
                Color seriesColor;
                DashStyle dashStyle;
                int thickness;
                data.GetSeriesLineStyle(s, out mode, out seriesColor, out dashStyle, out thickness);
                int peaks = peakData.GetPeakCount(s);
                for (int k = 0; k < peaks; k++)
                {
                    PeakLabel label;
                    peakData.GetPeak(s, k, out label.X, out label.Y);
                    if (label.X < minX || label.X > maxX)
                    {
                        continue;
                    }
                    label.Text = label.X.ToString("0.##", CultureInfo.CurrentCulture);
                    label.Color = seriesColor;
                    if (!peakData.DisplayLabel(s, k, ref label.Text, ref label.Color) || string.IsNullOrEmpty(label.Text))
                    {
                        continue;
                    }
                    labels.Add(label);
                    highest = Math.Max(highest, label.Y);
                }
            }
            if (settings.Mode == PeakLabelMode.Threshold && highest > double.MinValue)
            {
                double threshold = highest * settings.ModeParameter / 100.0;
                labels.RemoveAll(delegate(PeakLabel l) { return l.Y < threshold; });
            }
            labels.Sort(delegate(PeakLabel a, PeakLabel b) { return b.Y.CompareTo(a.Y); });

            Graphics g = plotPane.Graphics;
            Font font = Font;
            ICustomDrawPeakLabels custom = settings.CustomDraw;
            List<RectangleF> placed = new List<RectangleF>();
            foreach (PeakLabel label in labels)
            {
                RectangleF rect;
                if (custom != null)
                {
                    rect = custom.MeasureLabel(plotPane, font, label.Text, label.X, label.Y);
                }
                else
                {
                    SizeF size = g.MeasureString(label.Text, font);
                    float px = (float)plotPane.DataToWindowXD(label.X);
                    float py = (float)plotPane.DataToWindowYD(label.Y) - 2;
                    rect = settings.Vertical
                        ? new RectangleF(px - size.Height / 2, py - size.Width, size.Height, size.Width)
                        : new RectangleF(px - size.Width / 2, py - size.Height, size.Width, size.Height);
                }
                if (settings.Mode == PeakLabelMode.ShowNonOverlapping && placed.Exists(delegate(RectangleF r) { return r.IntersectsWith(rect); }))
                {
                    continue;
                }
                placed.Add(rect);
                if (custom != null)
                {
                    custom.DrawLabel(plotPane, font, rect, label.Color, label.Text, label.X, label.Y);
                    continue;
                }
                using (Brush brush = new SolidBrush(label.Color))
                {
                    if (settings.Vertical)
                    {
                        GraphicsState state = g.Save();
                        g.TranslateTransform(rect.Left, rect.Bottom);
                        g.RotateTransform(-90);
                        g.DrawString(label.Text, font, brush, 0, 0);
                        g.Restore(state);
                    }
                    else
                    {
                        g.DrawString(label.Text, font, brush, rect.Location);
                    }
                }
            }
        }

        /// <summary>
        /// Draws an axis in its strip: the line, the major and minor ticks and their labels as the
        /// axis says, the separate exponent and the title.
        /// </summary>
        private void DrawAxis(Graphics g, Axis axis, bool drawTitle)
        {
            Rectangle strip = axis.GetStrip();
            int origin, start, length;
            axis.GetSpan(out origin, out start, out length);
            if (strip.Width <= 0 || strip.Height <= 0 || length <= 0)
            {
                return;
            }
            double step;
            List<double> majors = axis.GetMajorTicks(out step);
            List<KeyValuePair<double, bool>> ticks = new List<KeyValuePair<double, bool>>();
            foreach (double tick in majors)
            {
                ticks.Add(new KeyValuePair<double, bool>(tick, true));
            }
            double low = Math.Min(axis.MinValue, axis.MaxValue);
            double high = Math.Max(axis.MinValue, axis.MaxValue);
            if (axis.MinorTickVisible || axis.MinorTickLabelVisible)
            {
                if (axis.IsLogScale && low > 0)
                {
                    for (double decade = Math.Pow(10, Math.Floor(Math.Log10(low))); decade <= high; decade *= 10)
                    {
                        for (int k = 2; k <= 9; k++)
                        {
                            if (decade * k >= low && decade * k <= high)
                            {
                                ticks.Add(new KeyValuePair<double, bool>(decade * k, false));
                            }
                        }
                    }
                }
                else if (!axis.IsLogScale && step > 0)
                {
                    for (double v = Math.Floor(low / step) * step; v <= high; v += step / 5)
                    {
                        if (v >= low && !majors.Exists(delegate(double m) { return Math.Abs(m - v) < step / 10; }))
                        {
                            ticks.Add(new KeyValuePair<double, bool>(v, false));
                        }
                    }
                }
            }

            Font font = Font;
            int exponent = 0;
            using (Pen pen = new Pen(ForeColor))
            using (Brush brush = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat())
            {
                if (axis.IsHorizontal)
                {
                    g.DrawLine(pen, origin + start, strip.Top, origin + start + length, strip.Top);
                    format.Alignment = StringAlignment.Center;
                }
                else
                {
                    g.DrawLine(pen, strip.Right - 1, origin + start, strip.Right - 1, origin + start + length);
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Center;
                }
                foreach (KeyValuePair<double, bool> tick in ticks)
                {
                    bool major = tick.Value;
                    float at = origin + (float)axis.DataToCoordinateD(tick.Key);
                    int size = major ? (axis.MajorTickVisible ? TickSize : 0) : (axis.MinorTickVisible ? TickSize / 2 : 0);
                    bool label = major ? axis.MajorTickLabelVisible : axis.MinorTickLabelVisible;
                    int tickExponent = 0;
                    string text = label ? axis.FormatTick(tick.Key, step, out tickExponent) : null;
                    if (label && major)
                    {
                        exponent = tickExponent;
                    }
                    if (axis.IsHorizontal)
                    {
                        if (size > 0)
                        {
                            g.DrawLine(pen, at, strip.Top, at, strip.Top + size);
                        }
                        if (text != null)
                        {
                            // A label at either end is kept inside the strip.
                            float half = g.MeasureString(text, font).Width / 2;
                            g.DrawString(text, font, brush, Math.Max(strip.Left + half, Math.Min(at, strip.Right - half)), strip.Top + TickSize, format);
                        }
                    }
                    else
                    {
                        if (size > 0)
                        {
                            g.DrawLine(pen, strip.Right - 1 - size, at, strip.Right - 1, at);
                        }
                        if (text != null)
                        {
                            g.DrawString(text, font, brush, strip.Right - 1 - TickSize, at, format);
                        }
                    }
                }

                if (axis.IsHorizontal)
                {
                    if (exponent != 0)
                    {
                        DrawExponent(g, font, brush, exponent, strip, origin + start + length + axis.ExponentLabelOffset, strip.Top + TickSize + font.Height);
                    }
                    if (drawTitle && axis.Title.Text.Length > 0)
                    {
                        format.Alignment = axis.Title.Alignment;
                        format.LineAlignment = StringAlignment.Near;
                        int top = strip.Top + TickSize + font.Height;
                        using (Brush titleBrush = new SolidBrush(axis.Title.Color))
                        {
                            g.DrawString(axis.Title.Text, axis.Title.Font, titleBrush, new RectangleF(origin + start, top, length, strip.Bottom - top), format);
                        }
                    }
                }
                else
                {
                    if (exponent != 0)
                    {
                        DrawExponent(g, font, brush, exponent, strip, strip.Right - 1 + axis.ExponentLabelOffset, origin + start - font.Height - 2);
                    }
                    if (drawTitle && axis.Title.Text.Length > 0)
                    {
                        GraphicsState state = g.Save();
                        g.TranslateTransform(strip.Left, origin + start + length);
                        g.RotateTransform(-90);
                        format.Alignment = axis.Title.Alignment;
                        format.LineAlignment = StringAlignment.Near;
                        using (Brush titleBrush = new SolidBrush(axis.Title.Color))
                        {
                            g.DrawString(axis.Title.Text, axis.Title.Font, titleBrush, new RectangleF(0, 0, length, font.Height + 2), format);
                        }
                        g.Restore(state);
                    }
                }
            }
        }

        /// <summary>
        /// Draws "x10" with the power raised, its right end at right (moved back inside the strip
        /// when it would leave it) and its top at top.
        /// </summary>
        private static void DrawExponent(Graphics g, Font font, Brush brush, int exponent, Rectangle strip, float right, float top)
        {
            string baseText = "x10";
            string power = exponent.ToString(CultureInfo.InvariantCulture);
            using (Font small = new Font(font.FontFamily, Math.Max(6f, font.Size * 0.75f)))
            {
                SizeF baseSize = g.MeasureString(baseText, font);
                SizeF powerSize = g.MeasureString(power, small);
                float width = baseSize.Width - 2 + powerSize.Width;
                float left = Math.Max(strip.Left, Math.Min(right, strip.Right) - width);
                top = Math.Max(strip.Top, top);
                g.DrawString(baseText, font, brush, left, top + small.Height / 3f);
                g.DrawString(power, small, brush, left + baseSize.Width - 2, top);
            }
        }

        #endregion
    }
}
