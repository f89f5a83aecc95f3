using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    ///  ColorComboBox derives from the .Net ComboBox class.
    ///  Its purpose is to provide a control which renders colors
    ///  in its dropdown list.  Colors are specified in .Net as 
    ///  the result of property accessors from the Color class,
    ///  for example, Red, Blue, Orange, etc. It provides an 
    ///  easy way for users to select colors
    /// </summary>
    internal class ColorComboBox : ComboBox
    {
        /// <summary>
        /// Color property - used to get the currently selected color
        /// or to assign a Color value to the control.
        /// </summary>
        public Color Color
        {
            get
            {
                // Because the style is DropDownList, Text is either one of the listed names or
                // empty. Empty gives Black.
                if (this.Text.Length > 0)
                    return Color.FromName(this.Text);

                return Color.Black;
            }
            // Selection is made by name, so only a color whose Name matches a listed entry will
            // select it.
            set
            {
                // Stuff the name into the Text property,
                // which is what we normally want.
                this.Text = value.Name;
            }
        }

        public ColorComboBox()
        {

            //
            //  Initialize
            //
            this.Text = String.Empty;
            this.SelectedIndex = -1;
            // This is necessary in order to be able
            // to specify custom rendering of each
            // item in the drop-down list.  The default
            // mode, DrawMode.Normal, does not support
            // custom rendering of the Items in the drop-
            // down list.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.Width = 120;

            // Use reflection to dynamically pull a list of the
            // standard colors that are provided by .Net.
            // These are the colors that are individual properites
            // of the Color class, for example, Color.Black and Color.Blue
            Color color = Color.Black;
            Type theType = color.GetType();
            // Color has no instance properties of type Color, so the filter below keeps only the
            // static named colors, Transparent included. Reflection does not guarantee the order
            // in which they come back.
            PropertyInfo[] pi = theType.GetProperties();
            //
            //  Pull out the names of each of the properties
            //  (colors) from the Color class and put them
            //  in the drop-down list.
            //
            foreach (PropertyInfo p in pi)
            {
                if (p.PropertyType == typeof(Color))
                {
                    this.Items.Add(p.Name);
                }
            }
        }
        /// <summary>
        /// Allow us to implement the display of colors in a ComboBox
        /// in our own way
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to render.
            if (e.Index == -1) return;

            //
            //  Rendering of the ComboBox and its items is the
            //  responsibility of the control itself.
            //  So we need to be able to render ourselves.
            //
            e.DrawBackground();

            //
            //  Retrieve the name of the color that we want to draw.
            //
            string name = (string)Items[e.Index];

            //
            //  Create a SolidBrush with the color.  We will use
            //  this Brush to draw the item in the control.
            //
            SolidBrush brush = new SolidBrush(Color.FromName(name));

            //
            //  Draw a small outlined rectangle at the left of the item
            //  and fill it with the color.
            //
            e.Graphics.DrawRectangle(Pens.Black, 5, e.Bounds.Top + 1, 20, 11);
            // The fill is inset by one pixel so all four outline edges stay visible. The outline
            // covers x 5 to 25 and rows Top+1 to Top+12, while the fill covers x 6 to 24 and rows
            // Top+2 to Top+11.
            e.Graphics.FillRectangle(brush, 6, e.Bounds.Top + 2, 19, 10);
            //
            //  Draw the color name of the item immediately
            //  after the rectangle.
            //
            Brush b;
            // White text keeps the name readable on the highlighted background.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                b = Brushes.White;
            else
                b = Brushes.Black;

            // The text starts at x 26, just past the right edge of the swatch at x 25.
            e.Graphics.DrawString(name, this.Font, b, 26, e.Bounds.Top);

            //
            //  All GDI+ objects require manual memory management.
            //
            brush.Dispose();

            base.OnDrawItem(e);
        }
    }
}
