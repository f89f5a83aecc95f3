using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// LineWeightComboBox class.
    /// </summary>
    internal class LineWeightComboBox : ComboBox
    {
        public double LineWeight
        {
            // Read this only while an item is selected, because with no selection the cast of a
            // null item throws. The setter matches boxed doubles, so 3.0 selects the third default
            // entry.
            get { return (double)this.SelectedItem; }
            set { this.SelectedItem = value; }
        }

        public LineWeightComboBox()
        {

            // Initialize
            this.Text = String.Empty;
            this.SelectedIndex = -1;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.Width = 120;
            // Load the default the line weight from 1 pixel thru 5
            for (double weight = 1d; weight < 6d; weight++)
            {
                this.Items.Add(weight);
            }
        }

        /// <summary>
        /// There is no duplicate check, so the same weight can be listed twice. Remove drops the
        /// first match and does nothing if the weight is absent.
        /// </summary>
        public void Add(double weight)
        {
            this.Items.Add(weight);
        }

        public void Remove(double weight)
        {
            this.Items.Remove(weight);
        }

        /// <summary>
        /// Allow us to implement the display of line weight in a ComboBox
        /// in our own way
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index == -1) return;

            //Rendering of the ComboBox and its items is the
            //responsibility of the control itself.
            //So we need to be able to render ourselves.
            //Since DrawMode is OwnerDrawFixed on the combo
            //we need to render the Items ourselves.
            e.DrawBackground();

            //Create a Pen with the selected line weight. We will use
            //this Pen to draw the item in the control.
            //First determine the color. If the item is selected change the
            //color of the pen to white.
            Color penColor;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                penColor = Color.White;
            else
                penColor = Color.Black;

            Pen pen = new Pen(penColor);
            // The pen width equals the item's value in pixels, so entry 5 draws a 5-pixel line.
            // The culture only matters for string items, since boxed doubles convert directly.
            pen.Width = Convert.ToSingle(this.Items[e.Index], CultureInfo.CurrentUICulture);

            //Prepare to do the drawing
            Point p1, p2;
            // start with the top left
            p1 = new Point(e.Bounds.X, e.Bounds.Y + e.Bounds.Height / 2);
            // Position the end point on the line
            p2 = new Point(e.Bounds.X + e.Bounds.Width, e.Bounds.Y + e.Bounds.Height / 2);
            e.Graphics.DrawLine(pen, p1, p2);

            //All GDI+ objects require manual memory management.
            pen.Dispose();
            base.OnDrawItem(e);
        }
    }
}
