// Stand-in for the outside plot library: the manipulators that turn mouse drags on a PlotControl
// into plot actions. PlotEventManipulatorBase hands a drag to OnDragPlotArea, OnDragTitle or
// OnDragAxis by where it started; a plain right drag in a plot area box-zooms the pane, a drag on
// a linked axis stretches it (left button) or shifts it (right button). The zoom, shift and
// stretch manipulators are pushed on top for the rest of the drag and pop themselves on release,
// recording the state before on the control's zoom history.
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.EventManipulating;
using Agilent.MassSpectrometry.EventManipulating.Model;

namespace Agilent.MassSpectrometry.GUI.Plot
{
    /// <summary>
    /// Base class of the manipulators of a PlotControl.
    /// </summary>
    public class PlotEventManipulatorBase : EventManipulator
    {
        private IRubberBand m_rubberBand;

        protected PlotEventManipulatorBase(IEventContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The rubber band the current drag draws; setting it erases the one before.
        /// </summary>
        public IRubberBand RubberBand
        {
            get { return m_rubberBand; }
            set
            {
                if (m_rubberBand != null && !object.ReferenceEquals(m_rubberBand, value))
                {
                    m_rubberBand.Erase();
                }
                m_rubberBand = value;
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            PlotControl control = sender as PlotControl;
            if (control == null)
            {
                return;
            }
            if (Dragging)
            {
                if (m_rubberBand != null)
                {
                    m_rubberBand.Move(control, e.Location);
                }
            }
            else if (!Pressed)
            {
                SetControlCursor(control, control.HitTest(e.Location));
            }
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            bool dragging = Dragging;
            base.OnMouseUp(sender, e);
            PlotControl control = sender as PlotControl;
            if (dragging && control != null)
            {
                OnDragEnd(control, e);
            }
        }

        public override void OnEnd()
        {
            RubberBand = null;
            base.OnEnd();
        }

        protected override void OnBeginDrag(object sender, MouseEventArgs e)
        {
            PlotControl control = sender as PlotControl;
            if (control != null)
            {
                OnDragStart(control, StartPoint, e);
            }
        }

        /// <summary>
        /// A drag starts at startPoint: hands it on by what lies there.
        /// </summary>
        public virtual void OnDragStart(PlotControl control, Point startPoint, MouseEventArgs e)
        {
            BeginDragAt(startPoint, e);
            HitTestInfo info = control.HitTest(startPoint);
            switch (info.Type)
            {
                case HitTestType.PlotArea:
                    OnDragPlotArea(control, startPoint, info, e);
                    break;
                case HitTestType.PaneTitle:
                    OnDragTitle(control, startPoint, info, e);
                    break;
                case HitTestType.LinkedAxisX:
                case HitTestType.LinkedAxisY:
                    OnDragAxis(control, startPoint, info, e);
                    break;
            }
        }

        /// <summary>
        /// The drag has ended (button released).
        /// </summary>
        public virtual void OnDragEnd(PlotControl control, MouseEventArgs e)
        {
            RubberBand = null;
        }

        /// <summary>
        /// A plain right drag in a plot area box-zooms its pane.
        /// </summary>
        protected virtual void OnDragPlotArea(PlotControl control, Point startPoint, HitTestInfo hitTestInfo, MouseEventArgs e)
        {
            Keys keys = Control.ModifierKeys;
            if (e.Button == MouseButtons.Right && (keys & (Keys.Shift | Keys.Control)) == 0)
            {
                BoxZoomEventManipulator zoom = CreateBoxZoomEventManipulator();
                zoom.Push();
                zoom.OnDragStart(control, startPoint, e);
            }
        }

        protected virtual void OnDragTitle(PlotControl control, Point startPoint, HitTestInfo hitTestInfo, MouseEventArgs e)
        {
        }

        /// <summary>
        /// A left drag on a linked axis stretches it, a right drag shifts it.
        /// </summary>
        protected virtual void OnDragAxis(PlotControl control, Point startPoint, HitTestInfo hitTestInfo, MouseEventArgs e)
        {
            if (hitTestInfo.Axis == null)
            {
                return;
            }
            EventManipulator manipulator = null;
            if (e.Button == MouseButtons.Left)
            {
                manipulator = CreateStretchEventManipulator(hitTestInfo.Axis, startPoint);
            }
            else if (e.Button == MouseButtons.Right)
            {
                manipulator = CreateShiftEventManipulator(hitTestInfo.Axis, startPoint);
            }
            if (manipulator != null)
            {
                manipulator.Push();
            }
        }

        protected virtual BoxZoomEventManipulator CreateBoxZoomEventManipulator()
        {
            return new BoxZoomEventManipulator(EventContext);
        }

        protected virtual EventManipulator CreateShiftEventManipulator(Axis axis, Point startPoint)
        {
            return new ShiftEventManipulator(EventContext, axis, startPoint);
        }

        protected virtual EventManipulator CreateStretchEventManipulator(Axis axis, Point startPoint)
        {
            return new StretchEventManipulator(EventContext, axis, startPoint);
        }

        /// <summary>
        /// Sets the cursor for the part of the control under the mouse.
        /// </summary>
        protected virtual void SetControlCursor(PlotControl control, HitTestInfo hitTestInfo)
        {
            Cursor cursor = Cursors.Default;
            if (hitTestInfo != null)
            {
                switch (hitTestInfo.Type)
                {
                    case HitTestType.PlotArea:
                        cursor = Cursors.Cross;
                        break;
                    case HitTestType.LinkedAxisX:
                        cursor = Cursors.SizeWE;
                        break;
                    case HitTestType.LinkedAxisY:
                        cursor = Cursors.SizeNS;
                        break;
                }
            }
            control.Cursor = cursor;
        }

        /// <summary>
        /// Marks a drag under way from startPoint (for a manipulator handed a drag by another).
        /// </summary>
        protected void BeginDragAt(Point startPoint, MouseEventArgs e)
        {
            StartPoint = startPoint;
            Pressed = true;
            Dragging = true;
        }
    }

    /// <summary>
    /// The default manipulator of a plot: the base drags, and a double click on a linked axis
    /// autoscales it.
    /// </summary>
    public class DefaultEventManipulatorBase : PlotEventManipulatorBase
    {
        public DefaultEventManipulatorBase(IEventContext context)
            : base(context)
        {
        }

        public override void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            base.OnMouseDoubleClick(sender, e);
            PlotControl control = sender as PlotControl;
            if (control == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            HitTestInfo info = control.HitTest(e.Location);
            if (info.Axis != null)
            {
                ZoomInfo zoomInfo = new ZoomInfo(control);
                info.Axis.AutoScale();
                control.ZoomHistory.Push(zoomInfo);
            }
        }
    }

    /// <summary>
    /// Draws a box from the drag's start and zooms the pane to it on release.
    /// </summary>
    public class BoxZoomEventManipulator : PlotEventManipulatorBase
    {
        private Pane m_pane;

        public BoxZoomEventManipulator(IEventContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The pane being zoomed.
        /// </summary>
        public Pane Pane
        {
            get { return m_pane; }
        }

        /// <summary>
        /// Starts the box in the pane under startPoint, kept inside its plot area.
        /// </summary>
        public override void OnDragStart(PlotControl control, Point startPoint, MouseEventArgs e)
        {
            BeginDragAt(startPoint, e);
            m_pane = control.PaneFromPoint(startPoint);
            if (m_pane == null)
            {
                Pop();
                return;
            }
            Rectangle area = m_pane.PlotArea.Bounds;
            area.Location = m_pane.PanePointToControlPoint(area.Location);
            RubberBand = new BoxRubberBand(startPoint, area);
            RubberBand.Move(control, startPoint);
        }

        /// <summary>
        /// Zooms the pane's axes to the box (records the state before on the zoom history) and
        /// pops.
        /// </summary>
        public override void OnDragEnd(PlotControl control, MouseEventArgs e)
        {
            BoxRubberBand band = RubberBand as BoxRubberBand;
            if (band != null)
            {
                band.Erase();
            }
            if (band != null && m_pane != null)
            {
                Point start = m_pane.ControlPointToPanePoint(band.StartPoint);
                Point end = m_pane.ControlPointToPanePoint(band.LastPoint);
                double x1, y1, x2, y2;
                m_pane.PointToData(start, out x1, out y1);
                m_pane.PointToData(end, out x2, out y2);
                ZoomInfo zoomInfo = new ZoomInfo(control);
                bool zoomed = false;
                if (Math.Min(x1, x2) < Math.Max(x1, x2))
                {
                    m_pane.AxisX.MinValue = Math.Min(x1, x2);
                    m_pane.AxisX.MaxValue = Math.Max(x1, x2);
                    zoomed = true;
                }
                if (Math.Min(y1, y2) < Math.Max(y1, y2))
                {
                    m_pane.AxisY.MinValue = Math.Min(y1, y2);
                    m_pane.AxisY.MaxValue = Math.Max(y1, y2);
                    zoomed = true;
                }
                if (zoomed)
                {
                    control.ZoomHistory.Push(zoomInfo);
                }
                else
                {
                    zoomInfo.Dispose();
                }
            }
            Pop();
        }
    }

    /// <summary>
    /// Base of the manipulators that change one axis during a drag; pops on release and records
    /// the state before on the zoom history when the range changed.
    /// </summary>
    public abstract class AxisDragEventManipulator : EventManipulator
    {
        private readonly Axis m_axis;
        private readonly double m_startMin;
        private readonly double m_startMax;
        private ZoomInfo m_zoomInfo;

        protected AxisDragEventManipulator(IEventContext context, Axis axis, Point startPoint)
            : base(context)
        {
            m_axis = axis;
            StartPoint = startPoint;
            Pressed = true;
            if (axis != null)
            {
                m_startMin = axis.MinValue;
                m_startMax = axis.MaxValue;
                m_zoomInfo = new ZoomInfo(axis.PlotControl);
            }
        }

        public Axis Axis
        {
            get { return m_axis; }
        }

        /// <summary>Range of the axis when the drag started.</summary>
        protected double StartMin
        {
            get { return m_startMin; }
        }

        protected double StartMax
        {
            get { return m_startMax; }
        }

        /// <summary>
        /// Pixels the mouse moved along the axis since the drag started.
        /// </summary>
        protected int Moved(MouseEventArgs e)
        {
            return m_axis.IsHorizontal ? e.X - StartPoint.X : e.Y - StartPoint.Y;
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
            Pop();
        }

        public override void OnEnd()
        {
            base.OnEnd();
            if (m_zoomInfo != null && m_axis != null)
            {
                if (m_axis.MinValue != m_startMin || m_axis.MaxValue != m_startMax)
                {
                    m_axis.PlotControl.ZoomHistory.Push(m_zoomInfo);
                }
                else
                {
                    m_zoomInfo.Dispose();
                }
                m_zoomInfo = null;
            }
        }
    }

    /// <summary>
    /// Drag along an axis to move its range with the mouse.
    /// </summary>
    public class ShiftEventManipulator : AxisDragEventManipulator
    {
        public ShiftEventManipulator(IEventContext context, Axis axis, Point startPoint)
            : base(context, axis, startPoint)
        {
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            if (Axis == null || !Pressed)
            {
                return;
            }
            Dragging = true;
            int origin, start, length;
            Axis.GetSpan(out origin, out start, out length);
            if (length <= 0)
            {
                return;
            }
            double shift = (StartMax - StartMin) * Moved(e) / length;
            if (!Axis.IsHorizontal)
            {
                shift = -shift;
            }
            Axis.MinValue = StartMin - shift;
            Axis.MaxValue = StartMax - shift;
            ((Control)sender).Update();
        }
    }

    /// <summary>
    /// Drag along an axis to stretch its range about its low end: dragging towards the high end
    /// zooms in.
    /// </summary>
    public class StretchEventManipulator : AxisDragEventManipulator
    {
        public StretchEventManipulator(IEventContext context, Axis axis, Point startPoint)
            : base(context, axis, startPoint)
        {
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            if (Axis == null || !Pressed)
            {
                return;
            }
            Dragging = true;
            int origin, start, length;
            Axis.GetSpan(out origin, out start, out length);
            if (length <= 0)
            {
                return;
            }
            // distance of the start and current points from the low end of the axis
            int low = Axis.IsHorizontal ? origin + start : origin + start + length;
            double from = Axis.IsHorizontal ? StartPoint.X - low : low - StartPoint.Y;
            double to = Axis.IsHorizontal ? e.X - low : low - e.Y;
            if (from <= 0 || to <= 0)
            {
                return;
            }
            Axis.MinValue = StartMin;
            Axis.MaxValue = StartMin + (StartMax - StartMin) * from / to;
            ((Control)sender).Update();
        }
    }

    /// <summary>
    /// What a manual integration does at a point.
    /// </summary>
    public enum ManualIntegrationType
    {
        None,
        /// <summary>Draw a new baseline anywhere.</summary>
        FreeStyle,
        /// <summary>Move the start point, keeping the end point.</summary>
        NewPeakFromEndPoint,
        /// <summary>Move the end point, keeping the start point.</summary>
        NewPeakFromStartPoint,
        /// <summary>Move a peak's start.</summary>
        Start,
        /// <summary>Move a peak's end.</summary>
        End,
        /// <summary>Move a whole peak.</summary>
        MovePeak,
    }

    /// <summary>
    /// The integration done by a ManualIntegrationEventManipulator.
    /// </summary>
    public interface IManualIntegration
    {
        ManualIntegrationType HitTest(Pane pane, Point point);
        void StartIntegration(Pane pane, Point startPoint, Keys modifierKeys);

        /// <summary>
        /// Control points of the line to show for the mouse at point, or null.
        /// </summary>
        Point[] GetRubberBandPoints(Pane pane, Point startPoint, Point point, Keys modifierKeys);

        void EndIntegration(Pane pane, Point startPoint, Point point, Keys modifierKeys);
    }

    /// <summary>
    /// A left press where the integration's HitTest answers starts an integration; while the
    /// button is held the integration's rubber band points are drawn, and the release ends it.
    /// Other presses and drags behave as in the base.
    /// </summary>
    public class ManualIntegrationEventManipulator : PlotEventManipulatorBase
    {
        private readonly IManualIntegration m_integration;
        private Pane m_pane;
        private bool m_integrating;

        public ManualIntegrationEventManipulator(IEventContext context, IManualIntegration manualIntegration)
            : base(context)
        {
            m_integration = manualIntegration;
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);
            PlotControl control = sender as PlotControl;
            m_integrating = false;
            if (control == null || m_integration == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            m_pane = control.PaneFromPoint(e.Location);
            if (m_pane != null && m_integration.HitTest(m_pane, e.Location) != ManualIntegrationType.None)
            {
                m_integration.StartIntegration(m_pane, e.Location, Control.ModifierKeys);
                m_integrating = true;
                RubberBand = new PolylineRubberBand(m_integration, m_pane, e.Location);
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            PlotControl control = sender as PlotControl;
            if (control == null || m_integration == null)
            {
                return;
            }
            if (!Pressed)
            {
                Pane pane = control.PaneFromPoint(e.Location);
                if (pane != null && m_integration.HitTest(pane, e.Location) != ManualIntegrationType.None)
                {
                    control.Cursor = Cursors.Cross;
                }
            }
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);
            if (m_integrating)
            {
                m_integrating = false;
                RubberBand = null;
                m_integration.EndIntegration(m_pane, StartPoint, e.Location, Control.ModifierKeys);
            }
        }

        /// <summary>
        /// While integrating, the drag only moves the rubber band.
        /// </summary>
        public override void OnDragStart(PlotControl control, Point startPoint, MouseEventArgs e)
        {
            if (!m_integrating)
            {
                base.OnDragStart(control, startPoint, e);
            }
        }

        public override void OnDragEnd(PlotControl control, MouseEventArgs e)
        {
            if (!m_integrating)
            {
                base.OnDragEnd(control, e);
            }
        }

        private class PolylineRubberBand : RubberBand
        {
            private readonly IManualIntegration m_integration;
            private readonly Pane m_pane;
            private readonly Point m_startPoint;

            internal PolylineRubberBand(IManualIntegration integration, Pane pane, Point startPoint)
            {
                m_integration = integration;
                m_pane = pane;
                m_startPoint = startPoint;
            }

            protected override void Draw(Control ctrl, Point point)
            {
                Point[] points = m_integration.GetRubberBandPoints(m_pane, m_startPoint, point, Control.ModifierKeys);
                if (points == null || points.Length < 2)
                {
                    return;
                }
                using (Graphics g = ctrl.CreateGraphics())
                {
                    for (int i = 1; i < points.Length; i++)
                    {
                        GraphicsHelper.DrawLineInvert(g, points[i - 1].X, points[i - 1].Y, points[i].X, points[i].Y, Color.White);
                    }
                }
            }
        }
    }
}
