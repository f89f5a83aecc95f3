using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// PatternComboBox class.
    /// </summary>
    internal class PatternComboBox : ComboBox
    {
        /// <summary>
        /// Read this only while an item is selected, because with no selection the cast of a null
        /// item throws.
        /// </summary>
        public LinePattern LinePattern  
        {   get { return (LinePattern) this.SelectedItem; } 
            // This selects an entry only when an equal LinePattern is already in Items.
            set { this.SelectedItem = value; }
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
        /// There is no duplicate check, so adding a pattern twice lists it twice. Remove drops the
        /// first match and does nothing if the pattern is absent.
        /// </summary>
        public void Add(LinePattern linePatttern)
        {
            this.Items.Add(linePatttern);
        }

        public void Remove(LinePattern linePattern)
        {
            this.Items.Remove(linePattern);
        }


        public PatternComboBox()
        {
            // Initialize
            this.Text = String.Empty;
            this.SelectedIndex = -1;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.Width = 120;
            // The patterns that are supported
            this.Items.Add(LinePattern.Solid);
            this.Items.Add(LinePattern.Dashed);
            this.Items.Add(LinePattern.Dotted);
            this.Items.Add(LinePattern.DashDot);
            this.Items.Add(LinePattern.DashDotDot);
        }
        /// <summary>
        /// Allow us to implement the display of line patterns in a ComboBox
        /// in our own way
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index == -1) return;
            // Rendering of the ComboBox and its items is the
            // responsibility of the control itself.
            // So we need to be able to render ourselves.
            // Since DrawMode is OwnerDrawFixed on the combo
            // we need to render the Items ourselves.
            e.DrawBackground();
            
            // Create a pen with the selected pattern. We will use
            // this pen to draw the item in the control.
            // First determine the color. If the item is selected change the
            // color of the pen to white.
            Color penColor;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                penColor = Color.White;
            else
                penColor = Color.Black;

            // Every entry uses the same width of 2, so only the dash style tells the entries
            // apart.
            Pen pen = new Pen(penColor, 2.0f);

            // Determine the pattern and set the dash style.
            pen.DashStyle = GetDashStyleFromPattern((LinePattern)this.Items[e.Index]);
            
            // Prepare to do the drawing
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
