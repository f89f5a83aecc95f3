/*
 * Coelution chromatogram plot on logarithmic Y axes, with a green acceptance band between 10^-n
 * and 10^n around a reference line at 1. OnPaneDimensionChanged puts every linked Y axis into log
 * scale. OnDrawPane switches the tick label format by the axis maximum before the base paint runs.
 * DrawCustomItems adds the band, its edge lines and the reference line to the peak markers drawn
 * by the base class. Y auto-scaling spans whole decades that are symmetric about 1.
 * GetCorrectedYRange keeps zoomed ranges symmetric in log10 in the same way.
 */
using System;
using System.Drawing;
using System.Linq;
using Agilent.MassSpectrometry.GUI.Plot;
using Agilent.MassSpectrometry.GUI.Plot.Events;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class CoelutionChromatogramUIUpdateDisplay: CpdChromatogramUIUpdateDisplay
    {
        /// <summary>
        /// Band exponent n; the band spans 10^-n to 10^n, so 1 gives 0.1 to 10 and 2 gives 0.01 to
        /// 100.
        /// </summary>
        protected int m_exponent=1;

        protected override void OnPaneDimensionChanged(EventArgs e)
        {
            base.OnPaneDimensionChanged(e);
            // Each time the pane size changes, every non-null linked Y axis is reset to log scale
            // with all ticks and labels shown.
            for (int i = 0; i < LinkedAxesY.Count; i++)
            {
                var axis = LinkedAxesY[i];
                if(null != axis)
                {
                    axis.TickLabelFormat = "0.#######";
                    axis.MajorTickLabelVisible = true;
                    axis.MajorTickVisible = true;
                    axis.MinorTickLabelVisible = true;
                    axis.MinorTickVisible = true;
                    axis.IsLogScale = true;
                }
            }
        }

        protected override void OnDrawPane(DrawPaneEventArgs e)
        {
            for (int i = 0; i < LinkedAxesY.Count; i++)
            {
                var axis = LinkedAxesY[i];
                if (null != axis)
                {
                    // Above one million, labels switch to the exponent format. The format is
                    // assigned only when it differs, and this runs before base.OnDrawPane so the
                    // paint uses it.
                    if(axis.MaxValue>1000000.00)
                    {
                        if(!axis.TickLabelFormat.Equals("SeparateExponentFormat"))
                        axis.TickLabelFormat = "SeparateExponentFormat";
                    }
                    else
                    {
                        if (!axis.TickLabelFormat.Equals("0.#######"))
                            axis.TickLabelFormat = "0.#######";
                    }
                }
            }
                base.OnDrawPane(e);
        }
        protected override void DrawCustomItems(DrawPaneEventArgs e)
        {
            base.DrawCustomItems(e);

            // Band and lines are drawn only when there is data and peak markers were turned on
            // through PeakMarker.
            if (HasData() && (m_showPeakMarkers))
            {
                // the value of the peak area region should always be the area of the peak enclose by it
                // we need to convert these peak start and peak end values from log value to Pixel
                Point startPosition = e.Pane.DataToPoint(m_peakStart, 0);
                startPosition = e.Pane.PanePointToControlPoint(startPosition);

                Point endPosition = e.Pane.DataToPoint(m_peakEnd, 0);
                endPosition = e.Pane.PanePointToControlPoint(endPosition);

                double exp = Math.Pow(10, (-1) * m_exponent);
                Point accepatanceBandMinPosition = e.Pane.DataToPoint(0, exp);
                accepatanceBandMinPosition = e.Pane.PanePointToControlPoint(accepatanceBandMinPosition);

                double exp1 = Math.Pow(10, (+1) * m_exponent);
                Point accepatanceBandMaxPosition = e.Pane.DataToPoint(0, exp1);
                accepatanceBandMaxPosition = e.Pane.PanePointToControlPoint(accepatanceBandMaxPosition);

                Point referenceBandPosition = e.Pane.DataToPoint(0, 1);
                referenceBandPosition = e.Pane.PanePointToControlPoint(referenceBandPosition);

                // fill the peak time's accepatance band
                using (Brush accepatanceBandBrush = new SolidBrush(Color.FromArgb(80, Color.Green)))
                {
                    bool toDraw = true;
                    // ----- X origin = startPosition.X
                    //       Y origin = maxExp.Y
                    //       widht    = endPosition.X - bandRegion.X
                    //       height   = minExp.Y - maxExp.Y
                    Rectangle bandRegion = new Rectangle(startPosition.X, accepatanceBandMaxPosition.Y, endPosition.X - startPosition.X, accepatanceBandMinPosition.Y - accepatanceBandMaxPosition.Y);

                    // The band is skipped when it lies wholly right, left, below or above the pane
                    // bounds.
                    if ((startPosition.X > e.Pane.Bounds.Right) 
                        || (endPosition.X < e.Pane.Bounds.Left)
                        || (accepatanceBandMaxPosition.Y > e.Pane.Bounds.Bottom)
                        || (accepatanceBandMinPosition.Y < e.Pane.Bounds.Top))
                    {
                        toDraw = false;
                    }
                    else 
                    {
                        // Otherwise each edge past the bounds is trimmed. For example, a start X
                        // of 40 with a left bound of 60 moves X to 60 and cuts the width by 20.
                        if (startPosition.X < e.Pane.Bounds.Left)
                        {
                            bandRegion.X = e.Pane.Bounds.Left;
                            bandRegion.Width = bandRegion.Width - (e.Pane.Bounds.Left - startPosition.X);
                        }

                        if (endPosition.X > e.Pane.Bounds.Right)
                        {
                            bandRegion.Width = bandRegion.Width - (endPosition.X - e.Pane.Bounds.Right);
                        }

                        if(accepatanceBandMaxPosition.Y < e.Pane.Bounds.Top)
                        {
                            bandRegion.Y = e.Pane.Bounds.Top;
                            bandRegion.Height = bandRegion.Height - (e.Pane.Bounds.Top - accepatanceBandMaxPosition.Y);
                        }

                        if (accepatanceBandMinPosition.Y > e.Pane.Bounds.Bottom)
                        {
                            bandRegion.Height = bandRegion.Height - (accepatanceBandMinPosition.Y - e.Pane.Bounds.Bottom);
                        }
                    }

                    if (toDraw == true)
                    {
                        e.Graphics.FillRectangle(accepatanceBandBrush, bandRegion);
                    }
                }

                // the line representing the very end of the acceptance band should never be drawn
                // past the end of the plot data's very end
                int acceptanceBandMinEndPositionX = endPosition.X;
                // The band and reference lines start at the pane's left edge and end at the peak
                // end, held to the pane's right bound.
                if(endPosition.X > e.Pane.Bounds.Right)
                {
                    acceptanceBandMinEndPositionX = e.Pane.Bounds.Right;
                }

                // draw line for acceptance band
                using (Pen greenPen = new Pen(Color.Green))
                {
                    greenPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

                    // A band edge line is drawn only when its row lies strictly inside the pane's
                    // top and bottom bounds.
                    if (accepatanceBandMaxPosition.Y > e.Pane.Bounds.Top)
                    {
                        if (accepatanceBandMaxPosition.Y < e.Pane.Bounds.Bottom)
                        {
                            e.Graphics.DrawLine(greenPen, e.Pane.Bounds.X, accepatanceBandMaxPosition.Y,
                                                 acceptanceBandMinEndPositionX, accepatanceBandMaxPosition.Y);
                        }
                    }

                    if (accepatanceBandMinPosition.Y > e.Pane.Bounds.Top)
                    {
                        if ((accepatanceBandMinPosition.Y < e.Pane.Bounds.Bottom))
                        {
                            e.Graphics.DrawLine(greenPen, e.Pane.Bounds.X, accepatanceBandMinPosition.Y,
                                                    acceptanceBandMinEndPositionX, accepatanceBandMinPosition.Y);
                        }
                    }
                }

                // draw line for reference band
                using(Pen gridPen = new Pen(Color.Black))
                {
                    gridPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    // The reference line marks a ratio of 1, the row where the log axis crosses
                    // zero decades.
                    if (referenceBandPosition.Y > e.Pane.Bounds.Top)
                    {
                        if ((referenceBandPosition.Y < e.Pane.Bounds.Bottom))
                        {
                            e.Graphics.DrawLine(gridPen, e.Pane.Bounds.X, referenceBandPosition.Y,
                                                    acceptanceBandMinEndPositionX, referenceBandPosition.Y);
                        }
                    }
                }
            }
        }


        public override void AutoScaleAxis(Axis axis)
        {
            // X axes use the base scaling. Y axes with data get a decade-aligned range from
            // GetCorrectedYRangeforData and are repainted.
            if (axis.IsHorizontal) // X Axis
            {
                base.AutoScaleAxis(axis);
            }
            else // Y Axis
            {
                if (HasData())
                {
                    double minValue = double.MaxValue;
                    double maxValue = 0;
                    GetCorrectedYRangeforData(out minValue, out maxValue);
                    axis.MinValue = minValue;
                    axis.MaxValue = maxValue;
                    Invalidate();
                }
                else
                {
                    base.AutoScaleAxis(axis);
                }
            }
        }

        /// <summary>
        /// Values of zero or less are ignored, so the exponent stays at least 1.
        /// </summary>
        public int AccpetanceBandRatioFactor
        {
            get { return m_exponent; }
            set { if (value > 0) m_exponent = value; }
        }

        /// <summary>
        /// Makes the range symmetric in log10 about 1. Unzoomed, minY is ignored and Min becomes
        /// 1/maxY, so 1000 gives 0.001 to 1000. Both inputs are expected to be positive, because
        /// Log10 of zero or less gives -Infinity or NaN.
        /// </summary>
        public override PlotRange GetCorrectedYRange(double minY, double maxY, bool isBoxZoomed)
        {
            double correctedMinY = minY;
            double correctedMaxY = maxY;

            if (isBoxZoomed)
            {
                // When both limits are at or above 1, Min is mirrored from Max.
                if (minY >= 1 && maxY >= 1)
                {

                    double tempLogMaxY = Math.Log10(maxY);
                    correctedMinY = Math.Pow(10, (-1) * tempLogMaxY);
                }
                else if (minY < 1 && maxY < 1)
                {

                    // When both limits are below 1, Max is mirrored from Min, so a minimum of 0.01
                    // gives a maximum of 100.
                    double tempLogMinY = Math.Log10(minY);
                    correctedMaxY = Math.Pow(10, -1 * tempLogMinY);
                }
                else
                {
                    double tempLogMaxY = Math.Log10(maxY);

                    double absLogMinY = -1 * Math.Log10(minY);

                    // When the range straddles 1, the side farther from 1 in decades wins. A
                    // minimum of 0.01 and a maximum of 50 give 0.01 to 100, since 2 decades beats
                    // about 1.7.
                    if (tempLogMaxY > absLogMinY)
                    {
                        correctedMinY = Math.Pow(10, (-1) * tempLogMaxY);
                    }
                    else
                    {
                        correctedMaxY = Math.Pow(10, absLogMinY);
                    }
                }
            }
            else
            {
                double tempLogMaxY = Math.Log10(maxY);
                correctedMinY = Math.Pow(10, (-1) * tempLogMaxY);
            }

            return new PlotRange(correctedMinY, correctedMaxY);
        }

        /// <summary>
        /// Scans the Y array of every mapped item for the smallest nonzero value and the largest
        /// value. It then widens both exponents together until the data fits. Finally it pads the
        /// range by 25 percent.
        /// </summary>
        private void GetCorrectedYRangeforData(out double minY, out double maxY)
        {
            minY = 0; maxY = 0;
            if (HasData())
            {
                //Porting from the UV project.
                // we need to get the max and min value for the all data items.
                minY = double.MaxValue;
                maxY = 0;

                for (int i = 0; i < m_dataItemPaneMap.ItemCount; i++)
                {
                    DAPlotDataItem item = m_dataItemPaneMap.GetItem(i);

                    IDataItem itemData = item.IDataItem;
                    object innerData = itemData.InnerDataObject;

                    IFXData data = item.IFXData;
                    IFXArrayStore array = data.XYStore as IFXArrayStore;

                    float[] ys = array.GetYArray();

                    // Zeros are skipped because the axis is logarithmic; an all-zero array yields
                    // 0, which the next test ignores.
                    double min = ys.Where(y => y != 0).DefaultIfEmpty(0).Min();

                    if ((minY > min) && (min!=0))
                    {
                        minY = min;
                    }

                    double max = ys.Max();
                    if (maxY < max)
                    {
                        maxY = max;
                    }
                }

                int maxExp = 1;
                int minExp = -1;
                

                // Both exponents move together so the range stays symmetric about 1. A maximum of
                // 350 steps maxExp from 1 to 3, and minExp to -3.
                while (maxY >= Math.Pow(10, maxExp))
                {
                    maxExp++;
                    minExp--;
                }

                // test the minimum exponent value.
                if (minY != 0)
                {
                    // A minimum at or below 10^minExp widens both sides further. 0.5 passes at -3,
                    // while 0.0005 pushes the exponents to 4 and -4.
                    while (minY <= Math.Pow(10, minExp))
                     { 
                      maxExp++;
                      minExp--;
                     }
                }

                maxY = Math.Pow(10, maxExp);
                minY = Math.Pow(10, minExp);

                double offsetP = 0.25;
                // Padding 25 percent outward turns 10^3 and 10^-3 into 1250 and 0.00075.
                maxY = maxY + (offsetP * maxY);
                minY = minY - (offsetP * minY);
            }
        }
    }
}
