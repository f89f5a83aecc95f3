/*
 * Draws plot annotation markers (circles, rectangles, four-point outlines, triangles and Gaussian
 * peak curves) and optional text labels onto a GDI+ Graphics for one plot pane. DrawSymbol is the
 * entry point. It normalizes the symbol's Y data value and narrows the Graphics clip to the pane's
 * plot area. It then dispatches on the symbol kind to one private drawing helper and draws the
 * label. Each helper converts data values to pixels with the pane axes' DataToCoordinate and
 * offsets them by paneRect's left and top. The caller's clip is put back in a finally block before
 * DrawSymbol returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    internal sealed class DAPlotDrawUtil
    {
        /// <summary>
        /// Half the side of circle and polygon markers in pixels, so those markers span 8 by 8
        /// pixels around the point.
        /// </summary>
        private const int MarkerSize = 4;
        /// <summary>
        /// Extra pixel gap used with MarkerSize to lift a non-centered marker above its point: 4 +
        /// 2 = 6 pixels.
        /// </summary>
        private const int MarkerMargin = 2;

        /// <summary>
        /// The class holds only static members, and the private constructor prevents instances.
        /// </summary>
        private DAPlotDrawUtil()
        {
        }

        /// <summary>
        /// Draws one annotation. The ni argument may be null, and then the raw Y coordinate and
        /// height are used.
        /// </summary>
        internal static void DrawSymbol(Graphics graphics,
            Agilent.MassSpectrometry.GUI.Plot.Pane pane,
            Rectangle paneRect,
            IPlotSymbol symbol,
            INormalizationInfo ni)
        {
            // Saved so the finally block can restore the caller's clip after the narrowed one is
            // installed.
            Region oldClip = graphics.Clip;
            Region clip = null;
            try
            {
                double x = symbol.XCoordinate;
                double y;
                // With normalization active, Y is shifted by YOffset and then scaled. For example,
                // YCoordinate 150, YOffset 50 and ScaleFactor 2 give 200. X is never normalized.
                if (ni != null && ni.NormalizationMode != NormalizationModes.None)
                    y = (symbol.YCoordinate - ni.YOffset) * ni.ScaleFactor;
                else
                    y = symbol.YCoordinate;

                // Plot area bounds are in pane coordinates, so the location is converted to
                // control coordinates to match the Graphics surface.
                Rectangle clipRect = pane.PlotArea.Bounds;
                clipRect.Location = pane.PanePointToControlPoint(clipRect.Location);
                // The clip extends down through the bottom margin plus one pixel, so markers at
                // the baseline can draw into that margin.
                clipRect.Height += pane.PlotArea.BottomMargin + 1;
                clip = new Region(clipRect);
                // Intersecting with the old clip keeps drawing inside any clip the caller already
                // set.
                clip.Intersect(oldClip);
                graphics.Clip = clip;

                switch (symbol.Symbol)
                {
                    case AnnotationSymbol.Circle:
                        {
                            DrawCircle(graphics, pane, paneRect, symbol, x, y);
                            break;
                        }
                    case AnnotationSymbol.Rectangle:
                        {
                            // Heights are only scaled, not offset, because a height is a span
                            // rather than a position: Height 10 with ScaleFactor 2 becomes 20.
                            double height;
                            if (ni != null && ni.NormalizationMode != NormalizationModes.None)
                                height = symbol.Height * ni.ScaleFactor;
                            else
                                height = symbol.Height;
                            DrawRectangle(graphics, pane, paneRect, symbol, x, y, height);
                            break;
                        }
                    // These three kinds share one helper that picks its vertex set by
                    // symbol.Symbol. Kinds not listed in this switch draw no marker but can still
                    // get a label.
                    case AnnotationSymbol.Cross:
                    case AnnotationSymbol.LowerTriangle:
                    case AnnotationSymbol.UpperTriangle:
                        {
                            DrawPolygon(graphics, pane, paneRect, symbol, x, y);
                            break;
                        }
                    case AnnotationSymbol.Gaussian:
                        {
                            double height;
                            if (ni != null && ni.NormalizationMode != NormalizationModes.None)
                                height = symbol.Height * ni.ScaleFactor;
                            else
                                height = symbol.Height;
                            DrawGaussian(graphics, pane, paneRect, symbol, x, y, height);
                            break;
                        }
                }
                // The label is drawn after the marker, so its text lies on top, and it is drawn
                // under the same narrowed clip.
                if (!string.IsNullOrEmpty(symbol.Label))
                {
                    DrawSymbolLabel(graphics, pane, paneRect, symbol, x, y);
                }
            }
            finally
            {
                graphics.Clip = oldClip;
                clip.Dispose();
            }
        }

        /// <summary>
        /// Places the label centered above the marker. The label uses the Y coordinate passed in
        /// as dy, the same one the marker uses.
        /// </summary>
        private static void DrawSymbolLabel(Graphics graphics,
            Agilent.MassSpectrometry.GUI.Plot.Pane pane,
            Rectangle paneRect,
            IPlotSymbol symbol,
            double dx,
            double dy)
        {
            // Pixel gap between the label's bottom edge and the data point.
            int margin = 12;
            int x = pane.AxisX.DataToCoordinate(dx) + paneRect.Left;
            int y = pane.AxisY.DataToCoordinate(dy) + paneRect.Top;

            SizeF size = graphics.MeasureString(symbol.Label, pane.PlotControl.Font);

            // Example: a point at pixel y 200 with text 14 pixels tall gives top = 200 - 14 - 12 =
            // 174. Then x moves left by half the text width to center the label.
            int top = Convert.ToInt32(y - size.Height - margin);
            x -= Convert.ToInt32(size.Width / 2);

            Rectangle clipRect = pane.PlotArea.Bounds;
            clipRect.Location = pane.PanePointToControlPoint(clipRect.Location);

            using (Brush brush = new SolidBrush(symbol.Color))
            {
                // If the label would start above the plot area's top edge, it is drawn with its
                // top at that edge and shifted a further half text width left.
                if (top >= clipRect.Location.Y) //don't clip
                {
                    graphics.DrawString(symbol.Label, pane.PlotControl.Font, brush, new PointF(x, top));
                }
                else //clip
                {
                    graphics.DrawString(symbol.Label, pane.PlotControl.Font, brush, new PointF(x - size.Width / 2.0f, clipRect.Location.Y));
                }
            }
        }

        private static void DrawCircle(Graphics graphics,
            Agilent.MassSpectrometry.GUI.Plot.Pane pane,
            Rectangle paneRect,
            IPlotSymbol symbol,
            double dx,
            double dy)
        {
            int x = pane.AxisX.DataToCoordinate(dx) + paneRect.Left;
            int y = pane.AxisY.DataToCoordinate(dy) + paneRect.Top;

            Rectangle clipRect = pane.PlotArea.Bounds;
            clipRect.Location = pane.PanePointToControlPoint(clipRect.Location);

            // Returns without drawing when the marker's 8-pixel span lies wholly left or right of
            // the plot area; vertical position is handled below.
            if (clipRect.Right < x - MarkerSize)
                return;
            if (clipRect.Left > x + MarkerSize)
                return;
            int top = clipRect.Top;
            int bottom = clipRect.Bottom;

            // Example: a point at pixel (100, 50) gives rect (96, 46, 8, 8). If the symbol is not
            // centered, its Y becomes 40, so the circle ends 2 pixels above the point.
            Rectangle rect = new Rectangle(x - MarkerSize, y - MarkerSize, 2 * MarkerSize, 2 * MarkerSize);
            if (!symbol.SymbolCentered)
                rect.Y -= (MarkerSize + MarkerMargin);
            // With KeepVisibleY the circle is clamped into the plot area's vertical range.
            // Otherwise it can fall outside that range and be cut by the clip.
            if (symbol.KeepVisibleY)
            {
                if (rect.Top < top)
                    rect.Y = top;
                if (rect.Bottom > bottom)
                    rect.Y = bottom - rect.Height;
            }

            // SymbolFillled chooses a solid fill over an outline, and the brush or pen is disposed
            // right after its one use.
            if (symbol.SymbolFillled)
            {
                using (Brush brush = new SolidBrush(symbol.Color))
                {
                    graphics.FillEllipse(brush, rect);
                }
            }
            else
            {
                using (Pen pen = new Pen(symbol.Color))
                {
                    graphics.DrawEllipse(pen, rect);
                }
            }
        }

        /// <summary>
        /// Draws the four-point and triangle markers around the converted point, with the same
        /// horizontal cull and lift as DrawCircle.
        /// </summary>
        private static void DrawPolygon(Graphics graphics,
            Agilent.MassSpectrometry.GUI.Plot.Pane pane,
            Rectangle paneRect,
            IPlotSymbol symbol,
            double dx,
            double dy)
        {
            int x = pane.AxisX.DataToCoordinate(dx) + paneRect.Left;
            int y = pane.AxisY.DataToCoordinate(dy) + paneRect.Top;

            Rectangle clipRect = pane.PlotArea.Bounds;
            clipRect.Location = pane.PanePointToControlPoint(clipRect.Location);

            if (clipRect.Right < x - MarkerSize)
                return;
            if (clipRect.Left > x + MarkerSize)
                return;
            int top = clipRect.Top;
            int bottom = clipRect.Bottom;

            if (!symbol.SymbolCentered)
                y -= (MarkerSize + MarkerMargin);
            // Unlike DrawCircle, this vertical clamp does not depend on KeepVisibleY: the center
            // is held at least MarkerSize pixels inside the top and bottom edges.
            if (y < top + MarkerSize) //always visible
                y = top + MarkerSize;
            if (y > bottom - MarkerSize)//always visible
                y = bottom - MarkerSize;

            Point[] points = null;
            switch (symbol.Symbol)
            {
                case AnnotationSymbol.Cross:
                    {
                        // Four vertices at left, top, right and bottom form a diamond outline 8 by
                        // 8 pixels.
                        points = new Point[]{
                        new Point(x - MarkerSize, y),
                        new Point(x, y - MarkerSize),
                        new Point(x + MarkerSize, y),
                        new Point(x, y + MarkerSize)};
                        break;
                    }
                // Screen Y grows downward, so this shape has a flat top edge and its apex below
                // the point.
                case AnnotationSymbol.UpperTriangle:
                    {
                        points = new Point[]{
                        new Point(x - MarkerSize, y - MarkerSize),
                        new Point(x + MarkerSize, y - MarkerSize),
                        new Point(x, y + MarkerSize)};
                        break;
                    }
                // Flat bottom edge with the apex above the point.
                case AnnotationSymbol.LowerTriangle:
                    {
                        points = new Point[]{
                        new Point(x - MarkerSize, y + MarkerSize),
                        new Point(x, y - MarkerSize),
                        new Point(x + MarkerSize, y + MarkerSize)};
                        break;
                    }
            }
            // Reached for symbol kinds that have no vertex set here.
            if (points == null)
                return;

            if (symbol.SymbolFillled)
            {
                using (Brush brush = new SolidBrush(symbol.Color))
                {
                    graphics.FillPolygon(brush, points);
                }
            }
            else
            {
                using (Pen pen = new Pen(symbol.Color))
                {
                    graphics.DrawPolygon(pen, points);
                }
            }
        }

        /// <summary>
        /// Unnormalized Gaussian with a peak of 1 at X = mu. For example, X = mu + sigma gives
        /// exp(-0.5), about 0.607.
        /// </summary>
        private static double Gaussian(double X, double mu, double sigma)
        {
            return Math.Exp(-(Math.Pow(X - mu, 2) / (2.0 * sigma * sigma)));
        }

        /// <summary>
        /// Draws a Gaussian peak centered at x, treating symbol.Width as the full width at half
        /// maximum, across x plus or minus three widths.
        /// </summary>
        private static void DrawGaussian(Graphics graphics,
            Agilent.MassSpectrometry.GUI.Plot.Pane pane,
            Rectangle paneRect,
            IPlotSymbol symbol,
            double x,
            double y,
            double height)
        {
            int start = pane.AxisX.DataToCoordinate(x - 3 * symbol.Width) + paneRect.Left;
            int end = pane.AxisX.DataToCoordinate(x + 3 * symbol.Width) + paneRect.Left;

            double width = symbol.Width;
            double mu = x; //mu is the mean
            double t = 8.0 * Math.Log(2.0); //natural logarithm of 2
            // FWHM = sigma * sqrt(8 ln 2), about 2.355 sigma. So Width 0.5 gives sigma of about
            // 0.212, and three widths each side covers about 7 sigma.
            double sigma = width / Math.Sqrt(t); //To calculate sigma from full width at half maximum of a gaussian curve

            // A span under 3 pixels is too narrow to show a curve, so one line is drawn from start
            // to end across the raw symbol.Height around y instead.
            if (Math.Abs(end - start) < 3)
            {
                int bottom = pane.AxisY.DataToCoordinate(y + symbol.Height / 2.0) + paneRect.Top;
                int top = pane.AxisY.DataToCoordinate(y - symbol.Height / 2.0) + paneRect.Top;

                using (Pen pen = new Pen(symbol.Color))
                {
                    graphics.DrawLine(pen, start, bottom, end, top);
                }
                return;
            }

            // The curve's peak value is y plus half the height: y 100 with height 20 gives 110.
            // The tails fall toward zero, not toward y.
            y += height / 2.0;
            // finiteDifference
            {
                // Walks one pixel column at a time. Each column is converted back to data X, where
                // the Gaussian is evaluated and scaled by the peak value, and a segment is drawn
                // from the previous column. The loop runs zero times if end is not greater than
                // start.
                int x0 = start;
                double y0 = Gaussian(pane.AxisX.CoordinateToData(x0 - paneRect.Left), mu, sigma) * y;
                int cy0 = pane.AxisY.DataToCoordinate(y0) + paneRect.Top;

                using (Pen pen = new Pen(symbol.Color))
                {
                    for (int x1 = start + 1; x1 <= end; x1++)
                    {
                        double y1 = Gaussian(pane.AxisX.CoordinateToData(x1 - paneRect.Left), mu, sigma) * y;
                        int cy1 = pane.AxisY.DataToCoordinate(y1) + paneRect.Top;
                        graphics.DrawLine(pen, x0, cy0, x1, cy1);

                        x0 = x1;
                        cy0 = cy1;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a box symbol.Width wide and height tall, centered on (x, y) in data units.
        /// </summary>
        private static void DrawRectangle(Graphics graphics,
            Agilent.MassSpectrometry.GUI.Plot.Pane pane,
            Rectangle paneRect,
            IPlotSymbol symbol,
            double x,
            double y,
            double height)
        {
            int left = pane.AxisX.DataToCoordinate(x - symbol.Width / 2.0) + paneRect.Left;
            int right = pane.AxisX.DataToCoordinate(x + symbol.Width / 2.0) + paneRect.Left;

            // Higher data Y maps to a smaller pixel Y, so top comes from y + height / 2 and
            // usually lies above bottom.
            int bottom = pane.AxisY.DataToCoordinate(y - height / 2.0) + paneRect.Top;
            int top = pane.AxisY.DataToCoordinate(y + height / 2.0) + paneRect.Top;

            // When the width rounds to zero pixels, a vertical line is drawn instead. Any
            // exception from that DrawLine is swallowed, so the remaining drawing continues.
            if (left == right)
            {
                using (Pen pen = new Pen(symbol.Color))
                {
                    try
                    {
                        graphics.DrawLine(pen, left, top, right, bottom);
                    }
                    catch { }
                }
            }
            else
            {
                if (symbol.SymbolFillled)
                {
                    using (Brush brush = new SolidBrush(symbol.Color))
                    {
                        graphics.FillRectangle(brush, left, top, right - left, bottom - top); //don't use 'height', it is not reliable
                    }
                }
                else
                {
                    using (Pen pen = new Pen(symbol.Color))
                    {
                        graphics.DrawRectangle(pen, left, top, right - left, bottom - top); //don't use 'height', it is not reliable
                    }
                }
            }
        }
    }
}
