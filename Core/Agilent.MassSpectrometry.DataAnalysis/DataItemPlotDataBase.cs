/*
 * Adapts a map of plot data items to the plotting library's series, peak, marker and custom
 * peak-label interfaces. Each series index is resolved to a visible item through GetDataItem.
 * Points, peaks, fills and markers are then read from that item's store, peak list, line
 * definition, preferences and normalization info, and the same y normalization is applied in each
 * place. Zoom, updated and highlight queries combine the flags of all visible items, and the zoom
 * setters push one range to every item. DisplayLabel records the vertical-label preference and,
 * for labels containing '^', registers this object as the pane's custom label drawer. DrawLabel
 * then uses that recorded flag to render '^', '#' and ',' markup either horizontally or rotated
 * bottom-up, so DisplayLabel must run before DrawLabel for the flag to be current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Diagnostics;

using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.GUI.PlotSymbol;
using Agilent.MassSpectrometry.GUI.Tables;
namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Subclasses supply GetHighlightItem and may override GetDataItem, GetSeriesCount and the
    /// label, fill and marker callbacks, which are virtual.
    /// </summary>
    internal abstract class DataItemPlotDataBase : IPlotData, IPeakData, IMarkerData, ICustomDrawPeakLabels
    {
        private const string CatBase = "DataItemPlotDataBase";
        /// <summary>
        /// Category passed to Trace.WriteLineIf in SetXZoomed and SetYZoomed.
        /// </summary>
        private const string CatVerbose = "[VERBOSE] DataItemPlotDataBase";
        /// <summary>
        /// Cleared by Dispose; most members dereference it without a check, so they are only usable
        /// before Dispose.
        /// </summary>
        private DAPlotDataItems m_dataItems;
        private RangeSelectionCollection m_selections;
        /// <summary>
        /// One instance serves every peak: DisplayMarker re-initialises it and hands out the same
        /// object each time, so a returned marker holds data for the most recent call only.
        /// </summary>
        private PeakMarker m_peakMarker;
        /// <summary>
        /// Shared in the same way by IMarkerData.GetMarker, which overwrites its width and colours
        /// for each selection index.
        /// </summary>
        private XRangeMarker m_xrangeMarker;
        /// <summary>
        /// Written by DisplayLabel from the control's VerticalPeakLabels preference and read later
        /// by DrawLabel to pick rotated or horizontal rendering.
        /// </summary>
        private bool isVertical;

		/// <summary>
		/// The single item used for time segments, range-selection markers and highlight detection;
		/// callers here handle a null result.
		/// </summary>
		internal abstract DAPlotDataItem GetHighlightItem();

		internal DataItemPlotDataBase(DAPlotDataItems map)
        {
            m_dataItems = map;
            m_selections = new RangeSelectionCollection();
            m_peakMarker = new PeakMarker();
            m_xrangeMarker = new XRangeMarker();
        }

        ~DataItemPlotDataBase()
        {
        }

        /// <summary>
        /// Not an IDisposable implementation; it drops the item map and suppresses the empty
        /// finalizer so the object skips finalization.
        /// </summary>
        internal void Dispose()
        {
            m_dataItems = null;
            GC.SuppressFinalize(this);
        }

        internal DAPlotDataItems DataItemPaneMap
        {
            get
            {
                return m_dataItems;
            }
        }

        /// <summary>
        /// Unlike SetXZoomed, this calls every visible item without a null check and leaves the
        /// XZoomed flags untouched.
        /// </summary>
        internal void SetXZoomRange(double min, double max, bool setUnits)
        {
            int count = this.GetSeriesCount();
            
            for (int series = 0; series < count; ++series)
            {
                GetDataItem(series).SetXZoomRange(min, max, setUnits);
            }
        }

        /// <summary>
        /// The series index is a position among visible items only, so index 0 is the first visible
        /// item, not the first item in the map.
        /// </summary>
        internal virtual DAPlotDataItem GetDataItem(int series)
        {
            return m_dataItems.GetVisibleItem(series);
        }
        
        /// <summary>
        /// An index outside the peak list gives null instead of an exception; only
        /// ArgumentOutOfRangeException from the indexer is swallowed.
        /// </summary>
        internal IPeak GetPeak(int series, int index)
        {
            DAPlotDataItem dataItem = GetDataItem(series);
            IPeakList peakList = (dataItem != null) ? dataItem.IPeakList : null;

            IPeak peak = null;
            try
            {
                peak = peakList[index];
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            return peak;
        }

        /// <summary>
        /// Matches ItemID against visible items only; a hidden item with that id yields false.
        /// </summary>
        internal Boolean Contains(int itemId)
        {
            int count = this.GetSeriesCount();

            for (int i = 0; i < count; ++i)
            {
                DAPlotDataItem item = GetDataItem(i);
                if (item != null && item.ItemID == itemId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as one visible item that is exhibited reports an x zoom; items with Exhibit
        /// off are ignored even when zoomed.
        /// </summary>
        internal Boolean IsXZoomed()
        {
            int count = this.GetSeriesCount();

            for (int i = 0; i < count; ++i)
            {
                DAPlotDataItem item = GetDataItem(i);
                if (item != null && item.IPlotPreferences.Exhibit && item.XZoomed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same rule as IsXZoomed, applied to the y zoom flag.
        /// </summary>
        internal Boolean IsYZoomed()
        {
            int count = this.GetSeriesCount();

            for (int i = 0; i < count; ++i)
            {
                DAPlotDataItem item = GetDataItem(i);
                if (item != null && item.IPlotPreferences.Exhibit && item.YZoomed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports pending updates only for exhibited items; ClearUpdated below resets the flag on
        /// all visible items, exhibited or not.
        /// </summary>
        internal Boolean IsUpdated()
        {
            int count = this.GetSeriesCount();

            for (int i = 0; i < count; ++i)
            {
                DAPlotDataItem item = GetDataItem(i);
                if (item != null && item.IPlotPreferences.Exhibit && item.Updated)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears every visible item, including ones whose Exhibit preference is off, so a later
        /// IsUpdated starts from false everywhere.
        /// </summary>
        internal void ClearUpdated()
        {
            int count = this.GetSeriesCount();

            for (int i = 0; i < count; ++i)
            {
                DAPlotDataItem item = GetDataItem(i);
                if (item != null)
                {
                    item.Updated = false;
                }
            }
        }

        /// <summary>
        /// An item counts only when it is both exhibited and marked highlighted in its plot
        /// preferences.
        /// </summary>
        internal bool HasHighlightedItem()
        {
            int count = this.GetSeriesCount();

            for (int i = 0; i < count; ++i)
            {
                DAPlotDataItem item = GetDataItem(i);
                if (item != null && item.IPlotPreferences.Exhibit && item.IPlotPreferences.Highlighted)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Also records the zoom state on the control, which SetYZoomed does not do; each non-null
        /// visible item receives the flag and the same range.
        /// </summary>
        internal void SetXZoomed(bool zoomed, double min, double max, bool setUnits)
        {
            Trace.WriteLineIf(ts.TraceVerbose, "SetXZoomed - " + zoomed, CatVerbose);
            m_dataItems.Control.IsXZoomed = zoomed;
            int count = this.GetSeriesCount();
            for (int i = 0; i < count; ++i)
            {
                DAPlotDataItem item = GetDataItem(i);
                if (item != null)
                {
                    item.XZoomed = zoomed;
                    item.SetXZoomRange(min, max, setUnits);
                }
            }
        }

        /// <summary>
        /// Sets the y zoom flag and range on every non-null visible item; the control itself keeps
        /// no y zoom flag here.
        /// </summary>
        internal void SetYZoomed(bool zoomed, double min, double max, bool setUnits)
        {
            Trace.WriteLineIf(ts.TraceVerbose, "SetYZoomed - " + zoomed, CatVerbose);
            int count = this.GetSeriesCount();
            for (int i = 0; i < count; ++i)
            {
                DAPlotDataItem item = GetDataItem(i);
                if (item != null)
                {
                    item.YZoomed = zoomed;
                    item.SetYZoomRange(min, max, setUnits);
                }
            }
        }

        /// <summary>
        /// Only the highlight item draws its time segments; with no highlight item nothing is
        /// drawn.
        /// </summary>
        internal void DrawTimeSegments(System.Drawing.Graphics graphics, UIUpdateDisplayPlotControlBase control, Pane pane, System.Drawing.Rectangle paneRect)
        {
            DAPlotDataItem dataItem = GetHighlightItem();
            if (dataItem != null)
            {
                dataItem.DrawTimeSegments(graphics, control, pane, paneRect);
            }
        }

        /// <summary>
        /// The UseColour bit of the control's LinePreference decides between the item's own colour
        /// and the Grayscale result.
        /// </summary>
        internal System.Drawing.Color GetLineColor(DAPlotDataItem item)
        {
            if ((m_dataItems.Control.LinePreference & LinePreference.UseColour) != LinePreference.Empty)
            {
                return item.ILineDefinition.Color;
            }
            else
            {
                return Grayscale(item.ILineDefinition.Color);
            }
        }

        /// <summary>
        /// Returns Black whatever colour is passed in, including its alpha.
        /// </summary>
        internal static System.Drawing.Color Grayscale(System.Drawing.Color clr)
        {
            return System.Drawing.Color.Black;
        }

        /// <summary>
        /// With the LineWidth bit clear the weight is 0.0, which GetSeriesLineStyle rounds to a
        /// thickness of 0.
        /// </summary>
        internal double GetLineWeight(DAPlotDataItem item)
        {
            if ((m_dataItems.Control.LinePreference & LinePreference.LineWidth) != LinePreference.Empty)
            {
                return (double)item.ILineDefinition.Weight;
            }
            else
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Patterns only apply when the LinePattern bit is set; any unmapped pattern, and the bit
        /// being clear, both give Solid.
        /// </summary>
        internal DashStyle GetLineStyle(DAPlotDataItem item)
        {
            if ((m_dataItems.Control.LinePreference & LinePreference.LinePattern) != LinePreference.Empty)
            {
                switch (item.ILineDefinition.Pattern)
                {
                    case LinePattern.Dashed:
                        return DashStyle.Dash;
                    case LinePattern.DashDot:
                        return DashStyle.DashDot;
                    case LinePattern.DashDotDot:
                        return DashStyle.DashDotDot;
                    case LinePattern.Dotted:
                        return DashStyle.Dot;
                    case LinePattern.Solid:
                        return DashStyle.Solid;
                    default:
                        return DashStyle.Solid;
                }
            }
            else
            {
                return DashStyle.Solid;
            }
        }

        internal RangeSelectionCollection Selections
        {
            get
            {
                return m_selections;
            } 
        }

        #region IPlotData Members

		/// <summary>
		/// Virtual so subclasses can expose a different number of series than the map's visible
		/// count.
		/// </summary>
		public virtual int GetSeriesCount()
        {
            return m_dataItems.VisibleItemCount;
        }

        bool IPlotData.DisplaySeries(int series)
        {
            return GetDataItem(series).IPlotPreferences.Exhibit;
        }

        /// <summary>
        /// A missing preference or line definition yields mode 0, a transparent colour and zero
        /// thickness, which hides the series without failing.
        /// </summary>
        void IPlotData.GetSeriesLineStyle(int series, out PlotModes mode, out System.Drawing.Color color, out DashStyle dashStyle, out int thickness)
        {
            DAPlotDataItem item = GetDataItem(series);
            IPlotPreferences preferences = item.IPlotPreferences;
            ILineDefinition lineDef = item.ILineDefinition;

            if ((preferences == null) || (lineDef == null))
            {
                mode = 0;
                color = System.Drawing.Color.Transparent;
                dashStyle = DashStyle.Solid;
                thickness = 0;
                return;
            }
            
            // Points is drawn with the Dot plot mode; any unlisted drawing mode falls back to
            // Line.
            switch (preferences.DrawingMode)
            {
                case DrawingMode.Line: mode = PlotModes.Line; break;
                case DrawingMode.Column: mode = PlotModes.Column; break;
                case DrawingMode.Points: mode = PlotModes.Dot; break;
                default: mode = PlotModes.Line; break;
            }
            color = GetLineColor(item);
            dashStyle = GetLineStyle(item);
            // Math.Round rounds halves to even by default, so a weight of 1.5 gives 2 and a weight
            // of 2.5 also gives 2.
            thickness = (int)Math.Round(GetLineWeight(item));
        }

        /// <summary>
        /// The point count comes from the item's limits, not from the store, so GetPoint is asked
        /// only for indices under that count.
        /// </summary>
        int IPlotData.GetPointCount(int series)
        {
            IFXLimits limits = GetDataItem(series).IFXLimits;
            if (limits == null)
            {
                return 0;
            }
            else
            {
                return limits.Count;
            }
        }

        /// <summary>
        /// A null store yields (0, 0) before normalization, so with normalization on the y value
        /// becomes (0 - YOffset) * ScaleFactor.
        /// </summary>
        void IPlotData.GetPoint(int series, int point, out double x, out double y)
        {
            DAPlotDataItem dataItem = GetDataItem(series);
            IFXStore fxStore = dataItem.IFXStore;

            if (fxStore == null)
            {
                x = 0; 
                y = 0;
            }
            else
            {
                fxStore.GetPoint(point, out x, out y);
            }

            INormalizationInfo normInfo = dataItem.INormalizationInfo;
            // Example: raw y 150 with YOffset 50 and ScaleFactor 0.5 is plotted at (150 - 50) *
            // 0.5 = 50.
            if ((normInfo != null) && (normInfo.NormalizationMode != NormalizationModes.None))
            {
                y = (y - normInfo.YOffset) * normInfo.ScaleFactor;
            }
        }

        /// <summary>
        /// Counts the item's peak list; a null list gives 0 peaks.
        /// </summary>
        int IPeakData.GetPeakCount(int series)
        {
            IPeakList peakList = GetDataItem(series).IPeakList;
            if (peakList == null)
            {
                return 0;
            }
            else
            {
                return peakList.Count;
            }
        }

        /// <summary>
        /// A peak sits at its CenterX and MaxY, normalized with the same offset and scale as
        /// GetPoint so peaks stay on the trace.
        /// </summary>
        void IPeakData.GetPeak(int series, int index, out double x, out double y)
        {
            IPeak peak = GetPeak(series, index);
            if (peak == null)
            {
                x = 0; y = 0;
            }
            else
            {
                x = peak.CenterX;
                y = peak.MaxY;
            }

            INormalizationInfo normInfo = GetDataItem(series).INormalizationInfo;
            if ((normInfo != null) && (normInfo.NormalizationMode != NormalizationModes.None))
            {
                y = (y - normInfo.YOffset) * normInfo.ScaleFactor;
            }
        }

        /// <summary>
        /// Returns false for a missing item or peak; otherwise fills the label text and colour and
        /// returns true even when the text is empty.
        /// </summary>
        public virtual bool DisplayLabel(int series, int index, ref string text, ref System.Drawing.Color color)
        {
            DAPlotDataItem item = GetDataItem(series);
            if (item == null)
            {
                return false;
            }
            IPeak peak = GetPeak(series, index);
            if (peak == null)
            {
                return false;
            }

            text = peak.Label;

            // This colour is replaced below when the item holds a mass spectrum.
            color = GetLineColor(GetDataItem(series));

            // Stored so DrawLabel, which receives no series, knows whether to draw rotated.
            isVertical = m_dataItems.Control.VerticalPeakLabels;
            // A '^' marks superscript markup, which only DrawLabel understands; the pane is
            // pointed at this object for custom drawing, and nothing here resets CustomDraw
            // afterwards.
            if (!string.IsNullOrEmpty(text) && text.Contains("^"))
            {
                Pane pane = m_dataItems.FindPane(item.ItemID);
                pane.PeakLabels.CustomDraw = this;
            }

            // Change the color of the 'spectrum peak label' to the color of the peak symbol
            IMassSpectrum spectrum = item.IDataItem.InnerDataObject as IMassSpectrum;
            // For spectra the colour is the peak's own colour when the PeakColor attribute has a
            // value, else the raw line colour, so the UseColour greyscale preference is bypassed.
            if (spectrum != null)
            {
                IResultAttributes atts = peak as IResultAttributes;
                if (atts.HasValue(ResultAttribute.PeakColor))
                {
                    color = peak.Color;
                }
                else
                {
                    color = item.ILineDefinition.Color;
                }
            }

            // Add more spaces at the end of the peak label because we have peak symbols there too
            if (!string.IsNullOrEmpty(text) && !m_dataItems.Control.VerticalPeakLabels)
            {
                StringBuilder sb = new StringBuilder(peak.Label);

                IPlotPreferences plotPreferences = item != null ? item.IPlotPreferences : null;
                List<string> keys = m_dataItems.Control.VisibleSymbolKeys;

                bool hasVisible = false;
                
                // The padding is added when at least one visible symbol key returns a non-empty
                // symbol list from this item's preferences.
                if(keys != null && plotPreferences != null)
                {
                    for (int i = 0; i < keys.Count; i++)
                    {
                        List<IPlotSymbol> symbols = plotPreferences.GetPlotSymbolList(keys[i]);
                        if (symbols != null && 0 < symbols.Count)
                        {
                            hasVisible = true;
                            break;
                        }
                    }
                }

                if (hasVisible)
                {
                    // AppendLine adds Environment.NewLine, so the label gains a second line that
                    // holds a single space.
                    sb.AppendLine();
                    sb.Append(' ');
                }
                
                text = sb.ToString();
            }

            return true;
        }

        /// <summary>
        /// Two attribute layouts are handled. When all four baseline coordinates are supported, the
        /// peak is filled between its baseline points using the preference colours. When only the
        /// two baseline x attributes are supported, a fill is produced only in manual peak
        /// integration mode. Any other case returns false.
        /// </summary>
        public virtual bool Fill(int series, int index, ref int startIndex, ref int endIndex, ref double startBaselineX, ref double startBaselineY, ref double endBaselineX, ref double endBaselineY, ref System.Drawing.Color lineColor, ref System.Drawing.Color fillColor)
        {
            DAPlotDataItem item = GetDataItem(series);
            if (item != null)
            {
                IPeakList peakList = item.IPeakList;
            }

            // A missing peak or a missing attribute set returns false before any ref argument is
            // changed.
            IPeak peak = GetPeak(series, index);
            if (peak == null)
            {
                return false;
            }
                        
            IResultAttributeDefinitions peakAttributes = item.IPeakAttributes;
            if (peakAttributes == null)
            {
                return false;
            }


            if (peakAttributes.IsSupported(ResultAttribute.StartBaselineX) &&
                peakAttributes.IsSupported(ResultAttribute.StartBaselineY) && 
                peakAttributes.IsSupported(ResultAttribute.EndBaselineX) && 
                peakAttributes.IsSupported(ResultAttribute.EndBaselineY))
            {
                // only fill a peak if there is baseline defined

                IResultAttributes attr = peak as IResultAttributes;
                // These casts assume each supported baseline attribute holds a double value for
                // this peak.
                startBaselineX = (double)attr.Value(ResultAttribute.StartBaselineX);
                startBaselineY = (double)attr.Value(ResultAttribute.StartBaselineY);
                endBaselineX = (double)attr.Value(ResultAttribute.EndBaselineX);
                endBaselineY = (double)attr.Value(ResultAttribute.EndBaselineY);

                IFXStore fxStore = item.IFXStore;
                int count = fxStore.Limits.Count;

                // A stored StartIndex is used directly; otherwise the nearest store index to the
                // baseline x is searched over 0 to count - 1. With an empty store the caller's
                // startIndex is left as passed.
                if (peak.HasValue(ResultAttribute.StartIndex))
                {
                    startIndex = peak.StartIndex;
                }
                else
                {
                    if (count > 0)
                    {
                        startIndex = DAPlotDataItem.FindNearestIndex(fxStore, startBaselineX, 0, count - 1);
                    }
                }

                // The end index follows the same rule as the start index, using EndIndex or the
                // end baseline x.
                if (peak.HasValue(ResultAttribute.EndIndex))
                {
                    endIndex = peak.EndIndex;
                }
                else
                {
                    if (count > 0)
                    {
                        endIndex = DAPlotDataItem.FindNearestIndex(fxStore, endBaselineX, 0, count - 1);
                    }
                }

                IPlotPreferences preferences = item.IPlotPreferences;
                System.Drawing.Color c = GetLineColor(item);
                if (preferences.FillPeaks)
                {
                    // Alpha values: Transparent gives 0 (the fill is invisible even with FillPeaks
                    // on), Translucent 64 (about a quarter of 255) and Opaque 255. An unlisted
                    // style keeps 0.
                    int alpha = 0;
                    switch (preferences.PeakFillStyle)
                    {
                        case PeakFillStyle.Transparent:
                            alpha = 0;
                            break;
                        case PeakFillStyle.Opaque:
                            alpha = 255;
                            break;
                        case PeakFillStyle.Translucent:
                            alpha = 64;
                            break;
                    }

                    // check if the color pref is on for traffic lights
                    if (m_dataItems.Control.FillPeaksWithTrafficLightColors && peakAttributes.IsSupported(ResultAttribute.PeakStatus))
                    {
                        //enable the fill color based on peak status
                        PeakStatus pkStatus = (PeakStatus)(attr.Value(ResultAttribute.PeakStatus));

                        // A status other than Good, Marginal or Bad leaves fillColor as the caller
                        // passed it.
                        switch (pkStatus)
                        {
                            case PeakStatus.Good:
                                fillColor = System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.Green);
                                break;
                            case PeakStatus.Marginal:
                                fillColor = System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.Yellow);
                                break;
                            case PeakStatus.Bad:
                                fillColor = System.Drawing.Color.FromArgb(alpha, System.Drawing.Color.Red);
                                break;
                        }
                        // With colour turned off, the traffic-light fill is passed through
                        // Grayscale like the line colours.
                        if ((m_dataItems.Control.LinePreference & LinePreference.UseColour) == LinePreference.Empty)
                        {
                            fillColor = Grayscale(fillColor);
                        }
                    }
                    else 
                    {
                        // Without traffic lights, the fill is the item's line colour (possibly
                        // greyscaled) at the chosen alpha.
                        fillColor = System.Drawing.Color.FromArgb(alpha, c);
                    }
                }
                else
                {
                    fillColor = System.Drawing.Color.Transparent;
                }

                // DrawBaseline only controls whether the baseline line is visible; a transparent
                // line colour still lets the fill draw.
                if (preferences.DrawBaseline)
                {
                    lineColor = c;
                }
                else
                {
                    lineColor = System.Drawing.Color.Transparent;
                }

                // Baseline y values are normalized like points and peaks so the fill edge lines up
                // with the plotted trace.
                INormalizationInfo normInfo = item.INormalizationInfo;
                if ((normInfo != null) && (normInfo.NormalizationMode != NormalizationModes.None))
                {
                    startBaselineY = (startBaselineY - normInfo.YOffset) * normInfo.ScaleFactor;
                    endBaselineY = (endBaselineY - normInfo.YOffset) * normInfo.ScaleFactor;
                }

                return true;
            }
            else if (peakAttributes.IsSupported(ResultAttribute.StartBaselineX) && 
                     peakAttributes.IsSupported(ResultAttribute.EndBaselineX))
            {
                // Each baseline x is copied only when present; an absent one keeps the value the
                // caller passed in.
                IResultAttributes attr = peak as IResultAttributes;
                // start baseline x and end baseline x may not be present in all cases
                if (attr.HasValue(ResultAttribute.StartBaselineX))
                    startBaselineX = (double)attr.Value(ResultAttribute.StartBaselineX);

                if (attr.HasValue(ResultAttribute.EndBaselineX))
                    endBaselineX = (double)attr.Value(ResultAttribute.EndBaselineX);

                IFXStore fxStore = item.IFXStore;
                int count = fxStore.Limits.Count;

                // An empty store has no index to search, so no fill is possible.
                if (count == 0) { return false; }

                // The indices are written before the mode check, so outside manual integration the
                // method returns false with these ref values already changed.
                startIndex = DAPlotDataItem.FindNearestIndex(fxStore, startBaselineX, 0, count - 1);
                endIndex = DAPlotDataItem.FindNearestIndex(fxStore, endBaselineX, 0, count - 1);

                // Check for manual peak integration mode and get the start & end indices and baselines.
                UIUpdateDisplayPlotControlBase control = m_dataItems.Control;
                if (control.IsManualPeakIntegrationModeSelected)
                {
                    // In manual integration mode the baseline is drawn along y = 0 with a fixed
                    // alpha of 64 and the line colour as outline.
                    startBaselineY = 0.0;
                    endBaselineY = 0.0;
                    System.Drawing.Color c = GetLineColor(item);
                    fillColor = System.Drawing.Color.FromArgb(64, c);
                    lineColor = c;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Markers are chosen in this order. For mass spectra whose peak has a PeakColor value, a
        /// profile spectrum gets a new PeakColorMarker and a centroided one gets a vertical line.
        /// Next, in manual integration mode, a highlighted peak with both baseline x values gets a
        /// baseline marker. Every other case reuses the shared PeakMarker.
        /// </summary>
        public virtual bool DisplayMarker(int series, int index, ref Marker marker)
        {
            bool visible = true;
            DAPlotDataItem item = GetDataItem(series);
            if (item == null)
            {
                return false;
            }

            IPeak peak = GetPeak(series, index);
            if (peak == null)
            {
                return false;
            }

            IMassSpectrum spectrum = item.IDataItem.InnerDataObject as IMassSpectrum;
            if (spectrum != null)
            {
                if (peak.HasValue(ResultAttribute.PeakColor))
                {
                    if (visible)
                    {
                        if (peak == null)
                            return false;

                        if (spectrum.Description.MSDetails.MSStorageMode == MSStorageMode.ProfileSpectrum)
                        {
                            PeakColorMarker peakColorMarker = new PeakColorMarker();
                            peakColorMarker.Init(m_dataItems.Control,
                                                 item.ILineDefinition,
                                                 item.IPeakAttributes,
                                                 peak,
                                                 item.INormalizationInfo,
                                                 this,
                                                 series);
                            marker = peakColorMarker;
                            return true;
                        }
                        else if (spectrum.Description.MSDetails.MSStorageMode == MSStorageMode.PeakCentroided)
                        {
                            // Centroided peaks are drawn as a stick from y 0 up to the peak's
                            // Height at its CenterX.
                            VerticalLineMarker line = new VerticalLineMarker();

                            line.X = peak.CenterX;
                            line.Y = peak.Height;
                            line.StartY = 0;

                            IResultAttributes attr = peak as IResultAttributes;
                            // if peak attributes contains ResultAttribute.PeakColor, use it as the initial color; 
                            // otherwise, use color in line definition
                            if (attr.HasValue(ResultAttribute.PeakColor))
                                line.Color = peak.Color;
                            else
                                line.Color = item.ILineDefinition.Color;
                            marker = line;
                            return true;

                        }
                    }

                }

                // Reached for spectra whose peak has no PeakColor value, or whose storage mode is
                // neither profile nor centroided.
                UIUpdateDisplayPlotControlBase control = m_dataItems.Control;
                if (control.IsManualPeakIntegrationModeSelected)
                {
                    ManualIntegrationPeakMarker peakMarker = new ManualIntegrationPeakMarker();
                    IResultAttributes attr = peak as IResultAttributes;
                    if (attr.HasValue(ResultAttribute.StartBaselineX) &&
                        attr.HasValue(ResultAttribute.EndBaselineX) && peak.Highlighted)
                    {
                        double sbX = (double)attr.Value(ResultAttribute.StartBaselineX);
                        double ebX = (double)attr.Value(ResultAttribute.EndBaselineX);
                        double x = 0, x1 = 0, yy = 0, yy1 = 0;
                        // Each baseline x is snapped through WalkSpectraMarker.FindPoint to a
                        // point of the item, whose x and y become the marker end points.
                        WalkSpectraMarker.FindPoint(item, sbX, false, out x, out yy);
                        WalkSpectraMarker.FindPoint(item, ebX, false, out x1, out yy1);
                        peakMarker.StartX = x;
                        peakMarker.EndX = x1;
                        peakMarker.StartY = yy;
                        peakMarker.EndY = yy1;
                        marker = peakMarker;
                        return true;
                    }
                }
            }

            // Highlighting needs both the Highlight mouse tool and reference identity with
            // GetHighlightItem; an equal but distinct item object does not count.
            bool isHighLighted = (MouseTool.Highlight == m_dataItems.Control.MouseTool) && object.ReferenceEquals(item, this.GetHighlightItem());
            m_peakMarker.Init(m_dataItems.Control, item.IPlotPreferences, 
                              item.ILineDefinition, item.IPeakAttributes,
                              item.IPeakList, peak, 
                              item.INormalizationInfo, this, series, isHighLighted);
            marker = m_peakMarker;
            // Visibility is decided by the marker's own Init logic, unlike the other marker paths,
            // which always return true.
            return m_peakMarker.Visible;
        }

        #endregion

        #region IMarkerData Members

        /// <summary>
        /// One marker per range selection; each one is drawn over the highlight item.
        /// </summary>
        int IMarkerData.GetCount()
        {
            return m_selections.Count;
        }

        bool IMarkerData.DisplayMarker(int index)
        {
            return true;
        }

        /// <summary>
        /// An index out of range, or no highlight item, leaves x, y and marker unchanged.
        /// </summary>
        void IMarkerData.GetMarker(int index, ref double x, ref double y, ref Marker marker)
        {
            if ((0 <= index) && (index < m_selections.Count))
            {
                DAPlotDataItem item = GetHighlightItem();
                if (item == null)
                {
                    return;
                }

                RangeSelection range = m_selections[index];
                // The marker spans from the range minimum at y 0, e.g. Min 2.0 and Max 3.5 give x
                // 2.0 and a width of 1.5.
                x = range.Min;
                y = 0;
                m_xrangeMarker.Width = range.Max - range.Min;
                m_xrangeMarker.LineColor = range.LineColor;
                m_xrangeMarker.Color = range.FillColor;
                marker = m_xrangeMarker;
            }
        }

        #endregion

        #region ICustomDrawPeakLabels Members

        /// <summary>
        /// Converts the peak point to window coordinates, clamps the vertical position into the
        /// plot area, then draws the markup with the horizontal or rotated renderer as chosen by
        /// isVertical.
        /// </summary>
        void ICustomDrawPeakLabels.DrawLabel(PlotPane plotPane, System.Drawing.Font font, System.Drawing.RectangleF rect, System.Drawing.Color color, string text, double x, double y)
        {
            // The float casts drop precision to single before the value is stored back in a
            // double.
            double windowX = (float)plotPane.DataToWindowXD(x);
            double windowY = (float)plotPane.DataToWindowYD(y);
            System.Drawing.SizeF size = plotPane.Graphics.MeasureString(text, font);

            if (isVertical)
            {
                // keep the rotated label inside the plot area
                if (windowY > plotPane.AreaTop + plotPane.AreaHeight)
                {
                    windowY = (int)(plotPane.AreaTop + plotPane.AreaHeight);
                }
                // Rotated text rises from windowY by its unrotated width, so the width is what
                // must fit below AreaTop.
                if (windowY - size.Width < plotPane.AreaTop)
                {
                    windowY = (int)(plotPane.AreaTop + size.Width);
                }
                ByIonDisplayVerticalLabel(plotPane, font, rect, color, text, windowX, windowY);
                return;
            }

            // keep the label inside the plot area
            if (windowY > plotPane.AreaTop + plotPane.AreaHeight)
            {
                windowY = (int)(plotPane.AreaTop + plotPane.AreaHeight);
            }
            // Example: AreaTop 20, AreaHeight 200, label height 14, windowY 25: 25 - 14 = 11 is
            // above 20, so windowY becomes 34 and the label's top lands on the area's top edge.
            if (windowY - size.Height < plotPane.AreaTop)
            {
                windowY = (int)(plotPane.AreaTop + size.Height);
            }
            ByIonDisplayLabel(plotPane, font, rect, color, text, windowX, windowY);
        }

        /// <summary>
        /// The rectangle is centred horizontally on the peak and ends at the peak's y, e.g. a
        /// 40-pixel-wide label at window x 100 starts at x 80.
        /// </summary>
        System.Drawing.RectangleF ICustomDrawPeakLabels.MeasureLabel(PlotPane plotPane, System.Drawing.Font font, string text, double x, double y)
        {
            System.Drawing.Graphics graphics = plotPane.Graphics;
            System.Drawing.SizeF size = graphics.MeasureString(text, font);
            System.Drawing.RectangleF rect = new System.Drawing.RectangleF((float)(plotPane.DataToWindowXD(x) - size.Width / 2f),
                                                                           (float)(plotPane.DataToWindowYD(y) - size.Height),
                                                                           size.Width, size.Height);
            return rect;
        }

        /// <summary>
        /// Splits one line of markup into runs and draws each run at a running x offset, or only
        /// measures when doDraw is false. Returns the total width and the height of "X" in the
        /// passed font.
        /// </summary>
        private SizeF RenderPeakLabel(PlotPane plotPane, Font font, System.Drawing.Color color, string text, float x, float y, bool doDraw)
        {
            PointF point = new PointF(0, 0);
            System.Drawing.Graphics graphics = plotPane.Graphics;

            System.Drawing.StringFormat sf = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
            sf.Alignment = System.Drawing.StringAlignment.Near;
            sf.LineAlignment = System.Drawing.StringAlignment.Near;
            sf.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.NoClip;

            // One line height taken from "X" is used for the returned height and for both vertical
            // offsets.
            System.Drawing.SizeF pt = plotPane.Graphics.MeasureString("X", font, point, sf);
            float height = pt.Height;
            // The small font is 60% of the base size, at least 6 and truncated to a whole number,
            // e.g. 9pt gives 6 and 12pt gives 7.
            Font smallfont = new Font(font.FontFamily, (float)(int)Math.Max(font.Size * 0.6, 6), FontStyle.Regular);

            System.Drawing.Brush br = new SolidBrush(color);

            // iterate through each char and keep track of:
            // the font in use (control (normal) or smaller superscript/subscript)
            // super / subscript mode on/off
            // x offset for superscripting / subscripting
            // y offset for superscripting/subscripting
            StringBuilder sb = new StringBuilder();
            Font curFont = font;
            float xOffset = 0;
            float yOffset = 0;


            bool isSuperScript = false;

            // don't supersript parenthesis. so, parens don't wait for a closing
            bool isParens = false;

            for (int i = 0; i < text.Length; i++)
            {
                /* draw string section if we've reached the end of a subscript, superscript,
                 * or have reached the end of the full string */
                bool drawNow = true;
                // '#' toggles the parenthesis mode, and '^' toggles superscript. A ',' or '-' that
                // ends such a mode steps i back, so the character is read again as plain text on
                // the next pass. Example: "C^13,H" draws "C" normally, "13" in the small font,
                // then ",H" normally.
                switch (text[i])
                {
                    case '#': /* parens for decimal numbers */
                        isParens = !isParens;
                        isSuperScript = false;
                        break;
                    case ',':
                        if (isParens || isSuperScript)
                        {
                            isParens = false;
                            isSuperScript = false;
                            --i;
                        }
                        else
                        {
                            drawNow = false;
                            sb.Append(text[i]);
                        }
                        break;
                    case '-':
                        if (isSuperScript)
                        {
                            isSuperScript = false;
                            --i;
                        }
                        else
                        {
                            drawNow = false;
                            sb.Append(text[i]);
                        }
                        break;
                    case '^':
                        isParens = false;
                        isSuperScript = !isSuperScript;
                        break;
                    default: /* regular symbol character */
                        drawNow = false;
                        sb.Append(text[i]);
                        break;
                }

                // The pending run is flushed when a markup character is reached or at the last
                // character, which has already been appended when it is plain text.
                if (drawNow || (i == text.Length - 1))
                {
                    /* if we're here because we have reached the end of a subscript/superscript,
                     * then the string builder will be empty.  don't draw the empty string, because
                     * that will cause super/subscripting to be off */
                    if (sb.Length > 0)
                    {
                        // The font and offset below apply to the next run, chosen from the mode in
                        // force right after this run is flushed.
                        drawNow = false;

                        // draw section
                        if (doDraw)
                        {
                            plotPane.Graphics.DrawString(sb.ToString(), curFont, br, (float)x + xOffset, (float)y + yOffset, sf);
                        }
                        xOffset += graphics.MeasureString(sb.ToString(), curFont, point, sf).Width;

                        // clear stringbuilder for the next section
                        sb = new System.Text.StringBuilder();

                        // if subscript, show the next section with the smaller font, not as a subscript
                        if (isParens)
                        {
                            curFont = smallfont;
                            // A negative offset raises the run slightly, since GDI+ y grows
                            // downward.
                            yOffset = (float)height * -0.1f;
                        }
                        else if (isSuperScript)
                        {
                            curFont = smallfont;
                            // A positive offset moves the run down by two thirds of the line
                            // height.
                            yOffset = (float)height * 0.67f;
                        }
                        else
                        {
                            curFont = font;
                            yOffset = 0;
                        }
                    }
                }
            }

            return new SizeF(xOffset, height);
        }
        
        /// <summary>
        /// Draws each "\r\n"-separated line centred on x, stacked so that the last line ends at y.
        /// </summary>
        private void ByIonDisplayLabel(PlotPane plotPane, System.Drawing.Font font, System.Drawing.RectangleF rect, System.Drawing.Color color, string text, double x, double y)
        {
            float xx = (float)x, yy = (float)y;
            // The line height is taken from the passed font before it is replaced by the control's
            // font, which is used for the actual drawing.
            float height = plotPane.Graphics.MeasureString("X", font).Height;

            float newXx;
            font = plotPane.Pane.PlotControl.Font;
            // Trim removes leading and trailing whitespace, including line breaks and spaces,
            // before the split.
            string[] words = Regex.Split(text.Trim(), "\r\n");

            // Example: two lines of height 14 at y 100 start at 72 and 86, so the last line's
            // bottom sits at 100.
            yy -= height * (float)(words.Length);
            foreach (string word in words)
            {
                // calculate x offset that centers the label
                SizeF size = RenderPeakLabel(plotPane, font, color, word, 0, 0, false);
                newXx = (float)x - size.Width / 2f;

                RenderPeakLabel(plotPane, font, color, word, newXx, yy, true);

                yy += height;
            }
        }
        #endregion

        /// <summary>
        /// Draws the markup one character at a time, each rotated to read bottom-up. Characters are
        /// stacked upward from y by their width minus 2 pixels, and later lines are drawn 15 pixels
        /// to the right of x.
        /// </summary>
        private void ByIonDisplayVerticalLabel(PlotPane plotPane, System.Drawing.Font font, System.Drawing.RectangleF rect, System.Drawing.Color color, string text, double x, double y)
        {
            // Line breaks become '$' so the per-character loop can treat each break as a single
            // character.
            string value = text.Replace("\r\n", "$");

            bool superblat = false;
            bool verysuperblat = false;
            bool newline = false;
            bool numberFontSet = false;
            double nextX = x;
            int XOFFSET = 15;

            System.Drawing.Graphics gr = plotPane.Graphics;
            SizeF size = new SizeF(gr.MeasureString(text, font));
            int offSet = 0;

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

            // A new brush and a new 7pt number font are created for every character.
            foreach (char c in value)
            {
                System.Drawing.Brush br = new SolidBrush(color);
                Font numberFont = new Font(font.FontFamily, 7f, FontStyle.Regular);

                switch (c)
                {
                    // '#' toggles the mode that draws the following characters small, 4 pixels
                    // left and 1 pixel lower, until the next '#', ',' or '$'.
                    case '#':
                        if (verysuperblat)
                        {
                            verysuperblat = false;
                            continue;
                        }
                        else
                        {
                            verysuperblat = true;
                            continue;
                        }
                    // A comma closes both small modes and is drawn in the normal font at the
                    // current position.
                    case ',':
                        {
                            superblat = false;
                            verysuperblat = false;
                            if (newline)
                                nextX = x + XOFFSET;
                            DrawStringBottomUp(plotPane.Graphics, Convert.ToString(c), font, br,
                                new System.Drawing.RectangleF((float)nextX - rect.Size.Width / 2, (float)y - offSet - rect.Size.Height,
                                rect.Size.Width, rect.Size.Height), stringFormat);

                            size = new SizeF(gr.MeasureString(c.ToString(), font));

                            offSet = offSet + (int)(size.Width) - 2;
                        }
                        continue;
                    // After a break the offset restarts at y; every later line shares x + 15, so a
                    // third line is drawn at the same x as the second.
                    case '$':
                        numberFontSet = false;
                        superblat = false;
                        verysuperblat = false;
                        newline = true;
                        offSet = 0;
                        continue;
                    case '+':
                    case '-':
                        {
                            if (superblat)
                                superblat = false;
                        }
                        break;
                    // Sets numberFontSet, which only '$' clears. The toggle of superblat has no
                    // lasting effect, because superblat is recomputed for every drawn character.
                    case '^':
                        {
                            numberFontSet = true;
                            if (superblat == true)
                            {
                                superblat = false;
                            }
                            else
                            {
                                superblat = true;
                            }
                            continue;
                        }
                }

                // Check for a digit and setting
                if (Char.IsDigit(c) && verysuperblat == false && numberFontSet)
                    superblat = true;
                else
                    superblat = false;

                if (newline)
                    nextX = x + XOFFSET;

                if (superblat)
                {
                    // Raised digits use the 7pt font, shifted 6 pixels right of the line's x.
                    DrawStringBottomUp(plotPane.Graphics, Convert.ToString(c), numberFont, br,
                        new System.Drawing.RectangleF((float)nextX + 6 - rect.Size.Width / 2, (float)y - offSet - rect.Size.Height,
                        rect.Size.Width, rect.Size.Height), stringFormat);

                    size = new SizeF(gr.MeasureString(c.ToString(), numberFont));

                    offSet = offSet + (int)(size.Width) - 2;
                }
                else if (verysuperblat)
                {
                    DrawStringBottomUp(plotPane.Graphics, Convert.ToString(c), numberFont, br,
                        new System.Drawing.RectangleF((float)nextX - 4 - rect.Size.Width / 2, (float)y - offSet + 1 - rect.Size.Height,
                        rect.Size.Width, rect.Size.Height), stringFormat);

                    size = new SizeF(gr.MeasureString(c.ToString(), numberFont));

                    offSet = offSet + (int)(size.Width) - 2;
                }
                else
                {
                    DrawStringBottomUp(plotPane.Graphics, Convert.ToString(c), font, br,
                        new System.Drawing.RectangleF((float)nextX - rect.Size.Width / 2, (float)y - offSet - rect.Size.Height,
                        rect.Size.Width, rect.Size.Height), stringFormat);

                    size = new SizeF(gr.MeasureString(c.ToString(), font));

                    // Example: 10-pixel characters starting at offset 0 are placed 8 pixels apart
                    // up the label.
                    offSet = offSet + (int)(size.Width) - 2;
                }
            }
        }


        /// <summary>
        /// Rotates by -90 degrees, moves the origin to the bottom-left of bounds, and keeps the
        /// existing transform by multiplying it in last. The text is then drawn into a box with
        /// width and height swapped, so it runs upward from the bottom of bounds.
        /// </summary>
        internal static void DrawStringBottomUp(Graphics g, string text, Font font, Brush br, RectangleF bounds, StringFormat sf)
        {
            using (System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix())
            {
                m.Rotate(-90, System.Drawing.Drawing2D.MatrixOrder.Append);
                m.Translate(bounds.Left, bounds.Top + bounds.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
                System.Drawing.Drawing2D.Matrix oldMat = g.Transform.Clone();
                m.Multiply(oldMat, System.Drawing.Drawing2D.MatrixOrder.Append);
                g.Transform = m;
                g.DrawString(text, font, br, new RectangleF(0, 0, bounds.Height, bounds.Width), sf);
                // Restoring the saved transform keeps the rotation from affecting any later
                // drawing on this Graphics.
                g.Transform = oldMat;
            }
        }

    }
}
