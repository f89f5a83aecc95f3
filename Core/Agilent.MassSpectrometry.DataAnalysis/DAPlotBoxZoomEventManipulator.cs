/*
 * Turns a finished mouse drag into a box zoom on a plot pane, with an auto-scale variant where the
 * Y limits come from the data rather than from the dragged box. OnDragStart lets the base class
 * create the rubber band, then swaps it for a nested _RubberBand whose region reaches up over the
 * pane title. That nested band draws either the ordinary box or, in auto-scale mode, guide lines
 * marking the Y range the zoom will pick. OnDragEnd erases the band, converts its two corners to
 * data values, applies new X and Y limits, records the zoom in the control's ZoomHistory when
 * something changed, and then calls Pop.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Agilent.MassSpectrometry.EventManipulating;
using Agilent.MassSpectrometry.EventManipulating.Model;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
   /// <summary>
    /// An event manipulator to draw a rubber band and zoom into the data
    /// when the mouse button is released.
    /// </summary>
    public class DAPlotBoxZoomEventManipulator : BoxZoomEventManipulator
    {
        /// <summary>
        /// Initializes a new instance of the DAPlotBoxZoomEventManipulator class.
        /// </summary>
        /// <param name="context">Event context.</param>
        public DAPlotBoxZoomEventManipulator(IEventContext context)
                        : base(context) { }


        //
        // event handlers
        //
        /// <summary>
        /// Handler for GUI Framework DragEnd event.
        /// </summary>
        /// <param name="control">Object triggerring the event.</param>
        /// <param name="e">Event arguments.</param>
        public override void OnDragEnd(PlotControl control, MouseEventArgs e)
        {
            _RubberBand rubberBand = (_RubberBand)RubberBand;
            // The band is erased whether or not a zoom follows, and even when no pane is set.
            if (rubberBand != null)
                rubberBand.Erase();

            if ((rubberBand!= null) && (Pane != null))
            {

                // Each corner goes from control point to pane point to a data value on each axis;
                // the start corner gives ox/oy and the last mouse position gives tx/ty.
                Point panel = Pane.ControlPointToPanePoint(rubberBand.StartPoint);
                double ox = Pane.AxisX.CoordinateToData(panel.X);
                double oy = Pane.AxisY.CoordinateToData(panel.Y);

                panel = Pane.ControlPointToPanePoint(rubberBand.LastPoint);
                double tx = Pane.AxisX.CoordinateToData(panel.X);
                double ty = Pane.AxisY.CoordinateToData(panel.Y);

                // Sorting makes the zoom independent of drag direction: a drag from x=12 to x=8
                // still gives lpx=8 and rpx=12, and byoi/hyoi are likewise the low and high Y.
                double lpx = Math.Min(ox, tx);
                double rpx = Math.Max(ox, tx);
                double byoi = Math.Min(oy, ty);
                double hyoi = Math.Max(oy, ty);

                // Built before any axis limit changes; it is pushed onto ZoomHistory only when at
                // least one axis changed, and disposed otherwise.
                ZoomInfo zoomInfo = new ZoomInfo(control);
                bool zoom = false;

                //zoom X axis
                if (lpx < rpx)
                {
                    // A zero-width drag (lpx equal to rpx) leaves X alone, and so does a box that
                    // exactly matches the current limits.
                    if ((lpx != Pane.AxisX.MinValue) || (rpx != Pane.AxisX.MaxValue))
                    {
                        zoom = true;
                        // X ranges narrower than 0.001 are widened to exactly 0.001 about their
                        // midpoint: 10.0002..10.0006 has median 10.0004 and becomes
                        // 9.9999..10.0009.
                        if ((rpx - lpx) < 0.001)
                        {
                            double median = (lpx + rpx) / 2;
                            lpx = median - 0.0005;
                            rpx = median + 0.0005;
                        } // if ((rpx - lpx) < 0.001)
                        Pane.AxisX.MinValue = lpx;
                        Pane.AxisX.MaxValue = rpx;
                        // Marks the X axis as zoomed on the control; a control that is not a
                        // UIUpdateDisplayPlotControlBase is passed as null.
                        DAPlotEventManipulatorBase.SetZoomed(control as UIUpdateDisplayPlotControlBase, Pane.AxisX, true);
                    } // if ((lpx != Pane.AxisX.MinValue) || (rpx != Pane.AxisX.MaxValue))
                } // if (lpx < rpx)

                //zoom Y axis
                if (((IUIGraphicsDisplay)control).BoxZoomAutoScaleMode)
                {
                    // In auto-scale mode the dragged Y is discarded and the control supplies a Y
                    // range for the X limits now in force. Those are the new limits if X was just
                    // zoomed, and the old ones otherwise.
                    PlotRange range = ((UIUpdateDisplayPlotControlBase)control)
                        .GetAutoScaleZoomRangeY(Pane, Pane.AxisX.MinValue, Pane.AxisX.MaxValue);
                    byoi = range.Min;
                    hyoi = range.Max;
                } // if (control.BoxZoomAutoScaleMode)

                // An empty or inverted Y range, whether from a flat drag or from the auto-scale
                // result, leaves Y unchanged.
                if (byoi < hyoi)
                {
                    if ((byoi != Pane.AxisY.MinValue) || (hyoi != Pane.AxisY.MaxValue))
                    {
                        // Same 0.001 minimum width as on X, applied before the control corrects
                        // the range.
                        if ((hyoi - byoi) < 0.001)
                        {
                            double median = (byoi + hyoi) / 2;
                            byoi = median - 0.0005;
                            hyoi = median + 0.0005;
                        }
                        zoom = true;
                        // GetCorrectedYRange may alter the requested limits, so the axis takes its
                        // result rather than byoi and hyoi directly.
                        PlotRange range = ((UIUpdateDisplayPlotControlBase)control).GetCorrectedYRange(byoi, hyoi, true);
                        Pane.AxisY.MinValue = range.Min;
                        Pane.AxisY.MaxValue = range.Max;
                        DAPlotEventManipulatorBase.SetZoomed(control as UIUpdateDisplayPlotControlBase, Pane.AxisY, true);
                    } // if ((byoi != Pane.AxisY.MinValue) || (hyoi != Pane.AxisY.MaxValue))
                } // if (byoi < hyoi)

                if (zoom)
                {
                    control.ZoomHistory.Push(zoomInfo);
                } // if (zoom)
                else
                {
                    zoomInfo.Dispose();
                } // if (zoom) - else
            }

            // pop
            Pop();
        }


        /// <summary>
        /// Handler for GUI Framework DragStart event.
        /// </summary>
        /// <param name="control">Object triggerring the event.</param>
        /// <param name="e">Event arguments.</param>
        /// <param name="startPoint">Start point for mouse drag.</param>
        public override void OnDragStart(PlotControl control, Point startPoint, MouseEventArgs e)
        {
            // The band that existed before the base call shows whether the base just created a new
            // one; only a newly created band is replaced.
            IRubberBand oldRubberBand = RubberBand;

            // call base
            base.OnDragStart(control, startPoint, e);

            if ((oldRubberBand == null) && (RubberBand != null))
            {
                BoxRubberBand brb = RubberBand as BoxRubberBand;
                Pane pane = control.PaneFromPoint(startPoint);
                if ((brb != null) && (pane != null))
                {
                    // Rectangle is a value type, so this edits a copy. Moving Y up by the title
                    // extent and growing Height by the same amount keeps the bottom edge fixed:
                    // Y=50, Height=200, Extent=20 gives Y=30, Height=220, bottom still 250.
                    Rectangle region = brb.Region;
                    region.Y -= pane.Title.Extent;
                    region.Height += pane.Title.Extent;
                    // The replacement keeps the original start point and takes the enlarged
                    // region; if no pane lies under the start point, the base band stays in place.
                    RubberBand = new _RubberBand(brb.StartPoint, region);
                }
            }
           
        }

        /// <summary>
        /// Rubber band that, in the control's box-zoom auto-scale mode, draws vertical edges at the
        /// drag's X positions and horizontal lines at the Y limits auto-scale would choose, instead
        /// of the dragged rectangle.
        /// </summary>
        private class _RubberBand : BoxRubberBand
        {
            /// <summary>
            /// Pane under the first point drawn; it is found once and reused for every later draw
            /// of this band.
            /// </summary>
            private Pane m_pane;

            internal _RubberBand(Point startPoint, Rectangle region)
                            : base(startPoint, region)
            {
            }

            protected override void Draw(Control ctrl, Point point)
            {
                IUIGraphicsDisplay disp = ctrl as IUIGraphicsDisplay;
                UIUpdateDisplayPlotControlBase ctrlBase = ctrl as UIUpdateDisplayPlotControlBase;
                if ((ctrlBase != null) && (disp != null) && (disp.BoxZoomAutoScaleMode))
                {
                    if (m_pane == null)
                    {
                        // If no pane lies under the point, nothing is drawn and the lookup is
                        // retried on the next draw.
                        m_pane = ctrlBase.PaneFromPoint(point);
                        if (m_pane == null)
                            return;
                    }

                    // Only the X data values of the current point (left) and the start point
                    // (right) are used. They are sorted before the control is asked for the
                    // auto-scale Y range, so either drag direction works.
                    Point panePoint = m_pane.ControlPointToPanePoint(point);
                    double ox;
                    double oy;
                    m_pane.PointToData(panePoint, out ox, out oy);
                    double left = ox;

                    panePoint = m_pane.ControlPointToPanePoint(StartPoint);
                    m_pane.PointToData(panePoint, out ox, out oy);
                    double right = ox;

                    PlotRange range = ctrlBase.GetAutoScaleZoomRangeY(m_pane, Math.Min(left, right), Math.Max(left, right));

                    // range.Min and range.Max are mapped back to control-space Y pixels; bottom
                    // and top can come out in either order, so guideTop and guideBottom sort them.
                    panePoint = m_pane.DataToPoint(left, range.Min);
                    panePoint = m_pane.PanePointToControlPoint(panePoint);
                    int bottom = panePoint.Y;
                    panePoint = m_pane.DataToPoint(right, range.Max);
                    panePoint = m_pane.PanePointToControlPoint(panePoint);
                    int top = panePoint.Y; 
                    using (Graphics gr = ctrl.CreateGraphics())
                    {
                        int guideTop = Math.Min(top, bottom);
                        int guideBottom = Math.Max(top, bottom);
                        int guideLine1;
                        int guideLine2;
                        if (range.Min < range.Max)
                        {
                            // When the auto-scale band misses the region vertically, the edges
                            // span the whole region plus one pixel on each side; otherwise they
                            // span only the overlap. Example: Region 30..250 with band 100..180
                            // gives edges 100..180, while band 5..20 gives 29..251.
                            if (guideBottom < Region.Top || guideTop > Region.Bottom)
                            {
                                // no need to draw guide lines within the region
                                guideLine1 = Region.Top - 1;
                                guideLine2 = Region.Bottom + 1; 
                            }
                            else
                            {
                                guideLine1 = Math.Max(guideTop, Region.Top);
                                guideLine2 = Math.Min(guideBottom, Region.Bottom);
                            }
                        }
                        else
                        {
                            // An empty or inverted auto-scale range also falls back to the full
                            // region height.
                            guideLine1 = Region.Top - 1;
                            guideLine2 = Region.Bottom + 1;
                        }

                        // A span under 2 pixels would leave the edges nearly invisible, so the
                        // full region height is used again.
                        if (Math.Abs(guideLine1 - guideLine2) < 2)
                        {
                            // too close boundaries for drawing all lines
                            guideLine1 = Region.Top - 1;
                            guideLine2 = Region.Bottom + 1;
                        }

                        // draw left and right lines
                        GraphicsHelper.DrawLineInvert(gr, StartPoint.X, guideLine1, StartPoint.X, guideLine2, Color.White);
                        GraphicsHelper.DrawLineInvert(gr, point.X, guideLine1, point.X, guideLine2, Color.White);

                        // top and bottom lines
                        if (Region.Top <= top && top <= Region.Bottom)
                        {
                            // Each horizontal line is drawn only when its Y pixel lies inside the
                            // region, so a limit outside the drag area shows no line.
                            GraphicsHelper.DrawLineInvert(gr, StartPoint.X, top, point.X, top, Color.White);
                        }

                        if (Region.Top <= bottom && bottom <= Region.Bottom)
                        {
                            GraphicsHelper.DrawLineInvert(gr, StartPoint.X, bottom, point.X, bottom, Color.White);
                        }
                    }
                } // if ((ctrlBase != null) && ((IUIGraphicsDisplay)ctrl).BoxZoomAutoScaleMode)
                else
                {
                    // Outside auto-scale mode, or on a control lacking either interface, the
                    // ordinary box is drawn.
                    base.Draw(ctrl, point);
                } // if ((ctrlBase != null) && ((IUIGraphicsDisplay)ctrl).BoxZoomAutoScaleMode) - else
            } // Draw()
        }
    }
}
