/*
 * Chromatogram plot that draws dashed vertical lines at a peak's start and end retention
 * positions. PeakMarker only stores the positions and a show flag. DrawCustomItems reads them on
 * each paint and draws each line that falls inside the pane. A subclass reuses the same fields for
 * its acceptance band.
 */
using System.Drawing;

using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.GUI.Plot.Events;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class CpdChromatogramUIUpdateDisplay : ChromatogramUIUpdateDisplay
    {
        protected double m_peakStart;
        protected double m_peakEnd;
        protected bool m_showPeakMarkers;

        /// <summary>
        /// Nothing is redrawn here; the new positions show the next time DrawCustomItems runs.
        /// </summary>
        public void PeakMarker(double peakStart, double peakEnd, bool drawMarkers)
        {
            m_peakStart = peakStart;
            m_peakEnd = peakEnd;
            m_showPeakMarkers = drawMarkers;
        }

        protected override void DrawCustomItems(DrawPaneEventArgs e)
        {
            base.DrawCustomItems(e);

            if (HasData() && (m_showPeakMarkers))
            {
                using (Pen pen = new Pen(Color.Black))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

                    Point startPosition = e.Pane.DataToPoint(m_peakStart, 0);
                    startPosition = e.Pane.PanePointToControlPoint(startPosition);

                    Point endPosition = e.Pane.DataToPoint(m_peakEnd, 0);
                    endPosition = e.Pane.PanePointToControlPoint(endPosition);

                    // Each line is drawn only when its X lies strictly inside the pane's left and
                    // right bounds, so a marker that is scrolled off screen is skipped.
                    if (startPosition.X > e.Pane.Bounds.Left && (startPosition.X < e.Pane.Bounds.Right))
                    {
                        e.Graphics.DrawLine(pen, startPosition.X, e.Pane.Bounds.Top,
                                                startPosition.X, e.Pane.Bounds.Bottom);
                    }

                    if (endPosition.X > e.Pane.Bounds.Left && (endPosition.X < e.Pane.Bounds.Right))
                    {
                        e.Graphics.DrawLine(pen, endPosition.X, e.Pane.Bounds.Top,
                                                endPosition.X, e.Pane.Bounds.Bottom);
                    }
                }
            }
        }
    }
}
