extern alias p4;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using MainForm = p4::Agilent.MassSpectrometry.DataAnalysis.MainForm;

namespace Tests
{
    // The data file export program's window (032): its toolbars and the handlers their tools reach.
    public class ExportWindowTests
    {
        /// <summary>Clicks the point of a tool strip as the mouse does: over it, down, up.</summary>
        static void Click(ToolStrip strip, Point point)
        {
            foreach (string name in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
            {
                MethodInfo on = typeof(ToolStrip).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
                on.Invoke(strip, new object[] { new MouseEventArgs(name == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, 1, point.X, point.Y, 0) });
            }
            Application.DoEvents();
        }

        [Fact]
        public void StatusDetailsToolOfTheFileListToolbarShowsAndHidesTheStatusPane()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                UltraToolbarsManager toolbars = WindowDriver.Field<UltraToolbarsManager>(form, "m_ToolbarsManager_ExportFileList");
                UltraDockManager dock = WindowDriver.Field<UltraDockManager>(form, "m_DockManager");
                DockableControlPane status = dock.PaneFromControl(WindowDriver.Field<RichTextBox>(form, "m_TextExportStatus"));
                Assert.False(status.IsVisible);

                // The toolbar stands on the file list, showing its five tools.
                Control list = WindowDriver.Field<Control>(form, "m_ControlExportFileList");
                ToolStrip strip = null;
                foreach (Control area in list.Controls)
                    if (area is UltraToolbarsDockArea && area.Controls.Count > 0)
                        strip = (ToolStrip)area.Controls[0];
                Assert.NotNull(strip);
                Assert.True(strip.Visible);
                ToolStripItem[] items = new ToolStripItem[strip.Items.Count];
                strip.Items.CopyTo(items, 0);
                Assert.Equal(new[] { "Run", "Stop", "Delete Rows", "Clear Table", "View Export status details" }, Array.ConvertAll(items, i => i.Name));
                ToolStripItem details = strip.Items["View Export status details"];
                Assert.Equal("Export Status Details", details.ToolTipText);
                Assert.True(details.Enabled);

                Point center = new Point(details.Bounds.X + details.Bounds.Width / 2, details.Bounds.Y + details.Bounds.Height / 2);
                Click(strip, center);
                Assert.True(status.IsVisible);
                // It shows inside the window.
                RichTextBox text = WindowDriver.Field<RichTextBox>(form, "m_TextExportStatus");
                Rectangle place = text.Bounds;
                for (Control c = text.Parent; c != form; c = c.Parent)
                    place.Offset(c.Location);
                Rectangle shown = Rectangle.Intersect(form.ClientRectangle, place);
                Assert.True(text.Visible && shown.Height > 0 && shown.Width > 0, "status at " + place);

                Click(strip, center);
                Assert.False(status.IsVisible);
            }
        }
    }
}
