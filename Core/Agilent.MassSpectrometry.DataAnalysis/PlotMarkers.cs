using System;
using System.Collections.Generic;
using System.Drawing;
using Agilent.MassSpectrometry.GUI.Plot;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Status the MS/MS integrator gives a peak (drawn as traffic-light fills).</summary>
    public enum PeakStatus
    {
        Unknown = 0,
        Good = 1,
        Marginal = 2,
        Bad = 3,
    }

    /// <summary>A peak list that hides the peaks below a display threshold.</summary>
    public interface IPeakHiding
    {
        /// <summary>Peaks lower than this (data units) are not shown.</summary>
        double DisplayThreshold { get; set; }
    }

    /// <summary>Manual integration that changes an existing peak's start and end.</summary>
    public interface IManualPeakChange : IManualIntegration
    {
    }

    /// <summary>
    /// The marker over a peak's apex: a small triangle in the line's colour, shown for highlighted
    /// peaks while the control draws highlighted-peak markers (or the item is being highlighted).
    /// One marker is reused for every peak: Init sets it up for the next one.
    /// </summary>
    public class PeakMarker : Marker
    {
        private const int Size = 5;
        private Color m_color = Color.Black;

        internal void Init(UIUpdateDisplayPlotControlBase control, IPlotPreferences preferences, ILineDefinition lineDefinition,
                           IResultAttributeDefinitions attributeDefinitions, IPeakList peakList, IPeak peak,
                           INormalizationInfo normalization, DataItemPlotDataBase plotData, int series, bool highlighted)
        {
            bool show = peak != null && peak.Highlighted && (highlighted || (control != null && control.DrawHighlightedPeakMarker));
            Visible = show;
            if (lineDefinition != null)
            {
                m_color = lineDefinition.Color;
            }
            if (peak != null && !peak.Color.IsEmpty && peak.HasValue(ResultAttribute.PeakColor))
            {
                m_color = peak.Color;
            }
        }

        public override void Draw(PlotPane plotPane, double x, double y)
        {
            if (!Visible)
            {
                return;
            }
            float px = (float)plotPane.DataToWindowXD(x);
            float py = (float)plotPane.DataToWindowYD(y) - 2;
            PointF[] triangle = { new PointF(px - Size, py - 2 * Size), new PointF(px + Size, py - 2 * Size), new PointF(px, py) };
            using (Brush brush = new SolidBrush(m_color))
            {
                plotPane.Graphics.FillPolygon(brush, triangle);
            }
        }
    }

    /// <summary>The fill of a profile peak in its own colour (spectra whose peaks carry colours).</summary>
    public class PeakColorMarker : Marker
    {
        private IPeak m_peak;
        private IPlotData m_plotData;
        private int m_series;
        private Color m_color = Color.Gray;

        internal void Init(UIUpdateDisplayPlotControlBase control, ILineDefinition lineDefinition, IResultAttributeDefinitions attributeDefinitions,
                           IPeak peak, INormalizationInfo normalization, DataItemPlotDataBase plotData, int series)
        {
            m_peak = peak;
            m_plotData = plotData;
            m_series = series;
            m_color = (peak != null && !peak.Color.IsEmpty) ? peak.Color : (lineDefinition != null ? lineDefinition.Color : Color.Gray);
            Visible = peak != null && (control == null || control.DrawPeakColorMarker);
        }

        public override void Draw(PlotPane plotPane, double x, double y)
        {
            if (!Visible || m_peak == null || m_plotData == null)
            {
                return;
            }
            int count = m_plotData.GetPointCount(m_series);
            int start = Math.Max(0, m_peak.StartIndex);
            int end = Math.Min(count - 1, m_peak.EndIndex);
            if (end <= start)
            {
                return;
            }
            List<PointF> points = new List<PointF>();
            double px, py;
            m_plotData.GetPoint(m_series, start, out px, out py);
            float baseline = (float)plotPane.DataToWindowYD(0);
            points.Add(new PointF((float)plotPane.DataToWindowXD(px), baseline));
            for (int i = start; i <= end; i++)
            {
                m_plotData.GetPoint(m_series, i, out px, out py);
                points.Add(new PointF((float)plotPane.DataToWindowXD(px), (float)plotPane.DataToWindowYD(py)));
            }
            points.Add(new PointF(points[points.Count - 1].X, baseline));
            using (Brush brush = new SolidBrush(Color.FromArgb(0x80, m_color)))
            {
                plotPane.Graphics.FillPolygon(brush, points.ToArray());
            }
        }
    }

    /// <summary>
    /// The caret of the walk and caliper tools: a vertical line through a point of the data. Its
    /// FindPoint snaps an X to the nearest point (or peak) of a plotted item.
    /// </summary>
    public class WalkSpectraMarker : Marker
    {
        private Color m_color = Color.Red;

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public override void Draw(PlotPane plotPane, double x, double y)
        {
            if (!Visible)
            {
                return;
            }
            float px = (float)plotPane.DataToWindowXD(x);
            float py = (float)plotPane.DataToWindowYD(y);
            using (Pen pen = new Pen(m_color))
            {
                plotPane.Graphics.DrawLine(pen, px, plotPane.AreaTop, px, plotPane.AreaTop + plotPane.AreaHeight);
                plotPane.Graphics.DrawEllipse(pen, px - 3, py - 3, 6, 6);
            }
        }

        /// <summary>
        /// The point of the item's data nearest to x (the apex of the nearest peak when
        /// peakToPeak and the item has peaks); Y as plotted (normalized when the item is).
        /// Returns false (and x, 0) when the item has no data.
        /// </summary>
        internal static bool FindPoint(DAPlotDataItem item, double x, bool peakToPeak, out double xOut, out double yOut)
        {
            xOut = x;
            yOut = 0;
            if (item == null)
            {
                return false;
            }
            if (peakToPeak && item.IPeakList != null && item.IPeakList.Count > 0)
            {
                IPeak nearest = null;
                foreach (IPeak peak in item.IPeakList)
                {
                    if (peak != null && (nearest == null || Math.Abs(peak.CenterX - x) < Math.Abs(nearest.CenterX - x)))
                    {
                        nearest = peak;
                    }
                }
                if (nearest != null)
                {
                    xOut = nearest.CenterX;
                    yOut = Normalize(item, nearest.MaxY);
                    return true;
                }
            }
            IFXStore store = item.IFXStore;
            if (store == null || store.Count == 0)
            {
                return false;
            }
            int index = store.IndexAtX(x);
            if (index < 0)
            {
                index = 0;
            }
            if (index >= store.Count)
            {
                index = store.Count - 1;
            }
            double px, py;
            store.GetPoint(index, out px, out py);
            xOut = px;
            yOut = Normalize(item, py);
            return true;
        }

        private static double Normalize(DAPlotDataItem item, double y)
        {
            INormalizationInfo normInfo = item.INormalizationInfo;
            if (normInfo != null && normInfo.NormalizationMode != NormalizationModes.None)
            {
                return (y - normInfo.YOffset) * normInfo.ScaleFactor;
            }
            return y;
        }
    }
}
