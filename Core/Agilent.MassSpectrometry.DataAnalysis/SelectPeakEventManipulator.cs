using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.EventManipulating;
using Agilent.MassSpectrometry.EventManipulating.Model;


namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// The plot event manipulator that lets user drag a rubber-rectangle on a PlotControl and gets
	/// a list of the peaks on the highlight data whose RT ranges intersect with the rubber rect's.
	/// This class is very similar to SelectCurveEventManipulator, except that it has LMB drag
	/// in its own editing mode.
	/// </summary>
	public class SelectPeakEventManipulator : DAPlotEventManipulatorBase
	{
		//------------------------------------------------------------------------------------------
		#region Trace Categories
		private const string CatBase = "SelectPeakEventManipulator";
		/// <summary>
		/// The Trace Category used when tracing an enter function.
		/// </summary>
		private const string CatEnter = "[ENTER] " + CatBase;
		/// <summary>
		/// The Trace Category used when tracing a finish function.
		/// </summary>
		private const string CatFinish = "[FINISH] " + CatBase;
		/// <summary>
		/// The Trace Category used when tracing verbose output.
		/// </summary>
		private const string CatVerbose = "[VERBOSE] " + CatBase;
		#endregion
		//------------------------------------------------------------------------------------------

		private Cursor m_cursor = null;
		/// <summary>
		/// Set by OnMouseDoubleClick so the mouse-up that follows a double click does not also
		/// select peaks; always cleared in OnMouseUp's finally block.
		/// </summary>
		private bool m_doubleClick = false;

		/// <summary>
		/// Create a new SelectPeakEventManipulator.
		/// </summary>
		/// <param name="context">The manipulator context.</param>
		public SelectPeakEventManipulator(IEventContext context)
			: base(context)
		{
		}

		/// <summary>
		/// Release the current cursor.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Only managed disposal releases the lazily made cursor; base disposal always runs
			// afterwards.
			if ((disposing) && (null != m_cursor))
			{
				m_cursor.Dispose();
				m_cursor = null;
			}
			base.Dispose(disposing);
		}


    #region Event manipulator functions

    /// <summary>
    /// A left press clears every selection before a click or band selection rebuilds it.
    /// </summary>
    public override void  OnMouseDown(object sender, MouseEventArgs e)
    {
      base.OnMouseDown(sender, e);

      if (MouseButtons.Left == e.Button)
      {
        if (sender is PlotControl)
        {
          DefaultEventManipulator.ClearAllSelections(sender as PlotControl);
        }
      }
    }

		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			Trace.WriteLineIf(ts.TraceInfo, "Enter - OnMouseUp", CatEnter);

			// Dragging and the modifier keys are read before base.OnMouseUp, which may end the
			// drag state.
			bool dragging = Dragging;
			Keys modifierKeys = Control.ModifierKeys;

			base.OnMouseUp(sender, e);

			try
			{
				UIUpdateDisplayPlotControlBase ctrl = sender as UIUpdateDisplayPlotControlBase;

				if (null == ctrl)
				{
					return;
				}

				if (!m_doubleClick
            && (MouseButtons.Left == e.Button)
            )
				{
					bool finishedRubber = false;	
					Point clickPoint = Point.Empty;
					if (dragging)
					{
						// Not double click or right drag
						SelectPeakEventManipulator.PeakSelectRubberBand rubber = base.RubberBand as SelectPeakEventManipulator.PeakSelectRubberBand;
						if (null != rubber)
						{
							clickPoint = rubber.StartPoint;
							finishedRubber = true;
						}
					}
					else if ((int)Keys.Control != ((int)modifierKeys & (int)Keys.Control))
					{
						clickPoint = e.Location;
						finishedRubber = true;
					}

					if (finishedRubber)
					{
						// Hit testing uses the drag's start point, so a band that ends off the
						// plot still selects within the pane where it began.
						HitTestInfo info = ctrl.HitTest(clickPoint);
						if ((null != info) && (HitTestType.PlotArea == info.Type))
						{
							if (null != info.Pane)
							{
								SelectPeaks(info.Pane, clickPoint, e.Location,
									((int)Keys.Control == ((int)Control.ModifierKeys & (int)Keys.Control)),
									((int)Keys.Shift == ((int)Control.ModifierKeys & (int)Keys.Shift)));
							}
						}
					}
				}

				if (null != RubberBand)
				{
					// Drops the band after each mouse-up so no band carries into the next drag.
					RubberBand = null;
				}
			}

			finally
			{
				m_doubleClick = false;

				Trace.WriteLineIf(ts.TraceInfo, "Finish - OnMouseUp", CatFinish);
			}
		}

    #endregion

		#region Rubber band class

		/// <summary>
		/// Rubber band for SelectPeakEventManipulator that draws two vertical lines and a horizontal line
		/// across the plot area between the drag start and the current mouse location.
		/// </summary>
		internal class PeakSelectRubberBand : RubberBand
		{
			private Point m_startPoint;

			/// <summary>
			/// This rectangle is the current mouse drag rectangle and lets us limit the rubber
			/// rectangle drawn by a single horizontal line.
			/// </summary>
			private Rectangle m_rect;

			/// <summary>
			/// Create a PeakSelectRubberBand with a start and rect that limits mouse drag movements.
			/// </summary>
			internal PeakSelectRubberBand(Point startPoint, Rectangle rect)
			{
				m_startPoint = startPoint;
				m_rect = rect;
			}

			/// <summary>
			/// Get the mouse start point for the rubber band.
			/// </summary>
			internal Point StartPoint
			{
				get
				{
					return m_startPoint;
				}
			}

			/// <summary>
			/// Draw a rubber band with three lines: two verticals and one horizontal that are screen inverts
			/// of what is there so that they can be erased the same way they are drawn.
			/// </summary>
			/// <param name="ctrl">The control to draw the rubber band on.</param>
			/// <param name="point">The screen point to use in drawing the rubber band.</param>
			protected override void Draw(Control ctrl, Point point)
			{
				// Both vertical lines are clamped to the plot area in x; the height of the drag is
				// ignored.
				int left = m_startPoint.X;
				int right = point.X;
				if (left < m_rect.Left)
					left = m_rect.Left;
				if (left > m_rect.Right)
					left = m_rect.Right;
				if (right < m_rect.Left)
					right = m_rect.Left;
				if (right > m_rect.Right)
					right = m_rect.Right;

				// Inverted drawing lets the same call erase the previous frame when it is repeated
				// at the same point.
				using (Graphics g = ctrl.CreateGraphics())
				{
					GraphicsHelper.DrawLineInvert(g,
						left, m_rect.Top,
						left, m_rect.Bottom,
						System.Drawing.Color.White);

					GraphicsHelper.DrawLineInvert(g,
						right, m_rect.Top,
						right, m_rect.Bottom,
						System.Drawing.Color.White);

					GraphicsHelper.DrawLineInvert(g,
						left, m_rect.Top + (m_rect.Height / 2),
						right, m_rect.Top + (m_rect.Height / 2),
						System.Drawing.Color.White);
				}
			}
		}

		#endregion

    /// <summary>
    /// True when the point's data x lies within [start, end] of any peak of the highlighted item,
    /// edges included. Unlike SelectPeaks, it does not check whether the start and end attributes
    /// are present.
    /// </summary>
    internal static bool IsOnPeak(PlotControl control, Point location)
    {
      if (null != control)
      {
        HitTestInfo info = control.HitTest(location);
        if (null != info)
        {
          if (HitTestType.PlotArea == info.Type)
          {
            Pane pane = info.Pane;
            if (null != pane)
            {
              DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
              if (null != plotData)
              {
                DAPlotDataItem highlightItem = plotData.GetHighlightItem();
                if (null != highlightItem)
                {
                  IPeakList peakList = highlightItem.IPeakList;
                  if (null != peakList)
                  {
                    // get the pane point
                    Point panePoint = pane.ControlPointToPanePoint(location);

                    double x, y;        // x for peak time, y unused
                    pane.PointToData(panePoint, out x, out y);  // get the data coordinate

                    int peakCount = peakList.Count;
                    for (int i = 0; i < peakCount; i++)
                    {
                      IPeak peak = peakList[i];

                      IResultAttributes peakResult = peak as IResultAttributes;

                      double peakStart = (double)peakResult.Value(ResultAttribute.Start);
                      double peakEnd = (double)peakResult.Value(ResultAttribute.End);

                      if ((peakStart <= x) && (x <= peakEnd))
                      {
                        return true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// When the mouse is in the plot area, get a list of the peaks on the highlight data whose RT ranges intersect 
    /// with the rubber rectangle, and zero or more of those peaks are in Selected mode.
    /// </summary>
    /// <param name="pane">The Pane clicked on.</param>
    /// <param name="startPoint">Start Point of the drag.</param>
    /// <param name="endPoint">End Point of the drag.</param>
    /// <param name="controlKey">Is the ctrl key down?  Indicates a multi-select.</param>
    /// <param name="shiftKey">Is the shift key down?  Overrides zoom.</param>
    internal static void SelectPeaks(
      Pane pane,
      Point startPoint,
      Point endPoint,
      bool controlKey,
      bool shiftKey)
    {
      // A Shift drag is left to the zoom handling in the base class.
      if (shiftKey)// remove zoom by shift key
        return;

      DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
      if (null == plotData)
        return;

      DAPlotDataItem highlightedDataItem = plotData.GetHighlightItem();
      if (null == highlightedDataItem)
        return;

      IPeakList peakList = highlightedDataItem.IPeakList;
      if (null == peakList)
        return;

      Point startPanePoint = pane.ControlPointToPanePoint(startPoint);
      Point endPanePoint = pane.ControlPointToPanePoint(endPoint);

      // these are screen x values, not data x values, but we just need to make the comparison
      // to find intersections.
      int left = Math.Min(startPanePoint.X, endPanePoint.X);
      int right = Math.Max(startPanePoint.X, endPanePoint.X);
      double leftX;
      double rightX;
      double dummyY;
      // Band edges become data x; the y row is irrelevant because only x is compared with peak
      // times.
      pane.PointToData(new Point(left, 0), out leftX, out dummyY);
      pane.PointToData(new Point(right, 0), out rightX, out dummyY);

      List<ItemStateChange> changes = new List<ItemStateChange>();

      // Go through all the peaks.
      int peakCount = peakList.Count;
      for (int i = 0; i < peakCount; i++)
      {
        IPeak peak = peakList[i];

        IResultAttributes peakResult = peak as IResultAttributes;
        // Skipped only when both attributes are missing; a peak that has just one of them is still
        // cast and can fail here.
        if (!(peakResult.HasValue(ResultAttribute.Start) || peakResult.HasValue(ResultAttribute.End)))
          continue;

        double peakStart = (double)peakResult.Value(ResultAttribute.Start);
        double peakEnd = (double)peakResult.Value(ResultAttribute.End);

        // we don't have to take the measurement range into consideration because we know the selection's in the
        // zoom limits.
        if ((peakStart > rightX) || (peakEnd < leftX))// if no intersection
        {
          // With Ctrl, peaks outside the band that are already highlighted are restated as on,
          // which adds them to the selection. Without Ctrl they are turned off. Peaks that are not
          // highlighted get no change.
          if (controlKey)
          {
            // merge into the selection, don’t change unselected 
            if (peak.Highlighted)
            {
              ItemStateChange change;
              change.itemId = peak.ID;
              change.newState = true;

              changes.Add(change);
            }
          }
          else 
          {
            if(peak.Highlighted)// turn off
            {
              ItemStateChange change;
              change.itemId = peak.ID;
              change.newState = false;

              changes.Add(change);
            }
          }
        }
        else// has some intersection
        {
          ItemStateChange change;
          // Both branches give the same result: a peak inside the band is always turned on.
          if (controlKey)
          {
            change.itemId = peak.ID;
            change.newState = true;
          }
          else
          {
            change.itemId = peak.ID;
            change.newState = true;
          }
          changes.Add(change);
        }
      }

      // No event is fired when nothing changes, for example when there are no peaks.
      if (0 < changes.Count)
      {
        UIUpdateDisplayPlotControlBase ctl = pane.PlotControl as UIUpdateDisplayPlotControlBase;
        if (null != ctl)
        {
          ctl.FireHighlightPeaksEvent(new UIDisplayHighlightPeaksEventArgs(highlightedDataItem.ItemID, changes.ToArray()));
        }
      }
    }

		#region Mouse cursor functions

		/// <summary>
		/// Get (and lazy-create) the editing mode mouse cursur.
		/// </summary>
		private Cursor Cursor
		{
			get
			{
				if (null == m_cursor)
				{
					// The cursor is built once from embedded resource bytes and kept until
					// Dispose.
					using (System.IO.MemoryStream stream = new System.IO.MemoryStream(DAPlotResources.DAPlotResources.SELECTPEAKS))
					{
						m_cursor = new System.Windows.Forms.Cursor(stream);
					}
				}

				return m_cursor;
			}
		}

		/// <summary>
		/// Over the plot area, change mouse to the select peaks cursor
		/// </summary>
		protected override void SetControlCursor(PlotControl control, HitTestInfo hitTestInfo)
		{
			// Cursor on the plot area
			if ((null != hitTestInfo)
					&& (HitTestType.PlotArea == hitTestInfo.Type)
					)
			{
				control.Cursor = this.Cursor;
			}
			else
			{
				base.SetControlCursor(control, hitTestInfo);
			}
		}

		#endregion
		
		#region Mouse event functions

		/// <summary>
		/// Extract peak from the peak whose Pane area the mouse double clicked.
		/// </summary>
		/// <param name="sender">Sender of this event.</param>
		/// <param name="e">Event parameters.</param>
		public override void OnMouseDoubleClick(object sender, MouseEventArgs e)
		{
			Trace.WriteLineIf(ts.TraceInfo, "Enter - OnMouseDoubleClick", CatEnter);

			try
			{
				base.OnMouseDoubleClick(sender, e);

				m_doubleClick = true;

				// Ctrl double clicks are ignored here; other left double clicks always set the
				// flag first so the next mouse-up is suppressed.
				if ((MouseButtons.Left == e.Button)
							 && ((int)Keys.Control != ((int)Control.ModifierKeys & (int)Keys.Control)))
				{
					UIUpdateDisplayPlotControlBase ctrl = sender as UIUpdateDisplayPlotControlBase;
					if (null != ctrl)
					{
						if (SelectPeakEventManipulator.IsOnPeak(ctrl, e.Location))// on peak
						{
							Trace.WriteLineIf(ts.TraceVerbose,
								"Double click was on a peak. Send ExtractDefaultEventArgs with null", CatVerbose);

							// Send back null spectrum
							UIGraphicsExtractDefaultEventArgs extractEvent = 
                new UIGraphicsExtractDefaultEventArgs(null, null);
							ctrl.FireExtractDefaultEvent (extractEvent);
						}
						else
						{
							Trace.WriteLineIf(ts.TraceVerbose,
								"Double click was NOT on a peak. Send ExtractDefaultEventArgs with the clicked location", CatVerbose);

							// Send back clicked scan
							DefaultEventManipulator.SendDoubleClickExtractDefaultEvent(ctrl, e.Location, true);
						}
					}
				}
			}

			finally
			{
				Trace.WriteLineIf(ts.TraceInfo, "Finish - OnMouseDoubleClick", CatFinish);
			}
		}

		/// <summary>
    /// Mouse drag inside single pane starts here... to draw the rectangle and select the peaks within
		/// </summary>
		/// <param name="control">The plot control.</param>
		/// <param name="startPoint">The mouse down screen point.</param>
		/// <param name="hitTestInfo">The test info at the mouse down.</param>
		/// <param name="e">The mouse event args.</param>
		protected override void OnDragPlotArea(PlotControl control, Point startPoint, HitTestInfo hitTestInfo, MouseEventArgs e)
		{
			// Modifier keys are captured before base handling runs.
			Keys modifierKeys = Control.ModifierKeys;

			base.OnDragPlotArea(control, startPoint, hitTestInfo, e);

			// Ancestor has handled Shift Modifier drag
			if ((int)Keys.Shift == ((int)modifierKeys & (int)Keys.Shift))
				return;

      if (MouseButtons.Left == e.Button)
      {
        if (null != hitTestInfo.Pane)
        {
          // Pane selection is driven by the drag start point, not the current position. Without
          // Ctrl the selection is replaced; with Ctrl it is extended.
          MouseEventArgs eMouseLocationArgs = new MouseEventArgs(e.Button, e.Clicks, startPoint.X, startPoint.Y, e.Delta);
          UIUpdateDisplayPlotControlBase ctrl = (UIUpdateDisplayPlotControlBase)control;

          DAPlotEventManipulatorBase.SelectPanes(ctrl, eMouseLocationArgs, (Keys.Control == (modifierKeys & Keys.Control)) ? false : true);

          DataItemPlotDataBase pd = hitTestInfo.Pane.PlotData as DataItemPlotDataBase;
          if (null == pd)
          {
            return;
          }

          // Without a highlighted item no band is drawn, so the mouse-up finds no rubber band and
          // selects nothing.
          if (!pd.HasHighlightedItem())
          {
            return;
          }

          Rectangle bounds = hitTestInfo.Pane.PlotArea.Bounds;
          // PlotArea bounds are in pane coordinates, while the band draws in control coordinates.
          bounds.Location = hitTestInfo.Pane.PanePointToControlPoint(bounds.Location);

          RubberBand = new SelectPeakEventManipulator.PeakSelectRubberBand(startPoint, bounds);
        }
      }// if (MouseButtons.Left == e.Button)
       
    }

		#endregion
	}
}
