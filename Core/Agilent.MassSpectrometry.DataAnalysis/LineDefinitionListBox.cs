using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Custom list box to display color, line weight and pattern 
    /// side by side each item is a LineDefinition object.
    /// </summary>
    public class LineDefinitionListBox : ListBox
    {
        /// <summary>
        /// Get the selected LineDefinition object.
        /// </summary>
        public ILineDefinition LineDefinition
        {
            // Returns null when nothing is selected or when the selected item is not an
            // ILineDefinition.
            get { return this.SelectedItem as ILineDefinition; }
            set { this.SelectedItem = value; }
        }

        public LineDefinitionListBox()
        {
            // Use owner drawing so that each item can be rendered
            // by this control.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            // Single selection ensures that LineDefinition always refers to exactly one item.
            SelectionMode = SelectionMode.One;
        }

        /// <summary>
        /// Solid and any value not listed here are drawn as a solid line.
        /// </summary>
        private DashStyle GetDashStyleFromPattern(LinePattern pattern)
        {
            if (pattern == LinePattern.Dashed)
            {
                return DashStyle.Dash;
            }
            else if (pattern == LinePattern.DashDot)
            {
                return DashStyle.DashDot;
            }
            else if (pattern == LinePattern.DashDotDot)
            {
                return DashStyle.DashDotDot;
            }
            else if (pattern == LinePattern.Dotted)
            {
                return DashStyle.Dot;
            }
            else
            {
                return DashStyle.Solid;
            }
        }

        /// <summary>
        /// Called to draw the objects represented by each item
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Check if the item is valid
            if (e.Index == -1)
            {
                return;
            }

            // DrawMode is set to OwnerDrawFixed on the listbox,
            // so we need to draw the Items ourselves.
            e.DrawBackground();

            SolidBrush brush;
            Color penColor;
            // Create a Pen to draw the line.
            // First determine the color. If the item is selected change the
            // color of the pen to white.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                penColor = Color.White;
            else
                penColor = Color.Black;

            // Every item must implement ILineDefinition, because a null lineDef fails on the next
            // line.
            ILineDefinition lineDef = this.Items[e.Index] as ILineDefinition;
            brush = new SolidBrush(lineDef.Color);

            // The item's color fills only the swatch. The line itself is black or white depending
            // on selection, with the item's weight and pattern.
            Pen pen = new Pen(penColor, Convert.ToSingle(lineDef.Weight));
            pen.DashStyle = GetDashStyleFromPattern(lineDef.Pattern);

            // Draw the box for the color and fill it with the specified color
            e.Graphics.DrawRectangle(Pens.Black, 3, e.Bounds.Top + 1, 20, 11);
            // The fill is inset by one pixel inside the outline, which runs from x 3 to 23, so its
            // edges stay visible.
            e.Graphics.FillRectangle(brush, 4, e.Bounds.Top + 2, 19, 10);

            //Prepare to draw the line
            Point p1, p2;
            // start with the top left
            p1 = new Point(e.Bounds.X + 28, e.Bounds.Y + e.Bounds.Height / 2);
            // Position the end point on the line
            p2 = new Point(e.Bounds.X + 28 + e.Bounds.Width, e.Bounds.Y + e.Bounds.Height / 2);
            e.Graphics.DrawLine(pen, p1, p2);

            //All GDI+ objects require manual memory management.
            brush.Dispose();
            pen.Dispose();
            base.OnDrawItem(e);
        }

    }
}
