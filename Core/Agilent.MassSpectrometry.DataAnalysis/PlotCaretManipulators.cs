using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.EventManipulating.Model;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Base of the manipulators that follow the mouse along the data of the pane's highlighted item
    /// (walk spectra, annotations, calipers): a caret snaps to the nearest data point, or to the
    /// nearest peak when m_movePeakToPeak is set. Subclasses that show it draw it as a vertical
    /// line over the pane.
    /// </summary>
    public class MovingCaretEventManipulator : DAPlotEventManipulatorBase
    {
        /// <summary>Snap to the nearest peak's apex instead of the nearest data point.</summary>
        protected bool m_movePeakToPeak;

        private PlotControl m_control;
        private Pane m_caretPane;
        private double m_caretX;
        private double m_caretY;
        private bool m_caretShown;

        public MovingCaretEventManipulator(IEventContext context)
            : base(context)
        {
        }

        /// <summary>Whether the caret is drawn (the walk tool shows it).</summary>
        protected virtual bool ShowsCaret
        {
            get { return false; }
        }

        /// <summary>X (data units) of the caret.</summary>
        public double CaretX
        {
            get { return m_caretX; }
        }

        /// <summary>Y (data units, as plotted) of the caret.</summary>
        public double CaretY
        {
            get { return m_caretY; }
        }

        /// <summary>The pane of the caret (null while there is none).</summary>
        public Pane CaretPane
        {
            get { return m_caretShown ? m_caretPane : null; }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
            if (control != null)
            {
                MoveCaret(control, e.Location);
            }
        }

        public override void OnEnd()
        {
            HideCaret();
            if (m_control != null)
            {
                m_control.DrawPane -= OnCaretDrawPane;
                m_control = null;
            }
            base.OnEnd();
        }

        /// <summary>Moves the caret to the data point nearest to the control point; false when none is there.</summary>
        internal bool MoveCaret(UIUpdateDisplayPlotControlBase control, Point location)
        {
            if (m_control != control)
            {
                if (m_control != null)
                {
                    m_control.DrawPane -= OnCaretDrawPane;
                }
                m_control = control;
                m_control.DrawPane += OnCaretDrawPane;
            }
            HitTestInfo info = control.HitTest(location);
            Pane pane = (info == null || info.Type != HitTestType.PlotArea) ? null : info.Pane;
            DataItemPlotDataBase plotData = pane == null ? null : pane.PlotData as DataItemPlotDataBase;
            DAPlotDataItem item = plotData == null ? null : plotData.GetHighlightItem();
            if (item == null)
            {
                HideCaret();
                return false;
            }
            double x, y;
            pane.PointToData(pane.ControlPointToPanePoint(location), out x, out y);
            return SetCaret(pane, item, x);
        }

        /// <summary>Puts the caret on the item's data point nearest to x.</summary>
        internal bool SetCaret(Pane pane, DAPlotDataItem item, double x)
        {
            double xOut, yOut;
            if (!WalkSpectraMarker.FindPoint(item, x, m_movePeakToPeak, out xOut, out yOut))
            {
                HideCaret();
                return false;
            }
            Pane before = m_caretShown ? m_caretPane : null;
            m_caretPane = pane;
            m_caretX = xOut;
            m_caretY = yOut;
            m_caretShown = true;
            if (ShowsCaret)
            {
                if (before != null && before != pane)
                {
                    before.Invalidate();
                }
                pane.Invalidate();
            }
            return true;
        }

        protected void HideCaret()
        {
            if (m_caretShown && ShowsCaret && m_caretPane != null)
            {
                m_caretPane.Invalidate();
            }
            m_caretShown = false;
        }

        private void OnCaretDrawPane(object sender, Agilent.MassSpectrometry.GUI.Plot.Events.DrawPaneEventArgs e)
        {
            if (!ShowsCaret || !m_caretShown || e.Pane != m_caretPane)
            {
                return;
            }
            Point point = e.Pane.PanePointToControlPoint(e.Pane.DataToPoint(m_caretX, m_caretY));
            Rectangle area = e.Pane.PlotArea.Bounds;
            area.Offset(e.PaneRectangle.Location);
            if (point.X < area.Left || point.X > area.Right)
            {
                return;
            }
            using (Pen pen = new Pen(Color.Red))
            {
                e.Graphics.DrawLine(pen, point.X, area.Top, point.X, area.Bottom);
                e.Graphics.DrawEllipse(pen, point.X - 3, point.Y - 3, 6, 6);
            }
        }
    }

    /// <summary>
    /// The walk-spectra tool: a left click or drag in a chromatogram puts the caret on the nearest
    /// scan and extracts the spectrum there; the left and right arrow keys step the caret one point
    /// (one peak with Shift) and extract again.
    /// </summary>
    public class WalkSpectraEventManipulator : MovingCaretEventManipulator
    {
        private UIUpdateDisplayPlotControlBase m_lastControl;

        public WalkSpectraEventManipulator(IEventContext context)
            : base(context)
        {
        }

        protected override bool ShowsCaret
        {
            get { return true; }
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);
            UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
            if (control != null && e.Button == MouseButtons.Left)
            {
                Walk(control, e.Location);
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
            if (control != null && Pressed && LastButton == MouseButtons.Left)
            {
                Walk(control, e.Location);
            }
        }

        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(sender, e);
            UIUpdateDisplayPlotControlBase control = (sender as UIUpdateDisplayPlotControlBase) ?? m_lastControl;
            if (control == null || CaretPane == null || (e.KeyCode != Keys.Left && e.KeyCode != Keys.Right))
            {
                return;
            }
            DataItemPlotDataBase plotData = CaretPane.PlotData as DataItemPlotDataBase;
            DAPlotDataItem item = plotData == null ? null : plotData.GetHighlightItem();
            if (item == null)
            {
                return;
            }
            int step = e.KeyCode == Keys.Left ? -1 : 1;
            double x = CaretX;
            if (e.Shift && item.IPeakList != null && item.IPeakList.Count > 0)
            {
                double best = double.NaN;
                foreach (IPeak peak in item.IPeakList)
                {
                    double d = (peak.CenterX - CaretX) * step;
                    if (d > 0 && (double.IsNaN(best) || d < (best - CaretX) * step))
                    {
                        best = peak.CenterX;
                    }
                }
                if (double.IsNaN(best))
                {
                    return;
                }
                x = best;
            }
            else if (item.IFXStore != null && item.IFXStore.Count > 0)
            {
                int index = item.IFXStore.IndexAtX(CaretX) + step;
                if (index < 0 || index >= item.IFXStore.Count)
                {
                    return;
                }
                x = item.IFXStore.GetX(index);
            }
            Pane pane = CaretPane;
            if (SetCaret(pane, item, x))
            {
                Extract(control, pane);
                e.Handled = true;
            }
        }

        private void Walk(UIUpdateDisplayPlotControlBase control, Point location)
        {
            m_lastControl = control;
            if (MoveCaret(control, location))
            {
                Extract(control, CaretPane);
            }
        }

        /// <summary>Extracts the spectrum at the caret (a point selection there).</summary>
        private void Extract(UIUpdateDisplayPlotControlBase control, Pane pane)
        {
            Point point = pane.PanePointToControlPoint(pane.DataToPoint(CaretX, CaretY));
            DefaultEventManipulator.SendDoubleClickExtractDefaultEvent(control, point, true);
        }
    }

    /// <summary>
    /// Drags an X range on a pane: a new range selection of the pane's marker data grows with the
    /// mouse and stays when the button is released (the manipulator then pops).
    /// </summary>
    public class XRangeSelectEventManipulator : PlotEventManipulatorBase
    {
        private Pane m_pane;
        private RangeSelection m_selection;
        private double m_startX;

        public XRangeSelectEventManipulator(IEventContext context)
            : base(context)
        {
        }

        public override void OnDragStart(PlotControl control, Point startPoint, MouseEventArgs e)
        {
            BeginDragAt(startPoint, e);
            m_pane = control.PaneFromPoint(startPoint);
            DataItemPlotDataBase markerData = m_pane == null ? null : m_pane.MarkerData as DataItemPlotDataBase;
            if (markerData == null)
            {
                Pop();
                return;
            }
            m_startX = DataX(startPoint);
            m_selection = new RangeSelection(m_startX, m_startX, Color.DarkGray, Color.FromArgb(0x20, Color.Black));
            markerData.Selections.Add(m_selection);
            m_pane.Invalidate();
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            if (m_selection != null && Dragging)
            {
                Extend(e.Location);
            }
        }

        public override void OnDragEnd(PlotControl control, MouseEventArgs e)
        {
            base.OnDragEnd(control, e);
            if (m_selection != null && (e.X != StartPoint.X || e.Y != StartPoint.Y))
            {
                Extend(e.Location);
            }
            m_selection = null;
            m_pane = null;
            if (object.ReferenceEquals(EventContext.Top, this))
            {
                Pop();
            }
        }

        private void Extend(Point location)
        {
            double x = DataX(location);
            m_selection.Min = Math.Min(m_startX, x);
            m_selection.Max = Math.Max(m_startX, x);
            m_pane.Invalidate();
        }

        /// <summary>The data X of a control point, kept within the pane's X axis.</summary>
        private double DataX(Point location)
        {
            double x, y;
            m_pane.PointToData(m_pane.ControlPointToPanePoint(location), out x, out y);
            double min = Math.Min(m_pane.AxisX.MinValue, m_pane.AxisX.MaxValue);
            double max = Math.Max(m_pane.AxisX.MinValue, m_pane.AxisX.MaxValue);
            return Math.Max(min, Math.Min(max, x));
        }
    }
}
