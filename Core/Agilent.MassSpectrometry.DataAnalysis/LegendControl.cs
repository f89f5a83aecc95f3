/*
 * Shows one row per plot series, with an ID column and a name column, sorted by the ID text. The
 * first column is owner-drawn as a swatch in the series' fill color, outlined with its line style.
 * The constructor fills and sorts the rows, then sizes the control to the row count and the
 * longest name prefix. Each row's Tag keeps the series index from before sorting, so OnDrawSubItem
 * and GetItemAtLocation can still find the series after the sort. Draw paints the control onto any
 * Graphics through a bitmap and adds a black border.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Agilent.MassSpectrometry.GUI.Plot;
namespace Agilent.MassSpectrometry.DataAnalysis
{
    internal partial class LegendControl : ListView
    {
        #region Constructors

        public LegendControl(DataItemPlotDataBase items, LinePreference linePreference)
        {
            // The final width is the measured name plus subItemSpace and columnWidth, clamped to
            // minWidth..maxWidth. For example, a 100 px name gives 143 and is kept as is, while a
            // 130 px name gives 173 and is cut to 152.
            int minWidth = 140;
            int maxWidth = 152;
            int subItemSpace = 15;
            int columnWidth = 28;

            this.BorderStyle = BorderStyle.None;
            this.HeaderStyle = ColumnHeaderStyle.None;
            this.MultiSelect = false;
            this.Scrollable = false;
            this.View = System.Windows.Forms.View.Details;
            this.Size = new Size(minWidth, 40);
            this.Font = new Font(this.Font.FontFamily, 7);

            columnImage = new ColumnHeader();
            columnText = new ColumnHeader();

            this.Columns.AddRange(new ColumnHeader[] { this.columnImage, this.columnText });

            m_linePreference = linePreference;
            m_plotDataItems = items;
            string maxString = AddItemsToList();
            if (this.Items.Count > 0)
            {
                // Each row is given 16 px, so three series give a height of 48. With no series the
                // height stays at the 40 set above.
                this.Height = (this.Items.Count * 16);
            }
            if (!String.IsNullOrEmpty(maxString))
            {
                // The Graphics is only needed to measure the text, and the finally block disposes
                // it even if measuring throws.
                Graphics g = this.CreateGraphics();
                 try
                {
                    SizeF size = g.MeasureString(maxString, this.Font);
                    int width = (int)(size.Width + subItemSpace + columnWidth);
                    if (width < minWidth)
                    {
                        width = minWidth;
                    }
                    else if (width > maxWidth)
                    {
                        width = maxWidth;
                    }
                    this.Width = width;
                }
                finally
                {
                    if (g != null)
                    {
                        g.Dispose();
                    }
                }
            }

            columnImage.Width = columnWidth;
            // The text column takes the rest of the width, for example 152 - 28 = 124.
            columnText.Width = this.Width - columnWidth;
            // Owner drawing is turned on only after the rows and sizes are set, and the drawing
            // itself happens in OnDrawSubItem.
            this.OwnerDraw = true;
        }

        #endregion

        #region Event Overrides

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // In design mode only the columns exist and not the ListViewItems.
            if (e.ItemIndex == -1)
            {
                return;
            }

            if (e.ColumnIndex == 0)
            {
                // In design mode drawing should only occur when running.
                if (m_plotDataItems == null)
                {
                    return;
                }

                // The Tag holds the series index as text, set in AddItemsToList, so the row still
                // maps to the right series after sorting.
                int index = int.Parse(e.Item.Tag.ToString());
                // The swatch is inset 4 px on each side, so 28 x 16 bounds give a 20 x 8
                // rectangle.
                Rectangle rect = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4, e.Bounds.Width - 8, e.Bounds.Height - 8);

                int lineNo = 0;
                int lineWidth = 0;
                double lineAlpha = 0.0;
                double gridAlpha = 0.0;
                double barPos = 0.0;
                double barWidth = 0.0;

                Color lineColor = Color.Transparent;
                Color fillColor = Color.Transparent;
                // If Fill throws, the swatch is filled transparent but still gets its outline
                // below.
                try
                {
                    m_plotDataItems.Fill(index, 0, ref lineNo, ref lineWidth, ref lineAlpha, ref gridAlpha,
                            ref barPos, ref barWidth, ref lineColor, ref fillColor);
                }
                catch
                {
                    // Set fill to transparent.
                    fillColor = Color.Transparent;
                }
                using (Brush fill = new SolidBrush(fillColor))
                {
                    e.Graphics.FillRectangle(fill, rect);
                }
                PlotModes lineStyle;
                Color color;
                DashStyle dashStyle;
                int penWidth;
                IPlotData item = m_plotDataItems;
                // The outline uses the series' own color, dash style and pen width, so the swatch
                // matches the plotted line.
                item.GetSeriesLineStyle(index, out lineStyle, out color, out dashStyle, out penWidth);
                using (Pen pen = new Pen(color, (float)penWidth))
                {
                    pen.DashStyle = dashStyle;
                    e.Graphics.DrawRectangle(pen, rect);
                }
            }
            else
            {
                // The name column keeps the ListView's normal text drawing.
                e.DrawDefault = true;
                base.OnDrawSubItem(e);
            }
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Compares the text of one subitem with String.Compare, so column 0 (the ItemID) sorts as
        /// text, not as a number: "10" comes before "9".
        /// </summary>
        private class ListViewItemComparer : IComparer
        {
            private int col;
            public ListViewItemComparer()
            {
                col = 0;
            }
            public ListViewItemComparer(int column)
            {
                col = column;
            }
            public int Compare(object x, object y)
            {
                int retVal = -1;
                retVal = String.Compare(((ListViewItem)x).SubItems[col].Text,
                        ((ListViewItem)y).SubItems[col].Text);
                return retVal;
            }
        }
        /// <summary>
        /// Errors while drawing are written to the trace switch and not passed to the caller.
        /// </summary>
        public void Draw(Graphics graphics, Rectangle rect)
        {
            try
            {
                _Draw(graphics, rect);
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, exception);
            }
        }

        /// <summary>
        /// Returns the IDataItem at the specified location or null if there isn't one there.
        /// </summary>
        /// <param name="location">The Location to examine.</param>
        /// <returns>The IDataItem at the specified location or null.</returns>
        public IDataItem GetItemAtLocation(Point location)
        {
            IDataItem dataItem = null;

            foreach (ListViewItem item in this.Items)
            {
                // All four edges count as inside. Because the loop stops at the first match, a
                // point on the edge shared by two rows goes to the row that comes first in Items.
                if ((item.Bounds.Left <= location.X) && (location.X <= (item.Bounds.Right)) &&
                        (item.Bounds.Top <= location.Y) && (location.Y <= (item.Bounds.Bottom)))
                {
                    // The Tag turns the row back into its series index in m_plotDataItems.
                    int index = int.Parse(item.Tag.ToString());
                    DAPlotDataItem plotDataItem = m_plotDataItems.GetDataItem(index);
                    dataItem = plotDataItem.IDataItem;
                    break;
                }
            }

            return dataItem;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Adds one row per series and returns the longest name prefix, used for the width. If
        /// m_plotDataItems is null, it returns an empty string and no width is measured.
        /// </summary>
        private string AddItemsToList()
        {
            string maxString = String.Empty;
            if (m_plotDataItems != null)
            {
                for (int iRef = 0; iRef < m_plotDataItems.GetSeriesCount(); iRef++)
                {
                    DAPlotDataItem plotDataItem = m_plotDataItems.GetDataItem(iRef);

                    string name = plotDataItem.IFXData.ToString();
                    ListViewItem item = new ListViewItem(new string[] { plotDataItem.ItemID.ToString(), name });
                    // The series index is kept here because sorting changes the row order.
                    item.Tag = iRef.ToString();

                    this.Items.Add(item);
                    // Only the part up to the first ')' counts toward the width. "Spectrum (12.3
                    // min) x" gives "Spectrum (12.3 min)". A name without ')' gives -1, so the
                    // substring is empty and that name never sets the width.
                    int closing = name.IndexOf(')', 0);
                    string subString = name.Substring(0, closing + 1);
                    if (maxString.Length < subString.Length)
                    {
                        maxString = subString;
                    }
                }
                // The rows are sorted by the ItemID column, using the comparer above.
                this.ListViewItemSorter = new ListViewItemComparer(0);
                this.Sorting = SortOrder.Ascending;
                this.Sort();
            }
            return maxString;
        }

        private void _Draw(Graphics graphics, Rectangle rect)
        {
            // The bitmap is the size of the target rect. The control's client area is drawn into
            // it, and the bitmap is then placed on rect under a black frame.
            using (Bitmap bitmap = new Bitmap(rect.Width, rect.Height, graphics))
            {
                this.DrawToBitmap(bitmap, this.ClientRectangle);
                graphics.DrawImage(bitmap, rect);
                using (Pen pen = new Pen(Color.Black))
                {
                    graphics.DrawRectangle(pen, rect);
                }
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The series source, read for row names, swatch colors, line styles and data items.
        /// </summary>
        private DataItemPlotDataBase m_plotDataItems;
        private LinePreference m_linePreference;
        private ColumnHeader columnImage;
        private ColumnHeader columnText;

        #endregion
    }
}
