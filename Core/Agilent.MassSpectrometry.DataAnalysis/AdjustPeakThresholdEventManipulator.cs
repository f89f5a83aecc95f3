/*
 * Draws a draggable peak-threshold marker on one plot pane and reports the value the user picks.
 * The constructor hooks the control's DrawPane event, and Dispose unhooks it. On each paint of the
 * chosen pane it draws a blue triangle beside the pane and a dotted horizontal line at the start
 * value. A left press inside that pane starts a _RubberBand that follows the mouse. On release,
 * the band turns the point into a Y data value and raises FireAdjustPeakThresholdEvent. The
 * manipulator then pops itself off the event stack, whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Agilent.MassSpectrometry.EventManipulating;
using Agilent.MassSpectrometry.EventManipulating.Model;
using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.GUI.Plot.Events;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    internal class AdjustPeakThresholdEventManipulator : DAPlotEventManipulatorBase
    {
		#region Debug Trace

		private const string CatBase = "AdjustPeakThresholdEventManipulator";
		/// <summary>
		/// Category strings passed with each trace message, so entry and exit of every member can
		/// be told apart in the trace output.
		/// </summary>
		private const string CatEnter = "[ENTER] AdjustPeakThresholdEventManipulator";
		private const string CatFinish = "[FINISH] AdjustPeakThresholdEventManipulator";

		#endregion
		/// <summary>
		/// Control whose DrawPane event is hooked and which is invalidated on every state change;
		/// Dispose sets it to null.
		/// </summary>
		UIUpdateDisplayPlotControlBase m_control;
        Pane m_pane;
        Int32 m_itemId;
        /// <summary>
        /// Y data value where the marker is drawn; dragging does not change it, and the picked
        /// value leaves only through the event.
        /// </summary>
        Double m_startValue;

        public AdjustPeakThresholdEventManipulator(UIUpdateDisplayPlotControlBase control, IEventContext context, Pane pane, Int32 itemId, Double startValue)
            : base(context)
        {
			Trace.WriteLineIf(ts.TraceInfo, "Enter - Constructor", CatEnter);

			m_control = control;
            m_pane = pane;
            m_itemId = itemId;
            m_startValue = startValue;

            // Dispose removes this handler with a new delegate of the same target and method,
            // which delegate equality allows.
            m_control.DrawPane += new EventHandler<DrawPaneEventArgs>(OnDrawPane);

			Trace.WriteLineIf(ts.TraceInfo, "Finish - Constructor", CatFinish);
		}

		protected override void Dispose(bool disposing)
		{
			Trace.WriteLineIf(ts.TraceInfo, "Enter - Dispose", CatEnter);

			if (disposing)
			{
				if (null != m_control)
				{
					m_control.DrawPane -= new EventHandler<DrawPaneEventArgs>(OnDrawPane);
					m_control = null;
				}
			}
			base.Dispose(disposing);

			Trace.WriteLineIf(ts.TraceInfo, "Finish - Dispose", CatFinish);
		}

		void OnDrawPane(Object sender, DrawPaneEventArgs e)
        {
            // DrawPane is raised for every pane of the control, so drawing is limited to the pane
            // given at construction.
            if (ReferenceEquals(m_pane, e.Pane))
            {
                // The pane-relative pixel row of the start value, rounded to whole pixels; for
                // example 123.6 becomes 124.
                Double verticalCoord = e.Pane.AxisY.DataToCoordinate(m_startValue);
                Int32 iVC = (Int32)Math.Round(verticalCoord);
                Int32 offset = -2;

                // The caller's clip is saved so the finally block can restore it after the
                // plot-area clip is set below.
                Region clipRegion = e.Graphics.Clip;

                Rectangle plotRectangle = e.Pane.PlotArea.Bounds;
                // PlotArea bounds are relative to the pane, so they are shifted by the pane's
                // location to get control coordinates for the clip.
                plotRectangle.Offset(e.PaneRectangle.Location);
                Region plotRegion = new Region(plotRectangle);

                try
                {
                    // draw the triangle
                    Int32 y =iVC;
                    // The triangle is pinned to the plot area's top or bottom edge when the value
                    // falls outside it; for example a row of -20 with a top of 10 draws the
                    // triangle at 10.
                    if (iVC < e.Pane.PlotArea.Bounds.Top)
                    {
                        y = e.Pane.PlotArea.Bounds.Top;
                    }
                    else if (iVC > e.Pane.PlotArea.Bounds.Bottom)
                    {
                        y = e.Pane.PlotArea.Bounds.Bottom;
                    }

                    // The tip sits 2 pixels left of the pane's left edge and the base 8 pixels
                    // further left, 8 pixels tall; it is drawn before the clip is narrowed,
                    // because it lies outside the plot area.
                    e.Graphics.FillPolygon(Brushes.Blue,
                        new Point[]{new Point(e.PaneRectangle.Left + offset, e.PaneRectangle.Top + y),
                        new Point(e.PaneRectangle.Left + offset - 8, e.PaneRectangle.Top + y - 4),
                        new Point(e.PaneRectangle.Left + offset - 8, e.PaneRectangle.Top + y + 4)});

                    // The line uses the unclamped row, so clipping to the plot area hides it when
                    // the value is off scale and only the pinned triangle shows.
                    e.Graphics.Clip = plotRegion;

                    // draw the line
                    using (Pen gridPen = new Pen(m_control.ForeColor))
                    {
                        gridPen.DashStyle = DashStyle.Dot;
                        // Dots 3 pixels long with 3-pixel gaps.
                        gridPen.DashPattern = new Single[] { 3, 3 };

                        e.Graphics.DrawLine(gridPen,
                            e.PaneRectangle.Left, e.PaneRectangle.Top + iVC,
                            e.PaneRectangle.Right, e.PaneRectangle.Top + iVC);
                    }
                }
                finally
                {
                    // Restoring the clip keeps later drawing by other handlers on the same
                    // Graphics from being cut to this plot area.
                    e.Graphics.Clip = clipRegion;
                    plotRegion.Dispose();
                }
            }
        }

        public override void OnStart()
        {
            Trace.WriteLineIf(ts.TraceInfo, "Enter - OnStart", CatEnter);

			base.OnStart();
            // Repainting on each state change shows or hides the marker to match the manipulator's
            // state.
            m_control.Invalidate();

			Trace.WriteLineIf(ts.TraceInfo, "Finish - OnStart", CatFinish);
		}

        public override void OnSuspend()
        {
			Trace.WriteLineIf(ts.TraceInfo, "Enter - OnSuspend", CatEnter);

			base.OnSuspend();
            m_control.Invalidate();

			Trace.WriteLineIf(ts.TraceInfo, "Finish - OnSuspend", CatFinish);
		}

		public override void OnResume()
        {
			Trace.WriteLineIf(ts.TraceInfo, "Enter - OnResume", CatEnter);

			base.OnResume();
            m_control.Invalidate();

			Trace.WriteLineIf(ts.TraceInfo, "Finish - OnResume", CatFinish);
		}

		public override void OnEnd()
        {
			Trace.WriteLineIf(ts.TraceInfo, "Enter - OnEnd", CatEnter);

			base.OnEnd();
            m_control.Invalidate();

			Trace.WriteLineIf(ts.TraceInfo, "Finish - OnEnd", CatFinish);
		}

        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			Trace.WriteLineIf(ts.TraceInfo, "Enter - OnMouseDown", CatEnter);

			try
            {
                base.OnMouseDown(sender, e);

                // A band is started only for a left press when none is active, and only if the hit
                // test lands in the threshold's own pane.
                if (null == RubberBand && (MouseButtons.Left == e.Button))
                {
                    HitTestInfo info = m_control.HitTest(e.Location);
                    if (null != info)
                    {
                        if (ReferenceEquals(m_pane, info.Pane))
                        {
                            RubberBand = new _RubberBand();
                        }
                    }
                }
            }
            finally
            {
				Trace.WriteLineIf(ts.TraceInfo, "Finish - OnMouseDown", CatFinish);
			}
		}

        public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(sender, e);

            if (MouseButtons.Left == e.Button)
            {
                _RubberBand drb = RubberBand as _RubberBand;

                if (null != drb)
                {
                    Double value;
                    Pane pane;
                    // The release point is read against the control that raised the event;
                    // GetValue fails outside any plot area, and then nothing is fired.
                    if (drb.GetValue(sender as Control, e.Location, out value, out pane))
                    {
                        DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
                        DAPlotDataItem item = null != plotData
                            ? plotData.GetHighlightItem() : null;

                        UIUpdateDisplayPlotControlBase ctrl = sender as UIUpdateDisplayPlotControlBase;

                        // The event fires only when the pane has a highlighted data item and the
                        // sender is a plot control of this base type.
                        if (null != ctrl && null != item)
                        {
                            ctrl.FireAdjustPeakThresholdEvent(
                                new UIGraphicsAdjustPeakThresholdEventArgs(true, value));
                        }
                    }
                }
            }

            // Popping on every mouse up, for any button and even when no value was taken, makes
            // one release end the adjustment.
            Pop();
        }

        /// <summary>
        /// Rubber band that draws a horizontal line across the plot area at the mouse row and
        /// converts a point into a Y data value.
        /// </summary>
        private class _RubberBand : RubberBand
        {
            internal _RubberBand()
            {
            }

            protected override void Draw(Control ctrl, Point point)
            {
                Double value;
                Pane pane;
                if (!GetValue(ctrl, point, out value, out pane))
                {
                    return;
                }

                using (Graphics graphics = ctrl.CreateGraphics())
                {
                    // The plot area's left edge is converted from pane to control coordinates;
                    // right adds the plot width, so the line spans only the plot area.
                    Int32 left = pane.PanePointToControlPoint(pane.PlotArea.Bounds.Location).X;
                    Int32 right = left + pane.PlotArea.Bounds.Width;

                    // Draw a line
                    GraphicsHelper.DrawLineInvert(graphics, left, point.Y, right, point.Y, Color.White);
                }
            }

            /// <summary>
            /// Returns false, with value 0 and pane null, when the control is not a PlotControl or
            /// the point is not in a pane's plot area.
            /// </summary>
            internal Boolean GetValue(Control ctrl, Point point, out Double value, out Pane pane)
            {
                value = default(Double);
                pane = null;

                PlotControl plotCtrl = ctrl as PlotControl;
                if (null == plotCtrl)
                {
                    return false;
                }

                HitTestInfo info = plotCtrl.HitTest(point);
                if (null == info)
                {
                    return false;
                }

                // Only in the plot area
                if (HitTestType.PlotArea != info.Type)
                {
                    return false;
                }

                if (null == info.Pane)
                {
                    return false;
                }

                Point p = info.Pane.ControlPointToPanePoint(point);

                Double tmp;
                // PointToData yields both axes; the X value is discarded and only Y becomes the
                // threshold.
                info.Pane.PointToData(p, out tmp, out value);
                pane = info.Pane;
                return true;
            }
        }
    }
}
