/*
 * Wraps one data item shown in a plot control. It takes the item's X and Y units and value types
 * from its data object, and holds the item's zoom ranges, zoom flags, selection state and a copy
 * of its preferences. Preferences come from the control's override key when the item has a
 * matching entry, otherwise from the item's defaults. The zoom setters turn Y values from the
 * normalized plot view back into raw data values, and drawing applies the reverse mapping. For MS
 * chromatograms, DrawTimeSegments draws the time-segment boundaries inside the plot area, then
 * redraws the points in each bold X region with a thicker pen, using FindNearestIndex to find
 * where each region starts and ends.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.EventHelpers;
using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.Plot;
using System.Drawing;
using Agilent.MassSpectrometry.DataAnalysis.Operations;
using System.Windows.Forms;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
   internal class DAPlotDataItem
   {
      #region Private Variables

      UIUpdateDisplayPlotControlBase m_control;
      int m_itemID;
      IDataItem m_dataitem;
      DataUnit m_unitX = DataUnit.None;
      DataValueType m_valueTypeX = DataValueType.Float64;
      DataUnit m_unitY = DataUnit.None;
      DataValueType m_valueTypeY = DataValueType.Float64;
      /// <summary>
      /// The minimums start at Double.MaxValue and the maximums at Double.MinValue, so min is above
      /// max until a zoom range is stored.
      /// </summary>
      double m_minX = Double.MaxValue;
      double m_maxX = Double.MinValue;
      double m_minY = Double.MaxValue;
      double m_maxY = Double.MinValue;
      bool m_xzoomed = false;
      bool m_yzoomed = false;
      bool m_updated = false;
      bool m_dataObjectChanged = false;
      IPlotPreferences m_DAPlotDataItemPreferences = null;
      List<ISelectionDecorator> m_listSelectionDecorators = new List<ISelectionDecorator>();
      Rectangle m_selectionRectangle;
      Point[] m_crossPoints;

      #endregion

      #region Constructors

      public Rectangle SelectionRectangle
      {
         get { return m_selectionRectangle; }
         set { m_selectionRectangle = value; }
      }

      public Point[] CrossPoints
      {
         get { return m_crossPoints; }
         set { m_crossPoints = value; }
      }
      
      public DAPlotDataItem(UIUpdateDisplayPlotControlBase control, IDataItem dataitem)
      {
         // The ID is read only here, so replacing the data item through the IDataItem setter keeps
         // the first item's ID.
         m_itemID = dataitem.ItemID;
         m_control = control;
         SetDataItem(dataitem);
      }

      void SetDataItem(IDataItem dataitem)
      {
         m_dataitem = dataitem;

         // DataObj must implement IFXData: the "as" cast gives null otherwise, and the next line
         // then throws a NullReferenceException.
         IFXData ifx = dataitem.DataObj as IFXData;
         m_unitX = ifx.DataUnits.XUnit;
         m_valueTypeX = ifx.DataUnits.XValueType;
         m_unitY = ifx.DataUnits.YUnit;
         m_valueTypeY = ifx.DataUnits.YValueType;
      }

      #endregion

      #region Public Properties

      public int ItemID
      {
         get { return m_itemID; }
      }

      public IDataItem IDataItem
      {
         get { return m_dataitem; }
         // Replacing the item also re-reads both axes' units and value types from the new data
         // object, but leaves the zoom range untouched.
         set { SetDataItem(value); }
      }

      public IFXData IFXData
      {
         get { return m_dataitem.DataObj as IFXData; }
      }

      public IFXLimits IFXLimits
      {
         get { return this.IFXData.Limits; }
      }

      public IFXStore IFXStore
      {
         get { return this.IFXData.XYStore; }
      }

      public List<ISelectionDecorator> ListSelectionDecorators
      {
         get { return m_listSelectionDecorators; }
         set { m_listSelectionDecorators = value; }
      }
      // retrieve the DataItem preferences
      public IPlotPreferences DAPlotDataItemPreferences
      {
         // The first read clones the preferences that IPlotPreferences resolves at that moment,
         // and every later read returns that same object. Later changes to the control's override
         // key or to the item's preferences therefore do not reach this copy.
         get
         {
            if (null == m_DAPlotDataItemPreferences)
            {
               m_DAPlotDataItemPreferences = (IPlotPreferences)this.IPlotPreferences.Clone();
            }
            return m_DAPlotDataItemPreferences;
         }
      }
      // retrieve the dataitem preferences
      public IPlotPreferences IPlotPreferences
      {
         get
         {
            // Falls back to the item's DisplayPreferences when the control's key is null or empty,
            // when the item has no override dictionary, when the key is absent, or when the stored
            // value is not an IPlotPreferences (the "as" cast then gives null).
            IPlotPreferences result = null;
            string displayPrefKey = m_control.OverridePlotPreferencesKey;
            if (!String.IsNullOrEmpty(displayPrefKey) && m_dataitem.DisplayPreferencesOverrides != null && m_dataitem.DisplayPreferencesOverrides.ContainsKey(displayPrefKey))
               result = m_dataitem.DisplayPreferencesOverrides[displayPrefKey] as IPlotPreferences;
            if (null == result)
               result = m_dataitem.DisplayPreferences as IPlotPreferences;
            return result;
         }
      }

      public IPeakList IPeakList
      {
         get { return this.IFXData.PeakList; }
      }
    
      public IResultAttributeDefinitions IPeakAttributes
      {
         get
         {
            IPeakList peakList = this.IPeakList;
            if (null == peakList)
               return null;
            return peakList.PeakAttributeDefinitions;
         }
      }

      public INormalizationInfo INormalizationInfo
      {
         // The direct cast throws InvalidCastException when the data object is not IXYData.
         // SetYZoomRange catches that, but SetZoomRange does not.
         get { return ((IXYData)this.IFXData).NormalizationInfo; }
      }

      public ILineDefinition ILineDefinition
      {
         get { return this.IPlotPreferences.LineDefinition; }
      }

      public bool XZoomed
      {
         get { return m_xzoomed; }
         set { m_xzoomed = value; }
      }

      public bool YZoomed
      {
         get { return m_yzoomed; }
         set { m_yzoomed = value; }
      }

      public bool Updated
      {
         get { return m_updated; }
         set { m_updated = value; }
      }
      
      /// <summary>
      /// Sets the flag indicating that the Data Object has been replaced.
      /// Setting it to true resets all zoom coordinates to zero.
      /// </summary>
      public bool DataObjectChanged
      {
         get { return m_dataObjectChanged; }
         set
         {
            // The assignment stores the value before testing it, so setting false only clears the
            // flag and leaves the zoom state as it is. Setting true sets the bounds to 0, not back
            // to the starting MaxValue/MinValue values.
            if (m_dataObjectChanged = value)
            {
               m_xzoomed = false;
               m_yzoomed = false;
               m_minX = 0;
               m_maxX = 0;
               m_minY = 0;
               m_maxY = 0;
            }
         }
      }

      /// <summary>
      /// X values are stored as given, with no normalization. Units are refreshed only when
      /// setUnits is true, and become None/Float64 when there is no IFXData.
      /// </summary>
      public void SetXZoomRange(double minX, double maxX, bool setUnits)
      {
         if (setUnits)
         {
            IFXData ifx = this.IFXData;
            m_unitX = ifx == null ? DataUnit.None : ifx.DataUnits.XUnit;
            m_valueTypeX = ifx == null ? DataValueType.Float64 : ifx.DataUnits.XValueType;
         }
         m_minX = minX;
         m_maxX = maxX;
      }

      public void SetYZoomRange(double minY, double maxY, bool setUnits)
      {
         if (setUnits)
         {
            IFXData ifx = this.IFXData;
            m_unitY = ifx == null ? DataUnit.None : ifx.DataUnits.YUnit;
            m_valueTypeY = ifx == null ? DataValueType.Float64 : ifx.DataUnits.YValueType;
         }
         // Any exception while reading normalization info counts as having no normalization, so Y
         // is then stored unchanged.
         INormalizationInfo normInfo = null;
         try
         {
            normInfo = this.INormalizationInfo;
         }
         catch (Exception)
         {
            normInfo = null;
         }
         // Turns a normalized view value v into a raw value v / ScaleFactor + YOffset. For
         // example, with ScaleFactor 2 and YOffset 10, a view value of 100 is stored as 60. A zero
         // scale factor stores v unchanged, which avoids dividing by zero.
         m_minY = normInfo == null || 0 == normInfo.ScaleFactor ? minY : minY / normInfo.ScaleFactor + normInfo.YOffset;
         m_maxY = normInfo == null || 0 == normInfo.ScaleFactor ? maxY : maxY / normInfo.ScaleFactor + normInfo.YOffset;
      }

      // Takes in non-normalized plot view numbers, converts them, and stores them.
      public void SetZoomRange(double minX, double maxX, double minY, double maxY, bool setUnits)
      {
         IFXData ifx = this.IFXData;
         if (setUnits)
         {
            m_unitX = ifx == null ? DataUnit.None : ifx.DataUnits.XUnit;
            m_valueTypeX = ifx == null ? DataValueType.Float64 : ifx.DataUnits.XValueType;
            m_unitY = ifx == null ? DataUnit.None : ifx.DataUnits.YUnit;
            m_valueTypeY = ifx == null ? DataValueType.Float64 : ifx.DataUnits.YValueType;
         }
         // Unlike SetYZoomRange, this read has no try/catch, so a failed read here reaches the
         // caller.
         INormalizationInfo normInfo = this.INormalizationInfo;
         m_minX = minX;
         m_maxX = maxX;
         // Uses the same conversion as SetYZoomRange: ScaleFactor 2 and YOffset 10 turn a view
         // value of 100 into 60. The drawing code maps 60 back with (60 - 10) * 2 = 100.
         m_minY = normInfo == null || 0 == normInfo.ScaleFactor ? minY : minY / normInfo.ScaleFactor + normInfo.YOffset;
         m_maxY = normInfo == null || 0 == normInfo.ScaleFactor ? maxY : maxY / normInfo.ScaleFactor + normInfo.YOffset;
      }
      public DataUnit UnitX
      {
         get { return m_unitX; }
      }
      public DataValueType ValueTypeX
      {
         get { return m_valueTypeX; }
      }

      public double ZoomRangeMinX
      {
         get { return m_minX; }
      }

      public double ZoomRangeMaxX
      {
         get { return m_maxX; }
      }

      public DataUnit UnitY
      {
         get { return m_unitY; }
      }

      public DataValueType ValueTypeY
      {
         get { return m_valueTypeY; }
      }

      public double ZoomRangeMinY
      {
         get { return m_minY; }
      }

      public double ZoomRangeMaxY
      {
         get { return m_maxY; }
      }

      #endregion

      #region Public Methods
      internal void DrawTimeSegments(Graphics graphics, UIUpdateDisplayPlotControlBase control, Pane pane, Rectangle paneRect)
      {
         // Draws nothing unless the data is an MS chromatogram with time segments and the
         // preferences ask for annotations.
         if (!(this.IFXData is IMSChromatogram))
            return;
         
         IMSChromatogram mschrom = (IMSChromatogram)this.IFXData;
         if (null == mschrom.TimeSegments)
            return;
         IPlotPreferences prefs = this.IPlotPreferences;
         if (TimeSegmentAnnotations.None == prefs.TimeSegmentAnnotations)
            return;

         
         // The caller's clip is saved here and restored in the finally block, even when an
         // OverflowException return ends drawing early.
         System.Drawing.Region oldClip = graphics.Clip;
         Rectangle plotRect = pane.PlotArea.Bounds;
         // The plot area's bounds are relative to the pane, so shifting them by the pane's origin
         // puts them in the same coordinates as paneRect.
         plotRect.X += paneRect.Left;
         plotRect.Y += paneRect.Top;
         Region newClip = new Region(plotRect);

         Pen timeSegmentPen = new Pen(prefs.TimeSegmentAnnotationColor);
         Brush timeSegmentBrush = null;
         StringFormat lowFormat = null;
         StringFormat highFormat = null;
         // Brush and string formats exist only in Boundary mode, and a non-null brush later turns
         // on the numbered labels.
         if (TimeSegmentAnnotations.Boundary == prefs.TimeSegmentAnnotations)
         {
            timeSegmentBrush = new SolidBrush(prefs.TimeSegmentAnnotationColor);
            lowFormat = new StringFormat();
            lowFormat.Alignment = StringAlignment.Near;
            lowFormat.LineAlignment = StringAlignment.Near;
            highFormat = new StringFormat();
            highFormat.Alignment = StringAlignment.Far;
            highFormat.LineAlignment = StringAlignment.Near;
         }

         graphics.Clip = newClip;
         try
         {
            int bottom = paneRect.Bottom;
            // Lines run from the pane's bottom to the top of the plot area. The clip set above
            // cuts off the part below the plot area.
            int top = paneRect.Top + pane.PlotArea.Bounds.Top;
            IRange lastTimeSegment = null;
            double x;
            int integer;
            int index = 0;
            foreach (IRange timeSegment in mschrom.TimeSegments)
            {
               x = pane.AxisX.DataToCoordinate(timeSegment.Start);
               // The axis coordinate is relative to the pane, so adding paneRect.Left matches it
               // to plotRect. A line is drawn only when this x lies inside the plot rectangle.
               integer = paneRect.Left + (int)Math.Round(x);
               try
               {
                  if (plotRect.Left <= integer && integer <= plotRect.Right)
                     graphics.DrawLine(timeSegmentPen, integer, bottom, integer, top);
               }
               catch (System.OverflowException)
               {
                  // An overflow while drawing ends the whole method, so no later segments or bold
                  // regions are drawn.
                  return;
               }
               if (null != timeSegmentBrush)
               {
                  try
                  {
                     // Labels are 1-based segment numbers. The start label is left-aligned at the
                     // segment start, and it is drawn when any part of its measured width reaches
                     // into the plot rectangle.
                     SizeF textSize = graphics.MeasureString((index + 1).ToString(CultureInfo.CurrentUICulture), pane.PlotControl.Font, new PointF(integer, top), lowFormat);
                     if (plotRect.Left <= integer + textSize.Width && integer <= plotRect.Right)
                        graphics.DrawString((index + 1).ToString(CultureInfo.CurrentUICulture), pane.PlotControl.Font, timeSegmentBrush, integer, top, lowFormat);
                  }
                  catch (System.OverflowException)
                  {
                     return;
                  }
                  // The same number is drawn right-aligned at the segment end, so each segment is
                  // labelled just inside both of its boundaries.
                  x = pane.AxisX.DataToCoordinate(timeSegment.End);
                  integer = paneRect.Left + (int)Math.Round(x);
                  try
                  {
                     SizeF textSize = graphics.MeasureString((index + 1).ToString(CultureInfo.CurrentUICulture), pane.PlotControl.Font, new PointF(integer, top), highFormat);
                     if (plotRect.Left <= integer && integer - textSize.Width <= plotRect.Right)
                        graphics.DrawString((index + 1).ToString(CultureInfo.CurrentUICulture), pane.PlotControl.Font, timeSegmentBrush, integer, top, highFormat);
                  }
                  catch (System.OverflowException)
                  {
                     return;
                  }
               }
               lastTimeSegment = timeSegment;
               index++;
            }
            // The loop draws a line only at each segment's start, so the final segment's end needs
            // its own line here.
            if (null != lastTimeSegment)
            {
               x = pane.AxisX.DataToCoordinate(lastTimeSegment.End);
               integer = paneRect.Left + (int)Math.Round(x);
               try
               {
                  if (plotRect.Left <= integer && integer <= plotRect.Right)
                     graphics.DrawLine(timeSegmentPen, integer, bottom, integer, top);
               }
               catch (System.OverflowException)
               {
                  return;
               }
            }
            // now draw BoldXRegions
            RangeCollection regions = prefs.BoldXRegions;
            IFXStore store = this.IFXStore;            
            INormalizationInfo normInfo = this.INormalizationInfo;
            // A null store gives a count of 0, and no bold regions are drawn without points.
            int count = null == store ? 0 : store.Limits.Count;
            Pen regionPen;
            if (null != store && 0 < count && null != regions && 0 < regions.Count)
            {
               // When the lowest bit of LinePreference is clear, the line colour is turned to
               // grayscale. The pen is one unit wider than the item's line, so the region stands
               // out over the trace.
               regionPen = new Pen(0 == (1 & (int)control.LinePreference) ? DataItemPlotDataBase.Grayscale(prefs.LineDefinition.Color) : prefs.LineDefinition.Color, (float)(prefs.LineDefinition.Weight + 1));
               try
               {
                  foreach (IRange region in regions)
                  {
                     // FindNearestIndex returns the nearest point, which can lie outside the
                     // region, so the next two steps move each end one point inward. With X values
                     // 1,2,3,4,5 and region 2.4–4.6, the nearest points are indexes 1 and 4. Those
                     // become 2 and 3, so the points at x=3 and x=4 are drawn.
                     int start = FindNearestIndex(store, region.Start, 0, count - 1);
                     int end = FindNearestIndex(store, region.End, 0, count - 1);
                     if (0 <= start && store.GetX(start) < region.Start && start < count - 1)
                        ++start;
                     if (0 <= end && store.GetX(end) > region.End && end > 0)
                        --end;

                     // At least two points are needed for DrawLines. A region that covers one
                     // point or none draws nothing.
                     if (0 <= start && 0 <= end && start < end)
                     {
                        Point[] ps = new Point[end - start + 1];
                        double dX;
                        double dY;
                        for (int ii = start; ii <= end; ii++)
                        {
                           store.GetPoint(ii, out dX, out dY);
                           if (null != normInfo && NormalizationModes.None != normInfo.NormalizationMode)
                           {
                              // This maps raw Y to view Y, the reverse of the conversion in
                              // SetYZoomRange. It applies only when the normalization mode is not
                              // None, whereas the setters check for a zero ScaleFactor instead.
                              dY = (dY - normInfo.YOffset) * normInfo.ScaleFactor;
                           }
                           Point pt = pane.DataToPoint(dX, dY);
                           pt.X += paneRect.Left;
                           pt.Y += paneRect.Top;
                           ps[ii - start] = pt;
                        }
                        try
                        {
                           graphics.DrawLines(regionPen, ps);
                        }
                        catch (System.OverflowException)
                        {
                           return;
                        }
                     }
                  }
               }
               finally
               {
                  regionPen.Dispose();
               }
            }
         }
         finally
         {
            graphics.Clip = oldClip;
            timeSegmentPen.Dispose();
            newClip.Dispose();
            if (null != timeSegmentBrush)
               timeSegmentBrush.Dispose();
            if (null != lowFormat)
               lowFormat.Dispose();
            if (null != highFormat)
               highFormat.Dispose();
         }
      }
      #endregion

      #region Private Methods
      /// <summary>
      /// Binary search for the index in [s, e] whose X is closest to x. It requires X values that
      /// rise with the index. An exact match at a midpoint returns at once. Otherwise the midpoint
      /// is kept in the chosen half, so the range shrinks until s and e are adjacent or equal.
      /// </summary>
      internal static int FindNearestIndex(IFXStore store, double x, int s, int e)
      {
         if (e - s <= 1)
         {
            double s1 = store.GetX(s);
            double e1 = store.GetX(e);
            // On a tie the lower index wins. When s equals e, both distances are equal and s is
            // returned. For example, searching 1,2,3 for 2.5 narrows to indexes 1 and 2, and the
            // equal distances of 0.5 return index 1.
            if (Math.Abs(s1 - x) <= Math.Abs(e1 - x))
               return s;
            else
               return e;
         }
         int m = (s + e) / 2;
         double x1 = store.GetX(m);
         if (x1 < x)
            return FindNearestIndex(store, x, m, e);
         else if (x1 > x)
            return FindNearestIndex(store, x, s, m);
         return m;
      }

      #endregion
   }
}
