/*
 * Implements manual peak integration on a plot pane: it decides what a press starts, draws the
 * baseline while the mouse is dragged, and reports the finished baseline. HitTest classifies a
 * press as grabbing a highlighted peak's start or end, a free-style line inside the pane, or
 * nothing. StartIntegration stores that kind, the series of the highlighted item and an anchor
 * data point in fields. GetRubberBandPoints and EndIntegration read those fields and snap the
 * moving mouse position with ValidatePoints, which uses a binary search and linear interpolation
 * over the series; EndIntegration then fires an event with the ordered, unnormalized endpoints.
 * StartIntegration therefore has to run before the other two for each drag.
 */
using System;
using System.Drawing;

using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.EventManipulating.Model;
using System.Windows.Forms;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    internal class DAPlotManualIntegration : IManualIntegration
    {
        #region Data

        /// <summary>
        /// Hit tolerance in pane pixels, applied separately to X and Y around a peak's start and
        /// end points.
        /// </summary>
        private const int TrapSize = 3;

        /// <summary>
        /// Index of the series holding the highlighted item; -1 when StartIntegration found none,
        /// which makes every later ValidatePoints call fail.
        /// </summary>
        private int m_series;
        private int m_peakIndex;
        /// <summary>
        /// Kind of integration chosen by the last StartIntegration; GetRubberBandPoints switches on
        /// it.
        /// </summary>
        private ManualIntegrationType m_type;

        // data point
        private struct DataPoint
        {
            /// <summary>
            /// Because DataPoint is a struct, assignment copies it; ValidatePoints relies on this
            /// when it derives the grid point from the vertical point.
            /// </summary>
            internal double x;
            internal double y;
        }

        /// <summary>
        /// Anchor state set by StartIntegration: m_anotherDataPoint is the fixed end of the
        /// baseline, m_verticalDataPoint is the curve point joined to it in free-style mode, and
        /// m_needsVerticalPoint says whether that joining line is drawn.
        /// </summary>
        private bool m_needsVerticalPoint;
        private DataPoint m_anotherDataPoint;
        private DataPoint m_verticalDataPoint;
    
        #endregion



        #region IManualIntegration Members
        void IManualIntegration.EndIntegration(Pane pane, Point startPoint, Point point, Keys modifierKeys)
        {
            // gridding is true when Shift is not held, so snapping to the nearest sample's x is
            // the default and Shift switches to interpolating at the mouse's own x.
            bool gridding = ((Keys.Shift != (Keys.Shift & modifierKeys)) ? true : false);
            bool isTwoPointsPeak = false;
            DataPoint gridDataPoint = new DataPoint();
            DataPoint verticalDataPoint = new DataPoint();

            // validate
            if (ValidatePoints(pane, m_series, m_peakIndex, point,
                        gridding,
                        out isTwoPointsPeak, out gridDataPoint, out verticalDataPoint))
            {
                // An end point that fails validation (no series, empty series, outside the plot
                // area) fires nothing. Only the grid point becomes the baseline end; the vertical
                // point returned with it matters only for drawing.
                double x1 = m_anotherDataPoint.x;
                double y1 = m_anotherDataPoint.y;
                double x2 = gridDataPoint.x;
                double y2 = gridDataPoint.y;

                // exchange order if need
                //
                double sx;
                double sy;
                double ex;
                double ey;
                // Endpoints are ordered by x, so the event always carries the left end first,
                // whichever way the user dragged.
                if (x1 < x2)
                {
                    sx = x1;
                    sy = y1;
                    ex = x2;
                    ey = y2;
                }
                else
                {
                    sx = x2;
                    sy = y2;
                    ex = x1;
                    ey = y1;
                }

                DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
                DAPlotDataItem item = (plotData != null) ? plotData.GetDataItem(m_series) : null;

                INormalizationInfo info = (item != null) ? item.INormalizationInfo : null;
                // Display values are (actual − YOffset) × ScaleFactor, as computed in HitTest, so
                // dividing and then adding the offset inverts that mapping. With YOffset 100 and
                // ScaleFactor 2, a displayed 100 becomes 100/2 + 100 = 150.
                if (info != null && NormalizationModes.None != info.NormalizationMode)
                {
                    // convert ys because we want the unnormalized version
                    sy = (sy / info.ScaleFactor) + info.YOffset;
                    ey = (ey / info.ScaleFactor) + info.YOffset;
                }

                // No event is fired when the pane's data is not a DataItemPlotDataBase or the
                // series has no data item.
                if (item != null)
                {
                    UIUpdateDisplayPlotControlBase control = (UIUpdateDisplayPlotControlBase)pane.PlotControl;
                    control.FireManualIntegrationEvent(new UIGraphicsManualIntegrationEventArgs(item.ItemID, sx, sy, ex, ey));
                }
            }
        }

        Point[] IManualIntegration.GetRubberBandPoints(Pane pane, Point startPoint, Point point, Keys modifierKeys)
        {
            bool gridding = ((Keys.Shift != (Keys.Shift & modifierKeys)) ? true : false);
            DataPoint gridDataPoint = new DataPoint();
            DataPoint verticalDataPoint = new DataPoint();
            bool isTwoPointsPeak = false;

            // Stays null when m_type is None or validation fails; null is then returned and
            // nothing is drawn.
            DataPoint[] dataPoints = null;

            switch (m_type)
            {
                case ManualIntegrationType.FreeStyle:
                    {
                        // Points are listed in drawing order: the optional curve point at the
                        // anchor, the anchor, the mouse's grid point, then the optional curve
                        // point at the mouse end.
                        if (ValidatePoints(pane, m_series, m_peakIndex, point, gridding,
                                                    out isTwoPointsPeak, out gridDataPoint, out verticalDataPoint))
                        {                        
                            // isTwoPointsPeak here is ValidatePoints' needsVerticalLine for the
                            // mouse end, and it adds verticalDataPoint as the last point.
                            if (isTwoPointsPeak)
                            {
                                if (m_needsVerticalPoint)
                                {
                                    dataPoints = new DataPoint[] { m_verticalDataPoint,
                                                                        m_anotherDataPoint, gridDataPoint, verticalDataPoint };
                                }
                                else
                                {
                                    dataPoints = new DataPoint[] { m_anotherDataPoint, gridDataPoint, verticalDataPoint };
                                }
                            }
                            else
                            {
                                if (m_needsVerticalPoint)
                                {
                                    dataPoints = new DataPoint[] { m_verticalDataPoint, m_anotherDataPoint, gridDataPoint };
                                }
                                else
                                {
                                    dataPoints = new DataPoint[] { m_anotherDataPoint, gridDataPoint };
                                }
                            }
                        }                        
                        break;
                    }
                // When a peak endpoint is dragged, the anchor is the peak's other endpoint, so no
                // joining line is drawn at the anchor.
                case ManualIntegrationType.NewPeakFromStartPoint:
                    {
                        if (ValidatePoints(pane, m_series, m_peakIndex, point, gridding,
                                                    out isTwoPointsPeak, out gridDataPoint, out verticalDataPoint))
                        {
                            if (isTwoPointsPeak)
                            {
                                dataPoints = new DataPoint[] { m_anotherDataPoint, gridDataPoint, verticalDataPoint };
                            }
                            else
                            {
                                dataPoints = new DataPoint[] { m_anotherDataPoint, gridDataPoint };
                            }
                        }
                        break;
                    }
              case ManualIntegrationType.NewPeakFromEndPoint:
                    {
                        if (ValidatePoints(pane, m_series, m_peakIndex, point, gridding,
                                                    out isTwoPointsPeak, out gridDataPoint, out verticalDataPoint))
                        {
                            if (isTwoPointsPeak)
                            {
                                dataPoints = new DataPoint[] { m_anotherDataPoint, gridDataPoint, verticalDataPoint };
                            }
                            else
                            {
                                dataPoints = new DataPoint[] { m_anotherDataPoint, gridDataPoint };
                            }
                        }
                        break;
                    }
            }

            if (dataPoints != null)
            {
                // Each data point goes to pane coordinates with DataToPoint and then to control
                // coordinates for the rubber band.
                System.Drawing.Point[] plotPoints = new System.Drawing.Point[dataPoints.Length];
                for (int i = 0; i < dataPoints.Length; i++)
                {
                    plotPoints[i] = pane.PanePointToControlPoint(
                                       pane.DataToPoint(dataPoints[i].x, dataPoints[i].y));
                }
                return plotPoints;
            }
            return null;
        }

        ManualIntegrationType IManualIntegration.HitTest(Pane pane, Point point)
        {
            // Control.ModifierKeys is the keyboard state at the moment of the call; with Shift or
            // Control held, no integration is offered.
            if ((Keys.Shift & Control.ModifierKeys) != 0 || 
                (Keys.Control & Control.ModifierKeys) != 0)
            {
                return ManualIntegrationType.None;
            }

            DAPlotDataItem item;
            IPeakList peakList;
            int peakIndex;
            double startX, startY, endX, endY;
            
            return HitTest(pane, point, out item, out peakList, out peakIndex, out startX, out startY, out endX, out endY);
        }


        void IManualIntegration.StartIntegration(Pane pane, Point startPoint, Keys modifierKeys)
        {
            // Reset first, so a press that hits nothing leaves both the series and the peak unset.
            m_peakIndex = -1;
            m_series = -1;

            DAPlotDataItem item;
            IPeakList peakList;
            int peakIndex;
            double startX, startY, endX, endY;
            m_type = HitTest(pane, startPoint, out item, out peakList, out peakIndex, out startX, out startY, out endX, out endY);

            // When no peak endpoint was hit, this holds 0 or the peak count rather than a hit
            // index.
            m_peakIndex = peakIndex;
            if (m_type != ManualIntegrationType.None)
            {
                // get series
                DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
                int seriesCount = (plotData != null) ? plotData.GetSeriesCount() : 0;
                // Finds the highlighted item by reference among the series. If it appears more
                // than once the last index wins; if it is absent, m_series stays -1.
                for (int i = 0; i < seriesCount; i++)
                {
                    if (object.ReferenceEquals(plotData.GetDataItem(i), item))
                    {
                        m_series = i;
                    }
                }
            }

            bool gridding = ((Keys.Shift != (Keys.Shift & modifierKeys)) ? true : false);
            switch (m_type)
            {
                case ManualIntegrationType.FreeStyle:
                    {
                        // ValidatePoints writes straight into the anchor fields. If it fails, the
                        // raw data point under the mouse becomes the anchor with no joining line,
                        // so a free-style start still works outside the snapping rules.
                        if (!ValidatePoints(pane, m_series, m_peakIndex, startPoint, gridding, 
                                out this.m_needsVerticalPoint, 
                                out this.m_anotherDataPoint, out this.m_verticalDataPoint))
                        {
                            m_needsVerticalPoint = false;
                            pane.PointToData(pane.ControlPointToPanePoint(startPoint), 
                                                out this.m_anotherDataPoint.x, 
                                                out this.m_anotherDataPoint.y);
                        }
                        
                        break;
                    }
                // A press on the peak start (NewPeakFromEndPoint) keeps the end fixed and lets the
                // start move; the next case is the reverse.
                case ManualIntegrationType.NewPeakFromEndPoint:
                    {
                        this.m_anotherDataPoint.x = endX;
                        this.m_anotherDataPoint.y = endY;
                        break;
                    }
                case ManualIntegrationType.NewPeakFromStartPoint:
                    {
                        this.m_anotherDataPoint.x = startX;
                        this.m_anotherDataPoint.y = startY;
                        break;
                    }

                default:
                    break;
            }
        }
        #endregion


        #region Search Nearest Helper
        /// <summary>
        /// Binary search over ascending x for the index whose x is closest to the target, within
        /// indices s..e inclusive; the midpoint's x arrives in y, the first out parameter. Example
        /// with x = 1,2,3,4,5 and target 3.4: (0,4) has midpoint x 3 &lt; 3.4, giving (2,4); its
        /// midpoint x 4 &gt; 3.4 gives (2,3); index 2 is closer. Ties pick e, and a single point (s
        /// equal to e) returns that point.
        /// </summary>
        private static int FindNearestIndex(IPlotData plotdata, int series, double x, int s, int e)
        {
            double x1;
            double y1;
            
            if (e - s <= 1)
            {
                double ex;
                double ey;
                
                plotdata.GetPoint(series, s, out x1, out y1);
                plotdata.GetPoint(series, e, out ex, out ey);
                if (Math.Abs(x1 - x) < Math.Abs(ex - x))
                {
                    return s;
                }
                return e;
            }

            int index = (s + e) / 2;
            double y;
            plotdata.GetPoint(series, index, out y, out x1);
            if (y == x)
            {
                return index;
            }
            else if (y > x)
            {
                return FindNearestIndex(plotdata, series, x, s, index);
            }
            else
            {
                return FindNearestIndex(plotdata, series, x, index, e);
            }
        }
        #endregion


        #region Validate Helper
        /// <summary>
        /// Maps a mouse position to baseline points on series seriesIndex, returning false for
        /// missing data, a bad series index, an empty series or a mouse outside the plot area. In
        /// gridding mode gridDataPoint sits at the nearest sample's x; otherwise it sits at the
        /// mouse's own x. needsVerticalLine tells the caller whether verticalDataPoint, a point on
        /// the curve, must be joined to it.
        /// </summary>
        private static bool ValidatePoints(Pane pane, int seriesIndex, int peakIndex,
                                            Point mousePoint, bool gridding,
                                            out bool needsVerticalLine, 
                                            out DataPoint gridDataPoint, out DataPoint verticalDataPoint)
        {
            needsVerticalLine = false;
            gridDataPoint = new DataPoint();
            verticalDataPoint = new DataPoint();

            IPlotData plotData = pane.PlotData;
            if (plotData == null)
                return false;

            if (seriesIndex < 0 || 
                seriesIndex >= plotData.GetSeriesCount())
                return false;
            int pointTotal = plotData.GetPointCount(seriesIndex);
            if (pointTotal == 0)
                return false;

            // get panePoint
            Point panePoint = pane.ControlPointToPanePoint(mousePoint);

            // is plotArea
            if (!pane.PlotArea.Bounds.Contains(panePoint))
                return false;

            // convert to data
            double x;
            double y;
            pane.PointToData(panePoint, out x, out y);

            // search nearest point index
            int nearestPointIndex = FindNearestIndex(plotData, seriesIndex, x, 0, pointTotal - 1);
            if (nearestPointIndex < 0)
                return false;


            // current data point
            double maxX, maxY;
            plotData.GetPoint(seriesIndex, nearestPointIndex, out maxX, out maxY);

            Point panePointFromNearestPoint = pane.DataToPoint(maxX, maxY);



            if (gridding)   // Within gridding mode, return gridded points as grid or vertical point, depending on proximity
            {
                // If mouse is close to the nearest point return that
                int manualIntegrationProximity = 3;
                // Within 3 pixels on both axes, the mouse snaps onto the sample itself and no
                // joining line is needed.
                if (Math.Abs(panePointFromNearestPoint.X - panePoint.X) <= manualIntegrationProximity && 
                    Math.Abs(panePointFromNearestPoint.Y - panePoint.Y) <= manualIntegrationProximity)
                {
                    gridDataPoint.x = maxX;
                    gridDataPoint.y = maxY;
                    needsVerticalLine = false;
                    return true;
                }
                else
                {
                    // verticalPoint
                    verticalDataPoint.x = maxX;
                    verticalDataPoint.y = maxY;

                    // gridPoint
                    gridDataPoint = verticalDataPoint;
                    gridDataPoint.y = y;

                    needsVerticalLine = true;
                    return true;
                }
            }
            else            // Outside of gridding, manual integration can only intersect exterior or at the extreme ends
            {
                double minX, minY;
                // The mouse x must lie between the series' first and last x; anything beyond
                // either end is rejected.
                plotData.GetPoint(seriesIndex, pointTotal - 1, out minX, out minY);
                if (minX < x)
                {
                    return false;
                }

                plotData.GetPoint(seriesIndex, 0, out minX, out minY);
                if (minX > x)
                {
                    return false;
                }

                // When the mouse x equals the nearest sample's x exactly, no interpolation is
                // needed: if y also matches, the point lies on the curve; otherwise the sample
                // itself is the curve point.
                if (maxX == x)
                {
                    if (maxY == y)
                    {
                        // equal for grid point
                        // 
                        gridDataPoint.x = x;
                        gridDataPoint.y = y;
                        needsVerticalLine = false;
                        return true;
                    }
                    else
                    {
                        // for side pointx
                        gridDataPoint.x = x;
                        gridDataPoint.y = y;
                        needsVerticalLine = true;

                        // for vertical point
                        verticalDataPoint.x = maxX;
                        verticalDataPoint.y = maxY;
                        return true;
                    }
                }

                //  vertical point
                // search vertical point
                double posY;
                // Otherwise the curve height at the mouse x is interpolated from the nearest
                // sample and its neighbour on the mouse's side; if no such neighbour exists,
                // validation fails.
                if (GetVerticalPoint(plotData, seriesIndex, nearestPointIndex, x, out posY))
                {
                    // grid point
                    gridDataPoint.x = x;
                    gridDataPoint.y = y;
                    
                    // vertical point
                    verticalDataPoint.x = x;
                    verticalDataPoint.y = posY;

                    // line required
                    needsVerticalLine = true;

                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Linear interpolation between the nearest sample and the next sample to the right or left
        /// of x. Example: nearest (2, 10), next (3, 20) and x = 2.25 give 10 + 0.25 × 10 / 1 =
        /// 12.5. Returns false with y = 0 when x equals the sample's x or the needed neighbour lies
        /// past either end.
        /// </summary>
        private static bool GetVerticalPoint(IPlotData plotData, int seriesIndex, int nearestPointIndex, double x, out double y)
        {
            y = 0;

            // nearest point
            double x1;
            double y1;
            
            int pointCount = plotData.GetPointCount(seriesIndex);
            plotData.GetPoint(seriesIndex, nearestPointIndex, out x1, out y1);
            if (x > x1)    // search to right side
            {
                if (nearestPointIndex < (pointCount - 1))
                {
                    // next point
                    double x2;
                    double y2;
                    plotData.GetPoint(seriesIndex, nearestPointIndex + 1, out x2, out y2);

                    // (x - x1) / (x2 - x1) = (y - y1) / (y2 - y1)
                    y = y1 + (((x - x1) * (y2 - y1)) / (x2 - x1));
                    return true;
                }
            }
            else if (x < x1)    // search to left side
            {
                if (nearestPointIndex > 0)
                {
                    // previous point
                    double x2;
                    double y2;
                    plotData.GetPoint(seriesIndex, nearestPointIndex - 1, out x2, out y2);

                    // (x - x1) / (x2 - x1) = (y - y1) / (y2 - y1)
                    y = y1 + (((x - x1) * (y2 - y1)) / (x2 - x1));
                    return true;
                }
            }

            // bad case
            return false;
        }
        #endregion

    
        #region Graphics Helper
        /// <summary>
        /// Performs hit test
        /// </summary>
        /// <returns>The kind of manual integration that starts at the point</returns>
        private ManualIntegrationType HitTest(Pane pane, Point point, out DAPlotDataItem item,
                                    out IPeakList peakList, out int peakIndex,
                                    out double startX, out double startY, out double endX, out double endY)
        {            
            // panePoint is used for the endpoint hit tests; only the highlighted data item is
            // examined.
            Point panePoint = pane.ControlPointToPanePoint(point);

            DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
            item = (plotData != null) ? plotData.GetHighlightItem() : null;
            peakList = ((item != null) ? item.IPeakList : null);
            IResultAttributeDefinitions attDefs = ((item != null) ? item.IPeakAttributes : null);
            INormalizationInfo info = (item != null) ? item.INormalizationInfo : null;
            peakIndex = 0;
            startX = startY = endX = endY = 0;

            // auto scale offset and factor
            double normalizationYOffset;
            double normalizationYScaleFactor;
            // Peak start and end Y are read unnormalized and mapped into display space with
            // (actual − YOffset) × ScaleFactor, or left unchanged when normalization is off.
            // Example: actual 150, offset 100 and factor 2 give 100.
            if (info != null && NormalizationModes.None != info.NormalizationMode)
            {
                normalizationYOffset = info.YOffset;
                normalizationYScaleFactor = info.ScaleFactor;
            }
            else
            {
                normalizationYOffset = 0;
                normalizationYScaleFactor = 1;
            }


            // Endpoint hits need a peak list whose attributes include start and end time and Y;
            // otherwise only FreeStyle or None can result.
            if ((peakList != null) &&
                (attDefs.IsSupported(ResultAttribute.StartTime) &&
                attDefs.IsSupported(ResultAttribute.StartY) &&
                attDefs.IsSupported(ResultAttribute.EndTime) &&
                attDefs.IsSupported(ResultAttribute.EndY)))
            {
                // search peak
                int total = peakList.Count;
                for (peakIndex = 0; peakIndex < total; peakIndex++)
                {
                    IPeak peak = peakList[peakIndex];
                    // Only highlighted peaks can be grabbed.
                    if (peak.Highlighted)
                    {
                        IResultAttributes attributes = peak as IResultAttributes;
                        startX = (double)attributes.Value(ResultAttribute.StartTime);
                        endX = (double)attributes.Value(ResultAttribute.EndTime);

                        double actualStartY = 0;
                        double actualEndY = 0;                        
                        actualStartY = (double)attributes.Value(ResultAttribute.StartY);
                        actualEndY = (double)attributes.Value(ResultAttribute.EndY);

                        startY = (actualStartY - normalizationYOffset) * normalizationYScaleFactor;
                        endY = (actualEndY - normalizationYOffset) * normalizationYScaleFactor;



                        // hit test
                        Point panePointToProcess = pane.DataToPoint(startX, startY);
                        // The start point is tested before the end point, so when both are within
                        // TrapSize the start wins. Grabbing the start returns NewPeakFromEndPoint,
                        // which StartIntegration anchors at the end.
                        if (Math.Abs(panePoint.X - panePointToProcess.X) <= TrapSize &&
                            Math.Abs(panePoint.Y - panePointToProcess.Y) <= TrapSize)
                        {
                            return ManualIntegrationType.NewPeakFromEndPoint;
                        }

                        panePointToProcess = pane.DataToPoint(endX, endY);
                        if (Math.Abs(panePoint.X - panePointToProcess.X) <= TrapSize &&
                            Math.Abs(panePoint.Y - panePointToProcess.Y) <= TrapSize)
                        {
                            return ManualIntegrationType.NewPeakFromStartPoint;
                        }
                    }
                }
            }
            // Any press inside the pane bounds that misses every peak endpoint becomes a
            // free-style line.
            if (pane.Bounds.Contains(point))
                return ManualIntegrationType.FreeStyle;

            return ManualIntegrationType.None;            
        }
        #endregion
    }
}
