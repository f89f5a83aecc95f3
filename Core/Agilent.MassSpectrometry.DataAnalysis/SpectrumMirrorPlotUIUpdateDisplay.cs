/*
 * Shows two spectra as a mirror plot in one pane, with series 0 as the upper spectrum and series 1
 * as the negative one. It builds a two-line pane title from both series and computes an auto-scale
 * Y range over every series with normalization applied. After the base drawing it overlays series
 * 1's annotations, selection decorators, cross hair and selection rectangle. In group-by mode it
 * widens the X zoom across exhibited items. It picks the series under the mouse by the sign of the
 * data Y value.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class SpectrumMirrorPlotUIUpdateDisplay : SpectrumUIUpdateDisplay
    {
        #region Public Properties
        /// <summary>
        /// Copied onto the top-left pane's Selected flag each time a pane is drawn.
        /// </summary>
        public bool Highlighted { get; set; }
        /// <summary>
        /// When non-empty, the last occurrence of this text and everything after it is cut from
        /// each series title.
        /// </summary>
        public string SuffixToRemoveFromTitle { get; set; }
        #endregion

        #region Setting the title for a pane

        /// <summary>
        /// Builds a title only when the pane holds at least two series; with fewer, the title is
        /// empty and its extent is set to zero so no space is reserved.
        /// </summary>
        internal override void SetPaneTitle(DAPlotDataItem dataItem, GUI.Plot.Pane pane)
        {
            StringBuilder title = new StringBuilder();
            bool addExtraSpace = false;
            DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
            if (plotData != null && plotData.GetSeriesCount() >= 2)
            {
                DAPlotDataItem item1 = plotData.GetDataItem(0);
                IFXData data1 = item1 != null ? item1.IFXData : null;

                DAPlotDataItem item2 = plotData.GetDataItem(1);
                IFXData data2 = item2 != null ? item2.IFXData : null;

                if (data1 != null)
                    title.Append(RemoveTitleSuffix(((IXYData)data1).Title, SuffixToRemoveFromTitle));
                if (data2 != null) {
                    // A line break is added only when the first title produced text, so a lone
                    // second title stays on a single line.
                    if(title.Length > 0) {
                        title.AppendLine();
                        addExtraSpace = true;
                    }
                    title.Append(RemoveTitleSuffix(((IXYData)data2).Title, SuffixToRemoveFromTitle));
                }
            }
            pane.Title.Text = title.ToString();
            if (!string.IsNullOrEmpty(pane.Title.Text))
            {
                // The extent is font height plus 2 per line, plus 8; e.g. a 13-pixel font with two
                // titles gives (13 + 2) * 2 + 8 = 38.
                pane.Title.Extent = (pane.Title.Font.Height + 2) * (addExtraSpace ? 2 : 1) + 8;
                pane.Title.Color = ForeColor;
            }
            else
            {
                pane.Title.Extent = 0;
            }
        }

        /// <summary>
        /// Cuts at the last match, e.g. title "Scan A (neg)" with suffix " (neg)" gives "Scan A". A
        /// match at index 0 is not removed, so a title that is only the suffix is kept whole.
        /// </summary>
        internal static string RemoveTitleSuffix(string title, string suffix)
        {
            if (!string.IsNullOrEmpty(suffix))
            {
                int index = title.LastIndexOf(suffix);
                if (index > 0)
                    return title.Substring(0, index);
                return title;
            }
            return title;
        }

        #endregion

        #region Making up for a bad data store getting created for negative spectrum

        /// <summary>
        /// Returns the inverted range (MaxValue, MinValue), whose start is above its end, when
        /// there is no pane, no item-based plot data or no series, and also when no series
        /// contributes a value.
        /// </summary>
        public override GUI.Plot.PlotRange GetAutoScaleZoomRangeY(GUI.Plot.Pane pane, double minX, double maxX)
        {
            if (pane == null)
                return new GUI.Plot.PlotRange(double.MaxValue, double.MinValue);

            DataItemPlotDataBase plotData = pane.PlotData as DataItemPlotDataBase;
            if (plotData == null)
                return new GUI.Plot.PlotRange(double.MaxValue, double.MinValue);
            if (plotData.GetSeriesCount() == 0)
                return new GUI.Plot.PlotRange(double.MaxValue, double.MinValue);

            double min = double.MaxValue;
            double max = double.MinValue;

            for (int i = 0; i < plotData.GetSeriesCount(); i++)
            {
                DAPlotDataItem item = plotData.GetDataItem(i);
                if (item != null)
                {
                    IFXStore store = item.IFXStore;
                    int count = store != null ? ((IXYLimits)store.Limits).Count : 0;
                    if (count != 0)
                    {
                        // Nearest sample indices for the visible X limits; a negative result
                        // leaves this series out.
                        int startIndex = DAPlotDataItem.FindNearestIndex(store, minX, 0, count - 1);
                        int endIndex = DAPlotDataItem.FindNearestIndex(store, maxX, 0, count - 1);
                        if (0 <= startIndex && 0 <= endIndex)
                        {
                            // The corrected Y values at both window edges seed the low and high
                            // bounds before the samples inside the window are scanned.
                            double lowY = UIUpdateDisplayPlotControlBase.GetCorrectedY(store, startIndex, minX);
                            double highY = UIUpdateDisplayPlotControlBase.GetCorrectedY(store, endIndex, maxX);
                            double tmpLow = Math.Min(lowY, highY);
                            double tmpHigh = Math.Max(lowY, highY);
                            // A nearest index may lie just outside the window, so stepping one
                            // sample inward scans only samples with minX <= X <= maxX; e.g. minX
                            // 100 with nearest sample at 99.8 starts at the next index.
                            int tmpStartIndex = store.GetX(startIndex) < minX ? startIndex + 1 : startIndex;
                            int tmpEndIndex = store.GetX(endIndex) > maxX ? endIndex - 1 : endIndex;
                            for (int j = tmpStartIndex; j <= tmpEndIndex; j++)
                            {
                                double dataY = store.GetY(j);
                                if (dataY < tmpLow)
                                    tmpLow = dataY;

                                if (dataY > tmpHigh)
                                    tmpHigh = dataY;
                            }

                            INormalizationInfo normalizationInfo = item.INormalizationInfo;
                            // Bounds are mapped as (y - YOffset) * ScaleFactor; e.g. offset 10 and
                            // factor 0.5 turn a raw 210 into 100.
                            if (normalizationInfo != null && normalizationInfo.NormalizationMode != NormalizationModes.None)
                            {
                                tmpLow = (tmpLow - normalizationInfo.YOffset) * normalizationInfo.ScaleFactor;
                                tmpHigh = (tmpHigh - normalizationInfo.YOffset) * normalizationInfo.ScaleFactor;
                            }

                            // The result is the union of all series' ranges.
                            if (tmpLow < min)
                                min = tmpLow;
                            if (tmpHigh > max)
                                max = tmpHigh;
                        }
                    }
                }
            }

            return new GUI.Plot.PlotRange(min, max);
        }

        #endregion

        #region Drawing annotations mirrored

        /// <summary>
        /// After the base drawing, this syncs the pane's selection with Highlighted and draws the
        /// overlay; any exception from the overlay is discarded, so the rest of the plot still
        /// renders.
        /// </summary>
        protected override void OnDrawPane(GUI.Plot.Events.DrawPaneEventArgs e)
        {
            base.OnDrawPane(e);
            if (Panes[0, 0].Selected != Highlighted)
                Panes[0, 0].Selected = Highlighted;

            try
            {
                DrawNegativeAnnotations(e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Draws only for series 1, and only when the pane has more than one series.
        /// </summary>
        private void DrawNegativeAnnotations(GUI.Plot.Events.DrawPaneEventArgs e)
        {
            GUI.Plot.Pane pane = e.Pane;
            DAPlotDataItem tmp = null;
            DataItemPlotDataBase plotData;
            if (pane != null)
            {
                plotData = pane.PlotData as DataItemPlotDataBase;
                if (plotData != null && plotData.GetSeriesCount() > 1)
                {
                    tmp = plotData.GetDataItem(1);
                }
                else
                {
                    return;
                }
            }

            // Each annotation gets series 1's normalization, so it is drawn with the same scaling
            // as that series' data.
            IAnnotationList list = tmp.DAPlotDataItemPreferences.AnnotationList;
            INormalizationInfo normalizationInfo = tmp.INormalizationInfo;

            // Drawing is clipped to the plot area, shifted by the pane rectangle's offset; the
            // previous clip is restored and the new region disposed in finally.
            Region prevClip = e.Graphics.Clip;
            Rectangle clipArea = pane.PlotArea.Bounds;
            clipArea.X += e.PaneRectangle.Left;
            clipArea.Y += e.PaneRectangle.Top;
            Region clipRegion = new Region(clipArea);
            e.Graphics.Clip = clipRegion;
            try
            {
                foreach (IAnnotation annot in list.Annotations)
                {
                    annot.NormalizationInformation = normalizationInfo;
                    annot.Draw(e.Graphics, pane, e.PaneRectangle);
                }

                if (tmp.ListSelectionDecorators != null)
                {
                    foreach (ISelectionDecorator dec in tmp.ListSelectionDecorators)
                    {
                        dec.Draw(e.Graphics, pane, list);
                    }
                }


                //draw cross hair
                if (tmp.CrossPoints != null && tmp.CrossPoints.Length > 0)
                {
                    // Expects at least four points, forming the segments p[0]-p[1] and p[2]-p[3].
                    Point[] p = tmp.CrossPoints;
                    using (Brush brush = new SolidBrush(Color.Gray))
                    {
                        using (Pen pen = new Pen(brush, 1F))
                        {
                            e.Graphics.DrawLine(pen, p[0], p[1]);
                            e.Graphics.DrawLine(pen, p[2], p[3]);
                        }
                    }
                }

                //draw selection rectangle
                if (tmp.SelectionRectangle.X != -1)
                {
                    // An X of -1 marks no active selection; otherwise the rectangle is outlined
                    // and filled with an alpha of 10 out of 255, so it is nearly transparent.
                    using (Brush brush = new SolidBrush(Color.CornflowerBlue))
                    {
                        using (Pen pen = new Pen(brush))
                        {
                            e.Graphics.DrawRectangle(pen, tmp.SelectionRectangle);
                        }
                        using (Brush bb = new SolidBrush(Color.FromArgb(10, Color.SlateBlue.R, Color.SlateBlue.G, Color.SlateBlue.B)))
                        {
                            e.Graphics.FillRectangle(bb, tmp.SelectionRectangle);
                        }
                    }
                }

            }
            finally
            {
                e.Graphics.Clip = prevClip;
                clipRegion.Dispose();
            }            

        }

        #endregion

        #region Changing the Zoom range

        /// <summary>
        /// Outside group-by pane mode the base behaviour applies. In group-by mode it sets the
        /// first linked X or Y axis from the item's zoom preferences, and it returns without change
        /// when the item, its preferences, its data or its normalization info is missing.
        /// </summary>
        public override void ChangeZoomRange(bool xrange, IDataItem dataitem)
        {
            if (PaneMode != PaneMode.GroupBy)
            {
                base.ChangeZoomRange(xrange, dataitem);
                return;
            }

            if (dataitem == null)
                return;

            // The result is used without a null check, so the item ID must be present in the map.
            DAPlotDataItem plotDataItem = m_dataItemPaneMap.FindItem(dataitem.ItemID);

            IPlotPreferences pref = plotDataItem.IPlotPreferences;
            if (pref == null)
                return;

            IFXData data = dataitem.DataObj as IFXData;
            if (data == null)
                return;

            INormalizationInfo normalizationInfo = data.NormalizationInfo;
            if (normalizationInfo == null)
                return;

            GUI.Plot.Axis axis = null;

            double start = double.MaxValue, end = double.MinValue;
            if (xrange)
            {
                axis = (0 < LinkedAxesX.Count) ? LinkedAxesX[0] : null;
                start = pref.XZoomRange.Start;
                end = pref.XZoomRange.End;
            }
            else
            {
                axis = (0 < LinkedAxesY.Count) ? LinkedAxesY[0] : null;
                // The Y zoom is converted to normalized units with the same (y - YOffset) *
                // ScaleFactor mapping used for auto-scale.
                start = (pref.YZoomRange.Start - normalizationInfo.YOffset) * normalizationInfo.ScaleFactor;
                end = (pref.YZoomRange.End - normalizationInfo.YOffset) * normalizationInfo.ScaleFactor;
            }

            if (axis != null)
            {
                if (xrange)
                {
                    // Widening across items happens only when the X unit matches the one from the
                    // previous call; after a unit change this item's range is applied alone and
                    // the new unit is remembered.
                    if (m_lastXUnit == ((IXYData)data).DataUnits.XUnit)
                    {
                        if (axis.MinValue != start || axis.MaxValue != end)
                        {
                            double newStart = start, newEnd = end;
                            // The range grows to cover every visible exhibited item; e.g. ranges
                            // 100-500 and 300-800 become 100-800.
                            for (int i = 0; i < m_dataItemPaneMap.VisibleItemCount; i++)
                            {
                                DAPlotDataItem anotherItem = m_dataItemPaneMap.GetVisibleItem(i);
                                if (anotherItem.IPlotPreferences.Exhibit)
                                {
                                    if (newStart > anotherItem.IPlotPreferences.XZoomRange.Start)
                                        newStart = anotherItem.IPlotPreferences.XZoomRange.Start;
                                    if (newEnd < anotherItem.IPlotPreferences.XZoomRange.End)
                                        newEnd = anotherItem.IPlotPreferences.XZoomRange.End;
                                }
                            }
                            start = newStart;
                            end = newEnd;
                        }
                    }
                    m_lastXUnit = ((IXYData)data).DataUnits.XUnit;
                }

                // Axes are set only for a forward range (start < end) that differs from the
                // current limits; an equal or reversed range leaves the axis unchanged.
                if (start < end && axis != null && (axis.MinValue != start || axis.MaxValue != end))
                {
                    axis.MinValue = start;
                    axis.MaxValue = end;
                    return;
                }

            }
            else
            {
                Trace.WriteLineIf(ts.TraceVerbose, "SpectrumMirrorPlotUIUpdateDisplay.ChangeZoomRange: Axis object is null...", CatVerbose);
            }
        }

        #endregion

        #region Handling mouse events

        /// <summary>
        /// Picks the series under the cursor by the sign of the data Y: at or above zero it returns
        /// series 0, below zero series 1, and null when the pane has no item-based plot data.
        /// </summary>
        internal override DAPlotDataItem OnMouseMoveGetDataSeriesItem(GUI.Plot.Pane pane, System.Windows.Forms.MouseEventArgs e)
        {
            double x, y;
            pane.PointToData(e.Location, out x, out y);
            int index = (y >= 0) ? 0 : 1;
            DataItemPlotDataBase plotData = pane != null ? pane.PlotData as DataItemPlotDataBase : null;
            DAPlotDataItem plotDataItem = plotData != null ? plotData.GetDataItem(index) : null;
            return plotDataItem;
        }

        #endregion
    }
}
