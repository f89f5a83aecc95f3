using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  #region DAPlotManualPeakChange
  /// <summary>
  /// Drag state for re-integrating the highlighted peak by hand. StartIntegration records which
  /// series and peak were hit and which edge is moving, GetRubberBandPoints previews the edge while
  /// dragging, and EndIntegration fires the new start/end pair.
  /// </summary>
  internal class DAPlotManualPeakChange : Agilent.MassSpectrometry.GUI.Plot.IManualIntegration, IManualPeakChange
  {
		// Trap size for the mouse to pickup a peak edge to modify
		private const int TrapSize = 3;

		/// <summary>
		/// A position in data coordinates (x along the plot axis, y in plot units), as opposed to a
		/// pixel Point.
		/// </summary>
		private struct DataPoint
		{
			internal double x;
			internal double y;
		}

		#region Data Members

		/// <summary>
		/// Index into the pane's series of the highlighted item; -1 when StartIntegration found no
		/// match, which makes ValidatePoints reject every point.
		/// </summary>
		private int m_series;
		private int m_peakIndex;

		/// <summary>
		/// Which handle was grabbed at mouse down; GetRubberBandPoints and ValidateBeyondCenterX
		/// act only on Start and End.
		/// </summary>
		private ManualIntegrationType m_type;

		// Whether the manual peak change needs a vertical gridding point on the spectrum
		private bool m_needsVerticalPoint;
		// Another data point that defines the peak
		private DataPoint m_anotherDataPoint;
		// The vertical data point calculated from the grid data point
		private DataPoint m_verticalDataPoint;

		#endregion

		/// <summary>
		/// Ends the drag. The dropped point must snap to or interpolate on the trace and stay on
		/// its side of the peak center, otherwise no event is fired and the peak keeps its old
		/// bounds.
		/// </summary>
		public void EndIntegration(
				Agilent.MassSpectrometry.GUI.Plot.Pane pane,
				Point startPoint,
				Point point,
				Keys modifierKeys)
		{
			// Whether we need to grid it on a spectral point
			bool grid = ((int)Keys.Shift != ((int)modifierKeys & (int)Keys.Shift));

			bool needsVerticalPoint = false;

			DataPoint gridDataPoint = new DataPoint();
			DataPoint verticalDataPoint = new DataPoint();
			if (ValidatePoints(
					pane,
					m_series,
					m_peakIndex,
					point,
					grid,
					ref needsVerticalPoint,
					ref gridDataPoint,
					ref verticalDataPoint)
				&& ValidateBeyondCenterX(pane, verticalDataPoint))
			{
				// The fixed edge captured at mouse down and the edge just dropped; either one can
				// be the smaller x, so they are ordered below.
				double x0 = m_anotherDataPoint.x;
				double y0 = m_anotherDataPoint.y;
				double x = verticalDataPoint.x;
				double y = verticalDataPoint.y;

				double startX;
				double startY;
				double endX;
				double endY;

				// The event always carries start before end in x, so an edge dragged past the
				// fixed one still gives an increasing range; equal x puts the dropped point first.
				if (x0 < x)
				{
					startX = x0;
					startY = y0;
					endX = x;
					endY = y;
				}
				else
				{
					startX = x;
					startY = y;
					endX = x0;
					endY = y0;
				}

				// Any link in this chain may be null; with no data item the event is simply not
				// fired.
				DataItemPlotDataBase dataitemPlotData = pane.PlotData as DataItemPlotDataBase;
				DAPlotDataItem dataitem = null == dataitemPlotData ? null : dataitemPlotData.GetDataItem(m_series);
				INormalizationInfo info = null == dataitem ? null : dataitem.INormalizationInfo;
				// NOTE - the calculated data value is in plot y value, we need to transform it to 
				//			dataitem value
				if (null != info && (NormalizationModes.None != info.NormalizationMode))
				{
					// Unscale and add offset
					startY = startY / info.ScaleFactor + info.YOffset;
					// Inverse of the normalization, e.g. plot y 50 with scale 0.5 and offset 10
					// gives 50 / 0.5 + 10 = 110 in item units.
					endY = endY / info.ScaleFactor + info.YOffset;
				}

				if (null != dataitem)
				{
					((UIUpdateDisplayPlotControlBase)pane.PlotControl).FireManualIntegrationEvent(
							new UIGraphicsManualIntegrationEventArgs(
									dataitem.ItemID, startX, startY, endX, endY));
				}
			}
		}

		/// <summary>
		/// Returns the two control-space ends of a vertical line from the would-be edge down to y =
		/// 0, or null when the mouse is not on a usable spot or no edge is being dragged.
		/// </summary>
		public Point[] GetRubberBandPoints(
				Agilent.MassSpectrometry.GUI.Plot.Pane pane,
				Point startPoint, 
				Point point, 
				Keys modifierKeys)
		{
			// Whether we need to grid it on a spectral point
			bool grid = ((int)Keys.Shift != ((int)modifierKeys & (int)Keys.Shift));

			bool needsVerticalPoint = false;

			DataPoint gridDataPoint = new DataPoint();
			DataPoint verticalDataPoint = new DataPoint();

			DataPoint[] points = null;

			switch (m_type)
			{
				case ManualIntegrationType.Start:
				case ManualIntegrationType.End:
				{
					// The Shift test is inverted: gridding onto the trace is the default and
					// holding Shift turns it off.
					if (ValidatePoints(
							pane,
							m_series,
							m_peakIndex,
							point,
							grid,
							ref needsVerticalPoint,
							ref gridDataPoint,
							ref verticalDataPoint))
					{
						// Foot of the preview line, on the zero baseline directly under the edge.
						DataPoint p = new DataPoint();
						p.x = verticalDataPoint.x;
						p.y = 0;

						points = new DataPoint[]{verticalDataPoint, p};
					}
				}
				break;
			}

			if (null != points)
			{
				Point[] returnPoints = new Point[points.Length];

				for (int i = 0; i < points.Length; i++)
				{
					returnPoints[i] =
						pane.PanePointToControlPoint(
								pane.DataToPoint(points[i].x, points[i].y));
				}

				return returnPoints;
			}

			return null;
		}

		/// <summary>
		/// Public hit test used for hover and drag start; any Ctrl or Shift press reports None so
		/// those gestures reach other handling.
		/// </summary>
		public ManualIntegrationType HitTest(Agilent.MassSpectrometry.GUI.Plot.Pane pane, Point point)
		{
      // 1) check ctrl and shift modifiers
      if ((Control.ModifierKeys & Keys.Shift) != 0 || (Control.ModifierKeys & Keys.Control) != 0)
        return ManualIntegrationType.None;

      DAPlotDataItem highlightItem = null;
			IPeakList peakList = null;
			int peakIndex = 0;
			double startX;
			double startY;
			double endX;
			double endY;

			return HitTest(
					pane, 
					point, 
					out highlightItem, 
					out peakList, 
					out peakIndex, 
					out startX,
					out startY,
					out endX,
					out endY);
		}

		/// <summary>
		/// Captures the drag state: the peak edge or trace point under the mouse, the series that
		/// holds the highlighted item, and the fixed opposite point used to build the final range.
		/// </summary>
		public void StartIntegration(
				Agilent.MassSpectrometry.GUI.Plot.Pane pane,
				Point startPoint, 
				Keys modifierKeys)
		{
			// Reset first so a miss leaves no state from the previous drag.
			m_peakIndex = -1;
			m_series = -1;

			DAPlotDataItem highlightItem = null;
			IPeakList peakList = null;
			double startX;
			double startY;
			double endX;
			double endY;
        
			m_type = HitTest(
					pane, 
					startPoint, 
					out highlightItem, 
					out peakList, 
					out m_peakIndex, 
					out startX,
					out startY,
					out endX,
					out endY);
      
			if (m_type != ManualIntegrationType.None)
			{
				DataItemPlotDataBase dataitemPlotData = pane.PlotData as DataItemPlotDataBase;
				// Found by reference identity, so a series only matches the very highlighted item
				// object, not an equal copy; if several match, the last wins.
				int seriesCount = dataitemPlotData.GetSeriesCount();
				for (int i = 0; i < seriesCount; i++)
				{
					if (object.ReferenceEquals(
							dataitemPlotData.GetDataItem(i), highlightItem))
					{
						m_series = i;
					}
				}
			}

			// Whether we need to grid it on a data point
			bool grid = ((int)Keys.Shift != ((int)modifierKeys & (int)Keys.Shift));

      switch (m_type)
      {
        case ManualIntegrationType.MovePeak:
          // Tries to snap the start point onto the trace; the empty success branch keeps the
          // values ValidatePoints already wrote into the fields.
          if (ValidatePoints(
              pane,
              m_series,
              m_peakIndex,
              startPoint,
              grid,
              ref m_needsVerticalPoint,
              ref m_anotherDataPoint,
              ref m_verticalDataPoint))
          {
          }
          else
          {
            m_needsVerticalPoint = false;
            // Fallback when the point cannot be snapped: keep the raw mouse position in data
            // units.
            pane.PointToData(pane.ControlPointToPanePoint(startPoint),
                         out m_anotherDataPoint.x, out m_anotherDataPoint.y);
          }

          break;

        case ManualIntegrationType.Start:
          // Moving the start leaves the end fixed, and moving the end leaves the start fixed.
          m_anotherDataPoint.x = endX;
          m_anotherDataPoint.y = endY;
          break;

        case ManualIntegrationType.End:
          m_anotherDataPoint.x = startX;
          m_anotherDataPoint.y = startY;
          break;
      }
		}


		/// <summary>
		/// Binary search over indices s..e for the point whose x is nearest to x, assuming x
		/// increases with index. Ties go to e. With s == e it returns s, and it never returns a
		/// negative value.
		/// </summary>
		static private int FindNearestIndex(
				IPlotData plotdata, 
				int series,
				double x, 
				int s, 
				int e)
		{
			// At most two candidates left, so pick the nearer one directly.
			if (1 >= (e - s))
			{
				double x0;
				double y0;
				plotdata.GetPoint(series, s, out x0, out y0);

				double xe;
				double ye;
				plotdata.GetPoint(series, e, out xe, out ye);

				return ((Math.Abs(x0 - x) < Math.Abs(xe - x)) ? s : e);
			}

			int index = (s + e) / 2;

			double xm;
			double ym;
			plotdata.GetPoint(series, index, out xm, out ym);

			if (xm == x)
				return index;
			else if (xm > x)
				return FindNearestIndex(plotdata, series, x, s, index);

			return FindNearestIndex(plotdata, series, x, index, e);
		}


		/// <summary>
		/// Checks each highlighted peak's start, then its end marker, within TrapSize pixels on
		/// both axes; the first match wins. Otherwise it reports MovePeak when a trace point exists
		/// under the mouse inside the pane.
		/// </summary>
		private ManualIntegrationType HitTest(
				Agilent.MassSpectrometry.GUI.Plot.Pane pane, 
				Point point,
				out DAPlotDataItem item,
				out IPeakList peakList,
				out int peakIndex,
				out double startX,
				out double startY,
				out double endX,
        out double endY)
		{
      // Convert to pane point
      Point cpoint = pane.ControlPointToPanePoint(point);

			//
			// First check whether the hit test is within a peak
			//
			DataItemPlotDataBase dataitemPlotData = pane.PlotData as DataItemPlotDataBase;

			// Only the highlighted item's peaks can be grabbed.
			item = null == dataitemPlotData ? null : dataitemPlotData.GetHighlightItem();
			peakList = null == item ? null : item.IPeakList;
			IResultAttributeDefinitions attrDefs = null == item ? null : item.IPeakAttributes;
			INormalizationInfo info = null == item ? null : item.INormalizationInfo;

			// NOTE - the calculated data value is in plot y value, we need to transform it to 
			//			dataitem value
			double offset;
			double scale;
			if ((null != info) && (NormalizationModes.None != info.NormalizationMode))
			{
				offset = info.YOffset;
				scale = info.ScaleFactor;
			}
			else
			{
				offset = 0;
				// Identity mapping (offset 0, scale 1) when no normalization applies.
				scale = 1.0f;
			}

			peakIndex = 0;
			startX = startY = endX = endY = 0;
			// attrDefs is dereferenced without its own null check; it is non-null whenever the
			// item, and so peakList, is non-null.
			if ((null != peakList) && attrDefs.IsSupported(ResultAttribute.Start)
					&& attrDefs.IsSupported(ResultAttribute.End))
			{
				int count = peakList.Count;
				for (peakIndex = 0; peakIndex < count; peakIndex++)
				{
					IPeak membership = peakList[peakIndex];

					if (membership.Highlighted)
					{
						IResultAttributes mAttr = membership as IResultAttributes;
						double peakStart = (double)mAttr.Value(ResultAttribute.Start);
						double peakEnd = (double)mAttr.Value(ResultAttribute.End);

						// Edge times are snapped to actual trace points, so the handle sits on the
						// drawn curve.
						WalkSpectraMarker.FindPoint(item, peakStart, false, out startX, out startY);
						WalkSpectraMarker.FindPoint(item, peakEnd, false, out endX, out endY);

						// unnormalize stored values so panel to plot mapping can work properly
						if ((null != info) && (NormalizationModes.None != info.NormalizationMode))
						{
							startY = startY / scale + offset;
							endY = endY / scale + offset;
						}

						// Convert the start point & the end point to control points
						Point pointControlRef = pane.DataToPoint(startX, startY);

						// Whether within tolerance
						if ((TrapSize >= Math.Abs(cpoint.X - pointControlRef.X))
								&& (TrapSize >= Math.Abs(cpoint.Y - pointControlRef.Y)))
						{
							return ManualIntegrationType.Start;
						}

						pointControlRef = pane.DataToPoint(endX, endY);

						// Whether within tolerance
						if ((TrapSize >= Math.Abs(cpoint.X - pointControlRef.X))
								&& (TrapSize >= Math.Abs(cpoint.Y - pointControlRef.Y)))
						{
							return ManualIntegrationType.End;
						}
					}
				}
			}

			//
			// No highlighted peaks within-- Check whether at a spectral data point
			//			
			if (pane.Bounds.Contains(point))
			{
				double pointX;
				double pointY;
				pane.PointToData(cpoint, out pointX, out pointY);

				double markerX, markerY;
				if (WalkSpectraMarker.FindPoint(item, pointX, false, out markerX, out markerY))
					return ManualIntegrationType.MovePeak;
				return ManualIntegrationType.None;
			}
			
			return ManualIntegrationType.None;
		}

		/// <summary>
		/// Keeps a dragged edge on its own side of the first highlighted peak's center: a start may
		/// not pass right of the center or left of the measured x minimum, and an end mirrors that.
		/// A point exactly on the center is accepted. False when no highlighted peak is found.
		/// </summary>
		private bool ValidateBeyondCenterX(
				Pane pane,
				DataPoint point)
		{
			DataItemPlotDataBase dataitemPlotData = pane.PlotData as DataItemPlotDataBase;
			DAPlotDataItem highlightItem = null == dataitemPlotData ? null : dataitemPlotData.GetHighlightItem();
			IPeakList peakList = null == highlightItem ? null : highlightItem.IPeakList;
			IResultAttributeDefinitions attrDefs = null == highlightItem ? null : highlightItem.IPeakAttributes;
			INormalizationInfo info = null == highlightItem ? null : highlightItem.INormalizationInfo;

			// data start X value use min, and data end x value use max
			double minStartX = double.MinValue;
			// Open limits unless the plot data is one of the two kinds whose measured range is
			// known.
			double maxEndX = double.MaxValue;

      // need to get the actual start and end x data values
      if (dataitemPlotData is ListPlotData)
      {
        minStartX = (dataitemPlotData as ListPlotData).DataItem.IFXStore.Limits.MeasuredXMin;
        maxEndX = (dataitemPlotData as ListPlotData).DataItem.IFXStore.Limits.MeasuredXMax;
      }
      else if (dataitemPlotData is OverlayPlotData)
      {
        minStartX = (dataitemPlotData as OverlayPlotData).TopData.IFXStore.Limits.MeasuredXMin;
        maxEndX = (dataitemPlotData as OverlayPlotData).TopData.IFXStore.Limits.MeasuredXMax;
      }

			// NOTE - the calculated data value is in plot y value, we need to transform it to 
			//			dataitem value
			double offset;
			double scale;
			if ((null != info) && (NormalizationModes.None != info.NormalizationMode))
			{
				offset = info.YOffset;
				scale = info.ScaleFactor;
			}
			else
			{
				offset = 0;
				scale = 1.0f;
			}

			if ((null != peakList) && attrDefs.IsSupported(ResultAttribute.ID))
			{
				int count = peakList.Count;
				for (int peakIndex = 0; peakIndex < count; peakIndex++)
				{
					IPeak membership = peakList[peakIndex];
					if (membership.Highlighted)
					{
						IResultAttributes mAttr = membership as IResultAttributes;
						// The ID attribute is read here as the peak's center x value.
						double peakCenter = (double)mAttr.Value(ResultAttribute.ID);

						double peakCenterX = 0;
						double peakCenterY = 0;
						WalkSpectraMarker.FindPoint(highlightItem, peakCenter, false, out peakCenterX, out peakCenterY);

						// unnormalize stored values so panel to plot mapping can work properly
						if ((null != info) && (NormalizationModes.None != info.NormalizationMode))
						{
							// Only x of the center is used below, so this rescaled y has no effect
							// on the result.
							peakCenterY = peakCenterY / scale + offset;
						}

						switch (m_type)
						{
							case ManualIntegrationType.Start:
								// Limit force the peak start value less than the center X
								return (!(point.x > peakCenterX)
										&& !(point.x < minStartX));

							case ManualIntegrationType.End:
								// Limit force the peak end value larger than the center X
								return (!(point.x < peakCenterX)
										&& !(point.x > maxEndX));

							default:
								return false;
						}
					}
				}
			}

			return false;
		}		
		

  /// <summary>
  /// Validate the mouse point can be used to plot peak start, end points
  /// </summary>
  /// <returns>true if validate, false otherwise</returns>
  private static bool ValidatePoints(
      Pane pane,
      int seriesIndex,
      int peakIndex,
      Point mousePoint,
      bool gridding,
      ref bool needsVerticalLine,
      ref DataPoint gridDataPoint,
      ref DataPoint verticalDataPoint)
  {
    // Get plot data object
    IPlotData plotData = pane.PlotData;
    // Rejects the point if there is no data, the series is invalid, the series is empty, or the
    // point is outside the plot area.
    if (null == plotData)
    {
      return false;
    }

    int seriesCount = plotData.GetSeriesCount();
    if ((0 > seriesIndex) || (seriesIndex >= seriesCount))
    {
      return false;
    }

    int pointCount = plotData.GetPointCount(seriesIndex);
    if (0 == pointCount)
    {
      return false;
    }

    // Convert to panel coordinate
    Point panelPoint = pane.ControlPointToPanePoint(mousePoint);
    if (!pane.PlotArea.Bounds.Contains(panelPoint))
    {
      return false;
    }

    // Get mouse point
    double dataX;
    double dataY;
    pane.PointToData(panelPoint, out dataX, out dataY);

    // Search nearest data point
    int nearestPointIndex = FindNearestIndex(
        plotData, seriesIndex, dataX, 0, pointCount - 1);
    // FindNearestIndex never returns a negative value, so this only guards against later changes
    // to it.
    if (0 > nearestPointIndex)
    {
      return false;
    }

    // Get data at nearest point
    double spectraX;
    double spectraY;
    plotData.GetPoint(seriesIndex, nearestPointIndex, out spectraX, out spectraY);
    Point pointAtNearestPoint = pane.DataToPoint(spectraX, spectraY);

    // If gridding needed, test whether the mouse point close to the nearest point
    if (gridding)
    {
      // Whether within tolerance
      if ((TrapSize >= Math.Abs(pointAtNearestPoint.X - panelPoint.X))
          && (TrapSize >= Math.Abs(pointAtNearestPoint.Y - panelPoint.Y)))
      {
        gridDataPoint.x = spectraX;
        gridDataPoint.y = spectraY;
        verticalDataPoint = gridDataPoint;
        needsVerticalLine = false;
        return true;
      }

      // Just use the X as the spectral nearest point's x, and the data mouse location data X value
      verticalDataPoint.x = spectraX;
      verticalDataPoint.y = spectraY;

      gridDataPoint = verticalDataPoint;
      gridDataPoint.y = dataY;
      needsVerticalLine = true;
      return true;
    }

    // Validate the data with the x min / max
    double pointMinX = spectraX;
    double pointMaxX = spectraX;

    double pointY;
    // Get the min point
    plotData.GetPoint(
        seriesIndex,
        0,
        out pointMinX,
        out pointY);

    // Without snapping, an x outside the first or last sample cannot be interpolated and is
    // rejected.
    if (pointMinX != dataX && pointMinX > dataX)
    {
      return false;
    }

    // Get the max point
    plotData.GetPoint(
        seriesIndex,
        pointCount - 1,
        out pointMaxX,
        out pointY);
    if (pointMaxX != dataX && pointMaxX < dataX)
    {
      return false;
    }

    // no gridding, just check whether data point is the nearest point
    if (spectraX == dataX)
    {
      if (dataY == spectraY)
      {
        gridDataPoint.x = dataX;
        gridDataPoint.y = dataY;
        verticalDataPoint = gridDataPoint;
        needsVerticalLine = false;
        return true;
      }
      else
      {
        gridDataPoint.x = dataX;
        gridDataPoint.y = dataY;
        verticalDataPoint.x = spectraX;
        verticalDataPoint.y = spectraY;
        needsVerticalLine = true;
        return true;
      }
    }
    // search vertical matching point
    else if (DAPlotManualPeakChange.GetVerticalPoint(
                 plotData,
                 seriesIndex,
                 nearestPointIndex,
                 dataX,
                 out pointY))
    {
      gridDataPoint.x = dataX;
      gridDataPoint.y = dataY;
      verticalDataPoint.x = dataX;
      verticalDataPoint.y = pointY;
      needsVerticalLine = true;
      return true;
    }

    // no matching
    return false;
  }

  /// <summary>
  /// Linear interpolation between the nearest sample and its neighbour on x's side. Returns false
  /// when x equals the sample's x or no neighbour exists on that side, e.g. x beyond the last
  /// sample. Example: samples (2, 10) and (4, 20) with x = 3 give 10 + 1 * 10 / 2 = 15.
  /// </summary>
  private static bool GetVerticalPoint(
      IPlotData plotData,
      int seriesIndex,
      int nearestPointIndex,
      double x,
      out double y)
  {
    y = 0f;

    double pointX;
    double pointY;
    int pointCount = plotData.GetPointCount(seriesIndex);
    plotData.GetPoint(
        seriesIndex,
        nearestPointIndex,
        out pointX,
        out pointY);

    if (x > pointX)
    {
      if (nearestPointIndex < (pointCount - 1))
      {
        double pointX2, pointY2;
        plotData.GetPoint(
            seriesIndex, nearestPointIndex + 1, out pointX2, out pointY2);

        // Formula to calculate a line: 
        //      y = y1 + (x - x1) * (y2 - y1) / (x2 - x1)
        y = pointY + (x - pointX) * (pointY2 - pointY) / (pointX2 - pointX);
        return true;
      }
    }
    else if (x < pointX)
    {
      if (0 < nearestPointIndex)
      {
        double pointX0, pointY0;
        plotData.GetPoint(
            seriesIndex, nearestPointIndex - 1, out pointX0, out pointY0);

        // Formula to calculate a line: 
        //      y = y0 + (x - x0) * (y1 - y0) / (x1 - x0)
        y = pointY + (x - pointX) * (pointY0 - pointY) / (pointX0 - pointX);
        return true;
      }
    }

    return false;
  }
 
 
  #endregion
  }
}
