/*
 * Turns mouse and keyboard input on plot controls into axis stretching, pane and range selection,
 * and events fired on the control. The stretch manipulator keeps its own copy of the horizontal
 * axis range and rescales it on each mouse move. The default manipulator picks panes on click,
 * keeps range selections on each pane's marker data, and pushes an XRangeSelectEventManipulator
 * onto the event context for left drags and qualifying clicks. Double-clicks package the marker
 * selections into a RangeCollection and fire an extract event. The m_doubleClick flag is set by
 * OnDoubleClick and read by the next OnMouseUp, so the release that ends a double-click is not
 * also handled as a single click.
 */
namespace Agilent.MassSpectrometry.DataAnalysis
{
    using Agilent.MassSpectrometry.EventManipulating;
    using Agilent.MassSpectrometry.EventManipulating.Model;
    using Agilent.MassSpectrometry.GUI.Plot;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Stretch manipulator that rescales a linear horizontal axis step by step from the mouse
    /// movement between events, not from the total drag distance.
    /// </summary>
    public class DAPlotStretchEventManipulator : StretchEventManipulator
    {
        /// <summary>
        /// Control X of the previous mouse event, so each move applies only the distance moved
        /// since the last event.
        /// </summary>
        private int m_anchor;
        /// <summary>
        /// Working axis range, taken from the axis at construction and replaced after each accepted
        /// move.
        /// </summary>
        private double m_min;
        private double m_max;
        public DAPlotStretchEventManipulator(IEventContext context, Axis axis, Point startPoint) : base(context, axis, startPoint)
        {
            this.m_anchor = startPoint.X;
            this.m_min = base.Axis.MinValue;
            this.m_max = base.Axis.MaxValue;
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            Control control = sender as Control;
            // Vertical axes, log-scale axes, and moves made without mouse capture fall through to
            // the base stretch behaviour below.
            if (control.Capture && base.Axis.IsHorizontal && !base.Axis.IsLogScale) // Only support linear stretch in horizontal axes.
            {
                int min = 0;
                int max = base.Axis.Bounds.Width;
                int currentPosition = base.Axis.ControlCoordinateToPaneCoordinate(e.X);
                int startPosition = base.Axis.ControlCoordinateToPaneCoordinate(base.StartPoint.X);
                // The anchor is converted before it is overwritten on the next line, so
                // currentPosition minus anchorPosition is the pixel delta of this move only.
                int anchorPosition = base.Axis.ControlCoordinateToPaneCoordinate(this.m_anchor);
                this.m_anchor = e.X;
                // Guards against a zero-width axis, which would divide by zero in the
                // data-per-pixel ratio.
                if (min < max)
                {
                    // Data units per pixel times the pixel delta; for example, a range of 100..200
                    // over 500 px with a 10 px move to the right gives 0.2 * 10 = 2, then 6 after
                    // the factor of 3.
                    double span = ((this.m_max - this.m_min) / ((double)(max - min))) * (currentPosition - anchorPosition);
                    // allow zoom to be faster at the ends of the horizontal axis than in the middle
                    span *= 3.0;
                    // The span is split between the two ends in proportion to how far the drag
                    // start lies from each edge; the sum of the two distances is at least the axis
                    // width, so the division below is never by zero.
                    int leftDistance = Math.Abs(startPosition - min);
                    int rightDistance = Math.Abs(max - startPosition);
                    // Continuing the example with a start at 125 px: newMin = 100 + 6 * 125 / 500
                    // = 101.5 and newMax = 200 - 6 * 375 / 500 = 195.5, so moving right narrows
                    // the range and moving left widens it.
                    double newMin = this.m_min + ((span * leftDistance) / ((double)(leftDistance + rightDistance)));
                    double newMax = this.m_max - ((span * rightDistance) / ((double)(leftDistance + rightDistance)));
                    // don't go past min limit
                    PlotRange preferredXRangeLimit = base.Axis.PlotControl.GetPreferredXRangeLimit(0, 0);
                    // The window is shifted rather than clipped, so its width is preserved when it
                    // would start below the limit.
                    if (preferredXRangeLimit.Min > newMin)
                    {
                        double width = newMax - newMin;
                        newMin = preferredXRangeLimit.Min;
                        newMax = newMin + width;
                    }
                    // A move large enough to invert the range is not applied to the axis and falls
                    // through to the base handler, although m_anchor has already moved on.
                    if (newMin < newMax)
                    {
                        base.Axis.MinValue = newMin;
                        base.Axis.MaxValue = newMax;
                        this.m_min = newMin;
                        this.m_max = newMax;
                        control.Update();
                        // Marks the gesture as a drag, then returns to skip the base stretch for
                        // this move.
                        base.Dragging = true;
                        return;
                    }
                }
            }
            base.OnMouseMove(sender, e);
            // For vertical axes, whatever range the base stretch produced is corrected by the plot
            // control and written back only if it changed.
            if (!base.Axis.IsHorizontal)
            {
                // Check the range limits
                PlotRange correctedYRange = ((UIUpdateDisplayPlotControlBase)base.Axis.PlotControl).GetCorrectedYRange(base.Axis.MinValue, base.Axis.MaxValue, false);
                if ((correctedYRange.Min != base.Axis.MinValue) || (correctedYRange.Max != base.Axis.MaxValue))
                {
                    base.Axis.MinValue = correctedYRange.Min;
                    base.Axis.MaxValue = correctedYRange.Max;
                    control.Update();
                }
            }
        }

        /// <summary>
        /// Runs the base end first, then marks the axis as zoomed; a null axis passes a null
        /// control.
        /// </summary>
        public override void OnEnd()
        {
            base.OnEnd();
            // Turn off auto scaling on the axis
            DAPlotEventManipulatorBase.SetZoomed((base.Axis != null) ? base.Axis.PlotControl as UIUpdateDisplayPlotControlBase : null, base.Axis, true);
        }
    }

    /// <summary>
    /// Default manipulator for DA plots: selection on click, range selection on left drag, extract
    /// on double-click, and DA-specific zoom, shift and stretch manipulators.
    /// </summary>
    public class DefaultEventManipulator : DefaultEventManipulatorBase
    {
        private const string CatBase = "DefaultEventManipulator";
        private const string CatEnter = "[ENTER] DefaultEventManipulator";
        private const string CatFinish = "[FINISH] DefaultEventManipulator";
        /// <summary>
        /// Set in OnDoubleClick and cleared at the end of every mouse down and up. In WinForms,
        /// DoubleClick is raised before the second MouseUp, so that MouseUp sees the flag and skips
        /// click handling.
        /// </summary>
        private bool m_doubleClick = false;
        /// <summary>
        /// Lazily created range-select cursor, owned by this object and disposed in Dispose.
        /// </summary>
        private Cursor m_cursor;

        public DefaultEventManipulator(IEventContext context) : base(context)
        {
            this.DragSize = 6;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && null != this.m_cursor)
            {
                this.m_cursor.Dispose();
                this.m_cursor = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A left press on a pane with selectable marker data clears its selections when the press
        /// falls outside every selection and neither Ctrl nor Shift is held; the modifiers keep the
        /// selections so they can be extended.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - OnMouseDown", CatEnter);
            try
            {
                base.OnMouseDown(sender, e);
                // Select range or peak
                Keys pressedKeys = Control.ModifierKeys;
                UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
                if (control == null)
                {
                    return;
                }
                Pane pane = control.PaneFromPoint(new Point(e.X, e.Y));
                if (pane == null)
                {
                    return;
                }
                if ((MouseButtons.Left == e.Button) && (pane.MarkerData as DataItemPlotDataBase != null))
                {
                    Point point = pane.ControlPointToPanePoint(new Point(e.X, e.Y));
                    double dataX = ((Axis)pane.AxisX).CoordinateToData(point.X);
                    DataItemPlotDataBase markerData = (DataItemPlotDataBase)pane.MarkerData;
                    DAPlotDataItem highlightItem = markerData.GetHighlightItem();
                    // Overlaps with equal bounds tests whether the single X value at the press
                    // lies inside any selection.
                    if (!markerData.Selections.Overlaps(dataX, dataX) && ((pressedKeys & Keys.Control) == 0) && ((pressedKeys & Keys.Shift) == 0))
                    {
                        markerData.Selections.Clear();
                        pane.Invalidate();
                    }
                }
            }
            finally
            {
                // Reset in finally so that early returns also clear the flag.
                m_doubleClick = false;
                Trace.WriteLineIf(ts.TraceInfo, "Finish - OnMouseDown", CatFinish);
            }
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - OnMouseUp", CatEnter);
            try
            {
                // Read before base.OnMouseUp runs, so the value reflects the gesture that is
                // ending.
                bool dragging = base.Dragging;
                // Only a plain click, not the end of a drag or double-click, selects panes and is
                // passed on to OnClickPlotArea.
                if (!m_doubleClick && !dragging)
                {
                    UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
                    if (control != null)
                    {
                        DAPlotEventManipulatorBase.SelectPanes(control, e, false);
                        HitTestInfo info = control.HitTest(new Point(e.X, e.Y));
                        if ((info != null) && (HitTestType.PlotArea == info.Type))
                        {
                        this.OnClickPlotArea(control, info, e);
                        }
                    }
                }
                base.OnMouseUp(sender, e);
            }
            finally
            {
                m_doubleClick = false;
                Trace.WriteLineIf(ts.TraceInfo, "Finish - OnMouseUp", CatFinish);
            }
        }

        /// <summary>
        /// Clears range selections on every pane whose marker data is a DataItemPlotDataBase; null
        /// panes and other marker data are skipped.
        /// </summary>
        internal static void ClearAllSelections(PlotControl control)
        {
            foreach (Pane pane in control.Panes)
            {
                if (pane != null)
                {
                    DataItemPlotDataBase plotData = pane.MarkerData as DataItemPlotDataBase;
                    if (plotData != null)
                    {
                        plotData.Selections.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Each missing piece returns silently: no hit, no pane, a hit outside the plot area,
        /// marker or plot data of the wrong type, or no visible items.
        /// </summary>
        internal static void SendDoubleClickExtractDefaultEvent(UIUpdateDisplayPlotControlBase control, Point location, bool forceSelectRange)
        {
            HitTestInfo info = control.HitTest(location);
            if (info == null)
            {
                return;
            }
            if (info.Pane == null)
            {
                return;
            }
            if (HitTestType.PlotArea != info.Type)
            {
                return;
            }
            DataItemPlotDataBase markerData = info.Pane.MarkerData as DataItemPlotDataBase;
            DataItemPlotDataBase plotData = info.Pane.PlotData as DataItemPlotDataBase;
            if (markerData == null)
            {
                return;
            }
            if(plotData == null)
            {
                return;
            }
            if (0 == plotData.DataItemPaneMap.VisibleItemCount)
            {
                return;
            }
            Point point = info.Pane.ControlPointToPanePoint(location);
            double min;
            double max;
            // Only the min output is used; it serves as the single X value of the click.
            info.Pane.PointToData(point, out min, out max);
            DAPlotDataItem highlightItem = plotData.GetHighlightItem();
            if (highlightItem != null)
            {
                // Forcing replaces every selection with one zero-width range at the clicked X, so
                // the extract covers just that position.
                if (forceSelectRange)
                {
                    markerData.Selections.Clear();
                    markerData.Selections.Add(new RangeSelection(min, min, Color.DarkGray, Color.FromArgb(0x20, Color.Black)));
                }
                // When there is a highlighted item, nothing is extracted unless the click lies
                // inside a selection; without one, every selection is extracted wherever the click
                // fell.
                if (!markerData.Selections.Overlaps(min, min))
                {
                    return;
                }
            }
            RangeCollection rangeCollection = new RangeCollection();
            foreach (RangeSelection selection in markerData.Selections)
            {
                IRange range = new MinMaxRange(selection.Min, selection.Max);
                if (highlightItem != null)
                {
                    range.DataUnit = highlightItem.UnitX;
                    range.DataValueType = highlightItem.ValueTypeX;
                    // The collection takes the unit and value type of the highlighted item once,
                    // when the first range is added; each range also gets them.
                    if (0 == rangeCollection.Count)
                    {
                        rangeCollection.DataUnit = highlightItem.UnitX;
                        rangeCollection.DataValueType = highlightItem.ValueTypeX;
                    }
                }
                rangeCollection.Add(range);
            }
            // No selections means no event is fired.
            if (0 < rangeCollection.Count)
            {
                UIGraphicsExtractDefaultEventArgs args1 = new UIGraphicsExtractDefaultEventArgs(rangeCollection, (highlightItem == null) ? null : highlightItem.IDataItem);
                control.FireExtractDefaultEvent(args1);
            }
        }

        public override void OnDoubleClick(object sender, EventArgs e)
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - OnDoubleClick", CatEnter);
            try
            {
                base.OnDoubleClick(sender, e);
                m_doubleClick = true;
                // Only a left double-click without Ctrl extracts. LastPoint supplies the position
                // because EventArgs carries none.
                if ((MouseButtons.Left == base.LastButton) && (0 == (Keys.Control & Control.ModifierKeys)))
                {
                    UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
                    if (control == null)
                    {
                        return;
                    }
                    DefaultEventManipulator.SendDoubleClickExtractDefaultEvent(control, base.LastPoint, false);
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, "Finish - OnDoubleClick", CatFinish);
            }
        }

        /// <summary>
        /// A right drag without modifiers goes to the base handler first; if that pushed another
        /// manipulator, this one is no longer on top and stops.
        /// </summary>
        protected override void OnDragPlotArea(PlotControl control, Point startPoint, HitTestInfo hti, MouseEventArgs e)
        {
            Keys pressedKeys = Control.ModifierKeys;
            if ((MouseButtons.Right == e.Button) && ((Keys.Shift & pressedKeys) == 0) && ((Keys.Control & pressedKeys) == 0))
            {
                base.OnDragPlotArea(control, startPoint, hti, e);
            }
            if (!object.ReferenceEquals(this, base.EventContext.Top))
            {
                return;
            }
            UIUpdateDisplayPlotControlBase cntrl = control as UIUpdateDisplayPlotControlBase;
            if (cntrl == null)
            {
                return;
            }
            if (MouseButtons.Left == e.Button)
            {
                // A Shift plus left drag is ignored here.
                if (Keys.Shift == (Keys.Shift & pressedKeys))
                {
                    return;
                }
                // The pane is selected from the drag start point, not from the current mouse
                // position.
                MouseEventArgs cloned = new MouseEventArgs(e.Button, e.Clicks, startPoint.X, startPoint.Y, e.Delta);
                DAPlotEventManipulatorBase.SelectPanes(cntrl, cloned, true);
                // Without Ctrl the drag replaces existing selections; with Ctrl it adds to them.
                if ((Keys.Control & pressedKeys) == 0)
                {
                    if (hti != null && hti.Pane != null)
                    {
                        DataItemPlotDataBase dataItemPlotDataBase = hti.Pane.MarkerData as DataItemPlotDataBase;
                        if (dataItemPlotDataBase != null)
                        {
                            dataItemPlotDataBase.Selections.Clear();
                        }
                    }
                }
                // Do not range-select if there is no range-selectable data
                if ((hti != null) && (hti.Pane != null) && (hti.Pane.MarkerData != null))
                {
                    // The new manipulator is pushed before it is given the drag start, so it is on
                    // top of the context for the rest of the gesture.
                    PlotEventManipulatorBase manipulator = new XRangeSelectEventManipulator(base.EventContext);
                    manipulator.Push();
                    manipulator.OnDragStart(control, startPoint, e);
                }
            }
        }

        /// <summary>
        /// A right drag on a pane title is handled as a plot area drag, which passes it on to the
        /// base handler.
        /// </summary>
        protected override void OnDragTitle(PlotControl control, Point startPoint, HitTestInfo hitTestInfo, MouseEventArgs e)
        {
            if ((hitTestInfo == null) || (hitTestInfo.Pane == null))
            {
                return;
            }
            if ((MouseButtons.Right == e.Button) && (HitTestType.PaneTitle == hitTestInfo.Type))
            {
                this.OnDragPlotArea(control, startPoint, hitTestInfo, e);
            }
        }

        /// <summary>
        /// Decides whether a left click creates a selection at the clicked point, by running a full
        /// XRangeSelectEventManipulator start and end at that point.
        /// </summary>
        protected virtual void OnClickPlotArea(PlotControl control, HitTestInfo hti, MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button)
            {
                Point point = new Point(e.X, e.Y);
                Pane pane = control.PaneFromPoint(point);
                if (pane == null)
                {
                    return;
                }
                // Set when the click is outside every selection, or when the pane has no
                // selectable marker data.
                bool flag = false;
                if (pane.MarkerData as DataItemPlotDataBase != null)
                {
                    DataItemPlotDataBase markerData = pane.MarkerData as DataItemPlotDataBase;
                    DAPlotDataItem highlightItem = markerData.GetHighlightItem();
                    Point point2 = pane.ControlPointToPanePoint(point);
                    double coordinate = ((Axis)pane.AxisX).CoordinateToData(point2.X);
                    if (!markerData.Selections.Overlaps(coordinate, coordinate))
                    {
                        flag = true;
                    }
                }
                else
                {
                    flag = true;
                }
                // A Ctrl click clears the pane's selections and selects only if the plot data has
                // a highlighted item; a Shift click never selects.
                if (Keys.Control == (Keys.Control & Control.ModifierKeys))
                {
                    if (pane.MarkerData as DataItemPlotDataBase != null)
                    {
                        ((DataItemPlotDataBase)pane.MarkerData).Selections.Clear();
                    }
                    flag = false;
                    if (pane.PlotData as DataItemPlotDataBase != null)
                    {
                        flag = ((DataItemPlotDataBase)pane.PlotData).HasHighlightedItem();
                    }
                }
                else if (Keys.Shift == (Keys.Shift & Control.ModifierKeys))
                {
                    flag = false;
                }
                if (flag)
                {
                    PlotEventManipulatorBase manipulator = new XRangeSelectEventManipulator(base.EventContext);
                    manipulator.Push();
                    // Top is checked before each call in case the pushed manipulator has stopped
                    // being the top of the context.
                    if (object.ReferenceEquals(manipulator, base.EventContext.Top))
                    {
                        manipulator.OnDragStart(control, point, e);
                    }
                    if (object.ReferenceEquals(manipulator, base.EventContext.Top))
                    {
                        manipulator.OnDragEnd(control, e);
                    }
                }
            }
        }

        /// <summary>
        /// The base handles the key first; Delete then fires the control's delete event.
        /// </summary>
        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(sender, e);
            UIUpdateDisplayPlotControlBase control = sender as UIUpdateDisplayPlotControlBase;
            if (control == null)
            {
                return;
            }
            if (Keys.Delete == e.KeyCode)
            {
                control.FireDeleteEvent(EventArgs.Empty);
            }
        }

        /// <summary>
        /// These factory overrides supply DA-specific manipulators to the base, including the
        /// stretch manipulator above.
        /// </summary>
        protected override BoxZoomEventManipulator CreateBoxZoomEventManipulator()
        {
            return new DAPlotBoxZoomEventManipulator(base.EventContext);
        }

        protected override EventManipulator CreateShiftEventManipulator(Axis axis, Point startPoint)
        {
            return new DAPlotShiftEventManipulator(base.EventContext, axis, startPoint);
        }

        protected override EventManipulator CreateStretchEventManipulator(Axis axis, Point startPoint)
        {
            return new DAPlotStretchEventManipulator(base.EventContext, axis, startPoint);
        }

        /// <summary>
        /// The cursor is built once from the resource bytes and cached; the stream is disposed
        /// after construction.
        /// </summary>
        private Cursor Cursor
        {
            get
            {
                if (null == this.m_cursor)
                {
                    using (MemoryStream stream = new MemoryStream(DAPlotResources.DAPlotResources.SELECTRANGE))
                    {
                        this.m_cursor = new Cursor(stream);
                    }
                }
                return this.m_cursor;
            }
        }

        /// <summary>
        /// Over the plot area the range-select cursor is shown; elsewhere the base chooses the
        /// cursor.
        /// </summary>
        protected override void SetControlCursor(PlotControl control, HitTestInfo hitTestInfo)
        {
            if ((hitTestInfo != null) && (HitTestType.PlotArea == hitTestInfo.Type))
            {
                control.Cursor = this.Cursor;
            }
            else
            {
                base.SetControlCursor(control, hitTestInfo);
            }
        }
    }
}
